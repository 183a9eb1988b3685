using System;
using system = System;
using rde=LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.DesignerModel.Facade;
using rtc=LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using DesignLocation = LormeNix.Reporting.DesignerModel.Facade.DesignLocation;
using BaseDesignItem = LormeNix.Reporting.DesignerModel.BaseDesignItem;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Represents an RDL Location element
    /// </summary>
    [Serializable]
    public class DesignLocation : ObservableItem
    {
        private DesignRSize _rSizeLeft;
        private DesignRSize _rSizeTop;

        internal DesignLocation(BaseDesignItem parent, rtc.RSize rSizeLeft, rtc.RSize rSizeTop)
            : base(parent)
        {
            // Both sizes are attached to the given parent, not to this location, so edits to
            // either one go through the parent item.
            this._rSizeLeft = new DesignRSize(parent, rSizeLeft);
            this._rSizeTop = new DesignRSize(parent, rSizeTop);
        }

        /// <summary>
        /// Distance from the left edge of the item to the left edge of the report body, list cell or list cell contents. Unit of measure.
        /// </summary>
        [Attributes.CategoryPriority(10)]
        [system.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
        [system.ComponentModel.Description("DesignerModel_DesignLocation_Description_Left")]
        [Attributes.Priority(2)]
        [Attributes.Expandable(Attributes.ExpansionMode.VisibleOnly)]
        public DesignRSize Left
        {
            get { return this._rSizeLeft; }
        }

        /// <summary>
        /// Distance from the top edge of the item to the top edge of the report body, list cell or list cell contents. Unit of measure.
        /// </summary>
        [system.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
        [system.ComponentModel.Description("DesignerModel_DesignLocation_Description_Top")]
        [Attributes.Expandable(Attributes.ExpansionMode.VisibleOnly)]
        [Attributes.Priority(4)]
        public DesignRSize Top
        {
            get { return this._rSizeTop; }
        }

        [Attributes.Expandable((Attributes.ExpansionMode.NotVisible))]
        public string Text
        {
            get
            {
                return string.Format("{0}, {1}", this._rSizeLeft, this._rSizeTop);
            }

            set
            {
                // Input splits on commas, so "1in, 2in" sets Left to "1in" and Top to "2in".
                string[] size = value.Split(",".ToCharArray());
                // Three or more parts, such as "1,2,3", are ignored without a message and both
                // sizes stay as they were.
                if (size.Length == 0 || size.Length >= 3)
                {
                    return;
                }

                this._rSizeLeft.DisplayOriginal = size[0].Trim();
                // A single value such as "1in" sets only Left and leaves Top unchanged.
                if (size.Length <= 1)
                {
                    return;
                }
                
                this._rSizeTop.DisplayOriginal = size[1].Trim();
            }
        }

        [Attributes.Expandable(Attributes.ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // A location counts as set when either coordinate is set, so both are written even if
            // only one was edited.
            get { return this._rSizeLeft.IsPopulated || this._rSizeTop.IsPopulated; }
        }

        /// <summary>
        /// Write RDL element
        /// </summary>
        /// <param name="writer"></param>
        internal override void ToXml(system.Xml.XmlWriter writer)
        {
            // Left and Top are written straight into the enclosing element, with no wrapper
            // element of their own, and Left always comes first.
            RdlPersistenceHelper.Serialize(writer, "Left",this._rSizeLeft);
            RdlPersistenceHelper.Serialize(writer, "Top", this._rSizeTop);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.Text;
        }
    }
}
