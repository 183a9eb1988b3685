/*
 * Represents a material part code that applies either to one facility or, when no facility id is
 * set, at system level. The constructors build the nested FacilityBlockPartCode from the material
 * id, stock length and length usage. PartCode and FacilityId can change later and report changes
 * through the base entity's OnPropertyChanged, while MaterialBlock stays fixed. The explicit
 * interface members expose the concrete values through their interface types.
 */
using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class FacilityPartCode : BaseEntity, IFacilityPartCode
    {
        private FacilityBlockPartCode _materialBlock;
        private FacilityPartCodeValue _partCode;
        private Guid? _facilityId;

        public FacilityBlockPartCode MaterialBlock
        {
            get { return _materialBlock; }
        }

        IFacilityBlockPartCode IFacilityPartCode.MaterialBlock => MaterialBlock;

        IFacilityPartCodeValue IFacilityPartCode.PartCode => PartCode;

        public FacilityPartCodeValue PartCode
        {
            get { return _partCode; }
            set
            {
                // Raises the change notification only when the value actually differs, so
                // assigning the current value produces no notification.
                if ( _partCode != value )
                {
                    _partCode = value;
                    OnPropertyChanged( "PartCode" );
                }
            }
        }

        public Guid? FacilityId
        {
            get { return _facilityId; }
            set
            {
                if ( _facilityId != value )
                {
                    _facilityId = value;
                    OnPropertyChanged( "FacilityId" );
                }
            }
        }

        public bool IsSystemLevel
        {
            // Derived on each read: setting FacilityId to null makes the code system level, and
            // any value makes it facility specific.
            get { return !_facilityId.HasValue; }
        }

        /// <summary>
        /// Leaves MaterialBlock, PartCode and FacilityId null, so IsSystemLevel is true.
        /// </summary>
        public FacilityPartCode() { }

        public FacilityPartCode(Guid materialsId, FacilityPartCodeValue partCode, 
                                float stockLength, Usage lengthUsage,  Guid? facilityId )
        {
            _partCode = partCode;
            _facilityId = facilityId;

            _materialBlock = new FacilityBlockPartCode(materialsId, lengthUsage, stockLength);
        }

        public FacilityPartCode( Guid id, Guid materialsId, FacilityPartCodeValue partCode, 
                                 float stockLength, Usage lengthUsage, Guid? facilityId, System.Data.SqlTypes.SqlBinary timeStamp )
            : base( id, null ) 
        {
            _partCode = partCode;
            _facilityId = facilityId;

            _materialBlock = new FacilityBlockPartCode( materialsId, lengthUsage, stockLength );
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Casts the usage enum to Usage by its numeric value, so the two enums must keep matching
        /// underlying values.
        /// </summary>
        public FacilityPartCode(Guid id, Guid materialsId, FacilityPartCodeValue partCode,
                                float stockLength, StockLengthUsageTypes lengthUsage, Guid? facilityId,
                                System.Data.SqlTypes.SqlBinary timeStamp )
            : this( id, materialsId, partCode, stockLength, (Usage)lengthUsage, facilityId, timeStamp )
        {
            
        }
    }
}
