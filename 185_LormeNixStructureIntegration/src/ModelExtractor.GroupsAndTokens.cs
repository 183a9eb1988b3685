/*
 * Builds the group, bill-of-materials and change-token parts of a framing model from a job's
 * entities. CreatePackages and CreateNonModel create trusses and record each exported item in the
 * shared exportedEntities map, keyed by entity ID. CreateGroupsRecursive and CreateReleaseGroup
 * only look items up in that map, so they find only entities exported before they run and silently
 * skip the rest. Section flags in the creation arguments decide whether basic floor and roof
 * trusses are exported at all. Wall member notch queries are passed to the parent wood wall, and a
 * nested class adapts a job for saving.
 */
#nullable enable
using DesignInterface;
using LormeNix.Common;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Foundation.Geometry;
using LormeNix.FramingModel.Interfaces;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.FramingModel.Extensions;
using LormeNix.Integration.Utilities;
using LormeNix.ModelApp.Common;
using LormeNix.ModelPersistence.Structure;
using LormeNix.ModelPersistence.Support;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.Structure.Data.Initializer;
using LormeNix.TrussBase;
using Daldaren.Bevel;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Entity.AddinAccessoryContainer;
using Daldaren.Entity.BasicFloorTruss;
using Daldaren.Entity.BasicRoofTrussBase;
using Daldaren.Entity.FloorTruss;
using Daldaren.Entity.RoofJoist;
using Daldaren.Entity.RoofTruss;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.Truss;
using Daldaren.Entity.Wall;
using Daldaren.Entity.WoodWall;
using Daldaren.Fbo;
using Daldaren.Flux;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Model;
using Daldaren.Properties.Common;
using Daldaren.Rules;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.BillOfMaterials;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.ServiceInterfaces.Packages;
using Daldaren.ServiceInterfaces.PlateTypeAttachable;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.StudFraming;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;
using Daldaren.Settings;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared;
using Daldaren.Utilities;
using Daldaren.Truss;

using LormeNix.Integration.FramingModel.Implementation;
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure;
using LormeNix.Foundation.Validation;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.Integration;
using System.Linq;
using LormeNix.ConnectionDesign.Interfaces.Forensic;
using LormeNix.Materials.ModelAccess;
using Daldaren.Defaults.Structure;
using Daldaren.ModelPersistence.Common;
using Daldaren.NailingAnalysis;
using MaterialApplicationCategory = Daldaren.Materials.MaterialApplicationCategory;
using IWoodWall = Daldaren.Entity.IWoodWall;
using IWall = Daldaren.Entity.IWall;

namespace LormeNix.Structure.Integration
{
    public partial class ModelExtractor : IModelManager
    {
        #region Group Extraction

        /// <summary>
        /// Mirrors one truss group, and through recursion all its child groups, into a
        /// framing-model group tree. The cutting scheme ID is copied only for production groups
        /// that have a cutting scheme. Contained trusses are looked up in exportedEntities, so a
        /// truss that was filtered out or not yet exported is left out without error.
        /// </summary>
        private LormeNix.Integration.FramingModel.Group CreateGroupsRecursive(ITrussGroupEntity trussGroup, FramingModelCreationInfo createInfo)
        {
            var packages = createInfo.Job.PackageContainer;
            var group = new LormeNix.Integration.FramingModel.Group();

            group.Name = trussGroup.EntityName;

            if (trussGroup.Properties is IPackageGroupProperties packageGroupProperties)
            {
                // The result is type-tested with as, so a missing package ID and a non-package
                // entity both leave ApplicationSelectionID unset.
                var package = packages.FindChildEntity(packageGroupProperties.PackageID) as IPackageEntity;

                if (package != null)
                {
                    group.ApplicationSelectionID = package.PackageTypeID;
                }
            }

            if (trussGroup.IsProductionTrussGroup && trussGroup.Properties.CuttingScheme != null)
            {
                group.CuttingSchemeID = trussGroup.Properties.CuttingScheme.ID;
            }

            foreach (var containedTrussID in trussGroup.ContainedTrussIDs)
            {
                LormeNix.Integration.FramingModel.ModelEntityItem? fmEntityItem;

                if (exportedEntities.TryGetValue(containedTrussID, out fmEntityItem))
                {
                    group.ItemList.Add(fmEntityItem);
                }
            }

            // Each child truss group becomes a subgroup built the same way, so the depth of the
            // result matches the depth of the source groups.
            foreach (var containedTrussGroup in trussGroup.Entities)
            {
                group.SubgroupList.Add(CreateGroupsRecursive(containedTrussGroup, createInfo));
            }

            return group;
        }

