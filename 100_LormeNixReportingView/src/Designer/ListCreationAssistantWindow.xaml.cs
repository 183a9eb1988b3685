/*
 * A dialog for a list creation assistant that loads its markup first and then hands itself to
 * WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    public partial class ListCreationAssistantWindow : BaseWindow
    {
        public ListCreationAssistantWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
