using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A length wastage scheme of a block, which holds length consumption rules.
    /// </summary>
    public class LengthConsumptionScheme : ConsumptionScheme
    {
        public LengthConsumptionScheme(Guid id, string name, string description, bool isObsolete)
            : base(id, name, description, isObsolete)
        {
        }

        public bool Same(LengthConsumptionScheme item) => SameScheme(item);
    }
}
