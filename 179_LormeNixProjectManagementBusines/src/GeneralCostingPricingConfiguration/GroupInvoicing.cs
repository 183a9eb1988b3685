using LormeNix.Infrastructure.Entity;
using System;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration
{
    /// <summary>
    /// Class representing an Invoicing which is directly associated with a Group.
    /// </summary>
    [Serializable]
    public sealed class GroupInvoicing : Invoicing
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupInvoicing"/> class.
        /// </summary>
        public GroupInvoicing() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupInvoicing"/> class.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        public GroupInvoicing(Guid groupId) : base(groupId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupInvoicing"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="databaseId">The database id.</param>
        /// <param name="groupId">The group id.</param>
        /// <param name="groupDatabaseId">The group database id.</param>
        /// <param name="paidAmount">The paid amount.</param>
        /// <param name="depositAmount">The deposit amount.</param>
        /// <param name="backChargeAmount">The back charge amount.</param>
        /// <param name="netDueAmount">The net due amount.</param>
        /// <param name="taxAmount">The tax amount.</param>
        /// <param name="timestamp">The timestamp.</param>
        public GroupInvoicing(Guid id, long databaseId, Guid groupId, long groupDatabaseId, decimal paidAmount, 
            decimal depositAmount, decimal backChargeAmount, decimal netDueAmount, decimal taxAmount, SqlBinary timestamp) 
            : base(id, databaseId, groupId, groupDatabaseId, paidAmount, depositAmount, backChargeAmount, netDueAmount, taxAmount, timestamp)
        {
        }

        #endregion
    }
}
