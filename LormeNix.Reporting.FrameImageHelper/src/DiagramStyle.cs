using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>
    /// A diagram style: its own property values over those of the style it derives from, its
    /// dimension sets and the style overrides of its parts.
    /// </summary>
    public class DiagramStyle : SettingEntity
    {
        private DiagramStyle _parentStyle;

        public DiagramStyle(ISettingsDatabase owner)
            : base(owner)
        {
            StyleProperties = new CascadingPropertySet();
            StyleOverrides = new DimensionStyleOverrides();
            DimensionSets = new List<DimensionSet>();
        }

        public IList<DimensionSet> DimensionSets { get; set; }

        /// <summary>The style this one derives from; its properties are read where this style sets none.</summary>
        public DiagramStyle ParentStyle
        {
            get { return _parentStyle; }
            set
            {
                _parentStyle = value;
                StyleProperties.Parent = value?.StyleProperties;
            }
        }

        public DimensionStyleOverrides StyleOverrides { get; set; }
        public CascadingPropertySet StyleProperties { get; }
    }
}