        /// <summary>
        /// Builds a "Release Group" node with one subgroup per release group, skipping the
        /// container's ungrouped entry. A subgroup is added even when none of its associated
        /// entities were exported, so it can be empty. Entities missing from exportedEntities are
        /// dropped.
        /// </summary>
        private LormeNix.Integration.FramingModel.Group CreateReleaseGroup(FramingModelCreationInfo createInfo)
        {
            var releaseGroups = createInfo.Job.ReleaseGroupingContainer;
            var group = new LormeNix.Integration.FramingModel.Group();

            group.Name = "Release Group";

            foreach (var releaseGroup in releaseGroups.Entities)
            {
                if (!releaseGroup.IsUngrouped)
                {
                    var subgroup = new LormeNix.Integration.FramingModel.Group();

                    subgroup.Name = releaseGroup.EntityName;

                    foreach (Guid entID in releaseGroups.GetAllEntitiesAssociatedToGroup(releaseGroup.ID))
                    {
                        LormeNix.Integration.FramingModel.ModelEntityItem? fmEntityItem;

                        if (exportedEntities.TryGetValue(entID, out fmEntityItem))
                        {
                            subgroup.ItemList.Add(fmEntityItem);
                        }
                    }

                    group.SubgroupList.Add(subgroup);
                }
            }

            return group;
        }

        /// <summary>
        /// Exports every package's trusses and returns them under a "Packages" node, with one
        /// subgroup per package carrying the package ID, name and type. Unlike the lookup-only
        /// group builders, this method creates the trusses and writes them into exportedEntities.
        /// It must therefore run before those builders for its trusses to appear in their groups.
        /// </summary>
        private LormeNix.Integration.FramingModel.Group CreatePackages(FramingModelCreationInfo createInfo)
        {
            var packages = createInfo.Job.PackageContainer;
            var group = new LormeNix.Integration.FramingModel.Group();

            group.Name = "Packages";

            foreach (var package in packages.Entities)
            {
                // A direct cast, so any entity in the package container that is not an
                // IPackageEntity throws InvalidCastException here.
                var typedPackage = (IPackageEntity)package;
                var subgroup = new LormeNix.Integration.FramingModel.Group();

                subgroup.Id = typedPackage.ID;
                subgroup.Name = typedPackage.Name;
                subgroup.ApplicationSelectionID = typedPackage.PackageTypeID;

                foreach (var containedTruss in typedPackage.ContainedTrusses)
                {
                    // Contained items that are not truss profiles are skipped.
                    if (containedTruss is ITrussProfile trussProfile)
                    {
                        // (flags & X) == X holds only when the X bit is set, so a basic floor
                        // truss is exported only when BasicFloorTrussMembers was requested; every
                        // other truss passes this test.
                        if (!(containedTruss is IBasicFloorTruss) ||
                            (createInfo.CreationArgs.SectionsToCreate & FramingModelSections.BasicFloorTrussMembers) == FramingModelSections.BasicFloorTrussMembers)
                        {
                            // Same test for roof truss bases, gated by the BasicRoofTrussMembers
                            // flag.
                            if (!(containedTruss is IRoofTrussBase) ||
                                (createInfo.CreationArgs.SectionsToCreate & FramingModelSections.BasicRoofTrussMembers) == FramingModelSections.BasicRoofTrussMembers)
                            {
                                var fmTruss = CreateTruss(trussProfile, createInfo) as LormeNix.Integration.FramingModel.ModelEntityItem;

                                subgroup.ItemList.Add(fmTruss);
                                // The indexer overwrites rather than throws, so a truss listed in
                                // two packages is created twice, each subgroup holds its own item,
                                // and the map keeps the later one.
                                exportedEntities[fmTruss.ID] = fmTruss;
                            }
                        }
                    }
                }

                group.SubgroupList.Add(subgroup);
            }

            return group;
        }
        #endregion

