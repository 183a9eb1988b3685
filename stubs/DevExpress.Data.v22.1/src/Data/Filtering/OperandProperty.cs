// Stand-in for DevExpress.Data.Filtering.OperandProperty (DevExpress.Data.v22.1): a criteria operand that names a property, written [Name].
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; set; }

        public override string ToString() => "[" + PropertyName + "]";
    }
}
