/*
 * Computes nominal timber volume as the sum of length times nominal width times nominal depth,
 * over pieces whose material is one of six accepted kinds. The two public overloads differ only in
 * where pieces and lengths come from. One takes a truss's member pieces, with lengths from an
 * ITrussHelper. The other takes an entity item's factory-fitted pieces, with lengths read from the
 * piece or its material. A missing length or nominal dimension adds zero instead of failing.
 */
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;

namespace LormeNix.Integration.Nimbus.Export.DesignProperty
{
    public class NominalVolumeCalculator
    {
        public float CalculateNominalVolume(ITruss truss, ITrussHelper trussHelper)
        {
            // Pieces whose material is null or of another kind are filtered out before any length
            // lookup.
            return truss.Pieces.Members.AllPieces().Where(x => IsValidMaterial(x.Material)).Sum(piece =>
                CalculateNominalVolumeForMaterial(piece.Material, GetLength(piece, trussHelper)));
        }

        public float CalculateNominalVolume(IEntityItem entityItem)
        {
            return entityItem.GetAllFactoryFittedPieces().Where(x => IsValidMaterial(x.Material)).Sum(piece =>
                CalculateNominalVolumeForMaterial(piece.Material, GetLength(piece)));
        }

        private float CalculateNominalVolumeForMaterial(IMaterial material, float length)
        {
            var nominals = GetNominals(material);
            var nominalWidth = nominals.nominalWidth;
            var nominalDepth = nominals.nominalDepth;
            // Example: a length of 3000 with nominals 38 and 89 gives 3000*38*89 = 10,146,000 in
            // the input units; no unit conversion happens here.
            var nominalVolume = length * nominalWidth * nominalDepth;
            return nominalVolume;
        }
        
        private float GetLength(ITrussMember member, ITrussHelper trussHelper)
        {
            var length = trussHelper.GetMemberOverallLength(member);
            // A non-positive overall length from the helper falls back to the piece's own length,
            // so the member still counts.
            if (length <= 0)
            {
                length = GetLength(member);
            }

            return length;
        }
        
        private float GetLength(IPiece piece)
        {
            float length = 0;
            // Entity pieces carry their own length; other pieces use the material's length when
            // the material has one, else 0.
            if (piece is IEntityPiece entityPiece)
            {
                length = entityPiece.Length;
            }
            else
            {
                if (piece.Material is IHasLength hasLength)
                {
                    length = hasLength.Length;
                }
            }

            return length;
        }

        private (float nominalWidth, float nominalDepth) GetNominals(IMaterial material)
        {
            float nominalWidth = 0;
            float nominalDepth = 0;

            // A material without nominals yields 0 by 0, so its pieces add nothing even though
            // IsValidMaterial accepted them.
            if (material is IHasNominals nominals)
            {
                nominalDepth = nominals.NominalDepth;
                nominalWidth = nominals.NominalWidth;
            }

            return (nominalWidth, nominalDepth);
        }

        private bool IsValidMaterial(IMaterial material)
        {
            return material is IWoodMaterial
                   || material is IUserdefinedRectangular
                   || material is IUserdefinedIShape
                   || material is ISheet
                   || material is IUserdefinedStrip
                   || material is IIShapeEWP;
        }
    }
}
