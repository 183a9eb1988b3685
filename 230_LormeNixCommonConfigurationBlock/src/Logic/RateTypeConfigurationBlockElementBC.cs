/*
 * Copies rate types from one configuration block into another and saves filtered rate type
 * changes. Merge fetches the source block's discount rate types and then its markup rate types.
 * Both lookups go through the RateTypeBC that BCMapper returns for the current DataContext. Merge
 * passes each list to InsertElements for the destination and gathers the broken rules.
 * RenewElement gives a copied rate type a new Id and the target block's id. The protected overload
 * keeps the inserted and updated rate types of one type id for UpdateEntitiesToDatabase.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.OperationsCostsManagement;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Common.ConfigurationBlocks.Logic
{
    public class RateTypeConfigurationBlockElementBC : BaseConfigurationBlockElementBC
    {
        /// <summary>
        /// Entities that are not RateType are left untouched; a RateType gets a freshly generated
        /// Id and is moved to the given block.
        /// </summary>
        protected override void RenewElement(BaseEntity element, IConfigurationBlock block)
        {
            RateType newElement = element as RateType;
            if (newElement != null)
            {
                newElement.Id = Guid.NewGuid();
                newElement.ConfigurationBlockId = block.Id;
            }
        }
        private IList<RateType> GetDiscountRateTypes(Guid blockId)
        {
            RateTypeBC rateTypeBC = BCMapper.Instance.GetBC(DataContext, typeof(RateType).Name) as RateTypeBC;
            // Yields null when the block id is empty or no RateTypeBC is returned; otherwise the
            // block's rate types of the Discount kind.
            if (blockId != Guid.Empty && rateTypeBC != null)
            {
                return rateTypeBC.GetRateTypesByConfigurationBlock(blockId, SystemSelectionListItemIds.Discount);
            }
            return null;
        }
        private IList<RateType> GetMarkupRateTypes(Guid blockId)
        {
            RateTypeBC rateTypeBC = BCMapper.Instance.GetBC(DataContext, typeof(RateType).Name) as RateTypeBC;
            if (blockId != Guid.Empty && rateTypeBC != null)
            {
                // Same lookup as the discount variant, filtered on Markup instead.
                return rateTypeBC.GetRateTypesByConfigurationBlock(blockId, SystemSelectionListItemIds.Markup);
            }
            return null;
        }
        public override IList<BrokenRule> Merge(IConfigurationBlock source, IConfigurationBlock destination)
        {
            // A null destination returns null rather than an empty list.
            if (destination == null)
            {
                return null;
            }
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            brokenRules.AddRange(InsertElements<RateType>(destination, GetDiscountRateTypes(source.Id)));
            brokenRules.AddRange(InsertElements<RateType>(destination, GetMarkupRateTypes(source.Id)));
            return brokenRules;
        }

        protected IList<BrokenRule> Merge(IList<BaseEntity> insertedEntities, IList<BaseEntity> updatedEntities, IList<BaseEntity> deletedEntities, Guid type)
        {
            var filteredListInserted = GetEntitiesByType<RateType>(insertedEntities);
            var filteredListUpdated = GetEntitiesByType<RateType>(updatedEntities);
            List<RateType> rateTypesInserted = new List<RateType>();
            List<RateType> rateTypesUpdated = new List<RateType>();

            // Example: with type set to the markup id, an inserted discount rate type is dropped
            // and an inserted markup one is kept; the updated list is filtered the same way.
            foreach (var entity in filteredListInserted)
            {
                if (entity.TypeId == type)
                {
                    rateTypesInserted.Add(entity);
                }
            }
            foreach (var entity in filteredListUpdated)
            {
                if (entity.TypeId == type)
                {
                    rateTypesUpdated.Add(entity);
                }
            }
            return UpdateEntitiesToDatabase<RateType>(rateTypesInserted, rateTypesUpdated);
        }
    }
}
