using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using Material = LormeNix.MaterialManagement.BusinessEntities.Material;
using LegacyMaterialInfo = LormeNix.Materials.Model.LegacyMaterialInfo;

namespace LormeNix.MaterialManagement.V5Adapter
{
    /// <summary>
    /// Materials and material categories in the materials model, and the engineering (legacy)
    /// material ids mapped to materials, which the model's engineering provider stores.
    /// </summary>
    public static class MaterialCategoryAD
    {
        public static BusinessEntities.MaterialCategory Get(Guid materialCategoryId)
        {
            MaterialCategoryModel model;
            if (!DataModel.Instance.MaterialCategoryCache.TryGetValue(materialCategoryId, out model) || model == null || !model.IsValid)
                return null;
            return model.Entity;
        }

        /// <summary>
        /// Adds the material to the model; it is stored with the next commit.
        /// </summary>
        public static Material InsertMaterial(Material material)
        {
            DataModel.Instance.MaterialCache.Insert(material);
            return material;
        }

        public static void UpdateMaterial(Material material)
        {
            DataModel.Instance.MaterialCache.Update(material);
        }

        /// <summary>
        /// The material as the model holds it now, or null.
        /// </summary>
        public static IMaterial GetMaterial(MaterialKey key)
        {
            var model = DataModel.Instance.MaterialCache[key];
            return model == null || !model.IsValid ? null : model.Entity;
        }

        internal static IEnumerable<Util.LegacyMaterialInfo> GetAllMappedEngineeringMaterialsIds()
        {
            return Engineering.GetAllMappedEngineeringMaterialsIds().Select(ToLegacy).ToList();
        }

        internal static IEnumerable<Util.LegacyMaterialInfo> GetMappedEngineeringMaterialsId(Guid materialId)
        {
            return Engineering.GetMappedEngineeringMaterialsId(materialId).Select(ToLegacy).ToList();
        }

        /// <summary>
        /// The material that the legacy id of the engineering material type maps to, or null.
        /// </summary>
        public static Guid? GetEngineeringMaterialsIdMapping(MATERIAL_TYPE matType, string legacyId)
        {
            return Engineering.GetEngineeringMaterialsIdMapping((int)matType, legacyId);
        }

        /// <summary>
        /// Stores the mapping of the legacy id to the material in its own transaction.
        /// </summary>
        public static bool AddMappedEngineeringMaterialsId(Guid materialsId, string legacyId, MATERIAL_TYPE matType)
        {
            var engineering = Engineering;
            using (var transaction = engineering.BeginTransaction())
            {
                engineering.AddMappedEngineeringMaterialsId(transaction, materialsId, legacyId, (byte)matType);
                transaction.Commit();
            }
            return true;
        }

        internal static IEngineeringProvider Engineering
        {
            get { return DataModel.Instance.DataHandle.Provider.GetEngineeringProvider(); }
        }

        private static Util.LegacyMaterialInfo ToLegacy(LegacyMaterialInfo info)
        {
            return new Util.LegacyMaterialInfo { LegacyId = info.EngineeringMaterialId, MaterialType = info.MaterialType, Id = info.MaterialId };
        }
    }
}
