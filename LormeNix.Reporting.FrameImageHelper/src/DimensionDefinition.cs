using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>A dimension definition: the frame points a dimension measures between.</summary>
    public class DimensionDefinition : SettingEntity
    {
        /// <summary>The id of the supplier's default dimension definition.</summary>
        public static readonly Guid DefaultDefinitionId = new Guid("0F9C2D4B-5E1A-4B7C-8D3E-6A2F1B0C9E21");

        public DimensionDefinition()
            : this(null)
        {
        }

        public DimensionDefinition(ISettingsDatabase owner)
            : base(owner)
        {
        }

        public IList<DimensionPointStyle> Points { get; set; } = new List<DimensionPointStyle>();

        public override SettingEntity Clone()
        {
            var clone = (DimensionDefinition)base.Clone();
            clone.Points = Points.Select(point => point.Clone(Owner)).ToList();
            return clone;
        }
    }
}
