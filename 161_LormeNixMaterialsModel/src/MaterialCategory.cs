using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A material category: its names, the units it is costed in, its shape (for user-defined
    /// categories), its applications and the stock-length range of its materials.
    /// </summary>
    public class MaterialCategory
    {
        private readonly Guid _id;
        private readonly string _name;
        private readonly string _description;
        private readonly string _note;
        private readonly bool _isStockLength;
        private readonly bool _canMaterialBeCreated;
        private readonly CostingUnitBaseType _unitBaseType;
        private readonly Guid _imagesId;
        private readonly bool _isPredefined;
        private readonly ShapeType _shapeType;
        private readonly ApplicationGroup _applicationGroup;
        private readonly bool _isObsolete;
        private readonly int _startLength;
        private readonly int _endLength;
        private readonly int _increment;

        public Guid Id => _id;
        public string Name => _name;
        public string Description => _description;
        public string Note => _note;
        public bool IsStockLength => _isStockLength;
        public bool CanMaterialBeCreated => _canMaterialBeCreated;
        public CostingUnitBaseType UnitBaseType => _unitBaseType;
        public Guid ImagesId => _imagesId;
        public bool IsPredefined => _isPredefined;
        public ShapeType ShapeType => _shapeType;
        public ApplicationGroup ApplicationGroup => _applicationGroup;
        public bool IsObsolete => _isObsolete;
        public int StartLength => _startLength;
        public int EndLength => _endLength;
        public int Increment => _increment;

        public MaterialCategory(Guid id, string name, string description, string note, bool isStockLength, bool canMaterialBeCreated, CostingUnitBaseType unitBaseType, Guid imagesId, bool isPredefined, ShapeType shapeType, ApplicationGroup applicationGroup, bool isObsolete, int startLength, int endLength, int increment)
        {
            _id = id;
            _name = name;
            _description = description;
            _note = note;
            _isStockLength = isStockLength;
            _canMaterialBeCreated = canMaterialBeCreated;
            _unitBaseType = unitBaseType;
            _imagesId = imagesId;
            _isPredefined = isPredefined;
            _shapeType = shapeType;
            _applicationGroup = applicationGroup;
            _isObsolete = isObsolete;
            _startLength = startLength;
            _endLength = endLength;
            _increment = increment;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(MaterialCategory item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _name == item._name
                && _description == item._description
                && _note == item._note
                && _isStockLength == item._isStockLength
                && _canMaterialBeCreated == item._canMaterialBeCreated
                && _unitBaseType == item._unitBaseType
                && _imagesId == item._imagesId
                && _isPredefined == item._isPredefined
                && _shapeType == item._shapeType
                && (_applicationGroup == null ? item._applicationGroup == null : _applicationGroup.Same(item._applicationGroup))
                && _isObsolete == item._isObsolete
                && _startLength == item._startLength
                && _endLength == item._endLength
                && _increment == item._increment;
        }
    }
}
