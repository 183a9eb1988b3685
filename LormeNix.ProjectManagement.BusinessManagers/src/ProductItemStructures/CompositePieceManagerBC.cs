using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The formula values of a composite item's pieces (the add materials dialog and the item
    /// overview apply them when the composite's properties or formula change).
    /// </summary>
    public static class CompositePieceManagerBC
    {
        /// <summary>
        /// Works out each quantity and length formula of the pieces under the composite piece
        /// (nested composite pieces too) with the dynamic properties of the composite item and the
        /// piece's material: the quantity formula's number becomes the piece's quantity, the length
        /// formula's its actual length (and its stock length where that was the actual length).
        /// A formula that gives no number leaves the value as it was; the volumes and weight of
        /// each piece are worked out again.
        /// </summary>
        public static void SetCalculatedFormulaValuesForCompositePiece(CompositeItem compositeItem, CompositePiece compositePiece)
        {
            if (compositeItem == null || compositePiece == null)
            {
                return;
            }

            foreach (Piece piece in compositePiece.Pieces.ToList())
            {
                if (piece.AssociatedFormulas != null)
                {
                    foreach (AssociatedFormula associatedFormula in piece.AssociatedFormulas)
                    {
                        if (associatedFormula.FormulaType == AssociatedFormulaFormulaType.Quantity)
                        {
                            float? quantity = Calculate(associatedFormula, compositeItem, piece);
                            if (quantity.HasValue)
                            {
                                piece.Quantity = quantity.Value;
                            }
                        }
                        else if (associatedFormula.FormulaType == AssociatedFormulaFormulaType.Length)
                        {
                            float? length = Calculate(associatedFormula, compositeItem, piece);
                            if (length.HasValue)
                            {
                                bool stockFollowsActual = piece.StockLength == piece.ActualMeasurement;
                                piece.ActualMeasurement = length.Value;
                                if (stockFollowsActual)
                                {
                                    piece.StockLength = length.Value;
                                }
                            }
                        }
                    }
                }

                if (piece is CompositePiece childComposite)
                {
                    SetCalculatedFormulaValuesForCompositePiece(compositeItem, childComposite);
                }

                PieceManagerBC.CalculateVolumesAndWeight(piece);
            }
        }

        private static float? Calculate(AssociatedFormula associatedFormula, CompositeItem compositeItem, Piece piece)
        {
            Formula formula = associatedFormula.Formula;
            if (formula == null && associatedFormula.FormulaId != System.Guid.Empty)
            {
                formula = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().Get(associatedFormula.FormulaId);
            }

            if (formula == null)
            {
                return null;
            }

            Result result = formula.CalculateResult(new DynamicPropertyCalculatorProvider().GetCalculators(compositeItem, piece.MaterialKey));
            return result is NumberResult numberResult && !result.HasError ? (float?)numberResult.Value : null;
        }
    }
}
