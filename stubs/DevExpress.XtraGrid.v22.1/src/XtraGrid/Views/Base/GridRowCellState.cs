// Stand-in for DevExpress.XtraGrid.Views.Base.GridRowCellState (DevExpress.XtraGrid.v22.1): the state a row or cell is drawn in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Paint;
using DevExpress.LookAndFeel;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    [Flags]
    public enum GridRowCellState
    {
        Default = 0,
        Dirty = 1,
        Focused = 2,
        Selected = 4,
        GridFocused = 8,
        FocusedCell = 16,
        FocusedAndGridFocused = Focused | GridFocused,
        Even = 32,
        Odd = 64,
    }
}
