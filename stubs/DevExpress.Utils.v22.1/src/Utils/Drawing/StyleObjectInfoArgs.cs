// Stand-in for DevExpress.Utils.Drawing.StyleObjectInfoArgs (DevExpress.Utils.v22.1): an element drawn with an appearance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Drawing
{
    public class StyleObjectInfoArgs : ObjectInfoArgs
    {
        public StyleObjectInfoArgs()
        {
        }

        public StyleObjectInfoArgs(GraphicsCache cache)
            : base(cache)
        {
        }

        public AppearanceObject Appearance { get; set; } = new AppearanceObject();
    }
}
