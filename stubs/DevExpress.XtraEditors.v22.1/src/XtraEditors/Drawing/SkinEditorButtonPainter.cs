// Stand-in for DevExpress.XtraEditors.Drawing.SkinEditorButtonPainter (DevExpress.XtraEditors.v22.1): draws an editor button's frame in a look and feel, as a Windows Forms button.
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
    public class SkinEditorButtonPainter : ObjectPainter
    {
        public SkinEditorButtonPainter(UserLookAndFeel lookAndFeel)
        {
            LookAndFeel = lookAndFeel;
        }

        public UserLookAndFeel LookAndFeel { get; }

        public override void DrawObject(ObjectInfoArgs e)
        {
            if (e?.Cache == null)
                return;
            if (e is EditorButtonObjectInfoArgs args && args.Transparent)
                return;
            var state = e.State.HasFlag(ObjectState.Disabled) ? System.Windows.Forms.VisualStyles.PushButtonState.Disabled
                : e.State.HasFlag(ObjectState.Pressed) ? System.Windows.Forms.VisualStyles.PushButtonState.Pressed
                : e.State.HasFlag(ObjectState.Hot) ? System.Windows.Forms.VisualStyles.PushButtonState.Hot
                : System.Windows.Forms.VisualStyles.PushButtonState.Normal;
            ButtonRenderer.DrawButton(e.Graphics, e.Bounds, state);
        }
    }
}
