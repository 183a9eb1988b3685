using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>A viewport: the diagram style it shows and the point styles it overrides.</summary>
    public class ViewportDefinition : SettingEntity
    {
        public ViewportDefinition(ISettingsDatabase owner, string displayName)
            : base(owner)
        {
            DisplayName = displayName;
            IsUserDefined = false;
        }

        public Guid StyleId { get; set; }

        /// <summary>The point styles this viewport uses in place of the dimension's own, by point.</summary>
        public IDictionary<FramePoint, DimensionPointStyle> PointStyleOverrides { get; } = new Dictionary<FramePoint, DimensionPointStyle>();

        /// <summary>The viewport's style for the point, where it has one; else the point's own style.</summary>
        public DimensionPointStyle ApplyOverrideStyles(DimensionPointStyle pointStyle)
        {
            return PointStyleOverrides.TryGetValue(pointStyle.PointId, out DimensionPointStyle overridden) ? overridden : pointStyle;
        }
    }
}
