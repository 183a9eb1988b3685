using System;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Choose(index, value1, value2, ...): the value at the index, counted from 1; null when the
    /// index is outside the values.
    /// </summary>
    [Serializable]
    internal class FunctionChoose : FunctionBase
    {
        private readonly IExpr[] _arguments;

        public FunctionChoose(IExpr[] arguments)
        {
            _arguments = arguments;
        }

        public override TypeCode GetTypeCode()
        {
            return _arguments.Length > 1 ? _arguments[1].GetTypeCode() : TypeCode.Object;
        }

        public override IExpr ConstantOptimization()
        {
            for (int i = 0; i < _arguments.Length; i++)
                _arguments[i] = _arguments[i].ConstantOptimization();
            return this;
        }

        public override object Evaluate(Report report, Row row)
        {
            int index = _arguments[0].EvaluateInt32(report, row);
            return index >= 1 && index < _arguments.Length ? _arguments[index].Evaluate(report, row) : null;
        }
    }
}
