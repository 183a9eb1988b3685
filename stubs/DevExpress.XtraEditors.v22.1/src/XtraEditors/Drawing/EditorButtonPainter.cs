// Stand-in for DevExpress.XtraEditors.Drawing.EditorButtonPainter (DevExpress.XtraEditors.v22.1): draws an editor button with a given painter: its frame, then its image or caption.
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
    public class EditorButtonPainter : ObjectPainter
    {
        public EditorButtonPainter(ObjectPainter buttonPainter)
        {
            ButtonPainter = buttonPainter;
        }

        public ObjectPainter ButtonPainter { get; }

        public override void DrawObject(ObjectInfoArgs e)
        {
            ButtonPainter.DrawObject(e);
            if (e is EditorButtonObjectInfoArgs args && args.Cache != null)
            {
                if (args.Button.Image != null)
                    args.Graphics.DrawImage(args.Button.Image, args.Bounds.X + (args.Bounds.Width - args.Button.Image.Width) / 2, args.Bounds.Y + (args.Bounds.Height - args.Button.Image.Height) / 2);
                else
                    args.Appearance.DrawString(args.Cache, args.Button.Caption, args.Bounds, args.Appearance.TextOptions.GetStringFormat());
            }
        }
    }
}
