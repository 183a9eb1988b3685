using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// TabControl variant with a <see cref="ShowTabPanel"/> switch for its
    /// tab header panel, which is off by default.
    /// </summary>
    public class TabControlHidePanel : TabControl
    {
        /// <summary>Determines whether the tab header panel is rendered.</summary>
        public static readonly DependencyProperty ShowTabPanelProperty =
            DependencyProperty.Register(nameof(ShowTabPanel), typeof(bool), typeof(TabControlHidePanel),
                new UIPropertyMetadata(false));

        /// <summary>
        /// Points the default style at this type; ShowTabPanel is read nowhere in this class, so
        /// hiding or showing the header depends on that style.
        /// </summary>
        static TabControlHidePanel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TabControlHidePanel),
                new FrameworkPropertyMetadata(typeof(TabControlHidePanel)));
        }

        public bool ShowTabPanel
        {
            get { return (bool)GetValue(ShowTabPanelProperty); }
            set { SetValue(ShowTabPanelProperty, value); }
        }
    }
}
