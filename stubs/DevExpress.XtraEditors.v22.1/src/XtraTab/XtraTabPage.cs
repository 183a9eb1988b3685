// Stand-in for DevExpress.XtraTab.XtraTabPage (DevExpress.XtraEditors.v22.1): a tab page with an image, an appearance, and a visibility that hides its header.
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

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        private bool _pageVisible = true;

        public Image Image { get; set; }

        public PageAppearance Appearance { get; } = new PageAppearance();

        /// <summary>The tab control that holds the page, shown or hidden.</summary>
        internal XtraTabControl Owner { get; set; }

        public bool PageVisible
        {
            get => _pageVisible;
            set
            {
                if (_pageVisible == value)
                    return;
                _pageVisible = value;
                Owner?.TabPages.UpdateVisibility(this);
            }
        }
    }
}
