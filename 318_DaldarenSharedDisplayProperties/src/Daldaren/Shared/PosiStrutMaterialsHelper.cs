using LormeNix.Utilities;
using Daldaren.Materials;

namespace Daldaren.Shared
{
    /// <summary>
    /// The strut materials older truss files stored as a kind of their own (the floor truss
    /// properties' kind before). Only the invalid kind is named by the callers; any other stored
    /// kind turns into the facility's default design material of truss wood members, the
    /// kinds' own materials being unknown here.
    /// </summary>
    public static class PosiStrutMaterialsHelper
    {
        public enum PosiStrutMaterialType
        {
            MemberMaterialInvalid = 0,
        }

        public static MaterialSelectionBase ConvertToDesignMaterial(PosiStrutMaterialType materialType, IFacilityAccessor facilityAccessor)
        {
            return materialType == PosiStrutMaterialType.MemberMaterialInvalid
                ? null
                : DesignMaterialSelection.NewInstance(MaterialApplicationCategory.Truss, facilityAccessor.FacilityID);
        }
    }
}
