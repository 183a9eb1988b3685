using System.Collections.Generic;
using System.Globalization;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The manager controller of composite items (the item screens' member list reads a
    /// composite's pieces through it).
    /// </summary>
    public class CompositeItemManagerBC : RootEntityManagerBC<CompositeItem, CompositeItemManagerBC>
    {
        protected override bool Realize(CompositeItem entity)
        {
            return true;
        }

        /// <summary>
        /// The pieces under the composite item's composite piece, depth first, each with its place
        /// in the hierarchy ("1", "1.1", "1.2", "2" ...): a piece that is itself a composite piece
        /// comes before its own pieces. Empty where the item has no composite piece.
        /// </summary>
        public List<KeyValuePair<Piece, string>> GetHierarchyForCompositeItem(CompositeItem compositeItem)
        {
            var result = new List<KeyValuePair<Piece, string>>();
            if (compositeItem?.CompositePiece != null)
            {
                AddPieces(compositeItem.CompositePiece, string.Empty, result);
            }

            return result;
        }

        private static void AddPieces(CompositePiece parent, string prefix, List<KeyValuePair<Piece, string>> result)
        {
            int position = 0;
            foreach (Piece piece in parent.Pieces)
            {
                position++;
                string place = prefix + position.ToString(CultureInfo.InvariantCulture);
                result.Add(new KeyValuePair<Piece, string>(piece, place));

                if (piece is CompositePiece childComposite)
                {
                    AddPieces(childComposite, place + ".", result);
                }
            }
        }
    }
}
