// Stand-in for DevExpress.Data.Filtering.GroupOperatorType (DevExpress.Data.v22.1): how a group joins its operands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public enum GroupOperatorType
    {
        And,
        Or,
    }
}
