using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The lookups the business model (part 105) makes by id alone: each finds the item in what
    /// the handle holds (loading the parts it searches) and gives its full key, or a key with the
    /// id only when nothing holds it.
    /// </summary>
    public sealed partial class DataHandle
    {
        private Dictionary<Guid, MaterialKey> _materialKeys;

        /// <summary>
        /// The blocks of every business and facility.
        /// </summary>
        public IEnumerable<BlockHandle> GetConfigurationBlocks()
        {
            foreach (BusinessHandle business in BusinessCollection)
            {
                if (business.Block != null)
                    yield return business.Block;
                foreach (FacilityHandle facility in business.FacilityCollection)
                {
                    if (facility.Block != null)
                        yield return facility.Block;
                }
            }
        }

        public FacilityHandle FindFacility(Guid facilityId)
        {
            return BusinessCollection.Select(b => b.FacilityCollection.Find(facilityId)).FirstOrDefault(f => f != null);
        }

        public IEnumerable<KeyValuePair<Guid, byte>> GetRequiredApplicationCategories()
        {
            return _provider.GetRequiredApplicationCategories(null);
        }

        public IEnumerable<Guid> GetConsiderFacilities(Guid considerGroupId)
        {
            return _provider.GetConsiderFacilities(considerGroupId);
        }

        /// <summary>
        /// The material categories that hold materials applicable to the application category.
        /// </summary>
        public IEnumerable<MaterialCategoryHandle> GetMaterialCategoriesByAppCat(ApplicationCategoryHandle applicationCategory)
        {
            return MaterialCategoryCollection.Where(mc => applicationCategory.ApplicationMaterials[mc.Id].Count > 0).ToList();
        }

        /// <summary>
        /// The key of a material, from the index of every category's materials built on first use.
        /// </summary>
        public MaterialKey FindMaterialKey(Guid materialId)
        {
            if (_materialKeys == null)
            {
                _materialKeys = new Dictionary<Guid, MaterialKey>();
                foreach (MaterialCategoryHandle category in MaterialCategoryCollection)
                {
                    foreach (MaterialHandle material in category.MaterialCollection)
                        _materialKeys[material.Id] = material.Key;
                }
            }
            return _materialKeys.TryGetValue(materialId, out MaterialKey key) ? key : new MaterialKey(materialId);
        }

        /// <summary>
        /// Records the key of a material added to (or moved between) categories.
        /// </summary>
        public void AddOrUpdateMaterialKey(MaterialKey key)
        {
            if (_materialKeys != null)
                _materialKeys[key.EntityID] = key;
        }

        public AggregateProductKey FindAggregateProductKey(Guid id)
        {
            MaterialCategoryHandle category = MaterialCategoryCollection.FirstOrDefault(mc => mc.AggregateProductCollection.Find(id) != null);
            return category != null ? new AggregateProductKey(category.Id, id) : new AggregateProductKey(id);
        }

        public CompositeConfigurationKey FindCompositeConfigurationKey(Guid id)
        {
            CompositeMaterialHandle composite = MaterialCategoryCollection
                .SelectMany(mc => mc.MaterialCollection.OfType<CompositeMaterialHandle>())
                .FirstOrDefault(m => m.CompositeConfigurationCollection.Find(id) != null);
            return composite != null ? new CompositeConfigurationKey(composite.Key, id) : new CompositeConfigurationKey(id);
        }

        public PropertyDefinitionKey FindPropertyDefinitionKey(Guid id)
        {
            foreach (UserMaterialCategoryHandle category in MaterialCategoryCollection.OfType<UserMaterialCategoryHandle>())
            {
                PropertyDefinitionHandle definition = category.PropertyDefinitionCollection.Find(id);
                if (definition != null)
                    return new PropertyDefinitionKey(category.Id, definition.PropertyTypeID, id);
            }
            return new PropertyDefinitionKey(id);
        }

        public AccumulationSchemeKey FindAccumulationSchemeKey(Guid id)
        {
            BlockHandle block = GetConfigurationBlocks().FirstOrDefault(b => b.AccumulationSchemeCollection.Find(id) != null);
            return block != null ? new AccumulationSchemeKey(block.Id, id) : new AccumulationSchemeKey(id);
        }

        public ConsiderGroupKey FindConsiderGroupKey(Guid id)
        {
            BlockHandle block = GetConfigurationBlocks().FirstOrDefault(b => b.ConsiderGroupCollection.Find(id) != null);
            return block != null ? new ConsiderGroupKey(block.Id, id) : new ConsiderGroupKey(id);
        }

        public SubstitutionGroupKey FindSubstitutionGroupKey(Guid id)
        {
            BlockHandle block = GetConfigurationBlocks().FirstOrDefault(b => b.SubstitutionGroupCollection.Find(id) != null);
            return block != null ? new SubstitutionGroupKey(block.Id, id) : new SubstitutionGroupKey(id);
        }

        public SubstitutionOrderKey FindSubstitutionOrderKey(Guid id)
        {
            foreach (BlockHandle block in GetConfigurationBlocks())
            {
                SubstitutionGroupHandle group = block.SubstitutionGroupCollection.FirstOrDefault(g => g.SubstitutionOrderCollection.Find(id) != null);
                if (group != null)
                    return new SubstitutionOrderKey(new SubstitutionGroupKey(block.Id, group.Id), id);
            }
            return new SubstitutionOrderKey(id);
        }

        public CostCategoryKey FindCostCategoryKey(Guid id)
        {
            BlockHandle block = GetConfigurationBlocks().FirstOrDefault(b => b.CostCategoryCollection.Find(id) != null);
            return block != null ? new CostCategoryKey(block.Id, id) : new CostCategoryKey(id);
        }

        public EffectiveDateKey FindEffectiveDateKey(Guid id)
        {
            foreach (BlockHandle block in GetConfigurationBlocks())
            {
                CostCategoryHandle category = block.CostCategoryCollection.FirstOrDefault(c => c.EffectiveDateCollection.Find(id) != null);
                if (category != null)
                    return new EffectiveDateKey(new CostCategoryKey(block.Id, category.Id), id);
            }
            return new EffectiveDateKey(id);
        }

        /// <summary>
        /// The key of a length, quantity or cost rounding/wastage scheme, or of a material cost
        /// scheme, with its type.
        /// </summary>
        public MaterialSchemeKey FindMaterialSchemeKey(Guid id)
        {
            foreach (BlockHandle block in GetConfigurationBlocks())
            {
                if (block.LengthConsumptionSchemeCollection.Find(id) != null)
                    return new MaterialSchemeKey(block.Id, SchemeType.LengthWastage, id);
                if (block.QuantityConsumptionSchemeCollection.Find(id) != null)
                    return new MaterialSchemeKey(block.Id, SchemeType.QuantityWastage, id);
                if (block.CostConsumptionSchemeCollection.Find(id) != null)
                    return new MaterialSchemeKey(block.Id, SchemeType.CostWastage, id);
                if (block.MaterialCostSchemeCollection.Find(id) != null)
                    return new MaterialSchemeKey(block.Id, SchemeType.MaterialCost, id);
            }
            return new MaterialSchemeKey(id);
        }

        /// <summary>
        /// The system part codes (no facility) and each facility's.
        /// </summary>
        private IEnumerable<KeyValuePair<FacilityHandle, PartCodeMaterialCollection>> GetPartCodeCollections()
        {
            yield return new KeyValuePair<FacilityHandle, PartCodeMaterialCollection>(null, PartCodeMaterialCollection);
            foreach (BusinessHandle business in BusinessCollection)
            {
                foreach (FacilityHandle facility in business.FacilityCollection)
                    yield return new KeyValuePair<FacilityHandle, PartCodeMaterialCollection>(facility, facility.PartCodeMaterialCollection);
            }
        }

        /// <summary>
        /// Finds a part code, of a material or of one of its stock lengths, by its id: the item (null
        /// for a material's), the material's part code, its material category and facility (null for
        /// a system part code).
        /// </summary>
        public bool FindFacilityPartCode(Guid id, out PartCodeItemHandle item, out PartCodeMaterialHandle material,
            out MaterialCategoryHandle category, out FacilityHandle facility)
        {
            foreach (KeyValuePair<FacilityHandle, PartCodeMaterialCollection> codes in GetPartCodeCollections())
            {
                foreach (MaterialCategoryHandle materialCategory in MaterialCategoryCollection)
                {
                    foreach (PartCodeMaterialHandle partCode in codes.Value[materialCategory.Id])
                    {
                        PartCodeItemHandle found = partCode.Id == id ? null : partCode.PartCodeItemCollection?.Find(id);
                        if (partCode.Id == id || found != null)
                        {
                            item = found;
                            material = partCode;
                            category = materialCategory;
                            facility = codes.Key;
                            return true;
                        }
                    }
                }
            }
            item = null;
            material = null;
            category = null;
            facility = null;
            return false;
        }

        /// <summary>
        /// A material's part code by its id, among the facility's (Guid.Empty: the system's).
        /// </summary>
        public PartCodeMaterialHandle FindPartCodeMaterial(Guid id, Guid facilityId)
        {
            PartCodeMaterialCollection codes = GetPartCodeCollections().FirstOrDefault(c => (c.Key?.Id ?? Guid.Empty) == facilityId).Value;
            if (codes == null)
                return null;
            return MaterialCategoryCollection.SelectMany(mc => codes[mc.Id]).FirstOrDefault(pc => pc.Id == id);
        }

        /// <summary>
        /// A stock length's part code by its id, under the material's part code of the facility
        /// (Guid.Empty: the system's).
        /// </summary>
        public PartCodeItemHandle FindPartCodeItem(Guid id, MaterialKey materialKey, Guid facilityId)
        {
            PartCodeMaterialCollection codes = GetPartCodeCollections().FirstOrDefault(c => (c.Key?.Id ?? Guid.Empty) == facilityId).Value;
            return codes?.FindByMaterialID(materialKey.MaterialCategoryKey, materialKey.EntityID)?.PartCodeItemCollection?.Find(id);
        }
    }
}
