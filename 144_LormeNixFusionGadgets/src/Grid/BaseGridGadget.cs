using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Xpf.Grid;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Formulas;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Extensions;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using static LormeNix.Common.BusinessEntities.Metadata;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.Shared;
using LormeNix.Common.UI.Utility;
using LormeNix.Dashboard.UI;
using LormeNix.Dashboard.UI.Ribbons;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.Extensions;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Gadgets.Services;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Common.Extensions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.Attachments;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Projects.UI.Services;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.DataContext;

using Prism.Commands;
using Prism.Events;

using FusionResource = LormeNix.Fusion.Resources.Resource;
using ProjectResource = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.Fusion.Gadgets.Grid
{
    /// <summary>
    /// The Grid Gadget for displaying a grid of records.
    /// </summary>
    public abstract class BaseGridGadget : GadgetBase, IDisposable, IReportableGadget, IActionableGadget
    {
        /// <summary>
        /// Backing field for command when navigating to an instance.
        /// </summary>
        protected DelegateCommand<DataRow> _navigateCommand;

        /// <summary>
        /// Backing field for command when Navigate to shell instance.
        /// </summary>
        protected DelegateCommand<DataRow> _navigateToSimpleShellCommand;

        /// <summary>
        /// Backing field for command when Mapping items.
        /// </summary>
        protected DelegateCommand _mapCommand;

        /// <summary>
        /// Backing field for the recost command.
        /// </summary>
        protected DelegateCommand _recostCommand;

        /// <summary>
        /// Backing field for the delete command.
        /// </summary>
        protected DelegateCommand _deleteCommand;

        /// <summary>
        /// Backing field for the udf refresh command.
        /// </summary>
        protected DelegateCommand _udfRefreshCommand;

        /// <summary>
        /// Backing field for the tracking point refresh command.
        /// </summary>
        protected DelegateCommand _trackingPointRefreshCommand;

        /// <summary>
        /// Backing field for the calendar units refresh command.
        /// </summary>
        protected DelegateCommand _calendarUnitsRefreshCommand;

        /// <summary>
        /// Backing field for displaying an image corresponding to the selected row.
        /// </summary>
        protected DelegateCommand<long?> _displayPreviewImageCommand;

        /// <summary>
        /// Backing field for the preview mouse left button down command.
        /// </summary>
        protected DelegateCommand<UIElement> _previewMouseLeftButtonDownCommand;

        /// <summary>
        /// Backing field for selection change command.
        /// </summary>
        protected DelegateCommand _selectionChangedCommand;

        /// <summary>
        /// Backing field for save command.
        /// </summary>
        protected DelegateCommand _saveCommand;

        /// <summary>
        /// Backing field for cancel command.
        /// </summary>
        protected DelegateCommand _cancelCommand;

        /// <summary>
        /// Backing field for show all totals command.
        /// </summary>
        protected DelegateCommand _showAllTotalsCommand;

        /// <summary>
        /// Backing field for show column total command.
        /// </summary>
        protected DelegateCommand<string> _showColumnTotalCommand;

        /// <summary>
        /// Backing field for the open attachment folder command.
        /// </summary>
        protected DelegateCommand<CommonBusinessObjectType?> _openAttachmentFolderCommand;


        /// <summary>
        /// Backing field for the open model command.
        /// </summary>
        protected DelegateCommand _openModelCommand;

        /// <summary>
        /// Backing field for the edit notes command.
        /// </summary>
        protected DelegateCommand<Guid?> _editNotesCommand;

        /// <summary>
        /// Backing field for the edit discussion thread command.
        /// </summary>
        protected DelegateCommand _editDiscussionThreadCommand;

        /// <summary>
        /// Backing field for the send email command.
        /// </summary>
        protected DelegateCommand<string> _sendEmailCommand;

        /// <summary>
        /// Event Aggregator.
        /// </summary>
        protected IEventAggregator _events;

        /// <summary>
        /// Dialog Service for the gadget.
        /// </summary>
        protected ICommonDialogService _dialogService;

        /// <summary>
        /// GadgetsDialogService for notes and discussion threads dialogs.
        /// </summary>
        protected IGadgetsDialogService _gadgetsDialogService;

        /// <summary>
        /// Backing field for the service used to recost.
        /// </summary>
        protected PriceService _priceService;

        /// <summary>
        /// The results manager.
        /// </summary>
        protected IEditableQueryResultsManager _resultsManager;

        /// <summary>
        /// Backing field for commands.
        /// </summary>
        protected UpdateCommands _updateCommands;

        /// <summary>
        /// Backing field for the query properties template helper.
        /// </summary>
        protected QueryPropertiesTemplateHelper _helper;

        /// <summary>
        /// Backing field for reason service.  It caches reason for changing audit fields in a bulk change.
        /// </summary>
        protected CachingRequiredReasonService _reasonService;

        /// <summary>
        /// Backing field for the delete service.
        /// </summary>
        protected ProjectTreeDeleteService _deleteService;

        /// <summary>
        /// Backing field for project dialogs.
        /// </summary>
        protected IProjectsDialogService _projectsDialogService;

        /// <summary>
        /// Backing field for opening external programs.
        /// </summary>
        protected IExternalProgramsService _externalProgramsService;

        /// <summary>
        /// Backing field for sync manager.
        /// </summary>
        protected IAdminSyncManager _syncManager;

        /// <summary>
        /// Backing field for launching query builder.
        /// </summary>
        protected IQueryBuilderService _queryBuilderService;

        /// <summary>
        /// Backing field for the production integration service.
        /// </summary>
        protected IProductionIntegrationService _productionIntegrationService;

        /// <summary>
        /// Backing field for user settings.
        /// </summary>
        protected ManagementUserSettings _managementUserSettings;

        /// <summary>
        /// Backing field for shell navigation service.
        /// </summary>
        protected ShellService _shellService;

        /// <summary>
        /// Collection of summaries.
        /// </summary>
        protected List<GridSummaryItem> _totalSummaries;

        /// <summary>
        /// Collection of group summaries.
        /// </summary>
        protected List<GridSummaryItem> _groupSummaries;

        /// <summary>
        /// The selected properties contained in the query of type BusinessPropertyMetadata.
        /// </summary>
        protected IList<BusinessPropertyMetadata> _selectedProperties;

        /// <summary>
        /// Columns that aren't displayed.
        /// </summary>
        protected List<GridColumn> _nonDisplayedColumns = new List<GridColumn>();

        /// <summary>
        /// The current selected row for a query.
        /// </summary>
        protected DataRowView _selectedRow;

        /// <summary>
        /// The selected rows for a query.
        /// </summary>
        protected List<DataRowView> _selectedRows;

        /// <summary>
        /// Flag that indicates the gadget is bulk updating.
        /// </summary>
        protected bool _isBulkUpdating;

        /// <summary>
        /// Flag that indicates the gadget is editable.
        /// </summary>
        protected bool _isEditable;

        /// <summary>
        /// Flag that determines if the row count should be shown.
        /// </summary>
        protected bool _isRowCountShown;

        /// <summary>
        /// Indicates total summary should be shown.
        /// </summary>
        protected bool _showTotalSummary;

        /// <summary>
        /// Flag indicates if the current gadget is editing a cell.
        /// </summary>
        protected bool _isEditingCell;

        /// <summary>
        /// The change tracker.
        /// </summary>
        protected QueryChangeTracker _changeTracker;

        /// <summary>
        /// Backing field for the image window.
        /// </summary>
        protected IImageWindow _imageWindow;

        /// <summary>
        /// True when the gadget is selected and can recost.
        /// </summary>
        protected bool _canRecost;

        /// <summary>
        /// True when the selected rows can be deleted or refreshed
        /// </summary>
        protected bool _canDeleteOrRefresh;

        /// <summary>
        /// The Audit manager.
        /// </summary>
        protected AuditManager _auditManager;

        /// <summary>
        /// Audit Delete Operation Wrapper object.
        /// </summary>
        protected GenericOperationWrapper _auditDeleteOperationWrapper;

        /// <summary>
        /// The change detector
        /// </summary>
        protected ChangeDetector _changeDetector = new ChangeDetector();

        /// <summary>
        /// The controller.
        /// </summary>
        protected IDashboardController _controller;

        /// <summary>
        /// Flag determining project attachment permissions.
        /// </summary>
        protected bool _hasProjectAttachmentPermissions;

        /// <summary>
        /// Flag determining order transaction attachment permissions.
        /// </summary>
        protected bool _hasOrderTransactionAttachmentPermissions;

        /// <summary>
        /// Flag determining structure attachment permissions.
        /// </summary>
        protected bool _hasStructureAttachmentPermissions;

        /// <summary>
        /// Flag determining attachment permissions overall.
        /// </summary>
        protected bool _hasOpenAttachmentPermissions;

        /// <summary>
        /// Flag determining order transaction delivery note edit permission
        /// </summary>
        protected bool _hasOrderTransactionDeliveryNoteEditPermission;

        /// <summary>
        /// Flag determining order transaction summary note edit permission
        /// </summary>
        protected bool _hasOrderTransactionSummaryNoteEditPermission;

        /// <summary>
        /// Flag determining structure delivery note edit permission
        /// </summary>
        protected bool _hasStructureDeliveryNoteEditPermission;

        /// <summary>
        /// Flag determining structure summary edit permission
        /// </summary>
        protected bool _hasStructureSummaryNoteEditPermission;

        #region Initialization

        /// <summary>
        /// Create a new instance of <see cref="BaseGridGadget"/>
        /// </summary>
        public BaseGridGadget()
        {
        }

        /// <summary>
        /// The <see cref="ICommand"/> fired when browse to this Gadget's items in their ribbon.
        /// Selected row will be in <see cref="CommandParameter"/>
        /// </summary>
        public ICommand NavigateCommand => _navigateCommand;

        /// <summary>
        /// The <see cref="ICommand"/> fired when browse to this Gadget's items in their ribbon.
        /// Selected row will be in <see cref="CommandParameter"/>
        /// </summary>
        public ICommand NavigateToSimpleShellCommand => _navigateToSimpleShellCommand;

        /// <summary>
        /// The <see cref="ICommand"/> fired when Mapping items in their ribbon.
        /// </summary>
        public ICommand MapCommand => _mapCommand;

        /// <summary>
        /// The <see cref="ICommand"/> fired when recosting items in their ribbon.
        /// </summary>
        public ICommand RecostCommand => _recostCommand;

        /// <summary>
        /// The <see cref="ICommand"/> fired when refreshing udfs in their ribbon.
        /// selected row will be in <see cref="CommandParameter"/>
        /// </summary>
        public ICommand UdfRefreshCommand => _udfRefreshCommand;

        /// <summary>
        /// The <see cref="ICommand"/> fired when refreshing tracking points in their ribbon.
        /// selected row will be in <see cref="CommandParameter"/>
        /// </summary>
        public ICommand TrackingPointRefreshCommand => _trackingPointRefreshCommand;

        /// <summary>
        /// gets the row refresh calendar command
        /// </summary>
        public ICommand CalendarUnitsRefreshCommand => _calendarUnitsRefreshCommand;

        /// <summary>
        /// The <see cref="ICommand"/> fired when deleting items in their ribbon.
        /// selected row will be in <see cref="CommandParameter"/>
        /// </summary>
        public ICommand DeleteCommand => _deleteCommand;

        /// <summary>
        /// Displays the structure image based on CurrentRow.
        /// </summary>
        public ICommand DisplayPreviewImageCommand => _displayPreviewImageCommand;

        /// <summary>
        /// On mouse left button down.
        /// </summary>
        public ICommand PreviewMouseLeftButtonDownCommand => _previewMouseLeftButtonDownCommand;

        /// <summary>
        /// Fires when the selection changes.
        /// </summary>
        public ICommand SelectionChangedCommand => _selectionChangedCommand;


        /// <summary>
        /// Shows all summary totals.
        /// </summary>
        public ICommand ShowAllTotalsCommand => _showAllTotalsCommand;

        /// <summary>
        /// Toggles the summary total of a column.
        /// </summary>
        public ICommand ShowColumnTotalCommand => _showColumnTotalCommand;

        /// <summary>
        /// Fires when the user chooses to open attachments folder from ribbon or context menu.
        /// </summary>
        public ICommand OpenAttachmentFolderCommand => _openAttachmentFolderCommand;

        /// <summary>
        /// Fires when the user chooses to open model from ribbon or context menu.
        /// </summary>
        public ICommand OpenModelCommand => _openModelCommand;

        /// <summary>
        /// Fires when the user chooses to edit notes from ribbon or context menu
        /// </summary>
        public ICommand EditNotesCommand => _editNotesCommand;

        /// <summary>
        /// Fires when the user chooses to edit the discussion thread from ribbon or context menu
        /// </summary>
        public ICommand EditDiscussionThreadCommand => _editDiscussionThreadCommand;

        /// <summary>
        /// Fires when the user chooses save/send email from ribbon or context menu after viewing an email thread discussion template
        /// </summary>
        public ICommand SendEmailCommand => _sendEmailCommand;

        /// <summary>
        /// Indicates if gadget is bulk updating.
        /// </summary>
        public bool IsBulkUpdating
        {
            get { return _isBulkUpdating; }
            set
            {
                // Set returns true only when the value actually changes, so the reason cache is
                // toggled only on real transitions. While bulk updating, the reason for audit
                // changes is asked once and reused.
                if (Set(ref _isBulkUpdating, value, "IsBulkUpdating") &&
                    _reasonService != null)
                {
                    _reasonService.CacheReasons = value;
                }
            }
        }

        /// <summary>
        /// Indicates if the selected structure row is checked out
        /// </summary>
        public bool IsCheckedOut => IsSelectionCheckedOut();


        #endregion

        #region Utility

        /// <summary>
        /// <see cref="QueryChangeTracker"/>
        /// </summary>
        protected QueryChangeTracker ChangeTracker
        {
            get
            {
                return EnsureInitialized(_changeTracker);
            }
            set
            {
                // Replacing the tracker detaches and disposes the old one before tracking the new
                // view. This prevents a stale tracker from raising HasChanges for a view it no
                // longer owns.
                if (_changeTracker != value)
                {
                    if (_changeTracker != null)
                    {
                        _changeTracker.PropertyChanged -= ChangeTracker_PropertyChanged;
                        _changeTracker.Dispose();
                    }
                    _changeTracker = value;
                    if (_changeTracker != null)
                    {
                        // The tracker starts tracking DataSourceView at assignment, so the view
                        // should be set before the tracker is assigned.
                        _changeTracker.Track(DataSourceView);
                        _changeTracker.PropertyChanged += ChangeTracker_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// True when there are changes in the View that can be saved/refreshed.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                // With no tracker, there are no changes, and setting HasChanges is ignored.
                if (_changeTracker == null)
                {
                    return false;
                }
                else
                {
                    return _changeTracker.HasChanges;
                }
            }

            set
            {
                if (_changeTracker != null)
                {
                    _changeTracker.HasChanges = value;
                }
            }
        }

        /// <summary>
        /// Determines if the view has any errors.
        /// </summary>
        private bool HasErrors
        {
            get { return DataSourceView != null && DataSourceView.HasErrors; }
        }

        /// <summary>
        /// Gets settings.
        /// </summary>
        public new UserSelectedGadget Settings
        {
            get
            {
                return base.Settings;
            }

            set
            {
                base.Settings = value;
                // The audit delete wrapper depends on the query's business object, so it is
                // rebuilt whenever Settings is replaced.
                SetDeleteOperationWrapper();
            }
        }

        /// <summary>
        /// Audit Delete Operation Wrapper object.
        /// </summary>
        public GenericOperationWrapper AuditDeleteOperationWrapper => _auditDeleteOperationWrapper;

        /// <summary>
        /// Gets the selected row.
        /// </summary>
        public DataRowView SelectedRow
        {
            get
            {
                return _selectedRow;
            }

            set
            {
                SetObject(ref _selectedRow, value);
            }
        }

        /// <summary>
        /// Gets the selected rows when they have been changed in the view.
        /// </summary>
        public List<DataRowView> SelectedRows
        {
            get
            {
                return _selectedRows;
            }

            set
            {
                Set(ref _selectedRows, value, "SelectedRows");
            }
        }


        /// <summary>
        /// Gets or sets the total summary collection.
        /// </summary>
        public List<GridSummaryItem> TotalSummary
        {
            get
            {
                return _totalSummaries;
            }

            set
            {
                SetObject(ref _totalSummaries, value);
            }
        }

        /// <summary>
        /// Gets or sets the group summary collection.
        /// </summary>
        public List<GridSummaryItem> GroupSummary
        {
            get
            {
                return _groupSummaries;
            }

            set
            {
                SetObject(ref _groupSummaries, value);
            }
        }

        /// <summary>
        /// Indicates if the total summary footer row should be shown.
        /// </summary>
        public bool ShowTotalSummary
        {
            get
            {
                return _showTotalSummary;
            }

            set
            {
                Set(ref _showTotalSummary, value, "ShowTotalSummary");
            }
        }

        /// <summary>
        /// True if the query is to be editable in the grid.
        /// </summary>
        public override bool IsEditable
        {
            get
            {
                return _isEditable;
            }
        }

        /// <summary>
        /// Determines whether the rowCount is shown.
        /// </summary>
        public bool IsRowCountShown
        {
            get
            {
                return this._isRowCountShown;
            }

            set
            {
                this.Set(ref this._isRowCountShown, value, "IsRowCountShown");
            }
        }

        /// <summary>
        /// Determines weather the cell is currently in edit mode/state.
        /// </summary>
        public bool IsEditingCell
        {
            get
            {
                return this._isEditingCell;
            }

            set
            {
                this.Set(ref this._isEditingCell, value, "IsEditingCell");
            }
        }

        /// <summary>
        /// Gets a value indicating whether can recost.
        /// </summary>
        public bool CanRecost
        {
            get { return _canRecost; }
        }

        /// <summary>
        /// Gets a value indicating whether can delete or refresh.
        /// </summary>
        public bool CanDeleteOrRefresh
        {
            get { return _canDeleteOrRefresh; }
        }

        /// <summary>
        /// Gets the reporting contexts for the selected rows.
        /// </summary>
        public IEnumerable<ExternalDataContext> ReportingContexts
        {
            get
            {
                return this.GetReportingContext(this._selectedRows);
            }
        }

        /// <summary>
        /// Determines if delivery notes are editable from the ribbon or context menu
        /// </summary>
        public bool IsOrderTransactionDeliveryNotesEditable
        {
            get
            {
                // Both the object type and the permission must hold. A Project query always yields
                // false here, whatever the permission.
                return (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction || 
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup)
                        && _hasOrderTransactionDeliveryNoteEditPermission;
            }
        }

        /// <summary>
        /// Determines if summary notes are editable from the ribbon or context menu
        /// </summary>
        public bool IsOrderTransactionSummaryNotesEditable
        {
            get
            {
                return (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction || 
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup)
                        && _hasOrderTransactionSummaryNoteEditPermission;
            }
        }

        /// <summary>
        /// Determines if delivery notes are editable from the ribbon or context menu
        /// </summary>
        public bool IsStructureDeliveryNotesEditable
        {
            get
            {
                return (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup)
                        && _hasStructureDeliveryNoteEditPermission;
            }
        }

        /// <summary>
        /// Determines if summary notes are editable from the ribbon or context menu
        /// </summary>
        public bool IsStructureSummaryNotesEditable
        {
            get
            {
                return (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup ||
                        Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup)
                        && _hasStructureSummaryNoteEditPermission;
            }
        }

        /// <summary>
        /// Determines if the edit notes command is enabled
        /// </summary>
        public bool IsEditNotesEnabled
        {
            get
            {
                return Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup;
            }
        }

        /// <summary>
        /// Determines if the edit discussion thread command is enabled
        /// </summary>
        public bool IsDiscussionThreadEnabled
        {
            get
            {
                return Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProject ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure;
            }
        }

        /// <summary>
        /// Determines if the open attachment folder command should be enabled
        /// </summary>
        public bool IsBusinessObjectAttachmentFolderCapable
        {
            get
            {
                return Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProject ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup;
            }
        }

        /// <summary>
        /// Determines if the open model command is enabled
        /// </summary>
        public bool IsBusinessObjectOpenModelCapable
        {
            get
            {
                return Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure ||
                       Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem;
            }
        }

        /// <summary>
        /// Determines if the user has project attachment permissions
        /// </summary>
        public bool HasProjectAttachmentPermissions => _hasProjectAttachmentPermissions;

        /// <summary>
        /// Determines if the user has order transaction attachment permissions
        /// </summary>
        public bool HasOrderTransactionAttachmentPermissions => _hasOrderTransactionAttachmentPermissions;

        /// <summary>
        /// Determines if the user has structure attachment permissions
        /// </summary>
        public bool HasStructureAttachmentPermissions => _hasStructureAttachmentPermissions;

        /// <summary>
        /// Determines if the user has any attachment permissions
        /// </summary>
        public bool HasAnyAttachmentPermissions
        {
            get
            {
                // All three conditions must hold: the object type supports attachment folders, the
                // open-attachment permission is set, and at least one level-specific attachment
                // permission is set.
                return IsBusinessObjectAttachmentFolderCapable &&
                    _hasOpenAttachmentPermissions &&
                    (_hasProjectAttachmentPermissions ||
                     _hasOrderTransactionAttachmentPermissions ||
                     _hasStructureAttachmentPermissions);
            }
        }

        /// <summary>
        /// Determines if the query groups its results.
        /// </summary>
        protected bool IsGrouped
        {
            get
            {
                // Grouping is detected by a plain text search for the GroupBy element in the query
                // XML, not by parsing it.
                return Settings != null &&
                    Settings.QueryModel.Content != null &&
                    Settings.QueryModel.Content.Contains("<GroupBy>");
            }
        }

        #endregion

        /// <summary>
        /// Event Aggregator.
        /// </summary>
        private IEventAggregator Events => EnsureInitialized(_events);

        /// <summary>
        /// Dialog Service for the gadget.
        /// </summary>
        private ICommonDialogService DialogService => EnsureInitialized(_dialogService);
        
        /// <summary>
        /// Dialog Service for notes and discussion thread dialogs in the gadget.
        /// </summary>
        private IGadgetsDialogService GadgetsDialogService => EnsureInitialized(_gadgetsDialogService);

        /// <summary>
        /// Service for shell navigation.
        /// </summary>
        private ShellService ShellService => EnsureInitialized(_shellService);

        /// <summary>
        /// QueryResultsManager
        /// </summary>
        protected IEditableQueryResultsManager ResultsManager => EnsureInitialized(_resultsManager);

        /// <summary>
        /// Determines if the row is editable
        /// </summary>
        /// <param name="column">DataColumn being edited.</param>
        /// <returns>True if the user is allowed to edit</returns>
        public bool CanEdit(DataColumn column)
        {
            return SelectedRow != null && CanEditCell(column, SelectedRow.Row, true);
        }

        /// <summary>
        /// Updates a calculated value with a new expression and saves the query.
        /// </summary>
        /// <param name="fieldName">field name of the calculated field</param>
        /// <param name="newExpression">the new expression to apply</param>
        public void UpdateCalculatedValue(string fieldName, string newExpression)
        {
            // The query is cloned so the edit is sent through the manager without changing the
            // Settings instance in place.
            QueryModel editedQuery = (QueryModel)Settings.QueryModel.Clone();
            foreach (CalculatedValue calcVal in editedQuery.CalculatedValues)
            {
                // Only the first calculated value whose name matches and whose expression actually
                // differs is updated and saved. When nothing matches or the expression is
                // unchanged, no update is sent.
                if (calcVal.FieldName == fieldName && calcVal.Expression != newExpression)
                {
                    calcVal.Expression = newExpression;

                    QueryManagerBC queryBC = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();

                    queryBC.Update(editedQuery);
                    return;
                }
            }
        }

        /// <summary>
        /// Gets the action context for a single row.
        /// </summary>
        /// <returns>Action Context for the entity</returns>
        public ActionContext GetSingleContext()
        {
            return this.GetActionContextFromRow(this.SelectedRow);
        }

        /// <summary>
        /// Gets the action contexts for multiple rows.
        /// </summary>
        /// <returns>Action Context for the entity</returns>
        public IEnumerable<ActionContext> GetMultipleContexts()
        {
            List<ActionContext> contexts = new List<ActionContext>();

            foreach (DataRowView row in this.SelectedRows)
            {
                contexts.Add(this.GetActionContextFromRow(row));
            }

            // An empty selection still yields one context of type None, so callers always receive
            // at least one element.
            if (!contexts.Any())
            {
                // The Empty keys of this placeholder are the same ones a row gets when its type
                // name does not parse.
                contexts.Add(new ActionContext(ActionContextType.None, ContextKeys.Empty));
            }

            return contexts;
        }

        /// <summary>
        /// Builds the action context for a row.
        /// </summary>
        /// <param name="row">The data row.</param>
        /// <returns>the action context representing the row.</returns>
        private ActionContext GetActionContextFromRow(DataRowView row)
        {
            EntityKey rowComponents = row?.Row?.GetEntityKey();
            ContextKeys entityKeys = ContextKeys.Empty;
            ActionContextType actionContextType = ActionContextType.None;

            // If the row has no entity key, or its TypeName is not an ActionContextType name, the
            // context is None with empty keys rather than an exception.
            if (rowComponents != null && Enum.TryParse(rowComponents.TypeName, out actionContextType))
            {
                entityKeys = new ContextKeys(rowComponents.Id, rowComponents.UniqueId);
            }

            return new ActionContext(actionContextType, entityKeys);
        }


        /// <summary>
        /// Determines if the given cell is editable
        /// </summary>
        /// <param name="column">column of the cell</param>
        /// <param name="row">row of the cell</param>
        /// <param name="checkArchivedStatus">checks the archived status of wt's, project, structure if true</param>
        /// <returns>Is the given cell editable</returns>
        public bool CanEditCell(DataColumn column, DataRow row, bool checkArchivedStatus)
        {
            bool rowArchived = false;
            if (checkArchivedStatus)
            {
                OrderTransactionManagerBC ortbmc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction)
                {
                    rowArchived = ortbmc.IsOTArchived((long)row["ID"]);
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
                {
                    // .Value on the nullable result throws if the structure has no owning
                    // transaction. The pair's Value is the transaction database id.
                    KeyValuePair<Guid, long> wtData = OrderTransactionManagerBC.GetOrderTransactionIdByEntity((long)row["ID"], BusinessObjectType.Structure.ToString()).Value;
                    rowArchived = ortbmc.IsOTArchived(wtData.Value);
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup)
                {
                    GroupType grpType = GroupType.Delivery;
                    if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup)
                    {
                        grpType = GroupType.Production;
                    }
                    else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup)
                    {
                        grpType = GroupType.Invoice;
                    }
                    else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup)
                    {
                        grpType = GroupType.SupplierGroup;
                    }

                    GroupManagerBC gmbc = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
                    // Group rows are resolved through the GroupsId column, not ID, and the
                    // transaction id is the Value of the returned pair. Delivery is the default
                    // type when none of the other three group types match.
                    KeyValuePair<Guid, long> wtData = gmbc.GetOtDatabaseIdOfGroup((long)row["GroupsId"], grpType);
                    rowArchived = ortbmc.IsOTArchived(wtData.Value);
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem)
                {
                    KeyValuePair<Guid, long> wtData = OrderTransactionManagerBC.GetOrderTransactionIdByEntity((long)row["ID"], BusinessObjectType.Item.ToString()).Value;
                    rowArchived = ortbmc.IsOTArchived(wtData.Value);
                }
            }

            // The archive check comes first and can make a database call per cell. Passing
            // checkArchivedStatus false skips it and leaves the decision to the results manager
            // alone.
            return !rowArchived && ResultsManager.CanEdit(ChangeTracker.Context, row, column);
        }

        /// <summary>
        /// Determines if the NotesDialog may be displayed
        /// </summary>
        /// <param name="propertyId">The noteTypeId</param>
        /// <returns>True if the user is allowed to edit notes</returns>
        protected bool CanEditNotes(Guid? propertyId)
        {
            // Throws if _selectedRows is null, for example after disposal.
            return propertyId != null && this._selectedRows.Any();
        }

        /// <summary>
        /// Displays the notes dialog binding it to the current row if editable
        /// </summary>
        /// <param name="propertyId">The noteTypeId</param>
        protected void EditNotes(Guid? propertyId)
        {
            // The first selected row decides whether the dialog opens at all. The dialog itself
            // then receives the keys of every selected row.
            if (DataTableUtilities.GetEntityKey(SelectedRow.Row) == null)
            {
                return;
            }

            // opens dialog to edit
            _gadgetsDialogService.EditNotes(
                propertyId,
                Settings.QueryModel.BusinessObjectMetadata,
                SelectedRows.Select(row => DataTableUtilities.GetEntityKey(row.Row)),
                Guid.Empty);
        }

        /// <summary>
        /// Determines if the DiscussionThreadDialog may be displayed
        /// </summary>
        /// <returns>True if the user is allowed to edit notes</returns>
        protected bool CanEditDiscussionThread()
        {
            // The discussion thread is shown for exactly one selected row and only for project,
            // order transaction or structure queries.
            return SelectedRows.Count == 1 && IsDiscussionThreadEnabled;
        }

        /// <summary>
        /// Displays the notes dialog binding it to the current row if editable
        /// </summary>
        protected void EditDiscussionThread()
        {
            if (SelectedRow != null)
            {
                _gadgetsDialogService.EditDiscussionThread(
                    Settings.QueryModel.BusinessObjectMetadata,
                    (Guid)SelectedRow.Row["GuidID"],
                    (long)SelectedRow.Row["ID"],
                    (Guid)SelectedRow.Row["FacilitiesID"],
                    Guid.Empty);
            }
        }

        /// <summary>
        /// This guard turns a missing injected dependency into a clear InvalidOperationException
        /// instead of a NullReferenceException further on.
        /// </summary>
        private TValue EnsureInitialized<TValue>(TValue field) 
            where TValue : class
        {
            if (field == null)
            {
                throw new InvalidOperationException(
                    "Dependencies for this instance have not been initialized.");
            }
            return field;
        }

        /// <summary>
        /// Dispose this instance's underlying resources.
        /// </summary>
        /// <param name="disposing">true if objects need to be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached before disposal so a late HasChanges notification cannot reach
            // this gadget. Save and cancel are unregistered from the shared composite commands so
            // the global ribbon buttons no longer consider this gadget.
            if (disposing)
            {
                if (_changeTracker != null)
                {
                    _changeTracker.PropertyChanged -= ChangeTracker_PropertyChanged;
                    _changeTracker.Dispose();
                }

                _changeDetector.Disable();

                if (_updateCommands != null)
                {
                    _updateCommands.SaveCommand.UnregisterCommand(_saveCommand);
                    _updateCommands.CancelCommand.UnregisterCommand(_cancelCommand);
                }

                if (_deleteService != null)
                {
                    // The delete service is cleared of its audit references before the audit
                    // manager is disposed, so it cannot keep using a disposed manager.
                    _deleteService.AuditManager = null;
                    _deleteService.AuditDeleteOperationWrapper = null;
                }

                if (_auditManager != null)
                {
                    _auditManager.Dispose();
                    _auditManager = null;
                }

                if (_imageWindow != null)
                {
                    _imageWindow.Close();
                    _imageWindow = null;
                }

                _nonDisplayedColumns.Clear();
                _totalSummaries?.Clear();
                _groupSummaries?.Clear();
                _selectedProperties?.Clear();
                _selectedRow = null;

                if (_selectedRows != null)
                {
                    _selectedRows.Clear();
                    _selectedRows = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Show all totals.
        /// </summary>
        protected void ShowAllTotals()
        {
            // Group summaries are made visible too, but only the footer summaries decide whether
            // the footer row is shown.
            foreach (var summary in TotalSummary.Concat(GroupSummary))
            {
                summary.Visible = true;
            }

            // The footer shows only while at least one footer summary is visible.
            ShowTotalSummary = TotalSummary.Any(g => g.Visible == true);
        }

        /// <summary>
        /// Show column total in footer.
        /// </summary>
        protected void ShowColumnTotal(string columnName)
        {
            var summary = TotalSummary.FirstOrDefault(x => x.FieldName == columnName);
            if (summary != null)
            {
                // A column name can match one footer summary and one group summary. Each is
                // toggled on its own, so they can get out of step if only one of them was visible
                // before.
                summary.Visible = !summary.Visible;
            }

            var groupSummary = GroupSummary.FirstOrDefault(x => x.FieldName == columnName);
            if (groupSummary != null)
            {
                groupSummary.Visible = !groupSummary.Visible;
            }

            // Hiding the last visible column total also hides the footer row.
            ShowTotalSummary = TotalSummary.Any(g => g.Visible == true);
        }

        /// <summary>
        /// <see cref="QueryChangeTracker"/> changes occurred notification
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event arguments</param>
        private void ChangeTracker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasChanges")
            {
                // Save, cancel and refresh availability all depend on HasChanges, so they are
                // re-queried whenever it changes.
                RaiseCanExecuteChanged();

                OnPropertyChanged(() => this.HasChanges);
            }
        }

        /// <summary>
        /// Checks of view has changes and raises the can execute changed flag for relevant commands
        /// </summary>
        protected void RaiseCanExecuteChanged()
        {
            _saveCommand.RaiseCanExecuteChanged();
            _cancelCommand.RaiseCanExecuteChanged();
            // Refresh is allowed only without pending changes (see CanRefresh).
            RefreshCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Navigates to the project shell based on the selected row
        /// </summary>
        /// <param name="selectedRow">The selected row</param>
        protected void Navigate(DataRow selectedRow)
        {
            // The regular navigate opens the simple shell only when the user's project shell
            // setting is Legacy.
            this.NavigateToShell(selectedRow, this._managementUserSettings.ProjectShellVersion == ProjectShellVersion.Full);
        }

        /// <summary>
        /// Navigates to the simple shell based on the selected row
        /// </summary>
        /// <param name="selectedRow">The selected row</param>
        protected void NavigateToSimpleShell(DataRow selectedRow)
        {
            this.NavigateToShell(selectedRow, true);
        }

        /// <summary>
        /// Navigates to the project shell or simple shell based on the selected row.
        /// </summary>
        /// <remarks>
        /// If saving fails then the navigation will be cancelled.
        /// </remarks>
        /// <param name="selectedRow">The selected row.</param>
        /// <param name="openSimpleShell">Indicates whether the simple shell should be opened or not, if the shell is already open and set to false then the current shell will be navigated.</param>
        private void NavigateToShell(DataRow selectedRow, bool openSimpleShell)
        {
            // Pending edits are saved first. If saving fails, navigation is dropped silently.
            if (_controller.SaveChanges())
            {
                EntityKey entityKey = selectedRow.GetEntityKey();
                if (entityKey != null)
                {
                    // If the gadget is configured to open a parent type, the row key is replaced
                    // by that parent's key, which can be null and then also stops navigation.
                    if (Enum.TryParse(Settings.QueryModel.GadgetModel.OpenToBusinessObjectType.ToString(), out CommonBusinessObjectType type))
                    {
                        entityKey = entityKey.GetParentEntityKey(type);
                    }
                }

                if (entityKey != null)
                {
                    // The preview window is closed before the entity opens so it is not left
                    // showing a structure from a view the user has left.
                    this.CloseImageWindow();
                    this._events.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(new KeyValuePair<Guid, long>(entityKey.UniqueId, entityKey.Id), entityKey.TypeName, Guid.Empty, null, openSimpleShell));
                }
            }
        }

        /// <summary>
        /// Determines whether it can navigate to Order Transactions or not.
        /// </summary>
        /// <param name="selectedRow">SelectedRow</param>
        /// <returns>boolean</returns>
        protected bool CanNavigate(DataRow selectedRow)
        {
            // Navigation is blocked in preview, on grouped results, and for trip and company
            // profile block detail queries.
            return selectedRow != null && !this.IsPreview && !this.IsGrouped &&
                Settings.QueryModel.BusinessObjectMetadataId != Metadata.BusinessObjectTrip &&
                Settings.QueryModel.BusinessObjectMetadataId != Metadata.BusinessObjectCompanyProfileBlockDetails;
        }

        /// <summary>
        /// Send current query results to the map.
        /// </summary>
        protected void SendToMap()
        {
            // The map gets the full query packet together with the selected keys, so it can show
            // the query and highlight the selection.
            QueryPacket packet = MetadataParser.GetPacketFromXML(((Query)Settings.QueryModel).Content, false, Settings.FilterContent, null);

            IEnumerable<EntityKey> toDisplay = SelectedRows.OfType<DataRowView>()
                .Select(r => r.Row.GetEntityKey());

            ShellService.ShowMapWindow(packet, Settings.QueryModel.BusinessObjectMetadata, toDisplay, Settings.QueryModel.Name);
        }

        /// <summary>
        /// Selected rows are recostable.
        /// </summary>
        /// <returns>Boolean value.</returns>
        protected bool IsSelectionRecostable()
        {
            bool isRecostable = false;
            if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction ||
                Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure ||
                Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProject)
            {
                isRecostable = true;
            }
            return isRecostable;
        }

        /// <summary>
        /// Determines if the selected structure row is checked out
        /// </summary>
        /// <returns>True if the selected row is a checked out structure</returns>
        private bool IsSelectionCheckedOut()
        {
            var isCheckedOut = false;
            if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
            {
                // This assumes a selected row and an OrderTransactionID column on structure
                // queries, and throws without them.
                var rowKey = this.SelectedRow.Row.GetEntityKey();
                isCheckedOut = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().IsStructureCheckedOut(rowKey.Id, (long)this.SelectedRow.Row["OrderTransactionID"]);
            }
            return isCheckedOut;
        }

        /// <summary>
        /// Selected rows are deletable/refreshable.
        /// </summary>
        /// <returns>Boolean value.</returns>
        protected bool IsSelectionDeletableOrRefreshable()
        {
            bool isDeletableOrRefreshable = false;
            if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction ||
                Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure ||
                Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProject ||
                Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup ||
                Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup ||
                Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup ||
                Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup ||
                Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem)
            {
                isDeletableOrRefreshable = true;
            }
            return isDeletableOrRefreshable;
        }

        /// <summary>
        /// Performs a tracking point refresh on each required business object based on current ribbon selection.
        /// </summary>
        protected void TrackingPointRefresh()
        {
            List<string> lockedOrErroneousEntities = new List<string>();
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // The refresh runs only when the view has a FacilitiesID column, since each row's
                // facility drives the refresh. Without it, only the final Refresh happens.
                if (DataSourceView.Columns.Contains("FacilitiesID"))
                {
                    ProgressDialogWindowViewModelInitArgs initArgs = new ProgressDialogWindowViewModelInitArgs(ProjectResource.RefreshTrackingPoints_Title, String.Empty, true, false, 0, 0, 0);
                    IProgressDialogWindowViewModel progressDialog = DialogService.CreateProgressDialog(initArgs, TrackingPointRefreshDoWork);
                    RefreshTrackingPointArgs args = new RefreshTrackingPointArgs(lockedOrErroneousEntities, progressDialog);
                    // The worker runs TrackingPointRefreshDoWork off the UI thread, and ShowDialog
                    // blocks here until the progress dialog closes, so the warning and Refresh in
                    // finally come after the work.
                    progressDialog.BackgroundWorker.RunWorkerAsync(args);
                    progressDialog.View.ShowDialog();
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
                if (lockedOrErroneousEntities.Any())
                {
                    // Distinct is applied here although the workers already avoid most duplicates,
                    // because RefreshOrderTransactions and RefreshStructures add to the same list.
                    string message = string.Format(FusionResource.GadgetRefreshEntitiesLockedOrArchived, string.Join(", ", lockedOrErroneousEntities.Distinct().ToList()));
                    MessageBoxEx.ShowWarningMessage(string.Empty, message);
                }

                // The grid reloads after every run, even after an exception, so the rows show
                // whatever was refreshed.
                Refresh();
            }
        }

        /// <summary>
        /// Worker for tracking point refresh.
        /// </summary>
        /// <param name="sender">Object sending the event.</param>
        /// <param name="e">Event arguments.</param>
        private void TrackingPointRefreshDoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is always a RefreshTrackingPointArgs built in TrackingPointRefresh. A
            // null would fail on the first StatusText update.
            var args = e?.Argument as RefreshTrackingPointArgs;
            var otmbc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            var tpmbc = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
            var fmbc = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
            var gmbc = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            var imbc = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
            for (int i = 0; i < this.SelectedRows.Count; i++)
            {
                // Progress is one-based. For example, the third of ten rows shows 3 and 10.
                args.DialogWindow.StatusText = string.Format(ProjectResource.BackgroundWorker_ProgressUpdateMessage, i + 1, this.SelectedRows.Count);
                DataRowView currentRow = this.SelectedRows[i];
                bool isLocked = false;
                Facility rowFacility = fmbc.Get((Guid)currentRow.Row["FacilitiesID"]);
                if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction)
                {
                    this.RefreshOrderTransactions((Guid)currentRow.Row["GuidID"], (long)currentRow.Row["ID"], (Guid)currentRow.Row["FacilitiesID"], args.LockedOrErroneousEntities, false);
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
                {
                    this.RefreshStructures((long)currentRow.Row["ID"], (Guid)currentRow.Row["FacilitiesID"], args.LockedOrErroneousEntities, false);
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup)
                {
                    // The group is cloned so the changes below do not touch the instance returned
                    // by the group manager.
                    Group groupToRefresh = (Group)gmbc.Get((Guid)currentRow.Row["GroupsGUIDId"], (long)currentRow.Row["GroupsId"]).Clone();
                    OrderTransaction otForGroup = null;
                    // Project-level delivery and production groups have no owning transaction.
                    // They skip the archive check and pass a null transaction to
                    // CreateMissingTrackingPoints.
                    bool isProjectLevelGroup = groupToRefresh is ProjectDeliveryGroup || groupToRefresh is ProjectProductionGroup;
                    if (!isProjectLevelGroup)
                    {
                        var otDatabaseId = gmbc.GetOtDatabaseIdOfGroup((long)groupToRefresh.DatabaseId, groupToRefresh.GroupType);
                        otForGroup = otmbc.GetClonedOrderTransaction(otDatabaseId.Value, out isLocked, otDatabaseId.Key);
                    }

                    if (otForGroup?.IsArchived == true)
                    {
                        if (!args.LockedOrErroneousEntities.Contains(groupToRefresh.Reference))
                        {
                            args.LockedOrErroneousEntities.Add(groupToRefresh.Reference);
                        }
                    }
                    else
                    {
                        if (!CheckEntityLock((Guid)groupToRefresh.Id, false))
                        {
                            if (!isProjectLevelGroup)
                            {
                                if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup)
                                {
                                    // For transaction-level groups, the clone is swapped for the
                                    // matching instance inside the cloned transaction, so tracking
                                    // points are created on the object graph of that transaction.
                                    // Single throws if the group is missing from it.
                                    groupToRefresh = (Group)otForGroup.InvoiceGroups.Single(ig => ig.Id == (Guid)currentRow.Row["GroupsGUIDId"]);
                                }
                                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup)
                                {
                                    groupToRefresh = (Group)otForGroup.SupplierGroups.Single(ig => ig.Id == (Guid)currentRow.Row["GroupsGUIDId"]);
                                }
                                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup)
                                {
                                    groupToRefresh = (Group)otForGroup.Structures.Single(s => s.Id == groupToRefresh.ParentId).ProductionGroups.Single(pg => pg.Id == (Guid)currentRow.Row["GroupsGUIDId"]);
                                }
                                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup)
                                {
                                    groupToRefresh = (Group)otForGroup.Structures.Single(s => s.Id == groupToRefresh.ParentId).DeliveryGroups.Single(pg => pg.Id == (Guid)currentRow.Row["GroupsGUIDId"]);
                                }
                            }

                            List<BrokenRule> brokenRules = new List<BrokenRule>();
                            // The facility and its tracking point facilities are refreshed from
                            // the server before creating tracking points, so the missing points
                            // are computed against current definitions.
                            _syncManager.AdminRefreshEntityEx(rowFacility, true, new Type[] { typeof(Facility), typeof(TrackingPointFacility) }, null);
                            brokenRules = tpmbc.CreateMissingTrackingPoints(groupToRefresh, rowFacility, isProjectLevelGroup ? null : otForGroup).ToList();

                            if (brokenRules != null && brokenRules.Any() && !args.LockedOrErroneousEntities.Contains(groupToRefresh.Reference))
                            {
                                args.LockedOrErroneousEntities.Add(groupToRefresh.Reference);
                            }
                        }
                        else if (!args.LockedOrErroneousEntities.Contains(groupToRefresh.Reference))
                        {
                            args.LockedOrErroneousEntities.Add(groupToRefresh.Reference);
                        }
                    }
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem)
                {
                    var itemRelations = imbc.GetForeignKeyIdByItemsId((long)currentRow.Row["ID"]);
                    OrderTransaction cloneOrderTransaction = otmbc.GetClonedOrderTransaction(itemRelations.Key, out isLocked);
                    // GetForeignKeyIdByItemsId yields the transaction id as Key and the parent
                    // structure database id as Value.
                    Structure parentStructure = cloneOrderTransaction.Structures.Single(s => s.DatabaseId == itemRelations.Value);
                    Item itemToRefresh = imbc.GetItems(parentStructure).Single(x => x.Id == (Guid)currentRow.Row["GuidID"]);
                    if (parentStructure.IsArchived)
                    {
                        if (!args.LockedOrErroneousEntities.Contains(itemToRefresh.Name))
                        {
                            args.LockedOrErroneousEntities.Add(itemToRefresh.Name);
                        }
                    }
                    else if (!CheckEntityLock((Guid)itemToRefresh.Id, false))
                    {
                        _syncManager.AdminRefreshEntityEx(rowFacility, true, new Type[] { typeof(Facility), typeof(TrackingPointFacility) }, null);

                        var brokenRules = tpmbc.CreateMissingTrackingPoints(itemToRefresh, rowFacility, cloneOrderTransaction);
                        if (brokenRules != null && brokenRules.Any() && !args.LockedOrErroneousEntities.Contains(itemToRefresh.Name))
                        {
                            args.LockedOrErroneousEntities.Add(itemToRefresh.Name);
                        }
                    }
                    else if (!args.LockedOrErroneousEntities.Contains(itemToRefresh.Name))
                    {
                        args.LockedOrErroneousEntities.Add(itemToRefresh.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Save udfs from the queries.
        /// </summary>
        protected void UdfRefresh()
        {
            var isLocked = false;
            List<string> lockedOrErroneousEntities = new List<string>();
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                if (DataSourceView.Columns.Contains("FacilitiesID"))
                {
                    var groupCache = EntityCacheFactory.Instance.GetCache<Group>();
                    var itemCache = EntityCacheFactory.Instance.GetCache<Item>();
                    var otmbc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                    var udmbc = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>();
                    var fmbc = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
                    var imbc = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
                    foreach (DataRowView row in this.SelectedRows)
                    {
                        // isLocked is reset per row. The clone calls set it, but the skip decision
                        // is made by CheckEntityLock.
                        isLocked = false;
                        if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction)
                        {
                            // Passing whether a ProjectID column exists also refreshes the parent
                            // project's fields, so parent levels get refreshed only when the query
                            // exposes them.
                            this.RefreshOrderTransactions((Guid)row.Row["GuidID"], (long)row.Row["ID"], (Guid)row.Row["FacilitiesID"], lockedOrErroneousEntities, true, row.Row.Table.Columns.Contains("ProjectID"));
                        }
                        else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
                        {
                            this.RefreshStructures((long)row.Row["ID"], (Guid)row.Row["FacilitiesID"], lockedOrErroneousEntities, true, row.Row.Table.Columns.Contains("OrderTransactionID"), row.Row.Table.Columns.Contains("ProjectID"));
                        }
                        else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProject)
                        {
                            this.RefreshProjects((Guid)row.Row["GuidID"], (long)row.Row["ID"], (Guid)row.Row["FacilitiesID"], lockedOrErroneousEntities);
                        }
                        else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup)
                        {
                            // Parent structure, transaction or project fields are refreshed before
                            // the group itself. Failures there go into the same warning list.
                            this.EvaulateParentEntitiesForRefresh(lockedOrErroneousEntities, row, true);
                            // DeliveryGroup is also the fallback level if none of the group types
                            // below match.
                            UserDefinedFieldLevel udfLevel = UserDefinedFieldLevel.DeliveryGroup;
                            if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup)
                            {
                                udfLevel = UserDefinedFieldLevel.DeliveryGroup;
                            }
                            else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup)
                            {
                                udfLevel = UserDefinedFieldLevel.ProductionGroup;
                            }
                            else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup)
                            {
                                udfLevel = UserDefinedFieldLevel.InvoiceGroup;
                            }
                            else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup)
                            {
                                udfLevel = UserDefinedFieldLevel.SupplierGroup;
                            }

                            GroupManagerBC gmbc = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
                            Group groupToRefresh = (Group)gmbc.Get((Guid)row.Row["GroupsGUIDId"], (long)row.Row["GroupsId"]).Clone();
                            OrderTransaction otForGroup = null;
                            if (groupToRefresh is StructureDeliveryGroup || groupToRefresh is StructureProductionGroup ||
                                groupToRefresh is InvoiceGroup || groupToRefresh is SupplierGroup)
                            {
                                var otDatabaseId = gmbc.GetOtDatabaseIdOfGroup((long)groupToRefresh.DatabaseId, groupToRefresh.GroupType);
                                otForGroup = otmbc.GetClonedOrderTransaction(otDatabaseId.Value, out isLocked, otDatabaseId.Key);
                            }

                            if (otForGroup?.IsArchived == true)
                            {
                                if (!lockedOrErroneousEntities.Contains(groupToRefresh.Reference))
                                {
                                    lockedOrErroneousEntities.Add(groupToRefresh.Reference);
                                }
                            }
                            else
                            {
                                if (!CheckEntityLock((Guid)groupToRefresh.Id, false))
                                {
                                    // Values are refreshed on the clone before it is swapped for
                                    // the instance inside the cloned transaction. The new values
                                    // are then added to that swapped instance, with the cached
                                    // copy from groupInCache passed alongside.
                                    udmbc.RefreshUserDefinedValues(groupToRefresh);

                                    var groupInCache = groupCache.GetValue(groupToRefresh.Id);
                                    Facility rowFacility = fmbc.Get((Guid)row.Row["FacilitiesID"]);
                                    if (groupToRefresh is StructureDeliveryGroup || groupToRefresh is StructureProductionGroup ||
                                        groupToRefresh is InvoiceGroup || groupToRefresh is SupplierGroup)
                                    {
                                        if (groupToRefresh is StructureDeliveryGroup || groupToRefresh is StructureProductionGroup)
                                        {
                                            if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup)
                                            {
                                                groupToRefresh = (Group)otForGroup.Structures.Single(s => s.Id == groupToRefresh.ParentId).ProductionGroups.Single(pg => pg.Id == (Guid)row.Row["GroupsGUIDId"]);
                                            }
                                            else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup)
                                            {
                                                groupToRefresh = (Group)otForGroup.Structures.Single(s => s.Id == groupToRefresh.ParentId).DeliveryGroups.Single(pg => pg.Id == (Guid)row.Row["GroupsGUIDId"]);
                                            }

                                            var calcProvider = new DynamicPropertyCalculatorProvider(null);
                                            // rowFacility is dereferenced for its field collection
                                            // before the null-conditional rowFacility?.Id, so a
                                            // null facility throws here.
                                            IList<BrokenRule> createUdfBroken = udmbc.AddNewUserDefinedValuesToParent(rowFacility.UserDefinedFieldCollection, udfLevel, groupToRefresh, groupInCache, rowFacility?.Id, calcProvider.GetCalculators(groupToRefresh as StructureGroup));

                                            if (createUdfBroken != null && createUdfBroken.Any() && !lockedOrErroneousEntities.Contains(groupToRefresh.Reference))
                                            {
                                                lockedOrErroneousEntities.Add(groupToRefresh.Reference);
                                            }
                                        }
                                        else if (groupToRefresh is InvoiceGroup)
                                        {
                                            groupToRefresh = otForGroup.InvoiceGroups.Single(ig => ig.Id == (Guid)row.Row["GroupsGUIDId"]);
                                            var calcProvider = new DynamicPropertyCalculatorProvider(null);
                                            IList<BrokenRule> createUdfBroken = udmbc.AddNewUserDefinedValuesToParent(rowFacility.UserDefinedFieldCollection, udfLevel, groupToRefresh, groupInCache, rowFacility?.Id, calcProvider.GetCalculators(groupToRefresh as InvoiceGroup));

                                            if (createUdfBroken != null && createUdfBroken.Any() && !lockedOrErroneousEntities.Contains(groupToRefresh.Reference))
                                            {
                                                lockedOrErroneousEntities.Add(groupToRefresh.Reference);
                                            }
                                        }
                                        else if (groupToRefresh is SupplierGroup)
                                        {
                                            groupToRefresh = otForGroup.SupplierGroups.Single(ig => ig.Id == (Guid)row.Row["GroupsGUIDId"]);
                                            var calcProvider = new DynamicPropertyCalculatorProvider(null);
                                            IList<BrokenRule> createUdfBroken = udmbc.AddNewUserDefinedValuesToParent(rowFacility.UserDefinedFieldCollection, udfLevel, groupToRefresh, groupInCache, rowFacility?.Id, calcProvider.GetCalculators(groupToRefresh as SupplierGroup));

                                            if (createUdfBroken != null && createUdfBroken.Any() && !lockedOrErroneousEntities.Contains(groupToRefresh.Reference))
                                            {
                                                lockedOrErroneousEntities.Add(groupToRefresh.Reference);
                                            }
                                        }
                                    }
                                    else if (groupToRefresh is ProjectGroup)
                                    {
                                        var calcProvider = new DynamicPropertyCalculatorProvider(null);
                                        IList<BrokenRule> createUdfBroken = udmbc.AddNewUserDefinedValuesToParent(rowFacility.UserDefinedFieldCollection, udfLevel, groupToRefresh, groupInCache, rowFacility?.Id, calcProvider.GetCalculators(groupToRefresh as ProjectGroup));

                                        if (createUdfBroken != null && createUdfBroken.Any() && !lockedOrErroneousEntities.Contains(groupToRefresh.Reference))
                                        {
                                            lockedOrErroneousEntities.Add(groupToRefresh.Reference);
                                        }
                                    }
                                }
                                else if (!lockedOrErroneousEntities.Contains(groupToRefresh.Reference))
                                {
                                    lockedOrErroneousEntities.Add(groupToRefresh.Reference);
                                }
                            }
                        }
                        else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem)
                        {
                            this.EvaulateParentEntitiesForRefresh(lockedOrErroneousEntities, row, true);

                            var itemRelations = imbc.GetForeignKeyIdByItemsId((long)row.Row["ID"]);
                            OrderTransaction cloneOrderTransaction = otmbc.GetClonedOrderTransaction(itemRelations.Key, out isLocked);
                            Structure parentStructure = cloneOrderTransaction.Structures.Single(s => s.DatabaseId == itemRelations.Value);
                            Item itemToRefresh = imbc.GetItems(parentStructure).Single(x => x.Id == (Guid)row.Row["GuidID"]);
                            if (parentStructure.IsArchived)
                            {
                                if (!lockedOrErroneousEntities.Contains(itemToRefresh.Name))
                                {
                                    lockedOrErroneousEntities.Add(itemToRefresh.Name);
                                }
                            }
                            else if (!CheckEntityLock((Guid)itemToRefresh.Id, false))
                            {
                                udmbc.RefreshUserDefinedValues(itemToRefresh);

                                var itemInCache = itemCache.GetValue(itemToRefresh.Id);
                                Facility rowFacility = fmbc.Get((Guid)row.Row["FacilitiesID"]);
                                var calcProvider = new DynamicPropertyCalculatorProvider(null);
                                var createUdfBroken = udmbc.AddNewUserDefinedValuesToParent(rowFacility.UserDefinedFieldCollection, UserDefinedFieldLevel.Item, itemToRefresh, itemInCache, rowFacility?.Id, calcProvider.GetCalculators(itemToRefresh));

                                if (createUdfBroken != null && createUdfBroken.Any() && !lockedOrErroneousEntities.Contains(itemToRefresh.Name))
                                {
                                    lockedOrErroneousEntities.Add(itemToRefresh.Name);
                                }
                            }
                            else if (!lockedOrErroneousEntities.Contains(itemToRefresh.Name))
                            {
                                lockedOrErroneousEntities.Add(itemToRefresh.Name);
                            }
                        }
                    }
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
                if (lockedOrErroneousEntities.Any())
                {
                    // Unlike the tracking point path, duplicates are not removed here. The
                    // branches above and the shared Refresh helpers check Contains before adding.
                    string message = string.Format(FusionResource.GadgetRefreshEntitiesLockedOrArchived, string.Join(", ", lockedOrErroneousEntities));
                    MessageBoxEx.ShowWarningMessage(string.Empty, message);
                }

                Refresh();
            }
        }

        /// <summary>
        /// update the calendars
        /// </summary>
        protected void CalendarUnitsRefresh()
        {
            List<string> lockedOrErroneousEntities = new List<string>();
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                if (DataSourceView.Columns.Contains("FacilitiesID"))
                {
                    foreach (DataRowView row in this.SelectedRows)
                    {
                        // Each helper returns an empty string on success and a display name when
                        // the entity was archived or locked. Invoice and supplier group queries
                        // match no branch and leave it empty.
                        string lockedOrErroneousEntity = string.Empty;
                        if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction)
                        {
                            lockedOrErroneousEntity = this.RefreshOrderTransactionCalendars((long)row.Row["ID"], (Guid)row.Row["GuidID"], (Guid)row.Row["FacilitiesID"]);
                        }
                        else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
                        {
                            lockedOrErroneousEntity = this.RefreshStructureCalendars((long)row.Row["ID"], (Guid)row.Row["FacilitiesID"]);
                        }
                        else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem)
                        {
                            lockedOrErroneousEntity = this.RefreshItemsCalendars((long)row.Row["ID"], (Guid)row.Row["FacilitiesID"]);
                        }
                        else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup ||
                                 Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup)
                        {
                            lockedOrErroneousEntity = this.RefreshGroupsCalendars((Guid)row.Row["FacilitiesID"], (Guid)row.Row["GroupsGUIDId"], (long)row.Row["GroupsId"]);
                        }

                        if (lockedOrErroneousEntity != string.Empty && !lockedOrErroneousEntities.Contains(lockedOrErroneousEntity))
                        {
                            lockedOrErroneousEntities.Add(lockedOrErroneousEntity);
                        }
                    }
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
                if (lockedOrErroneousEntities.Any())
                {
                    string message = string.Format(FusionResource.GadgetRefreshEntitiesLockedOrArchived, string.Join(", ", lockedOrErroneousEntities));
                    MessageBoxEx.ShowWarningMessage(string.Empty, message);
                }

                Refresh();
            }
        }

        /// <summary>
        /// Processes the logic to refresh the items calendars.
        /// </summary>
        /// <param name="itemDbId">database id for the item</param>
        /// <param name="facilityId">Guid id of the parent facility</param>
        /// <returns>A string of the item name if it has not been refreshed, empty otherwise</returns>
        private string RefreshItemsCalendars(long itemDbId, Guid facilityId)
        {
            var isLocked = false;
            string resultString = string.Empty;
            var itemManager = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
            var calManager = ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>();
            var itemRelations = itemManager.GetForeignKeyIdByItemsId(itemDbId);
            var orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().GetClonedOrderTransaction(itemRelations.Key, out isLocked);
            Structure parentStructure = orderTransaction.Structures.Single(s => s.DatabaseId == itemRelations.Value);
            // The item is matched by database id here, while the UDF and tracking point paths
            // match it by GuidID.
            Item itemToRefresh = itemManager.GetItems(parentStructure).Single(i => i.DatabaseId == itemDbId);
            if (parentStructure.IsArchived)
            {
                resultString = itemToRefresh.Name;
            }
            else if (!this.CheckEntityLock(itemToRefresh.Id, false))
            {
                calManager.RemoveCreateAndUpdateSchedulingUnits(itemToRefresh, facilityId);
            }
            else
            {
                resultString = itemToRefresh.Name;
            }

            return resultString;
        }

        /// <summary>
        /// Processes the logic to refresh the groups calendars
        /// </summary>
        /// <param name="facilityId">Guid id of the parent facility</param>
        /// <param name="groupId">the guid of the group to refresh</param>
        /// <param name="groupDbId">the database id of the group to refresh</param>
        /// <returns>A string of the group reference name if it has not been refreshed, empty otherwise</returns>
        private string RefreshGroupsCalendars(Guid facilityId, Guid groupId, long groupDbId)
        {
            string resultString = string.Empty;
            var calManager = ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>();
            var grpManager = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            Group groupToRefresh = (Group)grpManager.Get(groupId, groupDbId).Clone();
            OrderTransaction otForGroup = null;
            // Only structure-level groups have an owning transaction to check for archiving.
            // Project groups skip that check.
            if (groupToRefresh is StructureGroup)
            {
                var isLocked = false;
                var otDatabaseId = grpManager.GetOtDatabaseIdOfGroup((long)groupToRefresh.DatabaseId, groupToRefresh.GroupType);
                otForGroup = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().GetClonedOrderTransaction(otDatabaseId.Value, out isLocked, otDatabaseId.Key);
            }

            if (otForGroup?.IsArchived == true)
            {
                resultString = groupToRefresh.Reference;
            }
            else if ((groupToRefresh is ProjectGroup || groupToRefresh is StructureGroup) && !this.CheckEntityLock((Guid)groupToRefresh.Id, false))
            {
                calManager.RemoveCreateAndUpdateSchedulingUnits((ITrackableEntity)groupToRefresh, facilityId);
            }
            else
            {
                resultString = groupToRefresh.Reference;
            }

            return resultString;
        }

        /// <summary>
        /// Processes the logic to unlock structures and refresh the structure calendars
        /// </summary>
        /// <param name="dataBaseId">database id for the structure</param>
        /// <param name="facilityId">Guid id of the parent facility</param>
        /// <returns>A string of the structure reference name if it is hasn't been refreshed, empty otherwise</returns>
        private string RefreshStructureCalendars(long dataBaseId, Guid facilityId)
        {
            var isLocked = false;
            string resultString = string.Empty;
            var calManager = ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>();
            KeyValuePair<Guid, long> wtData = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(dataBaseId, BusinessObjectType.Structure.ToString()).Value;
            Structure structureToRefresh = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().GetClonedOrderTransaction(wtData.Value, out isLocked, wtData.Key).Structures.Single(s => s.DatabaseId == dataBaseId);
            if (structureToRefresh.IsArchived)
            {
                resultString = structureToRefresh.Reference;
            }
            else if (!this.CheckEntityLock(structureToRefresh.Id, false))
            {
                calManager.RemoveCreateAndUpdateSchedulingUnits(structureToRefresh, facilityId);
            }
            else
            {
                resultString = structureToRefresh.Reference;
            }

            return resultString;
        }

        /// <summary>
        /// Processes logic to unlock order transactions and refresh the order transaction calendars
        /// </summary>
        /// <param name="dataBaseId">database id for the order transaction</param>
        /// <param name="entityId">guid id for the order transaction</param>
        /// <param name="facilityId">Guid id of the parent facility</param>
        /// <returns>A string of the order transaction reference name if it hasn't been refreshed, empty otherwise</returns>
        private string RefreshOrderTransactionCalendars(long dataBaseId, Guid? entityId, Guid facilityId)
        {
            var isLocked = false;
            string resultString = string.Empty;
            var calManager = ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>();
            var othbmc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            // A missing guid is passed as Guid.Empty so that the clone is resolved by database id.
            var orderTransactionToRefresh = othbmc.GetClonedOrderTransaction(dataBaseId, out isLocked, entityId ?? Guid.Empty);
            if (orderTransactionToRefresh.IsArchived)
            {
                resultString = orderTransactionToRefresh.Reference;
            }
            else if (!this.CheckEntityLock(orderTransactionToRefresh.Id, false))
            {
                calManager.RemoveCreateAndUpdateSchedulingUnits(orderTransactionToRefresh, facilityId);
            }
            else
            {
                resultString = orderTransactionToRefresh.Reference;
            }

            return resultString;
        }

        /// <summary>
        /// For the given query row, find out if it has any parent UDFs that need to be updated
        /// </summary>
        /// <param name="lockedOrErroneousEntities">List of locked or erroneous entities</param>
        /// <param name="row">The row to evaluate</param>
        /// <param name="refreshUdfs">Determines if the udfs should be refreshed</param>
        private void EvaulateParentEntitiesForRefresh(List<string> lockedOrErroneousEntities, DataRowView row, bool refreshUdfs)
        {
            // The nearest parent present on the row is refreshed. It walks the structure first,
            // then the transaction, then the project, and an empty cell (DBNull gives an empty
            // string) falls through to the next level.
            if (row.Row.Table.Columns.Contains("StructureID") && row.Row["StructureID"].ToString() != string.Empty)
            {
                // RefreshStructures goes on up to the transaction and project as well when those
                // columns exist, so the whole parent chain is covered from one call.
                this.RefreshStructures((long)row.Row["StructureID"], (Guid)row.Row["FacilitiesID"], lockedOrErroneousEntities, refreshUdfs, row.Row.Table.Columns.Contains("OrderTransactionID"), row.Row.Table.Columns.Contains("ProjectID"));
            }
            else if (row.Row.Table.Columns.Contains("OrderTransactionID") && row.Row["OrderTransactionID"].ToString() != string.Empty)
            {
                this.RefreshOrderTransactions(null, (long)row.Row["OrderTransactionID"], (Guid)row.Row["FacilitiesID"], lockedOrErroneousEntities, refreshUdfs, row.Row.Table.Columns.Contains("ProjectID"));
            }
            else if (row.Row.Table.Columns.Contains("ProjectID"))
            {
                this.RefreshProjects(null, (long)row.Row["ProjectID"], (Guid)row.Row["FacilitiesID"], lockedOrErroneousEntities);
            }
        }

        /// <summary>
        /// Refreshes the users for entity with the given client guid.
        /// </summary>
        /// <param name="guidId">The guid id being processed.</param>
        /// <param name="databaseId">The database id bring processed.</param>
        /// <param name="facilitiesId">The facility id for the entity.</param>
        /// <param name="lockedOrErroneousReferences">List of locked entity short names</param>
        private void RefreshProjects(Guid? guidId, long databaseId, Guid facilitiesId, List<string> lockedOrErroneousReferences)
        {
            ProjectManagerBC pmbc = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
            if (guidId == null)
            {
                // Without a guid, the project is found among the facility's projects by database
                // id. Single throws if it is missing or duplicated.
                guidId = pmbc.GetProjectsByFacilityId(facilitiesId).Single(p => p.DatabaseId == databaseId).Id;
            }

            Project projectToRefresh = (Project)pmbc.Get(guidId.Value, databaseId).Clone();
            // false: a lock held by the current user also blocks the refresh.
            if (!CheckEntityLock((Guid)projectToRefresh.Id, false))
            {
                Facility rowFacility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(projectToRefresh.FacilityId);
                var udmbc = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>();
                udmbc.RefreshUserDefinedValues(projectToRefresh);

                var projectInCache = EntityCacheFactory.Instance.GetCache<Project>().GetValue(projectToRefresh.Id);
                var calcProvider = new DynamicPropertyCalculatorProvider(null);
                IList<BrokenRule> createUdfBroken = udmbc.AddNewUserDefinedValuesToParent(rowFacility.UserDefinedFieldCollection, UserDefinedFieldLevel.Project, projectToRefresh, projectInCache, rowFacility?.Id, calcProvider.GetCalculators(projectToRefresh));

                if (createUdfBroken != null && createUdfBroken.Any() && !lockedOrErroneousReferences.Contains(projectToRefresh.Reference))
                {
                    lockedOrErroneousReferences.Add(projectToRefresh.Reference);
                }
            }
            else if (!lockedOrErroneousReferences.Contains(projectToRefresh.Reference))
            {
                lockedOrErroneousReferences.Add(projectToRefresh.Reference);
            }
        }

        /// <summary>
        /// Refreshes the structures for entity with the given guid id.
        /// </summary>
        /// <param name="databaseId">The database id bring processed.</param>
        /// <param name="facilitiesId">The facility id for the entity.</param>
        /// <param name="lockedOrErroneousReferences">List of locked entity short names</param>
        /// <param name="refreshUdfs">Determines if the udfs should be updated</param>
        /// <param name="refreshParentOts">Determines if the parent order transaction should be updated</param>
        /// <param name="refreshParentProjects">Determines if the parent project should be updated</param>
        private void RefreshStructures(long databaseId, Guid facilitiesId, List<string> lockedOrErroneousReferences, bool refreshUdfs, bool refreshParentOts = false, bool refreshParentProjects = false)
        {
            KeyValuePair<Guid, long> wtData = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(databaseId, BusinessObjectType.Structure.ToString()).Value;
            OrderTransaction otForStructure = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().GetClonedOrderTransaction(wtData.Value, out var structureOtLocked, wtData.Key);
            // A parent transaction refresh includes its project when requested. Otherwise the
            // project is refreshed directly, so the project is refreshed at most once per call.
            if (refreshParentOts)
            {
                this.RefreshOrderTransactions(wtData.Key, wtData.Value, facilitiesId, lockedOrErroneousReferences, refreshUdfs, refreshParentProjects);
            }
            else if (refreshParentProjects)
            {
                this.RefreshProjects(otForStructure.ProjectId, otForStructure.ProjectDbId, facilitiesId, lockedOrErroneousReferences);
            }

            Structure structureToRefresh = otForStructure.Structures.Single(s => s.DatabaseId == databaseId);
            if (structureToRefresh.IsArchived)
            {
                if (!lockedOrErroneousReferences.Contains(structureToRefresh.Reference))
                {
                    lockedOrErroneousReferences.Add(structureToRefresh.Reference);
                }
            }
            else if (!CheckEntityLock((Guid)otForStructure.Id, false))
            {
                Facility rowFacility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilitiesId);
                IList<BrokenRule> createBroken = null;
                // refreshUdfs picks between the two refresh kinds: user-defined values, or
                // facility sync plus missing tracking points.
                if (refreshUdfs)
                {
                    var udmbc = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>();
                    udmbc.RefreshUserDefinedValues(structureToRefresh);

                    var structureInCache = EntityCacheFactory.Instance.GetCache<Structure>().GetValue(structureToRefresh.Id);
                    var calcProvider = new DynamicPropertyCalculatorProvider(null);
                    createBroken = udmbc.AddNewUserDefinedValuesToParent(rowFacility.UserDefinedFieldCollection, UserDefinedFieldLevel.Structure, structureToRefresh, structureInCache, rowFacility?.Id, calcProvider.GetCalculators(structureToRefresh));
                }
                else
                {
                    _syncManager.AdminRefreshEntityEx(rowFacility, true, new Type[] { typeof(Facility), typeof(TrackingPointFacility) }, null);
                    createBroken = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>().CreateMissingTrackingPoints(structureToRefresh, rowFacility, otForStructure).ToList();
                }

                if (createBroken != null && createBroken.Any() && !lockedOrErroneousReferences.Contains(structureToRefresh.Reference))
                {
                    lockedOrErroneousReferences.Add(structureToRefresh.Reference);
                }
            }
            else if (!lockedOrErroneousReferences.Contains(structureToRefresh.Reference))
            {
                lockedOrErroneousReferences.Add(structureToRefresh.Reference);
            }
        }

        /// <summary>
        /// Refreshes the order transactions for entity with the given guid id.
        /// </summary>
        /// <param name="guidId">The guid id being processed.</param>
        /// <param name="databaseId">The database id bring processed.</param>
        /// <param name="facilitiesId">The facility id for the entity.</param>
        /// <param name="lockedOrErroneousReferences">List of locked entity short names</param>
        /// <param name="refreshUdfs">Determines if the udfs should be updated</param>
        /// <param name="refreshParentProjectUDFs">Determines if the parent project should be updated</param>
        private void RefreshOrderTransactions(Guid? guidId, long databaseId, Guid facilitiesId, List<string> lockedOrErroneousReferences, bool refreshUdfs, bool refreshParentProjectUDFs = false)
        {
            var otmbc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            OrderTransaction orderTransactionToRefresh = otmbc.GetClonedOrderTransaction(databaseId, out var isLocked, guidId ?? Guid.Empty);
            // The parent project is refreshed before the archive check, so it is refreshed even
            // when this transaction is archived.
            if (refreshParentProjectUDFs)
            {
                this.RefreshProjects(orderTransactionToRefresh.ProjectId, orderTransactionToRefresh.ProjectDbId, facilitiesId, lockedOrErroneousReferences);
            }

            if (orderTransactionToRefresh.IsArchived)
            {
                if (!lockedOrErroneousReferences.Contains(orderTransactionToRefresh.Reference))
                {
                    lockedOrErroneousReferences.Add(orderTransactionToRefresh.Reference);
                }
            }
            else if (!CheckEntityLock((Guid)orderTransactionToRefresh.Id, false))
            {
                Facility rowFacility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilitiesId);
                IList<BrokenRule> createBroken = null;
                if (refreshUdfs)
                {
                    var udmbc = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>();
                    udmbc.RefreshUserDefinedValues(orderTransactionToRefresh);

                    var otInCache = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(orderTransactionToRefresh.Id);
                    var calcProvider = new DynamicPropertyCalculatorProvider(null);
                    createBroken = udmbc.AddNewUserDefinedValuesToParent(rowFacility.UserDefinedFieldCollection, UserDefinedFieldLevel.OrderTransaction, orderTransactionToRefresh, otInCache, rowFacility?.Id, calcProvider.GetCalculators(orderTransactionToRefresh));
                }
                else
                {
                    _syncManager.AdminRefreshEntityEx(rowFacility, true, new Type[] { typeof(Facility), typeof(TrackingPointFacility) }, null);
                    createBroken = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>().CreateMissingTrackingPoints(orderTransactionToRefresh, rowFacility, orderTransactionToRefresh, null).ToList();
                }

                if (createBroken != null && createBroken.Any() && !lockedOrErroneousReferences.Contains(orderTransactionToRefresh.Reference))
                {
                    lockedOrErroneousReferences.Add(orderTransactionToRefresh.Reference);
                }
            }
            else if (!lockedOrErroneousReferences.Contains(orderTransactionToRefresh.Reference))
            {
                lockedOrErroneousReferences.Add(orderTransactionToRefresh.Reference);
            }
        }

        /// <summary>
        /// Determines if the attachment folder command should be enabled
        /// </summary>
        /// <param name="attachmentLevel">Current business object's parent</param>
        /// <returns>True if the folder can be opened</returns>
        protected bool CanOpenAttachmentFolder(CommonBusinessObjectType? attachmentLevel)
        {
            bool canOpen = false;

            if (SelectedRows.Count == 1 && attachmentLevel != null && IsBusinessObjectAttachmentFolderCapable)
            {
                // Transaction and project folders are always allowed. The structure folder is
                // allowed on any capable query except project queries, because a project row has
                // no single structure.
                canOpen = attachmentLevel == CommonBusinessObjectType.OrderTransaction || attachmentLevel == CommonBusinessObjectType.Project;
                if (Settings.QueryModel.BusinessObjectMetadata.Id != Metadata.BusinessObjectProject)
                {
                    canOpen |= attachmentLevel == CommonBusinessObjectType.Structure;
                }
            }

            return canOpen;
        }

        /// <summary>
        /// Opens the attachment folder based on the selected query row
        /// </summary>
        /// <param name="attachmentLevel">The business object level in the query row</param>
        protected void OpenAttachmentFolder(CommonBusinessObjectType? attachmentLevel)
        {
            BusinessObjectMetadata metadata = Settings.QueryModel.BusinessObjectMetadata;
            // The attachment folder is resolved from the single selected row's key
            // (CanOpenAttachmentFolder requires exactly one row).
            _gadgetsDialogService.OpenToAttachmentsFolder(attachmentLevel, metadata, _selectedRow.Row.GetEntityKey().Id);
        }

        /// <summary>
        /// Deletes the selected items.
        /// </summary>
        protected void DeleteSelectedItems()
        {
            bool isLocked = false;
            List<string> lockedOrErroneousEntities = new List<string>();
            bool hideAdminOnlyWarning = false;
            try
            {
                // isLocked is written by the clone calls inside the delegates. Lock decisions are
                // made by CheckEntityLock in DeleteEntities.
                isLocked = false;
                var otmbc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction)
                {
                    // Each delegate returns the entity to delete, its parent transaction (null for
                    // transactions and projects), and the name used in warnings.
                    Func<DataRowView, Tuple<BaseEntity, OrderTransaction, string>> TransactionFunc = x =>
                    {
                        var cloneOrderTransaction = otmbc.GetClonedOrderTransaction((long)x.Row["ID"], out isLocked, (Guid)x.Row["GuidID"]);
                        return new Tuple<BaseEntity, OrderTransaction, string>(cloneOrderTransaction, null, cloneOrderTransaction.Reference);
                    };

                    // The type name passed in makes DisplayDeleteConfirmation use the project
                    // delete dialog. Group and item deletes pass none and get the generic warning.
                    DeleteEntities(TransactionFunc, lockedOrErroneousEntities, ref hideAdminOnlyWarning, ProjectResource.OrderTransaction_TypeName);
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
                {
                    Func<DataRowView, Tuple<BaseEntity, OrderTransaction, string>> StructureFunc = row =>
                    {
                        KeyValuePair<Guid, long> wtData = OrderTransactionManagerBC.GetOrderTransactionIdByEntity((long)row.Row["ID"], BusinessObjectType.Structure.ToString()).Value;
                        var parentTransaction = otmbc.GetClonedOrderTransaction(wtData.Value, out isLocked, wtData.Key);
                        Structure structure = parentTransaction.Structures.Single(s => s.DatabaseId == (long)row.Row["ID"]);
                        return new Tuple<BaseEntity, OrderTransaction, string>(structure, parentTransaction, structure.Reference);
                    };

                    DeleteEntities(StructureFunc, lockedOrErroneousEntities, ref hideAdminOnlyWarning, ProjectResource.Structure_TypeName);
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProject)
                {
                    Func<DataRowView, Tuple<BaseEntity, OrderTransaction, string>> ProjectFunc = row =>
                    {
                        Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get((Guid)row.Row["GuidID"], (long)row.Row["ID"]);
                        return new Tuple<BaseEntity, OrderTransaction, string>(project, null, project.Reference);
                    };

                    DeleteEntities(ProjectFunc, lockedOrErroneousEntities, ref hideAdminOnlyWarning, ProjectResource.Project_TypeName);
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup ||
                         Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup)
                {
                    Func<DataRowView, Tuple<BaseEntity, OrderTransaction, string>> GroupFunc = row =>
                    {
                        GroupManagerBC gmbc = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
                        OrderTransaction parentTransaction = null;
                        Group groupToDelete = gmbc.Get((Guid)row.Row["GroupsGUIDId"], (long)row.Row["GroupsId"]);
                        if (groupToDelete.GroupType == GroupType.Delivery || groupToDelete.GroupType == GroupType.Production ||
                            groupToDelete.GroupType == GroupType.Invoice || groupToDelete.GroupType == GroupType.SupplierGroup)
                        {
                            // Group types other than invoice and supplier are looked up as
                            // Delivery. Production groups use that same lookup.
                            KeyValuePair<Guid, long> otIdData = gmbc.GetOtDatabaseIdOfGroup((long)row.Row["GroupsId"], ((groupToDelete.GroupType == GroupType.Invoice) ? GroupType.Invoice : ((groupToDelete.GroupType == GroupType.SupplierGroup) ? GroupType.SupplierGroup : GroupType.Delivery)));
                            parentTransaction = otmbc.GetClonedOrderTransaction(otIdData.Value, out isLocked, otIdData.Key);

                            Group parentStructure = null;
                            if (groupToDelete.GroupType == GroupType.Invoice)
                            {
                                // The group inside the cloned transaction is found by Reference.
                                // If none matches, the standalone group from the manager is
                                // deleted instead.
                                parentStructure = parentTransaction.InvoiceGroups.Where(x => x.Reference == groupToDelete.Reference).FirstOrDefault();
                            }
                            else if (groupToDelete.GroupType == GroupType.SupplierGroup)
                            {
                                parentStructure = parentTransaction.SupplierGroups.Where(x => x.Reference == groupToDelete.Reference).FirstOrDefault();
                            }
                            else if (groupToDelete.GroupType == GroupType.Delivery)
                            {
                                parentStructure = parentTransaction.Structures.SelectMany(x => x.DeliveryGroups.Where(y => y.Reference == groupToDelete.Reference)).FirstOrDefault();
                            }
                            else if (groupToDelete.GroupType == GroupType.Production)
                            {
                                parentStructure = parentTransaction.Structures.SelectMany(x => x.ProductionGroups.Where(y => y.Reference == groupToDelete.Reference)).FirstOrDefault();
                            }

                            if (parentStructure != null)
                            {
                                groupToDelete = parentStructure;
                            }
                        }

                        return new Tuple<BaseEntity, OrderTransaction, string>(groupToDelete, parentTransaction, groupToDelete.Reference);
                    };

                    DeleteEntities(GroupFunc, lockedOrErroneousEntities, ref hideAdminOnlyWarning);
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem)
                {
                    Func<DataRowView, Tuple<BaseEntity, OrderTransaction, string>> ItemFunc = row =>
                    {
                        ItemManagerBC imbc = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
                        List<KeyValuePair<Guid, long>> itemData = new List<KeyValuePair<Guid, long>> { new KeyValuePair<Guid, long>((Guid)row.Row["GuidID"], (long)row.Row["ID"]) };
                        var itemRelations = imbc.GetForeignKeyIdByItemsId((long)row.Row["ID"]);
                        OrderTransaction parentTransaction = otmbc.GetClonedOrderTransaction(itemRelations.Key, out isLocked);
                        // The item comes from GetItemsForCalculatingUnits, so it is not taken from
                        // parentTransaction. First throws if nothing is returned.
                        Item itemToDelete = imbc.GetItemsForCalculatingUnits(itemData).First();
                        return new Tuple<BaseEntity, OrderTransaction, string>(itemToDelete, parentTransaction, itemToDelete.Name);
                    };

                    DeleteEntities(ItemFunc, lockedOrErroneousEntities, ref hideAdminOnlyWarning);
                }
            }
            finally
            {
                // The warning and Refresh also run when a delete throws, so partial progress is
                // still reported and shown.
                if (lockedOrErroneousEntities.Any())
                {
                    string lockedOrErroneousMsg = string.Format(FusionResource.DeleteEntitiesLockedArchivedOrFailed, string.Join(", ", lockedOrErroneousEntities));
                    MessageBoxEx.ShowWarningMessage(string.Empty, lockedOrErroneousMsg);
                }

                Refresh();
            }
        }

        /// <summary>
        /// Deletes entities based on the given query and a delete func formula
        /// </summary>
        /// <param name="entitiesFunc">Delete func formula</param>
        /// <param name="lockedOrErroneousEntities">List of locked entities</param>
        /// <param name="hideWarningMessage">Determines if the delete admin warning message is hidden for mutli delete</param>
        /// <param name="message">An optional delete message</param>
        private void DeleteEntities(Func<DataRowView, Tuple<BaseEntity, OrderTransaction, string>> entitiesFunc, List<string> lockedOrErroneousEntities, ref bool hideWarningMessage, string message = null)
        {
            bool warningDisplayed = false;
            // Select is lazy, so entitiesFunc runs once per row inside the foreach. Each row's
            // clone is loaded only when that row is reached, and stopping at the confirmation
            // skips loading the remaining rows.
            IEnumerable<Tuple<BaseEntity, OrderTransaction, string>> entities = this.SelectedRows.Select(entitiesFunc);
            foreach (var entity in entities)
            {
                // A row is skipped without deleting when it is archived: a project with any
                // archived order transaction, an archived order transaction or structure, or an
                // entity whose parent transaction (Item2) is archived. Its display name is added
                // once to the warning list, and the loop moves to the next row.
                if (entity.Item1 is Project project && project.OrderTransactions.Any(ot => ot.IsArchived) ||
                    entity.Item1 is OrderTransaction cloneOrderTransaction && cloneOrderTransaction.IsArchived ||
                    entity.Item1 is Structure structure && structure.IsArchived ||
                    entity.Item2?.IsArchived == true)
                {
                    if (!lockedOrErroneousEntities.Contains(entity.Item3))
                    {
                        lockedOrErroneousEntities.Add(entity.Item3);
                    }

                    continue;
                }

                // CheckEntityLock is called with evaluateSameUser left at true here, so a lock
                // held by the current user does not block the delete. The refresh paths pass false
                // and treat any lock as blocking.
                if (!CheckEntityLock(entity.Item1.Id))
                {
                    if (_deleteService.CanDelete(entity.Item1, entity.Item2, Guid.Empty))
                    {
                        // The confirmation is shown at most once per delete run.
                        // hideWarningMessage is passed by ref and set to true after the first
                        // deletable entity, so every later row is deleted without asking. If the
                        // user answers anything other than Yes, the whole loop stops and no later
                        // rows are processed.
                        if (!hideWarningMessage && DisplayDeleteConfirmation(message) != MessageBoxEx.ResultValue.Yes)
                        {
                            break;
                        }
                        else
                        {
                            if (_deleteService.CanDeleteTractQuote(entity.Item1))
                            {
                                _deleteService.Delete(entity.Item1, entity.Item2, Guid.Empty, true);
                            }
                            else
                            {
                                warningDisplayed = true;
                            }
                        }

                        // This is reached after the first confirmed delete and also when the
                        // entity could not be deleted as a tract quote. Either way, the prompt is
                        // suppressed for the rest of the selection.
                        hideWarningMessage = true;
                    }
                    else if (!lockedOrErroneousEntities.Contains(entity.Item3))
                    {
                        lockedOrErroneousEntities.Add(entity.Item3);
                    }
                }
                else if (!lockedOrErroneousEntities.Contains(entity.Item3))
                {
                    lockedOrErroneousEntities.Add(entity.Item3);
                }
            }

            // Tract-quote refusals are not collected per entity. One error message is shown after
            // the loop, however many rows were refused.
            if (warningDisplayed)
            {
                MessageBoxEx.ShowErrorMessage(FusionResource.Transaction_CannotDeleteTractQuote);
            }
        }

        /// <summary>
        /// Display the appropriate warning message regarding deleting the entities
        /// </summary>
        /// <param name="message">The optionally passed delete message</param>
        /// <returns>The message box yes or no result</returns>
        private MessageBoxEx.ResultValue DisplayDeleteConfirmation(string message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return MessageBoxEx.ShowWarningMessage(Infrastructure.Resources.Resource.System_Delete_Warning_Msg);
            }
            else
            {
                // The dialog is labelled with the passed type name and a Multiple placeholder.
                return this._projectsDialogService.ShowDeleteWarningDialog(message, "<Multiple>");
            }
        }

        /// <summary>
        /// Checks to see if a given entity is soft locked.
        /// </summary>
        /// <param name="entityId">the entity Id of the entity that we are looking for locks on.</param>
        /// <param name="evaluateSameUser">boolean evalaute or not to evalaute the edit by</param>
        /// <returns>true if the entity is locked.</returns>
        private bool CheckEntityLock(Guid entityId, bool evaluateSameUser = true)
        {
            EntityLock entityLock = LockHelper.GetEntityLock(new[] { entityId });
            // With evaluateSameUser true, only a lock owned by someone else counts. With false,
            // any active lock counts, including one the current user holds. A null lock or one
            // with IsLocked false always counts as unlocked.
            return entityLock != null && entityLock.IsLocked && (!evaluateSameUser || !entityLock.IsLockOwnerCurrentUser);
        }

        /// <summary>
        /// for each row in selectedRows, determine the type of the row then get that entity from the database and clone it. add this
        /// cloned entity to a list of items to recost, as well as the first order transaction above and including the clone entity
        /// to a separate list unique per order transaction.
        /// </summary>
        protected void RecostSelectedItems()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            var lockedEntities = new List<EntityLock>();
            try
            {
                var itemsToRecost = new List<BaseEntity>();
                var orderTransactionsResult = new List<OrderTransaction>();
                var lockedOrderTransactions = new List<string>();
                var archivedOrderTransactions = new List<string>();
                var restrictedStructures = new List<Structure>();
                var successfulInitializedLocks = true;
                var isLocked = false;

                OrderTransactionManagerBC ortbmc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction)
                {
                    foreach (DataRowView row in this.SelectedRows)
                    {
                        OrderTransaction cloneOrderTransaction = ortbmc.GetClonedOrderTransaction((long)row.Row["ID"], out isLocked, (Guid)row.Row["GuidID"]);
                        itemsToRecost.Add(cloneOrderTransaction);
                        orderTransactionsResult.Add(cloneOrderTransaction);
                    }
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
                {
                    foreach (DataRowView row in this.SelectedRows)
                    {
                        KeyValuePair<Guid, long> wtData = OrderTransactionManagerBC.GetOrderTransactionIdByEntity((long)row.Row["ID"], BusinessObjectType.Structure.ToString()).Value;
                        OrderTransaction parentTransaction = ortbmc.GetClonedOrderTransaction(wtData.Value, out isLocked, wtData.Key);
                        itemsToRecost.Add(parentTransaction.Structures.Single(s => s.DatabaseId == (long)row.Row["ID"]));
                        // Several selected structures can share one parent transaction. Only the
                        // first clone of each transaction (matched by Id) is kept for locking and
                        // saving, while each structure is still added for recost from its own
                        // clone.
                        if (!orderTransactionsResult.Any(ot => ot.Id == parentTransaction.Id))
                        {
                            orderTransactionsResult.Add(parentTransaction);
                        }
                    }
                }
                else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProject)
                {
                    foreach (DataRowView row in this.SelectedRows)
                    {
                        // A project row expands to all of its order transactions. A project with
                        // no transactions adds nothing, and if no rows add anything, the privilege
                        // loop runs zero times and the flag stays true.
                        Dictionary<Guid, long> orderTransactionIds = ortbmc.GetTransactionIdsByProjects_Id((long)row.Row["ID"]);
                        foreach (var wtData in orderTransactionIds)
                        {
                            OrderTransaction cloneOrderTransaction = ortbmc.GetClonedOrderTransaction(wtData.Value, out isLocked, wtData.Key);
                            itemsToRecost.Add(cloneOrderTransaction);
                            orderTransactionsResult.Add(cloneOrderTransaction);
                        }
                    }
                }

                var pmbc = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
                // Facilities are derived from the first transaction of each project group. For
                // example, five transactions spread over two projects give two facility lookups,
                // and Distinct then merges projects that share a facility.
                var selectedRowsFacilities = orderTransactionsResult.GroupBy(x => x.ProjectId).Select(x => pmbc.GetProjectByOrderTransaction(x.First()).FacilityId).Distinct();
                foreach (var selectedFacility in selectedRowsFacilities)
                {
                    Privilege restrictedRecostPrivilege = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ReCostCost, selectedFacility);
                    Privilege recostPrivilege = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ReCostCostSale, selectedFacility);
                    // Each facility is checked in turn and the loop stops at the first one lacking
                    // both privileges. Either RestrictedRecostAccess or RecostAccess at Granted or
                    // FullAccess is enough. If any facility fails, the flag stays false and
                    // nothing is recosted or locked.
                    successfulInitializedLocks =
                        restrictedRecostPrivilege == Privilege.Execute || restrictedRecostPrivilege == Privilege.All ||
                        recostPrivilege == Privilege.Execute || recostPrivilege == Privilege.All;
                    if (!successfulInitializedLocks)
                    {
                        break;
                    }
                }

                if (successfulInitializedLocks)
                {
                    // The loop iterates over a copy (ToList) because locked transactions are
                    // removed from orderTransactionsResult while iterating. Without the copy, the
                    // enumeration would throw once the list changes.
                    foreach (OrderTransaction orderTransaction in orderTransactionsResult.ToList())
                    {
                        EntityLock entityLock = LockHelper.GetEntityLock(new[] { orderTransaction.Id });
                        if (entityLock != null && entityLock.IsLocked)
                        {
                            lockedOrderTransactions.Add("\nOrder Transaction '" + orderTransaction.Reference + "'");
                            orderTransactionsResult.Remove(orderTransaction);
                            // Removing the transaction covers the order-transaction and project
                            // queries. For structure queries, the transaction itself is not in
                            // itemsToRecost, so its structures are removed by TransactionsDbId in
                            // the loop below.
                            itemsToRecost.Remove(orderTransaction);

                            // delete the current iteration's structures from the list. This is used because if we are recosting 
                            // structures that are in the same OT, we want to remove all structures for the locked OT.
                            foreach (Structure itemToRemoveStructure in itemsToRecost.OfType<Structure>().Where(str => str.TransactionsDbId == orderTransaction.DatabaseId).ToList())
                            {
                                _ = itemsToRecost.Remove(itemToRemoveStructure);
                            }
                        }
                        else
                        {
                            // Every transaction that will be recosted is soft-locked here and
                            // released in the loop further down. The archived and restricted
                            // filters that follow remove entries but keep these locks, so those
                            // transactions are also unlocked at the end.
                            lockedEntities.Add(LockHelper.LockEntity(orderTransaction.Id));
                        }
                    }

                    if (lockedOrderTransactions.Any())
                    {
                        string lockedEntitiesMsg = string.Format(FusionResource.RecostEnititiesLocked, string.Join(", ", lockedOrderTransactions));
                        MessageBoxEx.ShowWarningMessage(string.Empty, lockedEntitiesMsg);
                    }

                    if (itemsToRecost.Any())
                    {
                        foreach (OrderTransaction item in orderTransactionsResult.ToList())
                        {
                            if (item.IsArchived)
                            {
                                archivedOrderTransactions.Add("\nOrder Transaction '" + item.Reference + "'");
                                orderTransactionsResult.Remove(item);
                                itemsToRecost.Remove(item);

                                // delete the current iteration's structures from the list. This is used because if we are recosting 
                                // structures that are in the same OT, we want to remove all structures for the archived OT.
                                foreach (Structure itemToRemoveStructure in itemsToRecost.OfType<Structure>().Where(str => str.TransactionsDbId == item.DatabaseId).ToList())
                                {
                                    _ = itemsToRecost.Remove(itemToRemoveStructure);
                                }
                            }
                        }

                        if (archivedOrderTransactions.Any())
                        {
                            string archivedMsg = string.Format(FusionResource.RecostEnititiesArchived, string.Join(", ", archivedOrderTransactions));
                            MessageBoxEx.ShowWarningMessage(string.Empty, archivedMsg);
                        }
                    }

                    if (itemsToRecost.Any())
                    {
                        // Restricted structures are handed to the shared RestrictionService, which
                        // is cleared first so that its message lists only this run's structures.
                        // They are then dropped from the recost list. Restriction is only checked
                        // for Structure entries, not for whole order transactions.
                        restrictedStructures = itemsToRecost.OfType<Structure>().Where(str => str.IsRestricted).ToList();
                        if (restrictedStructures.Any())
                        {
                            RestrictionService.Instance.RestrictedStructures.Clear();
                            foreach (var structure in restrictedStructures)
                            {
                                RestrictionService.Instance.AddToRestrictedStructures(structure);
                                _ = itemsToRecost.Remove(structure);
                            }

                            RestrictionService.Instance.DisplayRestrictedStructuresMessage();
                        }
                    }

                    if (itemsToRecost.Any())
                    {
                        // The wait cursor is cleared before recalculating, presumably so any
                        // dialog raised by RecalculateCost or Save gets a normal cursor. The
                        // finally block clears it again regardless.
                        Mouse.OverrideCursor = null;
                        // orderTransactionsResult still holds every unlocked, unarchived
                        // transaction, even one whose only structures were removed as restricted.
                        // itemsToRecost holds what is actually recalculated.
                        _priceService.RecalculateCost(orderTransactionsResult, itemsToRecost, Guid.Empty, _auditManager, false);
                        Save();
                    }
                }
                else
                {
                    MessageBoxEx.ShowWarningMessage("Insufficient Privilege", FusionResource.DashboardRecostWithoutPermission);
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
                // Locks are released on every path, including when RecalculateCost or Save throws.
                foreach (EntityLock unlockEntities in lockedEntities)
                {
                    LockHelper.UnlockEntity(unlockEntities);
                }

                Refresh();
            }
        }

        #region Image preview

        /// <summary>
        /// Determines if the user can send the grid contents to map.
        /// </summary>
        /// <returns>true if send to map button should be available.</returns>
        protected bool CanSendToMap()
        {
            bool allowMap = false;
            if (!IsPreview && !IsGrouped)
            {
                IEnumerable<BusinessObjectMetadata> related =
                    MetadataParser.GetRelatedBusinessObjects(Settings.QueryModel.BusinessObjectMetadata);

                // Mapping is offered when the queried object relates to a structure, transaction
                // or project, and never in preview or on grouped results.
                allowMap = related.Any(m =>
                    m.Id == Metadata.BusinessObjectStructure ||
                    m.Id == Metadata.BusinessObjectOrderTransaction ||
                    m.Id == Metadata.BusinessObjectProject);
            }

            return allowMap;
        }

        /// <summary>
        /// Shows the preview image relating to the given structure dbId
        /// </summary>
        /// <param name="structureDbId">The structure dbId on which to base the preview</param>
        protected void DisplayPreviewImage(long? structureDbId)
        {
            if (_imageWindow == null)
            {
                _imageWindow = _dialogService.CreateImageWindow();
                EventHandler eventHandler = null;
                // The handler unsubscribes itself and clears the field on close, so the next call
                // creates a fresh window and no closed window is reused.
                eventHandler = (sender, args) =>
                {
                    if (_imageWindow != null)
                    {
                        _imageWindow.Closed -= eventHandler;
                        _imageWindow = null;
                    }
                };

                _imageWindow.Closed += eventHandler;
                _imageWindow.Show();
            }

            // An existing window is reused and just switched to the new structure. A null id is
            // passed through unchanged.
            _imageWindow.StructureDbId = structureDbId;
        }

        /// <summary>
        /// Updates the currently displayed preview image.
        /// </summary>
        protected void UpdatePreviewImage()
        {
            if (_imageWindow != null && SelectedRow != null)
            {
                // The structure model column is found by its property metadata rather than by
                // name. Queries without that column leave the preview unchanged.
                DataColumn dataColumn = SelectedRow.Row.Table.Columns.Cast<DataColumn>().FirstOrDefault(dc => dc.GetPropertyMetadata().Id == Metadata.StructureBusinessPropertyModelId);
                if (dataColumn != null)
                {
                    DisplayPreviewImage(SelectedRow.Row.Field<long?>(dataColumn));
                }
            }
        }

        /// <summary>
        /// Closes the preview image and resets the preview image command.
        /// </summary>
        protected void CloseImageWindow()
        {
            // The field is not cleared here. The Closed handler set up in DisplayPreviewImage
            // clears it.
            if (_imageWindow != null)
            {
                _imageWindow.Close();
            }
        }

        #endregion

        #region Refresh

        /// <summary>
        /// Determines if the grid may be refreshed
        /// </summary>
        /// <returns>True if the view has no changes.</returns>
        protected override bool CanRefresh()
        {
            // Refreshing with pending edits would discard them, so it is allowed only once the
            // view has no changes.
            return !HasChanges;
        }

        #endregion

        /// <summary>
        /// Determines if the open model command should be enabled
        /// </summary>
        /// <returns>True if the model can be opened</returns>
        protected bool CanOpenModel()
        {
            // The model is opened for exactly one selected row.
            return SelectedRows.Count == 1 && IsBusinessObjectOpenModelCapable;
        }

        /// <summary>
        /// Opens the model
        /// </summary>
        protected void OpenModel()
        {
            var metadata = Settings.QueryModel.BusinessObjectMetadata;
            // A structure row opens directly by its own id. Other types first look up the
            // structure through a query.
            if (metadata.Id == Metadata.BusinessObjectStructure)
            {
                this._externalProgramsService.OpenStructure(_selectedRow.Row.GetEntityKey().Id);
                return;
            }

            QueryPacket packet = new QueryPacket();
            // The lookup selects only the structure database id, filtered by the row's primary
            // key, with history included as the gadget query does.
            packet.QueryProperties.Add(new QueryProperty(MetadataParser.GetProperty(Metadata.BusinessObjectStructure, Metadata.StructureBusinessPropertyStructureDBId), true));
            packet.QueryFilters.Add(new QueryFilter(
                QueryFilterOpenParenthesis.None,
                metadata.PrimaryKeyProperty,
                QueryFilterCriterion.EqualTo,
                this._selectedRow.Row.GetEntityKey().Id.ToString(),
                QueryFilterCloseParenthesis.None,
                QueryFilterOperand.None,
                false,
                false));

            string queryText = packet.BuildXML();
            ParseXmlOutParameters metadataQueryBuilderParameters;
            string builtPacket = MetadataParser.ParseXML(
                queryText,
                metadata,
                true,
                out metadataQueryBuilderParameters,
                true,
                null,
                false,
                false,
                Settings.QueryModel.IncludeHistory);
            try
            {
                var searchResults = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(builtPacket, metadataQueryBuilderParameters);
                // Only a single match opens. Zero or several matches show the same information
                // message.
                if (searchResults.Rows.Count == 1)
                {
                    // Column 0 is the only selected property, the structure database id.
                    this._externalProgramsService.OpenStructure((long)searchResults.Rows[0][0]);
                }
                else
                {
                    MessageBoxEx.ShowInformationMessage(FusionResource.MultipleStructureWarningMessage);
                }
            }
            catch (Exception ex)
            {
                // Query failures are logged and reported to the user instead of being rethrown
                // from the command.
                ExceptionHelper.Instance.ProcessException(ex);
                MessageBoxEx.ShowErrorMessage(FusionResource.ErrorOpeningModel);
            }
        }

        /// <summary>
        /// bases the Audit Delete Operation Wrapper on the business object
        /// </summary>
        protected void SetDeleteOperationWrapper()
        {
            if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProject)
            {
                _auditDeleteOperationWrapper = new ProjectWrapper();
            }
            else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectOrderTransaction)
            {
                _auditDeleteOperationWrapper = new OrderTransactionWrapper();
            }
            else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
            {
                _auditDeleteOperationWrapper = new StructureWrapper();
            }
            else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectItem)
            {
                _auditDeleteOperationWrapper = new ItemWrapper();
            }
            else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup)
            {
                _auditDeleteOperationWrapper = new ProductionGroupWrapper();
            }
            else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectDeliveryGroup)
            {
                _auditDeleteOperationWrapper = new DeliveryGroupWrapper();
            }
            else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectInvoiceGroup)
            {
                _auditDeleteOperationWrapper = new InvoiceGroupWrapper();
            }
            else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectSupplierGroup)
            {
                _auditDeleteOperationWrapper = new SupplierGroupWrapper();
            }
        }

        /// <summary>
        /// Get the external data context for the data rows
        /// </summary>
        /// <param name="dataRows">A list of data row</param>
        /// <returns>A collection of data context</returns>
        private IEnumerable<ExternalDataContext> GetReportingContext(IEnumerable<DataRowView> dataRows)
        {
            ICollection<ExternalDataContext> reportingContexts = new List<ExternalDataContext>();
            ReportingContextBuilder reportingContextBuilder = new ReportingContextBuilder();
            foreach (DataRowView row in dataRows)
            {
                DataContextPart reportingContext = null;
                // Rows without a key, or whose type name is not a BusinessObjectType, are left out
                // of the report contexts.
                if (Enum.TryParse(row?.Row?.GetEntityKey()?.TypeName, out BusinessObjectType entityType))
                {
                    // Rows whose key Id is -1 are identified by their unique id. All others use
                    // the database id.
                    reportingContext = row.Row.GetEntityKey().Id == -1 ? 
                        reportingContextBuilder.BuildDataContext(row.Row.GetEntityKey().UniqueId.ToString(), entityType) :
                        reportingContextBuilder.BuildDataContext(row.Row.GetEntityKey().Id.ToString(), entityType);

                    reportingContexts.Add(new ExternalDataContext(reportingContext, null));
                }
            }

            return reportingContexts;
        }

        /// <summary>
        /// Sends an email
        /// </summary>
        /// <param name="uri">The URI object to upen the email</param>
        protected void SendEmail(string uri)
        {
            this._dialogService.SendEmail(uri);
        }

        /// <summary>
        /// Toggles the visbility of the non-displayed columns
        /// </summary>
        /// <param name="visible">Flag to turn on and off visbility</param>
        protected void SetNonDisplayedColumnVisibility(bool visible)
        {
            foreach (GridColumn col in this._nonDisplayedColumns)
            {
                col.Visible = visible;
                // Hidden columns are also removed from the column chooser so that users cannot
                // show them one by one.
                col.ShowInColumnChooser = visible;
            }
        }
    }
}
