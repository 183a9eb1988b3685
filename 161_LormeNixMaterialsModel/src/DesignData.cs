using System;
using LormeNix.EngineeringInterfaces;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The engineering (design) properties of a material for one design code, held as XML of the
    /// named properties type.
    /// </summary>
    public class DesignData
    {
        private readonly Guid _id;
        private readonly Guid _materialId;
        private readonly byte _designCode;
        private readonly string _designValues;
        private readonly string _designValuesTypeName;
        private readonly DesignableTypes _designableTypes;

        public Guid Id => _id;
        public Guid MaterialId => _materialId;
        public byte DesignCode => _designCode;
        public string DesignValues => _designValues;
        public string DesignValuesTypeName => _designValuesTypeName;
        public DesignableTypes DesignableTypes => _designableTypes;

        public DesignData(Guid id, Guid materialId, byte designCode, string designValues, string designValuesTypeName, DesignableTypes designableTypes)
        {
            _id = id;
            _materialId = materialId;
            _designCode = designCode;
            _designValues = designValues;
            _designValuesTypeName = designValuesTypeName;
            _designableTypes = designableTypes;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(DesignData item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _materialId == item._materialId
                && _designCode == item._designCode
                && _designValues == item._designValues
                && _designValuesTypeName == item._designValuesTypeName
                && _designableTypes == item._designableTypes;
        }
    }
}
