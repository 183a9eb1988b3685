using Daldaren.Materials;
using Daldaren.SuiteHelpers;
using LormeNix.DisplayProperties.UnitDisplayTypes;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The generic (sized, maker-less) materials of the members the user sizes by hand, and the
    /// material category a roof solid member's material takes.
    /// </summary>
    public static class GenericEntityPropertiesHelper
    {
        /// <summary>
        /// The category a roof solid member's material is chosen in: the requested one, or the
        /// category that has replaced it.
        /// </summary>
        public static MaterialApplicationCategory GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory category)
        {
            return MatCatHelper.ValidateApplicationCategory(category);
        }

        /// <summary>
        /// A selection is generic when its material is of the generic manufacturer; a missing or
        /// incomplete selection is not.
        /// </summary>
        public static bool IsMaterialGeneric(DesignMaterialSelection selection)
        {
            return selection != null && selection.SelectedInventoryConsiderList != null && selection.SelectedInventoryMaterial != null
                && MaterialManufacturers.IsGeneric(selection.SelectedInventoryMaterial.Manufacturer);
        }

        /// <summary>
        /// A generic material of the size of the category's default material.
        /// </summary>
        public static DesignMaterialSelection GetDefaultGenericMaterial(MaterialApplicationCategory category)
        {
            IMaterial material = DesignMaterialSelection.NewInstance(category, Facilities.RootOrganization.Id).SelectedInstanceMaterial;
            return DesignMaterialSelection.NewGenericInstance(category, material.ActualWidth, material.ActualDepth, 0, 1);
        }

        /// <summary>
        /// The width of a generic material, from a sixteenth of an inch to 100 feet.
        /// </summary>
        public static Distance GetGenericPropertyWidth(float width)
        {
            return new Distance(width, Units.TolSixteenthInchToInternal, Units.TolOneHundredAndTwentyInchToInternal * 10f);
        }

        /// <summary>
        /// The depth of a generic material, in the same range as its width.
        /// </summary>
        public static Distance GetGenericPropertyDepth(float depth)
        {
            return new Distance(depth, Units.TolSixteenthInchToInternal, Units.TolOneHundredAndTwentyInchToInternal * 10f);
        }

        /// <summary>
        /// The generic material of the selection's depth, weight and plies at the new width.
        /// </summary>
        public static DesignMaterialSelection GetGenericMaterialAtWidth(DesignMaterialSelection selection, float width, MaterialApplicationCategory category)
        {
            return DesignMaterialSelection.NewGenericInstance(category, width, selection.SelectedInstanceMaterial.ActualDepth, Weight(selection), selection.SelectedMaterialPly);
        }

        /// <summary>
        /// The generic material of the selection's width, weight and plies at the new depth.
        /// </summary>
        public static DesignMaterialSelection GetGenericMaterialAtDepth(DesignMaterialSelection selection, float depth, MaterialApplicationCategory category)
        {
            return DesignMaterialSelection.NewGenericInstance(category, selection.SelectedInstanceMaterial.ActualWidth, depth, Weight(selection), selection.SelectedMaterialPly);
        }

        private static float Weight(DesignMaterialSelection selection)
        {
            IUserDefinedMaterial userDefined = selection.SelectedInstanceMaterial as IUserDefinedMaterial;
            return userDefined == null ? 0f : userDefined.ProductWeight;
        }
    }
}
