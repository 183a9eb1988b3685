/*
 * Builds filtered copies of a framing model for import, driven by an import pattern plus
 * release-group/level, shopping-cart and package settings. The constructor parses the pattern XML
 * and reconciles the release-group and cart settings with the model's own names. It then reads
 * which group, package and bundle nodes are selected, and calls CreateSimplifiedFramingModel for
 * the main model and once for each option. That method sorts each kept level's items into included
 * and excluded groups using release-group id lists and category checks, and flattens attachables,
 * fasteners, capping plates and trusses into the item lists. Building the copies also changes the
 * source model: attachables are moved, re-identified and renamed, and wall trusses are detached.
 * It fills _factoryFitSupportedFasteners and the all-object groups, which callers read through the
 * properties.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessServices.Integration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ManageProfiles;
using LormeNix.Common.UI;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity.Common;
using LormeNix.Integration.EntityItemFactory.Implementation;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.FramingModel.Implementation;
using LormeNix.Integration.Translator;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ManageProductItemStructures;
using Unity;
using static LormeNix.Materials.API.MaterialApi;
using LormeNix.Materials.Common;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.BusinessModel.ViewModel;
using LormeNix.Materials.BusinessModel.Model.Interfaces;
using LormeNix.Materials.BusinessModel.Model.Implementation;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel.Interfaces;
using LormeNix.Administration.BusinessManagers.BundleMethods;
using LormeNix.Administration.BusinessManagers.MemberPiecesBundleMethods;
using LormeNix.DependencyInjection;
using LormeNix.Geometry.Utilities;
using EntityMemberTypes = LormeNix.EntityTypes.EntityTypeMember;

namespace LormeNix.Projects.UI.Services.ImportSync
{
  public class StructureModel
  {
    /// <summary>
    /// Category ids whose items are split into one item per member piece by
    /// SpecialProcessingForMultiMemberMaterialItem, but only when an item has more than one piece.
    /// Being static, they are looked up once for the type.
    /// </summary>
    private readonly static Guid[] _specialProcessingApplicationCategoryIds = 
    {
      MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.MaterialBeamDetails_ApplicationCategory), 
      MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.BeamLaterallyRestrained_ApplicationCategory),
      MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.BeamPurlinType_ApplicationCategory),
      MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.GE_ApplicationCategory),
      MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.GirderType_ApplicationCategory),
      MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.BeamSplicePlate_ApplicationCategory),
      MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.BeamTruss_ApplicationCategory),
      MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.BeamSameSurfaceType_ApplicationCategory)
    };
    /// <summary>
    /// Receives each attachable that ConvertFastenerMemberPiecesToAttachables makes from a
    /// factory-fitted parent's supported-member fastener pieces; it only grows and is never cleared
    /// here.
    /// </summary>
    private readonly List<IAttachable> _factoryFitSupportedFasteners = new List<IAttachable>();
    private readonly Dictionary<Guid, Guid> _attachableObjects = new Dictionary<Guid, Guid>();
    private readonly List<Guid> _processedModelItemIds = new List<Guid>();
    private readonly IModelCategories _modelCategories;
    private readonly IModelInfo _modelInfo;
    private readonly string _releaseGroupLevelFilterXML;
    private readonly string _packagesFilterXML;
    private readonly string _bomShoppingCartsFilterXML;
    private readonly IEnumerable<ApplicationCategoryNode> _importPatternSelectedApplicationCategories;
    /// <summary>
    /// The model's ModelOnlyGroup items; IsModelItemExcluded compares candidates against these by
    /// ID, Name, EntityTypeId and piece similarity.
    /// </summary>
    private readonly IEnumerable<IEntityItem> _excludedItems;
    /// <summary>
    /// Each of these flags is read from the parsed pattern nodes in the constructor and does not
    /// change afterwards.
    /// </summary>
    private readonly bool _handleDeliveryGroups;
    private readonly bool _handleProductionGroups;
    private readonly bool _handleDeliveryBundles;
    private readonly bool _handleProductionBundles;
    private readonly bool _handleBandingPackBundles;
    private readonly bool _handleBundles;
    private readonly Dictionary<ComponentItem, IEnumerable<IPiece>> _droppedMembers = new Dictionary<ComponentItem, IEnumerable<IPiece>>();
    /// <summary>
    /// The parsed import pattern nodes; the constructor's release-group and cart update calls
    /// receive this list.
    /// </summary>
    private readonly List<ImportTemplateNode> _listOfNodes;
    private readonly IFramingModel _simplifiedFramingModel;
    /// <summary>
    /// Remains null when no options are given, so OptionsFramingModels can be null.
    /// </summary>
    private readonly Dictionary<Guid, IFramingModel> _optionsFramingModels;
    private readonly ModelType _modelType;
    private readonly bool _hasSiteSpecificOptions;
    private readonly List<Guid> _packageTypesToImport = new List<Guid>();
    private readonly bool _handlePackages;

    /// <summary>
    /// Filled by CreateSimplifiedFramingModel with one all-object group per option id;
    /// Dictionary.Add throws if two options share an Id.
    /// </summary>
    private Dictionary<Guid, Group> _optionsFramingGroups = new Dictionary<Guid, Group>();
    /// <summary>
    /// Set by the main model's CreateSimplifiedFramingModel call, which is the call made without an
    /// option id.
    /// </summary>
    private Group _simplifiedFramingModelGroupWithoutLevels;

    /// <summary>
    /// Field order matters here: the pattern nodes, the selected categories, the excluded items and
    /// the delivery/production flags must all be set before CreateSimplifiedFramingModel runs,
    /// because it reads them through the filtering helpers.
    /// </summary>
    public StructureModel(
      IModelInfo modelInfo,
      IModelCategories modelCategories,
      string importPatternXML,
      string releaseGroupLevelFilterXML,
      string packagesXml,
      string bomShoppingCartsFilterXML,
      IEnumerable<ITractOption> options = null)
    {
      if (modelInfo is null)
      {
        throw new ArgumentNullException(nameof(modelInfo));
      }

      _modelInfo = modelInfo;
      _modelCategories = modelCategories;
      _modelType = GetModelType(modelInfo.FramingModel);
      _hasSiteSpecificOptions = GetModelOptions(modelInfo.FramingModel);
      // Every later node lookup works on this parsed list.
      _listOfNodes = MgmtSchemeManagerBC.GetImportPatternNodesFromString(importPatternXML);

      ImportGroupNode releaseGroup = MgmtSchemeManagerBC.GetReleaseGroupLevelSettingNodesFromString(releaseGroupLevelFilterXML);
      IEnumerable<string> levels = _modelInfo.FramingModel.Levels.Select(l => l.Name);
      // Null rather than empty when the model has no release subgroups; the null is passed on as
      // is.
      IEnumerable<string> releaseGroups = _modelInfo.FramingModel.ReleaseGroup?.Subgroups != null && _modelInfo.FramingModel.ReleaseGroup.Subgroups.Any()
        ? _modelInfo.FramingModel.ReleaseGroup.Subgroups.Select(g => g.Name)
        : null;

      // Receives the release group's child nodes, and CreateSimplifiedFramingModel reads that same
      // child list later, so any changes made here carry into the filtering.
      MgmtSchemeManagerBC.UpdateReleaseGroupSettings(releaseGroups, levels, _listOfNodes, releaseGroup.ChildImportTemplateNodes);
      // Serialized after the update, so the exposed XML reflects the node state produced by the
      // call above.
      _releaseGroupLevelFilterXML = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(releaseGroup);

      ImportGroupNode bomShoppingCartGroup = MgmtSchemeManagerBC.GetBOMShoppingCartSettingsFromString(bomShoppingCartsFilterXML);

      // Only the first shopping cart's group names are used; the result is null when there are no
      // carts or the first cart has no groups.
      IEnumerable<string> bomShoppingCarts = _modelInfo.FramingModel.ShoppingCarts != null &&
                                             _modelInfo.FramingModel.ShoppingCarts.Any() &&
                                             _modelInfo.FramingModel.ShoppingCarts.First().CartGroups.Any()
        ? _modelInfo.FramingModel.ShoppingCarts.First().CartGroups.Select(g => g.Name)
        : null;

      MgmtSchemeManagerBC.UpdateBOMShoppingCartSettings(bomShoppingCarts, _listOfNodes, bomShoppingCartGroup.ChildImportTemplateNodes);
      _bomShoppingCartsFilterXML = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(bomShoppingCartGroup);
      // Kept as the raw string; it is not parsed here.
      _packagesFilterXML = packagesXml;
      _importPatternSelectedApplicationCategories = ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>().GetSelectedApplicationCategories(_listOfNodes);
      _excludedItems = _modelInfo.FramingModel.ModelOnlyGroup.EntityItems;
      _handleDeliveryGroups = MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_GroupDelivery, _listOfNodes).IsSelected;
      _handleProductionGroups = MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_GroupProduction, _listOfNodes).IsSelected;
      ImportGroupNode packages = MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_Packages, _listOfNodes);
      _handlePackages = packages.IsSelected;
      // Each selected child of the packages node adds its NodeTypeId. If the parent node is
      // unselected, its children are ignored even when they are themselves selected.
      if (_handlePackages)
      {
        foreach (var packageNode in packages.ChildImportTemplateNodes)
        {
          if (packageNode.IsSelected)
          {
            _packageTypesToImport.Add(packageNode.NodeTypeId);
          }
        }
      }

      ImportGroupNode bundle = MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_Bundles, _listOfNodes);
      _handleBundles = bundle.IsSelected;
      // A bundle type counts only when the parent bundle node is selected and a child with that
      // type id is also selected. Otherwise all three flags are false.
      if (_handleBundles)
      {
        _handleProductionBundles = bundle.ChildImportTemplateNodes.Any(x => x.NodeTypeId == MgmtSchemeManagerBC.NodeTypeId_BundleProduction && x.IsSelected);
        _handleDeliveryBundles = bundle.ChildImportTemplateNodes.Any(x => x.NodeTypeId == MgmtSchemeManagerBC.NodeTypeId_BundleDelivery && x.IsSelected);
        _handleBandingPackBundles = bundle.ChildImportTemplateNodes.Any(x => x.NodeTypeId == MgmtSchemeManagerBC.NodeTypeId_BundleBandingPack && x.IsSelected);
      }
      else
      {
        _handleProductionBundles = false;
        _handleDeliveryBundles = false;
        _handleBandingPackBundles = false;
      }

      // Must follow the flag assignments above. This call also sets
      // _simplifiedFramingModelGroupWithoutLevels because no option id is passed.
      _simplifiedFramingModel = CreateSimplifiedFramingModel(_modelInfo.FramingModel, releaseGroup.ChildImportTemplateNodes);
      // With null or empty options, no option models are built and _optionsFramingModels stays
      // null.
      if (options != null && options.Any())
      {
        _optionsFramingModels = CreateOptionsFramingModels(options, releaseGroup.ChildImportTemplateNodes);
      }
    }

    public IEnumerable<Guid> PackageTypesToImport => _packageTypesToImport;

    public List<Guid> ProcessedModelItemIds => _processedModelItemIds;

    public Dictionary<Guid, Guid> AttachableObjects => _attachableObjects;

    public IModelInfo ModelInfo => _modelInfo;

    public IFramingModel SimplifiedFramingModel => _simplifiedFramingModel;

    public Dictionary<Guid, IFramingModel> OptionsFramingModels => _optionsFramingModels;

    public Group SimplifiedFramingModelGroupWithoutLevels => _simplifiedFramingModelGroupWithoutLevels;

    public Dictionary<Guid, Group> OptionsFramingGroups => _optionsFramingGroups;

    public string ReleaseGroupLevelFilterXML => _releaseGroupLevelFilterXML;

    public string PackagesFilterXML => _packagesFilterXML;

    public string BOMShoppingCartsFilterXML => _bomShoppingCartsFilterXML;

    public bool HandleDeliveryGroups => _handleDeliveryGroups;

    public bool HandleProductionGroups => _handleProductionGroups;

    public bool HandlePackages => _handlePackages;

    public bool HandleBundles => _handleBundles;

    public bool HandleProductionBundles => _handleProductionBundles;

    public bool HandleDeliveryBundles => _handleDeliveryBundles;

    public bool HandleBandingPackBundles => _handleBandingPackBundles;

    public ModelType ModelType => _modelType;

    public bool HasSiteSpecificOptions => _hasSiteSpecificOptions;

    public List<ImportTemplateNode> ListOfNodes => _listOfNodes;

    public IEnumerable<ApplicationCategoryNode> ImportPatternSelectedApplicationCategories => _importPatternSelectedApplicationCategories;

    /// <summary>
    /// Populated as a side effect of building the simplified models, so its contents are complete
    /// once the constructor returns.
    /// </summary>
    public IEnumerable<IAttachable> FactoryFitSupportedFasteners => _factoryFitSupportedFasteners;

    public Dictionary<ComponentItem, IEnumerable<IPiece>> DroppedMembers => _droppedMembers;

    /// <summary>
    /// Walks the simplified model's levels in order and returns the first level that holds an item
    /// with the same ID in any group or nested subgroup. Returns null when there is no match.
    /// Attachables were given fresh IDs during filtering, so their original IDs are not found.
    /// </summary>
    public string GetNameOfLevelContainingModelItem(IEntityItem modelItem)
    {
      foreach (BribeLio level in _simplifiedFramingModel.Levels)
      {
        foreach (IGroup group in level.Groups)
        {
          if (GroupContainsModelItem(group, modelItem))
          {
            return level.Name;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Produces a new model that holds one "All Items Group" per kept level and a matching excluded
    /// level. Non-model group items go to NonModelGroup, and allObjectFramingGroup collects every
    /// included item across levels. Delivery and production groups are rebuilt from
    /// allObjectFramingGroup, so they only contain items that passed filtering. The all-object
    /// group is stored in _optionsFramingGroups under optionId, or in
    /// _simplifiedFramingModelGroupWithoutLevels when optionId is null.
    /// </summary>
    private IFramingModel CreateSimplifiedFramingModel(IFramingModel framingModel, List<ImportTemplateNode> releaseGroupLevelSettings, Guid? optionId = null)
    {
      LormeNix.Integration.FramingModel.FramingModel resultFramingModel = new LormeNix.Integration.FramingModel.FramingModel();
      resultFramingModel.NonModelGroup = new Group();
      Group allObjectFramingGroup = new Group();

      List<Guid> welcomedIds = new List<Guid>();
      List<Guid> unwelcomedIds = new List<Guid>();
      List<string> selectedLevelNames = new List<string>();
      // Fills the three lists in place. Example: release groups A (selected) and B (unselected)
      // put A's item ids in welcomedIds and B's in unwelcomedIds; the return value decides whether
      // items in neither group pass.
      bool isUnGroupedSelected = PopulateReleaseGroupLevelSelections(framingModel, releaseGroupLevelSettings, welcomedIds, unwelcomedIds, selectedLevelNames);

      // A level is kept only if its name matches a selected level name (case-insensitive, current
      // culture) and one of its groups holds items in selected categories. If the pattern has no
      // ungrouped node, selectedLevelNames stays empty and no level is kept.
      IEnumerable<BribeLio> levels = framingModel.Levels.Where(l => selectedLevelNames.Any(s => string.Equals(s, l.Name, StringComparison.CurrentCultureIgnoreCase)) &&
                                                              l.Groups.Any(group => DoesGroupContainsItemsInSelectedCategories(group, unwelcomedIds, welcomedIds, isUnGroupedSelected)));
      // Computed once, before the loop. The helper it calls gives these attachables new IDs.
      IEnumerable<IEntityItem> packageItemAttachables = GetPackageItemAttachables(framingModel, unwelcomedIds, welcomedIds, isUnGroupedSelected);

      // Package attachables go into only the first kept level's group and are added once to
      // allObjectFramingGroup. If no level is kept, they are not added anywhere.
      bool packageItemAttachablesAreConsumed = false;
      foreach (BribeLio modelLevel in levels)
      {
        Level newFramingLevel = new Level { Id = modelLevel.Id, Name = modelLevel.Name, Height = modelLevel.Height, DatumHeight = modelLevel.DatumHeight };
        Level excludedFramingLevel = new Level { Id = modelLevel.Id, Name = modelLevel.Name, Height = modelLevel.Height, DatumHeight = modelLevel.DatumHeight };
        Group newFramingGroup = new Group { Name = "All Items Group" };
        Group excludedFramingGroup = new Group { Name = "Excluded Items Group" };
        // Mutates the source model by moving non-factory-fitted attachables from nested parts onto
        // each wall's direct parts. It has to run before GetSelectedItems, which inspects those
        // direct parts' AttachedObjects.
        MoveAttachablesToComponent(modelLevel.Groups);
        // Each selected item goes both into this level's group and into the cross-level group that
        // later feeds the delivery and production groups.
        foreach (IEntityItem item in GetSelectedItems(modelLevel.Groups, unwelcomedIds, welcomedIds, isUnGroupedSelected))
        {
          newFramingGroup.ItemList.Add(item);
          allObjectFramingGroup.ItemList.Add(item);
        }

        // Lists only group items that fail the release-group or category test; attachables and
        // extracted sub-items never appear in the excluded group.
        foreach (IEntityItem item in GetUnselectedItems(modelLevel.Groups, unwelcomedIds, welcomedIds, isUnGroupedSelected))
        {
          excludedFramingGroup.ItemList.Add(item);
        }

        excludedFramingLevel.GroupList.Add(excludedFramingGroup);
        resultFramingModel.ExcludedLevelList.Add(excludedFramingLevel);

        if (!packageItemAttachablesAreConsumed)
        {
          AddPackageAttachablesToItemList(newFramingGroup.ItemList, packageItemAttachables);
          AddPackageAttachablesToItemList(allObjectFramingGroup.ItemList, packageItemAttachables);
          packageItemAttachablesAreConsumed = true;
        }

        newFramingLevel.GroupList.Add(newFramingGroup);
        resultFramingModel.LevelList.Add(newFramingLevel);
      }

      // Non-model items are filtered with the same rules, but they belong to no level, so they go
      // only into NonModelGroup and the all-object group.
      List<IGroup> groups = new List<IGroup> { framingModel.NonModelGroup };
      foreach (IEntityItem item in GetSelectedItems(groups, unwelcomedIds, welcomedIds, isUnGroupedSelected))
      {
        allObjectFramingGroup.ItemList.Add(item);
        resultFramingModel.NonModelGroup.ItemList.Add(item);
      }

      if (optionId != null && optionId.HasValue)
      {
        _optionsFramingGroups.Add(optionId.Value, allObjectFramingGroup);
      }
      else
      {
        _simplifiedFramingModelGroupWithoutLevels = allObjectFramingGroup;
      }

      // Delivery groups keep their inner subgroups (addSubGroups true). Production groups pass
      // false, so the items of inner subgroups are merged into their top-level group.
      if (_handleDeliveryGroups)
      {
        resultFramingModel.DeliveryGroup = CreateFramingModelGroup(framingModel.DeliveryGroup, allObjectFramingGroup.ItemList, true);
      }

      if (_handleProductionGroups)
      {
        resultFramingModel.ProductionGroup = CreateFramingModelGroup(framingModel.ProductionGroup, allObjectFramingGroup.ItemList, false);
      }

      // Truss packages are carried over by reference without filtering; the as cast yields null
      // when the source is not a Group.
      resultFramingModel.TrussPackages = framingModel.TrussPackages as Group;
      resultFramingModel.CombineTrusses = framingModel.CombineTrusses;
      resultFramingModel.RetainSelectedOrder = framingModel.RetainSelectedOrder;
      // A new list holding the same cart instances, and empty when the source has none.
      resultFramingModel.ShoppingCarts = new List<IShoppingCart>(framingModel.ShoppingCarts ?? Enumerable.Empty<IShoppingCart>());

      return resultFramingModel;
    }
    
    /// <summary>
    /// Each option is filtered with the same release-group settings as the main model. Passing
    /// option.Id routes the option's all-object group into _optionsFramingGroups. A duplicate
    /// option Id makes Add throw.
    /// </summary>
    private Dictionary<Guid, IFramingModel> CreateOptionsFramingModels(IEnumerable<ITractOption> options, List<ImportTemplateNode> releaseGroupLevelSettings)
    {
      Dictionary<Guid, IFramingModel> resultFramingModels = new Dictionary<Guid, IFramingModel>();
      foreach (ITractOption option in options)
      {
        resultFramingModels.Add(option.Id, CreateSimplifiedFramingModel(option.OptionFramingModel, releaseGroupLevelSettings, option.Id));
      }

      return resultFramingModels;
    }

    /// <summary>
    /// Adds the same instances, without copying, so one attachable can appear in several item
    /// lists.
    /// </summary>
    private static void AddPackageAttachablesToItemList(IList<IEntityItem> itemList, IEnumerable<IEntityItem> packageAttachables)
    {
      foreach (IEntityItem item in packageAttachables)
      {
        itemList.Add(item);
      }
    }

    /// <summary>
    /// Looks only at the direct subgroups of TrussPackages and at the direct items of each. Their
    /// attached objects go through AddAttachedItems, which filters them and gives the kept ones new
    /// IDs.
    /// </summary>
    private IEnumerable<IEntityItem> GetPackageItemAttachables(IFramingModel framingModel, IList<Guid> unwelcomedIds, IList<Guid> welcomedIds, bool isUnGroupedSelected)
    {
      List<IEntityItem> packageAttachables = new List<IEntityItem>();

      foreach (IGroup group in framingModel.TrussPackages.Subgroups)
      {
        foreach (IModelEntityItem item in ((Group)group).EntityItems)
        {
          AddAttachedItems(packageAttachables, item.AttachedObjects, unwelcomedIds, welcomedIds, isUnGroupedSelected);
        }
      }

      return packageAttachables;
    }

    /// <summary>
    /// A release subgroup's item ids are welcomed when a selected setting has the same name
    /// (case-insensitive), and unwelcomed otherwise. The ungrouped node, found by its resource
    /// name, supplies the selected level names, and its own IsSelected is returned. Without that
    /// node the method returns true and adds no level names.
    /// </summary>
    private bool PopulateReleaseGroupLevelSelections(IFramingModel framingModel, List<ImportTemplateNode> releaseGroupLevelSettings, List<Guid> welcomedIds, List<Guid> unwelcomedIds, List<string> selectedLevelNames)
    {
      bool isUnGroupedSelected = true;
      if (framingModel.ReleaseGroup is { Subgroups: not null })
      {
        foreach (var modelReleaseGroup in framingModel.ReleaseGroup.Subgroups)
        {
          IEnumerable<Guid> groupItemIds = modelReleaseGroup.EntityItems.Select(e => e.ID);
          if (releaseGroupLevelSettings.Any(s => s.IsSelected && string.Equals(modelReleaseGroup.Name, s.Name, StringComparison.CurrentCultureIgnoreCase)))
          {
            welcomedIds.AddRange(groupItemIds);
          }
          else
          {
            unwelcomedIds.AddRange(groupItemIds);
          }
        }
      }

      // The pattern match also skips a matching node that is not an ImportGroupNode, and that case
      // behaves as if no ungrouped node existed.
      if (releaseGroupLevelSettings.FirstOrDefault(gp => string.Equals(Resource.ImportPattern_UnGroupedReleaseNode_Name, gp.Name, StringComparison.CurrentCultureIgnoreCase)) is ImportGroupNode unGroupedNode)
      {
        selectedLevelNames.AddRange(unGroupedNode.ChildImportTemplateNodes.Where(l => l.IsSelected).Select(n => n.Name).ToList());
        isUnGroupedSelected = unGroupedNode.IsSelected;
      }

      return isUnGroupedSelected;
    }

    /// <summary>
    /// Returns true as soon as the group's own items, or any item in a subgroup at any depth, pass
    /// the category test. When EntityItems is null, the group's own check is skipped and the search
    /// continues into its subgroups.
    /// </summary>
    private bool DoesGroupContainsItemsInSelectedCategories(IGroup group, IList<Guid> unwelcomedIds, IList<Guid> welcomedIds, bool isUnGroupedSelected)
    {
      if (group.EntityItems != null && ContainsItemsInSelectedCategories(group.EntityItems))
      {
        return true;
      }

      if (group != null)
      {
        foreach (IGroup subGroup in group.Subgroups)
        {
          if (DoesGroupContainsItemsInSelectedCategories(subGroup, unwelcomedIds, welcomedIds, isUnGroupedSelected))
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// For each item that passes both the release-group and category tests, this collects the item
    /// itself (split if needed), wood-wall component attachables, truss capping plates, wall
    /// trusses and roof-plane trusses. Every item's attachables are then filtered separately.
    /// Subgroup results are appended after each group's own items.
    /// </summary>
    private List<IEntityItem> GetSelectedItems(IEnumerable<IGroup> groups, IList<Guid> unwelcomedIds, IList<Guid> welcomedIds, bool isUnGroupedSelected)
    {
      List<IEntityItem> selectedItems = new List<IEntityItem>();
      foreach (IGroup group in groups)
      {
        foreach (IModelEntityItem item in group.EntityItems)
        {
          if (IsEntityItemInSelectedReleaseGroups(item, unwelcomedIds, welcomedIds, isUnGroupedSelected) && IsModelEntityInSelectedCategories(item))
          {
            // Only an item whose own category is selected is added. An item that passes only
            // through its attachables, wood-wall parts or roof-plane pieces adds just those.
            if (IsModelEntityItselfInSelectedCategories(item))
            {
              selectedItems.AddRange(SpecialProcessingForMultiMemberMaterialItem(item));
            }

            // Collects wood-wall components that have non-factory-fitted attachables, none
            // factory-fitted, and no factory-fitted attachable in their nested parts. After their
            // attachables are pulled out below, these components are removed from the item.
            List<IModelEntityItem> componentsToRemove = new List<IModelEntityItem>();
            if (DoesWoodWallContainItemsInSelectedCategories(item))
            {
              foreach (IModelEntityItem component in item.Parts.OfType<IModelEntityItem>())
              {
                if (ContainsItemsInSelectedCategories(component.AttachedObjects))
                {
                  // Passes the component's parts so that non-factory-fitted attachables can have
                  // their member pieces replaced by matching entity pieces from those parts.
                  AddAttachedItems(selectedItems, component.AttachedObjects, unwelcomedIds, welcomedIds, isUnGroupedSelected, component.Parts);
                }

                if (component is IWoodWall or IWoodWallComponent)
                {
                  if (component.AttachedObjects.Any(x => !x.IsFactoryFitted)
                    && !component.AttachedObjects.Any(x => x.IsFactoryFitted)
                    && !CheckAttachableInParts(component.Parts, true).Any())
                  {
                    componentsToRemove.Add(component);
                  }
                }
              }
            }

            // Truss-type items with parts contribute every nested part that has a plate member
            // piece.
            if (item.ApplicationCategoryId == MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.TrussType_ApplicationCategory)
                   && item.Parts.Any())
            {
              selectedItems.AddRange(GetBeamCappingPlates(item));
            }

            // Moves trusses out of this wall's parts into the results, which changes the source
            // item.
            ExtractSRO(item, selectedItems);

            // Acts only if a result with the item's ID exists, which is the case when the item was
            // added unsplit above. Split items carry member-piece IDs, so nothing is removed for
            // them.
            RemoveEmptyComponents(selectedItems, item, componentsToRemove);

            if (DoesPlaneContainMembersInSelectedCategories(item))
            {
              selectedItems.AddRange(SpecialProcessingForPlaneItem(item));
            }
          }

          // Runs for every item, including those that failed the check above; AddAttachedItems
          // applies its own release-group and category filter to each attachable.
          AddAttachedItems(selectedItems, item.AttachedObjects, unwelcomedIds, welcomedIds, isUnGroupedSelected);
        }

        selectedItems.AddRange(GetSelectedItems(group.Subgroups, unwelcomedIds, welcomedIds, isUnGroupedSelected));
      }

      return selectedItems;
    }

    /// <summary>
    /// For a wall, each part whose parts include a ModelTruss has the ModelTruss entries of its
    /// SubitemList copied into results and then removed. The removal happens after copying, so the
    /// list is not changed while it is being enumerated. Parts that are not ModelEntityItem are
    /// skipped.
    /// </summary>
    private void ExtractSRO(IModelEntityItem item, List<IEntityItem> results)
    {
      if (item is IWall)
      {
        if (item.Parts.Where(i => i.Parts.Any(p => p is ModelTruss)).Any())
        {
          List<IEntityItem> trusses = new List<IEntityItem>();

          foreach (var part in item.Parts.Where(i => i.Parts.Any(p => p is ModelTruss)).OfType<ModelEntityItem>())
          {
            // The buffer is reused across parts, so it is cleared first.
            trusses.Clear();
            trusses.AddRange(part.SubitemList.Where(x => x is ModelTruss));
            // Only this part's trusses are added each time.
            results.AddRange(trusses);
            trusses.ForEach(truss => part.SubitemList.Remove(truss));
          }
        }
      }
    }

    /// <summary>
    /// Parts with an empty category id are treated as containers and searched recursively. Other
    /// parts are taken when any member piece is a Plate, and their own sub-parts are not searched.
    /// </summary>
    private IEnumerable<IModelEntityItem> GetBeamCappingPlates(IModelEntityItem beam)
    {
      List<IModelEntityItem> capping = new List<IModelEntityItem>();
      foreach (IModelEntityItem part in beam.Parts)
      {
        if (part.ApplicationCategoryId == Guid.Empty)
        {
          capping.AddRange(GetBeamCappingPlates(part));
        }
        else if (part.MemberPieces.Any(member => member.EntityMemberType == EntityMemberTypes.Plate))
        {
          capping.Add(part);
        }
      }

      return capping;
    }

    /// <summary>
    /// Visits subgroups before the group's own items. For each wall, every direct part collects the
    /// non-factory-fitted attachables found anywhere below it, and CheckAttachableInParts removes
    /// them from their original owners.
    /// </summary>
    private void MoveAttachablesToComponent(IEnumerable<IGroup> groups)
    {
      foreach (IGroup group in groups)
      {
        if (group.Subgroups.Any())
        {
          MoveAttachablesToComponent(group.Subgroups);
        }

        foreach (IModelEntityItem item in group.EntityItems)
        {
          if (item is IWall)
          {
            foreach (IModelEntityItem part in item.Parts.OfType<IModelEntityItem>())
            {
              foreach (IAttachable attachable in CheckAttachableInParts(part.Parts, false))
              {
                (part as ModelEntityItem)?.AttachedObjects.Add(attachable);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// With isFactoryFitted true, this only collects the factory-fitted attachables from every
    /// nested level and changes nothing. With false, it removes the non-factory-fitted attachables
    /// from each ModelEntityItem and returns them. Recursion reaches each part's parts whatever the
    /// part's type.
    /// </summary>
    private List<IAttachable> CheckAttachableInParts(IEnumerable<IEntityItem> parts, bool isFactoryFitted)
    {
      List<IAttachable> attachables = new List<IAttachable>();
      foreach (var component in parts)
      {
        if (component is ModelEntityItem modelComponent && modelComponent.AttachedObjects.Any())
        {
          if (isFactoryFitted)
          {
            attachables.AddRange(modelComponent.AttachedObjects.Where(a => a.IsFactoryFitted));
          }
          else
          {
            // Walks backwards so RemoveAt does not shift indices still to be visited. Example: [A
            // non-ff, B ff, C non-ff] gives i=2 removing C, i=1 keeping B and i=0 removing A,
            // which returns [C, A].
            for (int i = modelComponent.AttachedObjects.Count - 1; i >= 0; i--)
            {
              if (!modelComponent.AttachedObjects.ElementAt(i).IsFactoryFitted)
              {
                attachables.Add(modelComponent.AttachedObjects.ElementAt(i));
                modelComponent.AttachedObjects.RemoveAt(i);
              }
            }
          }
        }

        attachables.AddRange(CheckAttachableInParts(component.Parts, isFactoryFitted));
      }

      return attachables;
    }

    /// <summary>
    /// A lazy iterator. For a special category with more than one piece, it yields one new item per
    /// member piece carrying that piece's ID and Label, the parent's category and FabricatedType,
    /// and that single piece. Example: a girder with 3 pieces yields 3 items. Any other item is
    /// yielded unchanged.
    /// </summary>
    private IEnumerable<IModelEntityItem> SpecialProcessingForMultiMemberMaterialItem(IModelEntityItem item)
    {
      if (_specialProcessingApplicationCategoryIds.Contains(item.ApplicationCategoryId)
        && item.MemberPieces.Count() > 1)
      {
        foreach (IMemberPiece member in item.MemberPieces)
        {
          ModelEntityItem materialItem = new ModelEntityItem { ID = member.ID, Name = member.Label, ApplicationCategoryId = item.ApplicationCategoryId };
          materialItem.FabricatedType = item.FabricatedType;
          materialItem.MemberPieceList.Add(member);

          yield return materialItem;
        }
      }
      else
      {
        yield return item;
      }
    }

    /// <summary>
    /// For each of the attachable's pieces, this looks for a piece with the same ID, first among
    /// the IModelEntityItem children of the given parts and then among the parts themselves. A
    /// match that is an IEntityPiece replaces the original.
    /// </summary>
    private void ConvertMemberPieceToEntityPiece(Attachable attachable, IEnumerable<IEntityItem> parts)
    {
      // The loop indexes a snapshot, so the remove and add inside it do not shift the pieces
      // still to be visited.
      List<IMemberPiece> originalPieces = attachable.MemberPieces.ToList();
      for (int i = 0; i < originalPieces.Count; i++)
      {
        IMemberPiece attachableItem = originalPieces[i];
        IMemberPiece componentItem = parts.SelectMany(x => x.Parts.OfType<IModelEntityItem>())
          .SelectMany(memberPiece => memberPiece.MemberPieces)
          .FirstOrDefault(mp => mp.ID == attachableItem.ID);

        if (componentItem == null)
        {
          componentItem = parts.OfType<ModelEntityItem>().SelectMany(x => x.MemberPieces).FirstOrDefault(x => x.ID == attachableItem.ID);
        }

        if (componentItem != null && attachableItem != null && componentItem is IEntityPiece)
        {
          // Remove followed by Add puts the replacement at the end of the list, so the piece order
          // can change.
          attachable.MemberPieceList.Remove(attachableItem);
          attachable.MemberPieceList.Add(componentItem);
        }
      }
    }

    /// <summary>
    /// Takes the first result whose ID equals the item's ID and removes the collected components
    /// from its SubitemList. The removal acts on that same object, so it changes the source model
    /// too.
    /// </summary>
    private void RemoveEmptyComponents(List<IEntityItem> results, IModelEntityItem entityItem, List<IModelEntityItem> componentsToRemove)
    {
      if (results.Where(x => x.ID == entityItem.ID).FirstOrDefault() is ModelEntityItem targetResult)
      {
        componentsToRemove.ForEach(x => targetResult.SubitemList.Remove(x));
      }
    }

    /// <summary>
    /// Only roof planes yield anything: one new item per RoofPlaneTruss member piece, with the
    /// roof-plane-truss category instead of the plane's own, and without FabricatedType.
    /// </summary>
    private IEnumerable<IModelEntityItem> SpecialProcessingForPlaneItem(IModelEntityItem item)
    {
      if (item is IRoofPlane)
      {
        foreach (IMemberPiece member in item.MemberPieces.Where(m => m.EntityMemberType == EntityMemberTypes.RoofPlaneTruss))
        {
          ModelEntityItem materialItem = new ModelEntityItem { ID = member.ID, Name = member.Label, ApplicationCategoryId = MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.RoofPlaneTruss_ApplicationCategory) };
          materialItem.MemberPieceList.Add(member);
          yield return materialItem;
        }
      }
    }

    /// <summary>
    /// Each item failing either test is listed once, and its attachables and parts are not
    /// inspected. Subgroups are included recursively.
    /// </summary>
    private List<IEntityItem> GetUnselectedItems(IEnumerable<IGroup> groups, IList<Guid> unwelcomedIds, IList<Guid> welcomedIds, bool isUnGroupedSelected)
    {
      List<IEntityItem> unselectedItems = new List<IEntityItem>();
      foreach (IGroup group in groups)
      {
        foreach (IModelEntityItem item in group.EntityItems)
        {
          if (!IsEntityItemInSelectedReleaseGroups(item, unwelcomedIds, welcomedIds, isUnGroupedSelected) || !IsModelEntityInSelectedCategories(item))
          {
            unselectedItems.Add(item);
          }
        }

        unselectedItems.AddRange(GetUnselectedItems(group.Subgroups, unwelcomedIds, welcomedIds, isUnGroupedSelected));
      }

      return unselectedItems;
    }

    /// <summary>
    /// Returns an empty group when the original is null or has no subgroups. Top-level subgroups
    /// that hold selected items always become named groups. Inner subgroups become named children
    /// when addSubGroups is true; otherwise their items merge into the top-level result. Example:
    /// Delivery &gt; Truck1 &gt; Load1 gives Truck1/Load1 for delivery, and just Truck1 holding
    /// Load1's items for production.
    /// </summary>
    private Group CreateFramingModelGroup(IGroup originalGroupContainer, IList<IEntityItem> selectedItems, bool addSubGroups)
    {
      Group resultGroupContainer = new Group();
      if (originalGroupContainer == null || originalGroupContainer.Subgroups == null || !originalGroupContainer.Subgroups.Any())
      {
        return resultGroupContainer;
      }

      List<IGroup> subGroups = GetSubGroupsWithSelectedItems(originalGroupContainer, selectedItems).ToList();
      foreach (Group originalSubGroup in subGroups)
      {
        // The returned group becomes the parent for the inner pass below.
        Group resultSubGroup = PopulateFramingGroupWithSelectedItems(originalSubGroup, selectedItems, resultGroupContainer, true);
        List<IGroup> innerSubGroups = GetSubGroupsWithSelectedItems(originalSubGroup, selectedItems).ToList();
        foreach (Group originalInnerGroup in innerSubGroups)
        {
          PopulateFramingGroupWithSelectedItems(originalInnerGroup, selectedItems, resultSubGroup, addSubGroups);
        }
      }

      return resultGroupContainer;
    }

    /// <summary>
    /// When addSubGroups is false, items go straight into resultParentGroup and its CuttingSchemeID
    /// is overwritten with this group's, so the last merged group's value is the one kept.
    /// </summary>
    private Group PopulateFramingGroupWithSelectedItems(Group originalGroup, IList<IEntityItem> selectedItems, Group resultParentGroup, bool addSubGroups)
    {
      Group newGroup = resultParentGroup;
      if (addSubGroups)
      {
        newGroup = new Group { Name = originalGroup.Name };
        resultParentGroup.SubgroupList.Add(newGroup);
      }

      foreach (IEntityItem item in originalGroup.EntityItems.Where(i => IsEntityInAList(i, selectedItems)))
      {
        newGroup.ItemList.Add(item);
      }

      // Subgroups with an ApplicationSelectionID are attached as the original references, without
      // filtering their items.
      foreach (IGroup subGroup in originalGroup.Subgroups)
      {
        if (subGroup.ApplicationSelectionID.HasValue)
        {
          newGroup.SubgroupList.Add(subGroup);
        }
      }

      newGroup.CuttingSchemeID = originalGroup.CuttingSchemeID;
      return newGroup;
    }

    /// <summary>
    /// Items count as the same when both ID and Name match. Each call scans the whole list.
    /// </summary>
    private bool IsEntityInAList(IEntityItem item, IList<IEntityItem> selectedItems)
    {
      return selectedItems.Any(s => s.ID == item.ID && s.Name == item.Name);
    }

    /// <summary>
    /// A subgroup is kept when it holds a selected item directly, when a direct child holds one, or
    /// when a direct child has an ApplicationSelectionID. Deeper descendants are not inspected.
    /// </summary>
    private IEnumerable<IGroup> GetSubGroupsWithSelectedItems(IGroup parentGroup, IList<IEntityItem> selectedItems)
    {
      IList<IGroup> subGroups = new List<IGroup>();
      foreach (IGroup subGroup in parentGroup.Subgroups)
      {
        if (!subGroup.EntityItems.Any(i => IsEntityInAList(i, selectedItems)))
        {
          if (!subGroup.Subgroups.Any(s => s.EntityItems.Any(i => IsEntityInAList(i, selectedItems))))
          {
            if (!subGroup.Subgroups.Any(x => x.ApplicationSelectionID.HasValue))
            {
              continue;
            }
          }
        }

        subGroups.Add(subGroup);
      }

      return subGroups;
    }

    /// <summary>
    /// An unwelcomed ID always fails, even if the same ID is also welcomed through another group.
    /// Otherwise the item passes when ungrouped is selected, or when its ID is welcomed. Example:
    /// with ungrouped off, an item in no release group fails and an item in selected group A
    /// passes.
    /// </summary>
    private bool IsEntityItemInSelectedReleaseGroups(IEntityItem entityItem, IList<Guid> unwelcomedIds, IList<Guid> welcomedIds, bool isUnGroupedSelected)
    {
      return !unwelcomedIds.Contains(entityItem.ID) && (isUnGroupedSelected || welcomedIds.Contains(entityItem.ID));
    }

    private bool ContainsItemsInSelectedCategories(IEnumerable<IEntityItem> items)
    {
      return items != null && items.Any(i => IsModelEntityInSelectedCategories(i));
    }

    /// <summary>
    /// Non-model items and excluded items fail. Otherwise any of the four checks is enough, and the
    /// attachable check recurses back into this method for each attached object.
    /// </summary>
    private bool IsModelEntityInSelectedCategories(IEntityItem entityItem)
    {
      if (entityItem is IModelEntityItem modelItem)
      {
        return !IsModelItemExcluded(modelItem)
          && (IsModelEntityItselfInSelectedCategories(modelItem)
              || ContainsItemsInSelectedCategories(modelItem.AttachedObjects)
              || DoesWoodWallContainItemsInSelectedCategories(modelItem)
              || DoesPlaneContainMembersInSelectedCategories(modelItem));
      }

      return false;
    }

    /// <summary>
    /// Items with an empty category never match. The truss and wall category ids are tested by
    /// entity type, and all others by category membership.
    /// </summary>
    private bool IsModelEntityItselfInSelectedCategories(IModelEntityItem modelItem)
    {
      if (modelItem.ApplicationCategoryId == Guid.Empty)
      {
        return false;
      }

      if (modelItem.ApplicationCategoryId == _modelCategories.TrussApplicationCategoriesID || modelItem.ApplicationCategoryId == _modelCategories.WallApplicationCategoriesID)
      {
        return _modelCategories.IsItemInSelectedEntityTypes(modelItem, _importPatternSelectedApplicationCategories);
      }

      return _modelCategories.IsItemInCategories(modelItem, _importPatternSelectedApplicationCategories);
    }

    /// <summary>
    /// Only the direct parts' attached objects are examined, not deeper parts.
    /// </summary>
    private bool DoesWoodWallContainItemsInSelectedCategories(IModelEntityItem modelItem)
    {
      if (modelItem is IWoodWall || modelItem is IWoodWallComponent)
      {
        //Verifies sub items
        foreach (IEntityItem item in modelItem.Parts)
        {
          if (item is IModelEntityItem && ContainsItemsInSelectedCategories(((IModelEntityItem)item).AttachedObjects))
          {
            return true;
          }
        }
      }

      return false;
    }

    private bool DoesPlaneContainMembersInSelectedCategories(IModelEntityItem modelItem)
    {
      if (modelItem is IRoofPlane && _modelCategories.IsAnyItemPieceInCategories(modelItem, _importPatternSelectedApplicationCategories))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Each attachable has to pass both tests. A factory-fitted one contributes only its
    /// supported-member fastener pieces, and its nested attachables are not visited. A
    /// non-factory-fitted one contributes its fastener pieces, may have its pieces swapped for
    /// entity pieces (never when it has an Etching piece or no parts were given), is re-identified
    /// and added, and then has its own attachables processed without parts.
    /// </summary>
    private List<IEntityItem> AddAttachedItems(List<IEntityItem> results, IEnumerable<IAttachable> attachables, IList<Guid> unwelcomedIds, IList<Guid> welcomedIds, bool isUnGroupedSelected, IEnumerable<IEntityItem> parts = null)
    {
      if (attachables != null && attachables.Any())
      {
        foreach (Attachable item in attachables)
        {
          if (IsEntityItemInSelectedReleaseGroups(item, unwelcomedIds, welcomedIds, isUnGroupedSelected) && IsModelEntityInSelectedCategories(item))
          {
            if (item.IsFactoryFitted)
            {
              results.AddRange(ConvertFastenerMemberPiecesToAttachables(item));
            }
            else
            {
              if (parts != null && !item.MemberPieces.Any(x => x.EntityMemberType == EntityMemberTypes.Etching))
              {
                ConvertMemberPieceToEntityPiece(item, parts);
              }

              results.AddRange(ConvertFastenerMemberPiecesToAttachables(item));
              // The release-group test above used the original ID. From here on the attachable
              // carries a fresh Guid, so ID-based lookups in the id lists or by
              // GroupContainsModelItem no longer match it.
              item.ID = Guid.NewGuid();
              item.Name = CorrectModelItemName(item);
              results.Add(item);
              AddAttachedItems(results, item.AttachedObjects, unwelcomedIds, welcomedIds, isUnGroupedSelected);
            }
          }
        }
      }

      return results;
    }

    /// <summary>
    /// A blank name falls back to the material name of the first member piece that has a material.
    /// Otherwise, including when no such piece exists, the name is returned unchanged.
    /// </summary>
    private string CorrectModelItemName(ModelEntityItem modelEntityItem)
    {
      string itemName = modelEntityItem.Name;
      if (string.IsNullOrWhiteSpace(itemName))
      {
        IMemberPiece firstMemberPieceWithMaterial = modelEntityItem.MemberPieces.FirstOrDefault(p => p.Material != null);
        if (firstMemberPieceWithMaterial != null)
        {
          itemName = firstMemberPieceWithMaterial.Material.Name;
        }
      }

      return itemName;
    }

    /// <summary>
    /// A non-factory-fitted parent has all of its fastener pieces converted; a factory-fitted
    /// parent has only those attaching a supported member converted. Each becomes a new
    /// non-factory-fitted attachable with the fastener category, the material name, and the
    /// parent's AttachedParentId and IsNailed. ToList runs the lambda once; a lazy sequence would
    /// create new instances and add them to _factoryFitSupportedFasteners again on each
    /// enumeration.
    /// </summary>
    private IEnumerable<IAttachable> ConvertFastenerMemberPiecesToAttachables(Attachable parentAttachable)
    {
      return parentAttachable.MemberPieces.OfType<FabricatedItems.Interfaces.IFastenerMemberPiece>()
        .Where(fp => (parentAttachable.IsFactoryFitted && fp.IsAttachingSupportedMember) || !parentAttachable.IsFactoryFitted).Select(fp =>
        {
          LormeNix.Integration.FramingModel.Implementation.Attachable attachable = new LormeNix.Integration.FramingModel.Implementation.Attachable()
          {
            AttachedParentId = parentAttachable.AttachedParentId,
            ApplicationCategoryId = MaterialLists.GetApplicationCategoryId(ApplicationCategoryType.FastenerType_ApplicationCategory),
            Name = fp.Material.Name,
            IsFactoryFitted = false,
            IsNailed = parentAttachable.IsNailed
          };

          attachable.MemberPieceList.Add(fp);

          if (parentAttachable.IsFactoryFitted && fp.IsAttachingSupportedMember)
          {
            _factoryFitSupportedFasteners.Add(attachable);
          }

          return attachable;
        }).ToList();
    }

    /// <summary>
    /// A candidate is excluded when an excluded item has the same ID, Name and EntityTypeId and
    /// either both are non-model items or AreSimilarModelEntityItems holds. A model item paired
    /// with a non-model one is not excluded. Returns false when the list is null.
    /// </summary>
    private bool IsModelItemExcluded(IEntityItem item)
    {
      if (_excludedItems == null)
      {
        return false;
      }

      foreach (IEntityItem modelItem in _excludedItems)
      {
        if (item.ID == modelItem.ID && item.Name == modelItem.Name && item.EntityTypeId == modelItem.EntityTypeId)
        {
          IModelEntityItem entityItem = item as IModelEntityItem;
          IModelEntityItem excludedModelItem = modelItem as IModelEntityItem;
          if ((entityItem == null && excludedModelItem == null) || AreSimilarModelEntityItems(entityItem, excludedModelItem))
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// The categories must be equal. Two null piece collections count as similar. When both
    /// collections are non-null, only their first pieces are compared, and two missing or
    /// non-entity first pieces also count as similar. One null collection with the other non-null
    /// is not similar.
    /// </summary>
    private bool AreSimilarModelEntityItems(IModelEntityItem modelItem1, IModelEntityItem modelItem2)
    {
      if (modelItem1 != null && modelItem2 != null && modelItem1.ApplicationCategoryId == modelItem2.ApplicationCategoryId)
      {
        if (modelItem1.MemberPieces == null && modelItem2.MemberPieces == null)
        {
          return true;
        }
        else if (modelItem1.MemberPieces != null && modelItem2.MemberPieces != null)
        {
          IEntityPiece firstPiece = modelItem1.MemberPieces.FirstOrDefault() as IEntityPiece;
          IEntityPiece secondPiece = modelItem2.MemberPieces.FirstOrDefault() as IEntityPiece;
          if ((firstPiece == null && secondPiece == null) || AreSimilarModelEntityPieces(firstPiece, secondPiece))
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Materials must both be null or share an Id. Lengths must differ by less than
    /// Tolerance.HundredthInch, and plies must be equal.
    /// </summary>
    private bool AreSimilarModelEntityPieces(IEntityPiece piece1, IEntityPiece piece2)
    {
      if (piece1 != null && piece2 != null)
      {
        if ((piece1.Material == null && piece2.Material == null) || AreSimilarMaterials(piece1.Material, piece2.Material))
        {
          if (Math.Abs(piece1.Length - piece2.Length) < Tolerance.HundredthInch && piece1.Plies == piece2.Plies)
          {
            return true;
          }
        }
      }

      return false;
    }

    private bool AreSimilarMaterials(MaterialManagement.BusinessInterfaces.IMaterial material1, MaterialManagement.BusinessInterfaces.IMaterial material2)
    {
      if (material1 != null && material2 != null && material1.Id == material2.Id)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Unknown only for a null model; otherwise the IsSapphire flag selects Sapphire or Classic.
    /// </summary>
    private ModelType GetModelType(IFramingModel framingModel)
    {
      ModelType modelType = ModelType.Unknown;
      if (framingModel != null)
      {
        modelType = framingModel.IsSapphire ? ModelType.Sapphire : ModelType.Classic;
      }

      return modelType;
    }

    private bool GetModelOptions(IFramingModel framingModel)
    {
      return framingModel.HasSiteSpecificOptions;
    }

    private void PopulateFramingModelTrussesCollection(List<IModelTruss> trusses, IEnumerable<IGroup> groups)
    {
      foreach (IGroup group in groups)
      {
        trusses.AddRange(group.EntityItems.OfType<IModelTruss>());
        PopulateFramingModelTrussesCollection(trusses, group.Subgroups);
      }
    }

    /// <summary>
    /// Matches by ID only, searching the group's items and then each subgroup depth-first, and
    /// stops at the first hit.
    /// </summary>
    private bool GroupContainsModelItem(IGroup group, IEntityItem modelItem)
    {
      if (group.EntityItems.Any(i => i.ID == modelItem.ID))
      {
        return true;
      }

      foreach (IGroup subgroup in group.Subgroups)
      {
        if (GroupContainsModelItem(subgroup, modelItem))
        {
          return true;
        }
      }

      return false;
    }
  }
}
