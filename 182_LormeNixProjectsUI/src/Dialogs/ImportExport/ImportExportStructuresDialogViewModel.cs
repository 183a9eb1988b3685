/*
 * Backs the structure import/export dialog: it holds the node tree, a flattened view of it built
 * once in the constructor, and the commands the view binds to. Checking a node runs one of two
 * status commands, which cascade the choice to direct children for export or keep a single
 * selection for import, and then re-query whether OK may be enabled. OK first warns about selected
 * out-of-sync structures and only closes on confirmation. A single preview image window is created
 * on demand and reused until it closes.
 */
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Dialogs.ImportExport
{
    public class ImportExportStructuresDialogViewModel : EmptyViewModel
    {
        private readonly bool _isImporting;
        private readonly IEnumerable<ImportExportStructuresNodeModel> _importExportStructuresNodeModels;
        /// <summary>
        /// Deferred LINQ query from FlattenNodeTree over the same node objects, so each enumeration
        /// sees current IsSelected values; it reaches only three levels deep.
        /// </summary>
        private readonly IEnumerable<ImportExportStructuresNodeModel> _flattenedNodeList;
        private readonly IMessageBoxService _messageBoxService;
        private readonly ICommonDialogService _commonDialogService;
        private readonly DelegateCommand<ImportExportStructuresNodeModel> _changeExportStatusCommand;
        private readonly DelegateCommand<ImportExportStructuresNodeModel> _changeImportStatusCommand;
        private readonly DelegateCommand<string> _displayModelPreviewImageCommand;
        private readonly DelegateCommand _closeCommand;

        /// <summary>
        /// Null while no preview window is open; the Closed handler resets it so the next preview
        /// creates a fresh window.
        /// </summary>
        private IImageWindow _imageWindow;

        public ImportExportStructuresDialogViewModel(bool isImporting, IEnumerable<ImportExportStructuresNodeModel> importExportStructuresNodeModels, 
                                                     IMessageBoxService messageBoxService, ICommonDialogService commonDialogService)
        {
            _isImporting = isImporting;
            _messageBoxService = messageBoxService;
            _commonDialogService = commonDialogService;
            _importExportStructuresNodeModels = importExportStructuresNodeModels;
            _flattenedNodeList = ImportExportStructuresNodeModel.FlattenNodeTree(_importExportStructuresNodeModels);
            _changeExportStatusCommand = new DelegateCommand<ImportExportStructuresNodeModel>(OnChangeExportStatus);
            _changeImportStatusCommand = new DelegateCommand<ImportExportStructuresNodeModel>(OnChangeImportStatus);
            _displayModelPreviewImageCommand = new DelegateCommand<string>(DisplayModelPreviewImage);
            // CanClose gates the OK command, so each handler that changes selection must call
            // RaiseCanExecuteChanged afterwards.
            _closeCommand = new DelegateCommand(OnClose, CanClose);
        }

        #region Dialog Related Properties

        public bool IsImporting { get { return _isImporting; } }
        public string DialogTitle => _isImporting ? Resource.ImportExportDialogTitle_Import : Resource.ImportExportDialogTitle_Export;
        public string DialogPromptText => _isImporting ? Resource.ImportExportDialogPrompt_Import : Resource.ImportExportDialogPrompt_Export;
        public IEnumerable<ImportExportStructuresNodeModel> ImportExportStructuresNodeModels { get { return _importExportStructuresNodeModels; } }

        #endregion


        #region Commands

        public ICommand ChangeExportStatusCommand { get { return _changeExportStatusCommand; } }
        public ICommand ChangeImportStatusCommand { get { return _changeImportStatusCommand;} }
        public ICommand DisplayModelPreviewImageCommand { get { return _displayModelPreviewImageCommand; } }
        public ICommand CloseCommand { get { return _closeCommand; } }

        private void DisplayModelPreviewImage(string structureModelPath)
        {
            // The window is created and shown only once; later calls just swap the path it
            // displays.
            if (_imageWindow == null)
            {
                _imageWindow = _commonDialogService.CreateImageWindow();
                _imageWindow.Closed += (sender, args) => { _imageWindow = null; };
                _imageWindow.Show();
            }

            _imageWindow.StructureModelPath = structureModelPath;

            // Make sure we're in front, the main window probably still is.
            (_imageWindow as Window).Activate();
        }

        internal void ClosePreviewImageWindow()
        {
            // No-op when no preview is open; closing it fires the Closed handler that clears the
            // field.
            _imageWindow?.Close();
        }


        private void OnChangeExportStatus(ImportExportStructuresNodeModel nodeModel)
        {
            if (nodeModel == null) return;

            // Acts on the node's current IsSelected value, and the cascade reaches only direct
            // children, not grandchildren. Deselecting also disables the children, so they cannot
            // be exported without their parent.
            if (nodeModel.IsSelected == false)
            {
                // Everything below this node should not be selectable.
                nodeModel.Children.ForEach(c => { c.IsSelected = false; c.CanBeSelected = false; });
            }
            else
            {
                // Everything below this node should be selected and selectable.
                nodeModel.Children.ForEach(c => { c.IsSelected = true; c.CanBeSelected = true; });
            }

            _closeCommand.RaiseCanExecuteChanged();
        }


        private void OnChangeImportStatus(ImportExportStructuresNodeModel nodeModel)
        {
            if (nodeModel == null) return;

            // We can only select one structure to import at a time.
            if (nodeModel.IsSelected == true)
            {
                // Every other node in the flattened tree is cleared, grouping rows included;
                // unselecting a node leaves the others untouched, so zero selections is also
                // possible.
                foreach (var anotherStructureModel in _flattenedNodeList.Where(n => n != nodeModel))
                {
                    anotherStructureModel.IsSelected = false;
                }
            }

            _closeCommand.RaiseCanExecuteChanged();
        }


        private bool CanClose()
        {
            // Enable the OK button if at least one structure is selected.
            return _flattenedNodeList.Any(esnm => esnm.IsSelected == true);
        }


        private void OnClose()
        {
            // The check returns false only when the user declines the out-of-sync warning, which
            // leaves the dialog open.
            if (CheckForOutOfSyncStructures() == true)
            {
                OnRequestClose(true);
            }
        }

        private bool CheckForOutOfSyncStructures()
        {
            // Despite its name this is a plain list of indented names; only selected structure
            // nodes flagged out of sync are added, which never happens on import because imported
            // nodes are built with IsStructureOutOfSync false.
            var structuresToExportListStringBuilder = new List<string>();
            foreach (ImportExportStructuresNodeModel nodeModel in _flattenedNodeList)
            {
                if (nodeModel.IsStructure == true && nodeModel.IsSelected == true && nodeModel.IsStructureOutOfSync == true)
                {
                    structuresToExportListStringBuilder.Add("   " + nodeModel.Name);
                }
            }

            if (structuresToExportListStringBuilder.Any())
            {
                // Names are joined one per line, e.g. selected out-of-sync structures A and B give
                // "   A" and "   B" on separate lines inside the formatted warning.
                string warningMessage = string.Format(Resource.ImportExportStructuresDialog_OutOfSyncStructuresSelected, string.Join(Environment.NewLine, structuresToExportListStringBuilder));
                // Only an explicit No cancels the close; any other result lets it proceed.
                if (_messageBoxService.ShowWarningMessage(warningMessage, Resource.ImportExportStructuresDialog_ContinueWithOutOfSyncStructuresQuestion,
                                                          Foundation.UI.Controls.MessageBoxEx.MessageBoxExButton.YesNo) ==
                                                          Foundation.UI.Controls.MessageBoxEx.ResultValue.No)
                {
                    // Terminate the dialog close if not continuing.
                    // User should have a chance to sync the opened structures and select them again.
                    return false;
                }
            }

            return true;
        }


        internal void HandleSelectionChanged(object newSelection)
        {
            // The preview follows the tree selection only while the window is already open;
            // selecting a row never opens it, and selections that are not node models are ignored.
            if (newSelection is ImportExportStructuresNodeModel nodeModel && _imageWindow != null)
            {
                DisplayModelPreviewImage(nodeModel.StructureModelPath);
            }
        }


        #endregion
    }
}
