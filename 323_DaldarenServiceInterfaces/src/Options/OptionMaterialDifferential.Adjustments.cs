namespace Daldaren.ServiceInterfaces.Options
{
    using System;
    using Shared.BOM;

    /// <summary>
    /// This object represents a single material line, as well its differential (how much it adds/subtracts from the total cost) due to options
    /// being active.  Each material line may theoretically be modified by multiple options.  Options correlate to this differential.
    /// </summary>
    public partial class OptionMaterialDifferential
    {
        /// <summary>
        /// Indexes the incoming truss array 
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Costs to be added/subtracted with base price
        /// </summary>
        public double CostAdjust { get; set; }

        /// <summary>
        /// Quantity of parts (in total) belonging to the option (add = positive, remove = negative)
        /// </summary>
        public int QuantityAdjust { get; set; }

        /// <summary>
        /// Adjusting raw material long for differential estimates
        /// </summary>
        public double RawLength { get; set; }

        /// <summary>
        /// Adjusting raw material area for differential estimates
        /// </summary>
        public double RawArea { get; set; }

        /// <summary>
        /// Adjusting raw material volume for differential estimates
        /// </summary>
        public double RawVolume { get; set; }

        /// <summary>
        /// Adjusting required long for differential estimates
        /// </summary>
        public double RequiredLength { get; set; }

        /// <summary>
        /// Adjusting required area for differential estimates
        /// </summary>
        public double RequiredArea { get; set; }

        /// <summary>
        /// Adjusting required volume for differential estimates
        /// </summary>
        public double RequiredVolume { get; set; }

        /// <summary>
        /// Weight for a multiple item
        /// </summary>
        public double Weight { get; set; }

        /// <summary>
        /// Count for multiples
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Length for multiples
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Area for multiples
        /// </summary>
        public double Area { get; set; }

        /// <summary>
        /// Volume for additional items
        /// </summary>
        public double Volume { get; set; }
    }
}
