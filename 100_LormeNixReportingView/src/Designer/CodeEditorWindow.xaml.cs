/*
 * Hosts the code editor as a dialog. The window loads its XAML layout and then hands itself to the
 * shared dialog helper.
 */
namespace LormeNix.Reporting.View.Designer
{
    using LormeNix.Reporting.BusinessManagers.Facade;
    using LormeNix.Reporting.Controls;
    using LormeNix.Reporting.Helper;
    using LormeNix.Reporting.Resources;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CodeEditorWindow.xaml
    /// </summary>
    public partial class CodeEditorWindow : BaseWindow
    {
        public CodeEditorWindow()
        {
            this.InitializeComponent();
            // The dialog helper runs only after the XAML content exists.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
