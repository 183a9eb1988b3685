using System;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// A grid cell naming the design regions a material has design values for. Cells sort by
    /// region: none, United States, Canada, then both.
    /// </summary>
    public sealed class RegionCell : IComparable<RegionCell>, IComparable
    {
        private readonly DesignRegion _region;

        public DesignRegion Region => _region;

        public string Text => _region == DesignRegion.None ? string.Empty : _region.ToString();

        public RegionCell(DesignRegion region)
        {
            _region = region;
        }

        public override string ToString() => Text;

        public override bool Equals(object obj) => obj is RegionCell other && _region == other._region;

        public override int GetHashCode() => (int)_region;

        public int CompareTo(RegionCell other) => other is null ? 1 : _region.CompareTo(other._region);

        public int CompareTo(object obj) => CompareTo(obj as RegionCell);
    }
}
