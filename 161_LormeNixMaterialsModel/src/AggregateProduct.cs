/*
 * Read-only record of an aggregate product, holding its id, texts, obsolete flag, material key,
 * unit of measure and two quantities, all set once through the constructor. Same checks for the
 * same instance first and then compares values one by one.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public class AggregateProduct
    {
        /// <summary>
        /// A fixed identifier belonging to the class as a whole rather than to any one instance; it
        /// takes no part in Same.
        /// </summary>
        public static readonly Guid TypeId = new Guid("3EF7DA5E-625A-4D19-B67B-A12B3B905C7E");

        private readonly Guid _id;
        private readonly string _name;
        private readonly string _description;
        private readonly string _parentAlias;
        private readonly Boolean _isObsolete;
        private readonly MaterialKey _materialKey;
        private readonly string _unitOfMeasure;
        /// <summary>
        /// Quantity and ActivationQuantity are stored as given; the constructor does no range
        /// check, so zero or negative values are kept.
        /// </summary>
        private readonly Int32 _quantity;
        private readonly Int32 _activationQuantity;

        public Guid Id => _id;
        public string Name => _name;
        public string Description => _description;
        public string ParentAlias => _parentAlias;
        public Boolean IsObsolete => _isObsolete;
        public MaterialKey MaterialKey => _materialKey;
        public string UnitOfMeasure => _unitOfMeasure;
        public Int32 Quantity => _quantity;
        public Int32 ActivationQuantity => _activationQuantity;


        public AggregateProduct(Guid id, 
            string name, 
            string description, 
            string parentAlias, 
            Boolean isObsolete, 
            MaterialKey materialKey, 
            string unitOfMeasure, 
            Int32 quantity,
            Int32 activationQuantity)
        {
            _id = id;
            _name = name;
            _description = description;
            _parentAlias = parentAlias;
            _isObsolete = isObsolete;
            _materialKey = materialKey;
            _unitOfMeasure = unitOfMeasure;
            _quantity = quantity;
            _activationQuantity = activationQuantity;
        }

        public Boolean Same(AggregateProduct item)
        {
            // The same instance returns true at once; otherwise a null item throws when its fields
            // are read.
            if (this == item)
                return true;

            return _id == item._id
                && _name == item._name
                && _description == item._description
                && _isObsolete == item._isObsolete
                && _materialKey == item._materialKey
                && _unitOfMeasure == item._unitOfMeasure
                && _quantity == item._quantity
                && _activationQuantity == item._activationQuantity;
        }
    }
}
