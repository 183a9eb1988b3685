// Stand-in for DevExpress.XtraTab.ViewInfo.TabButtonsPanel (DevExpress.XtraEditors.v22.1): the header buttons of a tab control and where each stands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.ViewInfo
{
    public class TabButtonsPanel
    {
        private readonly BaseTabHeaderViewInfo _header;

        public TabButtonsPanel(BaseTabHeaderViewInfo header)
        {
            _header = header;
        }

        public Rectangle GetButtonBounds(CustomHeaderButton button)
        {
            int index = _header.HeaderButtons.IndexOf(button);
            if (index < 0)
                return Rectangle.Empty;
            Rectangle all = _header.ButtonsBounds;
            return new Rectangle(all.X + index * BaseTabHeaderViewInfo.ButtonSize, all.Y, BaseTabHeaderViewInfo.ButtonSize, all.Height);
        }

        internal CustomHeaderButton GetButtonAt(Point point) => _header.HeaderButtons.FirstOrDefault(b => GetButtonBounds(b).Contains(point));
    }
}
