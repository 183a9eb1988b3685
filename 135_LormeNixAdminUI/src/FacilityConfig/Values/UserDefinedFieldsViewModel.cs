/*
 * Runs the screen for managing user-defined fields at one facility. It pairs each system-wide
 * field definition with the facility's own configuration of that field and filters the pairs by
 * level and activity. The user can create, edit, reorder, toggle, delete and save fields. It keeps
 * two lists: a full list built from the manager's items and the facility's configuration
 * collection, and a filtered, sorted collection bound to the view, which RecreateDisplayUDFList
 * rebuilds whenever the level, the display-all flag or the membership changes. Choosing an entry
 * runs EditUdf through a command whose can-execute check may ask to cancel pending edits. Edits go
 * to a cloned facility and cloned definitions; DoSave writes the field and then the facility, and
 * DiscardChanges copies cached entities back.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessLogic.UserDefinedFields;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.UI.Commands;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.UI.ViewModel.Formulas;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Infrastructure.UI.Services;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Admin.UI.Services;
using LormeNix.Foundation.UI.Validation;
using ValidationHelper = LormeNix.Foundation.UI.Validation.ValidationHelper;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Administration.Resources;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
	public class UserDefinedFieldsViewModel : DeletableBaseViewModel, ISyncOnDemand, IViewAware<IUserDefinedFieldsView>, IAdminLockable
	{
		private const char FormatZeroSign = '0';

		private const int MaxPrecisionForDecimal = 29;

		private const string DecimalViewFormat = "#,##0.{0};-#,##0.{0}";

		/// <summary>
		/// Category list exposed to the view; it is filled by code outside this class, and Refresh
		/// only reads it to pass the categories to the controller.
		/// </summary>
		private readonly ObservableCollection<ApplicationSelectionListCategory> _selectionListCategoryList = new ObservableCollection<ApplicationSelectionListCategory>();

		private readonly ICommonDialogService _commonDialogService;

		/// <summary>
		/// Items of the selected category, rebuilt by RefreshSelectionListItemList; the getter
		/// hands out a copy, never this instance.
		/// </summary>
		private IEnumerable<ApplicationSelectionListItem> _selectionListItems = new List<ApplicationSelectionListItem>();

		private readonly AdminLockingInfo _lockingInfo;

		private readonly IUserDefinedFieldsView _view;

		private readonly UserManagementService _userService;

		private readonly UserDefinedEmployeeLookUpViewModel _employeeLookUpViewModel;

		private readonly FormulaLookUpViewModel _formulaLookUpViewModel;

		private readonly DelegateCommand _newUserDefinedFieldCommand;

		private readonly DelegateCommand _selectedUdfChangedCommand;

		private readonly DelegateCommand _displayAllCommand;

		private readonly DelegateCommand _moveUpCommand;

		private readonly DelegateCommand _moveDownCommand;

		private readonly DelegateCommand _inUseCommand;

		private readonly DelegateCommand _addSkillsCommand;

		private readonly DelegateCommand<IEnumerable> _removeSkillsCommand;

		private readonly DelegateCommand<Formula> _selectedFormulaChangedCommand;

		private readonly DelegateCommand _viewUDFUsageCommand;

		private readonly IAdminController _controller;

		/// <summary>
		/// Working copy of the controller's current organization; every configuration change in
		/// this class is made on it and written back only by DoSave or DoDelete.
		/// </summary>
		private readonly Facility _facility;

		private readonly UserDefinedFieldManagerBC _udfManagerBC;

		/// <summary>
		/// Every display entry for every level, whether active or not; DisplayUDFList is the
		/// filtered, sorted projection of it.
		/// </summary>
		private List<DisplayUserDefinedField> _fullDisplayUDFList = new List<DisplayUserDefinedField>();

		/// <summary>
		/// Collection bound to the grid; it is replaced rather than mutated when filters change,
		/// but Move and Remove act on it in place.
		/// </summary>
		private EntityCollection<DisplayUserDefinedField> _displayUDFList;

		private DisplayUserDefinedField _selectedDisplayUDF;

		/// <summary>
		/// Entry whose details are being edited; it lags behind SelectedDisplayUDF until EditUdf
		/// catches up, and it is null while that switch is in progress.
		/// </summary>
		private DisplayUserDefinedField _editUserDefinedField;

		private UserDefinedFieldLevel _selectedLevel;

		private bool _displayAllInd;

		private DataType? _nullableDataType;

		/// <summary>
		/// Set when a property change arrived while validation errors existed, so the next clean
		/// change reformats all four decimal values, not just the one edited.
		/// </summary>
		private bool _decimalValidationErrorExistedBefore;

		private ListCollectionView _selectionListCategoryView;

		private ApplicationSelectionListCategory _selectedASLC;

		private Formula _selectedFormula;

		private bool _canMoveUp;

		private bool _canMoveDown;

		/// <summary>
		/// One-shot flag: while true, CanEditUdf lets the next selection change pass without
		/// prompting and then resets it.
		/// </summary>
		private bool _skipSaveDialog;

		private bool _selectionListContainsBlank;

		/// <summary>
		/// Ensures the sync reminder in PostSave appears at most once for the lifetime of this view
		/// model.
		/// </summary>
		private bool _isRequireSyncMsgDisplayed;

		/// <summary>
		/// DiscardChanges raises this before overwriting entities; the empty default delegate means
		/// it can be raised without a null check.
		/// </summary>
		public event EventHandler RequestClearFocus = delegate
		{
		};

		/// <summary>
		/// Built fresh on every read: twelve types, namely the configuration-block and organization
		/// interfaces plus the facility-level cost, workstation, tracking and contact entities.
		/// </summary>
		public Type[] EntityTypes
		{
			get
			{
				var list = new List<Type>();
				list.Add(typeof(IConfigurationBlock));
				list.Add(typeof(IOrganization));
				list.Add(typeof(WorkStation));
				list.Add(typeof(WorkStationCapacity));
				list.Add(typeof(LaborCostSchemeFacility));
				list.Add(typeof(MaterialCostCategoryFacility));
				list.Add(typeof(DeliveryCostToArea));
				list.Add(typeof(PricingSetting));
				list.Add(typeof(TrackingPointFacility));
				list.Add(typeof(EmailAddress));
				list.Add(typeof(PostalAddress));
				list.Add(typeof(PhoneNumber));
				return list.ToArray();
			}
		}

		public bool InclusiveIndication => false;

		public AdminLockingInfo LockingInfo => _lockingInfo;

		public IUserDefinedFieldsView View
		{
			get
			{
				if (_view == null)
				{
					return null;
				}
				return (IUserDefinedFieldsView)_view;
			}
		}

		public FormulaLookUpViewModel FormulaLookUpViewModel => _formulaLookUpViewModel;

		public IEnumerable<DataType> DataTypes => UserDefinedFieldBC.DataTypes;

		public Action<DependencyObject, object> UpdateDataItemAction => LormeNix.Foundation.UI.Validation.Validator.UpdateDataItemInBindingWhenTemplateChanges;

		public bool CanMoveUp
		{
			get
			{
				return _canMoveUp;
			}
			private set
			{
				Set(ref _canMoveUp, value, "CanMoveUp");
			}
		}

		public bool CanMoveDown
		{
			get
			{
				return _canMoveDown;
			}
			private set
			{
				Set(ref _canMoveDown, value, "CanMoveDown");
			}
		}

		public string TabHeader => LormeNix.Infrastructure.Resources.Resource.UserDefinedFields_Header;

		public ICommand NewUserDefinedFieldCommand => _newUserDefinedFieldCommand;

		public ICommand SelectedUdfChangedCommand => _selectedUdfChangedCommand;

		public ICommand DisplayAllCommand => _displayAllCommand;

		public ICommand InUseCommand => _inUseCommand;

		public ICommand SelectedFormulaChangedCommand => _selectedFormulaChangedCommand;

		public ICommand MoveUpCommand => _moveUpCommand;

		public ICommand MoveDownCommand => _moveDownCommand;

		public ICommand AddSkillsCommand => _addSkillsCommand;

		public DelegateCommandBase RemoveSkillsCommand => _removeSkillsCommand;

		public ICommand ViewUDFUsageCommand => _viewUDFUsageCommand;

		/// <summary>
		/// Each read returns a new list, so bindings never share the backing enumerable; null
		/// yields an empty list.
		/// </summary>
		public IEnumerable<ApplicationSelectionListItem> SelectionListItems
		{
			get
			{
				if (_selectionListItems == null)
				{
					return new List<ApplicationSelectionListItem>();
				}
				return _selectionListItems.ToList();
			}
			private set
			{
				Set(ref _selectionListItems, value, "SelectionListItems");
			}
		}

		public EntityCollection<DisplayUserDefinedField> DisplayUDFList
		{
			get
			{
				return _displayUDFList;
			}
			private set
			{
				if (_displayUDFList != value)
				{
					_displayUDFList = value;
					OnPropertyChanged("DisplayUDFList");
				}
			}
		}

		public DisplayUserDefinedField SelectedDisplayUDF
		{
			get
			{
				return _selectedDisplayUDF;
			}
			set
			{
				SetObject(ref _selectedDisplayUDF, value, "SelectedDisplayUDF");
			}
		}

		public DisplayUserDefinedField EditUserDefinedField
		{
			get
			{
				return _editUserDefinedField;
			}
			private set
			{
				// The two selection-list id properties read from EditUserDefinedField, so they
				// must be re-announced whenever it changes.
				if (SetObject(ref _editUserDefinedField, value, "EditUserDefinedField"))
				{
					OnPropertyChanged(() => SystemDefaultSelectionListId);
					OnPropertyChanged(() => FacilityDefaultSelectionListId);
				}
			}
		}

		/// <summary>
		/// Tests the selected entry rather than the edited one, so it is already correct during
		/// EditUdf before EditUserDefinedField is assigned.
		/// </summary>
		public bool IsSelectionList
		{
			get
			{
				if (_selectedDisplayUDF != null)
				{
					return _selectedDisplayUDF.UserDefinedField.DataType == DataType.SelectionList;
				}
				return false;
			}
		}

		public bool IsEmployee
		{
			get
			{
				if (_selectedDisplayUDF != null)
				{
					return _selectedDisplayUDF.UserDefinedField.DataType == DataType.Employee;
				}
				return false;
			}
		}

		public UserDefinedFieldLevel SelectedLevel
		{
			get
			{
				return _selectedLevel;
			}
			set
			{
				if (_selectedLevel != value)
				{
					// The level changes only when CancelChanges returns false; otherwise the old
					// value is kept.
					if (!CancelChanges())
					{
						_selectedLevel = value;
						RecreateDisplayUDFList();
						OnPropertyChanged(() => SelectedLevel);
						return;
					}
					// The rejected value has already been pushed by the binding, so the
					// notification is queued on the dispatcher to make the control re-read the old
					// level once the binding update has finished.
					Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
					{
						OnPropertyChanged(() => SelectedLevel);
					}));
				}
			}
		}

		public bool DisplayAllInd
		{
			get
			{
				return _displayAllInd;
			}
			set
			{
				Set(ref _displayAllInd, value, "DisplayAllInd");
			}
		}

		public DataType? NullableDataType
		{
			get
			{
				return _nullableDataType;
			}
			set
			{
				// Validation errors are cleared on every change of type, because the rules for the
				// old type no longer apply.
				if (Set(ref _nullableDataType, value, "NullableDataType"))
				{
					base.Validator?.RemoveAllErrors();
					try
					{
						// A null type still runs the finally block, so the IsSelectionList and
						// IsEmployee flags are refreshed.
						if (!value.HasValue)
						{
							return;
						}
						// During EditUdf EditUserDefinedField is null, so this falls back to the
						// newly selected entry.
						DisplayUserDefinedField displayUserDefinedField = EditUserDefinedField ?? SelectedDisplayUDF;
						if (displayUserDefinedField != null && !displayUserDefinedField.HasDataType(value.Value))
						{
							// Only an unsaved field has its stored type rewritten; an existing
							// field still gets the dependent state reset by OnDataTypeChanged.
							if (base.Mode == Mode.AddNew)
							{
								displayUserDefinedField.SetDataType(value.Value);
							}
							OnDataTypeChanged(value.Value);
						}
					}
					finally
					{
						OnPropertyChanged(() => IsSelectionList);
						OnPropertyChanged(() => IsEmployee);
					}
				}
			}
		}

		public ObservableCollection<ApplicationSelectionListCategory> SelectionListCategoryList => _selectionListCategoryList;

		public ListCollectionView SelectionListCategoryView
		{
			get
			{
				return _selectionListCategoryView;
			}
			set
			{
				if (_selectionListCategoryView != value)
				{
					_selectionListCategoryView = value;
					OnPropertyChanged("SelectionListCategoryView");
				}
			}
		}

		public bool SelectionListContainsBlank
		{
			get
			{
				return _selectionListContainsBlank;
			}
			set
			{
				Set(ref _selectionListContainsBlank, value, "SelectionListContainsBlank");
			}
		}

		public ApplicationSelectionListCategory SelectedASLC
		{
			get
			{
				return _selectedASLC;
			}
			set
			{
				if (Set(ref _selectedASLC, value, "SelectedASLC"))
				{
					RefreshSelectionListItemList();
				}
			}
		}

		public Formula SelectedFormula
		{
			get
			{
				return _selectedFormula;
			}
			set
			{
				if (_selectedFormula != value)
				{
					_selectedFormula = value;
					// The formula id becomes the system default only while a Formula-typed field
					// is being edited; in AddNew mode HasChanges was already set on creation.
					if (EditUserDefinedField != null)
					{
						UserDefinedField userDefinedField = EditUserDefinedField.UserDefinedField;
						if (userDefinedField.DataType.Equals(DataType.Formula))
						{
							if (base.Mode != Mode.AddNew)
							{
								base.HasChanges = true;
							}
							userDefinedField.SystemDefaultId = _selectedFormula?.Id;
						}
					}
					OnPropertyChanged("SelectedFormula");
				}
			}
		}

		public Guid? SystemDefaultSelectionListId
		{
			get
			{
				return EditUserDefinedField?.UserDefinedField.SystemDefaultId;
			}
			set
			{
				// Writes go through the entity's ValueId via TrySetSelectionList, which reports
				// whether anything changed, so the notification fires only on a real change.
				if (EditUserDefinedField != null && TrySetSelectionList(EditUserDefinedField.UserDefinedField, value))
				{
					OnPropertyChanged(() => SystemDefaultSelectionListId);
				}
			}
		}

		public Guid? FacilityDefaultSelectionListId
		{
			get
			{
				return EditUserDefinedField?.ConfigUDF.FacilityDefaultId;
			}
			set
			{
				if (EditUserDefinedField != null && TrySetSelectionList(EditUserDefinedField.ConfigUDF, value))
				{
					OnPropertyChanged(() => FacilityDefaultSelectionListId);
				}
			}
		}

		public UserDefinedEmployeeLookUpViewModel EmployeeLookUpViewModel => _employeeLookUpViewModel;

		public UserDefinedFieldsViewModel(IUserDefinedFieldsView view, UserManagementService userService, IAdminController controller, UserDefinedEmployeeLookUpViewModel employeeLookUpViewModel, FormulaLookUpViewModel formulaLookUpViewModel, SavableViewModelDependencies dependencies, ICommonDialogService commonDialogService)
			: base(dependencies)
		{
			_view = view;
			_userService = userService;
			_controller = controller;
			_employeeLookUpViewModel = employeeLookUpViewModel;
			_commonDialogService = commonDialogService;
			_newUserDefinedFieldCommand = new DelegateCommand(CreateNewUserDefinedField);
			_selectedUdfChangedCommand = new DelegateCommand(EditUdf, CanEditUdf);
			_displayAllCommand = new DelegateCommand(DisplayAll);
			_inUseCommand = new DelegateCommand(ToggleInUse);
			_moveUpCommand = new DelegateCommand(MoveUp);
			_moveDownCommand = new DelegateCommand(MoveDown);
			_addSkillsCommand = new DelegateCommand(AddSkills);
			_removeSkillsCommand = new DelegateCommand<IEnumerable>(RemoveSkills, CanRemoveSkills);
			_viewUDFUsageCommand = new DelegateCommand(ViewUDFUsage);
			// Works on the object returned by Clone() rather than the controller's organization; a
			// non-Facility result leaves the field null.
			_facility = _controller.CurrentOrganization.Clone() as Facility;
			_formulaLookUpViewModel = formulaLookUpViewModel;
			// The formula look-up is initialized before the formula-changed command is created.
			_formulaLookUpViewModel.Initialize();
			_selectedFormulaChangedCommand = new DelegateCommand<Formula>(SelectedFormulaChanged);
			// Picking an employee in the look-up counts as an edit of the current field.
			_employeeLookUpViewModel.EmployeeSelected += delegate
			{
				base.HasChanges = true;
			};
			_lockingInfo = new AdminLockingInfo(AdminLockingInfo.UserDefinedFieldsLockingId);
			// The field manager is taken from the shared mapper singleton keyed by the
			// UserDefinedField entity type.
			_udfManagerBC = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>();
			_isRequireSyncMsgDisplayed = false;
		}

		/// <summary>
		/// Wraps a sort supplied by the caller. Only if the sort actually raised CollectionChanged
		/// is FieldSort rewritten to match the new positions 0..n-1 and HasChanges set.
		/// </summary>
		public void SyncDisplayUdfSorting(Action sort)
		{
			bool hasChanges = false;
			NotifyCollectionChangedEventHandler handler = delegate
			{
				hasChanges = true;
			};
			// The handler is detached right after the sort, so later collection changes are not
			// counted.
			DisplayUDFList.CollectionChanged += handler;
			sort();
			DisplayUDFList.CollectionChanged -= handler;
			if (hasChanges)
			{
				for (int i = 0; i < DisplayUDFList.Count; i++)
				{
					DisplayUDFList[i].ConfigUDF.FieldSort = i;
				}
				// hasChanges is always true here, so this sets HasChanges to true.
				base.HasChanges = base.HasChanges || hasChanges;
			}
		}

		public override void DiscardChanges()
		{
			// The flag stops the selection changes caused by the reset from triggering a save
			// prompt in CanEditUdf; it is cleared again at the end.
			_skipSaveDialog = true;
			this.RequestClearFocus(this, EventArgs.Empty);
			EntityCache<ConfigureUserDefinedField> cache = EntityCacheFactory.Instance.GetCache<ConfigureUserDefinedField>();
			EntityCache<Facility> cache2 = EntityCacheFactory.Instance.GetCache<Facility>();
			for (int i = 0; i < _displayUDFList.Count; i++)
			{
				if (_displayUDFList[i].ConfigUDF != null)
				{
					// The cached facility holds the last saved state of each configuration,
					// matched by configuration Id.
					Facility value = cache2.GetValue(_facility.Id);
					if (value != null)
					{
						ConfigureUserDefinedField configureUserDefinedField = value.UserDefinedFieldCollection.FirstOrDefault((ConfigureUserDefinedField cudf) => cudf.Id.Equals(_displayUDFList[i].ConfigUDF.Id));
						if (configureUserDefinedField != null)
						{
							// A saved configuration gets its cached values copied back into the
							// working instance, so bindings keep the same object.
							ManagerBCHelper.DeepCopy(configureUserDefinedField, _displayUDFList[i].ConfigUDF, cache);
						}
						else
						{
							// A configuration missing from the cache was never saved, so it is
							// removed from the working facility and detached from its entry.
							ConfigureUserDefinedField configureUserDefinedField2 = _facility.UserDefinedFieldCollection.FirstOrDefault((ConfigureUserDefinedField cudf) => cudf.Id.Equals(_displayUDFList[i].ConfigUDF.Id));
							if (configureUserDefinedField2 != null)
							{
								_facility.UserDefinedFieldCollection.Remove(configureUserDefinedField2);
							}
							_displayUDFList[i].ConfigUDF = null;
						}
					}
				}
				EntityCache<UserDefinedField> cache3 = EntityCacheFactory.Instance.GetCache<UserDefinedField>();
				// The cached field definition is likewise copied back into the entry's clone.
				UserDefinedField value2 = cache3.GetValue(_displayUDFList[i].UserDefinedField.Id);
				if (value2 != null)
				{
					ManagerBCHelper.DeepCopy(value2, _displayUDFList[i].UserDefinedField, cache3);
				}
				else
				{
					RemoveConfigUDFFromFacilityAndDisplayUDFFromDisplayUDFList();
				}
			}
			// Moves or deletions during editing may have changed the order, so the list is
			// re-sorted with the same sorter used when it is built.
			_displayUDFList.Sort(new DisplayUDFSorter());
			_skipSaveDialog = false;
		}

		/// <summary>
		/// Rebuilds the lists and asks the controller to refresh the facility, every displayed
		/// definition and every category, then reconciles the full list against the manager's
		/// current items.
		/// </summary>
		public void Refresh()
		{
			InitializeViewData();
			List<BaseEntity> list = new List<BaseEntity>();
			list.Add(_facility);
			foreach (DisplayUserDefinedField displayUDF in _displayUDFList)
			{
				list.Add(displayUDF.UserDefinedField);
			}
			foreach (ApplicationSelectionListCategory selectionListCategory in _selectionListCategoryList)
			{
				list.Add(selectionListCategory);
			}
			_controller.RefreshModels(list, this);
			// These items are read after the controller refresh, so they reflect the refreshed
			// state.
			IList<UserDefinedField> udfList = _udfManagerBC.GetAllItems() as IList<UserDefinedField>;
			foreach (UserDefinedField udf in udfList)
			{
				// Definitions the full list does not contain yet are added as clones, still
				// without a configuration.
				if (_fullDisplayUDFList.FirstOrDefault((DisplayUserDefinedField dudf) => dudf.UserDefinedField.Id.Equals(udf.Id)) == null)
				{
					DisplayUserDefinedField displayUserDefinedField = new DisplayUserDefinedField((UserDefinedField)udf.Clone());
					if (displayUserDefinedField != null)
					{
						_fullDisplayUDFList.Add(displayUserDefinedField);
					}
				}
			}
			foreach (DisplayUserDefinedField displayUDF2 in _fullDisplayUDFList)
			{
				// Entries without a configuration pick up the facility's configuration whose
				// UserDefinedFieldId matches their definition.
				if (displayUDF2.ConfigUDF == null)
				{
					ConfigureUserDefinedField configureUserDefinedField = _facility.UserDefinedFieldCollection.FirstOrDefault((ConfigureUserDefinedField cudf) => cudf.UserDefinedFieldId.Equals(displayUDF2.UserDefinedField.Id));
					if (configureUserDefinedField != null)
					{
						displayUDF2.ConfigUDF = configureUserDefinedField;
					}
				}
			}
			// Entries whose definition is no longer among the manager's items are dropped before
			// the visible list is rebuilt.
			List<DisplayUserDefinedField> list2 = _fullDisplayUDFList.Where((DisplayUserDefinedField dudf) => !udfList.Any((UserDefinedField udf) => udf.Id.Equals(dudf.UserDefinedField.Id))).ToList();
			foreach (DisplayUserDefinedField item in list2)
			{
				_fullDisplayUDFList.Remove(item);
			}
			RecreateDisplayUDFList();
		}

		/// <summary>
		/// Deletes the definition first; only on success are the configuration and the display
		/// entry removed and the facility updated, so a failed delete leaves the facility
		/// untouched.
		/// </summary>
		protected override ResultInfo DoDelete()
		{
			ResultInfo resultInfo = new ResultInfo(_udfManagerBC.Delete(SelectedDisplayUDF.UserDefinedField));
			if (!resultInfo.HasError)
			{
				RemoveConfigUDFFromFacilityAndDisplayUDFFromDisplayUDFList();
				resultInfo = new CommonService().Update(_facility);
			}
			return resultInfo;
		}

		protected override void PostDelete(ResultInfo resultInfo)
		{
			base.PostDelete(resultInfo);
			if (!resultInfo.HasError)
			{
				base.Mode = Mode.View;
			}
		}

		/// <summary>
		/// The facility's sort numbers are compacted before the early return, so even without a
		/// selection the working facility ends up renumbered in memory, though nothing is written.
		/// </summary>
		protected override ResultInfo DoSave()
		{
			ReNumberingFieldSortInSequentialOrder();
			if (SelectedDisplayUDF == null)
			{
				return ResultInfo.ValidResult;
			}
			// The definition is saved together with the facility id, then the facility with its
			// configuration collection is written through CommonService.
			ResultInfo resultInfo = new ResultInfo(_udfManagerBC.AddOrUpdateUserDefinedField(SelectedDisplayUDF.UserDefinedField, _facility.Id));
			if (!resultInfo.HasError)
			{
				resultInfo = new CommonService().Update(_facility);
			}
			return resultInfo;
		}

		protected override void PostSave(ResultInfo info)
		{
			if (!info.HasError)
			{
				// Dynamic properties are rebuilt after each successful save so the changed
				// definitions are picked up.
				MetadataHelper.BuildDynamicProperties();
				// Mode is checked before base.PostSave runs, so the check still sees AddNew for a
				// newly created field.
				if (base.Mode == Mode.AddNew && !_isRequireSyncMsgDisplayed)
				{
					MessageBoxEx.ShowInformationMessage(LormeNix.Administration.Resources.Resource.ConfigureUserDefinedFields_RequireSyncMsg, MessageBoxEx.MessageBoxExButton.OK);
					_isRequireSyncMsgDisplayed = true;
				}
			}
			base.PostSave(info);
		}

		/// <summary>
		/// Pairs every definition from the manager with the facility's configuration for it, then
		/// resets the level to Job and rebuilds the visible list.
		/// </summary>
		private void InitializeViewData()
		{
			_fullDisplayUDFList.Clear();
			foreach (UserDefinedField udf in _udfManagerBC.GetAllItems().Cast<UserDefinedField>())
			{
				ConfigureUserDefinedField configureUserDefinedField = _facility.UserDefinedFieldCollection.FirstOrDefault((ConfigureUserDefinedField item) => item.UserDefinedFieldId.Equals(udf.Id));
				if (configureUserDefinedField == null)
				{
					// A facility without a configuration gets a fresh one that is marked inactive
					// and is not added to the facility's collection.
					configureUserDefinedField = ConfigureUserDefinedFieldBC.CreateEntity(udf, _facility.Id);
					configureUserDefinedField.IsActiveForFacility = false;
				}
				DisplayUserDefinedField displayUserDefinedField = new DisplayUserDefinedField((UserDefinedField)udf.Clone(), configureUserDefinedField);
				if (displayUserDefinedField != null)
				{
					_fullDisplayUDFList.Add(displayUserDefinedField);
				}
			}
			// Assigning through the property runs its CancelChanges check whenever the level was
			// not already Job.
			SelectedLevel = UserDefinedFieldLevel.Job;
			RecreateDisplayUDFList();
		}

		/// <summary>
		/// Filters the full list with CanDisplayUDF, sorts it with DisplayUDFSorter, replaces the
		/// bound collection and selects its first entry, or null when it is empty.
		/// </summary>
		private void RecreateDisplayUDFList()
		{
			List<DisplayUserDefinedField> list = _fullDisplayUDFList.Where((DisplayUserDefinedField item) => CanDisplayUDF(item)).ToList();
			list.Sort(new DisplayUDFSorter());
			DisplayUDFList = new EntityCollection<DisplayUserDefinedField>(list);
			SelectedDisplayUDF = (_displayUDFList.Any() ? _displayUDFList[0] : null);
		}

		private void InitializeAndSetDataForSelectionListDataType(DisplayUserDefinedField udf)
		{
			// The category view is built once and then reused; it holds user-defined categories
			// and predefined ones that users may extend, ordered by name, with no current item.
			if (_selectionListCategoryView == null)
			{
				List<ApplicationSelectionListCategory> source = (from ap in ApplicationModel.SelectionListCategories
					where !ap.IsPredefined || (ap.IsPredefined && ap.IsUserExtensible)
					orderby ap.CategoryName
					select ap).ToList();
				_selectionListCategoryView = new ListCollectionView(source.ToList());
				_selectionListCategoryView.MoveCurrentTo(null);
				OnPropertyChanged("SelectionListCategoryView");
			}
			// For any other type only the view is prepared and the selected category is left
			// unchanged.
			if (udf.UserDefinedField.DataType != DataType.SelectionList)
			{
				return;
			}
			if (udf.UserDefinedField.SelectionListCategoryId.HasValue)
			{
				// A stored category id is resolved through the category manager; without one the
				// first category in the view is used, which also triggers
				// RefreshSelectionListItemList.
				SelectedASLC = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>().Get(udf.UserDefinedField.SelectionListCategoryId.Value, null, false);
			}
			else
			{
				SelectedASLC = (_selectionListCategoryView.GetItemAt(0) as ApplicationSelectionListCategory);
			}
		}

		/// <summary>
		/// An entry is shown only at the selected level. With display-all it is shown whatever its
		/// state; otherwise both the system definition and the facility configuration must be
		/// active.
		/// </summary>
		private bool CanDisplayUDF(object obj)
		{
			if (obj is DisplayUserDefinedField displayUserDefinedField && displayUserDefinedField.UserDefinedField != null)
			{
				if (displayUserDefinedField.UserDefinedField.BusinessObjectType != SelectedLevel)
				{
					return false;
				}
				if (DisplayAllInd)
				{
					return true;
				}
				if (displayUserDefinedField.UserDefinedField.IsActiveForSystem && displayUserDefinedField.ConfigUDF != null && displayUserDefinedField.ConfigUDF.IsActiveForFacility)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The edited definition is what the base class treats as the model, or null when nothing
		/// is being edited.
		/// </summary>
		protected override object GetModel()
		{
			return EditUserDefinedField?.UserDefinedField;
		}

		private static bool TrySetSelectionList(IDataTypeEntityValue field, Guid? selectionListId)
		{
			if (field.ValueId != selectionListId)
			{
				field.ValueId = selectionListId;
				return true;
			}
			return false;
		}

		private void CreateNewUserDefinedField()
		{
			if (EditUserDefinedField != null)
			{
				// Pending edits on the current field are offered for cancellation first; a true
				// result aborts creating the field.
				if (CancelChanges())
				{
					return;
				}
				EditUserDefinedField = null;
			}
			// Suppresses the prompt for the selection change made below, and clears the category
			// so the new field does not inherit it.
			_skipSaveDialog = true;
			SelectedASLC = null;
			DisplayUserDefinedField displayUserDefinedField = new DisplayUserDefinedField(UserDefinedFieldBC.CreateEntity(SelectedLevel));
			CreateConfigUDFAndAddToFacilityUDFCollection(displayUserDefinedField);
			_fullDisplayUDFList.Add(displayUserDefinedField);
			RecreateDisplayUDFList();
			// Mode is set before the selection so that logic reacting to the new selection sees
			// AddNew.
			base.Mode = Mode.AddNew;
			SelectedDisplayUDF = displayUserDefinedField;
			base.HasChanges = true;
			View.SetFocusOnNameField();
		}

		/// <summary>
		/// Gives the entry a configuration if it has none and places it after every existing sort
		/// number. Example: three configurations sorted 0, 3, 4 in that order start num at 3, and
		/// the scan raises it to 4, then to 5, so the new field gets 5.
		/// </summary>
		private void CreateConfigUDFAndAddToFacilityUDFCollection(DisplayUserDefinedField displayedUDF)
		{
			if (displayedUDF.ConfigUDF == null)
			{
				displayedUDF.ConfigUDF = ConfigureUserDefinedFieldBC.CreateEntity(displayedUDF.UserDefinedField, _facility.Id);
			}
			int num = _facility.UserDefinedFieldCollection.Count;
			foreach (ConfigureUserDefinedField item in _facility.UserDefinedFieldCollection)
			{
				if (item.FieldSort >= num)
				{
					num++;
				}
			}
			displayedUDF.ConfigUDF.FieldSort = num;
			// A configuration already in the collection is reactivated; otherwise it is added as a
			// new member.
			if (_facility.UserDefinedFieldCollection.Contains(displayedUDF.ConfigUDF))
			{
				displayedUDF.ConfigUDF.IsActiveForFacility = true;
			}
			else
			{
				_facility.UserDefinedFieldCollection.Add(displayedUDF.ConfigUDF);
			}
		}

		private void RemoveConfigUDFFromFacilityAndDisplayUDFFromDisplayUDFList()
		{
			// The facility's configuration is matched by Id, not by reference, so an equal
			// instance held elsewhere is still found.
			if (EditUserDefinedField != null && EditUserDefinedField.ConfigUDF != null)
			{
				ConfigureUserDefinedField configureUserDefinedField = _facility.UserDefinedFieldCollection.Where((ConfigureUserDefinedField item) => item.Id.Equals(EditUserDefinedField.ConfigUDF.Id)).FirstOrDefault();
				if (configureUserDefinedField != null)
				{
					_facility.UserDefinedFieldCollection.Remove(configureUserDefinedField);
				}
			}
			_fullDisplayUDFList.Remove(EditUserDefinedField);
			// The entry is captured now, so the deferred removal still targets it even if
			// EditUserDefinedField changes before the dispatcher runs the delegate.
			DisplayUserDefinedField removeItem = EditUserDefinedField;
			Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
			{
				_displayUDFList.Remove(removeItem);
			}));
		}

		private void AddExistingUDFButIsNewForFacility()
		{
			if (EditUserDefinedField != null)
			{
				CreateConfigUDFAndAddToFacilityUDFCollection(EditUserDefinedField);
			}
		}

		private void SelectedFormulaChanged(Formula formula)
		{
			// Clearing the formula marks the field changed only when a Formula field already had a
			// stored default formula.
			if (formula == null && SelectedDisplayUDF != null && SelectedDisplayUDF.UserDefinedField.DataType == DataType.Formula && SelectedDisplayUDF.UserDefinedField.SystemDefaultId.HasValue)
			{
				base.HasChanges = true;
			}
		}

		private void ConfigUDFNotInUseForFacility()
		{
			if (EditUserDefinedField != null && EditUserDefinedField.ConfigUDF != null)
			{
				ConfigureUserDefinedField configureUserDefinedField = _facility.UserDefinedFieldCollection.Where((ConfigureUserDefinedField item) => item.Id.Equals(EditUserDefinedField.ConfigUDF.Id)).FirstOrDefault();
				if (configureUserDefinedField != null)
				{
					configureUserDefinedField.IsActiveForFacility = false;
				}
			}
		}

		/// <summary>
		/// Can-execute check for the selection command: with pending edits it prompts through
		/// CancelChanges and blocks the switch on a true result; otherwise it consumes the one-shot
		/// skip flag.
		/// </summary>
		private bool CanEditUdf()
		{
			if (!_skipSaveDialog && EditUserDefinedField != null)
			{
				return !CancelChanges();
			}
			_skipSaveDialog = false;
			return true;
		}

		private void EditUdf()
		{
			// Repeated selection of the entry already being edited does nothing.
			if (EditUserDefinedField != _selectedDisplayUDF)
			{
				_employeeLookUpViewModel.UpdateQuery(null);
				// Cleared before NullableDataType is set, so that setter works on the newly
				// selected entry instead of the previous one.
				EditUserDefinedField = null;
				NullableDataType = _selectedDisplayUDF?.UserDefinedField.DataType;
				// Move buttons are enabled or disabled from the new entry's position in the
				// visible list.
				EnableDisableMoveUpMoveDownButtons();
				// Detach-then-attach keeps the handler subscribed once, even when the same entry
				// is selected again.
				HookUpUDFPropertyChangedHandler(_selectedDisplayUDF);
				if (SelectedDisplayUDF != null)
				{
					if (SelectedDisplayUDF.UserDefinedField.DataType == DataType.SelectionList)
					{
						InitializeAndSetDataForSelectionListDataType(SelectedDisplayUDF);
					}
					else if (SelectedDisplayUDF.UserDefinedField.DataType == DataType.Employee)
					{
						_employeeLookUpViewModel.UpdateQuery(SelectedDisplayUDF);
					}
					else if (SelectedDisplayUDF.UserDefinedField.DataType == DataType.Formula && SelectedDisplayUDF.UserDefinedField.SystemDefaultId.HasValue)
					{
						SelectedFormula = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().Get(SelectedDisplayUDF.UserDefinedField.SystemDefaultId.Value, null, false);
					}
					// A definition present in the entity cache has been saved, so editing it
					// starts in View mode rather than AddNew.
					if (EntityCacheFactory.Instance.GetCache<UserDefinedField>().GetValue(SelectedDisplayUDF.UserDefinedField.Id) != null)
					{
						base.Mode = Mode.View;
					}
				}
				EditUserDefinedField = _selectedDisplayUDF;
			}
		}

		/// <summary>
		/// Resets the state tied to the previous type: the category for selection lists, the skill
		/// lists for employee fields, and the formula for formula fields.
		/// </summary>
		private void OnDataTypeChanged(DataType newDataType)
		{
			if (newDataType.Equals(DataType.SelectionList))
			{
				InitializeAndSetDataForSelectionListDataType(EditUserDefinedField);
			}
			else
			{
				SelectedASLC = null;
				EditUserDefinedField.UserDefinedField.SelectionListCategoryId = null;
			}
			if (newDataType.Equals(DataType.Employee))
			{
				_employeeLookUpViewModel.UpdateQuery(EditUserDefinedField);
			}
			else
			{
				// SelectionLists holds the skills used by employee fields, so any other type
				// discards them.
				EditUserDefinedField.UserDefinedField.SelectionLists.Clear();
			}
			if (newDataType.Equals(DataType.Formula))
			{
				SelectedFormula = null;
			}
		}

		private void DisplayAll()
		{
			RecreateDisplayUDFList();
		}

		/// <summary>
		/// Reformats all four numeric texts, in the same order as the indices in AdjustScale.
		/// </summary>
		private void AdjustScaleForAll(DisplayUserDefinedField displayUDF)
		{
			AdjustScale(displayUDF, 0);
			AdjustScale(displayUDF, 1);
			AdjustScale(displayUDF, 2);
			AdjustScale(displayUDF, 3);
		}

		/// <summary>
		/// Index 0 means MinRange, 1 MaxRange, 2 SystemDefaultValue and 3 FacilityDefaultValue; any
		/// other index leaves the text empty and writes nothing back.
		/// </summary>
		private void AdjustScale(DisplayUserDefinedField displayUDF, int minMaxValueModifiedInd)
		{
			string value = string.Empty;
			switch (minMaxValueModifiedInd)
			{
			case 0:
				value = displayUDF.UserDefinedField.MinRange;
				break;
			case 1:
				value = displayUDF.UserDefinedField.MaxRange;
				break;
			case 2:
				value = displayUDF.UserDefinedField.SystemDefaultValue;
				break;
			case 3:
				if (displayUDF.ConfigUDF != null)
				{
					value = displayUDF.ConfigUDF.FacilityDefaultValue;
				}
				break;
			}
			
			// With 2 decimal places the format becomes "#,##0.00;-#,##0.00", so a parsed 1234.5 is
			// written back as 1,234.50 and -7 as -7.00 (shown for a culture that uses comma and
			// period).
			int value2 = displayUDF.UserDefinedField.DecimalPlaces.Value;
			if (StringToNumberHelper.StringToNumber(value, value2, out decimal number))
			{
				string text = number.ToString($"#,##0.{new string('0', value2)};-#,##0.{new string('0', value2)}");
				switch (minMaxValueModifiedInd)
				{
				default:
					return;
				case 0:
					displayUDF.UserDefinedField.MinRange = text;
					return;
				case 1:
					displayUDF.UserDefinedField.MaxRange = text;
					return;
				case 2:
					displayUDF.UserDefinedField.SystemDefaultValue = text;
					return;
				// Case 3 falls through to the facility default below, which is written only when a
				// configuration exists.
				case 3:
					break;
				}
				if (displayUDF.ConfigUDF != null)
				{
					displayUDF.ConfigUDF.FacilityDefaultValue = text;
				}
			}
		}

		private void HookUpUDFPropertyChangedHandler(DisplayUserDefinedField udf)
		{
			if (udf != null)
			{
				udf.UserDefinedField.PropertyChanged -= OnUserDefinedFieldPropertyChanged;
				udf.UserDefinedField.PropertyChanged += OnUserDefinedFieldPropertyChanged;
				if (udf.ConfigUDF != null)
				{
					udf.ConfigUDF.PropertyChanged -= OnUserDefinedFieldPropertyChanged;
					udf.ConfigUDF.PropertyChanged += OnUserDefinedFieldPropertyChanged;
				}
			}
		}

		/// <summary>
		/// Reacts to edits on both the definition and its configuration, but only while the
		/// selected field is Decimal.
		/// </summary>
		private void OnUserDefinedFieldPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_selectedDisplayUDF == null || _selectedDisplayUDF.UserDefinedField.DataType != DataType.Decimal)
			{
				return;
			}
			// Formatting is skipped while validation errors exist, and the flag records that, so
			// the values are reformatted once the input is valid again.
			if (ValidationHelper.GetAllErrors(base.Validator).Count != 0)
			{
				_decimalValidationErrorExistedBefore = true;
				return;
			}
			int minMaxValueModifiedInd = -1;
			// A change of decimal places reformats all four values; any other property maps to its
			// index, and unrelated properties map to -1, which AdjustScale ignores.
			if (e.PropertyName == "DecimalPlaces")
			{
				AdjustScaleForAll(_selectedDisplayUDF);
				return;
			}
			if (e.PropertyName == "MinRange")
			{
				minMaxValueModifiedInd = 0;
			}
			else if (e.PropertyName == "MaxRange")
			{
				minMaxValueModifiedInd = 1;
			}
			else if (e.PropertyName == "SystemDefaultValue")
			{
				minMaxValueModifiedInd = 2;
			}
			else if (e.PropertyName == "FacilityDefaultValue")
			{
				minMaxValueModifiedInd = 3;
			}
			CheckAndFormatInputForDecimal(_selectedDisplayUDF, minMaxValueModifiedInd);
		}

		private void ToggleInUse()
		{
			// Reads the flag after the view has toggled it: newly active means the configuration
			// is added or reactivated at the end of the sort order, newly inactive marks the
			// facility's copy inactive.
			if (EditUserDefinedField.ConfigUDF.IsActiveForFacility)
			{
				AddExistingUDFButIsNewForFacility();
			}
			else
			{
				ConfigUDFNotInUseForFacility();
			}
		}

		private void CheckAndFormatInputForDecimal(object obj, int minMaxValueModifiedInd)
		{
			if (obj is DisplayUserDefinedField displayUserDefinedField)
			{
				AdjustScale(displayUserDefinedField, minMaxValueModifiedInd);
				if (_decimalValidationErrorExistedBefore)
				{
					AdjustScaleForAll(displayUserDefinedField);
					_decimalValidationErrorExistedBefore = false;
				}
			}
		}

		private void RefreshSelectionListItemList()
		{
			if (IsSelectionList)
			{
				List<ApplicationSelectionListItem> list = new List<ApplicationSelectionListItem>();
				if (_selectedASLC != null)
				{
					// Inactive items are still listed when they are the current system or facility
					// default, so an existing default stays visible.
					HashSet<Guid?> ids = new HashSet<Guid?>();
					ids.Add(_selectedDisplayUDF.UserDefinedField.SystemDefaultId);
					ids.Add(_selectedDisplayUDF.ConfigUDF.FacilityDefaultId);
					foreach (ApplicationSelectionListItem item in from item in _selectedASLC.ApplicationSelectionListItems
						where item.IsActive || ids.Contains(item.Id)
						orderby item.ItemOrder
						select item)
					{
						list.Add(item);
					}
					// Tells the view whether any listed item has a blank or whitespace value.
					SelectionListContainsBlank = list.Any((ApplicationSelectionListItem item) => string.IsNullOrWhiteSpace(item.Value));
					// The chosen category is written to the edited definition as its category id.
					if (EditUserDefinedField != null)
					{
						EditUserDefinedField.UserDefinedField.SelectionListCategoryId = _selectedASLC.Id;
					}
				}
				SelectionListItems = list;
			}
		}

		private void MoveUp()
		{
			PerformMoveUpOrMoveDownRequest(isMoveUp: true);
		}

		private void MoveDown()
		{
			PerformMoveUpOrMoveDownRequest(isMoveUp: false);
		}

		private void PerformMoveUpOrMoveDownRequest(bool isMoveUp)
		{
			if (SelectedDisplayUDF != null)
			{
				int num = _displayUDFList.IndexOf(SelectedDisplayUDF);
				// No bounds check is made here; CanMoveUp and CanMoveDown gate the commands.
				int num2 = (isMoveUp ? (num - 1) : (num + 1));
				// After Move the two entries have swapped, so both get their new index as
				// FieldSort. Example: moving index 3 up gives the selected entry 2 and the entry
				// now at 3 gets 3.
				_displayUDFList.Move(num, num2);
				SelectedDisplayUDF.ConfigUDF.FieldSort = num2;
				_displayUDFList[num].ConfigUDF.FieldSort = num;
				base.HasChanges = true;
				EnableDisableMoveUpMoveDownButtons();
				View.RefreshDataAfterMoveUpDown();
			}
		}

		/// <summary>
		/// An index of -1, meaning no selection or an entry not in the list, disables both buttons;
		/// with 5 entries, index 4 allows only up.
		/// </summary>
		private void EnableDisableMoveUpMoveDownButtons()
		{
			int num = _displayUDFList.IndexOf(SelectedDisplayUDF);
			CanMoveUp = num > 0;
			CanMoveDown = num >= 0 && num < _displayUDFList.Count - 1;
		}

		/// <summary>
		/// Compacts the facility's sort numbers to 0..n-1 while keeping their relative order,
		/// searching upward from each slot. Example: 0, 2, 5 become 0, 1, 2.
		/// </summary>
		private void ReNumberingFieldSortInSequentialOrder()
		{
			if (_facility == null || _facility.UserDefinedFieldCollection.Count == 0)
			{
				return;
			}
			int num = 0;
			for (int i = 0; i < _facility.UserDefinedFieldCollection.Count; i++)
			{
				int tmpFieldSort = num;
				ConfigureUserDefinedField order = _facility.UserDefinedFieldCollection.Where((ConfigureUserDefinedField item) => item.FieldSort.Equals(tmpFieldSort)).FirstOrDefault();
				// The search stops at short.MaxValue, so a slot with no higher number left ends
				// the search without assigning anything.
				while (order == null && tmpFieldSort < short.MaxValue)
				{
					tmpFieldSort++;
					order = _facility.UserDefinedFieldCollection.Where((ConfigureUserDefinedField item) => item.FieldSort.Equals(tmpFieldSort)).FirstOrDefault();
				}
				if (order != null)
				{
					order.FieldSort = num;
					num++;
				}
			}
			// Display entries are matched to configurations by Id, so an entry holding a separate
			// instance with the same Id gets the same number.
			foreach (ConfigureUserDefinedField item2 in _facility.UserDefinedFieldCollection)
			{
				foreach (DisplayUserDefinedField item3 in DisplayUDFList)
				{
					if (item3.ConfigUDF?.Id == item2.Id)
					{
						item3.ConfigUDF.FieldSort = item2.FieldSort;
					}
				}
			}
		}

		private void AddSkills()
		{
			UserDefinedField userDefinedField = EditUserDefinedField.UserDefinedField;
			// The user service is given the current skills, and whatever it returns is appended;
			// the employee query is refreshed in every case.
			IEnumerable<ApplicationSelectionListItem> skills = _userService.GetSkills(userDefinedField.SelectionLists);
			if (skills.Any())
			{
				userDefinedField.SelectionLists.AddRange(skills);
				base.HasChanges = true;
			}
			_employeeLookUpViewModel.UpdateQuery(EditUserDefinedField);
		}

		/// <summary>
		/// Disables removal when the selection is null or empty.
		/// </summary>
		private bool CanRemoveSkills(IEnumerable selectedSkills)
		{
			if (selectedSkills != null)
			{
				return selectedSkills.Cast<ApplicationSelectionListItem>().Any();
			}
			return false;
		}

		private void RemoveSkills(IEnumerable selectedSkills)
		{
			// The selection is copied into a list first, so the loop no longer depends on the
			// passed enumerable while SelectionLists changes.
			List<ApplicationSelectionListItem> list = selectedSkills.Cast<ApplicationSelectionListItem>().ToList();
			foreach (ApplicationSelectionListItem item in list)
			{
				EditUserDefinedField.UserDefinedField.SelectionLists.Remove(item);
			}
			base.HasChanges = true;
			_employeeLookUpViewModel.UpdateQuery(EditUserDefinedField);
		}

		private void ViewUDFUsage()
		{
			_commonDialogService.ShowUserDefinedFieldUsageDialog(EditUserDefinedField.UserDefinedField);
		}
	}
}
