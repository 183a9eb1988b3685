using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Common;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.Materials.DataTransfer
{
    /// <summary>
    /// Reads, filters and writes an organization's materials configuration (its
    /// <see cref="MaterialDataSets"/>) for the data mover. The configuration of a costing block is
    /// kept in the settings repository as one XML row owned by the block, under the materials
    /// provider's id: the materials data access (parts 162 and 163) is not in the build.
    /// </summary>
    public static class MaterialMover
    {
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(MaterialDataSets));

        /// <summary>
        /// The organization's configuration; an empty one where its block holds none.
        /// </summary>
        public static MaterialDataSets ExportFromDB(IDataContext context, IOrganization org)
        {
            return Read(context, GetBlockId(org)) ?? new MaterialDataSets();
        }

        /// <summary>
        /// Points the items of a source block at the block that replaces it.
        /// </summary>
        public static void TransformBlocksID(MaterialDataSets data, IDictionary<Guid, Guid> blockTransform)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (blockTransform == null)
                throw new ArgumentNullException(nameof(blockTransform));

            foreach (MaterialDataSets.IBlockItem item in GetItems(data).OfType<MaterialDataSets.IBlockItem>())
            {
                if (blockTransform.TryGetValue(item.BlocksID, out Guid targetBlockId))
                    item.BlocksID = targetBlockId;
            }
        }

        /// <summary>
        /// Keeps only what the parameters select: the chosen lists, categories and schemes (the
        /// material lists and cost categories both as chosen and as needed by other data), the
        /// chosen part code levels and whole sections, the user-defined materials of the chosen
        /// categories or needed by the kept data, and the block materials those need; then the
        /// cost options and, for simplified processing, the simplified trim.
        /// </summary>
        public static void UpdateMaterialDataSets(MaterialDataSetsParameters parameters, MaterialDataSets data)
        {
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            var listIds = new HashSet<Guid>(parameters.SelectedConsiderListIds.Concat(parameters.DependencyConsiderListIds));
            data.MaterialLists = data.MaterialLists.Where(item => listIds.Contains(item.ID)).ToArray();
            var costCategoryIds = new HashSet<Guid>(parameters.SelectedCostCategoryIds.Concat(parameters.DependencyCostCategoryIds));
            data.MaterialCostCategories = parameters.ExcludeAllCostCategories
                ? null
                : data.MaterialCostCategories.Where(item => costCategoryIds.Contains(item.ID)).ToArray();
            data.SubstitutionCategories = Keep(data.SubstitutionCategories, parameters.SubstitutionCategoryIds);
            data.WastageSchemes = Keep(data.WastageSchemes, parameters.WastageSchemeIds);
            data.MaterialDefaults = Keep(data.MaterialDefaults, parameters.MaterialDefaultsIds);
            data.AccumulationSchemes = Keep(data.AccumulationSchemes, parameters.AccumulationSchemeIds);
            data.MaterialCostSchemes = Keep(data.MaterialCostSchemes, parameters.MaterialCostSchemeIds);
            var levels = new HashSet<int>(parameters.PartCodeLevels.Select(level => (int)level));
            data.PartCodes = data.PartCodes.Where(item => levels.Contains(item.Level)).ToArray();
            if (!parameters.IncludeMaterialSymbols)
                data.SymbolMaterials = null;
            if (!parameters.IncludeMaterialAliases)
                data.AliasMaterials = null;
            if (!parameters.IncludeSymbolsDefinitions)
                data.SymbolsDefinitions = null;

            var appCatIds = new HashSet<Guid>(parameters.UDAppCatIds);
            data.AddRelatedAppCats(appCatIds);
            data.UserDefinedApplicationCategories = data.UserDefinedApplicationCategories.Where(item => appCatIds.Contains(item.ID)).ToArray();

            var materialIds = new HashSet<Guid>(data.GetInventoryMaterialIds(false, parameters));
            materialIds.UnionWith(data.GetAppCatMaterialIds(appCatIds));
            materialIds.UnionWith(data.GetSymbolMaterialIds());
            materialIds.UnionWith(data.GetAliasMaterialIds());
            var categoryIds = new HashSet<Guid>(parameters.UDMCategoryIds);
            KeepUserDefinedMaterials(data, item => categoryIds.Contains(item.MatCatID) || materialIds.Contains(item.ID));
            data.UserDefinedMaterialCategories = data.UserDefinedMaterialCategories
                .Where(item => categoryIds.Contains(item.ID) || data.GetUserDefinedMaterials().Any(material => material.MatCatID == item.ID))
                .ToArray();
            materialIds.UnionWith(data.GetUserDefinedMaterialIds());
            data.TrimBlockMaterials(materialIds, true);

            foreach (MatCostCategoryItem costCategory in data.MaterialCostCategories)
                ApplyCostOptions(costCategory, parameters);

            if (parameters.IsSimplified)
                data.TrimForSimplifiedProcessing();
        }

        /// <summary>
        /// Writes the configuration into the block of the target organization. Replace and Full
        /// put it in place of the block's; Overwrite merges it, its items replacing those of the
        /// same id except lists and cost categories taken in only as dependencies; Append adds only
        /// the items the block lacks; PopulateEmpty writes only into a block that holds none.
        /// Item ids are kept, so the id map is left as it is.
        /// </summary>
        public static void ImportToDB(IDataContext context, MaterialDataSets data, ImportMode importMode, MaterialDataSetsParameters parameters)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));

            Guid blockId = GetBlockId(parameters.Organization);
            MaterialDataSets existing = Read(context, blockId);
            MaterialDataSets result = data;
            if (existing != null)
            {
                if (importMode == ImportMode.PopulateEmpty && !existing.IsEmpty())
                    return;
                if (importMode == ImportMode.Append || importMode == ImportMode.Overwrite || importMode == ImportMode.NotSet)
                {
                    var keepExistingIds = new HashSet<Guid>(parameters.DependencyConsiderListIds.Concat(parameters.DependencyCostCategoryIds));
                    result = Merge(existing, data, importMode == ImportMode.Append, keepExistingIds);
                }
            }

            SettingsManagerBC.Update(context, DataTransferProviderHelper.MaterialsDataTransferProvider_ID,
                                     SettingsOwnerType.ConfigurationBlock, blockId, result, _serializer);
            parameters.ImportedPossiblyDirtyBlobs = true;
        }

        private static Guid GetBlockId(IOrganization org)
        {
            Guid? blockId = OrgSettingsManagerBC.GetBlockId(org);
            if (blockId == null)
                throw new InvalidOperationException("The organization '" + org.Name + "' has no costing block");
            return blockId.Value;
        }

        private static MaterialDataSets Read(IDataContext context, Guid blockId)
        {
            return (MaterialDataSets)SettingsManagerBC.Get(context, DataTransferProviderHelper.MaterialsDataTransferProvider_ID, blockId, _serializer);
        }

        /// <summary>
        /// Every item of every set of the configuration.
        /// </summary>
        private static IEnumerable<object> GetItems(MaterialDataSets data)
        {
            return ArrayProperties.SelectMany(property => ((Array)property.GetValue(data)).Cast<object>());
        }

        private static IEnumerable<System.Reflection.PropertyInfo> ArrayProperties
        {
            get { return typeof(MaterialDataSets).GetProperties().Where(property => property.PropertyType.IsArray && property.CanWrite); }
        }

        private static T[] Keep<T>(T[] items, IEnumerable<Guid> ids) where T : MaterialDataSets.IHasID
        {
            var idSet = new HashSet<Guid>(ids);
            return items.Where(item => idSet.Contains(item.ID)).ToArray();
        }

        private static void KeepUserDefinedMaterials(MaterialDataSets data, Func<MaterialDataSets.IUserDefinedMaterialItem, bool> keep)
        {
            foreach (var property in ArrayProperties.Where(property => typeof(MaterialDataSets.IUserDefinedMaterialItem).IsAssignableFrom(property.PropertyType.GetElementType())))
            {
                var items = ((Array)property.GetValue(data)).Cast<MaterialDataSets.IUserDefinedMaterialItem>().Where(keep).ToList();
                property.SetValue(data, ToArray(items, property.PropertyType.GetElementType()));
            }
        }

        /// <summary>
        /// Without all effective dates only the latest that has begun is kept (the earliest where
        /// none has); without blank costs, costs with neither cost nor price are dropped.
        /// </summary>
        private static void ApplyCostOptions(MatCostCategoryItem costCategory, MaterialDataSetsParameters parameters)
        {
            IEnumerable<CostEffectiveDateItem> dates = costCategory.CostEffDateItemCollection;
            if (!parameters.IncludeAllCostEffectiveDates && dates.Any())
            {
                CostEffectiveDateItem current = dates.Where(date => date.EffectiveDate <= DateTime.Now).OrderBy(date => date.EffectiveDate).LastOrDefault()
                                                ?? dates.OrderBy(date => date.EffectiveDate).First();
                costCategory.CostEffDateItemCollection = new[] { current };
            }

            foreach (CostEffectiveDateItem date in costCategory.CostEffDateItemCollection)
            {
                if (!parameters.IncludeMaterialBlankCosts)
                {
                    date.NSLMatCostItemCollection = date.NSLMatCostItemCollection.Where(IsPriced).ToArray();
                    date.SLMatCostItemCollection = date.SLMatCostItemCollection.Where(IsPriced).ToArray();
                }
                if (parameters.SetCostAndPriceToZero)
                {
                    foreach (MaterialDataSets.MaterialCostItem cost in date.NSLMatCostItemCollection.Concat<MaterialDataSets.MaterialCostItem>(date.SLMatCostItemCollection))
                    {
                        cost.Cost = 0;
                        cost.Price = 0;
                    }
                }
            }
        }

        private static bool IsPriced(MaterialDataSets.MaterialCostItem cost)
        {
            return cost.Cost != 0 || cost.Price != 0;
        }

        /// <summary>
        /// The sets of both, by item id where the items have one; the sets without ids are taken
        /// from the incoming data when it holds any, unless only appending.
        /// </summary>
        private static MaterialDataSets Merge(MaterialDataSets existing, MaterialDataSets incoming, bool appendOnly, ISet<Guid> keepExistingIds)
        {
            foreach (var property in ArrayProperties)
            {
                Type itemType = property.PropertyType.GetElementType();
                var existingItems = ((Array)property.GetValue(existing)).Cast<object>().ToList();
                var incomingItems = ((Array)property.GetValue(incoming)).Cast<object>().ToList();
                if (!typeof(MaterialDataSets.IHasID).IsAssignableFrom(itemType))
                {
                    if (!appendOnly && incomingItems.Count > 0)
                        property.SetValue(existing, ToArray(incomingItems, itemType));
                    continue;
                }

                foreach (MaterialDataSets.IHasID item in incomingItems)
                {
                    int index = existingItems.FindIndex(other => ((MaterialDataSets.IHasID)other).ID == item.ID);
                    if (index < 0)
                        existingItems.Add(item);
                    else if (!appendOnly && !keepExistingIds.Contains(item.ID))
                        existingItems[index] = item;
                }
                property.SetValue(existing, ToArray(existingItems, itemType));
            }
            return existing;
        }

        private static Array ToArray<T>(IList<T> items, Type itemType)
        {
            Array array = Array.CreateInstance(itemType, items.Count);
            for (int i = 0; i < items.Count; i++)
                array.SetValue(items[i], i);
            return array;
        }
    }
}
