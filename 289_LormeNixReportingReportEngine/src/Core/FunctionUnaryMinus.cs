/*
 * Negates a numeric expression. The child is always read as a double, so the result type is Double
 * and the other getters convert the negated double. When the child is constant, optimization
 * replaces the node with a ConstantDouble holding the negated value.
 */
using System;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Summary description for FunctionUnaryMinus.
    /// </summary>
    [Serializable]
    internal class FunctionUnaryMinus : IExpr
    {
        IExpr _expression;

        /// <inheritdoc />
        public FunctionUnaryMinus() : this(null) { }

        /// <inheritdoc />
        public FunctionUnaryMinus(IExpr expression)
        {
            _expression = expression;
        }

        /// <summary>
        /// Child expression; the parameterless constructor leaves it null, so it has to be set
        /// through this property before any other member is called.
        /// </summary>
        public IExpr Rhs
        {
            get { return _expression; }
            set { _expression = value; }
        }

        ///<inheritdoc />
        public TypeCode GetTypeCode()
        {
            return TypeCode.Double;
        }

        ///<inheritdoc />
        public bool IsConstant()
        {
            return _expression.IsConstant();
        }

        ///<inheritdoc />
        public IExpr ConstantOptimization()
        {
            _expression.ConstantOptimization();
            // The constant value is computed with no report or row, which a constant child does
            // not need.
            if (_expression.IsConstant())
                return new ConstantDouble(EvaluateDouble(null, null));
            return this;
        }

        ///<inheritdoc />
        public object Evaluate(Report report, Row row)
        {
            return EvaluateDouble(report, row);
        }

        ///<inheritdoc />
        public double EvaluateDouble(Report report, Row row)
        {
            // Negation happens in double arithmetic, so an integer child of 5 yields -5.0.
            return -_expression.EvaluateDouble(report, row);
        }

        ///<inheritdoc />
        public decimal EvaluateDecimal(Report report, Row row)
        {
            return Convert.ToDecimal(EvaluateDouble(report, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public int EvaluateInt32(Report report, Row row)
        {
            // Convert.ToInt32 rounds to nearest with ties to even, so a child of 2.5 becomes -2.5
            // and then -2.
            return Convert.ToInt32(EvaluateDouble(report, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public string EvaluateString(Report report, Row row)
        {
            // Invariant formatting keeps the decimal point, so -1.5 is always written as "-1.5".
            return EvaluateDouble(report, row).ToString(CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            return Convert.ToDateTime(EvaluateDouble(report, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public bool EvaluateBoolean(Report report, Row row)
        {
            // Returns false whatever the child's value.
            return false;
        }
    }
}
