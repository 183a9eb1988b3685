using LormeNix.ConnectionDesign.Objects;
using System;
using System.Globalization;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// This is the class that encapsulates the bearing area information used for hanger condition.
    /// </summary>
    public class HangerBearingAreaCondition : HangerCondition
    {
        /// <summary>
        /// Null means no bottom value was given, which is kept apart from an explicit 0.
        /// </summary>
        private float? _bottom;

        /// <summary>
        /// Constructor for <see cref="HangerBearingAreaCondition"/>.
        /// </summary>
        public HangerBearingAreaCondition()
        {
            ConditionType = HangerConditionType.BearingArea;
            Name = HangerConditionType.BearingArea.ToString();
        }

        internal HangerBearingAreaCondition(HangerConditionUsageType hangerConditionUsageType)
            : this()
        {
            ConditionUsageType = hangerConditionUsageType;
        }

        internal HangerBearingAreaCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType)
        {
            Name = name;
        }

        internal HangerBearingAreaCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
            : this(name, hangerConditionUsageType)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            float value;
            // Only parameters[1] is read. A missing or unparsable value leaves Bottom null.
            // Parsing uses the invariant culture.
            if (parameters.Length > 1 && float.TryParse(parameters[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                Bottom = value;
            }
        }

        /// <summary>
        /// The bottom.
        /// </summary>
        public float? Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }

        /// <summary>
        /// Determines whether the two objects are the same, field-by-field.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool DataEquals(object obj)
        {
            if (this == null || obj == null)
            {
                return false;
            }

            if (this.GetType() != obj.GetType())
            {
                return false;
            }
            HangerBearingAreaCondition condition = (HangerBearingAreaCondition)obj;

            // Nullable Equals treats two nulls as equal, and a null as unequal to any value.
            if (Bottom.Equals(condition.Bottom))
            {
                return true;
            }
            return false;
        }
    }
}
