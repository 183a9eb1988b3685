using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Business rules of an item's pieces (the projects shell's model import and item overview
    /// call it before a piece joins its item's pieces).
    /// </summary>
    public static class PieceManagerBC
    {
        /// <summary>
        /// Works out the piece's actual and nominal volumes and its weight from its quantity, its
        /// length and its material's section, in the piece's own units (inches, so cubic inches).
        /// The actual volume takes the piece's actual width and thickness (the material's when the
        /// piece has none); the nominal volume a lumber's nominal section (the actual one for other
        /// materials). The weight is the material's density times the actual volume, or its unit
        /// weight per piece when it has no density; a material with neither weighs nothing. Quantity
        /// is set first, since every value is for the whole quantity.
        /// </summary>
        public static void CalculateVolumesAndWeight(Piece piece)
        {
            if (piece == null)
            {
                return;
            }

            double length = piece.ActualMeasurement > 0f ? piece.ActualMeasurement : piece.StockLength;
            double quantity = piece.Quantity;
            IMaterialProduct material = piece.Material;

            double width = piece.ActualWidth ?? ((material as IHasWidth)?.Width ?? piece.Width);
            double thickness = piece.ActualThickness ?? ((material as IHasDepth)?.Depth ?? piece.Depth);
            double actualVolume = width * thickness * length * quantity;

            double nominalVolume = actualVolume;
            IHasNominals nominals = material as IHasNominals;
            if (nominals != null && nominals.NominalWidth > 0f && nominals.NominalDepth > 0f)
            {
                nominalVolume = (double)nominals.NominalWidth * nominals.NominalDepth * length * quantity;
            }

            double weight = 0d;
            IHasDensity density = material as IHasDensity;
            IHasWeight unitWeight = material as IHasWeight;
            if (density != null && density.Density > 0f)
            {
                weight = density.Density * actualVolume;
            }
            else if (unitWeight != null)
            {
                weight = unitWeight.Weight * quantity;
            }

            piece.ActualVolume = actualVolume;
            piece.NominalVolume = nominalVolume;
            piece.Weight = weight;
        }
    }
}
