using System;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.UI.Services;
using Prism.Commands;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    /// <summary>
    /// The context menu for replacing a structure's contents: one entry for each direction (from an
    /// existing structure into this one, or from this one into an existing one), each letting the
    /// save-as service ask for the other structure and merge the contents.
    /// </summary>
    public class StructureReplaceContentsViewModel : ContextMenuViewModel
    {
        private readonly SaveAsService _saveAsService;
        private readonly Structure _structure;

        public StructureReplaceContentsViewModel(String displayName,
            IProjectsController controller,
            SaveAsService saveAsService,
            Guid shellId,
            Structure structure) : base(displayName)
        {
            _saveAsService = saveAsService;
            _structure = structure;

            // Entries follow the declared order of StructureReplaceContentsView.
            foreach (StructureReplaceContentsView view in Enum.GetValues(typeof(StructureReplaceContentsView)))
            {
                var replaceView = view;
                string label = replaceView == StructureReplaceContentsView.FromExistingToCurrent
                    ? Resource.ProjectTree_StructureNode_ReplaceExistingToCurrent
                    : Resource.ProjectTree_StructureNode_ReplaceCurrentToExisting;

                SubmenuItems.Add(new ContextMenuViewModel(label,
                    new DelegateCommand(() => _saveAsService.ReplaceStructureContent(_structure, replaceView),
                        () => _saveAsService.CanReplaceStructureContent(_structure)),
                    replaceView));
            }
        }
    }
}
