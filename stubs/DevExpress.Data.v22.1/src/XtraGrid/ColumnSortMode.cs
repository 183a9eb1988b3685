// Stand-in for DevExpress.XtraGrid.ColumnSortMode (DevExpress.Data.v22.1): what a column sorts by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode
    {
        Default,
        Value,
        DisplayText,
        Custom,
    }
}
