/*
 * Handles drag and drop for the attachments data grid. CanAcceptPayload checks the dragged data,
 * decides whether to accept it and records its kind in _currentObjectType. ProcessDroppedObject
 * then uses that recorded kind to add the items to a target directory through the view model, so
 * the two calls must run in that order for the same drop. ProcessDataObject works on outgoing
 * drags: it turns attachment items stored under "DragDropItemsControl" into a file drop list of
 * full paths. File-system errors during a drop are shown to the user, and the directory is then
 * refreshed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Admin.UI.Shared.Attachments;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.Foundation.UI.Controls;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Shared.Attachments
{
    internal class AttachmentDragDropValidation : DropTargetValidator
    {
        #region Fields
        /// <summary>
        /// Kinds of payload: Single is one file system item, Multiple is a collection of them,
        /// Explorer is a collection of path strings and Outlook is an Outlook data object.
        /// </summary>
        private enum FileDropType
        {
            Single,
            Multiple,
            Explorer,
            Outlook
        }

        private readonly AttachmentsViewModel _viewModel;
        /// <summary>
        /// CanAcceptPayload writes this field and ProcessDroppedObject reads it, so a drop is
        /// handled according to the most recent accepting check.
        /// </summary>
        private FileDropType _currentObjectType;
        #endregion

        #region Constructors
        public AttachmentDragDropValidation(AttachmentsViewModel viewModel)
        {
            _viewModel = viewModel;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Accepts only when the target is a DataGrid and the view model allows moving attachments.
        /// The checks run one after another and each match overwrites _currentObjectType, so the
        /// last matching check decides the kind.
        /// </summary>
        public override bool CanAcceptPayload(DropInfo dropInfo)
        {
            var res = false;
            var payloadObj = dropInfo.Data;

            if (dropInfo.TargetControl is DataGrid && _viewModel.CanMoveAttachments)
            {
                var payloadItems = payloadObj as System.Collections.IEnumerable;

                if (payloadItems != null && payloadItems.OfType<IFileSystemInfoItem>().Any())
                {
                    _currentObjectType = FileDropType.Multiple;
                    res = true;
                }

                // This runs even when the previous check matched, so a collection holding both
                // items and strings is recorded as Explorer.
                if (payloadItems != null && payloadItems.OfType<string>().Any())
                {
                    _currentObjectType = FileDropType.Explorer;
                    res = true;
                }

                if (payloadObj is IFileSystemInfoItem)
                {
                    _currentObjectType = FileDropType.Single;
                    res = true;
                }

                if (payloadObj is OutlookDataObject)
                {
                    _currentObjectType = FileDropType.Outlook;
                    res = true;
                }
            }

            return res;
        }

        public override void ProcessDroppedObject(DropInfo dropInfo)
        {
            var data = dropInfo.Data;
            // Null data is ignored, and so is dropping the view model's current directory object
            // itself, which is compared by reference.
            if (data != null && !DirectoryInfoItem.ReferenceEquals(_viewModel.CurrentDirectory, data))
            {
                Management.Diagnostics.Log.Info("AttachmentDragDropValidation.ProcessDroppedObject|start processing cursor drag and dropped object|");
                var dataGridRow = dropInfo.TargetItemContainer as DataGridRow;
                DirectoryInfoItem targetDirectory = null;

                // A directory row under the cursor becomes the target. Dropping on a file row or
                // on empty space falls back to the current directory.
                if (dataGridRow != null && dropInfo.IsCursorOverTargetItem)
                {
                    targetDirectory = dataGridRow.Item as DirectoryInfoItem;
                }

                if (targetDirectory == null)
                {
                    targetDirectory = _viewModel.CurrentDirectory;
                }

                DirectoryInfoItem sourceDirectory = data as DirectoryInfoItem;

                try
                {
                    // Skips the drop when the data is already in the target's listing, or when a
                    // dragged directory has the same full name as the target, for example a folder
                    // dropped onto itself.
                    if (targetDirectory != null &&
                        !targetDirectory.DirectoryListing.Contains(data) &&
                        (sourceDirectory == null || sourceDirectory.FullName != targetDirectory.FullName))
                    {
                        switch (_currentObjectType)
                        {
                            case FileDropType.Single:
                                var fileSystemInfoItem = data as IFileSystemInfoItem;
                                // Also skips the drop when the target already holds an item with
                                // the same full name.
                                if (fileSystemInfoItem != null && !targetDirectory.DirectoryListing.Any(x => x.FullName == fileSystemInfoItem.FullName))
                                {
                                    // Moving a read-only item is refused with a message and
                                    // nothing is added. Copying the same item is still allowed.
                                    if (dropInfo.Effects == DragDropEffects.Move
                                        && fileSystemInfoItem.IsReadOnly)
                                    {
                                        MessageBoxEx.ShowInformationMessage(Resource.Attachments_MoveSystemAttachmentFolder);
                                        break;
                                    }
                                    // The trailing separator is trimmed before the path is passed
                                    // on, so "C:\Docs\" becomes "C:\Docs".
                                    var validPath = targetDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar);
                                    _viewModel.AddItemToDirectory(validPath, fileSystemInfoItem.FullName, dropInfo.Effects == DragDropEffects.Move);
                                }
                                break;
                            case FileDropType.Multiple:
                                {
                                    var fileSystemInfoItems = data as System.Collections.IEnumerable;
                                    // When moving, a single read-only item cancels the whole batch
                                    // before any item is added.
                                    if (dropInfo.Effects == DragDropEffects.Move)
                                    {
                                        if (fileSystemInfoItems.OfType<IFileSystemInfoItem>().Any(f => f.IsReadOnly))
                                        {
                                            MessageBoxEx.ShowInformationMessage(Resource.Attachments_MoveSystemAttachmentFolder);
                                            break;
                                        }
                                    }
                                    foreach (var fileSystemItem in fileSystemInfoItems.OfType<IFileSystemInfoItem>())
                                    {
                                        var validPath = targetDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar);
                                        _viewModel.AddItemToDirectory(validPath, fileSystemItem.FullName, dropInfo.Effects == DragDropEffects.Move);
                                    }

                                    break;
                                }
                            case FileDropType.Explorer:
                                {
                                    var fileSystemInfoItems = data as System.Collections.IEnumerable;
                                    var validPath = targetDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar);
                                    foreach (var filePath in fileSystemInfoItems.OfType<string>())
                                    {
                                        // Paths dragged in as strings are always passed with the
                                        // move flag false, so they are added as copies.
                                        _viewModel.AddItemToDirectory(validPath, filePath, false);
                                    }

                                    break;
                                }
                            case FileDropType.Outlook:
                                {
                                    var outlookDataObject = data as OutlookDataObject;
                                    var items = outlookDataObject.ExtractFiles();
                                    var validPath = targetDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar);
                                    foreach (var item in items)
                                    {
                                        // Files extracted from the Outlook object are always
                                        // passed with the move flag true.
                                        _viewModel.AddItemToDirectory(validPath, item, true);
                                    }
                                    break;
                                }
                        }
                    }
                }
                catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is DirectoryNotFoundException
                    || exception is System.Security.SecurityException || exception is PathTooLongException)
                {
                    var folderPath = _viewModel.CurrentDirectory?.FullName ?? String.Empty;
                    MessageBoxEx.ShowErrorMessages(string.Format(Fusion.Resources.Resource.ErrorOpeningFolder, folderPath), new[] { exception.Message });
                    _viewModel.RefreshDirectory();
                }
                Management.Diagnostics.Log.Info("AttachmentDragDropValidation.ProcessDroppedObject|finish processing cursor drag and dropped object|");
            }
        }

        /// <summary>
        /// Sets a FileDrop entry of full paths so the drag carries plain file paths. It covers both
        /// a single item and a collection of items. If neither is present, an empty array is still
        /// set.
        /// </summary>
        public override void ProcessDataObject(System.Windows.DataObject dataObject)
        {
            //if attachment is in the data we need to generate a file drop list
            var attachmentItem = dataObject.GetData("DragDropItemsControl");
            var fileList = new List<string>();

            if (attachmentItem is IFileSystemInfoItem item)
            {
                fileList.Add(item.FullName);
            }

            if (attachmentItem is System.Collections.IEnumerable collectionItem)
            {
                fileList.AddRange(collectionItem.OfType<IFileSystemInfoItem>().Select(f => f.FullName));
            }

            dataObject.SetData(DataFormats.FileDrop, fileList.ToArray());
        }
        #endregion
    }
}
