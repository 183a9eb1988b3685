using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The value of one composite property on a material, possibly given by a formula, and whether
    /// the material's consumer may change it.
    /// </summary>
    public class CompositePropertyValue
    {
        private readonly Guid _id;
        private readonly Guid _compositePropertyTypeId;
        private readonly string _value;
        private readonly bool _isModifiable;
        private readonly Guid _formulaId;

        public Guid Id => _id;
        public Guid CompositePropertyTypeId => _compositePropertyTypeId;
        public string Value => _value;
        public bool IsModifiable => _isModifiable;
        public Guid FormulaId => _formulaId;

        public CompositePropertyValue(Guid id, Guid compositePropertyTypeId, string value, bool isModifiable, Guid formulaId)
        {
            _id = id;
            _compositePropertyTypeId = compositePropertyTypeId;
            _value = value;
            _isModifiable = isModifiable;
            _formulaId = formulaId;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(CompositePropertyValue item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _compositePropertyTypeId == item._compositePropertyTypeId
                && _value == item._value
                && _isModifiable == item._isModifiable
                && _formulaId == item._formulaId;
        }
    }
}
