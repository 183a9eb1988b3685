/*
 * Backs a dashboard grid gadget that shows query results for production groups or structures and
 * adds live production figures from an integration endpoint. GetDataSource rebuilds the grid's
 * columns and summaries from the query model, decides whether the grid can be edited, and then
 * asks the endpoint for production info. The reply comes back through
 * HandleGroupProductionResponse, which fills the production columns on the UI thread and stops the
 * endpoint. When the grid can be edited, a change tracker holds the user's edits until the save or
 * cancel commands commit or reject them. Column layout is cached before each rebuild, restored
 * after it, and saved on Save and Close.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Administration.BusinessManagers.ManagementLicense;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Attachments;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.ManagementHandlers;
using LormeNix.Common.UI.Notifications;
using LormeNix.Common.UI.Notifications.PostToMap.ManagementMap;
using LormeNix.Common.UI.Notifications.PostToMap.ManagerMap;
using LormeNix.Common.UI.Orders;
using LormeNix.Common.UI.Requests;
using LormeNix.Common.UI.SalesIntegration;
using LormeNix.Common.UI.Shared;
using LormeNix.Dashboard.UI;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using Resource = LormeNix.Common.Resources.Resource;
using LormeNix.Fusion.Resources.Grid;
using LormeNix.Fusion.Resources.Grid.Settings;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Interfaces;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.ManagerBC;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.IntegrationMessaging.Messages.ProductionAlignment;
using LormeNix.IntegrationMessaging.MassTransit;
using LormeNix.Management.Common.UI.ManagementHandlers;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.QueryResults;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.QueryResults;
using LormeNix.Projects.UI;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using Unity;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Fusion.Gadgets.Grid.ProductionGrid
{
    [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope",
        Justification = "Call to RestorePreviousSettings method clears query builder changes.")]
    public class ProductionGridGadgetViewModel : BaseGridGadget, IHistoryRecordsContainerProvider, IEditableGadget
    {
        #region Members

        /// <summary>
        /// Created in the constructor with this instance as its ViewModel. Every grid operation,
        /// including column reset, customization caching and end-edit, goes through it.
        /// </summary>
        private readonly IProductionGridGadget _view;
        /// <summary>
        /// Receives production replies and cancellation notices through the two handlers given to
        /// it in the constructor. It is stopped after a reply arrives and again on Close if it is
        /// still running.
        /// </summary>
        private readonly GroupProductionEndpoint _endpoint;
        /// <summary>
        /// Resolved once from the mapper singleton when the instance is created.
        /// FillStructureColumns uses it to map each structure row to its group ids.
        /// </summary>
        private readonly GroupManagerBC _groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ProductionGridGadgetViewModel class.
        /// </summary>
        public ProductionGridGadgetViewModel()
        {
            // The endpoint gets both handlers here, so every production reply for this gadget
            // arrives in HandleGroupProductionResponse.
            _endpoint = new GroupProductionEndpoint(new NetFrameworkIntegrationJsonSerializer(), HandleGroupProductionResponse, HandleGroupCancellationNotification, new BusConfigurationSettingsManagerBC());
            _view = new ProductionGridGadget
            {
                ViewModel = this
            };

            // The second argument is false. GetDataSource later disables the detector when the
            // grid turns out not to be editable.
            _changeDetector.Initialize(_view as UIElement, false);
            _showTotalSummary = true;
            // Navigation to a row and to the simple shell share CanNavigate, so both are enabled
            // or disabled together.
            _navigateCommand = new DelegateCommand<DataRow>(Navigate, CanNavigate);
            _navigateToSimpleShellCommand = new DelegateCommand<DataRow>(NavigateToSimpleShell, CanNavigate);
            _mapCommand = new DelegateCommand(SendToMap, CanSendToMap);
            _recostCommand = new DelegateCommand(RecostSelectedItems);
            _udfRefreshCommand = new DelegateCommand(UdfRefresh);
            _trackingPointRefreshCommand = new DelegateCommand(TrackingPointRefresh);
            _calendarUnitsRefreshCommand = new DelegateCommand(CalendarUnitsRefresh);
            _deleteCommand = new DelegateCommand(DeleteSelectedItems);
            _displayPreviewImageCommand = new DelegateCommand<long?>(DisplayPreviewImage);
            _previewMouseLeftButtonDownCommand = new DelegateCommand<UIElement>(PreviewMouseLeftButtonDown);
            _selectionChangedCommand = new DelegateCommand(UpdatePreviewImage);
            // Save and cancel can run only while HasChanges is true. RaiseCanExecuteChanged in
            // AcceptChanges asks the UI to check this again after a failed commit.
            _saveCommand = new DelegateCommand(
                    AcceptChanges,
                    delegate { return HasChanges; });
            _cancelCommand = new DelegateCommand(
                    CancelChanges,
                    delegate { return HasChanges; });
            _showAllTotalsCommand = new DelegateCommand(ShowAllTotals);
            _showColumnTotalCommand = new DelegateCommand<string>(ShowColumnTotal);
            _openAttachmentFolderCommand = new DelegateCommand<CommonBusinessObjectType?>(OpenAttachmentFolder, CanOpenAttachmentFolder);
            _openModelCommand = new DelegateCommand(OpenModel, CanOpenModel);
            _editNotesCommand = new DelegateCommand<Guid?>(EditNotes, CanEditNotes);
            _editDiscussionThreadCommand = new DelegateCommand(EditDiscussionThread, CanEditDiscussionThread);
            _sendEmailCommand = new DelegateCommand<string>(SendEmail);

            _selectedRows = new List<DataRowView>();

            // Container returns this audit manager as the history records source.
            _auditManager = ApplicationModel.UnityContainer.Resolve<AuditManager>();
            _auditDeleteOperationWrapper = new OrderTransactionWrapper();

            // Attachment permissions need the Update flag. The note permissions further down need
            // Create. Both are read once here, so a privilege change takes effect only in a new
            // instance.
            _hasProjectAttachmentPermissions = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectAttachments, null).HasFlag(Privilege.Update);
            _hasOrderTransactionAttachmentPermissions = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.OrderTransactionAttachments, null).HasFlag(Privilege.Update);
            _hasStructureAttachmentPermissions = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.StructureAttachments, null).HasFlag(Privilege.Update);
            _hasOpenAttachmentPermissions = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ReadAttachment, null).HasFlag(Privilege.Update);

            _hasOrderTransactionDeliveryNoteEditPermission = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.OrderTransactionDeliveryNote, null).HasFlag(Privilege.Create);
            _hasOrderTransactionSummaryNoteEditPermission = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.OrderTransactionSummaryNote, null).HasFlag(Privilege.Create);
            _hasStructureDeliveryNoteEditPermission = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.StructureDeliveryNote, null).HasFlag(Privilege.Create);
            _hasStructureSummaryNoteEditPermission = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.StructureSummaryNote, null).HasFlag(Privilege.Create);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the view as a FrameworkElement. This is null if the view is not one.
        /// </summary>
        public override FrameworkElement View { get { return _view as FrameworkElement; } }


        public virtual string Description
        {
            get
            {
                // The enum name of the Production gadget type, the same value that GadgetType
                // returns.
                return GadgetType.Production.ToString();
            }
        }

        /// <summary>
        /// Gets its gadget type
        /// </summary>
        public override GadgetType GadgetType
        {
            get
            {
                return GadgetType.Production;
            }
        }

        /// <summary>
        /// Indicates this gadget is active to receive the command
        /// </summary>
        public override bool IsActive
        {
            get { return base.IsActive; }
            // Passes activation to the save and cancel commands, so they respond only while this
            // gadget is the active one.
            set
            {
                base.IsActive = value;
                _saveCommand.IsActive = value;
                _cancelCommand.IsActive = value;
            }
        }

        public UserSelectedGadget Settings
        {
            get { return base.Settings; }
            // The delete operation wrapper is set up again after the base has stored the new
            // settings, so it always matches the current settings.
            set
            {
                base.Settings = value;
                SetDeleteOperationWrapper();
            }
        }

        /// <summary>
        /// Gets audit records container
        /// </summary>
        public IHistoryRecordsContainer Container
        {
            get { return _auditManager; }
        }

        /// <summary>
        /// Read on every access, so a licensing change shows up without rebuilding the gadget.
        /// </summary>
        public bool IsProductionExchangeLicensed => ManagementLicenseManager.Instance.IsLicensedForProductionExchange;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Columns that are not displayed are made visible while the base saves and while the view
        /// persists its customization, then hidden again. This keeps them part of the persisted
        /// layout.
        /// </summary>
        public override void Save()
        {
            SetNonDisplayedColumnVisibility(true);
            base.Save();
            _view.PersistCustomizationControlsByEntity();
            SetNonDisplayedColumnVisibility(false);
        }

        public void EndEdit()
        {
            _view.EndEdit();
        }

        /// <summary>
        /// Finds the editor that holds focus and reports whether it has a validation error. It can
        /// optionally show that error in a message box first.
        /// </summary>
        public bool FocusedEditFieldHasError(bool promptWarningMsg)
        {
            var hasError = false;

            var type = typeof(BaseEdit);
            var visual = FocusManager.GetFocusedElement(FocusManager.GetFocusScope(_view as ProductionGridGadget)) as Visual;
            // The focused element may be an inner part of an editor, such as its text box. This
            // loop walks up the visual tree until it reaches the BaseEdit that contains it, or
            // runs out of parents and ends at null.
            while (visual != null &&
                !type.IsInstanceOfType(visual))
            {
                visual = (Visual)VisualTreeHelper.GetParent(visual);
            }

            // A null result means the focused element is not inside any editor, so nothing is
            // reported as an error.
            if (visual != null && ((BaseEdit)visual).HasValidationError)
            {
                if (promptWarningMsg)
                {
                    MessageBoxEx.ShowErrorMessage(((BaseEdit)visual).ValidationError.ErrorContent.ToString(), null);
                }

                hasError = true;
            }

            return hasError;
        }

        /// <summary>
        /// Commits tracked edits unless the focused editor has a validation error, in which case
        /// that error is shown and nothing is committed.
        /// </summary>
        public void AcceptChanges()
        {
            if (!FocusedEditFieldHasError(true))
            {
                // The AppStarting cursor shows while the commit runs. The finally block clears the
                // override even if the commit throws.
                Mouse.OverrideCursor = Cursors.AppStarting;

                try
                {
                    ChangeTracker.Commit();
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
            }

            // This check runs whether or not the commit happened. If the data has no errors the
            // grid reloads, and if it does, only the command states are refreshed so the user can
            // fix the errors and try again.
            if (!DataSourceView.HasErrors)
            {
                //Have to refresh the data grid view with the new commited data
                Refresh();
            }
            else
            {
                RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Rejects every tracked edit. The grid is fully reloaded only when the data or the focused
        /// editor had errors. Otherwise a property change notice on DataSourceView is enough to
        /// redraw it.
        /// </summary>
        public void CancelChanges()
        {
            // The errors are read before RejectChanges runs, because rejecting may clear them.
            var editFieldHasError = DataSourceView.HasErrors || FocusedEditFieldHasError(false);

            ChangeTracker.RejectChanges();
            if (editFieldHasError)
            {
                //Have to refresh the data grid view with the new rejected data
                Refresh();
            }
            else
            {
                OnPropertyChanged(() => DataSourceView);
            }
        }

        /// <summary>
        /// Rebuilds the grid only when the helper exists, no unsaved edits are tracked, and no
        /// conditional formatting manager dialog owned by the dashboard shell is open. If any of
        /// these fails, the cached property list is returned without changes.
        /// </summary>
        protected override IList<BusinessPropertyMetadata> GetDataSource()
        {
            if (_helper != null)
            {
                if (_changeTracker == null || !_changeTracker.HasChanges)
                {
                    // Rebuilding while the conditional formatting manager is open from the
                    // dashboard would replace the columns that the dialog is editing.
                    if (!Application.Current.Windows.OfType<DXDialogWindow>().Any(x=> x.Owner?.GetType() == typeof(DashboardShell) && x.DataContext is ConditionalFormattingManager.ManagerViewModel))
                    {
                        if (DataSourceView != null)
                        {
                            // The current layout is cached before the columns are replaced, so
                            // RestoreCustomizationControlsByEntity can apply it to the new
                            // columns.
                            _view.CacheCustomizationControlsByEntity();
                        }

                        CloseImageWindow();

                        // A first check that uses only the model. Grouped and preview grids are
                        // never editable, and the change detector is switched off for them.
                        _isEditable = Settings.QueryModel.GadgetModel.IsEditable && !IsGrouped && !IsPreview;
                        if (!_isEditable)
                        {
                            _changeDetector.Disable();
                        }

                        _selectedProperties = base.GetDataSource();

                        if (_isEditable)
                        {
                            // Editing also needs a primary key on the loaded table. If
                            // TryAddPrimaryKey fails, the grid stays read-only even when the model
                            // allows editing.
                            _isEditable = DataSourceView != null &&
                                DataColumnPropertyInfo.TryAddPrimaryKey(DataSourceView);
                        }

                        GenerateColumns(DataSourceView);
                        _view.RestoreCustomizationControlsByEntity();

                        // The total summary row stays on if any summary that was restored from the
                        // layout is visible.
                        ShowTotalSummary = TotalSummary.Any(g => g.Visible);
                        // A change tracker exists only for editable grids, so ChangeTracker is
                        // null when the grid is read-only.
                        ChangeTracker = _isEditable
                            ? new QueryChangeTracker(ResultsManager)
                            : null;

                        OnPropertyChanged(() => IsEditable);
                    }
                }
            }

            // The production request goes out on every call that has settings and data, including
            // calls that skipped the rebuild.
            if (Settings != null && DataSourceView != null)
            {
                this.GetProductionValues();
            }

            return _selectedProperties;
        }


        /// <summary>
        /// Runs without being awaited, so GetDataSource returns before production figures arrive.
        /// The figures are written later by HandleGroupProductionResponse through the endpoint
        /// callback.
        /// </summary>
        private async void GetProductionValues()
        {
            try
            {
                await _productionIntegrationService.SendProductionGroupInfoRequest(_endpoint, DataSourceView, Settings);
            }
            catch (Exception)
            {
                // When the request fails, the grid keeps the production figures it already shows.
            }

        }

        /// <summary>
		/// Generate grid columns
		/// </summary>
		private void GenerateColumns(DataTable dataTable)
        {
            // Builds three lists in step: the columns, a footer total for each numeric column, and
            // a group summary for each numeric column. The view receives all three at once.
            var columns = new List<GridColumn>();
            var totalList = new List<GridSummaryItem>();
            var groupList = new List<GridSummaryItem>();

            // Cleared even when dataTable is null, so a grid with no data has no hidden columns
            // left over from before.
            _nonDisplayedColumns.Clear();

            if (dataTable != null)
            {
                var allowConditionalFormattingMenu = _queryBuilderService.HasPermission(Settings.QueryModel);
                var packet = MetadataParser.GetPacketFromXML(Settings.QueryModel.Content);
                var queryProperties = packet.QueryProperties;

                //with the index of DataSourceView.Columns will cause issues if selecting different gadgets in the gadget toolbar
                foreach (DataColumn column in dataTable.Columns)
                {
                    var businessProperty = column.GetPropertyMetadata();

                    // Columns are matched to query properties by their business property metadata,
                    // not by position.
                    var queryProperty = queryProperties.FirstOrDefault(x => x.BusinessProperty == businessProperty);
                    // Hidden properties are skipped, and so are columns the query does not list.
                    if (businessProperty.Hide || queryProperty == null) continue;

                    // Dates in non-time columns are cut to midnight. For example, 10:15 and 16:40
                    // on the same day both become that day at 00:00 and fall into one group.
                    if (column.DataType == typeof(DateTime) && !businessProperty.IsTime)
                    {
                        // Handle multiple database records that have different dates but same actual date (date w/o time), when grouping by date;
                        foreach (DataRow row in dataTable.Rows)
                        {
                            DateTime? date = row.Field<DateTime?>(column);
                            if (date.HasValue)
                            {
                                row[column] = date.Value.Date;
                            }
                        }
                    }

                    // A column can be edited only if the grid is editable and its query property
                    // is marked editable.
                    var col = _helper.CreateColumn(businessProperty, column, _isEditable && queryProperties.First(x => x.BusinessProperty == businessProperty).IsEditable);
                    columns.Add(col);
                    // Columns that are not selected are still created so they keep their data and
                    // layout, but they are tracked here and hidden at the end.
                    if (!queryProperty.IsSelected)
                    {
                        _nonDisplayedColumns.Add(col);
                    }

                    if (businessProperty.IsNumeric)
                    {
                        // Numeric columns get a summed footer total and a summed group summary.
                        // Both start hidden, and the user turns them on with the total commands.
                        var totalSummary = new GridSummaryItem
                        {
                            SummaryType = DevExpress.Data.SummaryItemType.Sum,
                            FieldName = col.FieldName,
                            DisplayFormat = Resource.Gadget_TotalSummary,
                            Visible = false
                        };
                        totalList.Add(totalSummary);

                        var groupSummary = new GridSummaryItem
                        {
                            SummaryType = DevExpress.Data.SummaryItemType.Sum,
                            FieldName = col.FieldName,
                            DisplayFormat = col.HeaderCaption + ": ",
                            Visible = false
                        };
                        groupList.Add(groupSummary);
                    }
                }


                // Selected calculated values are added in ascending query order, so each earlier
                // insert shifts the later positions.
                foreach (var calculatedValue in Settings.QueryModel.CalculatedValues.Where(cv => cv.IsSelected).OrderBy(cv => cv.ItemOrderInQuery))
                {
                    GridColumn col = QueryPropertiesTemplateHelper.CreateColumn(calculatedValue);
                    // Each calculated value is inserted at its query position. For example, with 5
                    // columns, a position of 2 goes in as the third column. A position of -1, or
                    // of 5 or more, is added at the end.
                    if (calculatedValue.ItemOrderInQuery == -1 || calculatedValue.ItemOrderInQuery >= columns.Count)
                    {
                        columns.Add(col);
                    }
                    else
                    {
                        columns.Insert(calculatedValue.ItemOrderInQuery, col);
                    }

                    if (calculatedValue.IsNumericType)
                    {
                        // Decimal calculated values are averaged and use the average format, while
                        // other numeric types are summed.
                        var totalSummary = new GridSummaryItem
                        {
                            SummaryType = calculatedValue.DataType == DataType.Decimal ? DevExpress.Data.SummaryItemType.Average : DevExpress.Data.SummaryItemType.Sum,
                            FieldName = col.FieldName,
                            DisplayFormat = calculatedValue.DataType == DataType.Decimal ? Resource.Gadget_AverageSummary : Resource.Gadget_TotalSummary,
                            Visible = false
                        };
                        totalList.Add(totalSummary);

                        var groupSummary = new GridSummaryItem
                        {
                            SummaryType = calculatedValue.DataType == DataType.Decimal ? DevExpress.Data.SummaryItemType.Average : DevExpress.Data.SummaryItemType.Sum,
                            FieldName = col.FieldName,
                            DisplayFormat = col.HeaderCaption + ": ",
                            Visible = false
                        };
                        groupList.Add(groupSummary);
                    }
                }

                // Every column is made visible and given the same filter and editor options. The
                // next call then hides the ones that were not selected.
                foreach (var col in columns)
                {
                    col.Visible = true;
                    col.AllowConditionalFormattingMenu = allowConditionalFormattingMenu;
                    col.AllowUnboundExpressionEditor = true;
                    col.AutoFilterCondition = AutoFilterCondition.Contains;
                }

                SetNonDisplayedColumnVisibility(false);
            }

            // The view gets the columns and both summary lists even when dataTable is null, which
            // leaves empty lists and clears the grid.
            _view.ResetGridColumns(columns, groupList, totalList);

            GroupSummary = groupList;
            TotalSummary = totalList;
        }

        protected void PreviewMouseLeftButtonDown(UIElement uiElement)
        {
            // Passes the click on an editable column to the view, which does the handling.
            _view.EditableColumn_PreviewMouseLeftButtonDown(uiElement);
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// The layout is persisted first, while the view still has its columns, and then the
        /// endpoint is stopped and the base closes.
        /// </summary>
        protected override void Close()
        {
            _view.PersistCustomizationControlsByEntity();
            if (_endpoint.IsRunning)
            {
                _endpoint.StopAsync();
            }
            base.Close();
        }

        #endregion Override Methods

        #region "ProductionIntegration"

        /// <summary>
        /// The endpoint may call this off the UI thread. Invoke runs the changes to the bound table
        /// on the dispatcher and waits for them to finish.
        /// </summary>
        private Task HandleGroupProductionResponse(GroupProductionInfoResponse groupProductionInfoResponse)
        {
            Application.Current.Dispatcher.Invoke(() =>
                {
                    // Writing production fields into the rows may set HasChanges. The flag is
                    // saved here and put back afterward, so the figures do not turn on save and
                    // cancel.
                    bool tempHasChangesFlag = HasChanges;
                    // Only structure and production group queries are filled. For any other
                    // business object the reply is ignored.
                    if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectStructure)
                    {
                        this.FillStructureColumns(groupProductionInfoResponse);
                    }
                    else if (Settings.QueryModel.BusinessObjectMetadataId == Metadata.BusinessObjectProductionGroup)
                    {
                        this.FillProductionGroupColumns(groupProductionInfoResponse);
                    }

                    HasChanges = tempHasChangesFlag;
                });
            // One reply is handled per request, so the endpoint is stopped here. The next
            // GetDataSource sends a new request.
            if (_endpoint.IsRunning)
            {
                _endpoint.StopAsync();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Matches each row to its group's production info by its GroupsID value. Rows with no
        /// matching info keep their current values.
        /// </summary>
        private void FillProductionGroupColumns(GroupProductionInfoResponse gpir)
        {
            foreach (DataRow dataRow in DataSourceView.Rows)
            {
                if (gpir.GroupProductionInfos.Any(gpi => gpi.GroupId == (long)dataRow["GroupsID"]))
                {
                    var groupProductionInfo = gpir.GroupProductionInfos.First(gpi => gpi.GroupId == (long)dataRow["GroupsID"]);
                    // Volume columns are written only when the total volume is not zero. This also
                    // keeps the built progress from dividing by zero.
                    if (groupProductionInfo.TotalNominalVolume != 0)
                    {
                        if (DataSourceView.Columns.Contains("Production Nominal Volume Assembled"))
                        {
                            dataRow.SetField("Production Nominal Volume Assembled", groupProductionInfo.NominalVolumeAssembled);
                        }
                        if (DataSourceView.Columns.Contains("Production Total Nominal Volume"))
                        {
                            dataRow.SetField("Production Total Nominal Volume", groupProductionInfo.TotalNominalVolume);
                        }
                        if (DataSourceView.Columns.Contains("Production Built Progress"))
                        {
                            // The percentage is cut to a whole number. For example, 30 assembled
                            // of 120 total gives "25%".
                            dataRow.SetField("Production Built Progress", string.Format("{0}%", (int)(groupProductionInfo.NominalVolumeAssembled / groupProductionInfo.TotalNominalVolume * 100)));
                        }
                    }
                    if (groupProductionInfo.TotalPieces != 0)
                    {
                        if(DataSourceView.Columns.Contains("Production Pieces Cut"))
                        {
                            dataRow.SetField("Production Pieces Cut", groupProductionInfo.PiecesCut);
                        }
                        if(DataSourceView.Columns.Contains("Production Total Pieces"))
                        {
                            dataRow.SetField("Production Total Pieces", groupProductionInfo.TotalPieces);
                        }
                        if(DataSourceView.Columns.Contains("Production Cut Progress"))
                        {
                            // The piece counts are changed to float so the division keeps its
                            // fraction. For example, 2 of 3 gives 66.67, and the int cast turns
                            // that into "66%".
                            dataRow.SetField("Production Cut Progress", string.Format("{0}%", (int)((float)groupProductionInfo.PiecesCut / (float)groupProductionInfo.TotalPieces * 100)));
                        }
                    }
                }
            }
        }
            
        /// <summary>
        /// Adds up the figures of all groups that belong to each structure row before writing them.
        /// For example, groups with 10 of 40 and 20 of 20 pieces cut give 30 of 60, shown as "50%".
        /// </summary>
        private void FillStructureColumns(GroupProductionInfoResponse gpir)
        {
            foreach (DataRow dataRow in DataSourceView.Rows)
            {
                // This makes one lookup per row, using the structure's ID column.
                var groups = _groupManagerBC.GetGroupIdsFromStructureId((long)dataRow["ID"]);
                var productionPiecesCut = 0.0f;
                var productionTotalPieces = 0.0f;
                var productionNominalVolumeAssembled = 0.0f;
                var productionTotalNominalVolume = 0.0f;

                foreach (var groupId in groups.Values)
                {
                    // Groups that have no entry in the reply add nothing to the totals.
                    if (gpir.GroupProductionInfos.Any(gpi => gpi.GroupId == groupId))
                    {
                        var groupProductionInfo = gpir.GroupProductionInfos.First(gpi => gpi.GroupId == groupId);
                        productionPiecesCut = productionPiecesCut + groupProductionInfo.PiecesCut;
                        productionTotalPieces = productionTotalPieces + groupProductionInfo.TotalPieces;
                        productionNominalVolumeAssembled = productionNominalVolumeAssembled + groupProductionInfo.NominalVolumeAssembled;
                        productionTotalNominalVolume = productionTotalNominalVolume + groupProductionInfo.TotalNominalVolume;
                    }
                }
                // If the totals stay at zero, because no group matched or all totals were zero,
                // that row's production columns are left as they were.
                if (productionTotalNominalVolume != 0)
                {
                    if (DataSourceView.Columns.Contains("Production Nominal Volume Assembled"))
                    {
                        dataRow.SetField("Production Nominal Volume Assembled", productionNominalVolumeAssembled);
                    }
                    if (DataSourceView.Columns.Contains("Production Total Nominal Volume"))
                    {
                        dataRow.SetField("Production Total Nominal Volume", productionTotalNominalVolume);
                    }
                    if (DataSourceView.Columns.Contains("Production Built Progress"))
                    {
                        dataRow.SetField("Production Built Progress", string.Format("{0}%", (int)(productionNominalVolumeAssembled / productionTotalNominalVolume * 100)));
                    }
                }
                if (productionTotalPieces != 0)
                {
                    if (DataSourceView.Columns.Contains("Production Pieces Cut"))
                    {
                        dataRow.SetField("Production Pieces Cut", productionPiecesCut);
                    }
                    if (DataSourceView.Columns.Contains("Production Total Pieces"))
                    {
                        dataRow.SetField("Production Total Pieces", productionTotalPieces);
                    }
                    if (DataSourceView.Columns.Contains("Production Cut Progress"))
                    {
                        dataRow.SetField("Production Cut Progress", string.Format("{0}%", (int)(productionPiecesCut / productionTotalPieces * 100)));
                    }
                }

            }
        }

        /// <summary>
        /// Cancellation notices are accepted and then ignored, and the grid is left as it is.
        /// </summary>
        private Task HandleGroupCancellationNotification(GroupCancellationResponse groupCancellationResponse)
        {
            return Task.CompletedTask;
        }

        #endregion "ProductionIntegration"
    }
}
