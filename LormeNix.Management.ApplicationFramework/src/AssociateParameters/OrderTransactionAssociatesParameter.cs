using System;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Management.ApplicationFramework.AssociateParameters
{
    /// <summary>
    /// The associates parameter of an order transaction: its sales person, status and sales and
    /// delivery area, as the DACs of those associates read them.
    /// </summary>
    [Serializable]
    public class OrderTransactionAssociatesParameter : SupplyAssociatesParameter
    {
        public Guid EmployeeId { get; set; }

        public Guid OrderTransactionStatusId { get; set; }

        public Guid? SalesDeliveryAreaId { get; set; }

        /// <summary>The companies (vendors) of the transaction, whose associates the projects screens (part 182) list.</summary>
        public Guid[] VendorIds { get; set; }
    }
}
