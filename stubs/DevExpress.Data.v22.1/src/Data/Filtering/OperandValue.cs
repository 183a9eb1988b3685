// Stand-in for DevExpress.Data.Filtering.OperandValue (DevExpress.Data.v22.1): a criteria operand holding a value; without one it is a ? parameter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public class OperandValue : CriteriaOperator
    {
        public OperandValue()
        {
        }

        public OperandValue(object value)
        {
            Value = value;
        }

        public virtual object Value { get; set; }

        /// <summary>The value as it is written to XML: the value itself.</summary>
        public object XmlValue
        {
            get => Value;
            set => Value = value;
        }

        public override string ToString() => this.GetType() == typeof(OperandValue) && Value == null ? "?" : FormatValue(Value);
    }
}
