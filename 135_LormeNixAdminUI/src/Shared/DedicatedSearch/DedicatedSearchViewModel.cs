/*
 * Drives the dedicated search dialog for one entity type. Initialize runs the query into
 * ObjectSource, and the dialog's selected rows arrive in SelectedItems. OK turns those rows into
 * Guids, loads the entities through SearchManagerBC and raises ResultDataSelected. Delete asks for
 * confirmation, deletes through DataManagementToolsService and removes the matching rows. The
 * constructor subscribes to UpdateDedicateSearchEvent, whose handler adds rows for newly created
 * entities and rewrites rows for edited ones. Initialize must therefore run before such events
 * arrive, and Cleanup drops the subscription and all event handlers.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.DataManagementTools;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Admin.UI.Events;
using LormeNix.Admin.UI.Services;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Admin.UI.Shared.DedicatedSearch
{
    public class DedicatedSearchViewModel<TEntity> : EmptyViewModel, ICleanupable where TEntity : BaseEntity
    {
        #region Members

        /// <summary>
        /// Used with DataTable.Select, where {0} becomes a Guid's string form, giving an expression
        /// such as "ID = '&lt;guid&gt;'".
        /// </summary>
        private const string FilterExpression = "ID = '{0}'";

        private string _title;
        private DataTable _objectsSource;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _deleteObjectsCommand;
        private List<TEntity> _selectedObjects;
        private  ObservableCollection<DataRowView> _selectedItems;
        private readonly IEventAggregator _eventAggregator;
        private readonly DataManagementToolsService _dataManagementToolsService;
        private ICreateNewAndEditCompanyCommandsContainer _createNewAndEditCommandContainer;
        private DedicatedSearchQuery _query;

        private SubscriptionToken _token;

        /// <summary>
        /// Raised by OnOkCommand with the retrieved entities. Cleanup removes every handler.
        /// </summary>
        public event SelectedEventHandler ResultDataSelected;

        #endregion

        #region Constructor

        public DedicatedSearchViewModel(IEventAggregator eventAggregator, DataManagementToolsService dataManagementToolsService)
        {
            _eventAggregator = eventAggregator;

            _dataManagementToolsService = dataManagementToolsService;

            // Prism delivers the event on the UI thread. The false argument keeps only a weak
            // reference to this subscriber, and the filter drops events whose Data is null. The
            // token is kept for Unsubscribe in Cleanup.
            _token = _eventAggregator.GetEvent<UpdateDedicateSearchEvent>()
                .Subscribe(SubscribeUpdateDedicateSearch, ThreadOption.UIThread,
                    false, args => args.Data != null);

            // CanDelete reads the current user's privilege each time the command evaluates
            // CanExecute.
            _deleteObjectsCommand = new DelegateCommand(OnDeleteObject, CanDelete); 
            _okCommand = new DelegateCommand(OnOkCommand);
            _cancelCommand = new DelegateCommand(OnCancelCommand);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null until OnOkCommand retrieves entities.
        /// </summary>
        public IEnumerable<TEntity> SelectedObjects
        {
            get { return _selectedObjects; }
        }

        public ICommand OkCommand
        {
            get
            {
                return _okCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        public ICommand DeleteObjectsCommand
        {
            get
            {
                return _deleteObjectsCommand;
            }
        }

        public ObservableCollection<DataRowView> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                // The comparison is by reference: notification fires only when a different
                // collection is assigned, never for items added to or removed from the current
                // one.
                if (_selectedItems != value)
                {
                    _selectedItems = value;
                    OnPropertyChanged("SelectedItems");
                }
            }
        }

        public DataTable ObjectSource
        {
            get { return _objectsSource; }
            set
            {
                // Reference comparison again. Code that changes rows in place raises
                // "ObjectSource" itself so bindings refresh.
                if (_objectsSource != value)
                {
                    _objectsSource = value;
                    OnPropertyChanged("ObjectSource");
                }
            }
        }

        public string DedicatedSearchWindowTitle
        {
            get { return _title; } 
            // Raises no change notification, so a view that binds before Initialize sets the title
            // does not see it.
            private set {  _title = value; }
        }

        public Visibility NewEditDeleteButtonVisibility
        {
            get
            {
                // The new, edit and delete buttons show only for these four search types.
                if (SearchType == DedicatedSearchType.ActiveCustomerTypeCompanies ||
                    SearchType == DedicatedSearchType.Jurisdiction ||
                    SearchType == DedicatedSearchType.InvolvedParty ||
                    SearchType == DedicatedSearchType.User)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        public Visibility SearchFilterVisibility
        {
            get
            {
                // The search filter shows only for customer companies and involved parties.
                if (SearchType == DedicatedSearchType.ActiveCustomerTypeCompanies || SearchType == DedicatedSearchType.InvolvedParty)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        public ICreateNewAndEditCompanyCommandsContainer CreateNewAndEditCommandContainer
        {
            get { return _createNewAndEditCommandContainer; }
            set { SetObject(ref _createNewAndEditCommandContainer, value, "CreateNewAndEditCommandContainer"); }
        }
        private DedicatedSearchType SearchType
        {
            // Throws NullReferenceException when read before Initialize, because _query is still
            // null.
            get { return _query.SearchType; }
        }

        #endregion

        #region Methods
        public void CloseView()
        {
            OnRequestClose();
        }

        /// <summary>
        /// _query is stored first because GetIdentity and SearchType read it. Each call runs the
        /// query again and resets the selection to an empty collection.
        /// </summary>
        public void Initialize(DedicatedSearchQuery query, ICreateNewAndEditCompanyCommandsContainer commandContainer = null)
        {
            if (query == null)
            {
                throw new ArgumentNullException("query");
            }

            _query = query;

            // Set identity for this window.
            FusionInjectionIdentity = GetIdentity();

            CreateNewAndEditCommandContainer = commandContainer;
            DedicatedSearchWindowTitle = query.Title;
            ObjectSource = query.Execute();
            SelectedItems = new ObservableCollection<DataRowView>(); 
        }

        public void Cleanup() 
        {
            _eventAggregator.GetEvent<UpdateDedicateSearchEvent>().Unsubscribe(_token);

            // Assigning null to the event field detaches every subscriber at once, including the
            // lookup view model's handler.
            ResultDataSelected = null;
        }

        private string GetIdentity()
        {
            return _query.SearchType.ToString();
        }

        /// <summary>
        /// Maps each selected row to the value in its last column, cast to Guid. A row with values
        /// ("Acme", "Berlin", g) maps to g. No data gives an empty map. A row that is not a Guid in
        /// that column makes the cast throw, and a row selected twice makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<DataRow, Guid> GetSelectedObjectAndIds(IList selectedItems)
        {
            var selectedObjectsInfoList = new Dictionary<DataRow, Guid>();

            //No data found
            if (ObjectSource == null || ObjectSource.Rows == null || ObjectSource.Rows.Count < 1)
            {
                return selectedObjectsInfoList;
            }

            foreach (DataRowView view in selectedItems)
            {
                //Last one is ID is GUID type.
                selectedObjectsInfoList.Add(view.Row, (Guid)view[view.Row.ItemArray.Length - 1]);
            }

            return selectedObjectsInfoList;
        }

        private void SubscribeUpdateDedicateSearch(UpdateDedicateSearchEventArgs args)
        {
            if (args != null)
            {
                object data = args.Data;
                if (data != null)
                {
                    //Create
                    if (args.DedicatedSearchEnum == Mode.AddNew)
                    {
                        // A created entity is appended as a new row only when its type is exactly
                        // TEntity.
                        if (typeof(TEntity) == data.GetType())
                        {
                            // NewRow gives a row with the table's schema. The values are filled in
                            // before the row is added to the table.
                            DataRow row = ObjectSource.NewRow();

                            CopyValueFromObjectToDataRow(data, row);

                            ObjectSource.Rows.Add(row);
                            // The table reference has not changed, so the notification is raised
                            // by hand to refresh bindings.
                            OnPropertyChanged("ObjectSource");
                        }

                    }
                        //Edit
                    else if (args.DedicatedSearchEnum == Mode.Edit)
                    {
                        DataRow dataRow = null;

                        //find data row to be update.
                        foreach (DataRow row in ObjectSource.Rows)
                        {
                            // Rows are matched by comparing the "ID" cell's string to the entity's
                            // string id from ManagerBCHelper. Without an "ID" column, nothing ever
                            // matches.
                            if (ObjectSource.Columns.Contains("ID"))
                            {
                                if (row["ID"].ToString().Equals(LormeNix.Infrastructure.ManagerBC.ManagerBCHelper.GetStringIdFromBaseEntity(data as BaseEntity)))
                                {
                                    dataRow = row;
                                    break;
                                }
                            }
                        }

                        // An edited entity with no matching row leaves the table untouched.
                        if (dataRow != null)
                        {
                            CopyValueFromObjectToDataRow(data, dataRow);

                            // AcceptChanges commits every pending change in the table, including
                            // rows added earlier for new entities, and marks each remaining row
                            // Unchanged.
                            ObjectSource.AcceptChanges();
                            OnPropertyChanged("ObjectSource");
                        }
                    }
                }
            }
        }

        #endregion

        #region Event delegates

        private bool CanDelete()
        {
            Privilege privileges = SecurityLogicAPI.GetCurrentUserPrivilege(LormeNix.Administration.BusinessEntities.SecurityLogic.AdministrationPermission.DataManagementTools);
            // Deleting needs the Update flag on the DataManagementTools permission.
            return privileges.HasFlag(Privilege.Update);
        }

        private void OnCancelCommand()
        {
            OnRequestClose();
        }

        private void OnOkCommand()
        {

            // With no SelectedItems collection, OK does nothing.
            if (_selectedItems != null)
            {
                Dictionary<DataRow, Guid> selectedObjectsInfoList = GetSelectedObjectAndIds(_selectedItems);

                // An empty selection closes the view. A non-empty one raises ResultDataSelected
                // and does not close it here.
                if (selectedObjectsInfoList != null && selectedObjectsInfoList.Count > 0)
                {
                    List<object> ids = new List<object>();
                    foreach (Guid selectedRowKey in selectedObjectsInfoList.Values)
                    {
                        ids.Add(selectedRowKey);
                    }

                     // The ids are boxed Guids, the same form the lookup view model passes for a
                     // single row.
                     _selectedObjects = SearchManagerBC.RetrieveSelectedObjects<TEntity>(ids);

                    // When no entities come back, no event is raised and the dialog stays open.
                    if (_selectedObjects != null && _selectedObjects.Count > 0)
                    {
                        var eventArg = new SelectedResultEventArgs(_selectedObjects);

                        if (ResultDataSelected != null)
                            ResultDataSelected(this, eventArg);
                    }
                }
                else
                {
                    OnRequestClose();
                }
            }
        }

        private void OnDeleteObject()
        {
            if (_selectedItems != null)
            {
                Dictionary<DataRow, Guid> selectedObjectsInfoList = GetSelectedObjectAndIds(_selectedItems);

                DeleteObjects(selectedObjectsInfoList);
            }
        }

        #endregion

        #region Helper Methods
 
        private void CopyValueFromObjectToDataRow(object data, DataRow dataRow)
        {
            // The data must be exactly TEntity; instances of subclasses are not copied.
            if (typeof(TEntity) == data.GetType() && data is BaseEntity)
            {
                _dataManagementToolsService.CopyValueToDataRow(data as BaseEntity, dataRow);
            }
        }
        #endregion

        private void DeleteObjects(Dictionary<DataRow, Guid> deletedInfoList)
        {
            // Fixes T to the dialog's entity type.
            DeleteObjects<TEntity>(deletedInfoList);
        }

        private void DeleteObjects<T>(Dictionary<DataRow, Guid> deletedInfoList) where T : BaseEntity
        {

            if (deletedInfoList != null && deletedInfoList.Count > 0)
            {
                string header;

                // CompanyProfile gets a localized display name in the confirmation text. Other
                // types show their CLR type name.
                if(typeof(T) == typeof(CompanyProfile))
                {
                    header = LormeNix.Administration.Resources.Resource.Customer_DisplayName;
                }
                else
                {
                    header = typeof(T).Name;
                }

                MessageBoxEx.ResultValue result = MessageBoxEx.ShowQuestionMessage(string.Format(Resource.System_Delete_Confirmation_Msg, header));

                if (result == MessageBoxEx.ResultValue.Yes)
                {

                    var guids = new List<Guid>();

                    foreach (var kvp in deletedInfoList)
                    {
                        guids.Add(kvp.Value);
                    }                    
                    
                    // All gathered ids are deleted in one call.
                    ResultInfo resultInfo = _dataManagementToolsService.Delete<T>(guids);

                    // On error, nothing is removed from the table.
                    if (resultInfo.HasError)
                    {
                        MessageBoxEx.ShowErrorMessages(LormeNix.Administration.Resources.Resource.Delete_CompanyProfile_Error, resultInfo.Errors);
                    }
                    else
                    {
                        foreach (var deleteEntity in deletedInfoList)
                        {
                            // Select returns an array separate from the Rows collection, so
                            // removing rows in the loop does not disturb the iteration. The
                            // notification is raised once per deleted id.
                            var filteredRows = _objectsSource.Select(string.Format(FilterExpression, deleteEntity.Value.ToString()));

                            for (int i = 0; i < filteredRows.Length; i++)
                            {
                                _objectsSource.Rows.Remove(filteredRows[i]);
                            }

                            OnPropertyChanged("ObjectSource");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Carries the selected entities as a plain object, plus a CloseSearchScreen flag that starts
    /// true and can be changed by handlers.
    /// </summary>
    public class SelectedResultEventArgs : EventArgs
    {
        #region Fields

        private object _selectedObjects;
        private bool _closeSearchScreen;

        #endregion

        #region Constructors

        public SelectedResultEventArgs(object selectedObjects)
        {
            _selectedObjects = selectedObjects;
            _closeSearchScreen = true;
        }

        #endregion

        #region Properties

        public object SelectedObjects
        {
            get
            {
                return _selectedObjects;
            }
        }

        public bool CloseSearchScreen
        {
            get
            {
                return _closeSearchScreen;
            }
            set
            {
                _closeSearchScreen = value;
            }
        }

        #endregion

    }
}
