namespace LormeNix.Administration.BusinessEntities
{
    using System;

    /// <summary>
    /// The System.admin aware.
    /// </summary>
    public interface IRoundingAndWastageSchemeAware
    {
        /// <summary>
        /// Gets or sets the quantity rounding wastage scheme id.
        /// </summary>
        Guid? QuantityRoundingWastageSchemeId { get; set; }

        /// <summary>
        /// Gets or sets the length rounding wastage scheme id.
        /// </summary>
        Guid? LengthRoundingWastageSchemeId { get; set; }

        /// <summary>
        /// Gets or sets the cost wastage scheme id.
        /// </summary>
        Guid? CostWastageSchemeId { get; set; }
    }
}
