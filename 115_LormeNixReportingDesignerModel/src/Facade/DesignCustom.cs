/*
 * Wraps an RDL Custom element whose content is kept as raw XML text, exposing that text for
 * editing and writing it back as an XML fragment.
 */
using System;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Design representating the RDL construct Custom.
    /// </summary>
    [Serializable]
    public class DesignCustom : BaseDesignItem
    {
        Custom _rdlCustom;

        #region Construction
        internal DesignCustom(BaseDesignItem parent, Custom rdlCustom) : base(parent, rdlCustom)
        {
            _rdlCustom = rdlCustom;
        }
        #endregion

        #region Facade properties

        #region Rdl Object Model
        [Expandable(ExpansionMode.NotVisible)]
        public string XML
        {
            get { return _rdlCustom.XML; }
            set
            {
                if (_rdlCustom.XML != value)
                {
                    _rdlCustom.XML = value;
                    OnPropertyChanged("XML");
                }
            }
        }
        #endregion

        #region Facade Object Model
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // Rebuilds a fragment from the stored text on every read; the element counts as
            // populated only when that fragment has at least one child node.
            get { return CreateRDLFragment(_rdlCustom.XML).HasChildNodes; }
        }
        #endregion

        #endregion

        #region Serialization
        internal override void ToXml(XmlWriter writer)
        {
            // Writes no enclosing element of its own, so whatever nodes the stored text parses to
            // appear directly in the output.
            CreateRDLFragment(_rdlCustom.XML).WriteTo(writer);
        }
        #endregion

    }
}
