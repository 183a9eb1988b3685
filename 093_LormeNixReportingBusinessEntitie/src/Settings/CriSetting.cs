using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// The settings of one custom report item, as its CriSetting element stores them: the item's
    /// name and type, and a CriSettingValue element per value.
    /// </summary>
    [Serializable]
    public class CriSetting : BaseEntity
    {
        private const string _typeAttribId = "Type";
        private const string _nameAttribId = "Name";

        private readonly EntityCollection<CriSettingValue> _settingValues = new EntityCollection<CriSettingValue>();
        [NonSerialized]
        private ReadOnlyObservableCollection<CriSettingValue> _readOnlySettingValues;

        /// <summary>Both the Name and Type attributes must be present; each child element is a value.</summary>
        public CriSetting(XmlNode node)
        {
            CriName = node.Attributes[_nameAttribId].InnerText;
            CriType = node.Attributes[_typeAttribId].InnerText;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                    _settingValues.Add(new CriSettingValue(child));
            }
        }

        public string CriName { get; }

        public string CriType { get; }

        public IReadOnlyList<CriSettingValue> SettingValues
        {
            get { return CollectionHelper.LazyCreateReadOnlyObservableCollection(_settingValues, ref _readOnlySettingValues); }
        }

        /// <summary>The live collection that SettingValues shows.</summary>
        public EntityCollection<CriSettingValue> GetEditableSettingValues()
        {
            return _settingValues;
        }

        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("CriSetting");
            writer.WriteAttributeString(_typeAttribId, CriType);
            writer.WriteAttributeString(_nameAttribId, CriName);
            foreach (CriSettingValue value in _settingValues)
                value.ToXml(writer);
            writer.WriteEndElement();
        }
    }
}
