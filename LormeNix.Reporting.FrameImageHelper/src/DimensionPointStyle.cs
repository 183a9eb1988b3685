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
    public class DimensionPointStyle
    {
        /// <summary>The order of the property categories of a dimension point in the property grid, by category.</summary>
        public static readonly IDictionary<string, int> StyleCategoryPriorities = new Dictionary<string, int>();

        public FramePoint PointId { get; set; }
        public CascadingPropertySet PointOptions { get; set; }

        /// <summary>A point style at the frame point, with no options of its own.</summary>
        public static DimensionPointStyle Create(FramePoint pointId) => new DimensionPointStyle { PointId = pointId, PointOptions = new CascadingPropertySet() };

        public void UpdatePosition(FramePoint pointId) => PointId = pointId;

        /// <summary>Sets one of the point's options (its text, distance and position options are among them).</summary>
        public void SetPropertyValue<T>(string name, T value) => PointOptions.SetPropertyValue(name, value);

        /// <summary>Sets one of the point's options from its text, as <see cref="CascadingPropertySet.TrySetPropertyValue"/> does.</summary>
        public bool TrySetPropertyValue(string name, string value) => PointOptions.TrySetPropertyValue(name, value);

        /// <summary>A copy of the point style, for other settings.</summary>
        public DimensionPointStyle Clone(ISettingsDatabase owner)
        {
            return new DimensionPointStyle { PointId = PointId, PointOptions = PointOptions?.Clone() ?? new CascadingPropertySet() };
        }
    }
}
