// Stand-in for DevExpress.XtraGrid.ColumnFilterMode (DevExpress.Data.v22.1): what a column filters by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.XtraGrid
{
    public enum ColumnFilterMode
    {
        Value,
        DisplayText,
    }
}
