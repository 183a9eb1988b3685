using Daldaren.Materials;
using Lormenix.Design;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class DisplayDesignMaterialSelection
    {
        /// <summary>
        /// A selection shown as the given kind, offering the materials the filter lets through
        /// (all where it is null).
        /// </summary>
        public DisplayDesignMaterialSelection(DesignMaterialSelection selection, IDesignStatusResults results,
            MaterialSelectionDisplayType displayType, IFacilityAccessor facilityAccessor, MaterialSelectionFilterBase filter)
            : this(selection, results, displayType, facilityAccessor)
        {
            Filter = filter;
        }

        /// <summary>
        /// A selection with no design results, shown as the given kind.
        /// </summary>
        public DisplayDesignMaterialSelection(DesignMaterialSelection selection, MaterialSelectionDisplayType displayType,
            IFacilityAccessor facilityAccessor, MaterialSelectionFilterBase filter)
            : this(selection, null, displayType, facilityAccessor, filter)
        {
        }
    }
}
