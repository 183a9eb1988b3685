/*
 * An XML-serialisable setting for one manually handled component. The name, setting type and floor
 * flag are written as attributes, and IsNew is kept out of the XML. Only SettingType raises a
 * change notification, and it does so on every assignment, even when the value is unchanged.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities;
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public class ManualComponentSetting : ObservableObject
    {
        private string _name = String.Empty;
        private ManualComponentSettingType _settingType;
        private bool _isFloor;
        private bool _isNew;
       
        /// <summary>
        /// Backed by _name, which starts as String.Empty, so a fresh setting serialises an empty
        /// attribute rather than leaving it out.
        /// </summary>
        [XmlAttribute]
        public string TrussName
        {
          get { return _name;}
          set {_name = value ;}
        }

        [XmlAttribute]
        public ManualComponentSettingType SettingType
        {
            get { return _settingType; }
            set
            {
                _settingType = value;
                OnPropertyChanged("SettingType");
            }
        }

        [XmlAttribute]
        public bool IsFloor
        {
            get { return _isFloor; }
            set { _isFloor = value; }
        }

        [XmlIgnore]
        public bool IsNew
        {
            get { return _isNew; }
            set { _isNew = value; }
        }
    }
}
