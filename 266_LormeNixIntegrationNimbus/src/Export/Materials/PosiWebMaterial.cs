/*
 * Collects posi member pieces and exports one adapter per posi material, with the quantity derived
 * from how many members use it. TryAddMaterial stores each member with a weighted count, halved
 * for the full, near and far styles. GetMaterialAdapters sums these counts per material, rounds up
 * to a whole number and prices the result through the costing service. The material is reached
 * through each member's PosiInfo, not through the piece's own material.
 */
using BelvoDex.Gateways.Designer.Client.Export;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using LormeNix.Integration.Nimbus.Export.Catalogues;
using LormeNix.Integration.Nimbus.PamirModels;
using LormeNix.FabricatedItems;
using LormeNix.Integration.Nimbus.Services;
using Daldaren.Materials;

namespace LormeNix.Integration.Nimbus.Export.Materials
{
    /// <summary>
    /// Provides handling for PosiWeb materials.
    /// </summary>
    internal class PosiWebMaterial : IMaterialAdder
    {
        private readonly ICostingService _costingService;
        /// <summary>
        /// A tuple equal to one already stored, meaning the same member and the same weighted
        /// count, is not added again, so it is not counted twice.
        /// </summary>
        private HashSet<(IPosiMember piece, decimal quantity)> _posiMembers = new HashSet<(IPosiMember piece, decimal quantity)>();

        /// <summary>
        /// Initialises a new instance of the <see cref="PosiWebMaterial"/> class.
        /// </summary>
        /// <param name="costingService">The costing service</param>
        public PosiWebMaterial(ICostingService costingService)
        {
            _costingService = costingService;
        }

        /// <summary>
        /// Try mark piece passed as a posi web
        /// </summary>
        /// <param name="piece">Fabricated item that we are attempting to add</param>
        /// <param name="stockLength"></param>
        /// <returns>True if piece has valid material, otherwise false</returns>
        public bool TryAddMaterial(IPiece piece, int quantity, decimal stockLength, decimal overallLength)
        {
            if (piece is IPosiMember posi)
            {
                // Starts from the given quantity; stock and overall length are not used.
                decimal totalLength = quantity;
                if(posi.PosiStyle == PosiStyle.FULL_POSI || posi.PosiStyle == PosiStyle.NEAR_POSI || posi.PosiStyle == PosiStyle.FAR_POSI)
                {
                    // For example, quantity 3 of a full style gives 1.5, while other styles keep
                    // 3.
                    totalLength *= 0.5m;
                }

                _posiMembers.Add((posi, totalLength));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get materials associated with this object
        /// </summary>
        /// <returns>Materials associated with this object</returns>
        public IEnumerable<IMaterialAdapter> GetMaterialAdapters()
        {
            var posiMembers = new List<IMaterialAdapter>();

            // Groups by the posi material id, so members of different styles but one material are
            // counted together.
            foreach (var posi in _posiMembers.GroupBy(p => p.piece.PosiInfo.PosiMaterial.Id))
            {
                var material = posi.First().piece.PosiInfo.PosiMaterial;
                // The price is applied per unit of the rounded count, and zero dimensions are
                // passed, so only the material key affects it.
                var pricePerMetre = _costingService.GetMaterialCost(MaterialCategory.SteelMaterial,
                                                                    material.MaterialKey,
                                                                    0,
                                                                    0,
                                                                    0,
                                                                    CostConsumptionProductType.Unit,
                                                                    StockLengthUsageTypes.Regular);
                
                                                                
                // The summed weighted count is rounded up before use: 1.5 plus 2 gives 3.5,
                // exported as quantity 4 with a total price of four times the unit price. The cast
                // to int follows Ceiling, which has already made the value whole.
                var posiMemberGroup = new PosiWebAdapter(material,                                                                                              
                                                         pricePerMetre,
                                                         pricePerMetre * (int)(System.Math.Ceiling(posi.Sum(p => p.quantity))),
                                                         (int)(System.Math.Ceiling(posi.Sum(p => p.quantity))));
                            

                posiMembers.Add(posiMemberGroup);
            }

            return posiMembers;
        }
    }
}
