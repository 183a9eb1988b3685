/*
 * Dialog window that loads its XAML content and then applies WindowHelper's shared dialog
 * settings.
 */
using LormeNix.Reporting.Helper;
using System.Windows;

namespace LormeNix.Reporting.View.Designer
{
    public partial class ExportTranslationsWindow : BaseWindow
    {
        public ExportTranslationsWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
