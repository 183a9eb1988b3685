/*
 * Models a piece that groups other pieces, which may themselves be composite, so a composite
 * item's material tree can nest to any depth; CompositeItem flattens this tree into its leaf
 * pieces. The child collection is deep-cloned when copying, reported as a named child collection
 * when changes are gathered, and remapped through the id dictionary when dependencies are
 * resolved, each extending the base handling.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Foundation.Utilities;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// The CompositePiece represents a piece in a CompositeItem.
    /// </summary>
    [Serializable]
    public class CompositePiece : Piece
    {
        /// <summary>
        /// Key under which changes in the child pieces are reported; it matches the backing field
        /// name.
        /// </summary>
        private const string PiecesFieldName = "_pieces";

        /// <summary>
        /// A list of pieces that makes up this CompositePiece.
        /// </summary>
        public EntityCollection<Piece> Pieces
        {
            get => _pieces;
            set
            {
                // Uses a reference comparison, so assigning the same collection instance raises no
                // notification.
                if (_pieces != value)
                {
                    _pieces = value;
                    OnPropertyChanged();
                }
            }
        }

        private EntityCollection<Piece> _pieces = new EntityCollection<Piece>();

        #region Constructors

        public CompositePiece()
        {
        }

        public CompositePiece(Guid id)
        : base(id)
        {
        }

        public CompositePiece(Guid id, long piecesDbId, long itemsDbId, Guid itemsId, MaterialKey materialKey, Guid? materialCategoriesId, CostingUnitBaseType basedUnitsType, decimal cost, string usage, float stockLength, float actualMeasurement, float? actualWidth, float? actualThickness, decimal unitCost, ItemAndPieceType pieceType, long? parentPiecesDbID, Guid? parentPiecesID, float quantity, SqlBinary timeStamp, Guid? modelEntityPieceId, double actualVolume, double nominalVolume, double weight)
        : base(id, piecesDbId, itemsDbId, itemsId, materialKey, materialCategoriesId, basedUnitsType, cost, usage, stockLength, actualMeasurement, actualWidth, actualThickness, unitCost, pieceType, parentPiecesDbID, parentPiecesID, quantity, timeStamp, modelEntityPieceId, actualVolume, nominalVolume, weight)
        {
            TimeStamp = timeStamp;
        }

        protected CompositePiece(CompositePiece toCopy)
        : base(toCopy)
        {
        }

        #endregion

        public override object Clone()
        {
            return new CompositePiece(this);
        }

        #region Interface Implementations

        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            base.CopyContentsTo(context, target);

            var castTarget = (CompositePiece)target;

            // Notification suppression follows the context flag during the copy and is cleared
            // afterwards. The children are deep-cloned so the copy does not share piece instances
            // with this one.
            castTarget._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);
            castTarget.Pieces = _pieces.DeepCloneList();
            castTarget._ignoreChangeNotifications = false;

            return true;
        }

        protected override LinkedCollection<ChangedEntity>? GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            LinkedCollection<ChangedEntity>? results;
            // A counterpart that is not a CompositePiece yields an empty result without consulting
            // the base.
            if (TryCastToEntityType<CompositePiece>(other, out var castTarget))
            {
                results = base.GetChangesFromChildren(context, other) ?? new LinkedCollection<ChangedEntity>();
                // Differences between the two child piece collections are recorded under the field
                // name constant.
                AddChildChanges(results, context, PiecesFieldName, _pieces, castTarget?._pieces);
            }
            else
            {
                results = new LinkedCollection<ChangedEntity>();
            }

            return results;
        }

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);
            var cast = (CompositePiece)copy;

            // Each child is replaced by its copy remapped through the id map. Writing the field
            // directly raises no change notification.
            cast._pieces = new(_pieces.Select(p => (Piece)p.GetCopy(idDictionary)).ToArray());
        }

        #endregion
    }
}
