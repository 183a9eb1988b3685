/*
 * Reads one property of the output units set, chosen by text given at construction: the
 * identifier, display name, name key, description, or whether the set is imperial or metric. The
 * set comes from the report being run, or from the default output units set when there is no
 * report. Results are never treated as constant, because the set can differ from one report to the
 * next.
 */
using System;

using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Expression used to get data about the current output UnitsSet
    /// </summary>
    [Serializable]
    internal class FunctionGetOutputUnitsData : IExpr
    {
        private enum WhatToGet
        {
            Id,
            Name,
            NameKey,
            Description,
            IsImperial,
            IsMetric,
        }

        readonly private WhatToGet _whatToGet;

        // Constructor
        public FunctionGetOutputUnitsData(string whatToGetInput)
        {
            // Parsing ignores case, so "ismetric" selects IsMetric; unknown text leaves the enum
            // at its zero value, which is Id.
            TryParseWhatToGet(whatToGetInput, out _whatToGet);
        }

        public TypeCode GetTypeCode()
        {
            return TypeCode.Object;
        }

        public bool IsConstant()
        {
            return false;
        }

        public IExpr ConstantOptimization()
        {
            return this;
        }

        public object Evaluate(Report report, Row row)
        {
            UnitsSet outputUnitsSet;
            if (report != null)
                outputUnitsSet = report.OutputUnitsSet;
            else
                outputUnitsSet = UnitsManager.LoadDefaultOutputUnitsSet();

            switch (_whatToGet)
            {
                case WhatToGet.Id:
                    return outputUnitsSet.Id;
                case WhatToGet.Name:
                    return outputUnitsSet.DisplayName;
                case WhatToGet.NameKey:
                    return outputUnitsSet.NameKey;
                case WhatToGet.Description:
                    return outputUnitsSet.Description;
                case WhatToGet.IsImperial:
                    return UnitsManager.IsUnitsSetImperial(outputUnitsSet);
                case WhatToGet.IsMetric:
                    // Metric is simply the negation of imperial, so any set not judged imperial
                    // counts as metric.
                    return (!UnitsManager.IsUnitsSetImperial(outputUnitsSet));
                default:
                    return null;
            }
        }

        public string EvaluateString(Report report, Row row)
        {
            // Boolean results become "True" or "False" here.
            return Evaluate(report, row).ToString();
        }

        public double EvaluateDouble(Report report, Row row)
        {
            return double.NaN;
        }

        public decimal EvaluateDecimal(Report report, Row row)
        {
            return decimal.MinValue;
        }

        public Int32 EvaluateInt32(Report report, Row row)
        {
            return Int32.MinValue;
        }

        public DateTime EvaluateDateTime(Report report, Row row)
        {
            return DateTime.MinValue;
        }

        public bool EvaluateBoolean(Report report, Row row)
        {
            // Intended for the IsImperial and IsMetric selectors; text results also go through
            // Convert.ToBoolean.
            return Convert.ToBoolean(Evaluate(report, row));
        }

        /// <summary>
        /// Checks selector text with the same case-insensitive parse the constructor uses, so
        /// callers can reject unknown names before building the expression.
        /// </summary>
        internal static bool CheckWhatToGetValue(string whatToGetInput)
        {
            WhatToGet whatToGet;
            return TryParseWhatToGet(whatToGetInput, out whatToGet);
        }

        private static bool TryParseWhatToGet(string input, out WhatToGet whatToGet)
        {
            return Enum.TryParse(input, true, out whatToGet);
        }
    }
}
