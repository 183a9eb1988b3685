/*
 * Bundles the inputs for an import into one read-only object. The constructor stores its seven
 * arguments in get-only properties, so a consumer can read them but never reassign them once the
 * object exists.
 */
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using System;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public class ImportTLArgs
    {
        /// <summary>
        /// Arguments are stored exactly as given, with no null or blank-path checks, so a bad value
        /// only fails where a consumer later uses that property.
        /// </summary>
        public ImportTLArgs(Structure structure, OrderTransaction orderTransaction, Project project, IPricingEngine pricingEngine, string mmdlFileLocation, string tlFileLocation, Guid shellId)
        {
            Structure = structure;
            OrderTransaction = orderTransaction;
            Project = project;
            ShellId = shellId;
            PricingEngine = pricingEngine;
            MMDLFileLocation = mmdlFileLocation;
            TLFileLocation = tlFileLocation;
        }

        public string MMDLFileLocation { get; }

        public OrderTransaction OrderTransaction { get; }

        public IPricingEngine PricingEngine { get; }

        public Project Project { get; }

        public Guid ShellId { get; }

        public Structure Structure { get; }

        public string TLFileLocation { get; }
    }
}
