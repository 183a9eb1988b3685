using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of the rate types of a rate group's effective date.
    /// </summary>
    public class RateGroupEffectiveDateTypesManagerBC : ChildEntityManagerBC<RateGroupEffectiveDateTypes, RateGroupEffectiveDateTypesManagerBC>
    {
        protected override bool Realize(RateGroupEffectiveDateTypes entity)
        {
            return true;
        }

        /// <summary>
        /// A new rate type entry of the effective date, with no rate yet.
        /// </summary>
        public static RateGroupEffectiveDateTypes CreateRateGroupEffectiveDateTypes(RateType rateType, RateGroupEffectiveDate rateGroupEffectiveDate)
        {
            return new RateGroupEffectiveDateTypes(Guid.NewGuid(), rateType.Id, rateGroupEffectiveDate.Id, null, null, System.Data.SqlTypes.SqlBinary.Null)
            {
                RateType = rateType
            };
        }

        /// <summary>
        /// A new entry of the effective date for each active rate type of the block of the type
        /// (markup or discount) that the excluded entries do not name yet, by rate type name.
        /// </summary>
        public static EntityCollection<RateGroupEffectiveDateTypes> GetAvailableRateGroupEffectiveDateTypes(IConfigurationBlock block,
            IEnumerable<RateGroupEffectiveDateTypes> excludedEntities, RateGroupEffectiveDate rateGroupEffectiveDate, Guid typeId)
        {
            var available = new EntityCollection<RateGroupEffectiveDateTypes>();
            if (block == null)
            {
                return available;
            }

            var excludedIds = new HashSet<Guid>((excludedEntities ?? Enumerable.Empty<RateGroupEffectiveDateTypes>()).Select(entry => entry.RateTypeId));
            IEnumerable<RateType> rateTypes = ManagerBCMapper.Instance.GetManagerBC<RateTypeManagerBC, RateType>()
                .GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<RateType>()
                .Where(rateType => rateType.IsActive && rateType.TypeId == typeId && !excludedIds.Contains(rateType.Id))
                .OrderBy(rateType => rateType.Name);
            foreach (RateType rateType in rateTypes)
            {
                available.Add(CreateRateGroupEffectiveDateTypes(rateType, rateGroupEffectiveDate));
            }
            return available;
        }
    }
}
