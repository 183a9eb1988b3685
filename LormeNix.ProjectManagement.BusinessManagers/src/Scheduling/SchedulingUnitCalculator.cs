using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// Works out the scheduling units of priced entities (the pricing details tables show them
    /// beside the pricing).
    /// </summary>
    public class SchedulingUnitCalculator
    {
        /// <summary>
        /// The lineal size of the items: each item's lineal foot scheduling unit size (in the feet or
        /// meters the facility's units are kept in) by the quantity given for it.
        /// </summary>
        public double CalculateUnitSizeInLinealFeetOrMeters(IDictionary<Item, int> itemsAndQuantities)
        {
            if (itemsAndQuantities == null)
            {
                return 0d;
            }

            decimal size = 0m;
            foreach (KeyValuePair<Item, int> pair in itemsAndQuantities)
            {
                SchedulingUnit unit = pair.Key?.SchedulingUnitsCollection?
                    .FirstOrDefault(u => u.SchedulingUnitType == SchedulingUnitType.LinearFoot);
                if (unit != null)
                {
                    size += unit.UnitSize * pair.Value;
                }
            }

            return (double)size;
        }
    }
}
