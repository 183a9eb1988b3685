/*
 * Holds a hanger span condition: a minimum and a maximum span for each ply count from one to four.
 * The parameterless constructor sets the condition type, the name and an open range for every ply,
 * from 0 up to float.MaxValue. The chained constructors then add the usage type, the name and
 * values parsed from a parameter array. Nothing checks that a minimum stays at or below its
 * maximum, either when parsing or when setting the properties.
 */
using LormeNix.ConnectionDesign.Objects;
using System;
using System.Globalization;

namespace LormeNix.ConnectionDesign.Data
{
    public class HangerSpanCondition : HangerCondition
    {
        /// <summary>
        /// The bounds are stored in pairs by ply count, and the parsing constructor reads them in
        /// this same order: a minimum, then its maximum.
        /// </summary>
        private float _minSpan1Ply;
        private float _maxSpan1Ply;
        private float _minSpan2Ply;
        private float _maxSpan2Ply;
        private float _minSpan3Ply;
        private float _maxSpan3Ply;
        private float _minSpan4Ply;
        private float _maxSpan4Ply;
        #region properties
        public float MinSpan1Ply
        {
            get { return _minSpan1Ply; }
            set { _minSpan1Ply = value; }
        }

        public float MaxSpan1Ply
        {
            get { return _maxSpan1Ply; }
            set { _maxSpan1Ply = value; }
        }

        public float MinSpan2Ply
        {
            get { return _minSpan2Ply; }
            set { _minSpan2Ply = value; }
        }

        public float MaxSpan2Ply
        {
            get { return _maxSpan2Ply; }
            set { _maxSpan2Ply = value; }
        }

        public float MinSpan3Ply
        {
            get { return _minSpan3Ply; }
            set { _minSpan3Ply = value; }
        }

        public float MaxSpan3Ply
        {
            get { return _maxSpan3Ply; }
            set { _maxSpan3Ply = value; }
        }

        public float MinSpan4Ply
        {
            get { return _minSpan4Ply; }
            set { _minSpan4Ply = value; }
        }

        public float MaxSpan4Ply
        {
            get { return _maxSpan4Ply; }
            set { _maxSpan4Ply = value; }
        }
        #endregion properties

        #region constructors
        /// <summary>
        /// With 0 as each minimum and float.MaxValue as each maximum, every ply's range is
        /// effectively open until a value is supplied.
        /// </summary>
        public HangerSpanCondition()
        {
            ConditionType = HangerConditionType.Span;
            Name = HangerConditionType.Span.ToString();
            _minSpan1Ply = 0.0f;
            _maxSpan1Ply = float.MaxValue;
            _minSpan2Ply = 0.0f;
            _maxSpan2Ply = float.MaxValue;
            _minSpan3Ply = 0.0f;
            _maxSpan3Ply = float.MaxValue;
            _minSpan4Ply = 0.0f;
            _maxSpan4Ply = float.MaxValue;
        }

        internal HangerSpanCondition(HangerConditionUsageType hangerConditionUsageType)
            : this()
        {
            ConditionUsageType = hangerConditionUsageType;
        }

        internal HangerSpanCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType)
        {
            Name = name;
        }

        /// <summary>
        /// Maps parameters[1] to parameters[8] onto the eight bounds in pairs: [1],[2] for one ply,
        /// [3],[4] for two, [5],[6] for three and [7],[8] for four. Index 0 is not read, and
        /// entries past 8 are ignored. For { "Span", "1,200", "3000" }, the one-ply range becomes
        /// 1200 to 3000 and the other plies keep 0 to float.MaxValue.
        /// </summary>
        internal HangerSpanCondition(string name, HangerConditionUsageType hangerConditionUsageType, string[] parameters)
            : this(name, hangerConditionUsageType)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            float fValue;
            // Each entry is parsed on its own with the invariant culture and thousands separators
            // allowed. An empty or non-numeric entry leaves only that bound at its default, and
            // later entries are still read, so "", "5000" sets only the one-ply maximum.
            if (parameters.Length > 1 && float.TryParse(parameters[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                MinSpan1Ply = fValue;
            }
            if (parameters.Length > 2 && float.TryParse(parameters[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                MaxSpan1Ply = fValue;
            }
            if (parameters.Length > 3 && float.TryParse(parameters[3], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                MinSpan2Ply = fValue;
            }
            if (parameters.Length > 4 && float.TryParse(parameters[4], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                MaxSpan2Ply = fValue;
            }
            if (parameters.Length > 5 && float.TryParse(parameters[5], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                MinSpan3Ply = fValue;
            }
            if (parameters.Length > 6 && float.TryParse(parameters[6], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                MaxSpan3Ply = fValue;
            }
            if (parameters.Length > 7 && float.TryParse(parameters[7], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                MinSpan4Ply = fValue;
            }
            if (parameters.Length > 8 && float.TryParse(parameters[8], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fValue))
            {
                MaxSpan4Ply = fValue;
            }
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// Returns true only for another instance of exactly this type whose eight bounds all
        /// match. float.Equals treats two NaN values as equal and compares float.MaxValue exactly.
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

            HangerSpanCondition compareObj = (HangerSpanCondition)obj;
            if (MinSpan1Ply.Equals(compareObj.MinSpan1Ply) &&
                MaxSpan1Ply.Equals(compareObj.MaxSpan1Ply) &&
                MinSpan2Ply.Equals(compareObj.MinSpan2Ply) &&
                MaxSpan2Ply.Equals(compareObj.MaxSpan2Ply) &&
                MinSpan3Ply.Equals(compareObj.MinSpan3Ply) &&
                MaxSpan3Ply.Equals(compareObj.MaxSpan3Ply) &&
                MinSpan4Ply.Equals(compareObj.MinSpan4Ply) &&
                MaxSpan4Ply.Equals(compareObj.MaxSpan4Ply))
            {
                return true;
            }
            return false;
        }
        #endregion methods
    }
}
