/*
 * Entity Framework entity for a transaction status row in BusinessMgmt.TransactionStatuses. Its
 * private setters mean values are only filled in when the row is loaded from the database.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Transactions
{
    [Table("BusinessMgmt.TransactionStatuses")]
    public sealed class StatusModel
    {
        #region Public Properties
        [Key]
        [Column("TransactionStatusesId")]
        public Guid Id { get; private set; }

        [Column("StatusName")]
        public string Name { get; private set; }

        [Column("IsSecure")]
        public bool IsSecure { get; private set; }
        #endregion
    }
}
