using LormeNix.Administration.BusinessEntities.Invoices;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Invoices
{
    /// <summary>
    /// The manager controller of payment terms.
    /// </summary>
    public class PaymentTermManagerBC : RootEntityManagerBC<PaymentTerm, PaymentTermManagerBC>
    {
        protected override bool Realize(PaymentTerm entity)
        {
            return true;
        }
    }
}
