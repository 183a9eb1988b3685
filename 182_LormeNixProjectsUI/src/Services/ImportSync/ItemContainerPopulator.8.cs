using IMemberPiece = LormeNix.FabricatedItems.IMemberPiece;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Materials.API;
using LormeNix.FabricatedItems.Messages;
using LormeNix.Infrastructure.Resources;
using LormeNix.Fusion.Resources;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Validation;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Projects.UI.SettingsFile;
using LormeNix.Integration.FramingModel.Utilities;
using LormeNix.Common.UI;
using LormeNix.Projects.Representation.Logic;
using LormeNix.TrussBase;
using Point = LormeNix.Common.Primitive.Point;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Integration.FramingModel.Plugin;
using LormeNix.ProgramConfigurationDefaults;
using LormeNix.Materials.Common;
using LormeNix.Infrastructure.DataAccess.Common;
using LormeNix.Defaults.Interfaces;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// Handles importing items
    /// </summary>
    public sealed partial class ItemContainerPopulator : IItemContainerPopulator
    {
        /// <summary>
        /// Populate itemcontainer from truss model item. This is when importing trusses only.
        /// </summary>
        /// <param name="model">model that item belongs to</param>
        /// <param name="item">The existing truss</param>
        /// <param name="importer">The truss importer</param>
        public void PopulateItemFromModelItemAndMaterials(IFramingModel model, IModelTruss item, ModelItemImporter<IModelTruss> importer)
        {
            // The branch is resolved first because every later step reads or writes pieces on it;
            // with no branch the whole import for this truss is skipped.
            ItemContainer branchToUpdate = GetImportBranchToUpdate(importer);

            if (branchToUpdate != null)
            {
                // was easier to do this in numerous iterations with individual conditions
                Point detailStudSpacing = new Point(importer.DefaultsContext.DefaultProgramDetailStudSpacing / 12.0);
                // Both hour-glass defaults are parsed with double.Parse, so a missing or
                // non-numeric product default throws here before any container is built.
                double overlapHourGlass = double.Parse(importer.DefaultsContext.GetProductDefault(new Guid(MgmtSchemeManagerBC.DefaultHourGlassOverlapID)).Value);
                double tailHourGlass = double.Parse(importer.DefaultsContext.GetProductDefault(new Guid(MgmtSchemeManagerBC.DefaultHourGlassTailID)).Value);

                // A detailed container is rebuilt only when the truss model carries members and
                // fasteners; otherwise the plain container from this call is kept.
                ItemContainer itemContainer = model.ToItemContainer(item, branchToUpdate, importer.DefaultsContext, detailStudSpacing, overlapHourGlass, tailHourGlass);
                if ((itemContainer is DetailedItemContainer) && item.Model != null && item.Model.MembersAndFasteners != null)
                {
                    ItemContainer detailItemContainer = model.ToDetailedItemContainer(item, branchToUpdate, importer.DefaultsContext, detailStudSpacing, overlapHourGlass, tailHourGlass);
                    itemContainer = detailItemContainer;
                }

                // Incomplete pieces are dropped before identities are synced, so pieces that will
                // be discarded never receive an identity from the existing item.
                InspectItemContainersForIncompleteItems(itemContainer);
                ItemIdentityReconciler.SyncPieceIdentities(importer.Item, itemContainer);
                // The container is handed to the importer before mapping, because the mapping
                // steps below read importer.Item.ImportBranch rather than this local container.
                importer.AddImportItemContainerBeforeUpdate(itemContainer);

                // Component and set mapping only run when at least one piece survived the
                // incomplete-piece filter.
                Piece firstPiece = itemContainer.Pieces.FirstOrDefault();

                // pieces could have no first piece, etc.
                if (firstPiece != null)
                {
                    if (itemContainer.Components.Any())
                    {
                        MapChordComponentsToImportPieces(importer, item);
                    }

                    if (itemContainer.Sets.Any(s => s.IsParentSet))
                    {
                        MapAssemblyComponentsToImportPieces(importer, item);
                    }
                }

                // set structural data on all items and their components
                SetStructuralData(model, itemContainer);

                // update material
                UpdateMaterialsPowerBuilder(item, itemContainer, importer, model);

                // set the master description on the item and component
                SetImportedMasterDescription(importer, item);

                // import items might have set pieces that need removing or mapping
                StampImportedSetPiecesWithMasterIDs(item);

                // remove empty sets (sets with no children)
                RemoveEmptySets(importer.Item, item);
            }
        }

        /// <summary>
        /// Returns null when the importer has no import branch; otherwise the list passed by ref
        /// collects sheathing components that still need site pieces created.
        /// </summary>
        public ItemContainer GetSheathingPiecesForBranch(IFramingModel model, IModelSheathing item, ModelItemImporter<IModelSheathing> importer, ref List<ComponentItem> sheathingComponentsNeedingSitePiecesCreation)
        {
            ItemContainer branchToUpdate = GetImportBranchToUpdate(importer);

            if (branchToUpdate != null)
            {
                // The stud spacing default is divided by 12.0, e.g. 24 becomes 2.0, matching the
                // conversion used for trusses above.
                var detailStudSpacing = new Point(
                    importer.DefaultsContext.DefaultProgramDetailStudSpacing / 12.0);

                return model.ToSheathingContainer(item, branchToUpdate, importer.DefaultsContext, detailStudSpacing, ref sheathingComponentsNeedingSitePiecesCreation, importer.ImportMidpoint, importer);
            }

            return null;
        }

        /// <summary>
        /// Builds the material list for the truss, then trims the importer's selection to plate and
        /// metal lists only; every other list is removed after import.
        /// </summary>
        private void UpdateMaterialsPowerBuilder(IModelTruss importedTruss, ItemContainer itemContainer, ModelItemImporter<IModelTruss> importer, IFramingModel model, Point massImportArea = null, Point massImportAreaOverhang = null, Guid? massImportPanelID = null, ProjectPanel projectPanel = null)
        {
            var keepPlatesMaterialsOnly = new List<Guid>
                                              {
                                                  TrussApi.DefaultMaterialList.MetalPlateId,
                                                  MgmtSchemeManagerBC.PlateHeight20Id,
                                                  MgmtSchemeManagerBC.PlateHeight11Id,
                                                  MgmtSchemeManagerBC.MetalTypeCoilId,
                                                  MgmtSchemeManagerBC.MetalTypeSheetId
                                              };
            // A TrussBase truss is built from the imported truss so its areas can drive material
            // quantities.
            var importTruss = new TrussBase.Truss(importedTruss, importer.DefaultsContext);

            ImportMaterialList(importedTruss, importer, itemContainer, importTruss, massImportArea, massImportAreaOverhang, massImportPanelID, projectPanel);

            // Runs after ImportMaterialList so every selected list is applied to the pieces before
            // the non-plate lists are discarded.
            importer.MaterialsSelected.RemoveAll(
                delegate (MatlListApplication matApp)
                    {
                        // find any member groups that are associate to plates or metal
                        return
                            !keepPlatesMaterialsOnly.Any(
                                plateId => matApp.MaterialList.ID == plateId);
                    }
            );
        }

        /// <summary>
        /// Imports internal material for design level 5
        /// </summary>
        /// <param name="importedTruss">The mod importer</param>
        /// <param name="importer">The importer</param>
        /// <param name="itemContainer">The item container to update
        /// (used to get plates and other items data)</param>
        /// <param name="importTruss">Truss data from TrussBase</param>
        /// <param name="massImportArea"></param>
        /// <param name="massImportAreaOverhang"></param>
        /// <param name="massImportPanelID"></param>
        /// <param name="projectPanel"></param>
        private void ImportMaterialList(IModelTruss importedTruss, ModelItemImporter<IModelTruss> importer, ItemContainer itemContainer, ITruss importTruss, Point massImportArea = null, Point massImportAreaOverhang = null, Guid? massImportPanelID = null, ProjectPanel projectPanel = null)
        {
            // With no container there are no pieces to price, so the item's selected materials are
            // left untouched.
            if (itemContainer == null)
            {
                return;
            }

            // Selected materials are cleared so each import starts fresh and lists are not added
            // twice on re-import.
            itemContainer.Item.MaterialsSelected.Clear();

            foreach (MatlListApplication matApp in importer.MaterialsSelected)
            {
                // Only the first member group whose parent category matches the material list is
                // used; later matches are ignored.
                MemberGroup group = importer.MaterialLibrary.GetMemberGroup(importedTruss).FirstOrDefault(g => g.SubApplicationCategory.ParentCategory.Id == matApp.MaterialList.ID);
                // Mass-import areas, when given, override the truss's own area and overhang area.
                Point area = massImportArea ?? importTruss.Area;
                Point areaOverhang = massImportAreaOverhang ?? importTruss.AreaOverHang;
                if (group != null)
                {
                    if (group.MaterialType1 is CalculatedLengthMaterial clm)
                    {

                        // Computation 1 prices against the building area instead of the truss
                        // area.
                        if ((int)clm.MaterialComputation == 1)
                        {
                            area = importTruss.BuildingArea;
                        }

                        // if the member group is looking up material based on outward face length that isn't defined by which heel it is in then
                        // the length needs to be adjusted for that if the alternate material size is the next size larger of the material on the sloped span
                        if (((int)clm.MaterialComputation == 2) &&
                            (group.AlternateMaterialSize != null) && (group.AlternateMaterialSize > clm.MaterialSize))
                        {
                            // Heel member lengths are adjusted only when the computation is 2 and
                            // the alternate size is strictly larger than the material size; a null
                            // alternate size skips this.
                            if ((importTruss as Truss) != null)
                            {
                                ((Truss)importTruss).AdjusteSpecialHeelMembersLength();
                            }
                        }
                    }

                    // Overhang materials use the overhang area, which the mass-import overhang
                    // replaces when supplied.
                    if (group.MaterialType1 is OverhangMaterial)
                    {
                        area = areaOverhang;
                    }
                }

                // Note that the overhang argument is always the truss's own overhang area, even in
                // mass import.
                importer.ImportMaterial(
                    importedTruss,
                    matApp,
                    itemContainer.Pieces.ToArray(),
                    area,
                    importTruss.AreaOverHang,
                    massImportPanelID,
                    projectPanel,
                    true);
            }

            // remove all empty material part details
            // do not bother if in mass import
            if (massImportPanelID == null)
            {
                // Empty part details are pruned only outside mass import.
                itemContainer.Item.MaterialsSelected.ForEach(ma => ma.RemoveEmptyPartDetails());
            }
        }

        /// <summary>
        /// Adds piece to container
        /// </summary>
        /// <param name="container">The container to add the piece to</param>
        /// <param name="piece">The piece to add</param>
        /// <param name="importer">The importer</param>
        /// <param name="modelItem">Used to help reconcile existing pieces for truss import.</param>
        /// <param name="productManualGusset">Optional parameter to denote if a gusset was manually added rather then imported for CSI</param>
        public void AddPiece(IFramingModel model, ItemContainer container, IMemberPiece piece, ModelItemImporter<IModelTruss> importer, IModelTruss modelItem, bool productManualGusset = false)
        {
            // The grain cover piece is added even when no member piece is produced.
            MemberPiece memberPiece = model.GetMemberPiece(piece, importer.SelectedAppCategories);

            Piece grainPieces = model.CreateGrainCoverPiece(piece, memberPiece, importer.ProjectDefaults, importer.SelectedAppCategories);

            // The ID check keeps the same grain cover piece from being added twice when several
            // member pieces share it.
            if (grainPieces != null && !container.Pieces.Select(p => p.ID).Contains(grainPieces.ID))
            {
                container.Pieces.Add(grainPieces);
            }

            if (memberPiece != null)
            {
                ModelTrussImporter<IModelTruss> trussImporter = importer as ModelTrussImporter<IModelTruss>;

                // truss import in a presenter
                if (trussImporter != null)
                {
                    // Only a truss importer reconciles the new member piece with an existing piece
                    // on the item before it is added.
                    trussImporter.GetExistingPieceForTrussImport(memberPiece, importer.Item, modelItem);
                }

                container.Pieces.Add(memberPiece);
            }
        }

        public static void AdjustAlignmentsForIndividualPieces(ItemContainer container)
        {
            foreach (Piece memberPiece in container.Pieces)
            {
                memberPiece.AdjustAlignmentsForIndividualPiece(container);
            }
        }

        /// <summary>
        /// Mappings from modelItem importer
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="importer"></param>
        /// <returns></returns>
        private ItemContainer GetImportBranchToUpdate<T>(ModelItemImporter<T> importer) where T : IModelEntityItem
        {
            // If an item is imported from a different branch than it is intended to be saved to, the originating branch into which it
            // was imported should be used to reconcile pre-existing pieces and components
            if (importer.Item.MasterImportBranch != null)
            {
                // The master branch, when set, wins over the item's own import branch for
                // reconciling existing pieces and components.
                return importer.Item.MasterImportBranch;
            }

            return importer.Item.ImportBranch;
        }

        /// <summary>
        /// ie: for sheathing
        /// </summary>
        /// <param name="model"></param>
        /// <param name="itemContainer"></param>
        private void SetStructuralData(IFramingModel model, ItemContainer itemContainer)
        {
            Item item = itemContainer.Item;

            // The same height, pitch and span are copied onto the item and every component, so
            // components always match the model's values.
            item.Height = model.GetHeight();
            item.RafterPitch = model.GetRafterPitch();
            item.Span = model.GetSpan();

            if (itemContainer.Components != null)
            {
                foreach (ComponentItem componentItem in itemContainer.Components)
                {
                    componentItem.Height = model.GetHeight();

                    componentItem.Component.RafterPitch = model.GetRafterPitch();
                    componentItem.Component.Span = model.GetSpan();
                }
            }
        }

        /// <summary>
        /// Sets Master Description
        /// </summary>
        /// <param name="importer"></param>
        /// <param name="modelObject"></param>
        private void SetImportedMasterDescription(ModelItemImporter<IModelTruss> importer, IModelTruss modelObject)
        {
            // when there is no data with the model then no work
            if (modelObject == null || modelObject.Model == null)
            {
                return;
            }

            // the method that is used for other extensions, works for TDF only.
            string masterDescription = string.Empty;

            if (string.IsNullOrEmpty(masterDescription))
            {
                masterDescription = modelObject.TrussName + "-" + modelObject.TrussQuantity.ToString();
            }

            // Only the first component with AssemblyID 0 receives the description.
            Component masterComponent = importer.Item.ImportBranch.Components.FirstOrDefault(c => c.AssemblyID == 0);

            if (masterComponent != null)
            {
                masterComponent.MasterDescription = masterDescription;
            }
        }

        /// <summary>
        /// Replaces set pieces of truss member type with regular truss member pieces.
        /// </summary>
        /// <param name="term">The term being imported</param>
        private void StampImportedSetPiecesWithMasterIDs(IModelTruss term)
        {
            // Workaround for bug 29658, where an import term might have set pieces that
            // were changed to truss member pieces.
            if (term.IsTrussMemberType())
            {
                // Each top-level set is walked up through its parent chain, so a parent reachable
                // from several sets is visited more than once.
                foreach (Set set in term.ImportBranch.Sets)
                {
                    Set loopingSet = set;

                    while (loopingSet != null)
                    {
                        List<Piece> setPieces = loopingSet.Pieces.Where(p => p.IsSetPiece).ToList();

                        // The index is taken before any replacement so the new piece lands in the
                        // same slot and ordering is kept.
                        short setPieceIndex = -1;

                        foreach (Piece setPiece in setPieces)
                        {
                            setPieceIndex = (short)loopingSet.Pieces.IndexOf(setPiece);

                            // representative of a truss member type, keep it as a set piece, otherwise replace it with
                            // a truss member.
                            if (setPiece.MasterID == TrussApi.MemberType.TTop.Id ||
                                setPiece.MasterID == TrussApi.MemberType.TBot.Id ||
                                setPiece.MasterID == TrussApi.MemberType.MWeb.Id ||
                                setPiece.MasterID == TrussApi.MemberType.BWeb.Id ||
                                setPiece.MasterID == TrussApi.MemberType.NWeb.Id ||
                                setPiece.MasterID == TrussApi.MemberType.SWeb.Id ||
                                setPiece.MasterID == TrussApi.MemberType.LWeb.Id ||
                                setPiece.MasterID == TrussApi.MemberType.PTop.Id ||
                                setPiece.MasterID == TrussApi.MemberType.PBot.Id)
                            {
                                // Pieces with these truss member master IDs keep their object and
                                // only lose the set-piece flag.
                                setPiece.IsSetPiece = false;
                            }
                            else
                            {
                                // Other set pieces are swapped for a fresh copy so the replacement
                                // no longer shares the original object.
                                var pieceToReplace = new Piece();

                                pieceToReplace.CopyFromPowerBuilder(setPiece);

                                pieceToReplace.IsSetPiece = false;

                                loopingSet.Pieces[setPieceIndex] = pieceToReplace;
                            }
                        }

                        loopingSet = loopingSet.ParentSet;
                    }
                }
            }
        }

        /// <summary>
        /// Removes any empty sets (sets with no children) as NextGen does not support such concepts.
        /// This is currently when ImportFromTerm is false.
        /// </summary>
        /// <param name="parentItem">Item of interest</param>
        /// <param name="modelItem">ModelItem</param>
        private void RemoveEmptySets(Item parentItem, IModelEntityItem modelItem)
        {
            if (parentItem.ImportBranch != null)
            {
                // Only items that already exist (non-empty Id) or models in the fabricator are
                // pruned.
                if (parentItem.Id != Guid.Empty ||
                    (modelItem.Model != null && modelItem.Model.IsInFabricator))
                {
                    if (parentItem.ImportBranch.Sets != null)
                    {
                        List<Set> importSets = parentItem.ImportBranch.Sets;
                        // terminate becomes true once every set in the current level is empty;
                        // from then on ItemCount 0 no longer counts as empty, so sets with pieces
                        // stop being removed.
                        bool terminate = false;

                        // need to do two things with the sets. they might not have any children, or the set itself might be
                        // represented by pieces that were filtered out, therefore have an item count of 0.
                        while (importSets.Any(s => s == null ||
                                                   s.Pieces == null ||
                                                   s.Pieces.Count == 0 ||
                                                   (!terminate && s.ItemCount == 0)))
                        {
                            if (!(terminate))
                            {
                                // The count is compared with the branch's top-level set count, not
                                // with the current level's size, so on deeper levels this only
                                // matches when the counts happen to be equal.
                                terminate = importSets.Count(s => s == null || s.Pieces == null ||
                                                                  s.Pieces.Count == 0 || (!terminate && s.ItemCount == 0)) ==
                                            parentItem.ImportBranch.Sets.Count;
                            }

                            var setsToRemove = new List<Set>();
                            var setsToDescend = new List<Set>();

                            foreach (Set s in importSets)
                            {
                                if (s == null ||
                                    s.Pieces == null ||
                                    s.Pieces.Count == 0 || (!terminate && s.ItemCount == 0))
                                {
                                    setsToRemove.Add(s);
                                }
                                else
                                {
                                    setsToDescend.Add(s);
                                }
                            }

                            foreach (Set s in setsToRemove)
                            {
                                // A removed set is detached both from the branch and from its
                                // parent, so neither list still references it.
                                parentItem.ImportBranch.Sets.Remove(s);

                                if (s.ParentSet != null)
                                {
                                    s.ParentSet.Sets.Remove(s);
                                }

                                // This should call RemoveEmptySets on FloorFraming and/or WallFraiming, which may behavior
                                // differently (i.e. cares more about certain things.)
                                OnEmptySetRemoved(parentItem, s);
                            }

                            var childrenOfSets = new List<Set>();

                            foreach (Set s in setsToDescend)
                            {
                                childrenOfSets.AddRange(s.Sets);
                            }

                            // swap our current "processing list" with our new children
                            importSets = childrenOfSets;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks item container pieces and components for incomplete pieces (missing crit properties, etc.)
        /// </summary>
        /// <param name="itemContainer">The item container to check</param>
        /// <remarks>Pieces are removed from the imported item container either on the item level or component level</remarks>
        private void InspectItemContainersForIncompleteItems(ItemContainer itemContainer)
        {
            // Remove pieces from components first
            // Incomplete pieces that were removed from the component (piece) collection
            List<Guid> removedPiecesFromComponents = itemContainer.Components.SelectMany(c => c.Pieces).Where(p => !IsValidPiece(p)).Select(p => p.ID).ToList();

            // Incomplete pieces that exist in the component (piece) collection
            List<Guid> remainingPiecesInComponentCollections = itemContainer.Components.SelectMany(c => c.Pieces.Where(p => IsValidPiece(p))).Select(p => p.ID).ToList();

            // Incomplete pieces where all occurrences of the piece where removed from the Pieces collection in the component list
            List<Guid> incompletePieces = itemContainer.Pieces.Where(p => !IsValidPiece(p)).Select(p => p.ID).ToList();

            List<Guid> removedPiecesFromItem = incompletePieces.Where(ip => !(remainingPiecesInComponentCollections.Contains(ip))).ToList();

            // Join both lists in one top-level removal set
            removedPiecesFromItem.AddRange(removedPiecesFromComponents);

            // A piece leaves the item when any component copy of it is invalid, or when it is
            // invalid on the item and no valid component copy remains.
            itemContainer.Pieces = itemContainer.Pieces.Where(p => !(removedPiecesFromItem.Contains(p.ID))).ToList();
        }

        /// <summary>
        /// Determines if a Piece object is complete
        /// </summary>
        /// <param name="piece">The piece to inspect</param>
        /// <returns>Returns true if the piece looks ok. Otherwise false.</returns>
        private bool IsValidPiece(Piece piece)
        {
            // A piece is complete only if not corrupted, has a height above the point tolerance,
            // and has a material.
            return !piece.IsCorrupted &&
                   !(Math.Abs(piece.Height) < LormeNix.Common.Primitive.Point.Tolerance) &&
                   piece.Material.Id != Guid.Empty;
        }

        private void MapChordComponentsToImportPieces(ModelItemImporter<IModelTruss> importer, IModelTruss modelItem)
        {
            if ((modelItem == null) || (importer.Item.ImportBranch == null))
            {
                return;
            }

            // SingleOrDefault throws if the branch holds more than one component with AssemblyID
            // 0.
            bool wasMerged = importer.Item.ImportBranch.Components.Where(c => (c.AssemblyID == 0)).SingleOrDefault() != null;
            // Master term components are added to the candidates when the item is unbuilt or a
            // master component was merged.
            bool shouldResolveImportPiecesForMasterTerm = importer.Item.BuildStatus == BuildState.Unbuilt || wasMerged;

            foreach (Piece importPiece in importer.Item.ImportBranch.Pieces.Where(p => p.MasterID == TrussApi.MemberType.TBot.Id ||
                                                                                       p.MasterID == TrussApi.MemberType.TTop.Id))
            {
                if (importPiece != null)
                {
                    Piece piece = importPiece as Piece;

                    // First compare revision condition and the part details boolean
                    bool condition = importPiece.Selected && piece != null && (piece.RevisionComponentPieceCondition >= 0 || importPiece.PartDetails.Any());

                    // Get all components that refer to item
                    List<Component> chordComponents = importer.Item.ImportBranch.Components.Where(c => (c.AssemblyID == 0)).ToList();

                    // We don't want the imported item's master to be considered as a piece that belongs to an existing chord component (potentially recreated in the Production/Staging model)
                    if (shouldResolveImportPiecesForMasterTerm)
                    {
                        chordComponents.AddRange(importer.MasterTerm.Components.Where(c => (c.AssemblyID == 0)));
                    }

                    // Get all component items that refer to pieces that meet the condition specified earlier
                    List<ComponentItem> componentItemsForPiece = chordComponents.SelectMany(c => c.Pieces).Where(cp => condition &&
                                                                                                                        cp.ID == importPiece.ID &&
                                                                                                                        (((chordComponents.Count == 1 && (cp.Group == 1 || cp.Group == 2)) || // This case need special conditions as there is also a web component under the same set
                                                                                                                           (chordComponents.Count == 2 && ((cp.Group == 1 && cp.LayerPosition == 0) || (cp.Group == 0 && cp.LayerPosition == 1))) // Groups are for front webs; web pieces are for back webs
                                                                                                                          ) ||
                                                                                                                         (chordComponents.Count > 2 && (cp.Group > 2) && ((cp.Group - 2) % 4 == 0 || (cp.Group - 2) % 4 == 1 || (cp.Group - 2) % 4 == 2)) == false) // Harcoded groups implementation for top and bottom chord components
                                                                                                                 ).ToList();

                    // Material is resolved for every piece before matching, so part detail
                    // materials change even when no existing component holds the piece.
                    ResolvePartDetailMaterial(condition, importPiece, importer, chordComponents.Any(c => c.Id == Guid.Empty));

                    // Only when an existing chord component already holds this piece is it
                    // reconnected and the matching component entries reset.
                    if (DoesExistingComponentHaveThisPiece(componentItemsForPiece, chordComponents))
                    {
                        // Since we weren't able to match this piece to the existing component map the piece to the imported master's component
                        UpdatePieceComponentConnection(importer, piece, chordComponents);

                        // Reset piece in every other members that refer to it
                        ResetComponentPiecesToNewImportPiece(componentItemsForPiece, chordComponents);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the list of pieces within a Set being imported, including all Sets and Pieces within
        /// child Sets of the Set being imported.
        /// </summary>
        /// <param name="set">The Set being imported</param>
        /// <returns>List of pieces within the Set and sub-Sets</returns>
        private List<Piece> GetImportSetPieces(Set set)
        {
            // Pieces are filtered by IsSelectedForImport here and by Selected on return, so a
            // piece must have both flags.
            List<Piece> allPieces = set.Pieces.Where(p => p.IsSelectedForImport).ToList();

            if (set.Sets != null)
            {
                // Recursion works all the way down sub-sets to lower levels of child sets
                foreach (Set subSet in set.Sets.Where(s => s.IsSelectedForImport))
                {
                    allPieces.AddRange(GetImportSetPieces(subSet));
                }
            }

            return allPieces.Where(p => p.Selected).ToList();
        }

        private void MapAssemblyComponentsToImportPieces(ModelItemImporter<IModelTruss> importer, IModelEntityItem modelItem)
        {
            if (modelItem == null || importer.Item.ImportBranch == null)
            {
                return;
            }

            bool wasMerged = (from c in importer.Item.ImportBranch.Components where c.AssemblyID == 0 select c).SingleOrDefault() != null;
            bool shouldResolveImportPiecesForMasterTerm = importer.Item.BuildStatus == BuildState.Unbuilt || wasMerged;

            List<Set> childImportSets = new List<Set>();
            foreach (var set in importer.Item.ImportBranch.Sets)
            {
                // All nested sets are flattened so child parent-sets at any depth are mapped.
                childImportSets.AddRange(set.Flatten(s => s.Sets));
            }

            childImportSets = childImportSets.Where(s => s.IsSelectedForImport && s.IsParentSet).ToList();

            foreach (Set set in childImportSets)
            {
                IEnumerable<Piece> importSetPieces = GetImportSetPieces(set).Where(p => p.IsSelectedForImport);

                // Check for empty pieces collection evaluates as true if the number of pieces having the same AssemblyId is 0
                if (importer.Item.ImportBranch.Components.Where(c => c.AssemblyID == set.AssemblyId).SelectMany(ass => ass.Pieces).Count() == 0)
                {
                    // Sets with no component pieces for their assembly are skipped, except plywood
                    // and metal sheet sets, which are still mapped.
                    if (set.MasterID != TrussApi.MemberType.Plywood.Id && set.MasterID != TrussApi.MemberType.MetalSheet.Id)
                    {
                        // We need to remap this set of pieces to an empty assembly that the truss may have generated when
                        // we changed the design level or removes any instance of truss member in a set or missing seconday members
                        // This code doesn't check for this component if it contains primary support members
                        continue;
                    }
                }

                foreach (Piece importPiece in importSetPieces.Where(p => p.IsSelectedForImport))
                {
                    // First compare revision condition and the part details boolean
                    bool condition = (importPiece.Selected || importPiece.IsSelectedForImport) && importPiece.PartDetails.Any();

                    Piece piece = importPiece as Piece;

                    if (piece != null)
                    {
                        condition = condition || piece.RevisionComponentPieceCondition >= 0;
                    }

                    // Get all components that refer to item
                    List<Component> existingAssemblyComponents = importer.Item.ImportBranch.Components.Where(c => c.AssemblyID == set.AssemblyId).ToList();

                    // We don't want the imported item's master to be considered as a piece that belongs to an existing chord component (potentially recreated in the Production/Staging model)
                    if (shouldResolveImportPiecesForMasterTerm)
                    {
                        existingAssemblyComponents.AddRange(importer.MasterTerm.Components.Where(c => c.AssemblyID == set.AssemblyId));
                    }

                    // Get all component items that refer to pieces in sequence (i.e. piece 0 correspondes to piece 1, etc.)
                    List<ComponentItem> componentItemsForPiece = existingAssemblyComponents.SelectMany(c => c.Pieces).Where(cp =>
                                                                                                                                importPiece.IsSelectedForImport &&
                                                                                                                                cp.ID == importPiece.ID &&
                                                                                                                                condition &&
                                                                                                                                ((set.Pieces.Any(p => p.IsSetPiece) &&
                                                                                                                                cp.Group == set.Pieces.IndexOf(set.Pieces.Where(p => p.IsSetPiece && p.ID == importPiece.ID).DefaultIfEmpty().First()) &&
                                                                                                                                (cp.LayerPosition == importPiece.LShapePosition)) ||
                                                                                                                                ((set.Pieces.Any(p => p.IsSetPiece) == false) &&
                                                                                                                                ((cp.Group == 1 && cp.LayerPosition == 0) || (cp.Group == 0 && cp.LayerPosition == 1))))).ToList();

                    ResolvePartDetailMaterial(condition, importPiece, importer, shouldResolveImportPiecesForMasterTerm);

                    // if an existing component doesn't have such a piece then leave the piece as is
                    if (DoesExistingComponentHaveThisPiece(componentItemsForPiece, existingAssemblyComponents))
                    {
                        // Since we weren't able to match this piece to the existing component map the piece to the imported master's component
                        UpdatePieceComponentConnection(importer, piece, existingAssemblyComponents);

                        // Reset piece in every other members that refer to it
                        ResetComponentPiecesToNewImportPiece(componentItemsForPiece, existingAssemblyComponents);

                        // Reset layer position
                        ResetComponentPieceLayerPosition(componentItemsForPiece, set, importPiece);
                    }
                }
            }
        }

        private bool DoesExistingComponentHaveThisPiece(List<ComponentItem> componentItemsForPiece, List<Component> chordComponents)
        {
            // True when any matched entry belongs to a component that also holds at least one
            // piece.
            return (from cp in componentItemsForPiece
                    from c in chordComponents
                    from it in c.Pieces
                    where cp.Component.Id == c.Id
                    && it.Component.Id == c.Id
                    select it).Count() > 0;
        }

        private void UpdatePieceComponentConnection(ModelItemImporter<IModelTruss> importer, Piece piece, List<Component> chordComponents)
        {
            // Note the begin and end points are compared crosswise, so the master piece must run
            // opposite to the imported piece.
            var pieceForComponent = importer.MasterTerm.Pieces.Where(mp =>
                mp != null &&
                ((mp.Material.Id == piece.Material.Id) && (mp.SecondMaterial.Id == piece.SecondMaterial.Id)) &&
                mp.MasterID == piece.MasterID &&
                mp.EntityMemberType == piece.EntityMemberType &&
                System.Math.Abs(mp.WidthOffset - piece.WidthOffset) < 0.1 &&
                System.Math.Abs(mp.HeightOffset - piece.HeightOffset) < 0.1 &&
                mp.LengthOffset == piece.LengthOffset &&
                mp.MaterialSize.TheoreticalSize == piece.MaterialSize.TheoreticalSize &&
                mp.MaterialSize.ActualSize == piece.MaterialSize.ActualSize &&
                mp.Height == piece.Height &&
                mp.Length == piece.Length &&
                mp.BeginPoint.X == piece.EndPoint.X &&
                mp.BeginPoint.Y == piece.EndPoint.Y &&
                mp.BeginPoint.Z == piece.EndPoint.Z &&
                mp.EndPoint.X == piece.BeginPoint.X &&
                mp.EndPoint.Y == piece.BeginPoint.Y &&
                mp.EndPoint.Z == piece.BeginPoint.Z &&
                mp.Guid == piece.Guid &&
                mp.LayoutString == piece.LayoutString &&
                mp.OverrideReason == piece.OverrideReason &&
                mp.BracingLayoutString == piece.BracingLayoutString &&
                mp.ManufacturingLayoutString == piece.ManufacturingLayoutString &&
                mp.Color == piece.Color &&
                mp.Description == piece.Description &&
                mp.IsEnabled == piece.IsEnabled &&
                mp.IsLabelled == piece.IsLabelled &&
                mp.ItemCount == piece.ItemCount &&
                mp.FileItemNumber == piece.FileItemNumber &&
                mp.Orientation == piece.Orientation &&
                mp.LayerPosition == (mp.Material.Id != MgmtSchemeManagerBC.MetalTypeCoilId ? (short)0 : piece.LayerPosition) &&
                mp.LShapePosition == piece.LShapePosition &&
                mp.MasterID == piece.MasterID && mp.IsTransient == false);

            // Layer positions are rewritten on every item of every chord component, not only on
            // the matched piece.
            if (pieceForComponent.Count() > 0)
            {
                // If the number of components match for the chord member in use, no rearrangement required and
                // no piece layer position is changed
                foreach (Component chord in chordComponents)
                {
                    foreach (ComponentItem item in chord.Pieces)
                    {
                        // Web members never have their layer positions rearranged.
                        if (((Piece)pieceForComponent.First()).MasterID != TrussApi.MemberType.BWeb.Id &&
                            ((Piece)pieceForComponent.First()).MasterID != TrussApi.MemberType.LWeb.Id &&
                            ((Piece)pieceForComponent.First()).MasterID != TrussApi.MemberType.MWeb.Id &&
                            ((Piece)pieceForComponent.First()).MasterID != TrussApi.MemberType.NWeb.Id &&
                            ((Piece)pieceForComponent.First()).MasterID != TrussApi.MemberType.SWeb.Id &&
                            ((Piece)pieceForComponent.First()).MasterID != TrussApi.MemberType.OWeb.Id) // Chord/Assembly layer re-arrangement is not allowed in case of webs
                        {
                            item.LayerPosition = (short)piece.LayoutingPosition;
                        }
                    }
                }
            }
        }

        private void ResetComponentPiecesToNewImportPiece(List<ComponentItem> componentItemsForPiece, List<Component> chordComponents)
        {
            foreach (Component chord in chordComponents)
            {
                foreach (ComponentItem item in chord.Pieces)
                {
                    foreach (ComponentItem cp in componentItemsForPiece)
                    {
                        ResetComponentPieceToNewImportPiece(cp, item);
                    }
                }
            }
        }

        /// <summary>
        /// Only assembly components (AssemblyID above 0) whose group lies between the first and
        /// last L-shape pieces of the set are moved to layer 1, and only for L-shape position 1.
        /// </summary>
        private void ResetComponentPieceLayerPosition(List<ComponentItem> componentItemsForPiece, Set set, Piece piece)
        {
            foreach (ComponentItem cp in componentItemsForPiece)
            {
                if (cp.Component.AssemblyID > 0)
                {
                    var pieces = set.Pieces.Where(p => p.IsLShape);

                    if (pieces.Count() > 0)
                    {
                        if (cp.Group >= set.Pieces.IndexOf(set.Pieces.Where(p => p.IsLShape).First()) &&
                            cp.Group <= set.Pieces.IndexOf(set.Pieces.Where(p => p.IsLShape).Last()))
                        {
                            if (piece.LShapePosition == 1)
                            {
                                cp.LayerPosition = 1;
                            }
                        }
                    }
                }
            }
        }

        private void ResetComponentPieceToNewImportPiece(ComponentItem src, ComponentItem trg)
        {
            // Structure is copied only between entries with the same group, layer and assembly id.
            if (src.Group == trg.Group &&
                src.LayerPosition == trg.LayerPosition &&
                src.Component.AssemblyID == trg.Component.AssemblyID)
            {
                trg.CopyStructure(src);
            }
        }

        /// <summary>
        /// Fires event on each set removed
        /// </summary>
        /// <param name="item"></param>
        /// <param name="s"></param>
        private void OnEmptySetRemoved(Item item, Set s)
        {
            // Each subscriber is notified once per removed set; the set itself is not passed on.
            foreach (IItemContainerSetEventSubscriber subscriber in item.PopulationSubscribers.Where(p => p is IItemContainerSetEventSubscriber))
            {
                subscriber.OnEmptySetRemoved(item);
            }
        }

        /// <summary>
        /// Sets the material for the imported part detail pieces of a truss or terms to the material with the same shape
        /// </summary>
        /// <param name="pieceToBeProcessed">.</param>
        /// <param name="condition">.</param>
        /// <param name="importer">.</param>
        /// <param name="otherImportType">.</param>
        private void ResolvePartDetailMaterial(bool condition, Piece pieceToBeProcessed, ModelItemImporter<IModelTruss> importer, bool otherImportType)
        {
            Piece pieceForImport = pieceToBeProcessed as Piece;
            
            if (condition)
            {
                // Ensure that importing bracing part details does not override the existing material for the pieces - fix for 73604
                if (pieceForImport != null)
                {
                    // A bracing extension material is remapped only when its product shape differs
                    // from the piece's, keeping an existing matching material.
                    if (pieceForImport.ExtensionLineMaterialId != Guid.Empty)
                    {
                        LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct material = importer.MaterialLibrary.ProductBelongingTo(pieceForImport.ExtensionLineMaterialId);

                        if (material != null && material.ProductShape.ID != pieceForImport.ProductShapeId)
                        {
                            pieceForImport.ExtensionLineMaterialId = importer.MaterialMap.GetMaterialProductID(
                                pieceForImport.Material,
                                material.ProductShape.Name,
                                importer.MaterialLibrary);
                        }
                    }
                }
                
                // Each part detail takes the material of the piece's family that has the part
                // detail's shape.
                foreach (PartDetail p in pieceToBeProcessed.PartDetails)
                {
                    p.Material = importer.MaterialMap.GetMaterialProductID(
                        pieceToBeProcessed.Material,
                        p.MaterialProduct.ProductShape.Name,
                        importer.MaterialLibrary);
                }

                if (otherImportType && pieceForImport != null && pieceForImport.BracingLayoutString != null)
                {
                    // Picks the plate material at the smallest distance across all selected lists;
                    // the first of equal distances wins because the comparison is strict.
                    var maxDistance = double.MaxValue;
                    LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct materialWithMinDistance = null;
                
                    foreach (MatlListApplication app in importer.MaterialsSelected)
                    {
                        foreach (LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct mp in app.ModelingApplication.MaterialPlatesShowing)
                        {
                            var distance = importer.MaterialMap.GetDistance(pieceForImport.Material, mp.Id);

                            if (maxDistance > distance)
                            {
                                maxDistance = distance;
                                materialWithMinDistance = mp;
                            }
                        }
                    }
                
                    // No change is made when the selected lists show no plate materials.
                    if (materialWithMinDistance != null)
                    {
                        pieceForImport.ProductId = materialWithMinDistance.ParentProduct.Id;
                        pieceForImport.Material = materialWithMinDistance.Id;
                    }
                }
            }
        }
    }
}
