/*
 * Holds a hanger offset condition: a maximum free edge and a minimum overlap, each flagged as an
 * absolute value or a percentage, plus a hanger height. The constructors chain from the
 * parameterless one, which sets the type, name and defaults, through usage type and name, to a
 * constructor that parses parameters[1] and parameters[2]. Both values are read with the invariant
 * culture, and a 'p' in the text marks a value as a percentage. HangerHeight is never read from
 * parameters and changes only through its property.
 */
using LormeNix.ConnectionDesign.Objects;
using System;
using System.Globalization;

namespace LormeNix.ConnectionDesign.Data
{
    public class HangerOffsetCondition : HangerCondition
    {
        /// <summary>
        /// Set when MaxFreeEdge was given with a 'p' marker; UseOverlapPrecentage does the same for
        /// MinOverlap. Both stay false for plain numbers.
        /// </summary>
        private bool _useFreeEdgePrecentage;
        private bool _useOverlapPrecentage;
        private float _maxFreeEdge;
        private float _minOverlap;
        private float _hangerHeight;
        #region properties
        public bool UseFreeEdgePrecentage
        {
            get { return _useFreeEdgePrecentage; }
            set { _useFreeEdgePrecentage = value; }
        }

        public bool UseOverlapPrecentage
        {
            get { return _useOverlapPrecentage; }
            set { _useOverlapPrecentage = value; }
        }

        public float MaxFreeEdge
        {
            get { return _maxFreeEdge; }
            set { _maxFreeEdge = value; }
        }

        public float MinOverlap
        {
            get { return _minOverlap; }
            set { _minOverlap = value; }
        }

        public float HangerHeight
        {
            get { return _hangerHeight; }
            set { _hangerHeight = value; }
        }
        #endregion properties

        #region constructors
        public HangerOffsetCondition()
        {
            ConditionType = HangerConditionType.Offset;
            Name = HangerConditionType.Offset.ToString();
            _useFreeEdgePrecentage = false;
            _useOverlapPrecentage = false;
            _maxFreeEdge = 0.0f;
            _minOverlap = float.MaxValue; // The default (old-way) means "Don't Care"
            _hangerHeight = 0.0f;
        }

        internal HangerOffsetCondition(HangerConditionUsageType hangerConditionUsageType)
            : this()
        {
            ConditionUsageType = hangerConditionUsageType;
        }

        internal HangerOffsetCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType)
        {
            Name = name;
        }

        /// <summary>
        /// A missing or unparsable entry leaves its defaults in place: free edge 0, overlap
        /// float.MaxValue, and both flags false.
        /// </summary>
        internal HangerOffsetCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
            : this(name, hangerConditionUsageType)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            float fValue;
            if (parameters.Length > 1)
            {
                // With the invariant culture and AllowThousands, "1,250.5" reads as 1250.5
                // whatever the machine's locale is. The percentage form is tried only when this
                // plain parse fails.
                if (!float.TryParse(parameters[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
                {
                    //try parse with percent
                    if (float.TryParse(parameters[1].ToLower().Replace("p", ""), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
                    {
                        // Every 'p' or 'P' is removed before the retry, so "25p" becomes 25 with
                        // the percentage flag set. Text that still fails, such as "abc", leaves
                        // both the flag and the value unchanged.
                        _useFreeEdgePrecentage = true;
                        _maxFreeEdge = fValue;
                    }
                }
                else
                {
                    if (float.TryParse(parameters[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
                    {
                        _maxFreeEdge = fValue;
                    }
                }
            }

            // parameters[2] goes through the same two-step parse as parameters[1] and sets
            // MinOverlap and its flag, so "10P" gives 10 as a percentage.
            if (parameters.Length > 2)
            {
                if (!float.TryParse(parameters[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
                {
                    //try parse with percent
                    if (float.TryParse(parameters[2].ToLower().Replace("p", ""), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
                    {
                        _useOverlapPrecentage = true;
                        _minOverlap = fValue;
                    }
                }
                else
                {
                    if (float.TryParse(parameters[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
                    {
                        _minOverlap = fValue;
                    }
                }
            }
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// All five fields must match on another instance of exactly this type. float.Equals is
        /// used, so two NaN values compare equal, which == would not do.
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

            HangerOffsetCondition compareObj = (HangerOffsetCondition)obj;
            if (UseFreeEdgePrecentage.Equals(compareObj.UseFreeEdgePrecentage) &&
                UseOverlapPrecentage.Equals(compareObj.UseOverlapPrecentage) &&
                MaxFreeEdge.Equals(compareObj.MaxFreeEdge) &&
                MinOverlap.Equals(compareObj.MinOverlap) &&
                HangerHeight.Equals(compareObj.HangerHeight))
            {
                return true;
            }
            return false;
        }
        #endregion methods
    }
}
