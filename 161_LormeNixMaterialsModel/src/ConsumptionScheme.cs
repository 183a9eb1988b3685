using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// Base of the rounding and wastage schemes of a block (length, quantity and cost), which the
    /// providers store alike and tell apart by their scheme type.
    /// </summary>
    public abstract class ConsumptionScheme
    {
        private readonly Guid _id;
        private readonly string _name;
        private readonly string _description;
        private readonly bool _isObsolete;

        public Guid Id => _id;
        public string Name => _name;
        public string Description => _description;
        public bool IsObsolete => _isObsolete;

        protected ConsumptionScheme(Guid id, string name, string description, bool isObsolete)
        {
            _id = id;
            _name = name;
            _description = description;
            _isObsolete = isObsolete;
        }

        /// <summary>
        /// Whether item holds the same id, names and obsolete flag; a provider writes nothing for an
        /// unchanged scheme.
        /// </summary>
        protected bool SameScheme(ConsumptionScheme item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _name == item._name
                && _description == item._description
                && _isObsolete == item._isObsolete;
        }
    }
}
