using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A property that composite materials can carry, by name.
    /// </summary>
    public class CompositePropertyType
    {
        private readonly Guid _id;
        private readonly string _name;
        private readonly string _description;

        public Guid Id => _id;
        public string Name => _name;
        public string Description => _description;

        public CompositePropertyType(Guid id, string name, string description)
        {
            _id = id;
            _name = name;
            _description = description;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(CompositePropertyType item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _name == item._name
                && _description == item._description;
        }
    }
}
