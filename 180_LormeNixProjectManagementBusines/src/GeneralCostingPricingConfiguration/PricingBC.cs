/*
 * Handles Pricing child entities. Three enum-selected queries are forwarded to PricingDAC, and
 * bulk insert and update go to the base bulk helpers. Loading from a reader takes a separate DAC
 * path when the master container is InvoiceGroup and the base path for every other container.
 * Every bulk validation and before/after hook returns an empty rule list, so no pricing-specific
 * rule is raised at any save phase, and bulk Delete throws NotSupportedException.
 * GetPricingForItems indexes reader rows by owner database id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.Resources;
using LormeNix.ProjectManagement.DataAccess.GeneralCostingPricingConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.BC;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Core;

namespace LormeNix.ProjectManagement.BusinessLogic.GeneralCostingPricingConfiguration
{
    public class PricingBC : ChildEntityBC<Pricing>, ISaveBulkChangesBC
    {
        public enum CustomFunction
        {
            GetPricingToCalculateAvailableAmount,
            GetItemDeliveryCost,
            GetPricingToCalculateInvoiceGroupTotals,
        }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Confirms the enum is a PricingBC.CustomFunction before the cast on the next line.
            this.VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)(object)customFunction, parameters);
        }

        /// <summary>
        /// Typed entry point; the result stays null for unrecognised values unless the verifier
        /// throws.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            switch (customFunction)
            {
                case CustomFunction.GetPricingToCalculateAvailableAmount:
                    // Argument order is owner id, then owner type; the casts below depend on it.
                    this.VerifyParameters<Int64, PricingOwnerType>(customFunction, parameters);
                    result = GetPricingToCalculateAvailableAmount((Int64)parameters[0], (PricingOwnerType)parameters[1]);
                    break;
                case CustomFunction.GetItemDeliveryCost:
                    // Takes one argument, an array of item ids.
                    this.VerifyParameters<Int64[]>(customFunction, parameters);
                    result = GetItemDeliveryCost((Int64[])parameters[0]);
                    break;
                case CustomFunction.GetPricingToCalculateInvoiceGroupTotals:
                    // Argument order is the item id array, then the order transaction id.
                    this.VerifyParameters<Int64[], Int64>(customFunction, parameters);
                    result = GetPricingToCalculateInvoiceGroupTotals((Int64[])parameters[0], (Int64)parameters[1]);
                    break;
                default:
                    this.VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return result;
        }

        private Pricing GetPricingToCalculateAvailableAmount(Int64 owner_Id, PricingOwnerType ownerType)
        {
            // Each of these wrappers casts DAC to PricingDAC; any other DAC type would throw
            // InvalidCastException here.
            return ((PricingDAC)this.DAC).GetPricingToCalculateAvailableAmount(owner_Id, ownerType);
        }
        private IEnumerable<Pricing> GetItemDeliveryCost(Int64[] itemIds)
        {
            return ((PricingDAC)this.DAC).GetItemDeliveryCost(itemIds);
        }
        private IEnumerable<Pricing> GetPricingToCalculateInvoiceGroupTotals(Int64[] itemIds, Int64 orderTransactionId)
        {
            return ((PricingDAC)this.DAC).GetPricingToCalculateInvoiceGroupTotals(itemIds, orderTransactionId);
        }

        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // OrderTransaction This will be the case for Pricing assocaited only with the invoice group
            // Structure will be the case for Pricing assocaited ONLY with the structure
            // Set will be the case for Pricing assocaited ONLY with the structuredelivery group
            // Item is geometry and Manifests so this is for piece pricing in the production group or for the structure delivery group
            // InvoiceGroup is for the header level pricing
            return new Type[] { typeof(BusinessEntities.InquiriesQuotesOrders.OrderTransaction), typeof(BusinessEntities.ProductItemStructures.Structure), typeof(BusinessEntities.ProductItemStructures.Set), typeof(BusinessEntities.ProductItemStructures.Item), typeof(InvoiceGroup), typeof(BusinessEntities.ProductItemStructures.Option) };
        }

        #region ISaveBulkChangesBC Members

        /// <summary>
        /// The six hooks below each return a new empty list, so none of them blocks or reports
        /// anything during a bulk save.
        /// </summary>
        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion

        #region IBulkChangesBC Members

        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // Parent info is passed through so that new pricing rows can be linked to one of the
            // parent types listed above.
            return this.InsertBulkChanges(entities, entityParentInfoCollection);
        }

        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            return this.UpdateBulkChanges(entities);
        }

        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            // Bulk deletion of Pricing through this interface always throws; deletes need a
            // different route.
            throw new NotSupportedException();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Both ValidateForDatabaseInsert overloads, with and without parent info, accept every
        /// entity.
        /// </summary>
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion

        public override IEnumerable<EntitiesInMasterContainer> GetEntities(TypedDataReader dataReader, Type masterContainerType)
        {
            //The pricing objects for the InvoiceGroupContainer are being set on demand (just for costing 
            //and only for returned csvs). In this way a logic will be applied based upon the requested 
            //result document. This logic can be found in OrderTransaction.LoadInvoiceGroupCostingResults.
            if (masterContainerType != typeof(InvoiceGroup))
                return base.GetEntities(dataReader, masterContainerType);

            // For InvoiceGroup the result has a single entry. It uses the dedicated DAC factory
            // and the same six parent types returned for any container.
            List<EntitiesInMasterContainer> emcList = new List<EntitiesInMasterContainer>();
            IEnumerable<Pricing> pricingEntities = ((PricingDAC)(DAC)).CreatePricingEntitiesForInvoiceGroupContainer(dataReader);
            emcList.Add(new EntitiesInMasterContainer(typeof(Pricing), GetParentTypesForChildrenOfMasterContainer(masterContainerType), pricingEntities));
            return emcList;
        }

        internal IDictionary<Int64, Pricing> GetPricingForItems(TypedDataReader dataReader)
        {
            // ToDictionary throws ArgumentException if two rows share an OwnerDbId, so the reader
            // must yield at most one pricing per owner. For example, owners 10 and 11 give keys 10
            // and 11, and an empty reader gives an empty dictionary.
            return DAC.CreateEntities(dataReader).Cast<Pricing>().ToDictionary(pr => pr.OwnerDbId, pr => pr);
        }
    }
}
