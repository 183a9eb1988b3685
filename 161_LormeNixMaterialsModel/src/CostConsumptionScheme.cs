using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A cost wastage scheme of a block, which holds cost consumption rules.
    /// </summary>
    public class CostConsumptionScheme : ConsumptionScheme
    {
        public CostConsumptionScheme(Guid id, string name, string description, bool isObsolete)
            : base(id, name, description, isObsolete)
        {
        }

        public bool Same(CostConsumptionScheme item) => SameScheme(item);
    }
}
