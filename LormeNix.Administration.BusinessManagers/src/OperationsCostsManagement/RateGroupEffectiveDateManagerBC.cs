using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of rate groups' effective dates.
    /// </summary>
    public class RateGroupEffectiveDateManagerBC : RootEntityManagerBC<RateGroupEffectiveDate, RateGroupEffectiveDateManagerBC>
    {
        protected override bool Realize(RateGroupEffectiveDate entity)
        {
            return true;
        }

        /// <summary>
        /// The rate type entries of the effective dates that the view shows, one for each rate type
        /// (the first met), so a new effective date starts with the same rate types.
        /// </summary>
        public static List<RateGroupEffectiveDateTypes> GetRateTypesAssignedToRateGroupEffectiveDate(ListCollectionView effectiveDatesView)
        {
            var assigned = new List<RateGroupEffectiveDateTypes>();
            if (effectiveDatesView == null)
            {
                return assigned;
            }
            foreach (RateGroupEffectiveDate effectiveDate in effectiveDatesView.OfType<RateGroupEffectiveDate>())
            {
                assigned.AddRange(effectiveDate.RateGroupEffectiveDateTypes.Where(entry => !assigned.Any(known => known.RateTypeId == entry.RateTypeId)));
            }
            return assigned;
        }
    }
}
