/*
 * Gives the view the navigation selection service and a command it fires when the selected
 * navigation node changes. When the new node can carry file attachments, the attachments service
 * is told its source changed, so the attachments shown follow the selection.
 */
using DevExpress.Mvvm;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    public class ProjectNavigationViewModel : EmptyViewModel
    {
        #region Fields
        private readonly IMultiLevelAttachmentsService _attachmentsService;
        #endregion Fields

        #region Constructor(s)
        public ProjectNavigationViewModel(INavigationSelectionService selectionService, IMultiLevelAttachmentsService attachmentsService)
        {
            _attachmentsService = attachmentsService;
            SelectionService = selectionService;
            // The command is typed to INavigationNode; a null node, or one that cannot hold
            // attachments, leaves the attachments service untouched.
            SelectedNavigationNodeChangedCommand = new DelegateCommand<INavigationNode>(OnSelectedNavigationNodeChanged);
        }
        #endregion Constructor(s)

        #region Properties
        public INavigationSelectionService SelectionService { get; }
        public System.Windows.Input.ICommand SelectedNavigationNodeChangedCommand { get; }
        #endregion Properties

        #region Private Methods
        private void OnSelectedNavigationNodeChanged(INavigationNode? navigationNode)
        {
            if (navigationNode is IFileAttachable fileAttachable)
            {
                _attachmentsService.RaiseSourceChanged(fileAttachable);
            }
        }
        #endregion Private Methods
    }
}
