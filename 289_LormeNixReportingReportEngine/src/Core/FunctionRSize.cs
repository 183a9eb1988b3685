/*
 * Turns a size expression into a number of chosen units and, for the string form, a formatted size
 * with that unit. Every evaluation path goes through GetMagnitude. It evaluates the size and unit
 * arguments and picks the dimension that relative sizes are measured against: the override
 * argument if present, otherwise the owning expression's. It then measures the size in points and
 * divides by the points in one output unit. The static Check methods apply the same parsing rules
 * to plain strings without a report, and a failed argument raises an exception whose message
 * carries the start offset.
 */
using System;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Summary description for FunctionRSize.
    /// </summary>
    internal class FunctionRSize : IExpr
    {
        /// <summary>
        /// Owning expression; it supplies the default relative dimension and is passed to RSize as
        /// the context for measuring.
        /// </summary>
        private readonly Expression _expression;
        private IExpr _size;
        private IExpr _units;
        /// <summary>
        /// Optional third argument; null means the relative dimension comes from _expression.
        /// </summary>
        private IExpr _dimensionOverride;
        /// <summary>
        /// Position of this call in the expression text, used only to fill the error messages.
        /// </summary>
        private readonly int _startOffset;

        public FunctionRSize(Expression expression, IExpr size, IExpr units, IExpr dimensionOverride, int startOffset)
        {
            _expression = expression;
            _size = size;
            _units = units;
            _dimensionOverride = dimensionOverride;
            _startOffset = startOffset;
        }

        #region IExpr Members

        ///<inheritdoc />
        public TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        ///<inheritdoc />
        public bool IsConstant()
        {
            // A null override counts as constant, so a two-argument call is constant whenever size
            // and units are.
            return _size.IsConstant() && _units.IsConstant() && (_dimensionOverride == null || _dimensionOverride.IsConstant());
        }

        ///<inheritdoc />
        public IExpr ConstantOptimization()
        {
            // Children are replaced with their optimized forms first, so the IsConstant test below
            // sees the folded tree.
            _size = _size.ConstantOptimization();
            _units = _units.ConstantOptimization();
            _dimensionOverride = _dimensionOverride?.ConstantOptimization();
            // When everything is constant, the result is computed once with no report or row and
            // folded into a string constant.
            if (IsConstant())
                return new ConstantString(EvaluateString(null, null));
            return this;
        }

        ///<inheritdoc />
        public object Evaluate(Report report, Row row)
        {
            return EvaluateString(report, row);
        }

        ///<inheritdoc />
        public string EvaluateString(Report report, Row row)
        {
            RSizeUnit unit;
            // The unit is needed only to format the text here; the numeric getters discard it.
            double result = GetMagnitude(report, row, out unit);
            return RSize.Format(result, unit);
        }

        ///<inheritdoc />
        public double EvaluateDouble(Report report, Row row)
        {
            RSizeUnit unit;
            return GetMagnitude(report, row, out unit);
        }

        /// <summary>
        /// Evaluates a Decimal
        /// </summary>
        public decimal EvaluateDecimal(Report report, Row row)
        {
            RSizeUnit unit;
            double val = GetMagnitude(report, row, out unit);
            return Convert.ToDecimal(val, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Evaluates an Integer
        /// </summary>
        public int EvaluateInt32(Report report, Row row)
        {
            RSizeUnit unit;
            double val = GetMagnitude(report, row, out unit);
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so a magnitude of
            // 2.5 gives 2 and 3.5 gives 4.
            return Convert.ToInt32(val, CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public DateTime EvaluateDateTime(Report report, Row row)
        {
            RSizeUnit unit;
            double val = GetMagnitude(report, row, out unit);
            return Convert.ToDateTime(val, CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public bool EvaluateBoolean(Report report, Row row)
        {
            RSizeUnit unit;
            double val = GetMagnitude(report, row, out unit);
            // Any non-zero magnitude gives true and zero gives false.
            return Convert.ToBoolean(val, CultureInfo.InvariantCulture);
        }
        #endregion
        /// <summary>
        /// Returns the magnitude of this FunctionRSize converted to the output units.
        /// </summary>
        private double GetMagnitude(Report report, Row row, out RSizeUnit outputUnits)
        {
            // Both arguments are evaluated as strings on every call, so sizes and units that
            // depend on the row are handled.
            string size = _size.EvaluateString(report, row);
            string strUnits = _units.EvaluateString(report, row);
            // A null unit string, or one that does not parse to a supported unit, stops
            // evaluation; outputUnits is only meaningful past this check.
            if (strUnits == null || !TryGetUnits(strUnits, out outputUnits))
                throw new System.Exception(string.Format(CultureInfo.InvariantCulture, LormeNix.Reporting.ReportEngine.Resources.EngineResourceHelper.GetResourceString("RDLEngine_Parser_RSizeFunctionSecondArgumentExceptionFormat"), Convert.ToString(_startOffset, CultureInfo.InvariantCulture)));
            // Get the relative dimension...
            RelativeTo relTo = RelativeTo.Width;

            // Without an override, the owning expression decides which dimension relative sizes
            // refer to; its out flag is not used.
            if (_dimensionOverride == null)
            {
                bool dummy;
                relTo = _expression.GetRelativeDimension(out dummy);
            }
            else
            {
                string dimention = _dimensionOverride.EvaluateString(report, row);
                // The override text is matched against RelativeTo names ignoring case, so "height"
                // and "Height" are the same; null or an unknown name throws.
                if (dimention == null || !Enum.TryParse(dimention, true, out relTo))
                    throw new System.Exception(string.Format(CultureInfo.InvariantCulture, LormeNix.Reporting.ReportEngine.Resources.EngineResourceHelper.GetResourceString("RDLEngine_Parser_RSizeFunctionThirdArgumentExceptionFormat"), Convert.ToString(_startOffset, CultureInfo.InvariantCulture)));
            }

            double magnitude;
            string error;
            // The size is first measured in points against the chosen dimension, and error carries
            // the reason into the exception message.
            if (!RSize.TryEvaluate(size, _expression, RSizeUnit.Points, relTo, out magnitude, out error))
                throw new System.Exception(string.Format(CultureInfo.InvariantCulture, LormeNix.Reporting.ReportEngine.Resources.EngineResourceHelper.GetResourceString("RDLEngine_Parser_RSizeFunctionFirstArgumentExceptionFormat"), error, Convert.ToString(_startOffset, CultureInfo.InvariantCulture)));

            var unitValue = RSize.GetUnitSize(outputUnits, _expression, RSizeUnit.Points, relTo);
            // Dividing by the points in one output unit converts the result: if the size comes to
            // 144 points and one output unit is 72 points, the value is 2.
            return magnitude / unitValue;
        }

        /// <summary>
        /// Verifies the specified dimension override.
        /// </summary>
        /// <param name="dimensionOverride">The dimension override.</param>
        /// <returns></returns>
        internal static bool CheckDimensionOverride(string dimensionOverride)
        {
            RelativeTo dimension;
            // Case-insensitive match against RelativeTo, the same test GetMagnitude applies to the
            // override.
            return Enum.TryParse(dimensionOverride, true, out dimension);
        }
        /// <summary>
        /// Verifies the specified size.
        /// </summary>
        /// <param name="size">size</param>
        /// <param name="expression">The expression.</param>
        /// <param name="error"></param>
        /// <returns></returns>
        internal static bool CheckSize(string size, Expression expression, out string error)
        {
            if (size != null)
            {
                double magnitude;
                bool dummy;
                // Measures against the owning expression's own relative dimension, since no
                // override is available here; the measured value is discarded.
                return RSize.TryEvaluate(size, expression, RSizeUnit.Points, expression.GetRelativeDimension(out dummy), out magnitude, out error);
            }
            // A null size fails with the illegal-size message, formatted with an empty argument.
            error = string.Format(CultureInfo.InvariantCulture, LormeNix.Reporting.ReportEngine.Resources.EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalSize"), string.Empty);
            return false;
        }


        /// <summary>
        /// Verifies the specified units.
        /// </summary>
        /// <param name="units">units</param>
        /// <returns></returns>
        internal static bool CheckUnits(string units)
        {
            RSizeUnit unit;
            return TryGetUnits(units, out unit);
        }

        /// <summary>
        /// A unit passes only if it parses and RSize also reports it as supported; a null string
        /// yields Points and false, so callers must check the result before using the unit.
        /// </summary>
        private static bool TryGetUnits(string units, out RSizeUnit rSizeUnits)
        {
            if (units != null)
                return RSize.TryGetUnitFromString(units, out rSizeUnits) && RSize.IsSupportedUnit(rSizeUnits);

            rSizeUnits = RSizeUnit.Points;
            return false;
        }
    }
}
