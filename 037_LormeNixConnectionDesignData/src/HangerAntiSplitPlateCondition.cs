using LormeNix.ConnectionDesign.Objects;
using System.Globalization;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// This is the class that encapsulates the anti split plate information used on HangerCondition or intended to support HangerAntiSplitPlateCondition.
    /// </summary>
    public class HangerAntiSplitPlateCondition : AntiSplitPlateConditionInfo
    {
        /// <summary>
        /// Constructor for <see cref="HangerAntiSplitPlateCondition"/>.
        /// </summary>
        public HangerAntiSplitPlateCondition()
        {
            // A default-constructed condition is named after its type, and the name can be
            // replaced by the overloads below.
            ConditionType = HangerConditionType.AntiSplitPlateDesignExtension;
            Name = HangerConditionType.AntiSplitPlateDesignExtension.ToString();
        }

        internal HangerAntiSplitPlateCondition(HangerConditionUsageType hangerConditionUsageType)
            : this()
        {
            ConditionUsageType = hangerConditionUsageType;
        }

        internal HangerAntiSplitPlateCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType)
        {
            Name = name;
        }

        /// <summary>
        /// parameters[0] is skipped, and values start at index 1. A missing or unparsable value
        /// leaves that limit at 0. Numbers are parsed with the invariant culture, so a dot is always
        /// the decimal separator.
        /// </summary>
        internal HangerAntiSplitPlateCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
            : this(name, hangerConditionUsageType)
        {
            if (parameters == null)
            {
                throw new System.ArgumentNullException("parameters");
            }

            // The type is set again here, though this() has already set it.
            ConditionType = HangerConditionType.AntiSplitPlateDesignExtension;
            float value;
            if (parameters.Length > 1 && float.TryParse(parameters[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                MinCriticalDepth = value;
            }

            if (parameters.Length > 2 && float.TryParse(parameters[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                MinPerpPlateDimRatio = value;
            }

            if (parameters.Length > 3 && float.TryParse(parameters[3], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                MaxPlateMemberEdgeDist = value;
            }
            if (parameters.Length > 4 && float.TryParse(parameters[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                MinParallelPlateDimRatio = value;
            }

            if (parameters.Length > 5 && float.TryParse(parameters[5], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                MinParallelPlateDim = value;
            }

            if (parameters.Length > 6 && float.TryParse(parameters[6], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                PlateOffset = value;
            }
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

            HangerAntiSplitPlateCondition condition = (HangerAntiSplitPlateCondition)obj;
            // Only the plate limits are compared, so two conditions with different names or usage
            // types still count as equal.
            if (base.DataEquals(condition))
            {
                return true;
            }
            return false;
        }
    }
}
