/*
 * Holds a set type, set number and defining truss id as a serializable, cloneable value compared
 * by all three fields. Equals and GetHashCode read the same fields, so equal instances hash alike;
 * the truss id is the only field that can change after construction, and changing it changes both.
 */
using System;
using LormeNix.EntityTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Serializable]
    public class SetRelationship : ICloneable
    {
        private EntitySetType _setType;
        private int _setNumber;
        private Guid _setDefiningTrussId;

        public EntitySetType SetType { get { return _setType; } }

        public int SetNumber { get { return _setNumber; } }

        public Guid SetDefiningTrussId 
        { 
            get { return _setDefiningTrussId; } 
            set { _setDefiningTrussId = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SetRelationship(EntitySetType setType, int setNumber, Guid setDefiningTrussId)
        {
            _setType = setType;
            _setNumber = setNumber;
            _setDefiningTrussId = setDefiningTrussId;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj) == true)
                return true;

            // Instances of classes derived from SetRelationship also pass this check and compare
            // by the same three fields.
            var typedObj = obj as SetRelationship;
            if (typedObj == null)
                return false;

            return (_setType == typedObj._setType &&
                    _setNumber == typedObj._setNumber &&
                    _setDefiningTrussId == typedObj._setDefiningTrussId);
                   
        }

        public override int GetHashCode()
        {
            // Lets the multiply-and-add steps wrap on overflow instead of throwing in checked
            // builds.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + _setType.GetHashCode();
                hash = hash * 31 + _setNumber;
                hash = hash * 31 + _setDefiningTrussId.GetHashCode();
                return hash;
            }
        }

        public object Clone()
        {
            // Shallow copy that carries the three fields over as they are.
            return this.MemberwiseClone();
        }
    }
}
