/*
 * Reads the job's framing model, builds the line-item creators and design-property calculators,
 * and walks the model once in the constructor so that each recognised entity is offered to the
 * creators and summed by the calculators. For each level, non-factory-fitted attachables of nested
 * wall parts are first moved up onto the wall's direct parts, and then the level's groups are
 * processed recursively. After that comes the non-model group, then the attachables of truss
 * package items. Entities matching an item of the model-only group are skipped.
 * CreateModelLineItems and CreateDesignPropertyAdapter only read back what that walk fed into the
 * creators and calculators.
 */
using Daldaren.ServiceInterfaces;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.FramingModel.Implementation;
using BribeLio = LormeNix.Integration.FramingModel.BribeLio;
using LormeNix.Integration.Nimbus.Export.DesignProperty;
using LormeNix.Integration.Nimbus.Export.DesignSummary;
using LormeNix.Integration.Nimbus.Export.Items;
using LormeNix.Integration.Nimbus.PamirModels;
using LormeNix.Integration.Nimbus.Services;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.Integration.Nimbus.Utilities.FileSystem;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Integration.Nimbus.Export
{
    public class FramingModelProcessor
    {
        /// <summary>
        /// Items of the model-only group; any processed entity matching one of them by ID, name,
        /// type and contents is excluded from the line items.
        /// </summary>
        private readonly IEnumerable<IEntityItem> _modelOnlyItems;
        /// <summary>
        /// Order matters: TryAddModelEntity offers an entity to these creators in turn and stops at
        /// the first that accepts it.
        /// </summary>
        private readonly IEnumerable<IModelLineItemCreator> _itemCreators;
        private readonly IEnumerable<IGroupDesignPropertyCalculator> _groupCalculators;
        private readonly IEnumerable<IEntityItemDesignPropertyCalculator> _entityItemCalculators;
        private readonly IPath _path = new PathWrapper();

        /// <summary>
        /// All processing happens here, so the creators, calculators and _modelOnlyItems must be
        /// assigned before ProcessFramingModelItems runs, because it feeds the first two and
        /// IsModelItemExcluded reads the last.
        /// </summary>
        internal FramingModelProcessor(IJobPortalEx jobPortal)
        {
            var facilityID = jobPortal.Job.FacilityAccessor.FacilityID;
            var costingService = new CostingService(jobPortal.Job);

            _itemCreators = new List<IModelLineItemCreator>
            {
                new TrussCreator(facilityID, _path.GetDirectoryName(jobPortal.Job.FullPath), costingService),
                new WallPanelCreator(facilityID, costingService),
                new EWPCreator(facilityID, costingService),
                new HangerCreator(costingService),
                new FastenerCreator(costingService),
                new SheathingCreator(costingService),
                new LooseTimberCreator(facilityID, costingService),
            };

            _groupCalculators = new List<IGroupDesignPropertyCalculator>
            {
                new FloorAreaCalculator()
            };

            _entityItemCalculators = new List<IEntityItemDesignPropertyCalculator>
            {
                new RoofAreaDesignPropertyCalculator()
            };

            var modelInfo = new ModelFileReader().GetModelInfo(jobPortal.Job);
            _modelOnlyItems = modelInfo.FramingModel.ModelOnlyGroup.EntityItems;
            ProcessFramingModelItems(modelInfo.FramingModel);
        }

        internal List<IModelLineItemSyncAdapter> CreateModelLineItems(string grouping)
        {
            // Each creator builds its own lines for the grouping, and the results are concatenated
            // in creator order.
            return _itemCreators.SelectMany(i => i.CreateModelLineItems(grouping)).ToList();
        }

        internal IModelDesignPropertyAdapter CreateDesignPropertyAdapter()
        {
            var modelDesignPropertyAdapter = new ModelDesignPropertyAdapter();
            // Entity-item calculators write their totals before the group calculators.
            foreach (IEntityItemDesignPropertyCalculator calculator in _entityItemCalculators)
            {
                calculator.SetTotal(modelDesignPropertyAdapter);
            }

            foreach (IGroupDesignPropertyCalculator calculator in _groupCalculators)
            {
                calculator.SetTotal(modelDesignPropertyAdapter);
            }

            return modelDesignPropertyAdapter;
        }

        private void ProcessFramingModelItems(IFramingModel framingModel)
        {
            foreach (BribeLio level in framingModel.Levels)
            {
                // The move must come before processing so the relocated attachables are already on
                // the wall parts when the creators see them.
                MoveAttachablesToComponent(level.Groups);
                ProcessModelItems(level.Groups);
            }

            // The non-model group is processed without moving wall-part attachables first.
            ProcessModelItems(new List<IGroup> { framingModel.NonModelGroup });
            TryAddPackageItemAttachables(framingModel);
        }

        private void TryAddPackageItemAttachables(IFramingModel framingModel)
        {
            // Only entity items inside the package subgroups are used, and only their attachables
            // are offered here, not the items themselves.
            var packageItems = framingModel.TrussPackages.Subgroups.SelectMany(x => x.EntityItems).OfType<IModelEntityItem>().ToList();
            packageItems.ForEach(i =>
            {
                TryAddAttachedItems(i.AttachedObjects);
            });
        }

        private void ProcessModelItems(IEnumerable<IGroup> groups)
        {
            foreach (var group in groups)
            {
                // The loop casts each entity, so every entity in a processed group must implement
                // IModelEntityItem.
                foreach (IModelEntityItem entityItem in group.EntityItems)
                {
                    TryAddModelEntity(entityItem);
                    TryAddAttachedItems(entityItem.AttachedObjects);

                    foreach (var calculator in _entityItemCalculators)
                    {
                        calculator.TrySum(entityItem);
                    }
                }

                foreach (var calculator in _groupCalculators)
                {
                    calculator.TrySum(group);
                }

                // Depth-first: a group is summed before its subgroups are visited.
                ProcessModelItems(group.Subgroups);
            }
        }

        private void MoveAttachablesToComponent(IEnumerable<IGroup> groups)
        {
            foreach (var group in groups)
            {
                // Subgroups are handled before the group itself, so the deepest walls are
                // rearranged first.
                MoveAttachablesToComponent(group.Subgroups);
                // Only wall parts that are concrete ModelEntityItem instances receive attachables.
                var wallItems = group.EntityItems.OfType<IWall>().SelectMany(w => w.Parts).OfType<ModelEntityItem>().ToList();
                foreach (var item in wallItems)
                {
                    var attachables = AddWallPartAttachables(item.Parts);
                    foreach (var attachable in attachables)
                    {
                        item.AttachedObjects.Add(attachable);
                    }
                }
            }
        }

        private List<IAttachable> AddWallPartAttachables(IEnumerable<IEntityItem> parts)
        {
            var attachables = new List<IAttachable>();
            foreach (var part in parts)
            {
                if (part is ModelEntityItem savedPart && savedPart.AttachedObjects.Any())
                {
                    // The ToList copy lets attachables be removed from the part while iterating;
                    // factory-fitted ones stay where they are.
                    foreach (var attachable in savedPart.AttachedObjects.Where(a => !a.IsFactoryFitted).ToList())
                    {
                        attachables.Add(attachable);
                        savedPart.AttachedObjects.Remove(attachable);
                    }
                }
                // Recursion covers every sub-part whatever its type, so attachables from any depth
                // collect on the top-level wall part.
                attachables.AddRange(AddWallPartAttachables(part.Parts));
            }

            return attachables;
        }

        /// <summary>
        /// Tries to add the given model entity to the model line items, or does nothing if the entity is not recognised as a valid model line item.
        /// </summary>
        /// <param name="entityItem">The entity to try and add.</param>
        /// <returns>True if entity item is valid otherwise False.</returns>
        private bool TryAddModelEntity(IEntityItem entityItem)
        {
            if (entityItem is IModelEntityItem modelItem && !IsModelItemExcluded(modelItem))
            {
                // An item with an empty category is never offered to the creators.
                var added = modelItem.ApplicationCategoryId != Guid.Empty && _itemCreators.Any(i => i.TryAdd(modelItem));
                // If the item itself was not taken, its attached objects are tried and the first
                // success ends the search, so later attachables are not offered here; for example,
                // with an empty category and attachables A and B, only A is tried if A is
                // accepted.
                return added ? added : (modelItem.AttachedObjects?.Any(i => TryAddModelEntity(i)) ?? false);
            }

            return false;
        }

        /// <summary>
        /// Tries to add the given model entities to the model line items.
        /// </summary>
        /// <param name="attachables">The entities to add.</param>
        private void TryAddAttachedItems(IEnumerable<IAttachable> attachables)
        {
            if (attachables == null)
            {
                return;
            }

            // Deferred query: TryAddModelEntity runs for each attachable only as the loop
            // enumerates, and factory-fitted or nailed attachables are never offered.
            var attachedModelItems = attachables.Where(a => !a.IsFactoryFitted && !a.IsNailed).Where(TryAddModelEntity);

            foreach (var attachable in attachedModelItems)
            {
                // Every attachable accepted here must be a concrete Attachable, and it gets a
                // fresh ID after being added.
                var savedAttachable = (Attachable)attachable;
                savedAttachable.ID = Guid.NewGuid();
                if (string.IsNullOrWhiteSpace(savedAttachable.Name))
                {
                    // A blank name is filled from the material of the first member piece that has
                    // one; otherwise it is left unchanged.
                    savedAttachable.Name = savedAttachable.MemberPieces.FirstOrDefault(p => p.Material != null)?.Material.Name ?? savedAttachable.Name;
                }

                TryAddAttachedItems(savedAttachable.AttachedObjects);
            }
        }

        private bool IsModelItemExcluded(IEntityItem item)
        {
            // A null model-only list means nothing is excluded; a candidate must match ID, name
            // and entity type before its contents are compared.
            foreach (var modelOnlyItem in _modelOnlyItems?.Where(e => item.ID == e.ID && item.Name == e.Name && item.EntityTypeId == e.EntityTypeId) ?? Enumerable.Empty<IEntityItem>())
            {
                var modelEntityItem = item as IModelEntityItem;
                var modelOnlyEntityItem = modelOnlyItem as IModelEntityItem;
                // Since && binds tighter than ||, the item is excluded when neither side is a
                // model entity item, or when both are similar model entity items.
                if (modelEntityItem == null && modelOnlyEntityItem == null || AreSimilarModelEntityItems(modelEntityItem, modelOnlyEntityItem))
                {
                    return true;
                }
            }

            return false;
        }

        private bool AreSimilarModelEntityItems(IModelEntityItem modelItem1, IModelEntityItem modelItem2)
        {
            // Similarity requires both items to be present with the same application category.
            if (modelItem1 != null && modelItem2 != null && modelItem1.ApplicationCategoryId == modelItem2.ApplicationCategoryId)
            {
                if (modelItem1.MemberPieces == null && modelItem2.MemberPieces == null)
                {
                    return true;
                }

                if (modelItem1.MemberPieces != null && modelItem2.MemberPieces != null)
                {
                    // Only the first member piece of each item is compared; if neither first piece
                    // is an IEntityPiece, the items count as similar.
                    var entityPiece1 = modelItem1.MemberPieces.FirstOrDefault() as IEntityPiece;
                    var entityPiece2 = modelItem2.MemberPieces.FirstOrDefault() as IEntityPiece;
                    if (entityPiece1 == null && entityPiece2 == null || AreEntityPiecesEquivalent(entityPiece1, entityPiece2))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool AreEntityPiecesEquivalent(IEntityPiece piece1, IEntityPiece piece2)
        {
            if (piece1 != null && piece2 != null)
            {
                var material1Id = piece1.Material?.Id;
                var material2Id = piece2.Material?.Id;
                // Material IDs must be equal, which includes both being absent, and lengths must
                // be within 0.01; for example, 3600.004 and 3600.0 match, and then the ply counts
                // decide.
                if ((material1Id == material2Id) && Math.Abs(piece1.Length - piece2.Length) < 0.01)
                {
                    return piece1.Plies == piece2.Plies;
                }
            }

            return false;
        }
    }
}
