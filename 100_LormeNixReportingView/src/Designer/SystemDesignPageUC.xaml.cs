using System.Windows;
using System.Windows.Controls;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Tools;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Properties;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// A user control that presents the menus of the system design page.
    /// </summary>
    public partial class SystemDesignPageUC : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        /// Public contructor.
        /// </summary>
        public SystemDesignPageUC()
        {
            // InitializeComponent builds the grouped menus; the buttons are declared in XAML and
            // have no handlers in this file.
            InitializeComponent();
        }

        #endregion
    }
}
