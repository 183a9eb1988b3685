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
        public ViewportDefinition(ISettingsDatabase owner, string displayName = null)
            : base(owner)
        {
            DisplayName = displayName;
            IsUserDefined = false;
        }

        private Guid _styleId;

        /// <summary>The diagram style the viewport shows.</summary>
        public DiagramStyle Style { get; set; }

        public Guid StyleId
        {
            get { return Style?.Id ?? _styleId; }
            set { _styleId = value; }
        }

        /// <summary>The size of the viewport, as invariant-culture size texts ("150mm").</summary>
        public string Width { get; set; } = "100mm";

        public string Height { get; set; } = "100mm";

        public double WidthInWpfUnits => SizeInWpfUnits(Width);

        public double HeightInWpfUnits => SizeInWpfUnits(Height);

        /// <summary>The dimension point properties this viewport sets over those of the points it shows.</summary>
        public CascadingPropertySet OverrideDimensionPointProperties { get; private set; } = new CascadingPropertySet();

        public override SettingEntity Clone()
        {
            var clone = (ViewportDefinition)base.Clone();
            clone.OverrideDimensionPointProperties = OverrideDimensionPointProperties.Clone();
            return clone;
        }

        /// <summary>A size text ("25.4mm", "1in", "72pt", "2.54cm"; millimetres with no unit) in WPF units (1/96 inch).</summary>
        private static double SizeInWpfUnits(string size)
        {
            var match = System.Text.RegularExpressions.Regex.Match(size ?? string.Empty, @"^\s*([-+]?[0-9]*\.?[0-9]+)\s*(mm|cm|in|pt)?\s*$");
            if (!match.Success) return 0.0;
            double value = double.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            switch (match.Groups[2].Value)
            {
                case "cm": return value * 96.0 / 2.54;
                case "in": return value * 96.0;
                case "pt": return value * 96.0 / 72.0;
                default: return value * 96.0 / 25.4;
            }
        }

        /// <summary>The point styles this viewport uses in place of the dimension's own, by point.</summary>
        public IDictionary<FramePoint, DimensionPointStyle> PointStyleOverrides { get; } = new Dictionary<FramePoint, DimensionPointStyle>();

        /// <summary>The viewport's style for the point, where it has one; else the point's own style.</summary>
        public DimensionPointStyle ApplyOverrideStyles(DimensionPointStyle pointStyle)
        {
            return PointStyleOverrides.TryGetValue(pointStyle.PointId, out DimensionPointStyle overridden) ? overridden : pointStyle;
        }
    }
}
