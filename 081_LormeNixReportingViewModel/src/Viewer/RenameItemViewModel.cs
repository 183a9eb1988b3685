/*
 * Renames an entity through a dialog. The user edits a pending name, and on OK it is briefly
 * written onto the item so the item's transfer manager can check that it is unique, then the old
 * name is put back. If the name is unique it is written for good and the dialog closes with true;
 * otherwise ShowErrorIcon is set until the name is edited again. The maximum name length comes
 * from the item's exact runtime type.
 */
using System;
using System.Windows.Input;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class RenameItemViewModel : BaseViewModel
    {
        private IDataMoverIntegration _item;
        /// <summary>
        /// Exact runtime type, compared with typeof equality in GetNameMaxLength and
        /// TryGetTransferManager, whereas UpdateItemName uses "is" checks.
        /// </summary>
        private Type _itemType;
        private String _itemName;
        private bool _showErrorIcon;
        private int _nameMaxLength;

        public RenameItemViewModel(IDataMoverIntegration item)
        {
            _item = item;
            _itemType = _item.GetType();
            // Starts from the display name, not the Name property that a commit writes.
            _itemName = item.EntityDisplayName;
            _showErrorIcon = false;

            // Must run after _itemType is set, and is computed only once.
            GetNameMaxLength();

            OkCommand = new DelegateCommand(CommitChanges, CanCommitChanges);
        }

        public String ItemName
        {
            get
            {
                return _itemName;
            }
            set
            {
                if (_itemName != value)
                {
                    _itemName = value;
                    // Any edit hides the error from the last failed commit.
                    ShowErrorIcon = false;
                    OnPropertyChanged(nameof(ItemName));
                }
            }
        }

        public bool ShowErrorIcon
        {
            get
            {
                return _showErrorIcon;
            }
            set
            {
                if (_showErrorIcon != value)
                {
                    _showErrorIcon = value;
                    OnPropertyChanged(nameof(ShowErrorIcon));
                }
            }
        }

        /// <summary>
        /// Zero for any type not listed in GetNameMaxLength, StyleInstance included.
        /// </summary>
        public int NameMaxLength
        {
            get
            {
                return _nameMaxLength;
            }
        }

        // System.Windows.Input.ICommand
        public ICommand OkCommand { get; private set; }


        // Public Methods
        public override bool CanClose(bool closeResult)
        {
            // Allows closing whatever the close result is.
            return true;
        }

        private void GetNameMaxLength()
        {
            // Each of the nine listed types gets 50; any other type falls through to 0.
            if (typeof(OutputScheme) == _itemType)
            {
                _nameMaxLength = 50;
                return;
            }
            if (typeof(SharedImage) == _itemType)
            {
                _nameMaxLength = 50;
                return;
            }
            if (typeof(ReportBlock) == _itemType)
            {
                _nameMaxLength = 50;
                return;
            }
            if (typeof(ReportDefinition) == _itemType)
            {
                _nameMaxLength = 50;
                return;
            }
            if (typeof(OutputLogicalProgram) == _itemType)
            {
                _nameMaxLength = 50;
                return;
            }
            if (typeof(OutputLogicalPrinter) == _itemType)
            {
                _nameMaxLength = 50;
                return;
            }
            if (typeof(ReportDefinitionCategory) == _itemType)
            {
                _nameMaxLength = 50;
                return;
            }
            if (typeof(ReportBlockCategory) == _itemType)
            {
                _nameMaxLength = 50;
                return;
            }
            if (typeof(SchemeCategory) == _itemType)
            {
                _nameMaxLength = 50;
                return;
            }

            _nameMaxLength = 0;
        }

        private bool IsNameValid()
        {
            // Stays false when no transfer manager is found, which blocks the commit.
            bool isValid = false;
            IDataTransferManager transferManager;
            if (TryGetTransferManager(out transferManager))
            {
                // The pending name goes onto the item itself because the uniqueness check is given
                // the item, not a name.
                String oldName = UpdateItemName(_itemName);
                isValid = transferManager.IsEntityNameUnique(TransactionManager.DefaultInstance, _item, null, null);
                // Restored so that a failed check leaves the item unchanged; a successful commit
                // writes the name again.
                UpdateItemName(oldName);
            }
            return isValid;
        }

        private bool TryGetTransferManager(out IDataTransferManager transferManager)
        {
            transferManager = null;
            // StyleInstance is mapped to the style sheet manager. Other types are looked up by
            // their short type name, and the "as" cast yields null when the manager isn't an
            // IDataTransferManager.
            if (typeof(StyleInstance) == _itemType)
            {
                transferManager = ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, BusinessEntities.ReportDefinitions.ReportStyleSheet>();
            }
            else
            {
                transferManager = ManagerBCMapper.Instance.GetManagerBC(_itemType.Name) as IDataTransferManager;
            }
            return transferManager != null;
        }

        private String UpdateItemName(String updatedName)
        {
            // Stays null when the item is none of the listed types, in which case no name is
            // written.
            String oldName = null;
            if (_item is OutputScheme)
            {
                OutputScheme outputScheme = (OutputScheme)_item;
                oldName = outputScheme.Name;
                outputScheme.Name = updatedName;
            }
            else if (_item is SharedImage)
            {
                SharedImage sharedImage = (SharedImage)_item;
                oldName = sharedImage.Name;
                sharedImage.Name = updatedName;
            }
            else if (_item is ReportBlock)
            {
                ReportBlock reportBlock = (ReportBlock)_item;
                oldName = reportBlock.Name;
                reportBlock.Name = updatedName;
            }
            else if (_item is ReportDefinition)
            {
                ReportDefinition reportDefinition = (ReportDefinition)_item;
                oldName = reportDefinition.Name;
                reportDefinition.Name = updatedName;
            }
            else if (_item is OutputLogicalProgram)
            {
                OutputLogicalProgram logicalProgram = (OutputLogicalProgram)_item;
                oldName = logicalProgram.Name;
                logicalProgram.Name = updatedName;
            }
            else if (_item is OutputLogicalPrinter)
            {
                OutputLogicalPrinter logicalPrinter = (OutputLogicalPrinter)_item;
                oldName = logicalPrinter.Name;
                logicalPrinter.Name = updatedName;
            }
            else if (_item is ReportDefinitionCategory)
            {
                ReportDefinitionCategory category = (ReportDefinitionCategory)_item;
                oldName = category.Name;
                category.Name = updatedName;
            }
            else if (_item is ReportBlockCategory)
            {
                ReportBlockCategory category = (ReportBlockCategory)_item;
                oldName = category.Name;
                category.Name = updatedName;
            }
            else if (_item is SchemeCategory)
            {
                SchemeCategory category = (SchemeCategory)_item;
                oldName = category.Name;
                category.Name = updatedName;
            }
            else if (_item is StyleInstance)
            {
                StyleInstance styleInstance = (StyleInstance)_item;
                oldName = styleInstance.Name;
                styleInstance.Name = updatedName;
            }

            return oldName;
        }

        // System.Windows.Input.ICommand
        private bool CanCommitChanges(Object parameter)
        {
            // Only blank or whitespace names disable OK; length is not checked here.
            return !String.IsNullOrWhiteSpace(ItemName);
        }

        private void CommitChanges(Object parameter)
        {
            // The wait cursor covers the uniqueness check and is set back to Arrow after either
            // branch.
            WindowHelper.GetActiveWindow().Cursor = Cursors.Wait;

            if (IsNameValid())
            {
                UpdateItemName(ItemName);
                // Closes with true only after the new name has been written onto the item.
                Close(true);
            }
            else
            {
                ShowErrorIcon = true;
            }

            WindowHelper.GetActiveWindow().Cursor = Cursors.Arrow;
        }
    }
}
