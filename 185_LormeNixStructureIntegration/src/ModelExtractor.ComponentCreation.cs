/*
 * Builds framing-model objects from the job's entity tree and prunes empty branches from the
 * result. GetEntityModelObject is the dispatcher: it checks each entity's type against the section
 * flags in the creation arguments and either returns null, a group or container (only when groups
 * are allowed), or an item. For entity parents that become items, CreateItemChildren recurses back
 * through the dispatcher with groups disallowed, so everything below an item also becomes an item.
 * Every item created that way, and its attached objects, is recorded by ID in the shared
 * exportedEntities map. Creation failures inside the component and container builders are caught
 * and added to createInfo.BrokenRules instead of stopping the export. The two Clean overloads run
 * afterwards, bottom-up, to drop branches that hold nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Daldaren;
using Daldaren.Authorization;
using Daldaren.Entity;
using Daldaren.FabricatedItems.Plating;
using Daldaren.Interfaces;
using Daldaren.Services;
using Daldaren.Entity.CBFS;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Base;
using Daldaren.Component.CFSDesign;
using Daldaren.Defaults;
using Daldaren.Entity.EdgeProfile;
using Daldaren.Entity.Highway;
using Daldaren.Entity.Keel;
using Daldaren.Entity.Loads;
using Daldaren.Entity.Openings;
using Daldaren.Entity.Pieces;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.Utilities;
using Daldaren.Entity.WoodWall.Utilities;
using Daldaren.Geometry;
using Daldaren.Information;
using Daldaren.Integration;
using Daldaren.Material;
using Daldaren.Member;
using Daldaren.Plate;
using Daldaren.Printing;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Settings;
using Daldaren.Shared;
using Daldaren.Shared.Panelization;
using Daldaren.Shared.Roof;
using Daldaren.Utilities;
using Daldaren.Utilities.CloudStorage;
using FramingModelSections = LormeNix.Integration.FramingModel.FramingModelSections;

namespace LormeNix.Structure.Integration
{
    /// <summary>
    /// Produces the framing model without having to go through analysis.
    /// </summary>
    public partial class ModelExtractor : LormeNix.Integration.FramingModel.IModelManager
    {
        /// <summary>
        /// Clean group removes empty groups from the tree created.
        /// </summary>
        private bool Clean(LormeNix.Integration.FramingModel.Group group)
        {
            // Walks backwards so RemoveAt does not shift the indices still to be visited. Each
            // subgroup is cleaned before its own emptiness is judged, so a chain of empty nested
            // groups collapses in a single pass.
            for (int i = group.SubgroupList.Count - 1; i >= 0; i--)
            {
                if (!Clean(group.SubgroupList[i] as LormeNix.Integration.FramingModel.Group))
                {
                    group.SubgroupList.RemoveAt(i);
                }
            }
            for (int i = group.ItemList.Count - 1; i >= 0; i--)
            {
                if (!Clean(group.ItemList[i] as LormeNix.Integration.FramingModel.ModelEntityItem))
                {
                    group.ItemList.RemoveAt(i);
                }
            }
            // A group is kept only when something survived inside it. A group whose subgroups and
            // items were all pruned reports false, and its parent removes it in turn.
            return group.ItemList.Count > 0 || group.SubgroupList.Count > 0;
        }

        /// <summary>
        /// Clean item removes empty items from the tree created.
        /// </summary>
        private bool Clean(LormeNix.Integration.FramingModel.ModelEntityItem item)
        {
            // Sub-items are pruned first, back to front, so the count checks below see the cleaned
            // lists.
            for (int i = item.SubitemList.Count - 1; i >= 0; i--)
            {
                if (!Clean(item.SubitemList[i] as LormeNix.Integration.FramingModel.ModelEntityItem))
                {
                    item.SubitemList.RemoveAt(i);
                }
            }
            // A SolidWall is always kept, even with no sub-items or member pieces, so the wall
            // stays in the tree after cleaning.
            if (item is LormeNix.Integration.FramingModel.SolidWall)
            {
                return true;
            }
            // Any other item survives only if it still has sub-items or member pieces after
            // pruning.
            return item.SubitemList.Count > 0 || item.MemberPieceList.Count > 0;
        }

        /// <summary>
        /// Fills an item's sub-item list from the container's direct children. Groups are
        /// disallowed, so nested parents also come back as items. Ignored entities and anything
        /// that does not resolve to a ModelEntityItem, such as a null result, are skipped.
        /// </summary>
        private void CreateItemChildren(IEntityParent container, IList<LormeNix.FabricatedItems.IEntityItem> subItemList, FramingModelCreationInfo createInfo)
        {
            foreach (IEntity entity in container.Entities)
            {
                if (!IgnoreEntity(entity))
                {
                    object childItem = GetEntityModelObject(entity, false, createInfo);
                    if (childItem is LormeNix.Integration.FramingModel.ModelEntityItem)
                    {
                        var casted = childItem as LormeNix.Integration.FramingModel.ModelEntityItem;
                        subItemList.Add(casted);
                        // Indexer assignment means a repeated ID overwrites the earlier entry
                        // rather than throwing.
                        exportedEntities[casted.ID] = casted;
                        // Attached objects are registered under their own IDs too, so they can be
                        // looked up in exportedEntities like any other exported item.
                        foreach (LormeNix.Integration.FramingModel.IAttachable item in casted.AttachedObjects)
                        {
                            var itemEntity = (LormeNix.Integration.FramingModel.ModelEntityItem)item;
                            exportedEntities[itemEntity.ID] = itemEntity;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filters out roof joists and add-in roof solids whose fabricated type is Collateral. Any
        /// other entity, or one that does not expose IManagementFieldFramed, is included.
        /// </summary>
        private bool ShouldEntityBeIncludedInFramingModel(IEntity entity)
        {
            if (entity is IRoofJoist)
            {
                var fld = entity as IManagementFieldFramed;
                if (fld != null && fld.FabricatedType == FabricatedType.Collateral)
                    return false;
            }
            else if (entity is IAddinRoofSolid)
            {
                var sld = entity as IManagementFieldFramed;
                if (sld != null && sld.FabricatedType == FabricatedType.Collateral)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Maps one entity to a model object. The type tests run in a fixed order and the first
        /// match wins. A branch that returns null drops the entity. A branch that does not match,
        /// such as an excluded truss profile or a material entity whose creation returned null,
        /// falls through to the parent and plain-item handling at the end.
        /// </summary>
        private object GetEntityModelObject(IEntity entity, bool allowGroups, FramingModelCreationInfo createInfo)
        {
            if (entity is IAddinFloorContainer)
            {
                // Floor containers and floor panels become containers only when groups are allowed
                // and their section flag is set. Otherwise they are dropped rather than falling
                // through.
                if (allowGroups && createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.FloorContainers))
                {
                    var floor = entity as IAddinFloorContainer;
                    return CreateFloorContainer(floor, createInfo);
                }
                return null;
            }
            else if (entity is IFloorPanel)
            {
                if (allowGroups && createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.FloorPanels))
                {
                    var floor = entity as IFloorPanel;
                    return CreateFloorPanelContainer(floor, createInfo);
                }
                return null;
            }
            else if (entity is ISharedWall)
            {
                var wall = entity as ISharedWall;
                // Shared walls are created regardless of the section flags.
                return CreateWall(wall, createInfo);
            }
            else if (entity is IPlane)
            {
                var plane = entity as IPlane;
                if (createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.Planes))
                {
                    return CreatePlane(plane, createInfo);
                }
                return null;
            }
            else if (entity is ITrussProfile && ShouldEntityBeIncludedInFramingModel(entity))
            {

                // && binds tighter than ||, so a floor truss is dropped when floor trusses are
                // off, and a roof truss is dropped when roof trusses are off. Other truss profiles
                // always go on to CreateTruss.
                if (entity is IBasicFloorTruss && !createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.ModelFloorTrusses)
                    || entity is IRoofTrussBase && !createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.ModelRoofTrusses))
                {
                    return null;
                }
                return CreateTruss((ITrussProfile)entity, createInfo);
            }
            else if (entity is IConnectorGeom)
            {
                var connector = entity as IConnectorGeom;
                if (createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.Connectors))
                {
                    return CreateConnector(connector, false, createInfo);
                }
                return null;
            }
            else if (entity is IMaterialEntity && !(entity is ISheetZone))
            {
                // The Beams flag covers both the beam itself and members whose direct parent is a
                // beam.
                if ((entity is IBeam || entity.Parent is IBeam) && !createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.Beams))
                {
                    return null;
                }
                if (entity is IPost && !createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.Posts)
                    || entity is IAddinFloorJoist && !createInfo.CreationArgs.SectionsToCreate.HasFlag(FramingModelSections.FloorJoists))
                {
                    return null;
                }

                // Loose corner bracing and strapping members are not represented like other elements
                if (createInfo.IsProduction)
                {
                    var looseMember = entity as IWoodWallMember;
                    if (looseMember != null && looseMember.IsLooseMember)
                    {
                        // Only in production mode are loose members of type CornerBracing or
                        // Strapping dropped. Other loose members continue to normal material
                        // creation.
                        if (new List<MemberType>() { MemberType.CornerBracing, MemberType.Strapping }.Contains(looseMember.Type))
                        {
                            return null;
                        }
                    }
                }

                var member = entity as IMaterialEntity;
                var material = CreateMaterialEntity(member, createInfo);
                var beam = entity.Parent as IBeam;
                // A beam's attachables are attached only when the beam is not itself a material
                // entity, and only to the first material child in the beam's entity list. This
                // keeps the attachables from being repeated on every member of the beam.
                if (material != null && entity.Parent is IBeam && !(entity.Parent is IMaterialEntity) && beam.Entities.FirstOrDefault(e => e is IMaterialEntity) == entity)
                {
                    AddAttachables((LormeNix.Integration.FramingModel.ModelEntityItem)material, beam.ID, attachableMap, createInfo, material.ID);
                }
                // A null material does not return here, so the entity falls through to the parent
                // or plain-item handling below.
                if (material != null)
                {
                    return material;
                }
            }
            if (entity is IEntityParent)
            {
                if (allowGroups)
                {
                    var group = new LormeNix.Integration.FramingModel.Group();
                    group.Id = entity.ID;
                    group.Name = entity.EntityName;
                    // With groups allowed, an entity parent becomes a named group whose children
                    // are built as groups or items by CreateGroupChildren.
                    CreateGroupChildren(entity as IEntityParent, group.SubgroupList, createInfo);
                    return group;
                }
                else
                {
                    var item = new LormeNix.Integration.FramingModel.ModelEntityItem();
                    // IShearPanelWoodComponent is tested before IWoodWallComponent, so an entity
                    // matching both takes the shear path. In both cases the fabricated type comes
                    // from the parent wall rather than from the component.
                    if (entity is IShearPanelWoodComponent)
                    {
                        item = CreateShearComponent((IShearPanelWoodComponent)entity, createInfo) as LormeNix.Integration.FramingModel.ModelEntityItem;
                        FabricatedType parentFabType = MapWallFabricationType(((IShearPanelWoodComponent)entity).ParentWall);
                        item.FabricatedType = MapFabricatedType(parentFabType);
                    }
                    else if (entity is IWoodWallComponent)
                    {
                        item = CreateWoodWallComponent((IWoodWallComponent)entity, createInfo) as LormeNix.Integration.FramingModel.ModelEntityItem;
                        FabricatedType parentFabType = MapWallFabricationType(((IWoodWallComponent)entity).ParentWall);
                        item.FabricatedType = MapFabricatedType(parentFabType);
                    }
                    else if (entity is IBaseWallComponent)
                    {
                        item = CreateBaseWallComponent((IBaseWallComponent)entity, createInfo) as LormeNix.Integration.FramingModel.ModelEntityItem;
                        if (item == null)
                        {
                            // A base wall component that failed to build drops the whole entity,
                            // children included.
                            return null;
                        }
                    }

                    // ID and name are set after the component builders run, so they always reflect
                    // the source entity. A parent matching none of the component types stays a
                    // plain ModelEntityItem.
                    item.ID = entity.ID;
                    item.Name = entity.EntityName;
                    AddAttachables(item, attachableMap, createInfo);
                    // Children are built only after attachables are added, and through
                    // CreateItemChildren, so the subtree contains items only.
                    CreateItemChildren(entity as IEntityParent, item.SubitemList, createInfo);
                    return item;
                }
            }

            // Not a group or item.
            var thing = new LormeNix.Integration.FramingModel.ModelEntityItem();
            // Leaf entities that are neither groups nor mapped items become plain items. Only wood
            // wall members under a header get a fabricated type here.
            thing.ID = entity.ID;
            thing.Name = entity.EntityName;
            IHeader header = entity.Parent as IHeader;
            if (header != null && entity is IWoodWallMember)
            {
                FabricatedType parentFabType = MapWallFabricationType(header.ParentWall);
                // If header is children of opening, let's take the fab type of the opening instead of parent wall.
                if (parentFabType == FabricatedType.Undefined && header.Parent is OpeningAssembly openingAssembly)
                {
                    // The opening's fabrication type is used only when the header's wall maps to
                    // Undefined and the header sits directly inside an OpeningAssembly. In every
                    // other case the wall's type is kept, even when it is Undefined.
                    thing.FabricatedType = MapFabricatedType(openingAssembly.Properties.FabricationType);
                }
                else
                {
                    thing.FabricatedType = MapFabricatedType(parentFabType);
                }
            }
            AddAttachables(thing, attachableMap, createInfo);
            return thing;
        }

        /// <summary>
        /// Builds a plain wood wall component. Failures inside initialization are recorded as
        /// broken rules, and the partly filled component is still returned.
        /// </summary>
        private LormeNix.Integration.FramingModel.IWoodWallComponent CreateWoodWallComponent(IWoodWallComponent entity, FramingModelCreationInfo createInfo)
        {
            var component = new LormeNix.Integration.FramingModel.Implementation.WoodWallComponent();
            InitializeWoodWallComponent(component, entity, createInfo);
            return component;
        }

        /// <summary>
        /// Adds shear panel settings on top of the shared wood wall initialization.
        /// </summary>
        private LormeNix.Integration.FramingModel.IShearPanelWoodComponent CreateShearComponent(IShearPanelWoodComponent entity, FramingModelCreationInfo createInfo)
        {
            var component = new LormeNix.Integration.FramingModel.Implementation.ShearPanelWoodComponent();
            InitializeWoodWallComponent(component, entity, createInfo);

            try
            {
                var props = ((IShearPanelComponent)entity).Properties;
                // Each enum is converted by name through ToString and Enum.Parse. A source value
                // with no identically named target member throws, which the catch records.
                // Properties set before the failure remain, and the component is still returned.
                component.ShearComponentType = (LormeNix.Integration.FramingModel.ShearPanelType)Enum.Parse(typeof(LormeNix.Integration.FramingModel.ShearPanelType), props.HFPanelTypeSelection.ToString());
                component.Model = props.PanelSelection.SelectedMaterialName;
                component.PlacementType = (LormeNix.Integration.FramingModel.PlacementType)Enum.Parse(typeof(LormeNix.Integration.FramingModel.PlacementType), props.Placement.ToString());
                component.FabricationType = (LormeNix.Integration.FramingModel.PanelMaterialFabricationType)Enum.Parse(typeof(LormeNix.Integration.FramingModel.PanelMaterialFabricationType), props.PanelMaterialFabricationType.ToString());
                component.StrappingAttachment = (LormeNix.Integration.FramingModel.StrappingAttachment)Enum.Parse(typeof(LormeNix.Integration.FramingModel.StrappingAttachment), props.StrappingAttachment.ToString());
                component.StrappingMaterial = props.StrappingMaterial.SelectedMaterialName;
            }
            catch (Exception ex)
            {
                createInfo.BrokenRules.Add(new Foundation.Validation.BrokenRule("Failed to properly create Shear Panel Component: " + entity.EntityName, new[] { ex.Message }));
            }

            return component;
        }

        /// <summary>
        /// Shared by the wood wall and shear panel builders. Any exception stops the remaining
        /// assignments and is recorded in BrokenRules, keyed by entity name.
        /// </summary>
        private void InitializeWoodWallComponent(LormeNix.Integration.FramingModel.Implementation.WoodWallComponent component, IWoodWallComponent entity, FramingModelCreationInfo createInfo)
        {
            try
            {
                component.ComponentType = ComponentTypeHelper.MapComponentType(entity);
                foreach (var item in WoodWallComponentHelper.CreateHoles(entity))
                {
                    component.Holes.Add(item);
                }
                var size = WoodWallComponentHelper.GetComponentSize(entity);
                component.OverallHeight = (float)size.Height;
                component.OverallWidth = (float)size.Width;

                WoodWallComponentHelper.TemplateDetails templateDetails = WoodWallComponentHelper.GetTemplateDetails(entity);
                component.TemplateLibraryItemName = templateDetails.TemplateName;
                component.TemplateLibraryName = templateDetails.GroupName;
                component.SavedAsOpening = WoodWallComponentHelper.SavedAsOpening(entity);

                // Edge holdbacks are read only when the entity is also a sheet zone. They are
                // converted from internal distance to suite units.
                if (entity is ISheetZone sheetZone)
                {
                    component.LeftEdgeHoldBack = UnitsFactory.DefaultInstance.DistanceToSuite(sheetZone.AutoSheetZoneProps.LeftEdgePanelHoldback);
                    component.RightEdgeHoldBack = UnitsFactory.DefaultInstance.DistanceToSuite(sheetZone.AutoSheetZoneProps.RightEdgePanelHoldback);
                    component.BottomEdgeHoldBack = UnitsFactory.DefaultInstance.DistanceToSuite(sheetZone.AutoSheetZoneProps.BottomEdgePanelHoldback);
                    component.TopEdgeHoldBack = UnitsFactory.DefaultInstance.DistanceToSuite(sheetZone.AutoSheetZoneProps.TopEdgePanelHoldback);
                }
            }
            catch (Exception ex)
            {
                createInfo.BrokenRules.Add(new Foundation.Validation.BrokenRule("Failed to create Wood Wall Component: " + entity.EntityName, new[] { ex.Message }));
            }
        }

        /// <summary>
        /// Mirrors InitializeWoodWallComponent but uses the base-wall component type mapping and
        /// has no sheet-zone step. Unlike the wood wall builders, it returns null on failure, which
        /// makes the caller drop the entity.
        /// </summary>
        private LormeNix.Integration.FramingModel.IWoodWallComponent CreateBaseWallComponent(IBaseWallComponent baseWallComponent, FramingModelCreationInfo createInfo)
        {
            try
            {
                var component = new LormeNix.Integration.FramingModel.Implementation.WoodWallComponent();
                component.ComponentType = EntityBaseWall.ComponentTypeHelper.MapComponentType(baseWallComponent);
                foreach (var item in WoodWallComponentHelper.CreateHoles(baseWallComponent))
                {
                    component.Holes.Add(item);
                }
                var size = WoodWallComponentHelper.GetComponentSize(baseWallComponent);
                component.OverallHeight = (float)size.Height;
                component.OverallWidth = (float)size.Width;
                WoodWallComponentHelper.TemplateDetails templateDetails = WoodWallComponentHelper.GetTemplateDetails(baseWallComponent);
                component.TemplateLibraryItemName = templateDetails.TemplateName;
                component.TemplateLibraryName = templateDetails.GroupName;
                component.SavedAsOpening = WoodWallComponentHelper.SavedAsOpening(baseWallComponent);
                return component;
            }
            catch (Exception ex)
            {
                createInfo.BrokenRules.Add(new Foundation.Validation.BrokenRule("Failed to create Base Wall Component: " + baseWallComponent.EntityName, new[] { ex.Message }));
            }
            return null;
        }

        /// <summary>
        /// Any exception, including one raised while building the child groups, discards the whole
        /// container. It returns null after recording a broken rule.
        /// </summary>
        private LormeNix.Integration.FramingModel.IFloorContainer CreateFloorContainer(IAddinFloorContainer floorContainer, FramingModelCreationInfo createInfo)
        {
            try
            {
                var floor = new LormeNix.Integration.FramingModel.FloorContainer();
                floor.Id = floorContainer.ID;
                floor.Name = floorContainer.EntityName;
                floor.Area = UnitConverter.ConvertArea(floorContainer.GetArea());
                floor.FloorMemberDepth = UnitsFactory.DefaultInstance.DistanceToSuite(floorContainer.Depth);
                // Only the Truss container type maps to "Truss". Every other type is reported as
                // "Joist".
                floor.FloorType = floorContainer.Properties.Type == FloorContainerType.Truss ? "Truss" : "Joist";
                CreateGroupChildren(floorContainer, floor.SubgroupList, createInfo);
                return floor;
            }
            catch (Exception ex)
            {
                createInfo.BrokenRules.Add(new Foundation.Validation.BrokenRule("Failed to create Floor Container: " + floorContainer.EntityName, new[] { ex.Message }));
            }
            return null;
        }

        /// <summary>
        /// Collects panel metadata, related entity IDs and the child groups, then runs the geometry
        /// helpers. An exception at any step discards the whole container and returns null.
        /// </summary>
        private LormeNix.Integration.FramingModel.IFloorPanelContainer CreateFloorPanelContainer(IFloorPanel floorPanel, FramingModelCreationInfo createInfo)
        {
            try
            {
                var floorPanelContainer = new LormeNix.Integration.FramingModel.FloorPanelContainer();
                floorPanelContainer.Id = floorPanel.ID;
                floorPanelContainer.Name = floorPanel.EntityName;
                // Panel weight is stored as a force. It is converted to mass first and only then
                // to the suite's mass unit.
                float mass = Units.ConvertForceToMass(floorPanel.PanelWeight);
                floorPanelContainer.FloorPanelWeight = UnitsFactory.DefaultInstance.MassToSuite(mass);

                AddAnnotations(floorPanelContainer, floorPanel);

                // Floor container and level details are filled only when found, so they stay at
                // their defaults otherwise.
                var floor = floorPanel.FindParent<IAddinFloorContainer>();
                if (floor != null)
                {
                    floorPanelContainer.FloorContainerID = floor.ID;
                    floorPanelContainer.FloorContainerName = floor.Label.Text;
                }

                if (floorPanel.ContainingLevel != null)
                {
                    floorPanelContainer.LevelID = floorPanel.ContainingLevel.ID;
                    floorPanelContainer.LevelName = floorPanel.ContainingLevel.Name;
                }

                // Accessory containers contribute their own ID plus one level of their children's
                // IDs. Deeper descendants are not added.
                foreach (var item in floorPanel.AssociatedEntities)
                {
                    floorPanelContainer.AssociatedEntityIDs.Add(item.ID);
                    if (item is IAddinCommonAccessoryContainer accessoryContainer)
                    {
                        foreach (var child in accessoryContainer.Entities)
                        {
                            floorPanelContainer.AssociatedEntityIDs.Add(child.ID);
                        }
                    }
                }

                IEntityContainer entityContainer = floorPanel.DeckingRegion;
                if (entityContainer != null)
                {
                    foreach (var item in entityContainer.Entities)
                    {
                        // Only decking sheets in the decking region are listed. Other entities in
                        // the region are ignored.
                        if (item is IDeckingSheet)
                        {
                            floorPanelContainer.DeckingSheetEntityIDs.Add(item.ID);
                        }
                    }
                }

                // The child groups are built before the nailing, lifting, hole, contact and
                // adjacency data are added.
                CreateGroupChildren(floorPanel as IEntityParent, floorPanelContainer.SubgroupList, createInfo);
                CreateNailingLineInformation(floorPanel, floorPanelContainer);
                CreateFloorPanelLiftingPoints(floorPanel, floorPanelContainer);
                CreateVerticalMemberHoles(floorPanel, floorPanelContainer);
                CreateContactingMembers(floorPanel, floorPanelContainer);
                GetAdjacentFloorPanels(floorPanel, floorPanelContainer, createInfo.Job);
                return floorPanelContainer;
            }
            catch (Exception ex)
            {
                createInfo.BrokenRules.Add(new Foundation.Validation.BrokenRule("Failed to create Floor Panel Container: " + floorPanel.EntityName, new[] { ex.Message }));
            }
            return null;
        }
        /// <summary>
        /// Finds cassettes on the same level near the panel and records each shared boundary
        /// segment as a contacting member. Outside the CAD Bridge configuration, the list stays
        /// empty but is still assigned, so AdjacentFloorPanels is never left null by this method.
        /// </summary>
        private void GetAdjacentFloorPanels(IFloorPanel floorPanel, LormeNix.Integration.FramingModel.FloorPanelContainer floorPanelContainerData, IJob job)
        {
            var adjacentFloorPanels = new List<LormeNix.Integration.FramingModel.IContactingMember>();

            //It should return adjacent floor panels creating in CAD Bridge only
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CadBridgeForm))
            {
                //Needed to avoid calculating Cassettes outside of a floor panel
                var jobOpenings = job.Entities.Filter<IOpening>(true).Where(e => e.ElementID != 509).ToList();

                //All cssettes created in the level of this floor panel

                foreach (var cassettesInTheLevel in job.Entities.Filter<ICassette>(true).Where(e => e.ContainingLevel == floorPanel.ContainingLevel).ToList())
                {
                    // The search radius is 10 feet, converted to internal units. The panel outline
                    // is expanded by that amount to pre-screen cassettes before the per-side
                    // overlap search.
                    var maxGap = UnitsFactory.DefaultInstance.DistanceToInternal(10, Units.LengthUnits.Feet);

                    PolygonN extendedFloorPanel = new PolygonN();
                    floorPanel.Polygon.Expand(maxGap, out extendedFloorPanel);
                    if (extendedFloorPanel.IsAnyPointInsideOrTouching(cassettesInTheLevel.Polygon))
                    {
                        foreach (LineSeg intersetingLine in GetIntersetingLines(floorPanel, cassettesInTheLevel, maxGap, jobOpenings))
                        {

                            var point1 = intersetingLine.StartPoint;
                            var point2 = intersetingLine.EndPoint;
                            var fp = floorPanel as IStructural;
                            float startX = UnitsFactory.DefaultInstance.DistanceToSuite(point1.X);
                            float startY = UnitsFactory.DefaultInstance.DistanceToSuite(point1.Y);
                            // Each segment is given the panel's top height at its start and its
                            // bottom height at its end, so the pair spans the panel's depth along
                            // the segment. All coordinates are in suite units.
                            float startHeight = UnitsFactory.DefaultInstance.DistanceToSuite(fp.TopHeight);
                            float endX = UnitsFactory.DefaultInstance.DistanceToSuite(point2.X);
                            float endY = UnitsFactory.DefaultInstance.DistanceToSuite(point2.Y);
                            float endHeight = UnitsFactory.DefaultInstance.DistanceToSuite(fp.BottomHeight);
                            var startPoint3D = new LormeNix.Geometry.Point3D(startX, startY, startHeight);
                            var endPoint3D = new LormeNix.Geometry.Point3D(endX, endY, endHeight);

                            var contactingMember = new LormeNix.Integration.FramingModel.Implementation.ContactingMember(cassettesInTheLevel.EntityName, LormeNix.Integration.FramingModel.Enums.StructuralType.Cassette, startPoint3D, endPoint3D, LormeNix.Integration.FramingModel.Enums.RelativeLocation.Above);
                            adjacentFloorPanels.Add(contactingMember);
                        }
                    }
                }
            }
            floorPanelContainerData.AdjacentFloorPanels = adjacentFloorPanels;
        }

        /// <summary>
        /// Returns distinct boundary overlap segments between the panel, with overlapping openings
        /// removed, and one cassette. Only cassette sides parallel to some panel side are tested.
        /// </summary>
        private List<LineSeg> GetIntersetingLines(IFloorPanel floorPanel, ICassette cassetteInTheLevel, float maxGap, List<IOpening> floorOpenings)
        {
            List<LineSeg> intersectingLines = new List<LineSeg>();
            // The tolerance is added so that gaps of exactly maxGap still count after rounding.
            var extendedMaxGap = maxGap + Units.ToleranceDistance;
            PolygonN polygonN = RemoveOpeningFromFloorPanel(floorPanel, floorOpenings);
            foreach (var floorPanelSide in polygonN.Sides)
            {
                foreach (var cassettesSide in cassetteInTheLevel.Polygon.Sides)
                {
                    if (floorPanelSide.IsParallel(cassettesSide))
                    {
                        // The overlap is taken against the whole panel polygon rather than the
                        // single parallel side. The same segments can therefore come back for
                        // several panel sides, and the Contains check keeps only one copy of each.
                        foreach (var intersectingLine in polygonN.GetBoundaryOverlapSegments(cassettesSide, extendedMaxGap))
                        {
                            if (!intersectingLines.Contains(intersectingLine))
                            {
                                intersectingLines.Add(intersectingLine);
                            }
                        }
                    }
                }
            }
            return intersectingLines;
        }

        /// <summary>
        /// Subtracts each overlapping opening's plan outline from the panel polygon. Overlap is
        /// always tested against the unmodified panel copy.
        /// </summary>
        private PolygonN RemoveOpeningFromFloorPanel(IFloorPanel floorPanel, List<IOpening> floorOpenings)
        {
            var floorpanelPolygon = new PolygonN(floorPanel.Polygon);
            var polygons = new ArrayList();
            foreach (var opening in floorOpenings)
            {
                if (floorpanelPolygon.Overlaps(opening.PlanPolygon))
                {
                    if (polygons.Count > 0)
                    {
                        // The subtraction yields a list of pieces. Only the first piece of the
                        // previous result is carried into the next subtraction, and only the first
                        // piece of the final result is returned.
                        polygons = (polygons[0] as PolygonN) - opening.PlanPolygon;
                    }
                    else
                    {
                        polygons = floorpanelPolygon - opening.PlanPolygon;
                    }
                }
            }
            if (polygons.Count > 0)
            {
                return polygons[0] as PolygonN;
            }
            else
            {
                // When no opening overlapped, the panel's own polygon is returned rather than the
                // copy.
                return floorPanel.Polygon;
            }
        }
    }
}
