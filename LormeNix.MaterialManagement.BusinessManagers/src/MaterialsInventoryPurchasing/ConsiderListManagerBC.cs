using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of consider lists (the materials, smallest to largest, that a
    /// design may pick from for an application) and of the steps up and down those lists within a
    /// member's fixity.
    /// </summary>
    public static class ConsiderListManagerBC
    {
        public static ConsiderList Get(Guid id)
        {
            var key = DataModel.Instance.DataHandle.FindConsiderGroupKey(id);
            if (key == null)
                return null;
            var model = DataModel.Instance.ConsiderListCache[key];
            return model == null || !model.IsValid ? null : model.Entity;
        }

        public static IEnumerable<ConsiderList> GetConsiderLists(IConfigurationBlock block)
        {
            if (block == null)
                throw new InvalidOperationException("No costing configuration is set up for the organization.");
            return DataModel.Instance.ConsiderListCache.GetByBlock(block.Id).Select(m => m.Entity).ToList();
        }

        public static IEnumerable<ConsiderList> GetConsiderLists(ApplicationCategory applicationCategory, IConfigurationBlock block)
        {
            if (block == null)
                throw new InvalidOperationException("No costing configuration is set up for the organization.");
            return DataModel.Instance.ConsiderListCache.GetByApplicationCategory(block.Id, applicationCategory.Id)
                .Where(m => m.IsValid).Select(m => m.Entity).ToList();
        }

        /// <summary>
        /// A new entry of the material in the list at the given order.
        /// </summary>
        public static ConsiderMaterial CreateEntityByParent(IConsiderList materialList, IMaterial material, int order)
        {
            var considerMaterial = new ConsiderMaterial(Guid.NewGuid(), order, material.Id, materialList.Id, material.MaterialCategoriesId, SqlBinary.Null);
            considerMaterial.ConsiderList = materialList as ConsiderList;
            considerMaterial.Material = material;
            return considerMaterial;
        }

        public static void Update(ConsiderList considerList)
        {
            DataModel.Instance.ConsiderListCache.Update(considerList);
        }

        public static void Delete(ConsiderList considerList)
        {
            DataModel.Instance.ConsiderListCache.Delete(considerList);
        }

        /// <summary>
        /// The place of the material in the list, or -1 when it is not listed.
        /// </summary>
        public static int GetMaterialIndex(IMaterial material, IConsiderList materialList)
        {
            if (material == null || materialList == null)
                return -1;
            int index = 0;
            foreach (var listed in Materials(materialList))
            {
                if (listed.Id == material.Id)
                    return index;
                index++;
            }
            return -1;
        }

        /// <summary>
        /// The next larger listed material within the fixity, or the current one when there is
        /// none; null for an empty list. An unlisted current material starts at the first entry.
        /// </summary>
        public static IMaterial GetNextSize(IConsiderList materialList, IMaterial currentMaterial, IFixity fixity)
        {
            return GetNextSize(materialList, currentMaterial, fixity as Fixity ?? (fixity == null ? null : new Fixity(fixity.ToImmutable())));
        }

        public static IMaterial GetNextSize(IConsiderList materialList, IMaterial currentMaterial, Fixity fixity)
        {
            var materials = Materials(materialList);
            if (materials.Count == 0)
                return null;
            float tolerance = ConstantTable.SizeTolerance;
            int current = GetMaterialIndex(currentMaterial, materialList);
            for (int index = current < 0 ? 0 : current + 1; index < materials.Count; index++)
            {
                var test = materials[index];
                if (!IsSameSizeOrSmaller(test, currentMaterial, tolerance) && IsWithinFixity(test, fixity, Depth(currentMaterial), Width(currentMaterial), currentMaterial))
                    return test;
            }
            return currentMaterial;
        }

        /// <summary>
        /// The next smaller listed material within the fixity (the first of its size), or the
        /// current one when there is none; null for an empty list. An unlisted current material
        /// starts at the last entry.
        /// </summary>
        public static IMaterial GetPreviousSize(IConsiderList materialList, IMaterial currentMaterial, IFixity fixity)
        {
            return GetPreviousSize(materialList, currentMaterial, fixity as Fixity ?? (fixity == null ? null : new Fixity(fixity.ToImmutable())));
        }

        public static IMaterial GetPreviousSize(IConsiderList materialList, IMaterial currentMaterial, Fixity fixity)
        {
            var materials = Materials(materialList);
            if (materials.Count == 0)
                return null;
            float tolerance = ConstantTable.SizeTolerance;
            int current = GetMaterialIndex(currentMaterial, materialList);
            for (int index = current < 0 ? materials.Count - 1 : current - 1; index >= 0; index--)
            {
                var test = materials[index];
                if (!IsSameSizeOrLarger(test, currentMaterial, tolerance) && IsWithinFixity(test, fixity, Depth(currentMaterial), Width(currentMaterial), currentMaterial))
                {
                    var previous = test;
                    while (index > 0)
                    {
                        index--;
                        var same = materials[index];
                        if (!IsSameSize(same, previous, tolerance) || !IsWithinFixity(same, fixity, Depth(currentMaterial), Width(currentMaterial), currentMaterial))
                            break;
                        previous = same;
                    }
                    return previous;
                }
            }
            return currentMaterial;
        }

        /// <summary>
        /// Whether a material meets the fixity of a member of the required depth and thickness: a
        /// fixed depth or thickness must match, a maximum or minimum must hold, and a fixed
        /// condition, treatment, species or grade must be that of the previous material. A
        /// material without both sizes always meets it.
        /// </summary>
        public static bool IsWithinFixity(IMaterial material, IFixity fixity, float requiredDepth, float requiredThickness, IMaterial previousMaterial)
        {
            if (fixity == null || !(material is IHasWidth) || !(material is IHasDepth))
                return true;
            var fix = fixity as Fixity ?? new Fixity(fixity.ToImmutable());
            float tolerance = ConstantTable.SizeTolerance;
            float width = Width(material);
            float depth = Depth(material);

            if (fix.IsFixDepth && Math.Abs(depth - requiredDepth) > tolerance)
                return false;
            if (fix.IsFixThickness && Math.Abs(width - requiredThickness) > tolerance)
                return false;
            if (fix.IsMaxDepth && depth > fix.MaxDepth + tolerance)
                return false;
            if (fix.IsMaxThickness && width > fix.MaxThickness + tolerance)
                return false;
            if (fix.IsMinDepth && depth < fix.MinDepth - tolerance)
                return false;
            if (fix.IsMinThickness && width < fix.MinThickness - tolerance)
                return false;

            var wood = material as IWoodMaterial;
            var previous = previousMaterial as IWoodMaterial;
            if (wood != null && previous != null)
            {
                if (fix.IsFixCondition && Differ(wood.Condition, previous.Condition))
                    return false;
                if (fix.IsFixTreatment && Differ(wood.Treatment, previous.Treatment))
                    return false;
                if (fix.IsFixSpecies && Differ(wood.Species, previous.Species))
                    return false;
                if (fix.IsFixGrade && Differ(wood.Grade, previous.Grade))
                    return false;
            }
            return true;
        }

        private static bool Differ(string a, string b)
        {
            return !string.IsNullOrEmpty(a) && !string.IsNullOrEmpty(b) && string.Compare(a, b) != 0;
        }

        private static IList<IMaterial> Materials(IConsiderList materialList)
        {
            var list = materialList as ConsiderList;
            return list == null ? new List<IMaterial>() : list.Materials.ToList();
        }

        private static float Width(IMaterial material)
        {
            var sized = material as IHasWidth;
            return sized == null ? 0f : sized.Width;
        }

        private static float Depth(IMaterial material)
        {
            var sized = material as IHasDepth;
            return sized == null ? 0f : sized.Depth;
        }

        private static bool IsSameSizeOrLarger(IMaterial a, IMaterial b, float tolerance)
        {
            return (Math.Abs(Width(a) - Width(b)) <= tolerance || Width(a) > Width(b))
                && (Math.Abs(Depth(a) - Depth(b)) <= tolerance || Depth(a) > Depth(b));
        }

        private static bool IsSameSizeOrSmaller(IMaterial a, IMaterial b, float tolerance)
        {
            return (Math.Abs(Width(a) - Width(b)) <= tolerance || Width(a) < Width(b))
                && (Math.Abs(Depth(a) - Depth(b)) <= tolerance || Depth(a) < Depth(b));
        }

        private static bool IsSameSize(IMaterial a, IMaterial b, float tolerance)
        {
            return Math.Abs(Width(a) - Width(b)) <= tolerance && Math.Abs(Depth(a) - Depth(b)) <= tolerance;
        }
    }
}
