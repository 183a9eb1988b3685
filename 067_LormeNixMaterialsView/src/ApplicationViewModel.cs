/*
 * View model for the application-categories screen. It builds a tree of application category nodes
 * from the data handle's collection, and for the selected node it fills the list of applicable
 * material categories and the parent choices. For the selected material category it fills a grid
 * of application handles, one per licensed material. Selecting a node runs
 * OnSelectedAppCatChanged, which ends in LoadMaterials; that method rebuilds the grid's dynamic
 * columns and rows but does nothing until InitModel has supplied the view. InApplication changes
 * on rows are copied to the other selected rows and folded into the three-state AllSelected flag.
 * The new and delete commands change the category collection and rebuild the tree through
 * LoadApplicationCategories, and DoSave commits through MMSController.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Grid;
using Unity;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View.Rules;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Materials.View
{
	public class ApplicationViewModel : MaterialSoftLockingAwareViewModel, ILocalValidatable
	{
		/// <summary>
		/// LoadMaterials never removes a column below this index, and it inserts the new property
		/// columns directly after these fixed left-hand columns.
		/// </summary>
		private const int NumberOfColumnsToKeepOnLeft = 3;
		static ApplicationViewModel()
		{
		}

		private readonly IUnityContainer _container;
		private readonly MMSController _controller;
		private ApplicationView _view;
		/// <summary>
		/// Holds the grid rows currently selected. OnSelectionChanged replaces its contents,
		/// LoadMaterials empties it when the rows are rebuilt, and
		/// OnApplicationHandlePropertyChanged uses it to copy a checkbox change to every selected
		/// row.
		/// </summary>
		private List<ApplicationHandle> _selectedItems;
		public override MaterialNavigationEnum MaterialNavigationId
		{
			get
			{
				return MaterialNavigationEnum.ApplicationCtegories;
			}
		}
		public IList<Guid> Qualifiers
		{
			get
			{
				return MMSController.DataHandle.Qualifiers;
			}
		}

		public string ModelDisplayName
		{
			get
			{
				return Resource.Navigation_ApplicationCategories;
			}
			}

		public override string TelemetryScreenName
		{
			get
			{
				return "Application Categories";
			}
		}

		internal DataHandle Data
		{
			get
			{
				return MMSController.DataHandle;
			}
		}

		internal BlockHandle Block
		{
			get
			{
				return MMSController.DataHandle.SelectedBlockHandle;
			}
		}

		public string MaterialCategoryLabel
		{
			get
			{
				return Resource.MaterialCategoryLabel;
			}
		}

		private ObservableCollection<MaterialCategoryHandle> _materialCategories;
		public ObservableCollection<MaterialCategoryHandle> MaterialCategories
		{
			get
			{
				return _materialCategories;
			}
		}

		private MaterialCategoryHandle _selectedMaterialCategory;
		/// <summary>
		/// Only a non-null value is pushed into the data's material category selection, so setting
		/// null clears the local choice but leaves the data selection as it was. Any real change
		/// reloads the grid.
		/// </summary>
		public MaterialCategoryHandle SelectedMaterialCategory
		{
			get
			{
				return _selectedMaterialCategory;
			}
			set
			{
				if (value == _selectedMaterialCategory)
					return;

				_selectedMaterialCategory = value;

				if (_selectedMaterialCategory != null)
				{
					Data.MaterialCategoryCollection.Selected = _selectedMaterialCategory;
				}

				LoadMaterials();

				OnPropertyChanged("SelectedMaterialCategory");
				OnPropertyChanged("ApplicationMaterialIsEnabled");
			}
		}

		private bool _isSubApplicationCategory;
		/// <summary>
		/// Ignored while no node is selected. Turning it on rebuilds the parent choices: a
		/// user-defined node gets the user-only list and a standard node gets the full list.
		/// Turning it off adds the node back to both candidate lists and, if the node has a parent,
		/// moves it to the root through Guid.Empty.
		/// </summary>
		public bool IsSubApplicationCategory
		{
			get
			{
				return _isSubApplicationCategory;
			}
			set
			{
				if (_selectedAppCatNode == null)
					return;

				if (value == _isSubApplicationCategory)
					return;

				_isSubApplicationCategory = value;

				OnPropertyChanged("IsSubApplicationCategory");
				OnPropertyChanged("SubAppCatComboBoxIsEnabled");

				if (_isSubApplicationCategory)
				{
					//Becoming a sub category, so it can no longer be a parent
					var parentNoLonger = _allApplicationParents.FirstOrDefault(p => p.Id == _selectedAppCatNode.Id);
					if (parentNoLonger != null)
					{
						_allApplicationParents.Remove(parentNoLonger);

						// Entries in the user list are the same instances as in the full list
						// (LoadApplicationCategories builds one by filtering the other), so a
						// reference match finds the entry that was just removed.
						if (_userApplicationParents.Any(p => ReferenceEquals(p, parentNoLonger)))
						{
							_userApplicationParents.Remove(parentNoLonger);
						}
					}
					// The selected node was already taken out of both lists above, so unlike
					// OnSelectedAppCatChanged no Id filter is needed while copying.
					_applicationParents.Clear();
					if (_selectedAppCatNode.IsUserDefined)
					{
						foreach (var c in _userApplicationParents)
						{
							_applicationParents.Add(c);
						}
					}
					else
					{
						foreach (var c in _allApplicationParents)
						{
							_applicationParents.Add(c);
						}
					}
				}
				else
				{
					//No longer a sub category, so it may be a parent again
					if (!_allApplicationParents.Any(p => p.Id == _selectedAppCatNode.Id))
					{
						var p = new ApplicationCategoryParent(_selectedAppCatNode);
						_allApplicationParents.Add(p);
						_userApplicationParents.Add(p);
					}
					if (_selectedAppCatNode.HasParent)
					{
						SetApplicationCategoryParent(Guid.Empty);
						OnPropertyChanged("SelectedParent");
					}
				}
			}
		}

		/// <summary>
		/// The checkbox is offered only for a user-defined node without children, and only when at
		/// least one other category can serve as its parent.
		/// </summary>
		public bool SubAppCatCheckBoxIsEnabled
		{
			get
			{
				if (_selectedAppCatNode == null || !_selectedAppCatNode.IsUserDefined)
					return false;
				
				bool noChildren = !_selectedAppCatNode.Children.Any();
				bool otherAppCatsToChooseAsParents = _applicationParents.Any();
				return noChildren && otherAppCatsToChooseAsParents;
			}
		}
		public bool SubAppCatComboBoxIsEnabled
		{
			get
			{
				return
					_selectedAppCatNode != null
					&& _isSubApplicationCategory
					&& _selectedAppCatNode.IsUserDefined
					&& !_selectedAppCatNode.Children.Any();
			}
		}

		private ObservableCollection<ApplicationCategoryParent> _applicationParents;
		public ObservableCollection<ApplicationCategoryParent> ApplicationCategoryParents
		{
			get
			{
				return _applicationParents;
			}
		}

		/// <summary>
		/// Looks up the candidate whose Id equals the selected handle's Parent id, or returns null
		/// when none matches.
		/// </summary>
		public ApplicationCategoryParent SelectedParent
		{
			get
			{
				if (_selectedAppCatNode != null)
				{
					return _allApplicationParents.FirstOrDefault(p => p.Id == _selectedAppCatNode.Handle.Parent);
				}
				return null;
			}
			set
			{
				// A null choice is ignored, so the combo box cannot clear a parent; a parent is
				// cleared only by unchecking IsSubApplicationCategory.
				if (value == null)
					return;
				if (_selectedAppCatNode == null)
					return;
				if (value == SelectedParent)
					return;
				SetApplicationCategoryParent(value.Id);
				// The backing field is written directly so that the IsSubApplicationCategory
				// setter does not rebuild the parent lists again.
				_isSubApplicationCategory = _selectedAppCatNode.HasParent; // Based on changes made in SetApplicationCategoryParent
				OnPropertyChanged("IsSubApplicationCategory");
				OnPropertyChanged("SelectedParent");
			}
		}

		public PropertyTypeCollection PropertyTypes
		{
			get
			{
				return Data.PropertyTypeCollection;
			}
		}

		private ObservableCollection<ApplicationHandle> _applicationHandles;
		public ObservableCollection<ApplicationHandle> GridDataSource
		{
			get
			{
				return _applicationHandles;
			}
			set
			{
				SetObject(ref _applicationHandles, value, "GridDataSource");
			}
		}

		/// <summary>
		/// Uses the same test as enablePropertyChanged in BuildItemList, so row edits are enabled
		/// exactly when BuildItemList subscribes to the rows' changes.
		/// </summary>
		public bool ApplicationMaterialIsEnabled
		{
			get
			{
				return
					(_selectedAppCatNode != null && _selectedAppCatNode.IsUserDefined)
					|| (_selectedMaterialCategory is UserMaterialCategoryHandle);
			}
		}

		private bool? _allSelected;
		/// <summary>
		/// Setting true or false applies that value to every material returned by the view's
		/// GetVisibleMaterials. A null that gets past the equality check is stored as false.
		/// </summary>
		public bool? AllSelected
		{
			get
			{
				return _allSelected;
			}
			set
			{
				//Since this is three-state value, null is valid (especially as last value),
				if (value == _allSelected)
					return;

				_allSelected = value == true;

				OnPropertyChanged("AllSelected");
				if (_view != null)
				{
					// Each row goes through SetInApplicationFlagForMultiSelect, so HasChanges
					// becomes true even if no row's value actually changes.
					bool inApplication = _allSelected == true;
					foreach (ApplicationHandle applicationHandle in _view.GetVisibleMaterials())
					{
						SetInApplicationFlagForMultiSelect(applicationHandle, inApplication);
					}
				}
			}
		}

		private List<ApplicationCategoryNode> _applicationCategoryTree;
		public List<ApplicationCategoryNode> ApplicationCategoryTree
		{
			get
			{
				return _applicationCategoryTree;
			}
		}

		private ApplicationCategoryNode _selectedAppCatNode;
		public ApplicationCategoryNode SelectedApplicationCategory
		{
			get
			{
				return _selectedAppCatNode;
			}
		}

		/// <summary>
		/// Disabled only when the selected node is a standard category that has a parent.
		/// </summary>
		public bool IsNewAppCatButtonEnabled
		{
			get
			{
				return (_selectedAppCatNode == null || _selectedAppCatNode.IsUserDefined || !_selectedAppCatNode.HasParent);
			}
		}

		public bool IsDeleteAppCatButtonEnabled
		{
			get
			{
				return _selectedAppCatNode != null && _selectedAppCatNode.IsUserDefined;
			}
		}

		/// <summary>
		/// Uses the same child-or-leaf test that OnSelectedAppCatChanged and BuildItemList use
		/// before choosing a material category or building rows.
		/// </summary>
		public bool IsMaterialCategoryEnabled
		{
			get
			{
				return _selectedAppCatNode != null && IsSelectedAppCatChildOrHasNoChildren(_selectedAppCatNode);
			}
		}

		public DelegateCommand<object> SelectedItemChangedCommand { get; private set; }
		public DelegateCommand GridFilterChangedCommand { get; private set; }
		public DelegateCommand<object> NewApplicationCommand { get; private set; }
		public DelegateCommand<object> DeleteApplicationCommand { get; private set; }

		/// <summary>
		/// The collections are created before LoadApplicationCategories because that call fills
		/// them. At this point _view is still null, so the tree notification and the grid load are
		/// put off until InitModel.
		/// </summary>
		public ApplicationViewModel(IUnityContainer container, MMSController controller, IEventAggregator eventAggregator,
			BusinessLevelModifierViewModel modifier, Guid shellId, SavableViewModelDependencies dependencies)
			: base(eventAggregator, dependencies, modifier, shellId)
		{
			if (MMSController.DataHandle == null)
				throw new ArgumentNullException("controller.DataHandle");

			_materialCategories = new ObservableCollection<MaterialCategoryHandle>();
			_applicationParents = new ObservableCollection<ApplicationCategoryParent>();
			_allApplicationParents = new List<ApplicationCategoryParent>();
			_userApplicationParents = new List<ApplicationCategoryParent>();
			_selectedItems = new List<ApplicationHandle>();

			SelectedItemChangedCommand = new DelegateCommand<object>(OnSelectionChanged);
			GridFilterChangedCommand = new DelegateCommand(UpdateAllSelectedFlag);
			NewApplicationCommand = new DelegateCommand<object>(OnNewApplicationCommand);
			DeleteApplicationCommand = new DelegateCommand<object>(OnDeleteApplicationCommand);

			_container = container;
			_controller = controller;

			_selectedMaterialCategory = null;
			LoadApplicationCategories(Data.ApplicationCategoryCollection.Selected);
			LockZone = MaterialSoftLock.LockingZone.ApplicationCategories;
		}

		/// <summary>
		/// Must be called once the view exists, because the grid load for the selection chosen
		/// during construction was skipped while _view was null.
		/// </summary>
		internal void InitModel(ApplicationView view)
		{
			_view = view;
			LoadMaterials();
		}

		/// <summary>
		/// Searches each root's subtree in tree order and returns the first match, or null when no
		/// node has that id.
		/// </summary>
		private ApplicationCategoryNode FindApplicationCategoryNode(Guid id)
		{
			foreach (var child in ApplicationCategoryTree)
			{
				var value = child.FindApplicationCategoryNode(id);
				if (value != null)
				{
					return value;
				}
			}
			return null;
		}

		/// <summary>
		/// Callers pass a node id or Guid.Empty, and Guid.Empty moves the node to the root. Unlike
		/// LoadApplicationCategories, this method uses _view without a null check, so InitModel
		/// must already have run. First() also requires the tree to have at least one root.
		/// </summary>
		private void SetApplicationCategoryParent(Guid idParent)
		{
			if (_selectedAppCatNode == null)
				return;
			ApplicationCategoryNode.MoveNode(_applicationCategoryTree, _selectedAppCatNode, idParent);
			// Copying into a new list gives ApplicationCategoryTree a new reference before its
			// change notification is raised.
			_applicationCategoryTree = _applicationCategoryTree.ToList();
			// The view's selected-category-changed handling is switched off while the tree is
			// rebound and the first root is deselected, and switched back on at the end.
			_view.TurnOffSelectedApplicationCategoryChangedEvent();
			OnPropertyChanged("ApplicationCategoryTree");
			
			var first = _applicationCategoryTree.First();
			if (!ReferenceEquals(_selectedAppCatNode, first))
				first.IsSelected = false;
			_view.TurnOnSelectedApplicationCategoryChangedEvent();
		}

		/// <summary>
		/// Rebuilds the sorted tree and makes a parent candidate from each top-level node, so only
		/// roots can be picked as parents. When the handle is null or not found in the tree,
		/// nothing is selected and OnSelectedAppCatChanged(null) clears the selection.
		/// </summary>
		private void LoadApplicationCategories(ApplicationCategoryHandle selectedAppCat)
		{
			_applicationCategoryTree = ApplicationCategoryNode.CreateTree(Data.ApplicationCategoryCollection).ToList();
			ApplicationCategoryNode.SortNodes(_applicationCategoryTree);

			_allApplicationParents.Clear();
			foreach (var node in _applicationCategoryTree)
			{
				_allApplicationParents.Add(new ApplicationCategoryParent(node));
			}
			_userApplicationParents = _allApplicationParents.Where(appCat => appCat.IsUserDefined).ToList();

			var selectedNode = selectedAppCat == null ? null : FindApplicationCategoryNode(selectedAppCat.Id);

			if (selectedNode != null)
			{
				selectedNode.IsSelected = true;

				// Only the direct parent is expanded, which is enough to show the selection
				// because parent candidates are limited to roots.
				if (selectedNode.HasParent)
				{
					var parentNode = FindApplicationCategoryNode(selectedNode.Handle.Parent);
					if (parentNode != null)
						parentNode.IsExpanded = true;
				}
			}

			OnSelectedAppCatChanged(selectedNode);

			if (_view != null)
			{
				_view.TurnOffSelectedApplicationCategoryChangedEvent();
				OnPropertyChanged("ApplicationCategoryTree");

				var first = _applicationCategoryTree.First();
				if (!ReferenceEquals(first, selectedNode))
					first.IsSelected = false;

				_view.TurnOnSelectedApplicationCategoryChangedEvent();
			}
		}

		/// <summary>
		/// All root-level parent candidates, with the user-defined subset in the next field. Both
		/// lists share the same instances, and IsSubApplicationCategory edits both together.
		/// </summary>
		private List<ApplicationCategoryParent> _allApplicationParents;
		private List<ApplicationCategoryParent> _userApplicationParents;

		/// <summary>
		/// Recomputes everything that depends on the selected node, then raises every related
		/// property change. User-defined nodes get every non-obsolete material category, standard
		/// children or leaves get the categories that match by application group or by shape, and
		/// standard nodes with children get none.
		/// </summary>
		internal void OnSelectedAppCatChanged(ApplicationCategoryNode value)
		{
			if (value == _selectedAppCatNode)
				return;

			_selectedAppCatNode = null;
			// The previous material category is carried over if the new list has one with the same
			// Id; if not, the first entry is used. Example: moving from a node with category X
			// selected to a node whose list also holds X keeps X. The data's current material
			// category is tried only when nothing was selected before.
			var matCategory = _selectedMaterialCategory;
			_selectedMaterialCategory = null;

			_materialCategories.Clear();

			if (value == null)
			{
				Data.ApplicationCategoryCollection.Selected = null;
				_isSubApplicationCategory = false;
				_applicationParents.Clear();
			}
			else
			{
				if (value.IsUserDefined)
				{
					foreach (var mc in Data.MaterialCategoryCollection)
					{
						if (!mc.IsObsolete)
						{
							_materialCategories.Add(mc);
						}
					}
				}
				else if (value.HasParent || !value.Children.Any())
				{
					//Only standard categories without children or standard categories that are children
					//can have material
					
					foreach (var mc in Data.MaterialCategoryCollection.Where(mc => !mc.IsObsolete))
					{
						// Predefined categories match only through their ApplicationGroup;
						// non-predefined ones can also match through their shape item.
						if (mc.ApplicationGroup.Contains(value.Id)
							|| (!mc.IsPredefined && ApplicationCategoryLookupByShape.IsApplicable(mc.ShapeItem, value.Id)))
						{
							_materialCategories.Add(mc);
						}
					}
				}

				//Selected material category
				if (IsSelectedAppCatChildOrHasNoChildren(value))
				{
					if (matCategory == null)
					{
						matCategory = Data.MaterialCategoryCollection.Selected;
					}
					if (matCategory != null)
					{
						_selectedMaterialCategory = _materialCategories.FirstOrDefault(matCat => matCat.Id == matCategory.Id);
					}
					if (_selectedMaterialCategory == null)
					{
						_selectedMaterialCategory = _materialCategories.FirstOrDefault();
					}

				}

				Data.ApplicationCategoryCollection.Selected = value.Handle;
				_isSubApplicationCategory = value.HasParent;
				_applicationParents.Clear();
				// The node itself is left out of its own parent choices by Id. User-defined nodes
				// may choose only user-defined parents, while standard nodes may choose any root.
				if (value.IsUserDefined)
				{
					foreach (var c in _userApplicationParents)
					{
						if (c.Id != value.Id)
						{
							_applicationParents.Add(c);
						}
					}
				}
				else
				{
					foreach (var c in _allApplicationParents)
					{
						if (c.Id != value.Id)
						{
							_applicationParents.Add(c);
						}
					}
				}
				_selectedAppCatNode = value;
			}

			if (_selectedAppCatNode != null)
			{
				// This check overrides the Selected value assigned above, so a node without a
				// handle selects its parent's handle, or nothing when it has no parent.
				if (_selectedAppCatNode.Handle == null)
				{
					// Without a handle, select the parent if there is one, otherwise nothing
					if (_selectedAppCatNode.Parent == null)
					{
						Data.ApplicationCategoryCollection.Selected = null;
					}
					else
					{
						Data.ApplicationCategoryCollection.Selected = _selectedAppCatNode.Parent.Handle;
					}
				}
				else
				{
					Data.ApplicationCategoryCollection.Selected = _selectedAppCatNode.Handle;
				}

			}

			LoadMaterials();

			OnPropertyChanged("SelectedApplicationCategory");
			OnPropertyChanged("MaterialCategories");
			OnPropertyChanged("SelectedMaterialCategory");
			OnPropertyChanged("SubAppCatCheckBoxIsEnabled");
			OnPropertyChanged("IsSubApplicationCategory");
			OnPropertyChanged("ApplicationCategoryParents");
			OnPropertyChanged("SelectedParent");
			OnPropertyChanged("SubAppCatComboBoxIsEnabled");
			OnPropertyChanged("ApplicationMaterialIsEnabled");
			OnPropertyChanged("IsNewAppCatButtonEnabled");
			OnPropertyChanged("IsDeleteAppCatButtonEnabled");
			OnPropertyChanged("IsMaterialCategoryEnabled");
		}

		/// <summary>
		/// Replaces the rows with an empty collection and clears the selection before the columns
		/// change, so the grid never shows old rows under new columns. When no material category is
		/// selected, the grid keeps only the untagged columns and stays empty.
		/// </summary>
		private void LoadMaterials()
		{
			//Don't load materials until we have the view.
			if (_view == null)
				return;

			GridDataSource = new ObservableCollection<ApplicationHandle>();
			_selectedItems.Clear();

			PropertyTypeCollection propertyTypes = PropertyTypes;

			//Preserve original (left-most) columns, remove back to front
			IList<GridColumn> gridColumns = _view.GridColumns;

			// Walks from the end toward the fixed columns so each RemoveAt leaves the indexes
			// still to be visited unchanged.
			for (int i = gridColumns.Count - 1; i >= NumberOfColumnsToKeepOnLeft; i--)
			{
				//Only columns that carry a tag are removed
				if (gridColumns[i].Tag != null)
				{
					gridColumns.RemoveAt(i);
				}
			}

			if (_selectedMaterialCategory != null)
			{
				//Add the new columns
				int nDynamicColumns = gridColumns.Count - NumberOfColumnsToKeepOnLeft;
				foreach (MaterialPropertyType propertyType in _selectedMaterialCategory.GetDisplayPropertyTypes(propertyTypes))
				{
					// The Description property gets no dynamic column.
					if (propertyType != PredefinedPropertyType.Description)
					{
						GridColumn gridColumn = UnboundGridColumnBuilder.Create(propertyType);
						int inserted = gridColumns.Count - nDynamicColumns;
						gridColumns.Insert(inserted, gridColumn);
					}
				}

				// Visible order is reset to match the column positions after the inserts.
				for (int i = 0; i < gridColumns.Count; i++)
				{
					gridColumns[i].VisibleIndex = i;
				}

				GridDataSource = BuildItemList();
			}
		}

		/// <summary>
		/// Rows are built only when both a node and a material category are selected and the node
		/// is a child or a leaf; otherwise the list is empty. AllSelected becomes null when the
		/// rows are mixed, true when every row is in the application, and false when none are or
		/// there are no rows.
		/// </summary>
		private ObservableCollection<ApplicationHandle> BuildItemList()
		{
			List<ApplicationHandle> list = new List<ApplicationHandle>();

			bool anyTrue = false;
			bool anyFalse = false;

			if (_selectedAppCatNode != null && _selectedMaterialCategory != null && IsSelectedAppCatChildOrHasNoChildren(_selectedAppCatNode))
			{
				ApplicationCategoryHandle appCat = _selectedAppCatNode.Handle;

				bool enablePropertyChanged = _selectedAppCatNode.IsUserDefined || (_selectedMaterialCategory is UserMaterialCategoryHandle);

				// Get all non-obsolete CURRENTLY licensed materials for the selected mat cat, not just used ones
				foreach (MaterialHandle materialHandle in _selectedMaterialCategory.LicensedMaterials.Where(mh => !mh.IsObsolete))
				{
					appCat.IsApplicable(materialHandle);
					ApplicationHandle applicationHandle = _selectedMaterialCategory.CreateApplication(materialHandle, Data, _selectedAppCatNode);

					list.Add(applicationHandle);

					if (applicationHandle.InApplication)
					{
						anyTrue = true;
					}
					else
					{
						anyFalse = true;
					}

					// Only editable rows are subscribed, so checkbox changes on read-only rows are
					// never copied to other rows.
					if (enablePropertyChanged)
					{
						applicationHandle.PropertyChanged += OnApplicationHandlePropertyChanged;
					}
				}
			}

			if (anyTrue && anyFalse)
			{
				_allSelected = null;
				OnPropertyChanged("AllSelected");
			}
			else
			{
				_allSelected = anyTrue;
				OnPropertyChanged("AllSelected");
			}
			// Rows are sorted by ApplicationHandle's own ordering and then numbered from 1 in that
			// order.
			list.Sort();
			int n = 1;
			foreach (ApplicationHandle applicationHandle in list)
			{
				applicationHandle.Order = n++;
			}
			return new ObservableCollection<ApplicationHandle>(list);
		}


		/// <summary>
		/// The handler is detached while the flag is set so that this change is not copied to the
		/// other selected rows or recounted for each row. The finally block reattaches it even if
		/// the setter throws.
		/// </summary>
		public void SetInApplicationFlagForMultiSelect(ApplicationHandle applicationHandle, bool inApplication)
		{
			applicationHandle.PropertyChanged -= OnApplicationHandlePropertyChanged;
			try
			{
				applicationHandle.InApplication = inApplication;
			}
			finally
			{
				applicationHandle.PropertyChanged += OnApplicationHandlePropertyChanged;
			}
			HasChanges = true;
		}

		/// <summary>
		/// Reads the state from the view and writes the backing field directly, so the AllSelected
		/// setter does not push the value to every row. It also runs when the grid filter changes,
		/// so the three-state flag follows the rows that are shown.
		/// </summary>
		public void UpdateAllSelectedFlag()
		{
			var value = _view.GetAllSelectedState();
			// Need to adjust the old all selected flag without use messing with events or anything
			_allSelected = value;
			OnPropertyChanged("AllSelected");
		}

		/// <summary>
		/// Only InApplication changes matter here: the new value is copied to every other selected
		/// row, and then the three-state flag is recounted.
		/// </summary>
		void OnApplicationHandlePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "InApplication")
			{
				// if setting edit multiple materials in the application tree, update each selected item to be the same value
				// so if the material was unchecked in application, uncheck it in the selected items too.
				if (sender is ApplicationHandle applicationHandle)
				{
					bool inApplication = applicationHandle.InApplication;
					foreach (var gridItem in _selectedItems)
						if (gridItem != applicationHandle)
						{
							SetInApplicationFlagForMultiSelect(gridItem, inApplication);
						}
				}

				UpdateAllSelectedFlag();
			}
		}

		private void OnSelectionChanged(object parameter)
		{
			// Keep a running list of the items we put in the grid this way
			// we can iterate or communicate with the business layer without
			// worrying about how the grid changes or updates don't map 1:1 with
			// checked values and state stored in the underlying handles.
			_selectedItems.Clear();
			// The parameter must be an IList<object> holding only ApplicationHandle items;
			// anything else fails the cast.
			foreach (var o in (IList<object>)parameter)
			{
				_selectedItems.Add((ApplicationHandle)o);
			}
		}

		/// <summary>
		/// Does nothing while HasExitingTimeErrors reports errors. The new category is user-defined
		/// and starts at the root, except when the selected node is a user-defined child; then the
		/// new category becomes its sibling under the same parent. After the collection changes,
		/// the tree is rebuilt with the new category selected and its name box focused for editing.
		/// </summary>
		private void OnNewApplicationCommand(object parameter)
		{
			if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
				return;

			var applicationCategoryVM = new ApplicationCategoryHandle();
			applicationCategoryVM.IsUserDefined = true;

			if (_selectedAppCatNode != null)
			{
				if (_selectedAppCatNode.HasParent)
				{
					if (_selectedAppCatNode.Handle.IsUserDefined)
					{
						applicationCategoryVM.Parent = _selectedAppCatNode.Parent.Id;
					}
				}
			}

			Data.ApplicationCategoryCollection.Add(applicationCategoryVM);

			LoadApplicationCategories(applicationCategoryVM);

			Mode = Mode.Edit;
			// Set focus to textbox
			_view._applicationCategoryNameTextBox.Focus();
			HasChanges = true;
		}

		private void OnDeleteApplicationCommand(object parameter)
		{
			// After the deletion, the parent is selected if one exists. Otherwise the first root
			// by name that is not the deleted category is selected, and if there is none, nothing
			// is selected.
			ApplicationCategoryHandle originalApplicationHandle = Data.ApplicationCategoryCollection.Selected;

			if (originalApplicationHandle == null)
				return;

			// First, try to select the current parent
			ApplicationCategoryHandle newlySelectedAppCatHandle = null;
			if (originalApplicationHandle.Parent != Guid.Empty)
			{
				newlySelectedAppCatHandle = Data.ApplicationCategoryCollection.FirstOrDefault(appCat =>
					appCat.Id == originalApplicationHandle.Parent);
			}

			// If that didn't work, try the first root element that isn't the current one
			if (newlySelectedAppCatHandle == null)
			{
				newlySelectedAppCatHandle =
					Data.ApplicationCategoryCollection.OrderBy(app => app.Name)
						.FirstOrDefault(appCat => appCat.Parent == Guid.Empty && appCat.Id != originalApplicationHandle.Id);
			}

			// We have to set selectedappcat to null first
			Data.ApplicationCategoryCollection.Selected = null;
			Data.ApplicationCategoryCollection.Remove(originalApplicationHandle);

			if (_selectedAppCatNode != null)
			{
				if (_selectedAppCatNode.Name.Length < 2)
				{
					_selectedAppCatNode.Name = "_";
				}
			}

			LoadApplicationCategories(newlySelectedAppCatHandle);

			// When the deleted category was a child, the new selection is its parent, which is
			// expanded here.
			if (originalApplicationHandle.Parent != Guid.Empty)
			{
				_selectedAppCatNode.IsExpanded = true;
			}

			HasChanges = true;
		}

		private bool IsSelectedAppCatChildOrHasNoChildren(ApplicationCategoryNode node)
		{
			return  node.HasParent || !node.Children.Any();
		}

		#region ILocalValidatable Members

		/// <summary>
		/// Only NameUniqueValidationRule is checked, and every other rule passes. Blank names pass
		/// here. Names are compared case-insensitively against every category except the selected
		/// one, so "Roofing" fails when another category is named "roofing".
		/// </summary>
		public bool DoLocalValidate(object value, RuleBase rule)
		{
			if (rule is NameUniqueValidationRule)
			{
				var ruleValue = (string) value;
				if (string.IsNullOrWhiteSpace(ruleValue))
					return true;
				ruleValue = ruleValue.ToLower();

				foreach (var appCat in Data.ApplicationCategoryCollection)
				{
					if ((appCat.Id != _selectedAppCatNode.Id) && ruleValue.Equals(appCat.Name.ToLower()))
						return false;
				}
			}
			return true;
		}

		#endregion

		/// <summary>
		/// The local material category choice is pushed into the data before the commit. Any
		/// exception is returned as a broken rule instead of being thrown. The exporter cache
		/// records the change only after a commit succeeds.
		/// </summary>
		protected override ResultInfo DoSave()
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			try
			{
				// Make sure we save the material changes here
				if ((_selectedMaterialCategory != null) &&
				    (_selectedMaterialCategory != Data.MaterialCategoryCollection.Selected))
				{
					Data.MaterialCategoryCollection.Selected = _selectedMaterialCategory;
				}

				MMSController.CommitChanges();
				MaterialsExporterCache.AddChangesToCache(_modifier.OrganizationId,
					UpdatedMaterialsSectionFlags.MaterialProperties);
			}
			catch (Exception ex)
			{
				brokenRules.Add(new BrokenRule(ex));
			}
			return new ResultInfo(brokenRules);
		}

		/// <summary>
		/// Does nothing before the view exists; otherwise rebuilds the tree and keeps the data's
		/// current selection.
		/// </summary>
		public override void RefreshView()
		{
			if (_view == null)
				return;
			LoadApplicationCategories(Data.ApplicationCategoryCollection.Selected);
		}

		/// <summary>
		/// Gives the view a handler to bind for the grid's filter popup event.
		/// </summary>
		public EventHandlerWithParameter OnShowFilterPopup
		{
			get
			{
				return ShowFilterPopup;
			}
		}

		/// <summary>
		/// Gives the view a handler to bind for the grid's unbound column data event.
		/// </summary>
		public EventHandlerWithParameter OnCustomUnboundColumnData
		{
			get
			{
				return GridCellContentDisplayer;
			}
		}

		void ShowFilterPopup(object sender, EventArgs eventArg, object parameter)
		{
		}

		void GridCellContentDisplayer(object sender, EventArgs eventArg, object parameter)
		{
		}
	}
}
