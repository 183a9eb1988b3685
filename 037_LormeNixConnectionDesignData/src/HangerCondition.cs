using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// This is the base class for <see cref="HangerCondition"/>. An hanger condition can be used for additional inspection
    /// during design validation.
    /// </summary>
    public abstract class HangerCondition : XmlDatabaseObject
    {
        private HangerConditionType _conditionType;
        /// <summary>
        /// Conditions are used for validation unless they are told otherwise.
        /// </summary>
        private HangerConditionUsageType _conditionUsageType = HangerConditionUsageType.Condition;
        private string _name = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="HangerCondition"/> class.
        /// </summary>
        public HangerCondition()
        {
        }

        /// <summary>
        /// Determines whether the two objects are the same, field-by-field.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool DataEquals(object obj)
        {
            // The base always reports false, so subclasses must override this for equality to
            // work. An override that does not call the base never compares Name, ConditionType or
            // ConditionUsageType.
            return false;
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public HangerConditionType ConditionType
        {
            get { return _conditionType; }
            set { _conditionType = value; }
        }

        /// <summary>
        /// Gets or sets the what this condition is supposed to do ie as <see cref="HangerConditionUsageType"/> before and after.
        /// </summary>
        /// <value>
        /// Gets or sets the what this condition is supposed to do ie as <see cref="HangerConditionUsageType"/> before and after.
        /// </value>
        public HangerConditionUsageType ConditionUsageType
        {
            get { return _conditionUsageType; }
            set { _conditionUsageType = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
