// Stand-in for DevExpress.LookAndFeel.UserLookAndFeel (DevExpress.Utils.v22.1): a control's style and skin, or the application's default.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public UserLookAndFeel(object ownerControl)
        {
            OwnerControl = ownerControl;
        }

        /// <summary>The application's look and feel, which the others use by default.</summary>
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel(null) { UseDefaultLookAndFeel = false };

        public object OwnerControl { get; }

        /// <summary>The look and feel in force: the default one while this one uses it.</summary>
        public UserLookAndFeel ActiveLookAndFeel => UseDefaultLookAndFeel && this != Default ? Default : this;

        public bool UseDefaultLookAndFeel { get; set; } = true;

        public bool UseWindowsXPTheme { get; set; }

        private string _skinName = "DevExpress Style";
        private LookAndFeelStyle _style = LookAndFeelStyle.Skin;

        public string SkinName
        {
            get => UseDefaultLookAndFeel && this != Default ? Default.SkinName : _skinName;
            set { _skinName = value; UseDefaultLookAndFeel = false; }
        }

        public LookAndFeelStyle Style
        {
            get => UseDefaultLookAndFeel && this != Default ? Default.Style : _style;
            set { _style = value; UseDefaultLookAndFeel = false; }
        }

        public void SetSkinStyle(string skinName)
        {
            Style = LookAndFeelStyle.Skin;
            SkinName = skinName;
        }
    }
}
