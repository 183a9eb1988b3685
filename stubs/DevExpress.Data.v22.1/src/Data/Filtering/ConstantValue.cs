// Stand-in for DevExpress.Data.Filtering.ConstantValue (DevExpress.Data.v22.1): a constant in criteria text ('text', numbers, True, False).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public class ConstantValue : OperandValue
    {
        public ConstantValue()
        {
        }

        public ConstantValue(object value)
            : base(value)
        {
        }
    }
}
