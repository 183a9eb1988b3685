/*
 * Runs a grid gadget on a dashboard. The constructor builds its own GridGadget view, binds
 * commands to view-model actions and reads the current user's attachment and note privileges once.
 * GetDataSource reloads query results only when there are no uncommitted edits and no conditional
 * formatting manager dialog owned by the dashboard shell is open; it then rebuilds columns and
 * summaries through GenerateColumns and restores the view's cached customizations. Edits go
 * through a QueryChangeTracker that exists only while the gadget is editable: AcceptChanges
 * commits it and CancelChanges rejects it, each followed by a refresh or a property notification.
 * Per-gadget display flags are stored as comma-separated gadget ids inside dashboard controller
 * strings.
 */
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Shared;
using LormeNix.Dashboard.UI;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Gadgets.Common;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.Projects.UI;
using Prism;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Unity;

namespace LormeNix.Fusion.Gadgets.Grid;

public partial class GridGadgetViewModel : BaseGridGadget, IPlugin, IHistoryRecordsContainerProvider, IEditableGadget, IGadget, IDisposable, IActiveAware, IChangeable
{
    /// <summary>
    /// Created and owned by this view model; customization caching, column resets, editing and
    /// cleanup all go through it.
    /// </summary>
    private readonly IGridGadget _view;

