// Stand-in for DevExpress.Utils.Drawing.DrawElementInfo (DevExpress.Utils.v22.1): a painter with the element it draws.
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
    public class DrawElementInfo
    {
        public DrawElementInfo(ObjectPainter elementPainter, ObjectInfoArgs elementInfo)
        {
            ElementPainter = elementPainter;
            ElementInfo = elementInfo;
        }

        public ObjectPainter ElementPainter { get; set; }

        public ObjectInfoArgs ElementInfo { get; set; }

        /// <summary>The gap before the element.</summary>
        public int ElementInterval { get; set; }
    }
}
