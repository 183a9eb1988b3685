/*
 * Holds a hanger condition that limits how many carried trusses are allowed, as an integer range
 * from MinRequired to MaxAllowed. The constructors chain in order: the parameterless one sets the
 * condition type and a default name, and each internal one adds, in turn, the usage type, the name
 * and values parsed from a parameter array. Only the parsing constructor clamps the range. Values
 * set through the properties, or left by the parameterless constructor, are kept as given, so a
 * default instance holds 0 to 0.
 */
using LormeNix.ConnectionDesign.Objects;
using System;

namespace LormeNix.ConnectionDesign.Data
{
    public class HangerNumberOfCarriedTrussRangeCondition : HangerCondition
    {
        private int _minRequired;
        private int _maxAllowed;
        #region properties
        public int MinRequired
        {
            get { return _minRequired; }
            set { _minRequired = value; }
        }

        public int MaxAllowed
        {
            get { return _maxAllowed; }
            set { _maxAllowed = value; }
        }
        #endregion properties

        #region constructors
        public HangerNumberOfCarriedTrussRangeCondition()
        {
            ConditionType = HangerConditionType.NumberOfCarriedTrussRange;
            Name = HangerConditionType.NumberOfCarriedTrussRange.ToString();
            _minRequired = 0;
            _maxAllowed = 0;
        }

        internal HangerNumberOfCarriedTrussRangeCondition(HangerConditionUsageType hangerConditionUsageType)
            : this()
        {
            ConditionUsageType = hangerConditionUsageType;
        }

        internal HangerNumberOfCarriedTrussRangeCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType)
        {
            Name = name;
        }

        /// <summary>
        /// Reads only parameters[1], as a "min~max" pair; index 0 is not read here. A value without
        /// a '~', such as "3", is ignored, so both bounds end at 1 after clamping.
        /// </summary>
        internal HangerNumberOfCarriedTrussRangeCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
            : this(name, hangerConditionUsageType)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            ConditionType = HangerConditionType.NumberOfCarriedTrussRange;
            // Check if the following value specifies the min/max truss
            if (parameters.Length > 1 && parameters[1].Contains("~"))
            {
                string[] tokens = parameters[1].Split('~');
                int value;
                // Each half is parsed on its own, so "2~" sets only the minimum, and a non-numeric
                // half leaves its bound at 0 before clamping.
                if (tokens.Length > 0 && int.TryParse(tokens[0], out value))
                {
                    _minRequired = value;
                }
                if (tokens.Length > 1 && int.TryParse(tokens[1], out value))
                {
                    _maxAllowed = value;
                }
            }
            // Make sure min, max are properly set
            if (_minRequired < 1)
            {
                // The order of the two clamps matters: the minimum is raised to 1 first, then the
                // maximum is lifted to meet it, so "0~0" gives 1 to 1 and "5~3" gives 5 to 5.
                _minRequired = 1;
            }
            if (_maxAllowed < _minRequired)
            {
                _maxAllowed = _minRequired;
            }
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// Returns true only for another instance of exactly this type with the same two bounds;
        /// name and usage type are not compared.
        /// </summary>
        public override bool DataEquals(object obj)
        {
            if (this == null || obj == null)
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }

            HangerNumberOfCarriedTrussRangeCondition compareObj = (HangerNumberOfCarriedTrussRangeCondition)obj;
            if (MinRequired == compareObj.MinRequired &&
                MaxAllowed == compareObj.MaxAllowed)
            {
                return true;
            }
            return false;
        }
        #endregion methods
    }
}
