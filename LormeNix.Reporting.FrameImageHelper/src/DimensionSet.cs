using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    public class DimensionSet
    {
        /// <summary>Orders sets by what they apply to (kind, truss application, truss type, part); equal sets apply to the same trusses.</summary>
        public static readonly IComparer<DimensionSet> IdComparer = Comparer<DimensionSet>.Create((lhs, rhs) =>
        {
            int result = lhs.SetType.CompareTo(rhs.SetType);
            if (result == 0) result = lhs.TrussApplication.CompareTo(rhs.TrussApplication);
            if (result == 0) result = string.CompareOrdinal(lhs.TrussType ?? string.Empty, rhs.TrussType ?? string.Empty);
            if (result == 0) result = lhs.TrussPartId.CompareTo(rhs.TrussPartId);
            return result;
        });

        /// <summary>Whether a set of the second kind is more general than (a parent of) a set of the first: universal, then truss application, truss type, part.</summary>
        public static bool IsSetParentOf(DimensionSetType setType, DimensionSetType possibleParentType) => Generality(possibleParentType) > Generality(setType);

        private static int Generality(DimensionSetType setType)
        {
            switch (setType)
            {
                case DimensionSetType.Universal: return 3;
                case DimensionSetType.TrussApplication: return 2;
                case DimensionSetType.TrussType: return 1;
                default: return 0;
            }
        }

        /// <summary>A copy of the set, its dimensions copied for the given settings.</summary>
        public DimensionSet Clone(ISettingsDatabase owner)
        {
            var clone = (DimensionSet)MemberwiseClone();
            clone.Dimensions = Dimensions?.Select(dimension => (DimensionInstance)dimension.Clone(owner)).ToList();
            clone.DimensionsToRemove = DimensionsToRemove == null ? null : new List<Guid>(DimensionsToRemove);
            return clone;
        }

        public IList<DimensionInstance> Dimensions { get; set; }
        public IList<Guid> DimensionsToRemove { get; set; }
        public DimensionSetType SetType { get; set; }
        public TrussApplicationType TrussApplication { get; set; }
        public int TrussPartId { get; set; }
        public string TrussType { get; set; }
    }
}
