namespace LormeNix.Materials.API
{
  /// <summary>
  /// This class is use to determine what cost data should be collectedfor a piece of material.
  /// </summary>
   public sealed class MaterialCostParams
   {
      /// <summary>
      /// The length fields start at zero and are filled in by the costing calculation, so zero
      /// means no result yet.
      /// </summary>
      public MaterialCostParams()
      {
         // CostUsage writes through to StockLengthUsage, so this resets the shared stock length
         // usage to the enum's zero value.
         CostUsage = default(MaterialManagement.BusinessInterfaces.Usage);
      }

      /// <summary>
      /// This property determines whether the alternate cost for the material should be used
      /// </summary>
      public bool UseAlternateCost { get; set; } = false;

      /// <summary>
      /// This property determines whether to consider the length rounding and wastage rules. 
      /// Partial audit trail cost information is contained when this flag is set to true. 
      /// </summary>
      public bool UsePartialCost { get; set; } = true;

      /// <summary>
      /// The property specifies the actual length of the material.Initial value is 0.
      /// </summary>
      public float ActualLength { get; set; } = 0;

      /// <summary>
      /// The property specifies the usage (discrete only,pro-rated only, or both) for costing. Initial value is 0.
      /// </summary>
      public MaterialManagement.BusinessInterfaces.Usage CostUsage
      {
         // CostUsage and StockLengthUsage share one stored value, so setting either changes what
         // both return.
         get => (MaterialManagement.BusinessInterfaces.Usage)StockLengthUsage;
         set => StockLengthUsage = (Materials.Common.StockLengthUsageTypes)value;
      }

      /// <summary>
      /// The property specifies the usage (discrete only,pro-rated only, or both) for costing. Initial value is 0.
      /// </summary>
      public Materials.Common.StockLengthUsageTypes StockLengthUsage { get; set; }

      /// <summary>
      /// The property provides a reference to the yield rule used for obtaining cost.
      /// </summary>
      public Materials.ModelAccess.LengthConsumptionRuleHandle LengthRoundingWastageRule { get; set; } = null;

      /// <summary>
      /// The intermediate result from the length round and waste calculation (before buying any multiples).
      /// </summary>
      public float StockLength { get; set; } = 0;

      /// <summary>
      /// What the final consumption will be after rounding to buy additional multiples.
      /// <para>This number will always be at least StockLength.</para>
      /// </summary>
      public float WastageLength { get; set; } = 0;

      /// <summary>
      /// The final length to be used for cost/price caluclations.
      /// <para>This number will always be the same as, or greater than, WastageLength.</para>
      /// </summary>
      public float CostingLength { get; set; } = 0;

      /// <summary>
      /// The resulting cost from the cost rules.
      /// <para>This is a percent of the entire stock length.</para>
      /// </summary>
      public float PercentCost { get; set; } = 0;
   }
}
