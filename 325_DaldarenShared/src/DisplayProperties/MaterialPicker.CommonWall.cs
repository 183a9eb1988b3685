using Daldaren.Materials;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class MaterialPicker
    {
        /// <summary>
        /// A selection without a design, picked with the picker's options (part 330's header
        /// backers).
        /// </summary>
        public MaterialPicker(NonDesignMaterialSelection nonDesignMaterialSelection, MaterialPickerOptions options, IFacilityAccessor facilityAccessor)
        {
            NonDesignMaterialSelection = nonDesignMaterialSelection;
            Options = options;
            FacilityAccessor = facilityAccessor;
        }

        public NonDesignMaterialSelection NonDesignMaterialSelection { get; }

        public MaterialPickerOptions Options { get; }
    }
}
