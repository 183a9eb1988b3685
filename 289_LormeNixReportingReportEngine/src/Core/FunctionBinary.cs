using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Base of the operators with two operands.
    /// </summary>
    [Serializable]
    internal abstract class FunctionBinary : FunctionBase
    {
        protected FunctionBinary(IExpr lhs, IExpr rhs)
        {
            Lhs = lhs;
            Rhs = rhs;
        }

        public IExpr Lhs { get; set; }

        public IExpr Rhs { get; set; }

        public override bool IsConstant()
        {
            return Lhs.IsConstant() && Rhs.IsConstant();
        }

        /// <summary>Folds constant operands into one constant of the result.</summary>
        public override IExpr ConstantOptimization()
        {
            Lhs = Lhs.ConstantOptimization();
            Rhs = Rhs.ConstantOptimization();
            return IsConstant() ? Fold() : this;
        }

        protected abstract IExpr Fold();

        /// <summary>
        /// Compares the operands: numbers as numbers, dates as dates, Booleans as Booleans, else
        /// as strings (ordinal). Null sorts before any value.
        /// </summary>
        protected int Compare(Report report, Row row)
        {
            return CompareValues(Lhs.Evaluate(report, row), Rhs.Evaluate(report, row));
        }

        internal static int CompareValues(object left, object right)
        {
            if (left == null || right == null)
                return left == null ? (right == null ? 0 : -1) : 1;
            if (left is DateTime leftDate && right is DateTime rightDate)
                return leftDate.CompareTo(rightDate);
            if (left is bool leftBool && right is bool rightBool)
                return leftBool.CompareTo(rightBool);
            if (IsNumber(left) && IsNumber(right))
            {
                if (left is decimal || right is decimal)
                    return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
                return Convert.ToDouble(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(right, CultureInfo.InvariantCulture));
            }
            return string.CompareOrdinal(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture));
        }

        private static bool IsNumber(object value)
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
