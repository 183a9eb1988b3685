using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    public class DimensionInstance : SettingEntity
    {
        /// <summary>The id of the settings' default dimension, whose values a dimension falls back to.</summary>
        public static readonly Guid DefaultInstanceId = new Guid("3B7E5A1C-9D2F-4E6B-A0C8-1F4D7E2B5C63");

        /// <summary>The order of the property categories of a dimension in the property grid, by category.</summary>
        public static readonly IDictionary<string, int> CategoryPriorities = new Dictionary<string, int>();

        public DimensionInstance()
            : this(null)
        {
        }

        public DimensionInstance(ISettingsDatabase owner)
            : base(owner)
        {
        }

        public DimensionDefinition Definition { get; set; } = new DimensionDefinition();
        public CascadingPropertySet Properties { get; set; } = new CascadingPropertySet();
        public DimensionStyleOverride StyleOverride { get; set; }

        // The dimension's own style, read from its properties with the defaults the renderer reads
        // them with (the names are the properties' names).
        public DimensionOrientation Orientation => Properties.GetEnumPropertyValue(nameof(Orientation), DimensionOrientation.Free);

        public EndStyle EndStyle => Properties.GetEnumPropertyValue(nameof(EndStyle), EndStyle.OpenArrow);

        public int Priority => Properties.GetIntegerPropertyValue(nameof(Priority));

        /// <summary>In metres.</summary>
        public double TextDistance => Properties.GetSizePropertyValue(nameof(TextDistance));

        /// <summary>In metres.</summary>
        public double InternalShiftY => Properties.GetSizePropertyValue(nameof(InternalShiftY));

        public DistanceStyle DistanceStyle => Properties.GetEnumPropertyValue(nameof(DistanceStyle), DistanceStyle.MeasurePoints);

        public bool SurpressOffset => Properties.GetBoolPropertyValue(nameof(SurpressOffset));

        public override SettingEntity Clone()
        {
            var clone = (DimensionInstance)base.Clone();
            clone.Properties = Properties.Clone();
            return clone;
        }
    }
}
