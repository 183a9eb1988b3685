/*
 * Hosts the attachments view model as the control's DataContext and exposes the attachments
 * service passed in. Both are stored before InitializeComponent, so bindings find them when the
 * markup loads.
 */
using System.Windows.Controls;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.Projects.UI.Shared.Attachments;

namespace LormeNix.Management.Projects.UI.Shell.Attachments
{
    /// <summary>
    /// Interaction logic for MultiLevelAttachmentsView.xaml
    /// </summary>
    public partial class MultiLevelAttachmentsView : UserControl
    {
        public MultiLevelAttachmentsView(AttachmentsViewModel viewModel, IMultiLevelAttachmentsService attachmentsService)
        {
            AttachmentsService = attachmentsService;
            ViewModel = viewModel;

            InitializeComponent();
        }

        public IMultiLevelAttachmentsService AttachmentsService { get; }

        public AttachmentsViewModel ViewModel
        {
            get
            {
                // This returns null if the DataContext is later replaced with something that is
                // not an AttachmentsViewModel.
                return this.DataContext as AttachmentsViewModel;
            }
            private set
            {
                this.DataContext = value;
            }
        }
    }
}
