using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of the tax rate types of tax rate groups.
    /// </summary>
    public class TaxRateGroupTypeManagerBC : ChildEntityManagerBC<TaxRateGroupType, TaxRateGroupTypeManagerBC>
    {
        protected override bool Realize(TaxRateGroupType entity)
        {
            return true;
        }

        /// <summary>
        /// A new entry of the tax rate group for each active tax rate type of the block (read from
        /// the database) that the group does not hold yet.
        /// </summary>
        public static EntityCollection<TaxRateGroupType> GetAvailableTaxRateGroupTypes(IConfigurationBlock block, IEnumerable<TaxRateGroupType> excludedEntities, BaseEntity taxRateGroup)
        {
            var available = new EntityCollection<TaxRateGroupType>();
            var taxRateTypes = ManagerBCMapper.Instance.GetManagerBC<TaxRateTypeManagerBC, TaxRateType>().GetByParent((BaseEntity)block, new List<TaxRateType>());
            var excludedIds = new HashSet<System.Guid>((excludedEntities ?? Enumerable.Empty<TaxRateGroupType>()).Select(entity => entity.TaxRateTypeId));
            foreach (TaxRateType taxRateType in taxRateTypes.Where(type => type.IsActive && !excludedIds.Contains(type.Id)))
            {
                available.Add(new TaxRateGroupType { TaxRateGroupId = taxRateGroup.Id, TaxRateTypeId = taxRateType.Id, TaxRateType = taxRateType });
            }

            return available;
        }
    }
}
