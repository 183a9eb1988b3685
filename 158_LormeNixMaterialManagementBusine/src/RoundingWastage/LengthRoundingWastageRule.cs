/*
 * Holds one length-based rounding and wastage rule: optional scope ids (entity type subgroup,
 * application category, material category), a member type and a maximum length, plus the wastage,
 * stock and cost settings for that scope. The full constructor loads every value straight into the
 * fields, while each property setter goes through the inherited Set helper, and the three enum
 * setters drop undefined values. Copy returns a shallow clone that is given a new Id.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.Resources.Errors;
using LormeNix.EntityTypes;
using LormeNix.Common;

namespace LormeNix.MaterialManagement.BusinessEntities.RoundingWastage
{
    /// <summary>
    /// Represents a Length Based Rounding and Wastage Rule.
    /// </summary>
    [Serializable]
    public class LengthRoundingWastageRule :
        RoundingWastageRule,
        ILengthRoundingWastageRule
    {
        #region Fields

        /// <summary>
        /// The nullable Guid fields use null for "not set"; neither the constructor nor the setters
        /// turn null into Guid.Empty or the reverse.
        /// </summary>
        private Nullable<Guid> _entityTypeSubGroupID;
        /// <summary>
        /// Backs the Member property; the field name and the property name differ.
        /// </summary>
        private EntityTypeMember _memberType;
        private Nullable<Guid> _applicationCategoriesID;
        private Nullable<Guid> _materialCategoriesID;
        /// <summary>
        /// Plain float with no range check anywhere here, so zero or negative lengths are accepted.
        /// </summary>
        private float _maxLength;
        /// <summary>
        /// The enum fields change through their setters only when the new value is a defined
        /// member.
        /// </summary>
        private WastageTypeEnum _wastageType;
        private float _wastageValue;
        private StockTypeEnum _stockType;
        private float _stockValue;
        private CostTypeEnum _costType;
        #endregion

        #region "Constructors"

        /// <summary>
        /// Initializes a new instance of the <see cref="LengthRoundingWastageRule"/> class.
        /// </summary>
        public LengthRoundingWastageRule()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LengthRoundingWastageRule"/> class.
        /// </summary>
        /// <param name="scheme">The scheme.</param>
        public LengthRoundingWastageRule(LengthRoundingWastageScheme scheme)
            : base(scheme)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LengthRoundingWastageRule"/> class.
        /// </summary>
        /// <param name="rulesID">The rules ID.</param>
        /// <param name="schemesID">The schemes ID.</param>
        /// <param name="timestamp">The timestamp.</param>
        public LengthRoundingWastageRule(Guid rulesID, Guid schemesID, Nullable<Guid> entityTypeSubGroupID, EntityTypeMember memberType, Nullable<Guid> applicationCategoriesID, Nullable<Guid> materialCategoriesID, float maxLength, WastageTypeEnum wastageType, float wastageValue,
            StockTypeEnum stockType, float stockValue, CostTypeEnum costType, bool isObsolete, SqlBinary timestamp)
            : base(rulesID, schemesID, isObsolete, timestamp)
        {
            // These assignments bypass Set and the Enum.IsDefined checks, so values loaded through
            // this constructor, including undefined enum values, are kept exactly as passed.
            _entityTypeSubGroupID = entityTypeSubGroupID;
            _memberType = memberType;
            _applicationCategoriesID = applicationCategoriesID;
            _materialCategoriesID = materialCategoriesID;
            _maxLength = maxLength;
            _wastageType = wastageType;
            _wastageValue = wastageValue;
            _stockType = stockType;
            _stockValue = stockValue;
            _costType = costType;
        }

        #endregion

        #region "Properties"
        public Nullable<Guid> EntityTypeSubGroupID
        {
            get
            {
                return _entityTypeSubGroupID;
            }
            set
            {
                // The field is passed by ref so the inherited Set helper can write the new value
                // itself.
                Set(ref _entityTypeSubGroupID, value);
            }
        }

        public EntityTypeMember Member
        {
            get
            {
                return _memberType;
            }
            set
            {
                // The explicit name passed to Set is "EntityTypeMember", not the property name
                // Member.
                Set(ref _memberType, value, "EntityTypeMember");
            }
        }

        public Nullable<Guid> ApplicationCategoriesID
        {
            get
            {
                return _applicationCategoriesID;
            }
            set
            {
                Set(ref _applicationCategoriesID, value);
            }
        }

        public Nullable<Guid> MaterialCategoriesID
        {
            get
            {
                return _materialCategoriesID;
            }
            set
            {
                Set(ref _materialCategoriesID, value);
            }
        }

        public float MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                // Stored without any check against zero, negative values or NaN.
                Set(ref _maxLength, value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the wastage.
        /// </summary>
        /// <value>The type of the wastage.</value>
        public WastageTypeEnum WastageType
        {
            get
            {
                return _wastageType;
            }
            set
            {
                // An undefined value, such as an integer cast to WastageTypeEnum that has no named
                // member, is ignored silently. No exception is thrown and the previous value
                // stays.
                if (Enum.IsDefined(typeof(WastageTypeEnum), value))
                {
                    Set(ref _wastageType, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the wastage.
        /// </summary>
        /// <value>The value of the wastage.</value>
        public float WastageValue
        {
            get
            {
                return _wastageValue;
            }
            set
            {
                // WastageValue is stored without a range check, whatever WastageType is.
                Set(ref _wastageValue, value);
            }
        }

        public StockTypeEnum StockType
        {
            get
            {
                return _stockType;
            }
            set
            {
                // Same rule as WastageType: an undefined StockTypeEnum value is ignored without an
                // error.
                if (Enum.IsDefined(typeof(StockTypeEnum), value))
                {
                    Set(ref _stockType, value);
                }
            }
        }

        public float StockValue
        {
            get
            {
                return _stockValue;
            }
            set
            {
                // Stored as given, with no check against StockType.
                Set(ref _stockValue, value);
            }
        }

        public CostTypeEnum CostType
        {
            get
            {
                return _costType;
            }
            set
            {
                // An undefined CostTypeEnum value leaves _costType unchanged and throws nothing.
                if (Enum.IsDefined(typeof(CostTypeEnum), value))
                {
                    Set(ref _costType, value);
                }
            }
        }
        #endregion
        #region "Copy"
        /// <summary>
        /// Copy this instance.
        /// </summary>
        /// <returns>Copied object</returns>
        internal LengthRoundingWastageRule Copy()
        {
            // ShallowClone is inherited; the cast assumes it returns an instance of this runtime
            // type.
            LengthRoundingWastageRule clonedItem = (LengthRoundingWastageRule)ShallowClone();
            // A fresh Guid gives the copy an identity distinct from the source rule's Id; the
            // other fields are left as the clone has them.
            clonedItem._id = Guid.NewGuid();
            return clonedItem;
        }
        #endregion
    }
}
