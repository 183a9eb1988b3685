using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A quantity rounding and wastage scheme of a block, which holds quantity consumption rules,
    /// and the application categories it is turned off for.
    /// </summary>
    public class QuantityConsumptionScheme : ConsumptionScheme
    {
        private readonly IEnumerable<Guid> _disabledApplications;

        public IEnumerable<Guid> DisabledApplications => _disabledApplications;

        public QuantityConsumptionScheme(Guid id, string name, string description, bool isObsolete, IEnumerable<Guid> disabledApplications)
            : base(id, name, description, isObsolete)
        {
            _disabledApplications = disabledApplications;
        }

        public bool Same(QuantityConsumptionScheme item) => SameScheme(item) && _disabledApplications.SequenceEqual(item._disabledApplications);
    }
}
