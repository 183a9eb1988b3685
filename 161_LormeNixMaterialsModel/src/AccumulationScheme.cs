/*
 * Holds an accumulation scheme's id, name and description as read-only values; Same compares those
 * three and leaves the timestamp out.
 */
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using System;

namespace LormeNix.Materials.Model
{
    public class AccumulationScheme : IAccumulationScheme
    {
        private readonly Guid _id;
        private readonly Timestamp _timestamp;
        private readonly String _name;
        private readonly String _description;

        public Guid Id => _id;
        public Timestamp Timestamp => _timestamp;
        public string Name => _name;
        public string Description => _description;

        public AccumulationScheme(Guid id, string name, string description)
        {
            _id = id;
            // Every scheme built by this constructor starts with Timestamp.Empty, and no member
            // here changes it.
            _timestamp = Timestamp.Empty;
            _name = name;
            _description = description;
        }

        public Boolean Same(AccumulationScheme item)
        {
            if(this == item)
                return true;

            // item must not be null: a null argument gets past the reference check and throws on
            // reading its id.
            return _id == item._id 
                && _name == item._name 
                && _description == item._description;
        }
    }
}
