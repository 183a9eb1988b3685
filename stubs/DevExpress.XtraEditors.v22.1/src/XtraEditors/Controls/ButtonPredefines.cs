// Stand-in for DevExpress.XtraEditors.Controls.ButtonPredefines (DevExpress.XtraEditors.v22.1): the kind of an editor button, which gives its glyph.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Glyph,
        Close,
        Right,
        Left,
        Up,
        Down,
        Ellipsis,
        Combo,
        DropDown,
        SpinRight,
        SpinLeft,
        SpinUp,
        SpinDown,
        Delete,
        OK,
        Plus,
        Minus,
        Redo,
        Undo,
        Search,
        Clear,
    }
}
