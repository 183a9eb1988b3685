using System.Collections.Generic;

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// Entity class for LaborCost on an order.
    /// </summary>
    public class LaborCostData : IntData, ILaborWorkTypes
    {
        private Dictionary<string, object> _laborWorkTypes;

        /// <summary>
        /// Constructor to receive Id of the LaborCost on the order as a parameter.
        /// </summary>
        /// <param name="id"></param>
        public LaborCostData(long id)
            : base(id)
        {
            // Starts as an empty dictionary, so entries can be added right away. The setter can
            // still replace it with null.
            _laborWorkTypes = new Dictionary<string, object>();
        }

        public Dictionary<string, object> LaborWorkTypes
        {
            get { return _laborWorkTypes; }
            set { _laborWorkTypes = value; }
        }
    }
}
