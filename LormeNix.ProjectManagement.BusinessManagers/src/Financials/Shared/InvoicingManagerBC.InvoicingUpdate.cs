using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The invoicing update the projects screens (part 182) call after a price changes.
    /// </summary>
    public partial class InvoicingManagerBC
    {
        /// <summary>
        /// Takes the paid, deposit and back charge amounts and works out the net due from the
        /// contract price with delivery; a missing invoicing is left alone.
        /// </summary>
        public void UpdateInvoicing(Invoicing invoicing, decimal contractPriceWithDelivery, decimal paidAmount, decimal depositAmount, decimal backChargeAmount)
        {
            if (invoicing == null)
            {
                return;
            }

            invoicing.PaidAmount = paidAmount;
            invoicing.DepositAmount = depositAmount;
            invoicing.BackChargeAmount = backChargeAmount;
            invoicing.UpdateNetDueAmount(contractPriceWithDelivery);
        }
    }
}
