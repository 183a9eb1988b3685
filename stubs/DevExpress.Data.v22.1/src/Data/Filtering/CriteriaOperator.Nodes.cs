// Stand-in for DevExpress.Data.Filtering.CriteriaOperator.Nodes (DevExpress.Data.v22.1): what the criteria nodes share: operand text and the user-value hook.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public partial class CriteriaOperator
    {
        protected CriteriaOperator()
        {
        }

        /// <summary>Raised for a value of a type the criteria language does not write itself.</summary>
        public static event EventHandler<DevExpress.Data.Filtering.Helpers.UserValueProcessingEventArgs> UserValueToString;

        /// <summary>An operand as it stands inside a larger expression (nested nodes in parentheses).</summary>
        protected static string Wrap(CriteriaOperator operand)
        {
            if (operand is null)
                return "?";
            string text = operand.ToString();
            return operand is OperandValue || operand is OperandProperty ? text : "(" + text + ")";
        }

        /// <summary>A value as criteria text: strings quoted, booleans and numbers invariant.</summary>
        protected static string FormatValue(object value)
        {
            switch (value)
            {
                case null: return "Null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "True" : "False";
                case IFormattable f when value.GetType().IsPrimitive || value is decimal: return f.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
            }
            var args = new DevExpress.Data.Filtering.Helpers.UserValueProcessingEventArgs(value);
            UserValueToString?.Invoke(null, args);
            return args.Handled ? "#" + args.Tag + "#'" + args.Data + "'" : "'" + value + "'";
        }
    }
}
