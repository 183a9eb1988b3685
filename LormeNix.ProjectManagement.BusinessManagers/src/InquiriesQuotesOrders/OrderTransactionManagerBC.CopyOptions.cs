using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// What a copied order transaction keeps by the user's copy options (the job creator, part
    /// 182), beside the project's and the structures' (their managers' ProcessCopyOptions).
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// Takes off a copied order transaction what the user's copy options leave behind: its
        /// user-defined values, its attachment folder, its invoice and supplier groups (always,
        /// where a structure is being created or copied into it: those groups name the source's
        /// structures), and its price lock where the options unlock prices. Its structures are the
        /// structure manager's to process.
        /// </summary>
        public void ProcessCopyOptions(OrderTransaction orderTransaction, User user, Facility facility, bool isCreateOrCopyStructureMode)
        {
            if (orderTransaction == null || user == null)
            {
                return;
            }

            UserCopyOptions options = user.CopyOptions;
            if (!options.HasFlag(UserCopyOptions.UserDefinedFields))
            {
                orderTransaction.UserDefinedValues.Clear();
            }

            if (!options.HasFlag(UserCopyOptions.Attachments))
            {
                orderTransaction.AttachmentPath = null;
            }

            if (isCreateOrCopyStructureMode || !options.HasFlag(UserCopyOptions.InvoiceGroups))
            {
                orderTransaction.GetInvoiceGroups().Clear();
            }

            if (isCreateOrCopyStructureMode || !options.HasFlag(UserCopyOptions.SupplierGroups))
            {
                orderTransaction.GetSupplierGroups().Clear();
            }

            if (options.HasFlag(UserCopyOptions.UnlockPrice))
            {
                orderTransaction.IsPriceLocked = false;
            }
        }
    }
}
