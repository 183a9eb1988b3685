// Stand-in for ActiproSoftware.Ribbon.Wpf's RibbonWindow: the window that hosts a ribbon, with the name
// of its open document and of the application; here a plain WPF window.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    public class RibbonWindow : Window
    {
        public static readonly DependencyProperty IsMinimizeButtonVisibleProperty =
            DependencyProperty.Register("IsMinimizeButtonVisible", typeof(bool), typeof(RibbonWindow), new PropertyMetadata(true));

        /// <summary>Whether the title bar offers a minimize button.</summary>
        public bool IsMinimizeButtonVisible
        {
            get { return (bool)GetValue(IsMinimizeButtonVisibleProperty); }
            set { SetValue(IsMinimizeButtonVisibleProperty, value); }
        }

        public static readonly DependencyProperty DocumentNameProperty =
            DependencyProperty.Register("DocumentName", typeof(string), typeof(RibbonWindow), new PropertyMetadata(null));

        /// <summary>The name of the document open in the window, shown in its title bar.</summary>
        public string DocumentName
        {
            get { return (string)GetValue(DocumentNameProperty); }
            set { SetValue(DocumentNameProperty, value); }
        }

        public static readonly DependencyProperty ApplicationNameProperty =
            DependencyProperty.Register("ApplicationName", typeof(string), typeof(RibbonWindow), new PropertyMetadata(null));

        /// <summary>The name of the application, shown in the title bar after the document's.</summary>
        public string ApplicationName
        {
            get { return (string)GetValue(ApplicationNameProperty); }
            set { SetValue(ApplicationNameProperty, value); }
        }

        public static readonly DependencyProperty StatusBarProperty =
            DependencyProperty.Register("StatusBar", typeof(object), typeof(RibbonWindow), new PropertyMetadata(null));

        /// <summary>The status bar shown along the window's foot.</summary>
        public object StatusBar
        {
            get { return GetValue(StatusBarProperty); }
            set { SetValue(StatusBarProperty, value); }
        }
    }
}
