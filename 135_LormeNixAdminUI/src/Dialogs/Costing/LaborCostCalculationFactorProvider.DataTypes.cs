using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    /// <summary>
    /// The data types of the constants that a calculation can take as its factor: the numeric ones.
    /// </summary>
    public partial class LaborCostCalculationFactorProvider
    {
        private static IEnumerable<DataType> GetConstantDataTypes()
        {
            return new[]
            {
                DataType.Numeric, DataType.Currency, DataType.Length, DataType.Percentage, DataType.Volume, DataType.Force,
                DataType.Int, DataType.WholeNumberPercent, DataType.Decimal, DataType.Int16, DataType.Double, DataType.Float,
                DataType.Long, DataType.Quantity
            };
        }
    }
}
