// Stand-in for DevExpress.Data.Filtering.UnaryOperatorType (DevExpress.Data.v22.1): the operator of a unary criteria node.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public enum UnaryOperatorType
    {
        BitwiseNot,
        Plus,
        Minus,
        Not,
        IsNull,
    }
}
