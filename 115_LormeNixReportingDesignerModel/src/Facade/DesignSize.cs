/*
 * Pairs a width and a height, each a DesignRSize built over an RSize from the same parent. It
 * exposes them both as separate properties and as one "width, height" text. Setting Text splits on
 * commas and hands each part to the matching DesignRSize's DisplayOriginal, so the text is read in
 * local format. XML output writes Height, then Width, through the persistence helper.
 */
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using System;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    public class DesignSize : ObservableItem
    {
        #region Member variables
        private DesignRSize _height;
        private DesignRSize _width;
        #endregion
        #region Constructors
        internal DesignSize(BaseDesignItem parent, RSize rSizeHeight, RSize rSizeWidth) : base(parent)
        {
            _height = new DesignRSize(parent, rSizeHeight);
            _width = new DesignRSize(parent, rSizeWidth);
        }
        #endregion
        #region Properties
        [System.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
        [System.ComponentModel.Description("DesignerModel_DesignSize_Description_Width")]
        [Priority(6)]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignRSize Width
        {
            get { return _width; }
        }

        [System.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
        [System.ComponentModel.Description("DesignerModel_DesignSize_Description_Height")]
        [Priority(8)]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignRSize Height
        {
            get { return _height; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public string Text
        {
            // Uses each DesignRSize's ToString, the local display form, giving text such as "2cm,
            // 1cm".
            get { return $"{_width}, {_height}"; }
            set
            {
                string[] parts = value.Split(",".ToCharArray());
                // Input with three or more comma-separated parts is ignored entirely.
                if (parts.Length == 0 || parts.Length >= 3)
                    return;
                // A single part updates only the width and leaves the height unchanged.
                _width.DisplayOriginal = parts[0].Trim();
                if (parts.Length > 1)
                    _height.DisplayOriginal = parts[1].Trim();
            }
        }
        #endregion
        #region Methods
        internal override bool IsPopulated
        {
            get
            {
                // Populated if either dimension has text.
                return _width.IsPopulated || _height.IsPopulated;
            }
        }

        internal override void ToXml(System.Xml.XmlWriter writer)
        {
            RdlPersistenceHelper.Serialize(writer, @"Height", _height);
            RdlPersistenceHelper.Serialize(writer, @"Width", _width);
        }

        public override string ToString()
        {
            return Text;
        }
        #endregion
    }
}
