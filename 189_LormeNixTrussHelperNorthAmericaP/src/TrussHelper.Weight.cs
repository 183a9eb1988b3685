// Written for part 189: the truss weight that TrussHelper.GetTrussWeight(ITruss) hands on to.
namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    using System.Linq;
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using LormeNix.Pieces;

    public partial class TrussHelper
    {
        /// <summary>
        /// The weight of one truss: each existing member's volume by its material's density (a
        /// member on the truss's own layer once for every ply), and each real plated connection's
        /// plates by the plate's weight. With material discounting, the members whose material the
        /// pieces estimate leaves out (repairs, brackets, ...) are left out here too. The repair
        /// gussets of the truss are counted into nbrRepairPlates.
        /// </summary>
        public float GetTrussWeight(TrussBase.ITruss truss, bool useMaterialDiscounting, out int nbrRepairPlates)
        {
            nbrRepairPlates = 0;
            var northAmericaTruss = truss as LormeNix.Truss.Truss;
            if (northAmericaTruss == null)
            {
                return 0.0f;
            }

            float weight = 0.0f;
            int plies = northAmericaTruss.Defaults.Basics.Plies;
            for (Member member = northAmericaTruss.Pieces.FirstTrussMember; member != null; member = member.NextMember)
            {
                if (!member.Exist || (useMaterialDiscounting && !IsMemberMaterialIncluded(member)))
                {
                    continue;
                }
                float density = member.Material is IHasDensity withDensity ? withDensity.Density
                    : member.Material is IWoodMaterial wood ? wood.Density : 0.0f;
                weight += GetMemberVolume(member) * density * (member.Layer == 0 ? plies : 1);
            }

            foreach (IPlatedConnection connection in northAmericaTruss.Pieces.Plates.AllPieces())
            {
                if (connection != null && !connection.IsFictitious && connection.Plate is LormeNix.MaterialManagement.BusinessEntities.Plate plate)
                {
                    weight += plate.Weight * connection.NumberOfPlates;
                }
            }

            nbrRepairPlates = northAmericaTruss.Pieces.RepairGussets.Count();
            return weight;
        }
    }
}
