/*
 * Loads and saves the pieces of an item structure. When reading, the piece DAC reports each row's
 * type, and that type decides whether the composite piece's BC or the piece DAC builds the entity.
 * Nested pieces are then linked to their parent piece's Guid Id through database ids, and
 * GetPieces goes further by assembling a tree of top-level pieces per item with children attached
 * to composite pieces. The bulk insert, update and delete methods handle component members
 * separately from plain pieces, send them to PieceDAC in batches, and turn caught exceptions into
 * broken rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.Interface;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures.Interface;
using LormeNix.ProjectManagement.DataAccess;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ManagementApp.Interfaces;

using System.Collections.ObjectModel;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    public class PieceBC : ChildEntityBC<Piece>, ISaveBulkChangesBC
    {
        private const string Space = " ";
        /// <summary>
        /// Batch size for bulk insert and update: items are grouped by index / 100, so 250 entities
        /// give groups for indexes 0-99, 100-199 and 200-249, which means three DAC calls of 100,
        /// 100 and 50.
        /// </summary>
        private readonly int _maxPieceInsertUpdateCount = 100;

        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // The result is the same whatever the master container type, because a piece can be
            // owned either by an Item or by a CompositePiece.
            return new Type[] { typeof(Item), typeof(CompositePiece) };
        }

        public override IEnumerable<EntitiesInMasterContainer> GetEntities(TypedDataReader dataReader, Type masterContainerType)
        {
            // Looked up once before the loop, so every composite row in this reader is built by
            // the same BC instance.
            ICreateBatchLoadEntityBC compositePieceBC = BCMapper.Instance.GetBC(DataContext, typeof(CompositePiece).Name) as ICreateBatchLoadEntityBC;
            // Both types are seeded up front, so the returned sequence has an entry for each type
            // even when the reader yields no rows of one of them.
            Dictionary<Type, List<BaseEntity>> entityDictionary = new Dictionary<Type, List<BaseEntity>>();
            entityDictionary.Add(typeof(CompositePiece), new List<BaseEntity>());
            entityDictionary.Add(typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Piece), new List<BaseEntity>());
            List<EntitiesInMasterContainer> entityTypes = new List<EntitiesInMasterContainer>();
            ItemAndPieceType? pieceType = null;
            List<Piece> allPieces = new List<Piece>();
            // GetPieceType is asked once per row, and a null result ends reading.
            while ((pieceType = ((PieceDAC)DAC).GetPieceType(dataReader)).HasValue)
            {
                if (pieceType == ItemAndPieceType.CompositeMember)
                {
                    CompositePiece compositePiece = (CompositePiece)compositePieceBC.CreateBatchLoadEntity(dataReader);
                    entityDictionary[typeof(CompositePiece)].Add((BaseEntity)compositePiece);
                    allPieces.Add(compositePiece);
                }
                else
                {
                    var piece = ((PieceDAC)DAC).CreateBatchLoadEntity(dataReader);
                    entityDictionary[typeof(Piece)].Add((BaseEntity)piece);
                    allPieces.Add(piece);
                }
            }
            // This runs only after every row is read, because a child row can come before its
            // parent row, and the parent must already be in allPieces to be found.
            PopulateCompositePiecesWithParentId(allPieces);
            foreach (var entityType in entityDictionary)
            {
                // Each entry gets the same pair of parent types.
                entityTypes.Add(new EntitiesInMasterContainer(entityType.Key, GetParentTypesForChildrenOfMasterContainer(masterContainerType), entityType.Value));
            }
            return entityTypes;
        }

        public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            IList<BaseEntity> entities = new List<BaseEntity>();

            ItemAndPieceType? pieceType = null;
            while ((pieceType = ((PieceDAC)DAC).GetPieceType(dataReader)).HasValue)
            {
                if (pieceType == ItemAndPieceType.CompositeMember)
                {
                    // Unlike GetEntities, this method looks up the composite BC again for each
                    // composite row.
                    var compositePieceBC = BCMapper.Instance.GetBC(DataContext, typeof(CompositePiece).Name) as ICreateBatchLoadEntityBC;
                    // The result is cast to Piece so that composite and plain pieces share one
                    // list.
                    entities.Add((Piece)(CompositePiece)compositePieceBC.CreateBatchLoadEntity(dataReader));
                }
                else
                {
                    entities.Add((Piece)((PieceDAC)DAC).CreateBatchLoadEntity(dataReader));
                }
            }

            return entities;
        }

        private void PopulateCompositePiecesWithParentId(List<Piece> allPieces)
        {
            // Only pieces that know their parent's database id but not yet its Guid Id are picked,
            // so a ParentPiecesID that is already set is left as it is.
            var nestedPieces = allPieces.Where(p => p.ParentPiecesDbID.HasValue && !(p.ParentPiecesID.HasValue)).ToList();
            if (nestedPieces.Any())
            {
                foreach (var g in nestedPieces.GroupBy(p => p.ParentPiecesDbID))
                {
                    long parentPieceDbId = g.Key.Value;
                    // The parent is searched for only within this batch. If the batch does not
                    // contain it, the children keep a null ParentPiecesID. For example, children
                    // with ParentPiecesDbID 42 get the Id of the piece whose DatabaseId is 42.
                    Piece parentPiece = allPieces.FirstOrDefault(p => p.DatabaseId == parentPieceDbId);
                    if (parentPiece != null)
                    {
                        foreach (var childPiece in g)
                        {
                            childPiece.ParentPiecesID = parentPiece.Id;
                        }
                    }
                }
            }
        }

        public override Guid? UpdateClonedEntity(BaseEntity newEntity, BaseEntity parent, Hashtable saveAsEntityIdMapper)
        {
            Piece piece = newEntity as Piece;

            if (piece == null)
            {
                return null;
            }
            // The base clone update runs first, and its save-as id is what this method returns.
            // ItemsId is then set to the parent's Id whether that parent is an Item or some other
            // entity.
            var saveAsId = base.UpdateClonedEntity(piece, parent, saveAsEntityIdMapper);
            piece.ItemsId = parent.Id;
            Item item = parent as Item;
            if (item != null)
            {
                // The rebuild flag is copied only when it is true, so an item with IsRebuild false
                // leaves the piece's own value unchanged.
                if (item.IsRebuild)
                {
                    piece.IsRebuild = item.IsRebuild;
                }
            }
            return saveAsId;
        }

        /// <summary>
        /// Keeps pieces whose component member is flagged as members or sheathing. Pieces without a
        /// component member are skipped, and the order of the input is kept.
        /// </summary>
        public static Collection<object> GetMembers(Piece[] pieceList)
        {
            Collection<object> members = new Collection<object>();

            foreach (Piece piece in pieceList)
            {
                if (piece.ComponentMember != null)
                {
                    if (piece.ComponentMember.IsMembers || piece.ComponentMember.IsSheathing)
                    {
                        members.Add(piece);
                    }
                }
            }

            return members;
        }

        /// <summary>
        /// A null or empty sequence returns early without calling the DAC.
        /// </summary>
        public void PopulateNonComponentMemberForPieces(IEnumerable<Piece> pieces)
        {
            if (pieces != null && pieces.Any())
            {
                ((PieceDAC)DAC).PopulateNonComponentMemberForPieces(pieces);
            }
        }
        /// <summary>
        /// Keeps only pieces whose component member is flagged as plates. Pieces without a
        /// component member are skipped.
        /// </summary>
        public static Collection<object> GetPlates(Piece[] pieceList)
        {
            Collection<object> plates = new Collection<object>();

            foreach (Piece piece in pieceList)
            {
                if (piece.ComponentMember != null && piece.ComponentMember.IsPlates)
                {
                    plates.Add(piece);
                }
            }

            return plates;
        }

        #region PieceBC Members

        /// <summary>
        /// These before and after hooks do no work and report no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// When the array holds any ComponentMember, only those are inserted and the method
        /// returns. Otherwise Piece entities are inserted in batches. Arrays holding neither fall
        /// through to the base bulk insert.
        /// </summary>
        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            IList<BrokenRule> brokenRules = new List<BrokenRule>();

            try
            {
                if (entities.OfType<ComponentMember>().Any())
                {
                    // Pairs each member with its index and groups by index / 100 to form batches.
                    // The query is lazy, so the second loop below evaluates it again and gets the
                    // same batches.
                    var componentMemberGroup = entities.OfType<ComponentMember>().Select((item, inx) => new { item, inx }).GroupBy(x => x.inx / _maxPieceInsertUpdateCount).Select(g => g.Select(x => x.item));
                    foreach (var componentMembers in componentMemberGroup)
                    {
                        (DAC as PieceDAC).InsertComponentMembers(componentMembers, entityParentInfoCollection);
                    }
                    // Piece points are inserted only after every batch of members has been
                    // inserted.
                    foreach (var componentMembers in componentMemberGroup)
                    {
                        (DAC as PieceDAC).InsertComponentPiecePoints(componentMembers);
                    }
                    return brokenRules;
                }
                else if (entities.OfType<Piece>().Any())
                {
                    var pieceGroup = entities.OfType<Piece>().Select((item, inx) => new { item, inx }).GroupBy(x => x.inx / _maxPieceInsertUpdateCount).Select(g => g.Select(x => x.item));
                    foreach (var pieces in pieceGroup)
                    {
                        (DAC as PieceDAC).Insert(pieces.ToArray(), entityParentInfoCollection);
                    }
                    return brokenRules;
                }
            }
            catch (Exception ex)
            {
                // The exception becomes a single broken rule, and batches sent before the failure
                // are not undone here.
                brokenRules.Add(HandleException(ex));
                return brokenRules;
            }
            // Reached only when the array holds neither a ComponentMember nor a Piece.
            return base.InsertBulkChanges(entities, entityParentInfoCollection);
        }

        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            // Component members are updated in batches directly through the DAC. Any other array
            // has its Piece entities updated in batches through UpdateBulkChanges, and entities
            // that are not pieces are not passed on in that branch.
            if (entities.OfType<ComponentMember>().Any())
            {
                var componentMemberGroup = entities.OfType<ComponentMember>().Select((item, inx) => new { item, inx }).GroupBy(x => x.inx / _maxPieceInsertUpdateCount).Select(g => g.Select(x => x.item));
                // The try surrounds the whole loop, so the first exception stops the remaining
                // batches.
                try
                {
                    foreach (var componentMembers in componentMemberGroup)
                    {
                        (DAC as PieceDAC).UpdateComponentMembers(componentMembers.ToArray());
                    }
                }
                catch (Exception ex)
                {
                    brokenRules.Add(HandleException(ex));
                }
            }
            else
            {
                var pieceGroup = entities.OfType<Piece>().Select((item, inx) => new { item, inx }).GroupBy(x => x.inx / _maxPieceInsertUpdateCount).Select(g => g.Select(x => x.item));
                foreach (var pieces in pieceGroup)
                {
                    // Broken rules from every batch are collected and returned together.
                    brokenRules.AddRange(UpdateBulkChanges(pieces.ToArray()));
                }
            }
            return brokenRules;
        }

        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            IList<BrokenRule> brokenRules = new List<BrokenRule>();
            // Component members are deleted in a single DAC call without batching. Any other array
            // goes whole to DeleteBulkChanges.
            if (entities.OfType<ComponentMember>().Any())
            {
                try
                {
                    (DAC as PieceDAC).DeleteComponentMembers(entities.OfType<ComponentMember>().ToArray());
                }
                catch (Exception ex)
                {
                    brokenRules.Add(HandleException(ex));
                }
                return brokenRules;
            }
            return DeleteBulkChanges(entities);
        }

        /// <summary>
        /// The database validations report no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }
        #endregion
        /// <summary>
        /// Returns top-level pieces keyed by their ItemsId, with every composite piece's Pieces
        /// list filled recursively from the same reader.
        /// </summary>
        internal IDictionary<Guid, List<Piece>> GetPieces(TypedDataReader dataReader, IEnumerable<ComponentMember> componentMembers)
        {
            ICreateBatchLoadEntityBC compositePieceBC = BCMapper.Instance.GetBC(DataContext, typeof(CompositePiece).Name) as ICreateBatchLoadEntityBC;
            List<Piece> allPieces = new List<Piece>();
            Dictionary<Guid,List<Piece>> parentPieces = new Dictionary<Guid, List<Piece>>();
            Dictionary<Guid, List<Piece>> childPieces = new Dictionary<Guid, List<Piece>>();

            ItemAndPieceType? pieceType = null;
            while ((pieceType = ((PieceDAC)DAC).GetPieceType(dataReader)).HasValue)
            {

                Piece piece = null;
                if (pieceType == ItemAndPieceType.CompositeMember)
                {
                    piece = (Piece)compositePieceBC.CreateBatchLoadEntity(dataReader);
                }
                else
                {
                    piece = ((PieceDAC)DAC).CreateBatchLoadEntity(dataReader);
                    if (piece.ComponentMemberDbId.HasValue)
                    {
                        // Single throws unless componentMembers holds exactly one member with this
                        // database id.
                        piece.ComponentMember = componentMembers.Single(cm => cm.DatabaseId.Value == piece.ComponentMemberDbId.Value);
                    }
                }
                allPieces.Add(piece);
            }

            // This must run before the split below, because the split decides child or top-level
            // by ParentPiecesID.
            PopulateCompositePiecesWithParentId(allPieces);

            // Pieces with a parent Guid are grouped under that parent's Id, and all other pieces
            // are grouped under their item's Id as top-level pieces.
            foreach (Piece p in allPieces)
            {
                if (p.ParentPiecesID.HasValue)
                {
                    if (! childPieces.ContainsKey(p.ParentPiecesID.Value))
                    {
                        childPieces.Add(p.ParentPiecesID.Value, new List<Piece>());
                    }
                    childPieces[p.ParentPiecesID.Value].Add(p);
                }
                else
                {
                    if (!parentPieces.ContainsKey(p.ItemsId))
                    {
                        parentPieces.Add(p.ItemsId, new List<Piece>());
                    }
                    parentPieces[p.ItemsId].Add(p);
                }
            }

            // Recursion starts only from top-level composite pieces. Composite pieces nested
            // deeper are reached through AddPieces.
            foreach (Guid itemsId in parentPieces.Keys)
            {
                foreach (Piece p in parentPieces[itemsId])
                {
                    if (p is CompositePiece)
                    {
                        AddPieces(p as CompositePiece, childPieces);
                    }
                }
            }
            

            return parentPieces;
        }

        /// <summary>
        /// Appends the children stored under this composite's Id and then recurses into any child
        /// that is itself composite. For example, A holds B and C, and B holds D: A gets B and C,
        /// then B gets D. A composite with no entry keeps its list unchanged.
        /// </summary>
        private void AddPieces(CompositePiece compositePiece, Dictionary<Guid, List<Piece>> pieceDictionary)
        {
            if (pieceDictionary.ContainsKey(compositePiece.Id))
            {
                compositePiece.Pieces.AddRange(pieceDictionary[compositePiece.Id]);
                foreach (Piece p in compositePiece.Pieces)
                {
                    if (p is CompositePiece)
                    {
                        AddPieces(p as CompositePiece, pieceDictionary);
                    }
                }
            }
        }
    }
}
