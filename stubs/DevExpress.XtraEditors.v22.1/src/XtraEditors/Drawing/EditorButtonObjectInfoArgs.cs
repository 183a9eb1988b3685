// Stand-in for DevExpress.XtraEditors.Drawing.EditorButtonObjectInfoArgs (DevExpress.XtraEditors.v22.1): an editor button as it is drawn.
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

namespace DevExpress.XtraEditors.Drawing
{
    public class EditorButtonObjectInfoArgs : StyleObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(EditorButton button, AppearanceObject backStyle)
        {
            Button = button;
            Appearance = backStyle;
        }

        public EditorButton Button { get; }

        public bool Transparent { get; set; }
    }
}
