/*
 * Fills a framing structure from imported model data: it matches framing models to structures by
 * elevation, builds bill-of-materials sets from shopping-cart hierarchies, updates or prunes set
 * items against consolidation groups, and prices the resulting items. PopulateStructureFromTMDL
 * and PopulateStructureFromElevation pick the framing model for each structure's elevation and run
 * the truss check. They then clear the structure, wrap the model in a StructureModel and hand it
 * to UpdateStructure. The elevation path also links each structure to the parent structure, builds
 * options recursively and publishes link-status events through _eventAggregator. Item-level work
 * is delegated to _itemContainerPopulator.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Integration.FramingModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.OptionsModel;
using LormeNix.Fusion.Resources;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Foundation.UI.Controls;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using Item = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.Services;
using Resource = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.Projects.UI.Services.ImportSync
{
  public sealed partial class ModelImporter : IModelImporter
  {
    /// <summary>
    /// Walks the shopping-cart items in order and dispatches on their type. Shopping-cart groups
    /// and material groups each become a container node that inherits AccumulationSchemeId and
    /// Aggregate from parentContainer, and are passed to CreateBOMSet with their child collection.
    /// Consolidation groups are written straight into parent as BOM items. Items of any other type
    /// are skipped. Broken rules from every call are concatenated and returned.
    /// </summary>
    private List<BrokenRule> AddBOMNodesToParent(
      string path,
      Structure structure,
      OrderTransaction orderTransaction,
      IPricingEngine pricingEngine,
      IEnumerable<IShoppingCartItem> listOfShoppingCartItems,
      bool importNewModel,
      IItemContainer parent,
      Level level,
      IDictionary<Guid, Item> idToItem,
      StructureModel structureModel,
      List<(BaseEntity, Administration.BusinessEntities.Integration.IConsolidationNode)> consolidationEntities,
      Administration.BusinessEntities.Integration.ContainerNode parentContainer,
      bool importNotes)
    {
      // One set collection, set list and counter are shared by every CreateBOMSet call in this
      // pass, so each group sees the results of the groups before it.
      HashSet<Set> hashSet = new HashSet<Set>();
      List<BrokenRule> source = new List<BrokenRule>();
      // Passed by ref, so set numbering continues across groups instead of restarting at zero for
      // each one.
      int setNum = 0;
      IList<Set> sets = parent.GetSets();

      foreach (IShoppingCartItem item in listOfShoppingCartItems)
      {
        if (item is IShoppingCartGroup shoppingCartGroup)
        {
          var node =
            new Administration.BusinessEntities.Integration.ContainerNode(
              Common.BusinessEntities.SystemConfiguration.SystemSelectionListItemIds.BOM_ShoppingCartGroup,
              shoppingCartGroup.Name, true)
            {
              AccumulationSchemeId = parentContainer.AccumulationSchemeId,
              Aggregate = parentContainer.Aggregate,
            };
          // The group name is trimmed before use, so a name that differs only by surrounding
          // spaces is treated the same.
          source.AddRange(CreateBOMSet(shoppingCartGroup.Name.Trim(), level,
            importNewModel, ref setNum, sets, hashSet, parent.Id, node, importNotes, path, structure, orderTransaction,
            pricingEngine, idToItem, structureModel, consolidationEntities, shoppingCartGroup.MaterialGroups));
        }
        else if (item is IMaterialGroup materialGroup)
        {
          Administration.BusinessEntities.Integration.ContainerNode node2 = new
              Administration.BusinessEntities.Integration.ContainerNode(
                  Common.BusinessEntities.SystemConfiguration.SystemSelectionListItemIds.BOM_MaterialGroup,
                  materialGroup.Name,
                  true)
          { AccumulationSchemeId = parentContainer.AccumulationSchemeId, Aggregate = parentContainer.Aggregate };
          source.AddRange(CreateBOMSet(materialGroup.Name.Trim(), level, importNewModel, ref setNum, sets, hashSet,
            parent.Id, node2, importNotes, path, structure, orderTransaction, pricingEngine, idToItem, structureModel,
            consolidationEntities, materialGroup.ConsolidationGroups));
        }
        else if (item is IConsolidationGroup consolidationGroup)
        {
          source.AddRange(_itemContainerPopulator.PopulateContainerWithBOMItem(consolidationGroup, structure, parent,
            idToItem, pricingEngine, importNotes));
        }
      }

      // Set information is reconciled only when syncing an existing model, not when a new model is
      // imported.
      if (!importNewModel)
      {
        FixUpSetInfoOnSync(hashSet, sets);
      }

      return source;
    }

    /// <summary>
    /// Keeps each set item that matches a consolidation group and drops the rest. For each item,
    /// the first similar consolidation group supplies its quantity and price, and the search stops
    /// there. For example, with set items A and B and groups matching only A, A is updated and B is
    /// removed. If the shopping-cart items contain no consolidation groups, every set item is
    /// removed.
    /// </summary>
    private void ClearBOMItems(IEnumerable<IShoppingCartItem> shoppingCartItems, IList<Item> setItems)
    {
      List<Item> list = new List<Item>();

      foreach (Item setItem in setItems)
      {
        bool flag = false;

        // Only consolidation groups take part in matching; other shopping-cart item types are
        // filtered out.
        foreach (IConsolidationGroup shoppingCartItem in shoppingCartItems.Where(i =>
                   i is IConsolidationGroup).Cast<IConsolidationGroup>())
        {
          if (!_itemContainerPopulator.SimilarBOMItems(setItem, shoppingCartItem))
          {
            continue;
          }

          flag = true;
          _itemContainerPopulator.SetBOMItemQuantityAndPrice(setItem, shoppingCartItem);
          break;
        }

        if (!flag)
        {
          list.Add(setItem);
        }
      }

      // Removal is deferred to a second loop because removing from setItems while enumerating it
      // in the first loop would invalidate that enumeration.
      foreach (Item resourceItem in list)
      {
        setItems.Remove(resourceItem);
      }
    }

    /// <summary>
    /// With items present, it recalculates their quantities through the Item manager and then
    /// prices them with the given calculator. With no items, it only sums existing pricing onto the
    /// order transaction.
    /// </summary>
    private void CalculatePricingBeforeUpdate(
      OrderTransaction orderTransaction,
      IList<Item> allItems,
      IPricingEngine pricingEngine,
      CachingDynamicPropertyCalculator calculator,
      bool importNewModel)
    {
      if (allItems.Any())
      {
        ItemManagerBC managerBc = ManagerBCMapper.Instance.GetManagerBC(nameof(Item)) as ItemManagerBC;

        managerBc.UpdateCalculatedQuantitiesForItems(allItems, pricingEngine, calculator);

        // Service items are calculated when consolidations granular items are priced
        // so lets remove them from the list
        _priceService.CalculatePrice(pricingEngine,
          allItems.Where(i => !(i is TransactionService) &&
                              i.ManualCostChangeStatus == ManualCostChangeStatus.None).ToList(), orderTransaction,
          new List<CachingDynamicPropertyCalculator>() { calculator }, !importNewModel, true);
      }
      else
      {
        // No items to price, so only the transaction totals are summed.
        pricingEngine.SumPricingToOT(orderTransaction);
      }
    }

    /// <summary>
    /// Returns the ItemId of each group item in the banding pack, in group order, keeping
    /// duplicates.
    /// </summary>
    private List<Guid> GetBandingPackItemIds(BandingPack bp)
    {
      List<Guid> bandingPackItemIds = new List<Guid>();
      foreach (GroupItem item in bp.GroupItems)
      {
        bandingPackItemIds.Add(item.ItemId);
      }

      return bandingPackItemIds;
    }

    /// <summary>
    /// The matching pair is found by comparing each key to the structure's elevation. When none
    /// matches, FirstOrDefault yields a default pair whose Value is null, and the method does
    /// nothing. resultInfo is a by-value parameter, so the ResultInfo created here is used only to
    /// decide whether to report dropped members.
    /// </summary>
    private void PopulateStructureFromTMDL(
      IMultiModelInfo tmdlInfo,
      Structure structure,
      OrderTransaction orderTransaction,
      IPricingEngine pricingEngine,
      bool isNewModel,
      DateTime tmdlImportTime,
      ResultInfo resultInfo)
    {
      // Find the model matching the structure's elevation.
      IFramingModel item = tmdlInfo.FramingModels.FirstOrDefault(fm => fm.Key == structure.Elevation).Value;

      if (item != null)
      {
        ModelInfo modelInfo = new ModelInfo(item, tmdlInfo.DynamicPropertyCalculators, tmdlInfo.BrokenRules);
        // Import proceeds only when CheckForProblemsWithTrusses returns true. Otherwise the
        // structure is left untouched.
        if (CheckForProblemsWithTrusses(item, structure))
        {
          // The structure is cleared and the populator's import-all option is reset before the new
          // StructureModel is built, so earlier content does not carry into the update.
          ClearStructureBeforeImport(structure, false);
          _itemContainerPopulator.ResetImportAllFailedOrUndesignedItemsOption();
          StructureModel structureModel = new StructureModel(modelInfo,
            _modelCategories, structure.ModelImportPatternXML, structure.ReleaseGroupLevelFilterXML,
            structure.PackagesFilterXML, structure.BOMShoppingCartsFilterXML);
          resultInfo =
            new ResultInfo(UpdateStructure(structure, orderTransaction, pricingEngine, structureModel, isNewModel,
              tmdlImportTime));
          if (!resultInfo.HasError && structureModel.DroppedMembers.Any())
          {
            // Builds one line per dropped member, naming the item by Description when it is a
            // child of a component item and by Name otherwise. For example, item "Roof" with
            // member label "W1" gives "Roof Member:  W1".
            IEnumerable<string> values = structureModel.DroppedMembers.SelectMany(x =>
              x.Value.Select(y =>
                $"{(x.Key.IsChildOfComponentItem ? x.Key.Description : x.Key.Name)} Member:  {y.Label}"));
            MessageBoxEx.ShowErrorMessages(Resource.ModelImport_DroppedMembers, values);
          }
        }
      }
    }

    /// <summary>
    /// Processes every structure of the order transaction against the parent structure. The
    /// parent's model path and name are set from the file path. Any structure not yet linked to the
    /// parent's database id is linked, link events are published for both sides, and its path and
    /// name are refreshed with no file path. Each structure whose elevation has an exact key match
    /// in FramingModels is then imported. A final link-status event is published for every
    /// structure, whether or not it was imported.
    /// </summary>
    private void PopulateStructureFromElevation(
      IMultiModelInfo multiModelInfo,
      ReadOptionsModelArgs optionsModelArgs,
      Structure parentStructure,
      bool isNewModel,
      DateTime importTime,
      ResultInfo resultInfo)
    {
      foreach (Structure structure in optionsModelArgs.OrderTransaction.Structures)
      {
        if (structure.DatabaseId == parentStructure.DatabaseId)
        {
          UpdateModelPathAndName(structure, optionsModelArgs.OrderTransaction, optionsModelArgs.Filepath);
        }

        if (!structure.IsLinked || structure.LinkedStructureDbId != parentStructure.DatabaseId)
        {
          _structureManagerBC.LinkStructure(structure, parentStructure.Id,
            parentStructure.DatabaseId.Value, optionsModelArgs.OrderTransaction);
          _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>()
            .Publish(new StructureLinkStatusChangedEventArgs(structure.Id));
          _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>()
            .Publish(new StructureLinkStatusChangedEventArgs(parentStructure.Id));
          UpdateModelPathAndName(structure, optionsModelArgs.OrderTransaction, null);
        }

        // Find the model info matching the structure elevation.
        IDictionary<string, IFramingModel> framingModels = multiModelInfo.FramingModels;

        if (framingModels.TryGetValue(structure.Elevation, out IFramingModel framingModel))
        {
          ModelInfo modelInfo = new ModelInfo(framingModel,
            multiModelInfo.DynamicPropertyCalculators, multiModelInfo.BrokenRules);
          if (CheckForProblemsWithTrusses(framingModel, structure))
          {
            ClearStructureBeforeImport(structure, false);
            _itemContainerPopulator.ResetImportAllFailedOrUndesignedItemsOption();

            OptionBC optionBc = new OptionBC();
            // The option list is keyed by option data whose Name must equal the elevation; the
            // first such key is used.
            ITractOptionData itractOptionData = multiModelInfo.OptionList.Keys.FirstOrDefault(ol =>
              ol.Name == structure.Elevation);
            // Options are added only when an option list key matches the elevation and has an
            // entry in the option list.
            if (itractOptionData != null &&
                multiModelInfo.OptionList.TryGetValue(itractOptionData, out var availableOptions))
            {
              structure.Options.AddRange(CreateOptionsAndSubOptions(optionBc, availableOptions,
                optionsModelArgs.OrderTransaction, structure));
            }

            // Defaults to an empty list, so StructureModel always receives a non-null option
            // sequence.
            IEnumerable<ITractOption> clonedImportedOptions = new List<ITractOption>();
            if (framingModel.AssociatedOptions != null && framingModel.AssociatedOptions.Any())
            {
              clonedImportedOptions = CreateOptionsWithFramingModels(framingModel.AssociatedOptions);
            }

            // The order transaction is updated silently after the new options are added and before
            // the structure is rebuilt from the model.
            _orderTransactionManagerBC.Update(optionsModelArgs.OrderTransaction, silentMode: true);

            StructureModel structureModel = new StructureModel(modelInfo, _modelCategories,
              structure.ModelImportPatternXML, structure.ReleaseGroupLevelFilterXML,
              structure.PackagesFilterXML, structure.BOMShoppingCartsFilterXML, clonedImportedOptions);
            resultInfo = new ResultInfo(UpdateStructure(structure,
              optionsModelArgs.OrderTransaction, optionsModelArgs.PricingEngine, structureModel, isNewModel,
              importTime));
            if (!resultInfo.HasError && structureModel.DroppedMembers.Any())
            {
              IEnumerable<string> values = structureModel.DroppedMembers.SelectMany(x =>
                x.Value.Select(y =>
                  $"{(x.Key.IsChildOfComponentItem ? x.Key.Description : x.Key.Name)} Member:  {y.Label}"));
              MessageBoxEx.ShowErrorMessages(Resource.ModelImport_DroppedMembers, values);
            }
          }
        }

        _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>()
          .Publish(new StructureLinkStatusChangedEventArgs(structure.Id));
      }
    }

    /// <summary>
    /// Creates an Option for each option data entry and recurses into sub-options with the new
    /// option as parent. The result is a flat list in pre-order: for A with sub-option A1, followed
    /// by B, the order is A, A1, B. Excluded options and combo components are copied only when
    /// their collections are not null. Sub-options that are not ITractOptionData are skipped by
    /// OfType.
    /// </summary>
    private IEnumerable<Option> CreateOptionsAndSubOptions(
      OptionBC optionBC,
      IEnumerable<ITractOptionData> availableOptions,
      OrderTransaction transaction,
      Structure structure,
      Option parentOption = null)
    {
      List<Option> allOptions = new List<Option>();
	  
	  // Siblings are ordered by the first comma-separated number in RowsInReport, so "3,7" sorts
	  // as 3. Int32.Parse throws FormatException if that part is not an integer, including an
	  // empty string.
	  availableOptions = availableOptions.OrderBy(s => Int32.Parse(s.RowsInReport.Split(',')[0])).ToList();
	  
      foreach (ITractOptionData availableOption in availableOptions)
      {
        Option newOption = optionBC.CreateByParent((Structure)structure, parentOption);
        newOption.Name = availableOption.Name;
        newOption.OptionCode = availableOption.Abbreviation;
        newOption.SetOptionReferenceId(availableOption.Id);
        // Enum names are parsed case-insensitively. A null or unrecognised value falls back to the
        // enum's default rather than failing.
        newOption.State = Enum.TryParse(availableOption.OptionState, true,
          out OptionState result)
          ? result
          : default;
        newOption.OptionType = Enum.TryParse(availableOption.OptionType,
          true, out OptionType result1)
          ? result1
          : default;
        if (availableOption.ExcludedOptions != null)
        {
          foreach (Guid excludedOption in availableOption.ExcludedOptions)
          {
            newOption.AddExcludedOption(excludedOption);
          }
        }

        if (availableOption.Components != null)
        {
          foreach (Guid component in availableOption.Components)
          {
            newOption.AddOptionComboComponent(component);
          }
        }
        allOptions.Add(newOption);

        if (availableOption.SubOptions.Any())
        {
          IEnumerable<ITractOptionData> subOptions = availableOption.SubOptions.OfType<ITractOptionData>();
          allOptions.AddRange(CreateOptionsAndSubOptions(optionBC, subOptions, transaction, structure,
            newOption));
        }
      }

      return allOptions;
    }

    /// <summary>
    /// Flattens the options and their sub-options into one list in pre-order, adding the same
    /// instances rather than new ones.
    /// </summary>
    private IEnumerable<ITractOption> CreateOptionsWithFramingModels(IEnumerable<ITractOption> availableOptions)
    {
      List<ITractOption> allOptions = new List<ITractOption>();
      foreach (ITractOption option in availableOptions)
      {
        allOptions.Add(option);
        if (option.SubOptions.Any())
        {
          allOptions.AddRange(CreateOptionsWithFramingModels(option.SubOptions));
        }
      }

      return allOptions;
    }
  }
}