        /// <summary>
        /// Fills the given lists only for wood wall members whose parent wood wall is found; any
        /// other member leaves the lists as they were. Callers choose unmerged or merged output by
        /// passing one list and null for the other, as the overload below does.
        /// </summary>
        private void GetWallMemberNotches(Daldaren.Entity.IWallMember member, bool sort, List<LormeNix.Integration.FramingModel.IRegularNotch>? unmergedNotches, List<LormeNix.Integration.FramingModel.IRegularNotch>? mergedNotches)
        {
            if (member != null && member is IWoodWallMember)
            {
                var parentWall = member.FindParent<IWoodWall>();

                if (parentWall != null)
                {
                    parentWall.GetMemberNotches(member, sort, true, unmergedNotches, mergedNotches);
                }
            }
        }

        /// <summary>
        /// Returns a new list, which is empty for members that are not in a wood wall. The merge
        /// flag picks whether that list is passed as the merged or the unmerged target, with null
        /// for the other.
        /// </summary>
        private IEnumerable<LormeNix.Integration.FramingModel.IRegularNotch> GetWallMemberNotches(Daldaren.Entity.IWallMember member, bool sort, bool merge)
        {
            var notches = new List<LormeNix.Integration.FramingModel.IRegularNotch>();

            if (merge)
            {
                GetWallMemberNotches(member, sort, null, notches);
            }
            else
            {
                GetWallMemberNotches(member, sort, notches, null);
            }

            return notches;
        }

        /// <summary>
        /// Tests a single flag bit of the reduction set, so other reductions present alongside it
        /// do not change the result.
        /// </summary>
        private bool DoesMemberHaveLongEdgeBevel(IWallMember wallMember)
        {
            return (wallMember.Properties.Reductions & Daldaren.Member.MemberReduction.LongEdgeSide1Bevel) == Daldaren.Member.MemberReduction.LongEdgeSide1Bevel;
        }

