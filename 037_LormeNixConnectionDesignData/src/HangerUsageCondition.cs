using System;
using System.Linq;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.ConnectionDesign.XmlDatabase;
using LormeNix.ConnectionDesign.Interfaces;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// A hanger condition that defines the number of members that a hanger should connect.
    /// Such as 1 for a single hanger, 2 for a double hanger, or 1, 2 for either a single or double hanger.
    /// </summary>
    public class HangerUsageCondition : HangerCondition
    {
        #region FIELD_MEMEBERS
        /// <summary>
        /// This flags value holds Single, Double or both OR'ed together.
        /// </summary>
        private ConnectionTypeUsage _connectionTypeUsage;
        #endregion FIELD_MEMEBERS

        #region PROPERTIES

        /// <summary>
        /// The getter always returns ConnectorUsage.None, so this property only takes values in
        /// through XML loading and never reports the stored state.
        /// </summary>
        [XmlElement]
        public ConnectorUsage ConnectorUsage
        {
            get { return ConnectorUsage.None; }
            set
            {
                // The value is applied only while no usage has been set yet, so a later XML value
                // cannot overwrite an earlier one.
                if (_connectionTypeUsage == ConnectionTypeUsage.None)
                {
                    if (value == ConnectorUsage.Single)
                    {
                        _connectionTypeUsage = ConnectionTypeUsage.Single;
                    }
                    else if (value == ConnectorUsage.Double)
                    {
                        _connectionTypeUsage = ConnectionTypeUsage.Double;
                    }
                    else if (value == ConnectorUsage.Both)
                    {
                        // Both is stored as the two flags combined, not as a value of its own.
                        _connectionTypeUsage = ConnectionTypeUsage.Single | ConnectionTypeUsage.Double;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets if this condition is applied to a single ply connection, double ply connection or both.
        /// </summary>
        public ConnectionTypeUsage ConnectionTypeUsage
        {
            get { return _connectionTypeUsage; }
            set { _connectionTypeUsage = value; }
        }
        #endregion PROPERTIES

        #region CONSTRUCTORS
        /// <summary>
        /// Default constructor
        /// </summary>
        public HangerUsageCondition() 
            : base()
        {
            ConditionType = HangerConditionType.Usage;
            Name = HangerConditionType.Usage.ToString();
            // None is the state the ConnectorUsage setter looks for before it will apply a value.
            _connectionTypeUsage = ConnectionTypeUsage.None;
        }

        /// <summary>
        /// Constructor used by the NTDatabase.
        /// </summary>
        /// <param name="hangerConditionUsageType">The usage that this condition should be applied to when part of a 
        /// set of <see cref="HangerCondition"/> objects</param>
        internal HangerUsageCondition(HangerConditionUsageType hangerConditionUsageType)
            : this()
        {
            ConditionUsageType = hangerConditionUsageType;
        }

        /// <summary>
        /// Constructor used by the VBC
        /// </summary>
        /// <param name="name">The name of this object used to identify it.</param>
        /// <param name="hangerConditionUsageType">The usage that this condition should be applied to when part of a 
        /// set of <see cref="HangerCondition"/> objects</param>
        internal HangerUsageCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType)
        {
            Name = name;
        }

        /// <summary>
        /// Constructor used by the VBC
        /// </summary>
        /// <param name="name">The name of this object used to identify it.</param>
        /// <param name="hangerConditionUsageType">The usage that this condition should be applied to 
        /// when part of a set of <see cref="HangerCondition"/> objects</param>
        /// <param name="parameters">An array of parameterd describing the data in this object</param>
        internal HangerUsageCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
            : this(name, hangerConditionUsageType)
        {
            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }
            // With one element or fewer the usage stays None.
            if (parameters.Length > 1)
            {
                int connectionTypeUsage;
                // Numbers 1 and 2 select Single and Double; any other number, including 0 or 3,
                // selects both.
                if (Int32.TryParse(parameters[1], out connectionTypeUsage))
                {
                    switch (connectionTypeUsage)
                    {
                        case 1:
                            ConnectionTypeUsage = ConnectionTypeUsage.Single;
                            break;
                        case 2:
                            ConnectionTypeUsage = ConnectionTypeUsage.Double;
                            break;
                        default:
                            ConnectionTypeUsage = ConnectionTypeUsage.Single | ConnectionTypeUsage.Double;
                            break;
                    }
                }
                else
                {
                    // When the first entry is not a number, each entry from index 1 on is matched
                    // by enum name, ignoring case and outer spaces, and the matches are OR'ed
                    // together. For example "Single","Double" gives Single | Double.
                    for (int i = 1; i < parameters.Length; i++)
                    {
                        if (parameters[i] != null)
                        {
                            foreach (ConnectionTypeUsage connectionTypeUse in Enum.GetValues(typeof(ConnectionTypeUsage)))
                            {
                                if (parameters[i].ToString().Trim().ToLower() == connectionTypeUse.ToString().Trim().ToLower())
                                {
                                    // If None is an enum value, HasFlag(None) is always true, so
                                    // the text "none" adds nothing; names that match no value are
                                    // skipped.
                                    if (this.ConnectionTypeUsage.HasFlag(connectionTypeUse))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        this.ConnectionTypeUsage |= connectionTypeUse;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion CONSTRUCTORS

        #region POLYMORPHIC_FUNCTIONS

        /// <summary>
        /// Returns true of the data within this object equals the passed in object.
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>True if this object equals the passed in object, false otherwise.</returns>
        public override bool DataEquals(object obj)
        {
            if (this == null || obj == null)
            {
                return false;
            }
            else
            {
                if (base.GetType() != obj.GetType())
                {
                    return false;
                }
                else
                {
                    HangerUsageCondition testCondition = (HangerUsageCondition)obj;

                    // Only the usage flags are compared; name and usage type are not part of this
                    // test.
                    if (this.ConnectionTypeUsage.Equals(testCondition.ConnectionTypeUsage))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
        #endregion POLYMORPHIC_FUNCTIONS
    }
}
