using System;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductServices
{
    /// <summary>
    /// The contract of <see cref="TransactionServiceManagerBC"/>, as the projects shell (part 182)
    /// registers it.
    /// </summary>
    public interface ITransactionServiceManagerBC
    {
        TransactionService CreateTransactionService(BaseEntity parentEntity, Service service, IPricingEngine pricingEngine);

        BaseEntity GetParentOfService(TransactionService transactionService);
    }

    /// <summary>
    /// The manager controller of a transaction's services (the services of a facility put on a
    /// structure or set as items, stored through part 117's <c>TransactionServiceDAC</c>).
    /// </summary>
    public class TransactionServiceManagerBC : RootEntityManagerBC<TransactionService, TransactionServiceManagerBC>, ITransactionServiceManagerBC
    {
        protected override bool Realize(TransactionService entity)
        {
            return true;
        }

        /// <summary>
        /// A new transaction service of the service under the parent (a structure or a set): named
        /// and rounded as the service is, its ids those of the parent's structure and transaction,
        /// with a pricing record where a pricing engine is given. The caller adds it to the parent.
        /// </summary>
        public TransactionService CreateTransactionService(BaseEntity parentEntity, Service service, IPricingEngine pricingEngine)
        {
            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }

            var transactionService = new TransactionService(Guid.NewGuid())
            {
                Name = service.Name,
                ServicesId = service.Id,
                RoundingFactor = service.RoundingFactor,
                UnitOfMeasure = service.UnitOfMeasure,
            };

            switch (parentEntity)
            {
                case Structure structure:
                    transactionService.StructureId = structure.Id;
                    transactionService.OrderTransactionId = structure.TransactionsId;
                    transactionService.StructureDbId = structure.DatabaseId.GetValueOrDefault();
                    transactionService.OrderTransactionDbId = structure.TransactionsDbId;
                    break;
                case Set set:
                    transactionService.SetId = set.Id;
                    transactionService.SetDbId = set.DatabaseId;
                    transactionService.StructureId = set.StructureId;
                    transactionService.StructureDbId = set.StructureDbId;
                    transactionService.OrderTransactionId = set.OrderTransactionId;
                    transactionService.OrderTransactionDbId = set.OrderTransactionDbId;
                    break;
            }

            if (pricingEngine != null)
            {
                transactionService.GetPricings().Add(pricingEngine.CreatePricing(transactionService.Id, PricingOwnerType.Item));
            }

            return transactionService;
        }

        /// <summary>
        /// The structure, set or component item that holds the service, as for any item.
        /// </summary>
        public BaseEntity GetParentOfService(TransactionService transactionService)
        {
            return transactionService == null ? null : ItemManagerBC.GetParentByItem(transactionService);
        }

        /// <summary>
        /// Rounds the service's number of hours (its actual measurement) to the nearest step of its
        /// rounding factor: a quarter, half or whole hour, an eighth, quarter or sixteenth of a tick
        /// (unit), a whole quantity; none leaves it as entered.
        /// </summary>
        public static void RoundTransactionServiceNumberOfHours(TransactionService transactionService)
        {
            if (transactionService == null)
            {
                return;
            }

            double step;
            switch (transactionService.RoundingFactor)
            {
                case RoundingFactor.QuarterHour:
                case RoundingFactor.FourTicks:
                    step = 0.25;
                    break;
                case RoundingFactor.HalfHour:
                    step = 0.5;
                    break;
                case RoundingFactor.OneHour:
                case RoundingFactor.Quantity:
                    step = 1.0;
                    break;
                case RoundingFactor.EightTicks:
                    step = 0.125;
                    break;
                case RoundingFactor.SixteenTicks:
                    step = 0.0625;
                    break;
                default:
                    return;
            }

            double rounded = Math.Round(transactionService.ActualMeasurement / step, MidpointRounding.AwayFromZero) * step;
            transactionService.ActualMeasurement = (float)rounded;
        }
    }
}