    public GridGadgetViewModel()
    {
        _view = new GridGadget();
        // The change detector is hooked to the new view here, and GetDataSource disables it
        // whenever the gadget is not editable.
        _changeDetector.Initialize(_view as UIElement, false);
        _view.ViewModel = this;
        _showTotalSummary = true;
        // Both navigation commands share CanNavigate, so they are enabled and disabled together
        // for a given row.
        _navigateCommand = new DelegateCommand<DataRow>((Action<DataRow>)Navigate, (Func<DataRow, bool>)CanNavigate);
        _navigateToSimpleShellCommand = new DelegateCommand<DataRow>((Action<DataRow>)NavigateToSimpleShell, (Func<DataRow, bool>)CanNavigate);
        _mapCommand = new DelegateCommand((Action)SendToMap, (Func<bool>)CanSendToMap);
        _recostCommand = new DelegateCommand((Action)RecostSelectedItems);
        _udfRefreshCommand = new DelegateCommand((Action)UdfRefresh);
        _trackingPointRefreshCommand = new DelegateCommand((Action)TrackingPointRefresh);
        _calendarUnitsRefreshCommand = new DelegateCommand((Action)CalendarUnitsRefresh);
        _deleteCommand = new DelegateCommand((Action)DeleteSelectedItems);
        _displayPreviewImageCommand = new DelegateCommand<long?>((Action<long?>)DisplayPreviewImage);
        _previewMouseLeftButtonDownCommand = new DelegateCommand<UIElement>((Action<UIElement>)PreviewMouseLeftButtonDown);
        _selectionChangedCommand = new DelegateCommand((Action)UpdatePreviewImage);
        // Save and cancel are enabled only while HasChanges is true; after a commit that leaves
        // errors, RaiseCanExecuteChanged re-evaluates them.
        _saveCommand = new DelegateCommand((Action)AcceptChanges, (Func<bool>)(() => HasChanges));
        _cancelCommand = new DelegateCommand((Action)CancelChanges, (Func<bool>)(() => HasChanges));
        _showAllTotalsCommand = new DelegateCommand((Action)ShowAllTotals);
        _showColumnTotalCommand = new DelegateCommand<string>((Action<string>)ShowColumnTotal);
        _openAttachmentFolderCommand = new DelegateCommand<CommonBusinessObjectType?>((Action<CommonBusinessObjectType?>)OpenAttachmentFolder, (Func<CommonBusinessObjectType?, bool>)CanOpenAttachmentFolder);
        _openModelCommand = new DelegateCommand((Action)OpenModel, (Func<bool>)CanOpenModel);
        _editNotesCommand = new DelegateCommand<Guid?>((Action<Guid?>)EditNotes, (Func<Guid?, bool>)CanEditNotes);
        _editDiscussionThreadCommand = new DelegateCommand((Action)EditDiscussionThread, (Func<bool>)CanEditDiscussionThread);
        _sendEmailCommand = new DelegateCommand<string>((Action<string>)SendEmail);
        _selectedRows = new List<DataRowView>();
        _auditManager = ApplicationModel.UnityContainer.Resolve<AuditManager>();
        _auditDeleteOperationWrapper = new OrderTransactionWrapper();
        // Privileges are read once at construction, so a change during the gadget's lifetime is
        // not seen. Attachment permissions need the Create flag, while the note edit permissions
        // below need Update.
        _hasProjectAttachmentPermissions = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectAttachments, null).HasFlag(Privilege.Create);
        _hasOrderTransactionAttachmentPermissions = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.OrderTransactionAttachments, null).HasFlag(Privilege.Create);
        _hasStructureAttachmentPermissions = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.StructureAttachments, null).HasFlag(Privilege.Create);
        _hasOpenAttachmentPermissions = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.OpenAttachmentsFolder, null).HasFlag(Privilege.Create);
        _hasOrderTransactionDeliveryNoteEditPermission = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.OrderTransactionDeliveryNote, null).HasFlag(Privilege.Update);
        _hasOrderTransactionSummaryNoteEditPermission = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.OrderTransactionSummaryNote, null).HasFlag(Privilege.Update);
        _hasStructureDeliveryNoteEditPermission = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.StructureDeliveryNote, null).HasFlag(Privilege.Update);
        _hasStructureSummaryNoteEditPermission = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.StructureSummaryNote, null).HasFlag(Privilege.Update);
    }

    public override FrameworkElement View => _view as FrameworkElement;

    public string Description => GadgetType.Grid.ToString();

    public override GadgetType GadgetType => GadgetType.Grid;

    public override bool IsActive
    {
        get
        {
            return base.IsActive;
        }
        set
        {
            // Copies the gadget's active state onto the save and cancel commands, which use
            // Prism's IActiveAware so composite commands can follow it.
            base.IsActive = value;
            ((DelegateCommandBase)_saveCommand).IsActive = value;
            ((DelegateCommandBase)_cancelCommand).IsActive = value;
        }
    }

    public new UserSelectedGadget Settings
    {
        get
        {
            return base.Settings;
        }
        set
        {
            base.Settings = value;
            // base.Settings is assigned first so SetDeleteOperationWrapper runs against the new
            // settings.
            SetDeleteOperationWrapper();
        }
    }

    public IHistoryRecordsContainer Container => _auditManager;

    /// <summary>
    /// Stored per gadget as the Settings Id inside the controller's comma-separated
    /// AlternateRowBackgrounds string. For example, "12,40" means gadgets 12 and 40 use alternating
    /// backgrounds. Without a controller or with an empty string the value reads as false.
    /// </summary>
    public bool AlternateRowBackgrounds
    {
        get
        {
            if (_controller == null || string.IsNullOrEmpty(_controller.AlternateRowBackgrounds))
            {
                return false;
            }
            string value = ((BaseEntity)Settings).Id.ToString();
            return _controller.AlternateRowBackgrounds.Contains(value);
        }
        set
        {
            if (_controller != null)
            {
                string value2 = ((BaseEntity)Settings).Id.ToString();
                // The string changes only when the requested state differs from the current one.
                // Without a controller the setter does nothing, not even a change notification.
                bool flag = _controller.AlternateRowBackgrounds != null && _controller.AlternateRowBackgrounds.Contains(value2);
                if (value && !flag)
                {
                    if (string.IsNullOrEmpty(_controller.AlternateRowBackgrounds))
                    {
                        // The first id is written without a leading comma, so the value goes from
                        // empty to "12", then to "12,40".
                        _controller.AlternateRowBackgrounds = value2;
                    }
                    else
                    {
                        IDashboardController controller = _controller;
                        controller.AlternateRowBackgrounds = controller.AlternateRowBackgrounds + "," + value2;
                    }
                }
                else if (!value && flag)
                {
                    // Splits on commas, removes the first matching id and joins the rest again.
                    // For example, "12,40" with 12 removed becomes "40".
                    List<string> list = Enumerable.ToList(_controller.AlternateRowBackgrounds.Split(','));
                    list.Remove(value2);
                    _controller.AlternateRowBackgrounds = string.Join(",", list);
                }
                OnPropertyChanged(() => AlternateRowBackgrounds);
            }
        }
    }

    /// <summary>
    /// Uses the same comma-separated gadget id scheme as AlternateRowBackgrounds, kept in the
    /// controller's ShowGroupedColumns string.
    /// </summary>
    public bool ShowGroupedColumns
    {
        get
        {
            if (_controller == null || string.IsNullOrEmpty(_controller.ShowGroupedColumns))
            {
                return false;
            }
            string value = ((BaseEntity)Settings).Id.ToString();
            return _controller.ShowGroupedColumns.Contains(value);
        }
        set
        {
            if (_controller != null)
            {
                string value2 = ((BaseEntity)Settings).Id.ToString();
                bool flag = _controller.ShowGroupedColumns != null && _controller.ShowGroupedColumns.Contains(value2);
                if (value && !flag)
                {
                    if (string.IsNullOrEmpty(_controller.ShowGroupedColumns))
                    {
                        _controller.ShowGroupedColumns = value2;
                    }
                    else
                    {
                        IDashboardController controller = _controller;
                        controller.ShowGroupedColumns = controller.ShowGroupedColumns + "," + value2;
                    }
                }
                else if (!value && flag)
                {
                    List<string> list = Enumerable.ToList(_controller.ShowGroupedColumns.Split(','));
                    list.Remove(value2);
                    _controller.ShowGroupedColumns = string.Join(",", list);
                }
                OnPropertyChanged(() => ShowGroupedColumns);
            }
        }
    }

    public override void Save()
    {
        // Columns the query does not select are shown while base.Save runs and the view persists
        // its customizations, then hidden again.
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
    /// Walks up the visual tree from the element focused in the view's focus scope until it reaches
    /// a DevExpress BaseEdit. Returns true only if that editor has a validation error, and shows
    /// the error text when asked to. Returns false when nothing is focused or no ancestor is an
    /// editor.
    /// </summary>
    public bool FocusedEditFieldHasError(bool promptWarningMsg)
    {
        bool result = false;
        Type editorType = typeof(BaseEdit);
        Visual val = FocusManager.GetFocusedElement(FocusManager.GetFocusScope(_view as GridGadget)) as Visual;
        while (val != null && !editorType.IsInstanceOfType(val))
        {
            val = (Visual)VisualTreeHelper.GetParent(val);
        }
        if (val != null && ((BaseEdit)val).HasValidationError)
        {
            if (promptWarningMsg)
            {
                MessageBoxEx.ShowErrorMessage(((BaseEdit)val).ValidationError.ErrorContent.ToString(), null);
            }
            result = true;
        }
        return result;
    }

    public void AcceptChanges()
    {
        // The commit is skipped when the focused editor holds an invalid value, but the
        // refresh-or-requery step below still runs.
        if (!FocusedEditFieldHasError(promptWarningMsg: true))
        {
            // Shows a busy cursor during the commit; the finally block resets it even if Commit
            // throws.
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
        // With error-free data the gadget reloads. If rows still carry errors, only the command
        // states are re-evaluated, so the pending edits stay on screen.
        if (!base.DataSourceView.HasErrors)
        {
            Refresh();
        }
        else
        {
            RaiseCanExecuteChanged();
        }
    }

    public void CancelChanges()
    {
        // Error state is read before RejectChanges runs. If the data or the focused editor had
        // errors, the gadget refreshes fully; otherwise a DataSourceView notification redraws the
        // reverted values.
        bool flag = base.DataSourceView.HasErrors || FocusedEditFieldHasError(promptWarningMsg: false);
        ChangeTracker.RejectChanges();
        if (flag)
        {
            Refresh();
        }
        else
        {
            OnPropertyChanged(() => DataSourceView);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // On explicit disposal the view is cleaned up and the static audit service's manager
            // is cleared before base disposal runs.
            _view.Cleanup();
            StaticAuditService.Instance.AssignAuditManager(null);
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Returns the previous _selectedProperties without reloading when there is no helper, when the
    /// tracker holds uncommitted edits, or while a conditional formatting manager dialog owned by
    /// the dashboard shell is open.
    /// </summary>
    protected override IList<BusinessPropertyMetadata> GetDataSource()
    {
        if (_helper != null)
        {
            if (_changeTracker == null || !_changeTracker.HasChanges)
            {
                if (!Enumerable.Any(Enumerable.OfType<DXDialogWindow>((IEnumerable)Application.Current.Windows), (DXDialogWindow x) => x.Owner?.GetType() == typeof(DashboardShell) && x.DataContext is DevExpress.Xpf.Core.ConditionalFormattingManager.ManagerViewModel))
                {
                    if (base.DataSourceView != null)
                    {
                        // Customizations are cached only when an earlier result exists, and they
                        // are restored after the new columns are generated.
                        _view.CacheCustomizationControlsByEntity();
                    }
                    CloseImageWindow();
                    // The grid is editable only if the gadget model allows it, the grid is not
                    // grouped and this is not a preview. A primary key check below narrows this
                    // further.
                    _isEditable = Settings.QueryModel.GadgetModel.IsEditable && !IsGrouped && !base.IsPreview;
                    if (!_isEditable)
                    {
                        _changeDetector.Disable();
                    }
                    _isRowCountShown = Settings.QueryModel.GadgetModel.IsRowCountShown;
                    // DataSourceView is read after this call for the key check and for column
                    // generation.
                    _selectedProperties = base.GetDataSource();
                    if (_isEditable)
                    {
                        // Editing also needs a primary key added to the table; if TryAddPrimaryKey
                        // fails, the grid stays read-only.
                        _isEditable = base.DataSourceView != null && DataColumnPropertyInfo.TryAddPrimaryKey(base.DataSourceView);
                    }
                    GenerateColumns(base.DataSourceView);
                    _view.RestoreCustomizationControlsByEntity();
                    // Count summaries follow the gadget's row-count setting. The total summary bar
                    // is shown only if at least one total item is visible.
                    GridSummaryItem obj = GroupSummary?.FirstOrDefault((GridSummaryItem gs) => gs.SummaryType == SummaryItemType.Count);
                    if (obj != null)
                    {
                        obj.Visible = IsRowCountShown;
                    }
                    GridSummaryItem obj2 = TotalSummary?.FirstOrDefault((GridSummaryItem ts) => ts.SummaryType == SummaryItemType.Count);
                    if (obj2 != null)
                    {
                        obj2.Visible = IsRowCountShown;
                    }
                    ShowTotalSummary = Enumerable.Any(TotalSummary, (GridSummaryItem g) => g.Visible);
                    // Each reload replaces any earlier tracker with a new one, and read-only grids
                    // get none.
                    ChangeTracker = (_isEditable ? new QueryChangeTracker(ResultsManager) : null);
                    OnPropertyChanged(() => IsEditable);
                }
            }
        }
        return _selectedProperties;
    }

    /// <summary>
    /// Builds grid columns from the table columns that are not hidden and match a query property,
    /// then inserts the selected calculated values by their position in the query. list holds the
    /// columns, list2 the total summaries and list3 the group summaries. With a null table the view
    /// is reset to no columns and no summaries.
    /// </summary>
    private void GenerateColumns(DataTable dataTable)
    {
        List<GridColumn> list = new List<GridColumn>();
        List<GridSummaryItem> list2 = new List<GridSummaryItem>();
        List<GridSummaryItem> list3 = new List<GridSummaryItem>();

        // Rebuilt on every call, so only columns from this load are hidden afterwards.
        _nonDisplayedColumns.Clear();

        if (dataTable != null)
        {
            // The conditional formatting menu is allowed only for users with permission on this
            // query.
            bool hasEditPermission = _queryBuilderService.HasPermission(Settings.QueryModel);
            IEnumerable<QueryProperty> queryProperties = MetadataParser.GetPacketFromXML(((Query)Settings.QueryModel).Content, false, null, null).QueryProperties;
            foreach (DataColumn column in dataTable.Columns)
            {
                BusinessPropertyMetadata propertyMetadata = DataTableUtilities.GetPropertyMetadata(column);
                // A column matches when the query property's business property or proxy property
                // is its metadata.
                QueryProperty queryProperty = queryProperties.FirstOrDefault((QueryProperty x) => x.BusinessProperty == propertyMetadata || x.ProxyProperty == propertyMetadata);
                if (!propertyMetadata.Hide && queryProperty != null)
                {

                    // Date-only columns are truncated in place to midnight, so 14:30 on a day
                    // becomes 00:00 of that day. This writes into the table's rows.
                    if (column.DataType == typeof(DateTime) && !propertyMetadata.IsTime)
                    {
                        foreach (DataRow row in dataTable.Rows)
                        {
                            DateTime? val = row.Field<DateTime?>(column);
                            if (val.HasValue)
                            {
                                row[column] = val.Value.Date;
                            }
                        }
                    }
                    // A column is editable only when both the gadget and that query property are
                    // editable.
                    GridColumn gridColumn = _helper.CreateColumn(propertyMetadata, column, _isEditable && queryProperty.IsEditable);
                    list.Add(gridColumn);
                    // Unselected query properties still get a column but are recorded so
                    // SetNonDisplayedColumnVisibility can hide them.
                    if (!queryProperty.IsSelected)
                    {
                        _nonDisplayedColumns.Add(gridColumn);
                    }
                    if (propertyMetadata.IsNumeric)
                    {
                        // Numeric columns get hidden Sum items in both the total and group lists;
                        // users can reveal them later.
                        list2.Add(new GridSummaryItem
                        {
                            SummaryType = SummaryItemType.Sum,
                            FieldName = gridColumn.FieldName,
                            DisplayFormat = Resource.Gadget_TotalSummary,
                            Visible = false
                        });
                        list3.Add(new GridSummaryItem
                        {
                            SummaryType = SummaryItemType.Sum,
                            FieldName = gridColumn.FieldName,
                            DisplayFormat = gridColumn.HeaderCaption + ": ",
                            Visible = false
                        });
                    }
                    else if (!Enumerable.Any(list3, (GridSummaryItem gs) => gs.SummaryType == SummaryItemType.Count) && _isRowCountShown)
                    {
                        // The Count check looks only at the group list, which gets its Count item
                        // together with the total list. As a result, at most one visible Count is
                        // added, on the first non-numeric column, when row counts are shown.
                        list2.Add(new GridSummaryItem
                        {
                            SummaryType = SummaryItemType.Count,
                            FieldName = gridColumn.FieldName,
                            DisplayFormat = "Count: ",
                            Visible = true
                        });
                        list3.Add(new GridSummaryItem
                        {
                            SummaryType = SummaryItemType.Count,
                            FieldName = gridColumn.FieldName,
                            DisplayFormat = "Count: ",
                            Visible = true
                        });
                    }
                }
            }

            foreach (CalculatedValue item in Enumerable.OrderBy(Enumerable.Where(((Query)Settings.QueryModel).CalculatedValues, (CalculatedValue cv) => cv.IsSelected), (CalculatedValue cv) => cv.ItemOrderInQuery))
            {
                GridColumn gridColumn2 = QueryPropertiesTemplateHelper.CreateColumn(item);
                // An order of -1 or past the current count appends the column. For example, with 5
                // columns an order of 2 inserts at index 2 and an order of 7 appends. Values come
                // in ascending order, so earlier inserts count toward later positions.
                if (item.ItemOrderInQuery == -1 || item.ItemOrderInQuery >= list.Count)
                {
                    list.Add(gridColumn2);
                }
                else
                {
                    list.Insert((int)item.ItemOrderInQuery, gridColumn2);
                }
                if (item.IsNumericType)
                {
                    // Boolean calculated values get an Average summary with the average format;
                    // other numeric types get a Sum.
                    list2.Add(new GridSummaryItem
                    {
                        SummaryType = ((item.DataType == DataType.Boolean) ? SummaryItemType.Average : SummaryItemType.Sum),
                        FieldName = gridColumn2.FieldName,
                        DisplayFormat = ((item.DataType == DataType.Boolean) ? Resource.Gadget_AverageSummary : Resource.Gadget_TotalSummary),
                        Visible = false
                    });
                    list3.Add(new GridSummaryItem
                    {
                        SummaryType = ((item.DataType == DataType.Boolean) ? SummaryItemType.Average : SummaryItemType.Sum),
                        FieldName = gridColumn2.FieldName,
                        DisplayFormat = gridColumn2.HeaderCaption + ": ",
                        Visible = false
                    });
                }
            }
            foreach (GridColumn item2 in list)
            {
                // Every column is made visible here, and the non-displayed ones are hidden again
                // right after the loop.
                item2.Visible = true;
                item2.AllowConditionalFormattingMenu = hasEditPermission;
                item2.AllowUnboundExpressionEditor = true;
            }
            SetNonDisplayedColumnVisibility(false);
        }
        // The view takes group summaries before total summaries, which is the reverse of the
        // property assignments below.
        _view.ResetGridColumns(list, list3, list2);
        GroupSummary = list3;
        TotalSummary = list2;
    }

    protected void PreviewMouseLeftButtonDown(UIElement uiElement)
    {
        _view.EditableColumn_PreviewMouseLeftButtonDown(uiElement);
    }

    protected override void Close()
    {
        // Customizations are persisted before base.Close runs.
        _view.PersistCustomizationControlsByEntity();
        base.Close();
    }
}