        /// <summary>
        /// Exports the truss profiles in the job's descriptive container that pass the filters
        /// below. Trusses with no containing level go into a new "Non-Model" group; trusses with a
        /// level go into a group on the matching model level. Every exported truss is also recorded
        /// in exportedEntities. Any exception is caught and turned into a broken rule, so a failure
        /// part way leaves the trusses exported so far in place and nothing propagates to the
        /// caller.
        /// </summary>
        private void CreateNonModel(LormeNix.Integration.FramingModel.FramingModel model, FramingModelCreationInfo createInfo)
        {
            try
            {
                model.NonModelGroup = new LormeNix.Integration.FramingModel.Group();
                model.NonModelGroup.Name = "Non-Model";
                // Leveled trusses are gathered per level ID during the loop so they can be
                // attached to model levels in one pass afterwards.
                Dictionary<Guid, List<IModelTruss>> levelIdToGroupTrussMap = new Dictionary<Guid, List<IModelTruss>>();
                var optionTrussQuantities = createInfo.OptionGroup?.ContainedTrussQuantities;
                // True only when option quantities exist and lack this truss's ID. With no option
                // group the comparison is null == false, which is false, so nothing is excluded.
                bool ExcludeOptionGroupTruss(ITrussProfile trussProfile) => optionTrussQuantities?.Keys.Contains(trussProfile.ID) == false;
                var descriptiveContainer = TrussDesignEngineUtility.GetDescriptiveContainer(createInfo.Job);
                // With no descriptive container the Non-Model group stays empty.
                if (descriptiveContainer != null)
                {
                    // Set from the first accepted truss only and later used as the group name on
                    // every level, so all leveled trusses land in a group named after that first
                    // type.
                    string? trussTypeName = null;
                    var trussProfiles = descriptiveContainer.Entities.OfType<ITrussProfile>();
                    foreach (var trussProfile in trussProfiles)
                    {
                        if (IgnoreEntity(trussProfile))
                        {
                            continue;
                        }

                        if (trussProfile is IBasicFloorTruss &&
                            (createInfo.CreationArgs.SectionsToCreate & FramingModelSections.BasicFloorTrussMembers) != FramingModelSections.BasicFloorTrussMembers)
                        {
                            continue;
                        }

                        if (trussProfile is IRoofTrussBase &&
                            (createInfo.CreationArgs.SectionsToCreate & FramingModelSections.BasicRoofTrussMembers) != FramingModelSections.BasicRoofTrussMembers)
                        {
                            continue;
                        }

                        if (ExcludeOptionGroupTruss(trussProfile))
                        {
                            continue;
                        }

                        // Unlinked trusses are kept only for roof truss jobs.
                        if (TrussDesignEngineUtility.IsTrussUnlinked(trussProfile)
                            && createInfo.Job.JobStyle != LormeNix.Settings.JobApplicationStyle.RoofTruss)
                        {
                            continue;
                        }

                        var fmTruss = CreateTruss(trussProfile, createInfo);

                        // For an option group, the model truss is given a clone of its truss, and
                        // the option's quantity is written into that clone's defaults. When
                        // quantities exist, the exclusion check has already ensured the ID is a
                        // key, so the indexer finds it.
                        if (createInfo.OptionGroup != null)
                        {
                            (fmTruss as ModelTruss).Truss = fmTruss.Truss.Clone() as LormeNix.TrussBase.ITruss;
                            fmTruss.Truss.Defaults.Basics.ModelQuantity = optionTrussQuantities![trussProfile.ID];
                        }

                        var fmItem = fmTruss as LormeNix.Integration.FramingModel.ModelEntityItem;

                        exportedEntities[fmTruss.ID] = fmItem!;

                        // Example: truss A with no level goes straight into the Non-Model group,
                        // while trusses B and C on level L1 are gathered into the list under L1's
                        // ID and placed on that level below.
                        if (trussProfile.ContainingLevel == null)
                        {
                            model.NonModelGroup.ItemList.Add(fmTruss);
                        }
                        else
                        {
                            List<IModelTruss>? trussList = null;
                            if (!levelIdToGroupTrussMap.TryGetValue(trussProfile.ContainingLevel.ID, out trussList))
                            {
                                trussList = new List<IModelTruss>();
                                levelIdToGroupTrussMap.Add(trussProfile.ContainingLevel.ID, trussList);
                            }
                            trussList.Add(fmTruss);
                        }

                        if (trussTypeName == null)
                        {
                            trussTypeName = trussProfile.EntityTypeName;
                        }
                    }

                    if (levelIdToGroupTrussMap.Count > 0)
                    {
                      
                        // A truss whose level ID matches no level in model.Levels stays in
                        // exportedEntities but is put in no group.
                        foreach (var level in model.Levels)
                        {
                            List<IModelTruss>? trussList=null;
                            if (levelIdToGroupTrussMap.TryGetValue(level.Id, out trussList))
                            {
                                //try to find the group that is the type of the truss if that doesnt exists lets create one and stick in the non model group of the level
                                LormeNix.Integration.FramingModel.Group group = level.Groups.FirstOrDefault(childGroup => childGroup.Name == trussTypeName) as LormeNix.Integration.FramingModel.Group;
               
                                // The as-cast gives null both when no group has the name and when
                                // the match is not a concrete Group; in either case a new group is
                                // appended to GroupList.
                                if (null == group)
                                {
                                    group = new LormeNix.Integration.FramingModel.Group();
                                    group.Name = trussTypeName;
                                    level.GroupList.Add(group);
                                }
                                foreach (var truss in trussList)
                                {
                                    group.ItemList.Add(truss);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is kept in the broken rule.
                createInfo.BrokenRules.Add(new BrokenRule("Failed to create non-model objects.", new[] { ex.Message }));
            }
        }
        #region Bill of Materials

        /// <summary>
        /// Converts the job's shopping cart into one BOM cart, nested as cart groups, material
        /// groups and consolidation groups. The result is returned as a single-element list, or as
        /// null rather than an empty list when the job builds no cart.
        /// </summary>
        private IEnumerable<LormeNix.Integration.FramingModel.IShoppingCart> GetBillOfMaterials(FramingModelCreationInfo createInfo)
        {
            var shoppingCarts = new List<LormeNix.Integration.FramingModel.IShoppingCart>();
            var displayCart = createInfo.Job.BuildShoppingCart();

            if (displayCart == null)
            {
                return null;
            }
            // ToDictionary throws on a duplicate material ID, and that exception is not caught in
            // this method.
            var materials = BomViewPresenter.CreateMaterialsForTheBOMReport(createInfo.Job).ToDictionary(m => m.ID);
            // for efficiency of look up
            var shoppingCartGroups = new List<LormeNix.Integration.FramingModel.IShoppingCartGroup>();

            foreach (var shoppingCartGroup in displayCart)
            {
                // we dont export excluded shopping cart groups
                if (shoppingCartGroup.ContainedGroup.Props.IsExcluded)
                {
                    continue;
                }
                var materialGroups = new List<IMaterialGroup>();

                foreach (var materialGroup in shoppingCartGroup)
                {
                    var consolidationGroups = new List<IConsolidationGroup>();

                    foreach (var consolidationGroup in materialGroup)
                    {
                        // Only the length is converted, into suite units; price, cost, name, part
                        // code and quantity are passed through as displayed.
                        var materialLengthSuiteUnit = UnitsFactory.Instance.DistanceToSuite(consolidationGroup.ContainedGroup.MaterialLength);
                        var displayedTotalPrice = consolidationGroup.ContainedGroup.DisplayedTotalPrice;
                        var displayedTotalCost = consolidationGroup.ContainedGroup.DisplayedTotalCost;
                        // materialApplication ends as the one application shared by all matched
                        // materials, or Guid.Empty when none match or they differ.
                        // safeMaxApplication stays true until the first matched material has been
                        // seen.
                        var materialApplication = Guid.Empty;
                        var safeMaxApplication = true;

                        foreach (var materialId in consolidationGroup.ContainedGroup.EntityIDS)
                        {
                            // IDs with no material in the BOM report are skipped and do not affect
                            // the application result.
                            if (materials.TryGetValue(materialId, out ModelDataMaterial? material))
                            {
                                var bomMatApp = Guid.Empty;
                                material!.ApplicationCategory.MapToSuiteAppCat(out bomMatApp);

                                // When the category maps to no suite category, the material's
                                // usage ID is the fallback, or Empty if the material has no usage.
                                if (bomMatApp == Guid.Empty)
                                {
                                    bomMatApp = material.Usage == null ? Guid.Empty : material.Usage.SingleID;
                                }

                                if (safeMaxApplication)
                                {
                                    materialApplication = bomMatApp;
                                    safeMaxApplication = false;
                                }
                                else
                                {
                                    // mix usage case
                                    if (materialApplication != bomMatApp)
                                    {
                                        // Example: applications X, X, Y give X after the first two
                                        // and Empty at the third, and the loop stops because no
                                        // later material can restore a single shared value.
                                        materialApplication = Guid.Empty;
                                        break;
                                    }
                                }
                            }
                        }
                        var consolidationGroupResult = new LormeNix.Integration.FramingModel.Implementation.ConsolidationGroupBOM(consolidationGroup.Key, consolidationGroup.ContainedGroup.DisplayedMaterialName,
                                                                                                                                consolidationGroup.ContainedGroup.DisplayedPartCode, consolidationGroup.ContainedGroup.DisplayedQuantity,
                                                                                                                                materialLengthSuiteUnit, displayedTotalPrice, displayedTotalCost,
                                                                                                                                consolidationGroup.ContainedGroup.Id, materialApplication, consolidationGroup.Note);
                        consolidationGroups.Add(consolidationGroupResult);
                    }
                    var materialGroupBom = new LormeNix.Integration.FramingModel.Implementation.MaterialGroupBOM(materialGroup.ContainedGroup.Props.Name, materialGroup.ContainedGroup.Props.ID, consolidationGroups);
                    materialGroups.Add(materialGroupBom);
                }
                var shoppingCartGroupBom = new LormeNix.Integration.FramingModel.Implementation.ShoppingCartGroupBOM(shoppingCartGroup.ContainedGroup.Props.Name, shoppingCartGroup.ContainedGroup.Props.ID, materialGroups);
                shoppingCartGroups.Add(shoppingCartGroupBom);
            }
            var shoppingCartBom = new LormeNix.Integration.FramingModel.Implementation.ShoppingCartBOM(displayCart.ContainedCart.Props.Name, displayCart.ContainedCart.Id, shoppingCartGroups);
            shoppingCarts.Add(shoppingCartBom);
            return shoppingCarts;
        }
        #endregion
        #region ModelItemChangeTokens


        /// <summary>
        /// True for floor trusses, floor truss accessories, add-in accessory containers, floor
        /// sheathing and Daldaren trusses; any other entity gives false.
        /// </summary>
        private bool ShouldEntityBeIncludedInModelOnlyCollection(IEntity modelOnlyEnt)
        {
            return modelOnlyEnt is IFloorTruss ||
                   modelOnlyEnt is IFloorTrussAccessory ||
                   modelOnlyEnt is IAddinAccessoryContainer ||
                   modelOnlyEnt is IFloorSheathing ||
                   modelOnlyEnt is Daldaren.Entity.ITruss;
        }

        /// <summary>
        /// Builds a change token from the entity ID, an application category, the dynamic entity
        /// type ID and the mapped fabricated type, or returns null for entity kinds that get no
        /// category. Branches are tested in order, so an entity matching several interfaces takes
        /// the first one; for example, a wall that is also a material entity gets the wall panel
        /// category.
        /// </summary>
        public LormeNix.Integration.FramingModel.IModelItemChangeToken CreateObjectToken(IEntity entity)
        {
            var objectID = entity.ID;
            var cat = Guid.Empty;
            // Non-dynamic entities get Guid.Empty, and entities without management framing get
            // FabricatedType.None, which is also the value the roof joist test below sees.
            var frameworkType = entity is IDynamicTypedEntity ? ((IDynamicTypedEntity)entity).EntityTypeID : Guid.Empty;
            var fabType = entity is IManagementFieldFramed ? ((IManagementFieldFramed)entity).FabricatedType : FabricatedType.None;

            if (entity is IWall)
            {
                cat = MatCatMapper.MapApplicationCategory(MaterialApplicationCategory.WallPanel, null);
            }
            else if (entity is ITrussProfile)
            {
                // A truss profile counts as a roof truss when it is a roof truss, or a roof joist
                // fabricated as Roof; every other truss profile is mapped to the floor truss category.
                var isRoofTruss = entity is IRoofTrussBase || (entity is IRoofJoist && fabType == FabricatedType.Roof);

                cat = MatCatMapper.MapApplicationCategory(isRoofTruss ? MaterialApplicationCategory.RoofTruss : MaterialApplicationCategory.FloorTruss, null);
            }
            else if (entity is IConnectorGeom connectorGeom)
            {
                // Connectors that are not attachable fall back to the user-defined connector
                // category.
                var attachable = connectorGeom as IManagementAttachable;
                cat = attachable != null ? MatCatMapper.MapApplicationCategory(attachable.MaterialApplicationCategory, null) :
                                           MatCatMapper.MapApplicationCategory(MaterialApplicationCategory.UserDefinedConnector, null);
            }
            else if (entity is IMaterialEntity material && !(entity is ISheetZone))
            {
                var materialData = material.GetMaterialData(entity.ContainingJob);

                // A material entity with no material data still gets a token, with Guid.Empty as
                // its category.
                if (materialData != null)
                {
                    cat = MatCatMapper.MapApplicationCategory(materialData.ApplicationCategory, null);
                }
            }
            else
            {
                return null;
            }

            return new ModelItemChangeToken(objectID, cat, frameworkType, MapFabricatedType(fabType));
        }
        #endregion
        #region Trusslines
        /// <summary>
        /// Truss line lists held per extractor instance: one of structure geometric lines and one
        /// of suite lines.
        /// </summary>
        private List<TrussSetGeometricLine> structureTrussLines = new List<TrussSetGeometricLine>();
        private List<TrussLine> suiteTrussLines = new List<TrussLine>();

        #endregion
        #region Attachables
        /// <summary>
        /// Lists of entities keyed by ID, kept for the lifetime of the extractor instance.
        /// </summary>
        private Dictionary<Guid, List<IEntity>> attachableMap = new Dictionary<Guid, List<IEntity>>();
        #endregion

        /// <summary>
        /// Maps a source entity ID to its exported framing-model item. The exporting methods write
        /// it and the group builders only read it, so an entity missing here is left out of groups
        /// instead of raising an error.
        /// </summary>
        private Dictionary<Guid, LormeNix.Integration.FramingModel.ModelEntityItem> exportedEntities = new Dictionary<Guid, LormeNix.Integration.FramingModel.ModelEntityItem>();
        /// <summary>
        /// A set, so adding the same ID twice keeps one entry.
        /// </summary>
        private HashSet<Guid> modelOnlyEntityIDs = new HashSet<Guid>();
        private Dictionary<Guid, IEnumerable<LormeNix.TrussBase.ConnectionDetails>> _additionalConnections = new Dictionary<Guid, IEnumerable<LormeNix.TrussBase.ConnectionDetails>>();
        private readonly ModelReaderWriter _modelReaderWriter = new ModelReaderWriter();
        private List<IVerticalObstructionBase> _verticalObstructions = new List<IVerticalObstructionBase>();

        /// <summary>
        /// Fixed identifiers grouped by the kind in their names, each with single, double and
        /// triple ply variants, followed by two wall strip bracing IDs. All are readonly, so they
        /// cannot be reassigned after construction.
        /// </summary>
        private readonly Guid _singlePlyCriticalStudsCalculatorId = new Guid("3707CDA2-0C4B-4FD7-80C6-C5D530909F87");
        private readonly Guid _doublePlyCriticalStudsCalculatorId = new Guid("AB29C204-CBC0-4958-8E43-BC815A4A31BC");
        private readonly Guid _triplePlyCriticalStudsCalculatorId = new Guid("3A770602-80ED-4C90-8399-39E8ABB33305");
        private readonly Guid _singlePlyNailingStudsCalculatorId = new Guid("735C319A-CABF-43D7-801A-FE972F4F02CC");
        private readonly Guid _doublePlyNailingStudsCalculatorId = new Guid("636B4D11-651B-4B4F-BFC1-0ACD2BDAB9CE");
        private readonly Guid _triplePlyNailingStudsCalculatorId = new Guid("154E350A-3C1D-4FF8-9528-76046CEC5249");
        private readonly Guid _singlePlyOpeningKingStudsCalculatorId = new Guid("AC92122A-32C8-4214-951D-7D417A8374BC");
        private readonly Guid _doublePlyOpeningKingStudsCalculatorId = new Guid("603C5B6D-3F94-41D1-878C-EA35296A7285");
        private readonly Guid _triplePlyOpeningKingStudsCalculatorId = new Guid("4D5E63BA-13AC-447A-9E32-A89196821BB3");
        private readonly Guid _singlePlyOpeningTrimmersCalculatorId = new Guid("6C232817-7AB0-49C0-9CEB-311C5DF5386F");
        private readonly Guid _doublePlyOpeningTrimmersCalculatorId = new Guid("65B0710E-EF5B-4EBE-847E-587C3B4FF1DD");
        private readonly Guid _triplePlyOpeningTrimmersCalculatorId = new Guid("B9220F19-2240-4125-ABC7-B63E0AF909C3");
        private readonly Guid _singlePlyOpeningHeadersCalculatorId = new Guid("996E7F13-1818-4559-A53D-ECAA2499EFD3");
        private readonly Guid _doublePlyOpeningHeadersCalculatorId = new Guid("1E2DFB44-7D06-4011-A988-A70CA5592450");
        private readonly Guid _triplePlyOpeningHeadersCalculatorId = new Guid("2A3E2680-4DC8-4E92-AF6E-C20F56C1E511");
        private readonly Guid _singlePlyOpeningSillsCalculatorId = new Guid("4FB132E5-7987-4A4B-A857-B48BD7711F5D");
        private readonly Guid _doublePlyOpeningSillsCalculatorId = new Guid("FA0F0327-4484-45E3-9279-663561E5092D");
        private readonly Guid _triplePlyOpeningSillsCalculatorId = new Guid("6C8753B0-41EE-492B-A56A-C6DA26B602B9");
        private readonly Guid _singlePlyOpeningFillerBtmNailersCalculatorId = new Guid("6F180BCC-5F00-4445-AEC1-C263CF93BFCF");
        private readonly Guid _doublePlyOpeningFillerBtmNailersCalculatorId = new Guid("8FA01A7C-12D1-47FA-B750-1980522C9B9E");
        private readonly Guid _triplePlyOpeningFillerBtmNailersCalculatorId = new Guid("FCD3F71F-6FC7-411F-9259-BE83F288CDC1");
        private readonly Guid _wallSingleStripBracingCalculatorId = new Guid("0D55A93D-CBAA-4969-800D-DADD99A67F02");
        private readonly Guid _wallCrossStripBracingCalculatorId = new Guid("6B823F8C-5667-4830-9218-F8A2155E8418");

        /// <summary>
        /// Adapts a job to the structure save-content and job-content interfaces. It supplies the
        /// job, the persist type, the job's full path as the file name, the job ID, the template
        /// settings and a model wrapper, and reports AutoSaving as false. Every other member throws
        /// NotSupportedException, so a consumer may only use the supported ones. Most members are
        /// explicit implementations, reachable only through the interface.
        /// </summary>
        private sealed class IntegrationJobSaveContent : IStructureJobSaveContent, IJobContent
        {
            private readonly IJob job;
            private readonly Daldaren.Serialization.SerializeHelper.PersistType persisteType;

            public IntegrationJobSaveContent(IJob job, Daldaren.Serialization.SerializeHelper.PersistType persisteType)
            {

                this.job = job;
                this.persisteType = persisteType;
            }

            IJob IStructureJobSaveContent.Job => this.job;

            Daldaren.Serialization.SerializeHelper.PersistType IStructureJobSaveContent.PersistType => this.persisteType;

            string IStructureJobSaveContent.OriginalFileName => job.FullPath;

            public bool AutoSaving => false;

            /// <summary>
            /// Each read creates a new StructureModel around the job, so two reads give two
            /// distinct wrapper objects.
            /// </summary>
            IModel IJobContent.Model => new StructureModel(this.job);

            Guid IJobContent.ModelID => this.job.ID;

            /// <summary>
            /// Null when the template instance is not an ISettingsContainer of ICommonJobSettings,
            /// because of the as-cast.
            /// </summary>
            ISettingsContainer<ICommonJobSettings> IJobContent.Defaults => this.job.TemplateInstance as ISettingsContainer<ICommonJobSettings>;

            public LormeNix.Persistence.Utilities.IBCCModelData BCCSection => throw new NotSupportedException();

            IEnumerable<IAnnotation> IJobContent.Annotations => throw new NotSupportedException();

            IModelTemplate IJobContent.CreationData => throw new NotSupportedException();

            IEnumerable<IModelImage> IJobContent.Images => throw new NotSupportedException();

            IEnumerable<ITrussList> IJobContent.Trusses => throw new NotSupportedException();

            public IUserEngineeringSettings UserEngineeringSettings => throw new NotSupportedException();

            ITrussDesignsResults IJobContent.DesignsResults => throw new NotSupportedException();
        }

    }
}
#nullable restore
