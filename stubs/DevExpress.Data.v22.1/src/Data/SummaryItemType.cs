// Stand-in for DevExpress.Data.SummaryItemType (DevExpress.Data.v22.1): how a summary combines its values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data
{
    public enum SummaryItemType
    {
        Sum,
        Min,
        Max,
        Count,
        Average,
        Custom,
        None,
    }
}
