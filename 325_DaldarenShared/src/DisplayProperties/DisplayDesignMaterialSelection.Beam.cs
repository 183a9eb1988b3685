using Daldaren.Materials;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class DisplayDesignMaterialSelection
    {
        /// <summary>
        /// A selection with no design results, shown as the given kind (part 307's imported beam).
        /// </summary>
        public DisplayDesignMaterialSelection(DesignMaterialSelection selection, MaterialSelectionDisplayType displayType, IFacilityAccessor facilityAccessor)
            : this(selection, null, displayType, facilityAccessor)
        {
        }
    }
}
