/*
 * Runs after a sort and stamps each ProductionEntity in every production group with combination
 * parent ids for master-variant, non-structural loose rafter and hip, valley or gable set
 * combining. The settings come from the combining group named in
 * _sendToSortCommandConfigSettings.SelectedCombiningGroupName. Each entity is tied to its sorted
 * item by matching EntityId against Item.Id in the shared _sortedItems list. Parents are chosen by
 * helper searches that walk the group in ascending SortOrder. A parent id equal to the entity's
 * own EntityDbId means the entity is not combined with anything. ItemDetails is a small read-only
 * holder that pairs an item's ids and DataContextPart with its structure's identifying values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.SapphireConnector;
using LormeNix.Common.UI.Services;
using LormeNix.Management.ProductionSortAdapter.SendToSortConfiguration;
using LormeNix.Integration.Production;
using LormeNix.EntityTypes;

namespace LormeNix.Management.ProductionSortAdapter
{
    public partial class ProductionSortAdapter : DialogService, IProductionSortAdapter
    {
        /// <summary>
        /// Pairs an item's Guid and database id with its DataContextPart and a group reference,
        /// plus the structure's Id, Reference and Name; those structure values are read once in the
        /// constructor, so later changes to the Structure object do not show here, and a null
        /// structure throws there.
        /// </summary>
        private class ItemDetails
        {
            private readonly Guid _itemId;
            private readonly Int64 _itemDbId;
            private readonly DataContextPart _dcPart;
            private readonly Guid _structureId;
            private readonly String _structureReference;
            private readonly String _structureName;
            private readonly String _groupReference;

            public ItemDetails(
                Guid itemId,
                Int64 itemDbId,
                DataContextPart dcPart,
                Structure structure,
                String groupReference)
            {
                _itemId = itemId;
                _itemDbId = itemDbId;
                _dcPart = dcPart;
                _structureId = structure.Id;
                _structureReference = structure.Reference;
                _structureName = structure.Name;
                _groupReference = groupReference;
            }

            public Guid ItemId
            {
                get { return _itemId; }
            }

            public Int64 ItemDbId
            {
                get { return _itemDbId; }
            }

            public DataContextPart DcPart
            {
                get { return _dcPart; }
            }

            public Guid StructureId
            {
                get { return _structureId; }
            }

            public String StructureReference
            {
                get { return _structureReference; }
            }

            public String StructureName
            {
                get { return _structureName; }
            }

            public String GroupReference
            {
                get { return _groupReference; }
            }
        }

        #region Post-Sort Processing

        /// <summary>
        /// Sets three parent ids and the set-combination fields on each ProductionEntity of each
        /// group; a null group list does nothing.
        /// </summary>
        private void ApplyCombiningGroupSettingsToSortedEntities(IEnumerable<IProductionEntityGroup> productionEntityGroups)
        {
            if (productionEntityGroups == null)
                return;

            // note: we expect the passed ProductionEntityGroup to contain the original sorted item Id's in the Entity's EntityId property
            //       (these Id's off course match the ID's of the (now re-sorted) ComponentItem entities in _sortedItems.

            CombiningGroupSettings combiningGroupSettings = FindCombiningGroupDetailsFromSortProvider(_sendToSortCommandConfigSettings.SelectedCombiningGroupName);

            // Combining settings are resolved once before any group is walked, and a null result
            // sends every entity down the no-combining path.
            foreach (IProductionEntityGroup group in productionEntityGroups)
            {
                // Cache for the group's first non-structural loose rafter, reset for each group;
                // the flag separates "not searched yet" from "searched and found none", so the
                // search runs at most once per group.
                IProductionEntity firstNonStructuralLooseRafterFound = null;
                bool firstNonStructuralLooseRafterAlreadyDetermined = false;

                foreach (IProductionEntity entity in group.Entities)
                {
                    // Entities that are not a ProductionEntity are skipped and keep whatever
                    // combination values they already had.
                    ProductionEntity realEntity = entity as ProductionEntity; // normally should be a ProductionEntity
                    if (realEntity == null)
                        continue;

                    // With no settings, all three parent ids point to the entity itself and the
                    // set fields get their "None" values.
                    if (combiningGroupSettings == null)
                    {
                        // No or unknown combining group selected - ensure no sort combining for all entities
                        realEntity.MVCombinationParentId = realEntity.EntityDbId;
                        realEntity.DORafterCombinationParentId = realEntity.EntityDbId;
                        ConfigureNoSetCombiningForSortedProductionEntity(realEntity);
                        continue;
                    }

                    // Linear scan of _sortedItems for each entity; an entity missing from the sort
                    // result is left uncombined.
                    Item sortedItem = _sortedItems.FirstOrDefault(c => c.Id == realEntity.EntityId);
                    if (sortedItem == null)
                    {
                        // should not happen - entity is not in the sort result; ensure no sort combining for this entity
                        realEntity.MVCombinationParentId = realEntity.EntityDbId;
                        realEntity.DORafterCombinationParentId = realEntity.EntityDbId;
                        ConfigureNoSetCombiningForSortedProductionEntity(realEntity);
                        continue;
                    }

                    // common combining options
                    ComponentItem componentItem = sortedItem as ComponentItem;

                    // master variant combining options
                    if (combiningGroupSettings.CombineMasterVariants)
                    {
                        // The master truss must be in the same group, since the lookup only
                        // searches group.Entities for an EntityId equal to MVMasterTrussId; a
                        // non-component item, an entity with no MVMasterTrussId, or a master
                        // outside the group points to itself.
                        IProductionEntity parentEntity = null;
                        if (componentItem != null)
                        {
                            // check for MV component; if yes find the associated master truss, if present
                            if (componentItem.Component.MVMasterTrussId.HasValue)
                            {
                                // find the master truss production entity in the group
                                parentEntity = group.Entities.FirstOrDefault(pe => pe.EntityId == componentItem.Component.MVMasterTrussId.Value); // will initially be null if master truss not found
                            }
                        }

                        // Example: a variant with EntityDbId 42 whose master truss entity in this
                        // group has EntityDbId 17 gets MVCombinationParentId 17.
                        realEntity.MVCombinationParentId = (parentEntity == null ? realEntity.EntityDbId : parentEntity.EntityDbId);
                    }
                    else
                        realEntity.MVCombinationParentId = realEntity.EntityDbId;

                    // D&O Rafter combining options - do not set structural rafters into non structural rafters combining groups (since weird things can happen when working with permanent members)
                    if (combiningGroupSettings.CombineNonStructuralLooseRafters)
                    {
                        // Only entities that qualify as non-structural loose rafters join the
                        // rafter group; every other entity, including set members, points to
                        // itself.
                        if (IsComponentItemANonStructuralLooseRafter(componentItem))
                        {
                            if (firstNonStructuralLooseRafterAlreadyDetermined == false)
                            {
                                firstNonStructuralLooseRafterAlreadyDetermined = true;  // ensure we only try to find them for the first non-structural loose rafter found
                                firstNonStructuralLooseRafterFound = FindFirstNonStructuralLooseRafter(group);
                            }

                            // All qualifying rafters in a group share the one found first by
                            // SortOrder; for rafters with SortOrder 4, 2 and 9, all three take the
                            // EntityDbId of the one with SortOrder 2.
                            realEntity.DORafterCombinationParentId = (firstNonStructuralLooseRafterFound == null ? realEntity.EntityDbId : firstNonStructuralLooseRafterFound.EntityDbId);
                        }
                        else
                            realEntity.DORafterCombinationParentId = realEntity.EntityDbId;
                    }
                    else
                        realEntity.DORafterCombinationParentId = realEntity.EntityDbId;

                    // Set combining needs a component with a set relationship; anything else gets
                    // the no-set values.
                    if (componentItem == null || componentItem.Component.SetRelationship == null)
                    {
                        ConfigureNoSetCombiningForSortedProductionEntity(realEntity);
                        continue;
                    }

                    // Each set type passes its own option and entity-type list from the settings;
                    // the continue statements move to the next entity just as break would, since
                    // nothing follows the switch.
                    switch (componentItem.Component.SetRelationship.SetType)
                    {
                        case EntitySetType.None:
                            ConfigureNoSetCombiningForSortedProductionEntity(realEntity);
                            continue;

                        case EntitySetType.HipSet:
                            ApplySetCombiningOptionsToSortedProductionEntity(group, realEntity, componentItem, EntitySetType.HipSet, combiningGroupSettings.HipSetCombination, combiningGroupSettings.HipSetEntityTypes);
                            continue;

                        case EntitySetType.ValleySet:
                            ApplySetCombiningOptionsToSortedProductionEntity(group, realEntity, componentItem, EntitySetType.ValleySet, combiningGroupSettings.ValleySetCombination, combiningGroupSettings.ValleySetEntityTypes);
                            continue;

                        case EntitySetType.GableSet:
                            ApplySetCombiningOptionsToSortedProductionEntity(group, realEntity, componentItem, EntitySetType.GableSet, combiningGroupSettings.GableEndCombination, combiningGroupSettings.GableEndEntityTypes);
                            continue;

                        default:
                            // debugging only; should never be reached
                            ConfigureNoSetCombiningForSortedProductionEntity(realEntity);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the set-combination fields by option: None clears them, Truss combines within one
        /// numbered set, and Group merges all sets of this type into set number 1. Any other option
        /// value leaves the fields as they were.
        /// </summary>
        private void ApplySetCombiningOptionsToSortedProductionEntity(IProductionEntityGroup entityGroup, ProductionEntity realEntity, ComponentItem componentItem, EntitySetType setType, SetCombinationOption setCombinationOption, List<Guid> setCombinationEntityTypes)
        {
            if (setCombinationOption == SetCombinationOption.None)
            {
                // set has no combining group - ensure no sort combining for this entity
                ConfigureNoSetCombiningForSortedProductionEntity(realEntity);
                return;
            }

            // Under Truss and Group alike, an entity whose EntityTypeId is not in
            // setCombinationEntityTypes gets no set combining.
            if (setCombinationOption == SetCombinationOption.Truss)
            {
                // test if current entity falls inside the specified entity types
                if (setCombinationEntityTypes.FirstOrDefault(etId => etId == componentItem.Component.EntityTypeId) == Guid.Empty)
                {
                    // current entity is not part of the defined set of entity types of the set combination group
                    ConfigureNoSetCombiningForSortedProductionEntity(realEntity);
                    return;
                }

                // The set type is stored as its enum name, so EntitySetType.HipSet becomes
                // "HipSet".
                realEntity.SetCombinationSetType = Enum.GetName(typeof(EntitySetType), setType);
                realEntity.SetCombinationSetNumber = componentItem.Component.SetRelationship.SetNumber;

                // The parent is the first entity by SortOrder with the same set type, a listed
                // entity type and the same set number; this may be the entity itself, which is
                // then its own parent.
                IProductionEntity parentEntity = FindFirstSortedProductionEntityInSet(entityGroup, setType, true, componentItem.Component.SetRelationship.SetNumber, setCombinationEntityTypes);
                realEntity.SetCombinationParentId = (parentEntity == null ? realEntity.EntityDbId : parentEntity.EntityDbId);

                Item setDefiningTruss = null;
                // The defining truss name is fetched through ItemManagerBC only when an id is set;
                // if there is no id or no item comes back, the name is an empty string.
                if (componentItem.Component.SetRelationship.SetDefiningTrussId != Guid.Empty)
                    setDefiningTruss = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>().Get(componentItem.Component.SetRelationship.SetDefiningTrussId);
                realEntity.SetCombinationSetDefiningTruss = (setDefiningTruss == null ? String.Empty : setDefiningTruss.Name);

                return;
            }

            if (setCombinationOption == SetCombinationOption.Group)
            {
                // test if current entity falls inside the specified entity types
                if (setCombinationEntityTypes.FirstOrDefault(etId => etId == componentItem.Component.EntityTypeId) == Guid.Empty)
                {
                    // current entity is not part of the defined set of entity types of the set combination group
                    ConfigureNoSetCombiningForSortedProductionEntity(realEntity);
                    return;
                }

                realEntity.SetCombinationSetType = Enum.GetName(typeof(EntitySetType), setType);
                // Hip sets 1 and 2, for example, collapse into one combining set with one parent,
                // the first listed-type hip member by SortOrder; Truss would give each set its own
                // parent.
                realEntity.SetCombinationSetNumber = 1;

                IProductionEntity parentEntity = FindFirstSortedProductionEntityInSet(entityGroup, setType, false, 0, setCombinationEntityTypes);
                realEntity.SetCombinationParentId = (parentEntity == null ? realEntity.EntityDbId : parentEntity.EntityDbId);
                realEntity.SetCombinationSetDefiningTruss = String.Empty;

                return;
            }
        }

        /// <summary>
        /// Marks an entity as not set-combined: type name "None", set number 0, itself as parent
        /// and no defining truss name.
        /// </summary>
        private void ConfigureNoSetCombiningForSortedProductionEntity(ProductionEntity realEntity)
        {
            realEntity.SetCombinationSetType = Enum.GetName(typeof(EntitySetType), EntitySetType.None);
            realEntity.SetCombinationSetNumber = 0;
            realEntity.SetCombinationParentId = realEntity.EntityDbId;
            realEntity.SetCombinationSetDefiningTruss = String.Empty;
        }

        /// <summary>
        /// Walks the group in ascending SortOrder and returns the first entity whose sorted
        /// ComponentItem has a set relationship of setType and an entity type in
        /// setCombinationEntityTypes. With checkSetNumber, its SetNumber must also equal setNumber.
        /// Entities that are absent from _sortedItems or are not ComponentItems are skipped.
        /// Returns null for a null group or when nothing matches.
        /// </summary>
        private IProductionEntity FindFirstSortedProductionEntityInSet(IProductionEntityGroup entityGroup, EntitySetType setType, Boolean checkSetNumber, Int32 setNumber, List<Guid> setCombinationEntityTypes)
        {
            IProductionEntity parentEntity = null;
            if (entityGroup == null)
                return parentEntity;

            foreach (IProductionEntity entity in entityGroup.Entities.OrderBy(pe => pe.SortOrder))
            {
                Item sortedItem = _sortedItems.FirstOrDefault(ci => ci.Id == entity.EntityId);
                if (sortedItem == null)
                    continue;

                ComponentItem componentItem = sortedItem as ComponentItem;
                if (componentItem != null)
                {
                    if (componentItem.Component.SetRelationship != null && setCombinationEntityTypes.FirstOrDefault(etId => etId == componentItem.Component.EntityTypeId) != Guid.Empty && componentItem.Component.SetRelationship.SetType == setType)
                    {
                        if (!checkSetNumber || componentItem.Component.SetRelationship.SetNumber == setNumber)
                        {
                            parentEntity = entity;
                            break;
                        }
                    }
                }
            }

            return parentEntity;
        }

        /// <summary>
        /// Returns the lowest-SortOrder entity whose sorted item is a ComponentItem passing
        /// IsComponentItemANonStructuralLooseRafter, or null if there is none or the group is null.
        /// </summary>
        private IProductionEntity FindFirstNonStructuralLooseRafter(IProductionEntityGroup entityGroup)
        {
            IProductionEntity nonStructuralLooseRafter = null;
            if (entityGroup == null)
                return nonStructuralLooseRafter;

            foreach (IProductionEntity doRafterEntity in entityGroup.Entities.OrderBy(pe => pe.SortOrder))
            {
                Item sortedItem = _sortedItems.FirstOrDefault(c => c.Id == doRafterEntity.EntityId);
                if (sortedItem == null)
                    continue;

                ComponentItem componentItem = sortedItem as ComponentItem;
                if (componentItem != null)
                {
                    if (IsComponentItemANonStructuralLooseRafter(componentItem) == false)
                        continue;

                    nonStructuralLooseRafter = doRafterEntity;
                    break;
                }
            }

            return nonStructuralLooseRafter;
        }

        /// <summary>
        /// True only when DesignStatus is set and equals SimpleDesignStatus.Unused, the component
        /// has no set relationship or set type None, and EntityTypeResults exists with IsRafter
        /// set; a null item gives false.
        /// </summary>
        private bool IsComponentItemANonStructuralLooseRafter(ComponentItem componentItem)
        {
            if (componentItem != null)
            {
                if (componentItem.Component.DesignStatus.HasValue && componentItem.Component.DesignStatus.GetValueOrDefault() == Defaults.SimpleDesignStatus.Unused)
                {
                    if (componentItem.Component.SetRelationship == null || componentItem.Component.SetRelationship.SetType == EntityTypes.EntitySetType.None)
                    {
                        if (componentItem.Component.EntityTypeResults != null && componentItem.Component.EntityTypeResults.IsPropertySet(EntityTypeProperty.IsRafter))
                            return true;
                    }
                }
            }

            return false;
        }

        #endregion Post-Sort Processing
    }
}
