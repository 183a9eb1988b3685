/*
 * Wraps an RDL Code object, exposing its embedded source text and the function list held by that
 * object, and writes the source back as a single Code element. Setting Source changes the RDL
 * object directly and raises a change notification only when the text differs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;


namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Design representating the RDL construct Code.
    /// </summary>
    [Serializable]
    public class DesignCode : BaseDesignItem
    {
        Code _rdlCode;

        #region Construction
        internal DesignCode(BaseDesignItem parent, Code rdlCode) : base(parent, rdlCode)
        {
            _rdlCode = rdlCode;
        }
        #endregion

        #region Facade properties

        #region Rdl Object Model
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public string Source
        {
            get { return _rdlCode.Source; }
            set
            {
                if (_rdlCode.Source != value)
                {
                    _rdlCode.Source = value;
                    OnPropertyChanged("Source");
                }
            }
        }
        #endregion
   
        #region Facade Object Model
        [Expandable(ExpansionMode.NotVisible)]
        public IList<MethodInfo> Functions
        {
            get { return _rdlCode.Functions; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // The code counts as populated as soon as the source contains any text; null and empty
            // both count as not populated.
            get { return !string.IsNullOrEmpty(_rdlCode.Source); }
        }
        #endregion

        #endregion

        #region Serialization
        internal override void ToXml(XmlWriter writer)
        {
            // Unlike IsPopulated, this does not check Source, so it writes the Code element
            // whatever the source holds.
            writer.WriteElementString("Code", _rdlCode.Source);
        }
        #endregion

        #region Reporting status
        /// <summary>
        /// Returns the type of the object plus its identity.
        /// </summary>
        /// <returns>String containing the element name and name of the component.</returns>
        public override string ToString()
        {
            // Picks one of two localized resource strings. A missing RDL object is treated the
            // same as empty source, so this never dereferences null.
            var defined = _rdlCode != null && !string.IsNullOrEmpty(_rdlCode.Source);
            return defined ? ReportingResourceHelper.GetResourceString("DesignerModel_DesignCode_Defined") 
                : ReportingResourceHelper.GetResourceString("DesignerModel_DesignCode_NoneDefined");
        }
        #endregion
    }
}
