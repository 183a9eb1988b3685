using System;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Iif(condition, whenTrue, whenFalse): only the branch chosen is evaluated.
    /// </summary>
    [Serializable]
    internal class FunctionIif : FunctionBase
    {
        private IExpr _condition;
        private IExpr _whenTrue;
        private IExpr _whenFalse;

        public FunctionIif(IExpr condition, IExpr whenTrue, IExpr whenFalse)
        {
            _condition = condition;
            _whenTrue = whenTrue;
            _whenFalse = whenFalse;
        }

        /// <summary>The type of the true branch, where both branches agree; else Object.</summary>
        public override TypeCode GetTypeCode()
        {
            TypeCode typeCode = _whenTrue.GetTypeCode();
            return typeCode == _whenFalse.GetTypeCode() ? typeCode : TypeCode.Object;
        }

        public override bool IsConstant()
        {
            return _condition.IsConstant() && _whenTrue.IsConstant() && _whenFalse.IsConstant();
        }

        public override IExpr ConstantOptimization()
        {
            _condition = _condition.ConstantOptimization();
            _whenTrue = _whenTrue.ConstantOptimization();
            _whenFalse = _whenFalse.ConstantOptimization();
            if (_condition.IsConstant())
                return _condition.EvaluateBoolean(null, null) ? _whenTrue : _whenFalse;
            return this;
        }

        public override object Evaluate(Report report, Row row)
        {
            return (_condition.EvaluateBoolean(report, row) ? _whenTrue : _whenFalse).Evaluate(report, row);
        }
    }
}
