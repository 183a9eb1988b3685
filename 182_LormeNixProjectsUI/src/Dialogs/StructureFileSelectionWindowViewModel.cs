/*
 * Manages the ordered list of PDF files attached to a product structure. The constructor loads the
 * stored files, then appends any PDFs from the project facility's standard folder that are not
 * already stored, and marks folder files as facility files. The user can reorder entries, add
 * files through a file dialog, delete the selected entry or tick all entries. Every change stays
 * in the observable collection until OK saves the whole collection. Order values travel with the
 * items: moves swap them, and additions continue after the current maximum.
 */
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Dialogs
{
    public class StructureFileSelectionWindowViewModel : EmptyViewModel
    {
        #region ICommand Properties
        
        /// <summary>
        /// Holds the resource text, with the facility folder path appended when one is set, so the
        /// view can show where the extra files come from.
        /// </summary>
        public string FacilityFilesMessage => _facilityFilesMessage;
        public Structure Structure => _structure;
        public ICommand OKCommand => _okCommand;

        public ICommand MoveUpCommand => _moveUpCommand;

        public ICommand MoveDownCommand => _moveDownCommand;

        public ObservableCollection<StructureFileInfo> StructureFiles => _structureFiles;

        /// <summary>
        /// Changing the selection re-evaluates the move commands, because whether up or down is
        /// allowed depends on the selected item's position.
        /// </summary>
        public StructureFileInfo SelectedStructureFileInfo
        {
            get
            {
                return _selectedStructureFileInfo;
            }
            set
            {
                if (Set(ref _selectedStructureFileInfo, value))
                {
                    UpdateCommands();
                }
            }
        }

        public ICommand BrowseFilesCommand => _browseFilesCommand;

        public ICommand DeleteFilesCommand => _deleteFilesCommand;

        public ICommand CloseCommand => _closeCommand;

        public ICommand SelectAllCommand => _selectAllCommand;

        private readonly LormeNix.Common.UI.Services.ICommonDialogService _commonDialogService;
        private readonly LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure _structure;
        private readonly ObservableCollection<StructureFileInfo> _structureFiles = new ObservableCollection<StructureFileInfo>();
        
        private readonly DelegateCommand _closeCommand;
        private readonly DelegateCommand<bool?> _selectAllCommand;
        private readonly DelegateCommand _browseFilesCommand;
        private readonly DelegateCommand _deleteFilesCommand;
        private readonly DelegateCommand<StructureFileInfo> _moveUpCommand;
        private readonly DelegateCommand<StructureFileInfo> _moveDownCommand;
        private readonly DelegateCommand _okCommand;
        private readonly string _facilityFilesMessage;

        private StructureFileInfo _selectedStructureFileInfo;
        /// <summary>
        /// Index offsets passed to Move: -1 moves an entry toward the top of the list and 1 moves
        /// it toward the bottom.
        /// </summary>
        private readonly int _stepUp = -1;
        private readonly int _stepDown = 1;

        #endregion ICommand Properties

        /// <summary>
        /// Needs a structure that has a DatabaseId value and whose transaction and project can be
        /// found, because the facility folder is looked up through them.
        /// </summary>
        public StructureFileSelectionWindowViewModel(ICommonDialogService commonDialogService, Structure structure)
        {
            _commonDialogService = commonDialogService;
            _structure = structure;
            _closeCommand = new DelegateCommand(Close);
            _selectAllCommand = new DelegateCommand<bool?>(SelectAll);
            _browseFilesCommand = new DelegateCommand(AddFiles);
            _deleteFilesCommand = new DelegateCommand(DeleteFiles);
            _moveUpCommand = new DelegateCommand<StructureFileInfo>(MoveUp, CanMoveUp);
            _moveDownCommand = new DelegateCommand<StructureFileInfo>(MoveDown, CanMoveDown);
            _okCommand = new DelegateCommand(OnOK);

            _structureFiles.Clear();

            var transaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(_structure.TransactionsId, _structure.TransactionsDbId, false);
            var project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(transaction.ProjectId, transaction.ProjectDbId, false);

            _facilityFilesMessage = Resource.FacilityAdditionalOutFileMessage;

            var files = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetStructureFilesByStructureID(_structure.DatabaseId.Value);

            //Get files already associated with structure
            if (files.Any())
            { 
                foreach(var file in files)
                {
                    _structureFiles.Add(file);
                }
            }
            
            // Without a folder path, the list holds only the stored files and no path is appended
            // to the message.
            if(!string.IsNullOrWhiteSpace(project.Facility.StandardFilesFolderPath))
            {
                _facilityFilesMessage += project.Facility.StandardFilesFolderPath;

                IEnumerable<string> facilityFiles = null;

                try
                {
                    facilityFiles = FileSystemLogger.Directory.EnumerateFiles(project.Facility.StandardFilesFolderPath, "*.pdf", SearchOption.TopDirectoryOnly);
                }
                catch(Exception ex)
                {
                    // If the folder cannot be listed, facilityFiles stays null and the folder step
                    // below is skipped, so only the stored files remain.
                    new FilePathBrokenRule(project.Facility.StandardFilesFolderPath, ex);
                }

                // Facility files get Order values after the highest stored Order, so gaps left by
                // deletions do not cause an existing Order value to be repeated.
                int start = _structureFiles.Any() ? _structureFiles.Max(x => x.Order) + 1 : 0;

                if (facilityFiles != null)
                {
                    // Example: stored files with Order 0, 2 and 5 give start 6, so two new folder
                    // PDFs get Order 6 and 7.
                    foreach (var file in facilityFiles)
                    {
                        // The check uses the stored list and compares exact path text. A stored
                        // file that is also in the folder is kept once and only marked as a
                        // facility file.
                        if (!files.Any(x => x.FilePath == file))
                        {
                            var fileInfo = new StructureFileInfo(_structure.DatabaseId.Value, file, false, start);
                            fileInfo.IsFacilityFile = true;
                            _structureFiles.Add(fileInfo);
                            start += 1;
                        }
                        else
                        {
                            _structureFiles.FirstOrDefault(x => x.FilePath == file).IsFacilityFile = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the full collection, including facility files not stored before, then requests
        /// close with true, the same as Close.
        /// </summary>
        private void OnOK()
        {
            ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().SaveStructureFiles(_structureFiles);
            OnRequestClose(true);
        }

        /// <summary>
        /// Swaps the Order values of the item and its neighbour before moving it in the collection,
        /// so gaps in the numbering are kept. Example: with [A Order 0, B Order 3], moving A down
        /// gives [B Order 0, A Order 3]. The CanMove checks keep the target index inside the list.
        /// </summary>
        private void Move(StructureFileInfo structureFileInfo, int step)
        {
            int oldIndex = _structureFiles.IndexOf(structureFileInfo);
            int newIndex = oldIndex + step;
            int tempOrder = 0;
            StructureFileInfo switchedItem = _structureFiles[newIndex];

            tempOrder = structureFileInfo.Order;
            structureFileInfo.Order = switchedItem.Order;
            switchedItem.Order = tempOrder;
            SelectedStructureFileInfo = structureFileInfo;
            _structureFiles.Move(oldIndex, newIndex);
            UpdateCommands();
        }

        private bool CanMoveDown(StructureFileInfo structureFileInfo)
        {
            if (structureFileInfo == null)
            {
                return false;
            }
            // Returns false for the last entry, where a step of 1 would pass the end of the list.
            return _structureFiles.IndexOf(structureFileInfo) < _structureFiles.Count - 1;
        }

        private void MoveDown(StructureFileInfo structureFileInfo)
        {
            // Runs only while an entry is selected. The entry moved is the one passed as the
            // command parameter.
            if (_selectedStructureFileInfo != null)
            {
                Move(structureFileInfo, _stepDown);
            }
        }

        private bool CanMoveUp(StructureFileInfo structureFileInfo)
        {
            if (structureFileInfo == null)
            {
                return false;
            }
            // Returns false for the first entry, where a step of -1 would give index -1.
            return _structureFiles.IndexOf(structureFileInfo) > 0;
        }

        private void MoveUp(StructureFileInfo structureFileInfo)
        {
            if (_selectedStructureFileInfo != null)
            {
                Move(structureFileInfo, _stepUp);
            }
        }

        /// <summary>
        /// Closes without saving, so changes made to the collection in this dialog are not written.
        /// </summary>
        private void Close()
        {
            OnRequestClose(true);
        }

        /// <summary>
        /// A null value, as from a three-state checkbox in its middle state, leaves every
        /// IsSelected flag unchanged.
        /// </summary>
        private void SelectAll(bool? isSelectAll)
        {
            if (isSelectAll.HasValue)
            { 
                foreach (var sfi in _structureFiles)
                {
                    sfi.IsSelected = isSelectAll.Value;
                }
            }
        }

        /// <summary>
        /// Removes only the selected entry, whatever IsSelected flags are set, and leaves the Order
        /// values of the other entries as they are.
        /// </summary>
        private void DeleteFiles()
        {
            _structureFiles.Remove(SelectedStructureFileInfo);
            UpdateCommands();
        }

        private void AddFiles()
        {
            var fileDlg = new OpenFileDialog();
            fileDlg.Multiselect = true;
            fileDlg.Filter = Resource.FileFilter_PDF;
            // If the dialog is cancelled nothing is added, but the commands are still refreshed
            // below.
            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                // New files continue numbering after the highest current Order, so gaps left by
                // deletions do not cause an existing Order value to be repeated.
                int start = _structureFiles.Any() ? _structureFiles.Max(x => x.Order) + 1 : 0;
                
                foreach (var fileName in fileDlg.FileNames)
                {
                    // Entries added here are not marked as facility files.
                    _structureFiles.Add(new StructureFileInfo(_structure.DatabaseId.Value, fileName, false, start));
                    start += 1;
                }
            }
            UpdateCommands();
        }

        /// <summary>
        /// Makes bound buttons query CanExecute again. The move commands depend on selection and
        /// position, so this runs after every change to either.
        /// </summary>
        private void UpdateCommands()
        {
            _moveUpCommand.RaiseCanExecuteChanged();
            _moveDownCommand.RaiseCanExecuteChanged();
            _deleteFilesCommand.RaiseCanExecuteChanged();
            _browseFilesCommand.RaiseCanExecuteChanged();
        }
    }
}
