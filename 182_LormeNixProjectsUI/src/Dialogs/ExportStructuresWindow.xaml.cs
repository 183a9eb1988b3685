using System.Windows;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// The export dialog of an order transaction or one of its structures: the folder and file
    /// name of the export and whether the transaction is locked for export. Unity builds it with
    /// the caller's transaction and structure (null when the whole transaction is exported); OK
    /// closes it with a true result once a name is given and the folder exists.
    /// </summary>
    public partial class ExportStructuresWindow : Window
    {
        public ExportStructuresWindow(OrderTransaction transaction, Structure structure)
        {
            InitializeComponent();
            ViewModel = new ExportStructuresWindowViewModel(transaction, structure);
        }

        public ExportStructuresWindowViewModel ViewModel
        {
            get => DataContext as ExportStructuresWindowViewModel;
            private set => DataContext = value;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.CanExport)
            {
                DialogResult = true;
            }
        }
    }
}
