using System;
using LormeNix.Common.BusinessEntities.Interfaces;

namespace LormeNix.Management.ApplicationFramework.AssociateParameters
{
    /// <summary>
    /// The customer of an associates parameter and the contacts chosen of it, as the DACs of the
    /// customer's associates read them.
    /// </summary>
    [Serializable]
    public class CustomerParameter : ICustomerParameter
    {
        public CustomerParameter(Guid customerId, Guid[] contactIds)
        {
            CustomerId = customerId;
            ContactIds = contactIds ?? new Guid[0];
        }

        public Guid CustomerId { get; set; }

        public Guid[] ContactIds { get; set; }
    }
}
