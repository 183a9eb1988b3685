using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Formulas
{
    /// <summary>
    /// Class containing properties which represent entity context which formulas can be applied to.
    /// </summary>
    public class FormulaCalculationContext
    {
        /// <summary>
        /// Gets or sets the estimating structure group id.
        /// </summary>
        public long? StructureId { get; set; }

        /// <summary>
        /// Get or sets the order transaction id.
        /// </summary>
        public long? OrderTransactionId { get; set; } 

        /// <summary>
        /// Gets or sets the id of the model for the piece.
        /// </summary>
        /// <value>The id of the model.</value>
        public Guid? ModelId { get; set; }

        /// <summary>
        /// Gets or sets the project id.
        /// </summary>
        /// <value>The project id.</value>
        public long ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the facility id.
        /// </summary>
        /// <value>The facility id.</value>
        public Guid FacilityId { get; set; }
    }
}
