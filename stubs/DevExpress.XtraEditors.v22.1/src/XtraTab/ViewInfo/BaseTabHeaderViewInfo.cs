// Stand-in for DevExpress.XtraTab.ViewInfo.BaseTabHeaderViewInfo (DevExpress.XtraEditors.v22.1): the layout of a tab control's header: its buttons at the far end of the header row.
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
    public class BaseTabHeaderViewInfo
    {
        private readonly XtraTabControl _owner;

        public BaseTabHeaderViewInfo(XtraTabControl owner)
        {
            _owner = owner;
            Buttons = new TabButtonsPanel(this);
        }

        internal const int ButtonSize = 16;

        /// <summary>The header row's height.</summary>
        internal int HeaderHeight => _owner.ShownPages.Count > 0 ? _owner.GetTabRect(0).Height : _owner.ItemSize.Height;

        public TabButtonsPanel Buttons { get; }

        /// <summary>The area the custom header buttons take, at the right of the header.</summary>
        public Rectangle ButtonsBounds
        {
            get
            {
                int count = _owner.CustomHeaderButtons.Count;
                int width = count * ButtonSize;
                return new Rectangle(_owner.Width - width, 0, width, count == 0 ? 0 : HeaderHeight);
            }
        }

        internal IList<CustomHeaderButton> HeaderButtons => _owner.CustomHeaderButtons;
    }
}
