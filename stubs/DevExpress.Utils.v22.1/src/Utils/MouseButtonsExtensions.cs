// Stand-in for DevExpress.Utils.MouseButtonsExtensions (DevExpress.Utils.v22.1): tests of the mouse buttons pressed: a button among others, or that button alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    public static class MouseButtonsExtensions
    {
        public static bool HasLeft(this MouseButtons buttons) => (buttons & MouseButtons.Left) == MouseButtons.Left;

        public static bool HasRight(this MouseButtons buttons) => (buttons & MouseButtons.Right) == MouseButtons.Right;

        public static bool IsLeft(this MouseButtons buttons) => buttons == MouseButtons.Left;

        public static bool IsMiddle(this MouseButtons buttons) => buttons == MouseButtons.Middle;

        public static bool IsRight(this MouseButtons buttons) => buttons == MouseButtons.Right;

        public static bool IsNone(this MouseButtons buttons) => buttons == MouseButtons.None;
    }
}
