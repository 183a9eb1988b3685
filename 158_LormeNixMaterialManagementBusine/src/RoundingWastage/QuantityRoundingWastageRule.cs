using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

namespace LormeNix.MaterialManagement.BusinessEntities.RoundingWastage
{
    /// <summary>
    /// Represents a Rounding and Wastage Rule for a specific Material in a specified Material Category.
    /// </summary>
    [Serializable]
    public class QuantityRoundingWastageRule : 
        RoundingWastageRule,
        IQuantityRoundingWastageRule
    {
        #region Fields

        /// <summary>
        /// This is assigned only through the constructors, because MaterialCategoriesID has no
        /// setter.
        /// </summary>
        private Guid _materialCategoriesID;
        private Nullable<Guid> _applicationCategoriesID;
        private Guid _materialsID;
        private WastageTypeEnum _wastageType;
        private float _wastageValue;
        #endregion

        #region "Constructors"

        /// <summary>
        /// Initializes a new instance of the <see cref="QuantityRoundingWastageRule"/> class.
        /// </summary>
        public QuantityRoundingWastageRule()            
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuantityRoundingWastageRule"/> class.
        /// </summary>
        /// <param name="scheme">The schemes.</param>
        /// <param name="materialCategoriesID">The material categories ID.</param>
        public QuantityRoundingWastageRule(QuantityRoundingWastageScheme scheme, Guid materialCategoriesID,
                                           Guid materialsID)
            : base(scheme)
        {
            // ApplicationCategoriesID stays null and the wastage fields keep their defaults until
            // they are set.
            _materialCategoriesID = materialCategoriesID;
            _materialsID = materialsID;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuantityRoundingWastageRule"/> class.
        /// </summary>
        /// <param name="rulesID">The rules ID.</param>
        /// <param name="schemesID">The schemes ID.</param>
        /// <param name="timestamp">The timestamp.</param>
        public QuantityRoundingWastageRule(Guid rulesID, Guid schemesID, Nullable<Guid> applicationCategoriesID,
                                      Guid materialCategoriesID, Guid materialsID,
                                      WastageTypeEnum wastageType, float wastageValue, bool isObsolete,
                                      SqlBinary timestamp)
            : base(rulesID, schemesID, isObsolete, timestamp)
        {
            // Fields are assigned directly, so the enum check in the WastageType setter is
            // bypassed here.
            _applicationCategoriesID = applicationCategoriesID;
            _materialCategoriesID = materialCategoriesID;
            _materialsID = materialsID;
            _wastageType = wastageType;
            _wastageValue = wastageValue;
        }

        #endregion

        #region "Properties"


        /// <summary>
        /// Gets or sets an optional Application Category that this rule can safely apply to.
        /// This is needed for the edit rules screen that lets you search by application category.
        /// </summary>
        /// <value>The Application Category that this rule can safely apply to or null if this rule can potentially be used in any delivery.</value>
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

        /// <summary>
        /// Gets the Material Category this rule is declared for.
        /// </summary>
        /// <value>The material categories ID.</value>
        public Guid MaterialCategoriesID
        {
            // The property is read-only. A rule's material category can change only by building a
            // new rule.
            get
            {
                return _materialCategoriesID;
            }
        }

        /// <summary>
        /// Gets or sets the Material.
        /// </summary>
        /// <value>The material ID.</value>
        public Guid MaterialsID
        {
            get
            {
                return _materialsID;
            }
            set
            {
                // Here the changed property is named through an expression, not a string literal,
                // so renaming MaterialsID keeps the notification in step.
                Set(ref _materialsID, value, () => MaterialsID);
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
                // An undefined wastage type is ignored without error, so the previous value stays.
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
                Set(ref _wastageValue, value);
            }
        }

        #endregion
    }
}
