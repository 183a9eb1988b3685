/*
 * Returns a decimal cost for a material category and key. The dimensions default to 0, the product
 * type to Framework and the stock-length usage to None.
 */
using LormeNix.Materials.Common;
using Daldaren.Materials;

namespace LormeNix.Integration.Nimbus.Services
{
    public interface ICostingService
    {
        decimal GetMaterialCost(MaterialCategory materialCategory, MaterialKey piece, float length = 0, float width = 0, float depth = 0, 
            CostConsumptionProductType costWastageProductType = CostConsumptionProductType.Framework,  
            StockLengthUsageTypes usage = StockLengthUsageTypes.None);
    }
}
