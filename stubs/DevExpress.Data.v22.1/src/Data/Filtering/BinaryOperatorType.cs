// Stand-in for DevExpress.Data.Filtering.BinaryOperatorType (DevExpress.Data.v22.1): the operator of a binary criteria node.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public enum BinaryOperatorType
    {
        Equal,
        NotEqual,
        Greater,
        Less,
        LessOrEqual,
        GreaterOrEqual,
        BitwiseAnd,
        BitwiseOr,
        BitwiseXor,
        Divide,
        Modulo,
        Multiply,
        Plus,
        Minus,
    }
}
