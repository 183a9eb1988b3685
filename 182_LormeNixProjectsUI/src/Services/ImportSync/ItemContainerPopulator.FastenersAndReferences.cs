/*
 * Helpers for the item populator that decide how framing-model fasteners, hangers and attachables
 * map onto project items, and that build the framing model references linking items back to model
 * entities. The fastener checks let callers route a fastener. IsPlyToPlyFastener may read a truss
 * file and keeps each truss it reads in _trussIdToReadTruss so later calls reuse it.
 * PutSupportedFastenerIntoParentItem adds a fastener piece to an already processed parent item and
 * marks the model item processed in the StructureModel. Reference creation records level names,
 * parent walls and attachable-to-parent ids in structureModel.AttachableObjects, and
 * AccumulateModelItemInToExistingItem updates or adds references with quantities from
 * CalculateFramingModelQuantity.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using System;
using System.Collections.Generic;
using System.Linq;
using FramingModel = LormeNix.Integration.FramingModel;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public sealed partial class ItemContainerPopulator : IItemContainerPopulator
    {
        //FB 8798 -- To properly do a delta across multiple trusses, we need
        //to do a truss read of any ply 2 trusses that have Strongbacks const
        //to them, if the strongback const pieces do not have a truss reference.
        //These were created pre-MP2.4 across multiple open and closes, so still
        //might be found today.
        private bool IsPlyToPlyFastener(FramingModel.IAttachable attachable, IEnumerable<FramingModel.IModelEntityItem> allModelItems, string modelPath)
        {
            // Stays false unless the attachable has fastener member pieces, its parent is a model
            // truss, and that truss can be resolved.
            var ret = false;

            // Materialized once because the final check scans it for every member fastening.
            var fastenerPieces =
                attachable.MemberPieces.OfType<FabricatedItems.Interfaces.IFastenerMemberPiece>()
                    .ToList();

            if (fastenerPieces.Any())
            {
                // The parent is looked up by AttachedParentId among all model items; a parent that
                // is not a truss leaves the result false.
                var modelTruss = allModelItems.FirstOrDefault(x => x.ID == attachable.AttachedParentId) as FramingModel.IModelTruss;
                if (modelTruss != null)
                {
                    // A truss already loaded on the model entity is used directly; otherwise it
                    // comes from the cache or from the truss file.
                    var truss = modelTruss.Truss;
                    if (truss == null)
                    {
                        //FB 19023 -- Optimize things to only allow one read of a truss per truss In a material plan
                        if (!_trussIdToReadTruss.TryGetValue(modelTruss.ID, out truss))
                        {
                            // Without a model path the file cannot be located, so truss stays null
                            // and the result is false.
                            if (modelPath != null)
                            {
                                var trussFileName = GetTrussFileName(modelPath, modelTruss);
                                BrokenRule brokenRule = null;
                                // A failed read gives a null truss, which is not cached, so a
                                // later call for the same truss tries the file again.
                                truss = _modelFileReader.ReadTruss(trussFileName, ref brokenRule);
                                if (truss != null)
                                {
                                    _trussIdToReadTruss.Add(modelTruss.ID, truss);
                                }
                            }
                        }
                    }
                    // True only for a truss with more than one ply where some ply-to-ply fastening
                    // has a FastenerID equal to one of this attachable's fastener piece IDs; a
                    // single-ply truss gives false even when IDs match.
                    ret = truss != null && truss.Plies > 1 && truss.Pieces.PlyToPlyFasteners.SelectMany(x => x.MemberFastenings).Any(x => fastenerPieces.Any(y => y.ID == x.FastenerID));
                }
            }
            return ret;
        }

        /// <summary>
        /// Finds the container item whose references point at parentId, then returns the item with
        /// the same Id from processedItems. A parent therefore counts only once it has been
        /// processed, and null comes back if either lookup fails.
        /// </summary>
        private Item GetValidAttachedParent(IEnumerable<Item> containerItems, IEnumerable<Item> processedItems, Guid parentId)
        {
            var containerItem = containerItems.FirstOrDefault(i => i.FramingModelReferences != null && i.FramingModelReferences.Any(fmr => fmr.ModelEntitiesId == parentId));

            if (containerItem != null)
            {
                return processedItems.FirstOrDefault(i => i.Id == containerItem.Id);
            }

            return null;
        }

        /// <summary>
        /// Returns false and changes nothing when the model item is not in
        /// FactoryFitSupportedFasteners, has no piece attaching a supported member, or has no
        /// processed parent.
        /// </summary>
        private bool PutSupportedFastenerIntoParentItem(FramingModel.IAttachable modelItem, IEnumerable<Item> containerItems, IEnumerable<Item> processedItems, StructureModel structureModel)
        {
            if (!structureModel.FactoryFitSupportedFasteners.Contains(modelItem))
            {
                return false;
            }

            var attachingFastenerPiece = modelItem.GetAllPieces().OfType<FabricatedItems.Interfaces.IFastenerMemberPiece>().FirstOrDefault(fp => fp.IsAttachingSupportedMember);
            if (attachingFastenerPiece == null)
            {
                return false;
            }

            //retrieving the parent
            var itemToAssociate = GetValidAttachedParent(containerItems, processedItems, modelItem.AttachedParentId);
            if (itemToAssociate == null)
            {
                return false;
            }

            // A piece is added only when the parent's first reference is the attached parent. If
            // the match came through a later reference, no piece is added, but the item is still
            // marked processed and true is returned.
            if (modelItem.AttachedParentId == itemToAssociate.FramingModelReferences[0].ModelEntitiesId)
            {
                // Each call creates a fresh piece id. ModelEntityPieceId ties the piece back to
                // the fastener model item.
                var pieceToAdd = new Piece(Guid.NewGuid())
                {
                    Name = attachingFastenerPiece.Material.Name,
                    ItemsId = itemToAssociate.Id,
                    Material = attachingFastenerPiece.Material,
                    MaterialCategoriesID = attachingFastenerPiece.Material.MaterialCategoriesId,
                    Description = attachingFastenerPiece.Material.Description,
                    PieceType = ItemAndPieceType.Fastener,
                    Quantity = attachingFastenerPiece.Quantity,
                    Usage = StockLengthUsageTypes.Regular.ToString(),
                    ModelEntityPieceId = modelItem.ID
                };

                // Fills in the piece's volume and weight before it is attached to the item.
                PieceManagerBC.CalculateVolumesAndWeight(pieceToAdd);

                itemToAssociate.Pieces.Add(pieceToAdd);
            }

            // Recorded whenever a valid parent was found, whether or not a piece was added.
            structureModel.ProcessedModelItemIds.Add(modelItem.ID);

            return true;
        }

        /// <summary>
        /// True when any member piece's material is a hanger that is custom or user defined, or is
        /// a holdown that is user defined. A holdown that is only custom does not count. The loop
        /// stops at the first match, and an attachable with no pieces gives false.
        /// </summary>
        private bool IsCustomOrUserDefinedHangerOrHolddown(FramingModel.IAttachable attachable)
        {
            var ret = false;
            foreach (FabricatedItems.IMemberPiece piece in attachable.MemberPieces)
            {
                IHanger hanger = piece.Material as IHanger;
                if (hanger != null)//if it is hanger check for custom or if user defined material
                {
                    if (hanger.IsCustom || hanger.IsUserdefined)
                    {
                        ret = true;
                        break;
                    }
                }
                else //not a hanger
                {
                    IHoldown holdown = piece.Material as IHoldown;
                    if (holdown != null && holdown.IsUserdefined)//is holdown then should be user defined
                    {
                        ret = true;
                        break;
                    }
                }
            }

            return ret;
        }

        private bool IsAssociatedConnectorFastener(FramingModel.IAttachable attachable, IList<Guid> associatedConnectorFastenerIds)
        {
            // Only the first fastener member piece is checked; a missing fastener piece or a null
            // id list gives false.
            var attach = attachable.MemberPieces.OfType<FabricatedItems.Interfaces.IFastenerMemberPiece>().FirstOrDefault();
            return attach != null && (associatedConnectorFastenerIds != null && associatedConnectorFastenerIds.Contains(attach.ID));
        }

        /// <summary>
        /// Fills the naming, category, set, structure and transaction fields of an ancillary item.
        /// Set fields are written only when the container is a Set; other containers leave them
        /// untouched.
        /// </summary>
        private void InitializeAncillaryItem(string itemName, Guid? applicationCategoryId, Structure structure, IItemContainer itemContainer, Item item, IPricingEngine pricingEngine)
        {
            item.Name = ShortDBName(itemName);
            item.ApplicationCategoryId = applicationCategoryId;
            var setContainer = itemContainer as Set;
            if (setContainer != null)
            {
                item.SetId = setContainer.Id;
                item.SetDbId = setContainer.DatabaseId;
            }
            item.StructureId = structure.Id;
            item.OrderTransactionId = structure.TransactionsId;
            // The structure must already have a database id, since reading Value on an empty
            // nullable throws InvalidOperationException.
            item.StructureDbId = structure.DatabaseId.Value;
            item.OrderTransactionDbId = structure.TransactionsDbId;

            // An item-owned pricing with a zero value is added only when a pricing engine is
            // supplied.
            if (pricingEngine != null)
            {
                item.GetPricings().Add(
                    pricingEngine.CreatePricing(item.Id, PricingOwnerType.Item, 0L));
            }

            // Runs after OrderTransactionId is assigned, because it receives that id.
            ItemManagerBC.AddUserDefinedValues(item.OrderTransactionId, item);
        }

        /// <summary>
        /// Returns the appended reference so the caller can set further fields on it.
        /// </summary>
        private FramingModelReference AddNewFramingModelReferenceToItem(FramingModel.IModelEntityItem modelItem, Item item, StructureModel structureModel, Guid? wallId, string levelName = null)
        {
            var framingModelReference = CreateNewFramingModelReference(item.Id, modelItem,
                structureModel, wallId, levelName);
            item.FramingModelReferences.Add(framingModelReference);
            return framingModelReference;
        }

        private FramingModelReference CreateNewFramingModelReference(Guid itemId, FabricatedItems.IEntityItem modelItem,
            StructureModel structureModel, Guid? wallId = null, string levelName = null)
        {
            var framingModelReference = new FramingModelReference(itemId, modelItem.ID);

            // Can be null when no level contains the model item; the wall branch below may then
            // fill it in.
            framingModelReference.ModelEntitiesLevelName = structureModel.GetNameOfLevelContainingModelItem(modelItem);
            // The cast gives null for non-attachables, which HandleAttachableItems ignores.
            HandleAttachableItems(framingModelReference, modelItem as FramingModel.IAttachable, structureModel);

            if (wallId.HasValue)
            {
                framingModelReference.ParentWallModelId = wallId.Value;
                //if we get a levelName and we don't already have a level for this item...use it
                if (framingModelReference.ModelEntitiesLevelName == null && !string.IsNullOrEmpty(levelName))
                {
                    framingModelReference.ModelEntitiesLevelName = levelName;
                }
            }

            return framingModelReference;
        }

        /// <summary>
        /// Returns false only for a model entity item that has attached objects and where every
        /// piece matches, by ID, a non-factory-fitted attached object. Other entity types, and
        /// items with no attached objects, are valid.
        /// </summary>
        private bool IsValidSubcomponent(FabricatedItems.IEntityItem wallSubEntity)
        {
            FramingModel.IModelEntityItem item = wallSubEntity as FramingModel.IModelEntityItem;
            if (item != null)
            {
                // If an attachable is no longer associated with a item then it's an orphan structure object
                if (item.AttachedObjects.Any() && !wallSubEntity.GetAllPieces().Any(pi => !item.AttachedObjects.Any(at => at.ID == pi.ID && !at.IsFactoryFitted)))
                {
                    return false;
                }
            }
            return true;
        }

        private void AccumulateModelItemInToExistingItem(IEnumerable<FramingModel.IModelEntityItem> modelItems, Item existingItem, IEnumerable<FramingModel.IModelEntityItem> allModelItems, StructureModel structureModel, bool? itemIsInCategories = null, Guid ? wallId = null)
        {
            foreach (var modelItem in modelItems)
            {
                var referenceExists = false;

                // A model item with no member pieces passes null here, and the quantity then falls
                // back as CalculateFramingModelQuantity describes.
                var firstMember = modelItem.MemberPieces.FirstOrDefault();
                var modelQuantityToAdd = CalculateFramingModelQuantity(firstMember, modelItem, existingItem, structureModel);
                var setMultipliedQuantity = UseModelQuantity(modelItem, allModelItems);

                foreach (var framingModelReference in existingItem.FramingModelReferences)
                {
                    // Only the first matching reference is updated, because the loop breaks after
                    // it.
                    if (ReferenceCorrespondToModelItem(framingModelReference, modelItem, existingItem, structureModel, itemIsInCategories))
                    {
                        framingModelReference.Quantity = modelQuantityToAdd;
                        SetItemQuantity(existingItem, setMultipliedQuantity);
                        // Re-registering is harmless, since HandleAttachableItems skips reference
                        // ids that are already recorded.
                        HandleAttachableItems(framingModelReference, modelItem as FramingModel.IAttachable, structureModel);
                        referenceExists = true;
                        break;
                    }
                }

                if (!referenceExists)
                {
                    // No level name is passed, so a new reference gets only the level found in the
                    // structure model.
                    var newFramingModelReference = CreateNewFramingModelReference(existingItem.Id, modelItem, structureModel, wallId);
                    // Length and plies are copied only when the first member is an entity piece;
                    // otherwise they stay unset.
                    if (firstMember is FramingModel.IEntityPiece entityPieceItem)
                    {
                        newFramingModelReference.ModelEntitiesLength = (double?)entityPieceItem.Length;
                        newFramingModelReference.ModelEntitiesPlies = entityPieceItem.Plies;
                    }
                    existingItem.FramingModelReferences.Add(newFramingModelReference);
                    newFramingModelReference.Quantity = modelQuantityToAdd;
                    SetItemQuantity(existingItem, setMultipliedQuantity);
                }
            }
        }

        /// <summary>
        /// Checks apply in order. A connector item whose first member is a fastener takes that
        /// fastener's Quantity. An item in the simplified model's non-model group takes the
        /// ModelQuantity of its own truss or of its truss parent. Otherwise the result is the count
        /// of member pieces sharing the first member's material, or 1 when there is no first member
        /// or material.
        /// </summary>
        private int CalculateFramingModelQuantity(FabricatedItems.IMemberPiece firstMember, FramingModel.IModelEntityItem modelItem, Item existingItem, StructureModel structureModel)
        {
            if (firstMember is FabricatedItems.Interfaces.IFastenerMemberPiece firstMemberAsFastener)
            {
                if (existingItem.ItemType == ItemAndPieceType.Connector || existingItem.ItemType == ItemAndPieceType.ModelSupportedConnector)
                {
                    return firstMemberAsFastener.Quantity;
                }
            }
            if (structureModel.SimplifiedFramingModel.NonModelGroup.EntityItems.Any(t => t.ID == modelItem.ID))
            {
                // connector is attached to truss
                if (modelItem is FramingModel.IModelTruss asTruss)
                {
                    return asTruss.Truss.ModelQuantity;
                }
                if (modelItem is FramingModel.IAttachable asAttachable)
                {
                    Guid parentId = asAttachable.AttachedParentId;
                    // Membership was checked in the simplified model, but the parent is looked up
                    // in ModelInfo's framing model. A parent that is missing or not a truss falls
                    // through to the piece count.
                    var parent = structureModel.ModelInfo.FramingModel.NonModelGroup.EntityItems.FirstOrDefault(t => t.ID == parentId);
                    if (parent != null)
                    {
                        if (parent is FramingModel.IModelTruss parentAsTruss)
                        {
                            return parentAsTruss.Truss.ModelQuantity;
                        }
                    }
                }
            }


            if (firstMember == null || firstMember.Material == null)
            {
                return 1;
            }

            // Example: three pieces, two with the first member's material and one with another,
            // give 2; the first member counts itself.
            return modelItem.MemberPieces.Count(
                memberPiece => memberPiece.Material != null && memberPiece.Material == firstMember.Material);
        }

        /// <summary>
        /// Keeps the first 50 characters of longer names, so a 60-character name loses its last 10.
        /// A null name gives null, or an empty string when dictionarySafe is set.
        /// </summary>
        private string ShortDBName(string longName, bool dictionarySafe = false)
        {
            if (longName != null)
            {
                if (longName.Length > 50)
                {
                    return longName.Substring(0, 50);
                }
                return longName;
            }
            return dictionarySafe ? string.Empty : null;
        }

        /// <summary>
        /// A model item is composite when it has factory-fitted objects and no attaching supported
        /// member, or when any non-fastener piece has a material different from the first piece's.
        /// For example, a stud and a plate of different materials count as composite.
        /// </summary>
        private bool IsComposite(FramingModel.IModelEntityItem modelItem)
        {
            if (HasFactoryFittedObjects(modelItem) && !HasAttachingSupportedMember(modelItem))
            {
                //remain composite unless factory fitted
                return true;
            }

            // The first piece is the reference even if it is itself a fastener; fasteners are
            // excluded only from the pieces compared against it.
            var mainPiece = modelItem.MemberPieces.FirstOrDefault();
            if (mainPiece != null && mainPiece.Material != null)
            {
                if (modelItem.MemberPieces.Where(m => m != null && !(m is FabricatedItems.Interfaces.IFastenerMemberPiece)).Count(
                        m => m.Material != mainPiece.Material) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a reference id to its attached parent id for non-factory-fitted attachables. The
        /// first registration for a reference id is kept and later calls do not overwrite it.
        /// </summary>
        private void HandleAttachableItems(FramingModelReference framingModelReference, FramingModel.IAttachable attachable,
            StructureModel structureModel)
        {
            if (attachable != null)
            {
                var attachedParentId = attachable.AttachedParentId;

                if (!attachable.IsFactoryFitted)
                {
                    // assert:
                    // Not processing factory fitted objects currently because this will generate new Pieces
                    // which we do not want. The factory fitted ones are belonging to another entity item
                    // and we do not want to create new entity item
                    // plus what happens if the parent is not part of the hierarchy
                    if (!structureModel.AttachableObjects.ContainsKey(framingModelReference.Id))
                    {
                        structureModel.AttachableObjects.Add(framingModelReference.Id, attachable.AttachedParentId);
                    }
                }
            }
        }

        private bool AreSimilarComponentAndModelItems(ComponentItem componentItem, FramingModel.IModelEntityItem modelItem)
        {
            // A null component item yields false without consulting HaveSimilarAncillaries.
            return componentItem != null && HaveSimilarAncillaries(componentItem, modelItem);
        }

    }
}
