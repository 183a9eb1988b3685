using LormeNix.EntityTypes;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialDefaults
{
    /// <summary>
    /// Checks the materials of two members of an entity type against the compatibility the type
    /// asks of them, as the older materials API (part 079) does for a member's lumber setting.
    /// </summary>
    public static class MemberLumberSettingHelper
    {
        /// <summary>
        /// The asked codes that the two materials break: the width each shows in its orientation
        /// (the depth when laid flat), the condition, treatment, species and grade of wood, the
        /// material class and the category. A missing material breaks nothing.
        /// </summary>
        public static MaterialCompatibilityCodes CheckMaterialSettingCompatibility(IMaterial material, OrientationOptionsEnum orientation,
            IMaterial otherMaterial, OrientationOptionsEnum otherOrientation, MaterialCompatibilityCodes codes)
        {
            MaterialCompatibilityCodes broken = MaterialCompatibilityCodes.None;
            if (material == null || otherMaterial == null)
                return broken;

            if ((codes & MaterialCompatibilityCodes.Width) != 0 &&
                System.Math.Abs(ShownWidth(material, orientation) - ShownWidth(otherMaterial, otherOrientation)) > ConstantTable.SizeTolerance)
                broken |= MaterialCompatibilityCodes.Width;

            IWoodMaterial wood = material as IWoodMaterial;
            IWoodMaterial otherWood = otherMaterial as IWoodMaterial;
            if (wood != null && otherWood != null)
            {
                if ((codes & MaterialCompatibilityCodes.Condition) != 0 && wood.Condition != otherWood.Condition)
                    broken |= MaterialCompatibilityCodes.Condition;
                if ((codes & MaterialCompatibilityCodes.Treatment) != 0 && wood.Treatment != otherWood.Treatment)
                    broken |= MaterialCompatibilityCodes.Treatment;
                if ((codes & MaterialCompatibilityCodes.Species) != 0 && wood.Species != otherWood.Species)
                    broken |= MaterialCompatibilityCodes.Species;
                if ((codes & MaterialCompatibilityCodes.Grade) != 0 && wood.Grade != otherWood.Grade)
                    broken |= MaterialCompatibilityCodes.Grade;
            }

            if ((codes & MaterialCompatibilityCodes.SameMaterialType) != 0 && material.MaterialClassType != otherMaterial.MaterialClassType)
                broken |= MaterialCompatibilityCodes.SameMaterialType;
            if ((codes & MaterialCompatibilityCodes.SameParentMaterial) != 0 && material.MaterialCategoriesId != otherMaterial.MaterialCategoriesId)
                broken |= MaterialCompatibilityCodes.SameParentMaterial;

            return broken;
        }

        private static float ShownWidth(IMaterial material, OrientationOptionsEnum orientation)
        {
            if (orientation == OrientationOptionsEnum.Flat)
            {
                var deep = material as IHasDepth;
                return deep == null ? 0f : deep.Depth;
            }
            var wide = material as IHasWidth;
            return wide == null ? 0f : wide.Width;
        }
    }

    /// <summary>
    /// The application category whose materials fill a member of an entity type: the one the
    /// material defaults give the member (part 105), whatever the type.
    /// </summary>
    public sealed class EntityMemberApplicationCategorySelector
    {
        private static readonly EntityMemberApplicationCategorySelector _instance = new EntityMemberApplicationCategorySelector();

        public static EntityMemberApplicationCategorySelector Instance
        {
            get { return _instance; }
        }

        public System.Guid? GetApplicationCategoriesID(System.Guid entityTypesID, EntityTypeMember member)
        {
            System.Guid id = LormeNix.MaterialManagement.BusinessModel.MaterialDefaultsSchemeModel.GetApplicationCategoryID(member);
            return id == System.Guid.Empty ? (System.Guid?)null : id;
        }
    }
}
