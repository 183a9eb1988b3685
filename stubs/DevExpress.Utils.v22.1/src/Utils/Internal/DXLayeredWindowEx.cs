// Stand-in for DevExpress.Utils.Internal.DXLayeredWindowEx (DevExpress.Utils.v22.1): a borderless window drawn by its owner, shown without taking the focus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Internal
{
    public class DXLayeredWindowEx : Form
    {
        public DXLayeredWindowEx()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            DoubleBuffered = true;
        }

        protected override bool ShowWithoutActivation => true;

        public bool IsVisible => Visible;

        /// <summary>Applies the window's size; repaints when asked.</summary>
        public virtual void UpdateSize(bool shouldInvalidate)
        {
            if (shouldInvalidate)
                Invalidate();
        }
    }
}
