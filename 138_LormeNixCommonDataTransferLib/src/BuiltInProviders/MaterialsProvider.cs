/*
 * Presents a set of material data as a tree of groups and items that the user selects from for
 * transfer, then turns those choices into a DataFilter and uses it to filter or import the data.
 * GetGroupNode builds the tree, and each item node gets an Id of the form "Section/payload" from
 * GetSectionedId. SetupDataFilter and IsItemSelected read those Ids back through ParseDataId.
 * SetupDataFilter records per-group selection rules, EvaluateSelectionRules expands those rules
 * into concrete items and clears them, and FilterData then converts the filter into
 * MaterialDataSetsParameters. ImportData uses the shared ImportMap both ways: it rewrites formula
 * and selection-list references from maps that other providers left there, then stores its own id
 * map for later providers.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using MaterialMover = LormeNix.Materials.DataTransfer.MaterialMover;
using Resource = LormeNix.MaterialManagement.Resources.Resource;
using Resources = LormeNix.Common.DataTransferLib.Properties.Resources;

#endregion Using Directives

namespace LormeNix.Common.DataTransferLib.BuiltInProviders
{
    /// <summary>
    /// Apart from Context and Organization, which only ImportData reads, the class keeps no state
    /// between calls, so the tree-building and filter methods depend only on their arguments.
    /// </summary>
    public sealed class MaterialsProvider
    {
        /// <summary>
        /// The member names are the first segment of every data Id, written by GetSectionedId and
        /// read back by Enum.TryParse in ParseDataId. Renaming a member changes the Id format, and
        /// Ids already held in selection lists or rule maps would then stop parsing.
        /// </summary>
        private enum MaterialSection
        {
            MatList,
            CostCat,
            SubstCat,
            RWCat,
            PartCodeLevel,
            MatDefScheme,
            AccumCat,
            MatCostScheme,
            MaterialSymbol,
            MatCat,
            Alias,
            SymbolDefinition,
            AppCat,
            AllInventory,
        }

        /// <summary>
        /// These four ids link the entries returned by ExportOptions to the checks in FilterData,
        /// which looks for each one in filter.ExportOptionIds. A new option needs an entry in both
        /// places.
        /// </summary>
        private static readonly Guid _setCostAndPriceToZeroId = new Guid("4E8AA93D-1372-4838-AFE5-03B7330E7F5D");
        private static readonly Guid _includeBlankMaterialCostsId = new Guid("A2EDAFE8-D35C-420C-9D40-6D0AB932A59B");
        private static readonly Guid _includeAllCostEffectiveDatesId = new Guid("F91B3B52-DF7E-46FB-B747-A1C01F136A85");
        private static readonly Guid _excludeAllCostCategoriesId = new Guid("7B5B0556-B0AE-4A49-B0AB-C692C93F0F4F");

        /// <summary>
        /// ImportData stores its id map in ImportMap under this same id, so later providers can
        /// look up how material ids were remapped.
        /// </summary>
        public Guid ProviderId
        {
            get { return LormeNix.Infrastructure.Helpers.DataTransferProviderHelper.MaterialsDataTransferProvider_ID; }
        }

        /// <summary>
        /// Passed to MaterialMover.ImportToDB, so it must be assigned before ImportData is called.
        /// </summary>
        internal LormeNix.Infrastructure.Entity.IDataContext Context { get; set; }

        /// <summary>
        /// Copied into the import parameters by ImportData; the filtering and tree methods never
        /// read it.
        /// </summary>
        internal IOrganization Organization { get; set; }

        /// <summary>
        /// Each get builds a new list that pairs an option id with its localized label. FilterData
        /// applies the chosen ids only when the action is ExportToFile.
        /// </summary>
        public IEnumerable<Tuple<Guid, string>> ExportOptions
        {
            get
            {
                List<Tuple<Guid, string>> options = new List<Tuple<Guid, string>>()
                {
                    new Tuple<Guid, string>(_setCostAndPriceToZeroId, Resource.ExportFromDB_SetCostAndPriceToZero),
                    new Tuple<Guid, string>(_includeBlankMaterialCostsId, Resource.ExportFromDB_IncludeBlankCosts),
                    new Tuple<Guid, string>(_includeAllCostEffectiveDatesId, Resource.ExportFromDB_IncludeAllCostEffectiveDates),
                    new Tuple<Guid, string>(_excludeAllCostCategoriesId, Resource.ExportFromDB_ExcludeAllCostCategories),
                };

                return options;
            }
        }

        /// <summary>
        /// The root node has no parent and is returned to the caller. Each Create call adds a child
        /// only when its kind of data is present, and the order of the calls sets the order of the
        /// child groups. Part codes add to a shared group through FindOrCreateGroupNode, so both
        /// levels end up under one group. Material and application categories create their group
        /// only when the first qualifying category is found.
        /// </summary>
        public DataTransferGroupNode GetGroupNode(LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // This display name is also the first tab-separated segment of rule keys in
            // SetupDataFilter and AddSelectionRule, so all three must use the same resource
            // string.
            DataTransferGroupNode rootNode = CreateGroupNode(null, Resource.MaterialFunctionalArea_Materials);

            CreateMaterialListsGroup(rootNode, data);
            CreateCostCategoriesGroup(rootNode, data);
            CreateSubstitutionCategoriesGroup(rootNode, data);
            CreateWastageSchemesGroup(rootNode, data);
            CreatePartCodesGroup(rootNode, data);
            CreateMaterialDefaultsGroup(rootNode, data);
            CreateAccumulationSchemesGroup(rootNode, data);
            CreateMaterialCostSchemesGroup(rootNode, data);
            CreateMaterialSymbolsNode(rootNode, data);
            CreateMaterialAliasesNode(rootNode, data);
            CreateSymbolsDefinitionNode(rootNode, data);
            CreateAllInventoryNode(rootNode, data);
            CreateMaterialCategoriesGroup(rootNode, data);
            CreateApplicationCategoriesGroup(rootNode, data);

            return rootNode;
        }

        /// <summary>
        /// The method works in two passes. The first pass installs one rule per supported group,
        /// taken from keys of the form "rootName\tgroupName". Only the four groups whose nodes set
        /// SupportsSelectionRule are accepted, and any other key throws. The second pass adds each
        /// selected data Id to its section's filter or sets a section flag. An Id that does not
        /// parse throws at that point, and the Ids before it have already been applied to the
        /// filter.
        /// </summary>
        public void SetupDataFilter(DataFilter filter, IEnumerable<KeyValuePair<string, SelectionRule>> ruleMap, IEnumerable<string> selectedMatDataIds)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));
            if (ruleMap == null)
                throw new ArgumentNullException(nameof(ruleMap));
            if (selectedMatDataIds == null)
                throw new ArgumentNullException(nameof(selectedMatDataIds));

            foreach (var kvp in ruleMap)
            {
                // A key with more or fewer than one tab, or with a different first segment, leaves
                // itemFilter null and so falls through to the exception below.
                string[] keys = kvp.Key.Split('\t');

                ItemFilter<Guid> itemFilter = null;
                if (keys.Length == 2 && keys[0] == Resource.MaterialFunctionalArea_Materials)
                {
                    string key = keys[1];
                    if (key == Resources.MaterialLists)
                        itemFilter = filter.MaterialLists;
                    else if (key == Resources.CostCategories)
                        itemFilter = filter.MaterialCostCategories;
                    else if (key == Resources.MaterialCategories)
                        itemFilter = filter.MaterialCategories;
                    else if (key == Resources.ApplicationCategories)
                        itemFilter = filter.ApplicationCategories;
                }

                if (itemFilter == null)
                    throw new ArgumentException("Unsupported rule node path '" + kvp.Key + "'", nameof(ruleMap));

                // Clearing first keeps at most one rule per filter, stored under the empty key
                // that AddSelectionRule reads back. If ruleMap names the same group twice, the
                // later entry wins.
                itemFilter.SelectionRules.Clear();
                itemFilter.SelectionRules[string.Empty] = kvp.Value;
            }

            foreach (string dataId in selectedMatDataIds)
            {
                MaterialSection section;
                IEnumerable<Guid> guidIds;
                int intId;
                // For example, "MatList/g1\tg2" yields MatList with two Guids, "PartCodeLevel/2"
                // yields intId 2, and "Alias/All" yields only the section.
                if (ParseDataId(dataId, out section, out guidIds, out intId))
                {
                    ItemFilter<Guid> itemFilter = null;

                    switch (section)
                    {
                        case MaterialSection.CostCat:
                            itemFilter = filter.MaterialCostCategories;
                            break;
                        case MaterialSection.MatList:
                            itemFilter = filter.MaterialLists;
                            break;
                        case MaterialSection.PartCodeLevel:
                            // Part code levels use an int-keyed filter and are added here
                            // directly, so itemFilter stays null and the shared Guid step after
                            // the switch is skipped. The flag sections below skip it the same way.
                            filter.PartCodeLevels.AddItem(intId, true);
                            break;
                        case MaterialSection.MatDefScheme:
                            itemFilter = filter.MaterialDefaults;
                            break;
                        case MaterialSection.RWCat:
                            itemFilter = filter.RoundingWastageSchemes;
                            break;
                        case MaterialSection.SubstCat:
                            itemFilter = filter.MaterialSubstitutionCategories;
                            break;
                        case MaterialSection.AccumCat:
                            itemFilter = filter.AccumulationSchemes;
                            break;
                        case MaterialSection.MatCostScheme:
                            itemFilter = filter.MaterialCostSchemes;
                            break;
                        case MaterialSection.MaterialSymbol:
                            filter.IncludeMaterialSymbols = true;
                            break;
                        case MaterialSection.MatCat:
                            itemFilter = filter.MaterialCategories;
                            break;
                        case MaterialSection.AppCat:
                            itemFilter = filter.ApplicationCategories;
                            break;
                        case MaterialSection.Alias:
                            filter.IncludeMaterialAliases = true;
                            break;
                        case MaterialSection.SymbolDefinition:
                            filter.IncludeSymbolsDefinitions = true;
                            break;
                        case MaterialSection.AllInventory:
                            filter.IncludeAllInventory = true;
                            break;
                        default:
                            throw new NotImplementedException(String.Format("Unexpected section: {0}", section));
                    }

                    // A Guid section can carry several ids when material lists with the same name
                    // were merged into one node, and all of them are added together.
                    if (itemFilter != null)
                        itemFilter.AddItems(guidIds, true);
                }
                else
                {
                    throw new ArgumentException("data Id '" + dataId + "' is not recognized", nameof(selectedMatDataIds));
                }
            }
        }

        /// <summary>
        /// Builds the inverse of SetupDataFilter's first pass, using the same tab-joined key. Only
        /// the four rule-capable filters are checked, and a filter adds an entry only when it has a
        /// rule under the empty key. Feeding the result back into SetupDataFilter restores the same
        /// rules.
        /// </summary>
        public IEnumerable<KeyValuePair<string, SelectionRule>> GetSelectionRules(DataFilter filter)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));

            Dictionary<string, SelectionRule> ruleMap = new Dictionary<string, SelectionRule>();
            AddSelectionRule(ruleMap, filter.MaterialLists, Resources.MaterialLists);
            AddSelectionRule(ruleMap, filter.MaterialCategories, Resources.MaterialCategories);
            AddSelectionRule(ruleMap, filter.ApplicationCategories, Resources.ApplicationCategories);
            AddSelectionRule(ruleMap, filter.MaterialCostCategories, Resources.CostCategories);

            return ruleMap;
        }

        /// <summary>
        /// Expands the rules on all nine Guid filters against the matching data and clears them, so
        /// FilterData can work from items alone. Part code levels accept only SelectAll rules. Any
        /// other rule type throws, but the Guid filters have already been expanded by then.
        /// </summary>
        public void EvaluateSelectionRules(LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data, DataFilter filter)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));

            EvaluateSelectionRules(data.MaterialLists, filter.MaterialLists);
            EvaluateSelectionRules(data.UserDefinedMaterialCategories, filter.MaterialCategories);
            EvaluateSelectionRules(data.UserDefinedApplicationCategories, filter.ApplicationCategories);
            EvaluateSelectionRules(data.MaterialCostCategories, filter.MaterialCostCategories);
            EvaluateSelectionRules(data.SubstitutionCategories, filter.MaterialSubstitutionCategories);
            EvaluateSelectionRules(data.WastageSchemes, filter.RoundingWastageSchemes);
            EvaluateSelectionRules(data.MaterialDefaults, filter.MaterialDefaults);
            EvaluateSelectionRules(data.AccumulationSchemes, filter.AccumulationSchemes);
            EvaluateSelectionRules(data.MaterialCostSchemes, filter.MaterialCostSchemes);

            if (filter.PartCodeLevels.SelectionRules.Any(rule => rule.Value.RuleType != SelectionRuleType.SelectAll))
                // Selection rules are irrelevant for part codes, but I've put an indication-of-bug
                // check in anyway, just in case some unsupported features eventually appear.
                throw new ArgumentException("Selection rules were given for data that doesn't support them", nameof(filter));
            // Every value of the PartCodeLevel enum is added as an int, which covers all levels,
            // including ones absent from the data.
            if (filter.PartCodeLevels.IsSelectAll)
            {
                var intIds = Enum.GetValues(typeof(LormeNix.Materials.Common.PartCodeLevel)).Cast<int>();
                filter.PartCodeLevels.AddItems(intIds, true);
            }
            // Cleared in every case, so a later call to this method does not add the levels a
            // second time.
            filter.PartCodeLevels.SelectionRules.Clear();
        }

        /// <summary>
        /// Returns false for an Id that does not parse. Flag sections return their flag and leave
        /// isExplicitSelection at its default of true. For Guid sections the node counts as
        /// selected when any of its ids is found, and the explicit flag is taken from the first id
        /// that matches.
        /// </summary>
        public bool IsItemSelected(DataFilter filter, string dataId, out bool isExplicitSelection)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));
            if (dataId == null)
                throw new ArgumentNullException(nameof(dataId));

            // Set before parsing so the out value is true on every path that has no item record to
            // copy it from.
            isExplicitSelection = true;
            MaterialSection section;
            IEnumerable<Guid> guidIds;
            int intId;
            if (!ParseDataId(dataId, out section, out guidIds, out intId))
                return false;

            ItemFilter<Guid> itemFilter;
            switch (section)
            {
                case MaterialSection.CostCat:
                    itemFilter = filter.MaterialCostCategories;
                    break;
                case MaterialSection.MatList:
                    itemFilter = filter.MaterialLists;
                    break;
                case MaterialSection.PartCodeLevel:
                    {
                        // Part code levels are looked up by their int value, not by Guid, so they
                        // return from here.
                        var isf = filter.PartCodeLevels.FindItem(intId);
                        if (isf != null)
                            isExplicitSelection = isf.IsExplicit;
                        return isf != null;
                    }
                case MaterialSection.MatDefScheme:
                    itemFilter = filter.MaterialDefaults;
                    break;
                case MaterialSection.RWCat:
                    itemFilter = filter.RoundingWastageSchemes;
                    break;
                case MaterialSection.SubstCat:
                    itemFilter = filter.MaterialSubstitutionCategories;
                    break;
                case MaterialSection.AccumCat:
                    itemFilter = filter.AccumulationSchemes;
                    break;
                case MaterialSection.MatCostScheme:
                    itemFilter = filter.MaterialCostSchemes;
                    break;
                case MaterialSection.MaterialSymbol:
                    return filter.IncludeMaterialSymbols;
                case MaterialSection.MatCat:
                    itemFilter = filter.MaterialCategories;
                    break;
                case MaterialSection.AppCat:
                    itemFilter = filter.ApplicationCategories;
                    break;
                case MaterialSection.Alias:
                    return filter.IncludeMaterialAliases;
                case MaterialSection.SymbolDefinition:
                    return filter.IncludeSymbolsDefinitions;
                case MaterialSection.AllInventory:
                    return filter.IncludeAllInventory;
                default:
                    throw new NotImplementedException(String.Format("Unexpected section: {0}", section));
            }

            // A merged material list node lists several ids. Selecting any one of them marks the
            // whole node, which matches SetupDataFilter adding all of them together.
            foreach (var id in guidIds)
            {
                var isf = itemFilter.FindItem(id);
                if (isf != null)
                {
                    isExplicitSelection = isf.IsExplicit;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Filter must not be null here, unlike in ImportData. Imports always include blank costs
        /// and all cost effective dates. Exports take four flags from the chosen option ids, and
        /// any other action leaves those flags at their defaults. The completed parameters then go,
        /// with data, to MaterialMover.UpdateMaterialDataSets.
        /// </summary>
        internal void FilterData(LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data, DataFilter filter, DataTransferOptions.Action action)
        {
            var parameters = new LormeNix.MaterialManagement.BusinessEntities.MaterialDataSetsParameters()
            {
                IsSimplified = filter.IsSimplified,
            };

            switch (action)
            {
                case DataTransferOptions.Action.ImportFromFile:
                    // Always want these for Context Sensitive dependency selection
                    parameters.IncludeMaterialBlankCosts = true;
                    parameters.IncludeAllCostEffectiveDates = true;
                    break;
                case DataTransferOptions.Action.ExportToFile:
                    parameters.SetCostAndPriceToZero = filter.ExportOptionIds.Contains(_setCostAndPriceToZeroId);
                    parameters.IncludeMaterialBlankCosts = filter.ExportOptionIds.Contains(_includeBlankMaterialCostsId);
                    parameters.IncludeAllCostEffectiveDates = filter.ExportOptionIds.Contains(_includeAllCostEffectiveDatesId);
                    parameters.ExcludeAllCostCategories = filter.ExportOptionIds.Contains(_excludeAllCostCategoriesId);
                    break;
            }

            // Material lists and cost categories are the only sections split in two: the selected
            // set gets only the items returned for true, and the dependency set gets the items
            // returned for false. Every other section merges both sets through GetSelectedIds with
            // true.
            parameters.SelectedConsiderListIds = GetSelectedIds(filter.MaterialLists, false);
            parameters.DependencyConsiderListIds = filter.MaterialLists.GetIncludedItems(false);

            parameters.SelectedCostCategoryIds = GetSelectedIds(filter.MaterialCostCategories, false);
            parameters.DependencyCostCategoryIds = filter.MaterialCostCategories.GetIncludedItems(false);

            parameters.SubstitutionCategoryIds = GetSelectedIds(filter.MaterialSubstitutionCategories, true);
            parameters.WastageSchemeIds = GetSelectedIds(filter.RoundingWastageSchemes, true);
            // Select is lazy, so the cast from int back to PartCodeLevel happens only when the
            // parameters are enumerated, and it reflects the filter's items at that time.
            parameters.PartCodeLevels = filter.PartCodeLevels.IncludedItems.Select(x => (LormeNix.Materials.Common.PartCodeLevel)x.Item);
            parameters.MaterialDefaultsIds = GetSelectedIds(filter.MaterialDefaults, true);
            parameters.AccumulationSchemeIds = GetSelectedIds(filter.AccumulationSchemes, true);
            parameters.MaterialCostSchemeIds = GetSelectedIds(filter.MaterialCostSchemes, true);
            parameters.IncludeMaterialSymbols = filter.IncludeMaterialSymbols;
            parameters.IncludeMaterialAliases = filter.IncludeMaterialAliases;
            parameters.IncludeSymbolsDefinitions = filter.IncludeSymbolsDefinitions;
            parameters.IncludeAllInventory = filter.IncludeAllInventory;
            parameters.UDMCategoryIds = GetSelectedIds(filter.MaterialCategories, true);
            parameters.UDAppCatIds = GetSelectedIds(filter.ApplicationCategories, true);

            MaterialMover.UpdateMaterialDataSets(parameters, data);
        }

        /// <summary>
        /// A null filter is allowed, and then dependency ids and IsSimplified keep their defaults.
        /// Formula and selection-list references are rewritten only when ImportMap already holds
        /// maps from those providers. That requires them to have imported earlier in the same run,
        /// and otherwise references stay as they are. After the import, this provider's own id map
        /// is published for any providers that follow.
        /// </summary>
        internal void ImportData(LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data, DataFilter filter, LormeNix.Common.BusinessManagers.SystemConfiguration.ImportMode importMode, ref bool importedPossiblyDirtyBlobs)
        {
            var parameters = new LormeNix.MaterialManagement.BusinessEntities.MaterialDataSetsParameters()
            {
                Organization = Organization,
            };
            if (filter != null)
            {
                parameters.DependencyConsiderListIds = filter.MaterialLists.GetIncludedItems(false);
                parameters.DependencyCostCategoryIds = filter.MaterialCostCategories.GetIncludedItems(false);
                parameters.IsSimplified = filter.IsSimplified;
            }

            ImportMap importMap = ImportMap.Instance;

            IDictionary<Guid, Guid> formulaIDs;
            importMap.TryGetValue(LormeNix.Infrastructure.Helpers.DataTransferProviderHelper.FormulasDataTransferProvider_ID, out formulaIDs);
            IDictionary<Guid, Guid> selectionListIDs;
            importMap.TryGetValue(LormeNix.Infrastructure.Helpers.DataTransferProviderHelper.SelectionListsDataTransferProvider_ID, out selectionListIDs);
            // Enumerating the user-defined materials is skipped entirely when neither map is
            // available.
            if (formulaIDs != null || selectionListIDs != null)
            {
                foreach (var udMat in data.GetUserDefinedMaterials().OfType<LormeNix.MaterialManagement.BusinessEntities.UDMItemType>())
                {
                    if (formulaIDs != null)
                        udMat.UpdateAssociatedFormulaIds(formulaIDs);
                    // Only composite items carry selection-list references, so other materials get
                    // only the formula update.
                    var udComposite = udMat as LormeNix.MaterialManagement.BusinessEntities.UDMCompositeItem;
                    if (udComposite != null && selectionListIDs != null)
                        udComposite.UpdateAssociatedSelectionListIds(selectionListIDs);
                }
            }

            if (formulaIDs != null)
            {
                foreach (LormeNix.MaterialManagement.BusinessEntities.AccumulationSchemeItem acScheme in data.AccumulationSchemes)
                {
                    foreach (LormeNix.MaterialManagement.BusinessEntities.RangeAccumulationRuleItem rule in acScheme.AccumulationRules.OfType<LormeNix.MaterialManagement.BusinessEntities.RangeAccumulationRuleItem>())
                    {
                        Guid newFormulaId;
                        // Empty formula ids and ids missing from the map are left as they are. For
                        // example, a rule pointing at formula F is changed only when the map holds
                        // F.
                        if (rule.FormulaId != Guid.Empty && formulaIDs.TryGetValue(rule.FormulaId, out newFormulaId))
                            rule.FormulaId = newFormulaId;
                    }
                }
            }

            MaterialMover.ImportToDB(Context, data, importMode, parameters);

            // The OR keeps a true value set by an earlier provider, even when this import sets
            // nothing.
            importedPossiblyDirtyBlobs |= parameters.ImportedPossiblyDirtyBlobs;

            // The indexer replaces any map stored by an earlier import from this provider.
            importMap.Map[LormeNix.Infrastructure.Helpers.DataTransferProviderHelper.MaterialsDataTransferProvider_ID] = parameters.IdMap;
        }

        /// <summary>
        /// The HashSet removes ids that come back from both calls. For example, if true yields {A}
        /// and false yields {A,B}, passing true returns {A,B} and passing false returns {A}.
        /// </summary>
        private IEnumerable<Guid> GetSelectedIds(ItemFilter<Guid> filter, bool includeImplicitSelections)
        {
            HashSet<Guid> ids = new HashSet<Guid>(filter.GetIncludedItems(true));
            if (includeImplicitSelections)
                ids.UnionWith(filter.GetIncludedItems(false));
            return ids;
        }

        /// <summary>
        /// A SelectAll rule adds every id and stops looking at later rules. Any other rule adds
        /// only the named items whose name matches. A non-empty collection with no named items
        /// throws, while an empty collection adds nothing and never throws. The rules are cleared
        /// in every case, including after the break.
        /// </summary>
        private void EvaluateSelectionRules(IEnumerable<LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets.IHasID> ids, ItemFilter<Guid> filter)
        {
            // OfType is lazy, so this query runs again on every Any call and every loop below.
            var namedItems = ids.OfType<LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets.IHasName>();

            foreach (var rule in filter.SelectionRules.Values)
            {
                if (rule.RuleType == SelectionRuleType.SelectAll)
                {
                    filter.AddItems(ids.Select(item => item.ID), true);
                    break;
                }
                else if (ids.Any() && !namedItems.Any())
                {
                    throw new ArgumentException("Selection rules were given for data that doesn't support them!", nameof(ids));
                }

                foreach (var item in namedItems)
                {
                    if (rule.IsMatch(item.Name))
                        filter.AddItem(((LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets.IHasID)item).ID, true);
                }
            }
            filter.SelectionRules.Clear();
        }

        /// <summary>
        /// Accepts exactly one slash, with a section name on the left. Enum.TryParse is
        /// case-sensitive here and also accepts numeric text, so "0/..." parses as the first
        /// member. An undefined number reaches the final return false. Guid sections need every
        /// tab-separated part to parse, and an empty payload fails. Part code levels need an int,
        /// and flag sections ignore the payload.
        /// </summary>
        private static bool ParseDataId(string dataId, out MaterialSection section, out IEnumerable<Guid> guidIds, out int intId)
        {
            // All out values are assigned first, so every early false return leaves defined
            // values. On a false return the section value has no meaning.
            section = MaterialSection.MatList;
            guidIds = Enumerable.Empty<Guid>();
            intId = 0;

            if (dataId == null)
                return false;

            string[] parts = dataId.Split('/');
            if (parts.Length != 2)
                return false;

            if (!Enum.TryParse(parts[0], out section))
                return false;

            string sguid = parts[1];
            switch (section)
            {
                case MaterialSection.MatList:
                case MaterialSection.CostCat:
                case MaterialSection.SubstCat:
                case MaterialSection.RWCat:
                case MaterialSection.MatDefScheme:
                case MaterialSection.AccumCat:
                case MaterialSection.MatCostScheme:
                case MaterialSection.MatCat:
                case MaterialSection.AppCat:
                    {
                        // Several Guids appear here only for merged material list nodes, whose Id
                        // was extended with "\t" plus each extra id.
                        var names = sguid.Split('\t');
                        List<Guid> ids = new List<Guid>();
                        foreach (var name in names)
                        {
                            Guid id;
                            if (!Guid.TryParse(name, out id))
                                return false;
                            ids.Add(id);
                        }
                        guidIds = ids;
                        return true;
                    }
                case MaterialSection.PartCodeLevel:
                    // NumberStyles.Any with the invariant culture also accepts surrounding spaces,
                    // a sign or a thousands separator, so " 2 " parses to 2.
                    if (!Int32.TryParse(sguid, NumberStyles.Any, CultureInfo.InvariantCulture, out intId))
                        return false;
                    return true;
                case MaterialSection.MaterialSymbol:
                case MaterialSection.Alias:
                case MaterialSection.SymbolDefinition:
                case MaterialSection.AllInventory:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Convert.ToString on an enum gives the member name, and on a Guid gives its default
        /// hyphenated form. Both are read back by ParseDataId, for example "CostCat/" followed by
        /// the Guid.
        /// </summary>
        private static string GetSectionedId(MaterialSection section, object id)
        {
            return Convert.ToString(section, CultureInfo.InvariantCulture) + "/" + Convert.ToString(id, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Matches on display name and takes the first match, so two sources that use the same name
        /// share one group.
        /// </summary>
        private DataTransferGroupNode FindOrCreateGroupNode(DataTransferGroupNode parentNode, string displayName)
        {
            var node = parentNode.SubGroups.FirstOrDefault(group => group.DisplayName == displayName);

            if (node == null)
                node = CreateGroupNode(parentNode, displayName);

            return node;
        }

        /// <summary>
        /// Items under one parent are matched by display name, and created tells the caller whether
        /// this call made the node or found an existing one.
        /// </summary>
        private DataTransferItemNode FindOrCreateItemNode(DataTransferGroupNode parentNode, MaterialSection section, object id, string displayName, out bool created)
        {
            created = false;
            var node = parentNode.Items.FirstOrDefault(item => item.DisplayName == displayName);

            if (node == null)
            {
                node = CreateItemNode(parentNode, section, id, displayName);
                created = true;
            }

            return node;
        }

        /// <summary>
        /// With a null parent the group is detached, which only GetGroupNode uses for the root.
        /// </summary>
        private DataTransferGroupNode CreateGroupNode(DataTransferGroupNode parentNode, string displayName)
        {
            var group = new DataTransferGroupNode()
            {
                DisplayName = displayName,
            };

            if (parentNode != null)
                parentNode.SubGroups.Add(group);

            return group;
        }

        /// <summary>
        /// The node is always appended, with no duplicate check, so callers that need merging use
        /// FindOrCreateItemNode.
        /// </summary>
        private DataTransferItemNode CreateItemNode(DataTransferGroupNode parentNode, MaterialSection section, object id, string displayName)
        {
            var node = new DataTransferItemNode()
            {
                Id = GetSectionedId(section, id),
                DisplayName = displayName,
            };

            parentNode.Items.Add(node);

            return node;
        }

        /// <summary>
        /// Lists are grouped under a subgroup named after RootAppCatName. Lists with the same name
        /// in one subgroup share a single node. Only the first adds its default cost category
        /// dependency, but every one adds its material dependencies to the shared node.
        /// </summary>
        private void CreateMaterialListsGroup(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            if (data.MaterialLists.Length > 0)
            {
                DataTransferGroupNode materialListsRootNode = CreateGroupNode(rootNode, Resources.MaterialLists);
                materialListsRootNode.SupportsSelectionRule = true;

                foreach (var aMatList in data.MaterialLists)
                {
                    DataTransferGroupNode matListAppCatNode = FindOrCreateGroupNode(materialListsRootNode, aMatList.RootAppCatName);
                    bool created;
                    var matListItemNode = FindOrCreateItemNode(matListAppCatNode, MaterialSection.MatList, aMatList.ID, aMatList.Name, out created);
                    if (created)
                    {
                        AddOrgDependency(matListItemNode, LormeNix.Infrastructure.Entity.DependencyType.CostCategory, aMatList.DefaultCostCategoriesID);
                    }
                    else
                    {
                        // Prevent identical nodes that *can't* be enabled or disabled individually
                        matListItemNode.Id += "\t" + Convert.ToString(aMatList.ID, CultureInfo.InvariantCulture);
                    }
                    AddDependenciesOfMaterials(matListItemNode, data, aMatList.GetMaterialIds());
                }
            }
        }

        /// <summary>
        /// A category is kept when its defined flag is clear or when some user-defined material
        /// points to it through MatCatID. The Where query is lazy and is evaluated both for Any and
        /// for the dependency walk.
        /// </summary>
        private void CreateMaterialCategoriesGroup(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            DataTransferGroupNode matCatRootNode = null;
            var udMatsAll = data.GetUserDefinedMaterials();

            foreach (var matCat in data.UserDefinedMaterialCategories)
            {
                var matCatMatIds = udMatsAll.Where(item => item.MatCatID == matCat.ID).Select(item => ((LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets.IHasID)item).ID);
                if (!matCat.IsLormenixDefined || matCatMatIds.Any())
                {
                    // Only include material categories that are used by user-defined items
                    if (matCatRootNode == null)
                    {
                        matCatRootNode = CreateGroupNode(rootNode, Resources.MaterialCategories);
                        matCatRootNode.SupportsSelectionRule = true;
                    }
                    var matCatNode = CreateItemNode(matCatRootNode, MaterialSection.MatCat, matCat.ID, matCat.Name);
                    AddDependenciesOfMaterials(matCatNode, data, matCatMatIds);
                }
            }
        }

        /// <summary>
        /// Only categories with the defined flag clear and an empty ParentAppCatID are listed.
        /// Their materials come from the MatID values in AppMatItemCollection.
        /// </summary>
        private void CreateApplicationCategoriesGroup(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            DataTransferGroupNode appCatRootNode = null;
            foreach (var appCat in data.UserDefinedApplicationCategories)
            {
                if (!appCat.IsLormenixDefined && appCat.ParentAppCatID == Guid.Empty)
                {
                    // Only include base application categories
                    if (appCatRootNode == null)
                    {
                        appCatRootNode = CreateGroupNode(rootNode, Resources.ApplicationCategories);
                        appCatRootNode.SupportsSelectionRule = true;
                    }
                    var appCatNode = CreateItemNode(appCatRootNode, MaterialSection.AppCat, appCat.ID, appCat.Name);
                    AddDependenciesOfMaterials(appCatNode, data, appCat.AppMatItemCollection.Select(item => item.MatID));
                }
            }
        }

        /// <summary>
        /// The dependency list is built by repeating a scan until nothing new turns up. Each pass
        /// scans the user-defined materials whose id is in matIds and collects their associated
        /// materials, formulas and selection lists. The loop ends when a pass finds no material ids
        /// outside matIds. Only formulas and selection lists become node dependencies; materials
        /// are used only to widen the walk. Ids that are not user-defined materials match nothing
        /// and add nothing.
        /// </summary>
        private void AddDependenciesOfMaterials(DataTransferItemNode itemNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data, IEnumerable<Guid> materialIds)
        {
            // Updating material dependencies tricky business.
            // Assumption A: user-defined materials depend on fewer, more basic items.
            // Conclusion A0: a user-defined material can be determined to not depend on another user-defined item.
            // Assumption B: a user-defined material may be a dependency only if some other user-defined depends on it.
            // Conclusion B0: to know if a given user-defined item is a dependency, we must know about all user-defined items.
            // Conclusion B1: user-defined dependencies must be determined iteratively.

            HashSet<Guid> matIds = new HashSet<Guid>(materialIds);
            // Formula and list ids build up across all passes and are never cleared, so every
            // formula or list found along the chain is kept.
            HashSet<Guid> iterationMatIds = new HashSet<Guid>();
            HashSet<Guid> iterationFormulaIds = new HashSet<Guid>();
            HashSet<Guid> iterationListIds = new HashSet<Guid>();

            var udMats = data.GetUserDefinedMaterials().OfType<LormeNix.MaterialManagement.BusinessEntities.UDMItemType>();

            bool doIteration;
            do
            {
                matIds.UnionWith(iterationMatIds);
                iterationMatIds.Clear();
                // The lazy Where reads matIds, which changes only at the top of each pass. Each
                // pass rescans every material found so far, not just the new ones.
                foreach (var udMat in udMats.Where(item => matIds.Contains(item.ID)))
                {
                    // user-defined materials way may themselves be dependent upon either
                    // user-defined materials, which can never be determined to not be
                    // dependent upon more user-defined materials, or Materials, which
                    // pretty certainly can never be determined to depend on user-defined
                    // materials because they're so fundamental.  Thus, we may be capable
                    // of detecting new user-defined dependencies.

                    iterationMatIds.UnionWith(udMat.GetAssociatedMaterialIds(false));
                    iterationFormulaIds.UnionWith(udMat.GetAssociatedFormulaIds());
                    var udComposite = udMat as LormeNix.MaterialManagement.BusinessEntities.UDMCompositeItem;
                    if (udComposite != null)
                    {
                        iterationListIds.UnionWith(udComposite.GetAssociatedSelectionListIds());
                    }
                }

                // if the resulting dependencies mid-iteration are not all included,
                // this means more items will have to be checked for iterative
                // dependencies because an included item depends on them.
                doIteration = (!iterationMatIds.IsSubsetOf(matIds));
            } while (doIteration);

            foreach (Guid formulaId in iterationFormulaIds)
            {
                AddExternalDependency(itemNode, LormeNix.Infrastructure.Helpers.DataTransferProviderHelper.FormulasDataTransferProvider_ID, formulaId);
            }
            foreach (Guid listId in iterationListIds)
            {
                AddExternalDependency(itemNode, LormeNix.Infrastructure.Helpers.DataTransferProviderHelper.SelectionListsDataTransferProvider_ID, listId);
            }
        }

        /// <summary>
        /// The dependency is keyed by the other provider's id and that provider's data id, with the
        /// area left Unspecified.
        /// </summary>
        private void AddExternalDependency(DataTransferItemNode itemNode, Guid externalProviderId, Guid externalDataId)
        {
            itemNode.Dependencies.AddCustomDependency(LormeNix.Infrastructure.Entity.DependencyArea.Unspecified, externalProviderId, externalDataId);
        }

        /// <summary>
        /// Groups every cost category under one rule-capable group. The block material id mapping
        /// is computed once and reused for each category.
        /// </summary>
        private void CreateCostCategoriesGroup(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            if (data.MaterialCostCategories.Length > 0)
            {
                DataTransferGroupNode costCatsRootNode = CreateGroupNode(rootNode, Resources.CostCategories);
                costCatsRootNode.SupportsSelectionRule = true;
                var blockMatMaterialIdMap = data.GetBlockMaterialIdMapping();

                foreach (var aMatCostCat in data.MaterialCostCategories)
                {
                    var costCatsGroup = CreateItemNode(costCatsRootNode, MaterialSection.CostCat, aMatCostCat.ID, aMatCostCat.Name);
                    costCatsGroup.ExplicitDependenciesOnly = true; // because it can be slow to calculate dependencies of every single item

                    // Cost cat dependencies must include Block Materials, called Given Materials in the UI
                    var blockMaterialIds = aMatCostCat.GetBlockMaterialIds();
                    var blockMatIds = data.GetBlockMatMaterialIds(blockMaterialIds, blockMatMaterialIdMap);
                    AddDependenciesOfMaterials(costCatsGroup, data, blockMatIds);
                }
            }
        }

        /// <summary>
        /// The display name comes from the scheme category enum through the converter, not from the
        /// item. No dependencies are added, and the group does not set SupportsSelectionRule, so
        /// SetupDataFilter rejects rules for it.
        /// </summary>
        private void CreateSubstitutionCategoriesGroup(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            if (data.SubstitutionCategories.Length > 0)
            {
                DataTransferGroupNode substitutionsRootNode = CreateGroupNode(rootNode, LormeNix.MaterialManagement.Resources.Resource.Navigation_Substitutions);
                foreach (var aSubCategory in data.SubstitutionCategories)
                {
                    var schemeCategory = LormeNix.MaterialManagement.BusinessEntities.SubstitutionCategory.GetSchemeCategory(aSubCategory.ID);
                    string displayName = LormeNix.Foundation.UI.Converters.EnumToDisplayConverter.ToDisplayString(schemeCategory);
                    CreateItemNode(substitutionsRootNode, MaterialSection.SubstCat, aSubCategory.ID, displayName);
                }
            }
        }

        /// <summary>
        /// Each scheme depends on the material and application categories it references, plus the
        /// formulas and lists reachable from its materials.
        /// </summary>
        private void CreateWastageSchemesGroup(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            if (data.WastageSchemes.Length > 0)
            {
                DataTransferGroupNode wastageSchemesRootNode = CreateGroupNode(rootNode, Resources.RoundingWastageSchemes);
                foreach (var wastageScheme in data.WastageSchemes)
                {
                    var wastageSchemeNode = CreateItemNode(wastageSchemesRootNode, MaterialSection.RWCat, wastageScheme.ID, wastageScheme.Name);
                    AddOrgDependencies(wastageSchemeNode, LormeNix.Infrastructure.Entity.DependencyType.MaterialCategory, wastageScheme.GetReferencedMaterialCategoryIds());
                    AddOrgDependencies(wastageSchemeNode, LormeNix.Infrastructure.Entity.DependencyType.ApplicationCategory, wastageScheme.GetReferencedApplicationCategoryIds(data));
                    AddDependenciesOfMaterials(wastageSchemeNode, data, wastageScheme.GetMaterialIds());
                }
            }
        }

        /// <summary>
        /// Passes each id to AddOrgDependency, which drops empty ones.
        /// </summary>
        private void AddOrgDependencies(DataTransferItemNode itemNode, LormeNix.Infrastructure.Entity.DependencyType dependencyType, IEnumerable<Guid> ids)
        {
            foreach (Guid id in ids)
            {
                AddOrgDependency(itemNode, dependencyType, id);
            }
        }

        /// <summary>
        /// Empty ids are dropped, for example a material list with no default cost category adds no
        /// dependency.
        /// </summary>
        private void AddOrgDependency(DataTransferItemNode itemNode, LormeNix.Infrastructure.Entity.DependencyType dependencyType, Guid id)
        {
            if (id != Guid.Empty)
            {
                var depData = new LormeNix.Infrastructure.Entity.DependencyData()
                {
                    DepArea = LormeNix.Infrastructure.Entity.DependencyArea.Organization,
                    DepType = dependencyType,
                    Id = id,
                };
                itemNode.Dependencies.Add(depData);
            }
        }

        /// <summary>
        /// Each scheme adds dependencies found through its materials, plus its own formulas, added
        /// directly.
        /// </summary>
        private void CreateAccumulationSchemesGroup(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            if (data.AccumulationSchemes.Length > 0)
            {
                DataTransferGroupNode accumScemesRootNode = CreateGroupNode(rootNode, Resources.AccumulationSchemes);

                foreach (var aAccumScheme in data.AccumulationSchemes)
                {
                    DataTransferItemNode accumSchemeNode = CreateItemNode(accumScemesRootNode, MaterialSection.AccumCat, aAccumScheme.ID, aAccumScheme.Name);
                    AddDependenciesOfMaterials(accumSchemeNode, data, aAccumScheme.GetMaterialIds());
                    foreach (Guid formulaId in aAccumScheme.GetFormulaIds())
                        AddExternalDependency(accumSchemeNode, LormeNix.Infrastructure.Helpers.DataTransferProviderHelper.FormulasDataTransferProvider_ID, formulaId);
                }
            }
        }

        /// <summary>
        /// Cost schemes depend only on the cost categories they reference.
        /// </summary>
        private void CreateMaterialCostSchemesGroup(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            if (data.MaterialCostSchemes.Length > 0)
            {
                DataTransferGroupNode matCostScemesRootNode = CreateGroupNode(rootNode, Resources.MaterialCostSchemes);

                foreach (var aMatCostScheme in data.MaterialCostSchemes)
                {
                    DataTransferItemNode matCostSchemeNode = CreateItemNode(matCostScemesRootNode, MaterialSection.MatCostScheme, aMatCostScheme.ID, aMatCostScheme.Name);
                    AddOrgDependencies(matCostSchemeNode, LormeNix.Infrastructure.Entity.DependencyType.CostCategory, aMatCostScheme.GetReferencedMaterialCostCategoryIds());
                }
            }
        }

        /// <summary>
        /// Adds one item node per level, and both nodes go under the same group.
        /// </summary>
        private void CreatePartCodesGroup(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            CreatePartCodesGroup(rootNode, data, LormeNix.Materials.Common.PartCodeLevel.System, Resource.MaterialPartCodes_System);
            CreatePartCodesGroup(rootNode, data, LormeNix.Materials.Common.PartCodeLevel.Facility, Resource.MaterialPartCodes_Facility);
        }

        /// <summary>
        /// The node Id uses the int level, so ParseDataId reads it back with Int32.TryParse.
        /// Nothing is added when this level has no part codes. Part codes with blank names are
        /// skipped, and Distinct makes each inventory unit a dependency only once.
        /// </summary>
        private void CreatePartCodesGroup(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data, LormeNix.Materials.Common.PartCodeLevel pcLevel, string nodeName)
        {
            int level = (int)pcLevel;
            var pcLevelData = data.PartCodes.Where(item => item.Level == level);
            if (pcLevelData.Any())
            {
                DataTransferGroupNode partCodesRootNode = FindOrCreateGroupNode(rootNode, Resource.Navigation_PartCodes);
                DataTransferItemNode pcLevelNode = CreateItemNode(partCodesRootNode, MaterialSection.PartCodeLevel, level, nodeName);
                var inventoryUnits = pcLevelData.Where(pci => !String.IsNullOrWhiteSpace(pci.Name)).Select(item => item.InventoryUnitId).Distinct();
                // Don't attempt to link to InventoryUnit data of a part code if the part code has a blank name.
                foreach (Guid inventoryUnitId in inventoryUnits)
                {
                    AddExternalDependency(pcLevelNode, LormeNix.Infrastructure.Helpers.DataTransferProviderHelper.SelectionListsDataTransferProvider_ID, inventoryUnitId);
                }
            }
        }

        /// <summary>
        /// Each defaults scheme depends on the material lists it references.
        /// </summary>
        private void CreateMaterialDefaultsGroup(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            if (data.MaterialDefaults.Length > 0)
            {
                DataTransferGroupNode matDefaultsRootNode = CreateGroupNode(rootNode, Resource.MaterialDefaults_Title);

                foreach (var aMatDef in data.MaterialDefaults)
                {
                    DataTransferItemNode matDefaultsGroup = CreateItemNode(matDefaultsRootNode, MaterialSection.MatDefScheme, aMatDef.ID, aMatDef.Name);
                    AddOrgDependencies(matDefaultsGroup, LormeNix.Infrastructure.Entity.DependencyType.MaterialList, aMatDef.GetReferencedMaterialListIds());
                }
            }
        }

        /// <summary>
        /// A single node stands for all symbol materials. The "All" payload is ignored by
        /// ParseDataId, and selecting the node sets IncludeMaterialSymbols.
        /// </summary>
        private void CreateMaterialSymbolsNode(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            if (data.SymbolMaterials.Length > 0)
            {
                DataTransferItemNode symbolMaterialsGroup = CreateItemNode(rootNode, MaterialSection.MaterialSymbol, "All", Resources.MaterialSymbols);

                AddDependenciesOfMaterials(symbolMaterialsGroup, data, data.SymbolMaterials.Select(s => s.MaterialId));
            }
        }

        /// <summary>
        /// A single node stands for all aliases, and selecting it sets IncludeMaterialAliases. Its
        /// dependencies come from the aliased materials.
        /// </summary>
        private void CreateMaterialAliasesNode(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            if (data.AliasMaterials.Length > 0)
            {
                DataTransferItemNode materialAliasesGroup = CreateItemNode(rootNode, MaterialSection.Alias, "All", Resources.MaterialAliases);

                AddDependenciesOfMaterials(materialAliasesGroup, data, data.AliasMaterials.Select(am => am.MaterialId));
            }
        }

        /// <summary>
        /// A single node with no dependencies, added only when symbols definitions exist.
        /// </summary>
        private void CreateSymbolsDefinitionNode(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            if (data.SymbolsDefinitions.Length > 0)
            {
                CreateItemNode(rootNode, MaterialSection.SymbolDefinition, "All", Resources.SymbolsDefinitions);
            }
        }

        /// <summary>
        /// Adds the node only when block material ids exist. Like cost categories, it sets
        /// ExplicitDependenciesOnly.
        /// </summary>
        private void CreateAllInventoryNode(DataTransferGroupNode rootNode, LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets data)
        {
            var mellServerBblocks = data.GetAllBlockMaterialIds();
            if (mellServerBblocks.Any())
            {
                // If there is any qualifying material, add an item master node that depends only on those pre-defined blocks
                var inventory = CreateItemNode(rootNode, MaterialSection.AllInventory, "All", Resources.ItemMaster);
                inventory.ExplicitDependenciesOnly = true; // because it can be slow to calculate dependencies of every single item
                AddDependenciesOfMaterials(inventory, data, mellServerBblocks);
            }
        }

        /// <summary>
        /// Only a rule stored under the empty key is copied, which is the only key SetupDataFilter
        /// writes. Filters without one add no entry.
        /// </summary>
        private void AddSelectionRule(Dictionary<string, SelectionRule> ruleMap, ItemFilter<Guid> guidFilter, string nodeName)
        {
            SelectionRule rule;
            if (guidFilter.SelectionRules.TryGetValue(String.Empty, out rule))
            {
                string key = String.Join("\t", new string[]{ Resource.MaterialFunctionalArea_Materials, nodeName });
                ruleMap[key] = rule;
            }
        }
    }
}
