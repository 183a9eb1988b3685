using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>A frame point that a dimension can measure to, with the name the user knows it by.</summary>
    public class FramePointInfo
    {
        public FramePointInfo(FramePoint id, string displayName)
        {
            Id = id;
            DisplayName = displayName;
        }

        public FramePoint Id { get; }

        public string DisplayName { get; }

        public override string ToString() => DisplayName;
    }

    /// <summary>The frame points, each with its display name, in the order of the enumeration.</summary>
    public static class FramePointMetadata
    {
        private static readonly Lazy<Dictionary<FramePoint, FramePointInfo>> _points = new Lazy<Dictionary<FramePoint, FramePointInfo>>(() =>
            Enum.GetValues(typeof(FramePoint)).Cast<FramePoint>().Distinct()
                .ToDictionary(point => point, point => new FramePointInfo(point, PropertyHelper.GetDisplayEnumValue(point))));

        public static IEnumerable<FramePointInfo> Points => _points.Value.Values;

        public static bool TryGetMetadata(FramePoint point, out FramePointInfo metadata) => _points.Value.TryGetValue(point, out metadata);
    }
}
