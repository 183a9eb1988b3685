using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Tract
{
    /// <summary>
    /// Represents an individual Plan from the Order Transaction 
    /// 
    /// NOTE.  DBA re-used the BusinessMgmt.Transactions to house the Trac/Configure Plan information
    /// </summary>
    [Table("BusinessMgmt.Transactions")]
    public sealed class TractPlanModel
    {
        /// <summary>
        /// Transactions_Id is the key that TractElevationModel.TransactionsId refers to.
        /// </summary>
        [Column("Transactions_Id")]
        [Key]
        public long DatabaseId { get; private set; }

		/// <summary>
		/// name of the plan
		/// </summary>
        [Column("PlanName")]
        public string? PlanName { get; private set; }

		/// <summary>
		/// reference number for the plan
		/// </summary>
        [Column("Reference")]
        public string? TransactionReference { get; set; }

        /// <summary>
        /// Plain column; no project navigation is mapped.
        /// </summary>
        [Column("Projects_Id")]
        public long ProjectsId { get; private set; }

        /// <summary>
        /// Private setter like the rest; only TransactionReference can be changed by callers.
        /// </summary>
        [Column("UseAlternateDesignPath")]
        public bool UseAlternateDesignPath { get; private set; }

        /// <summary>
        /// Concurrency token, as on the other tract models.
        /// </summary>
        [Timestamp]
        [Column("RecordVersion")] public byte[]? RecordVersion { get; private set; }
    }
}
