/*
 * Edits the composite materials of one category in a dialog. The constructor wraps the category's
 * non-obsolete materials in items, sorts them by name, and selects the requested one or a freshly
 * created one. It also wires two child view models whose change events mark the dialog dirty.
 * Every selection change ends in SetSelectedMaterial, which pushes the item to the
 * application-category items and to both child view models. New, copy and save first refuse to act
 * while validation errors exist. Save applies all edits and then reconciles the category's
 * material collection and inventory flags with the item list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Resources;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View.Rules;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.Controls;
using Prism.Commands;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Materials.View.Composite
{
	/// <summary>
	/// Holds the working list of items for one composite category until Save copies it back into
	/// the category.
	/// </summary>
	public class CompositeMaterialViewModel : ValidatableViewModel, ILocalValidatable, ICleanupable
	{
		#region Fields

		private CompositeMaterialWindow _view;
        private UserDefinedViewModel _parentViewModel;
        private readonly CompositeMaterialCategoryHandle _materialCategory;
        private List<MaterialPropertyType> _materialPropertyTypes;
        private readonly ObservableCollection<CompositeMaterialItem> _materialItems;
        private CompositeMaterialItem _selectedMaterial;
        private readonly ApplicationCategoryItem[] _appCats;
        private readonly ObservableCollection<ValidationError> _validationErrors;
        private readonly CompositePropertiesViewModel _compositePropertiesViewModel;
        private readonly CompositeElementViewModel _compositeElementViewModel;

		#endregion // Fields

		#region Properties

		/// <summary>
		/// The list is built on the first read only and then kept for the life of this view model,
		/// so later changes to the parent's property types are not reflected.
		/// </summary>
		public List<MaterialPropertyType> MaterialPropertyTypes
		{
			get
			{
				// lazy evaluate since user defined category handle might be a new category
				// created through user defined material setup window
				if (_materialPropertyTypes == null)
					_materialPropertyTypes = _materialCategory.GetEditPropertyTypes(_parentViewModel.PropertyTypes).ToList();
				return _materialPropertyTypes;
			}
		}

		public string Shape
		{
			get { return ShapeItem.Composite.Name; }
		}

		public ObservableCollection<CompositeMaterialItem> MaterialItems
		{
			get { return _materialItems; }
		}

		/// <summary>
		/// Leaving a selected item that has validation errors is refused and _selectedMaterial
		/// stays unchanged. The deferred callback at ContextIdle re-raises PropertyChanged so the
		/// bound selection goes back to the old item, re-validates to refresh the error display,
		/// and shows the errors.
		/// </summary>
		public CompositeMaterialItem SelectedMaterial
		{
			get { return _selectedMaterial; }
			set
			{
				if(!ReferenceEquals(value,_selectedMaterial))
				{
					if(_selectedMaterial != null)
					{
						// validate existing selected material
						var errors = Validate();
                        if (errors != null && errors.Count > 0)
                        {

                            _view.Dispatcher.BeginInvoke(
                                new Action(
                                    delegate
                                    {
                                        OnPropertyChanged("SelectedMaterial");
                                        Validate();
                                        MessageBoxEx.ShowErrorMessages(
                                            Resource.System_Error_ValidatingData,
                                            errors
                                            );
                                    }
                                    ),
                                System.Windows.Threading.DispatcherPriority.ContextIdle,
                                null
                                );
                            return; // cancel setting property
						}
					}
					SetSelectedMaterial(value);
				}
			}
		}

		public bool IsDetailEnabled
		{
			get { return _selectedMaterial != null; }
		}

		public IEnumerable<ApplicationCategoryItem> ApplicationCategoryItems
		{
			get { return _appCats; }
		}

		public string ValidationRulesPath
		{
			// Yields the runtime type name of the selected item, or an empty string when nothing
			// is selected.
			get { return _selectedMaterial == null ? string.Empty : _selectedMaterial.GetType().Name; }
		}

		public ObservableCollection<ValidationError> ValidationErrors
		{
			get { return _validationErrors; }
		}

		public string DocumentName
		{
			// Formats the resource title with the category name.
			get { return String.Format(LormeNix.MaterialManagement.Resources.Resource.UserDefinedMaterialSetupWindow_Title, _materialCategory.Name); }
		}

		public CompositePropertiesViewModel CompositePropertiesViewModel
		{
			get { return _compositePropertiesViewModel; }
		}

		public CompositeElementViewModel CompositeElementViewModel
		{
			get { return _compositeElementViewModel; }
		}

		#endregion // Properties

		#region Commands

		public DelegateCommand NewMaterialCommand { get; private set; }
		public DelegateCommand DeleteMaterialCommand { get; private set; }
		public DelegateCommand CopyMaterialCommand { get; private set; }
		public DelegateCommand ApplyCommand { get; private set; }
        public DelegateCommand<object> ApplicationCategoryToggledCommand { get; private set; }
        public DelegateCommand<object> SelectedApplicationCategoryChangedCommand { get; private set; }

        #endregion // Commands

        #region Constructor

        private List<ApplicationCategoryItem> _selectedAppCats = new List<ApplicationCategoryItem>();

        /// <summary>
        /// idSelectedMaterial chooses the initial selection. If no non-obsolete material has that
        /// Id (for example Guid.Empty), a new material is created and selected instead.
        /// </summary>
        public CompositeMaterialViewModel(CompositeMaterialWindow view,
                                        UserDefinedViewModel parentViewModel,
                                        CompositeMaterialCategoryHandle selectedMaterialCategory,
                                        Guid idSelectedMaterial)
        {
            // Registers the model with MaterialApi before any category or material handle is used
            // below.
            MaterialApi.Instance.RegisterModel();

            _view = view;
            _parentViewModel = parentViewModel;
            _materialCategory = selectedMaterialCategory;
            if (_materialCategory == null)
                throw new ArgumentNullException("Program Error: Selected material category not of type UserDefinedMaterialCategoryHandle");
            _validationErrors = new ObservableCollection<ValidationError>();

            CompositeMaterialItem selectedMaterialItem = null;
            var materialItems = new List<CompositeMaterialItem>();
            // Obsolete materials get no item, so they are hidden from the list. CheckNameUnique
            // still checks their names.
            foreach (CompositeMaterialHandle material in _materialCategory.MaterialCollection.Where(m => !m.IsObsolete))
            {
                var materialItem = CompositeMaterialItem.CreateExisting(this, material);
                materialItems.Add(materialItem);
                if (materialItem.Id == idSelectedMaterial)
                    selectedMaterialItem = materialItem;
            }

            // Uses a case- and culture-sensitive comparison of OriginalName. A new item created
            // below is appended after the sort, so it appears last.
            materialItems.Sort((a, b) => string.Compare(a.OriginalName, b.OriginalName));

			_materialItems = new ObservableCollection<CompositeMaterialItem>(materialItems);

			if (selectedMaterialItem == null)
			{
				var comModel = _materialCategory.CreateCompositeMaterial (MaterialType.CompositeUDM);
				var comItem = CompositeMaterialItem.CreateNew (this, comModel);
				_materialItems.Add(comItem );
				selectedMaterialItem = comItem;
				// A brand-new material counts as an unsaved change, so the dialog opens dirty.
				HasChanges = true;
			}
            _appCats = ApplicationCategoryItem.GetApplicationCategoryItems(this, _parentViewModel.Data.ApplicationCategoryCollection, _materialCategory.ApplicationMaterialCategoryIDs).ToArray();

            // Both child view models must exist before SetSelectedMaterial runs, because it
            // assigns the selection to them.
            _compositePropertiesViewModel = new CompositePropertiesViewModel(_parentViewModel.Container, _parentViewModel.Controller);
            _compositePropertiesViewModel.CompositePropertiesChanged += new EventHandler(OnCompositeValueChanged);

            _compositeElementViewModel = new CompositeElementViewModel(_parentViewModel.Container, _parentViewModel.Controller);
            _compositeElementViewModel.CompositeElementChanged += new EventHandler(OnCompositeValueChanged);

            SetSelectedMaterial(selectedMaterialItem);
            NewMaterialCommand = new DelegateCommand(OnNewMaterial);
            DeleteMaterialCommand = new DelegateCommand(OnDeleteMaterial);
            CopyMaterialCommand = new DelegateCommand(OnCopyMaterial);
            ApplyCommand = new DelegateCommand(OnApplyCommand);
            ApplicationCategoryToggledCommand = new DelegateCommand<object>(OnToggleApplicationCategory);
            SelectedApplicationCategoryChangedCommand = new DelegateCommand<object>(OnSelectedApplicationCategoriesChanged);
        }

		#endregion Constructor

        #region Internal Events

        internal void OnCompositeValueChanged(object sender, EventArgs e)
        {
            HasChanges = true;
        }

		internal void OnMaterialItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			HasChanges = true;
		}

        #endregion

		#region Private Methods

        /// <summary>
        /// Applies the checkbox state to the categories last reported by
        /// SelectedApplicationCategoryChangedCommand. The parameter must be a boxed bool, otherwise
        /// unboxing throws.
        /// </summary>
        private void OnToggleApplicationCategory(object parameter)
        {
            var isSelected = (bool)parameter;
            foreach (var app in _selectedAppCats)
            {
                app.IsSelected = isSelected;
            }
        }

        /// <summary>
        /// Replaces the remembered selection. A parameter that is null, not an
        /// IEnumerable&lt;object&gt;, or empty leaves the list empty. Elements that are not
        /// ApplicationCategoryItem make Cast throw.
        /// </summary>
        private void OnSelectedApplicationCategoriesChanged(object parameter)
        {
            _selectedAppCats.Clear();
            var iselected = parameter as System.Collections.Generic.IEnumerable<object>;
            if (iselected != null && iselected.Any())
            {
                _selectedAppCats.AddRange(iselected.Cast<ApplicationCategoryItem>());
            }
        }

		/// <summary>
		/// Adds the new item at the end of the list, selects it and moves focus to its name field.
		/// </summary>
		private void OnNewMaterial()
		{
			// Check for any existing validation errors
            if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
				return;

			var model = _materialCategory.CreateCompositeMaterial(MaterialType.CompositeUDM);
			var item = CompositeMaterialItem.CreateNew(this, model);
			_materialItems.Add( item);
            SetSelectedMaterial(item);
            OnPropertyChanged("MaterialItems");

            _view.SetFocusOnMaterialName();
            HasChanges = true;
		}

		/// <summary>
		/// Each application category first drops its reference to the deleted material, before the
		/// selection moves.
		/// </summary>
		private void OnDeleteMaterial()
		{
			if(_selectedMaterial == null)
				return;

			foreach (var app in _appCats)
			{
				app.RemoveDeletedMaterial();
			}

			CompositeMaterialItem itemToSelect = _selectedMaterial;
			// Clearing the field first means any write to SelectedMaterial during the removal
			// below skips the validation branch for the item being deleted.
			_selectedMaterial = null;
			// With zero or one item left, the list is emptied and nothing stays selected, so
			// IsDetailEnabled becomes false.
			if (_materialItems.Count < 2)
			{
				_materialItems.Clear();
				itemToSelect = null;
			}
			else
			{
				int item = _materialItems.IndexOf(itemToSelect);
				
				_materialItems.Remove (itemToSelect);
                // Picks the item that now occupies the deleted index, or the new last item.
                // Example with [A,B,C]: deleting C (index 2) leaves Count 2, so index 1 (B) is
                // chosen. Deleting A (index 0) chooses the new index 0, which is B.
                if (item == _materialItems.Count)
                    --item;
				itemToSelect = _materialItems[item];
			}

			SetSelectedMaterial(itemToSelect);
			OnPropertyChanged("MaterialItems");

			HasChanges = true;
		}

		/// <summary>
		/// The set of names covers every handle in the category (obsolete and not-yet-saved
		/// deletions included) plus all current items, so the generated copy name clashes with none
		/// of them.
		/// </summary>
		private void OnCopyMaterial()
		{
			if (_selectedMaterial == null)
				return;

			// Check for any existing validation errors
            if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
                return;

            // Get all existing names
            var names = new HashSet<string>(_materialCategory.MaterialCollection.Select(mi => mi.OriginalName));
            names.UnionWith(_materialItems.Select(mi => mi.OriginalName));


            var name = StringHelper.GenerateIncrementalName(_selectedMaterial.OriginalName, names, false);
            var item = _selectedMaterial.Copy(this, name);

			_materialItems.Add( item);
			// Sets the field directly rather than through the SelectedMaterial setter, so the
			// source item is not validated again.
			_selectedMaterial = item;
			OnPropertyChanged( "SelectedMaterial");
			OnPropertyChanged("IsDetailEnabled");

			// update lines list
			foreach (var cat in _appCats)
			{
				// Each category copies its material Id entries to the new Id before
				// UpdateApplications assigns the selection.
				cat.CopyMaterialID(_selectedMaterial.Id, _materialCategory.Id);
			}

			OnPropertyChanged("MaterialItems");

            _view.SetFocusOnMaterialName();
			UpdateApplications();
			_compositePropertiesViewModel.SelectedMaterial = _selectedMaterial;
			_compositeElementViewModel.SelectedMaterial = _selectedMaterial;

            HasChanges = true;

		}

		/// <summary>
		/// HasChanges is cleared only when Save succeeds.
		/// </summary>
		private void OnApplyCommand()
		{
			if (Save() == true)
			{
				HasChanges = false;
			}
		}

		/// <summary>
		/// Returns false and writes nothing while validation errors exist. The order is: add new
		/// property types, apply the category lines, apply each item to its model, then reconcile
		/// the category's collection.
		/// </summary>
		public bool Save()
		{
			if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
				return false;

			// Add new property types
			foreach (var prop in _compositePropertiesViewModel.AddedPropertyTypes)
            {
                // Contains prevents a property type already in the shared collection from being
                // added twice.
                if (!_parentViewModel.Data.CompositePropertyTypeCollection.Contains(prop))
                {
                    _parentViewModel.Data.CompositePropertyTypeCollection.Add(prop);
                }
            }

			// Update material Id for associated lines
			foreach (ApplicationCategoryItem line in _appCats)
			{
				line.Apply ();
			}

			// update models from view models
			foreach (CompositeMaterialItem item in _materialItems)
			{
				item.Apply();
			}

			// get data to update and remove obsolete materials 
			var inv = this._parentViewModel.Block.InventoryCollection[_materialCategory.Id];
			var idItems = new HashSet<Guid>(_materialItems.Select(item => item.Id));
			// ToArray takes a snapshot, because handles are removed from the same collection
			// inside the loop. Example: collection {A,B} and items {B,C} remove A and set inv[A]
			// to false.
			foreach (var handle in _materialCategory.MaterialCollection.Where(handle => !idItems.Contains(handle.Id)).ToArray())
			{
				inv[handle.Id] = false;
				_materialCategory.MaterialCollection.Remove(handle);
			}

			// Ids are re-read after the removals. Items with no handle yet (new or copied ones)
			// are added and flagged true; in the example, C is added and inv[C] becomes true,
			// while B is left as it was.
			var idHandles = new HashSet<Guid>(_materialCategory.MaterialCollection.Select(handle => handle.Id));
			// make changes to _materialCategory
			foreach (var item in _materialItems.Where(item => !idHandles.Contains(item.Id)))
			{
				_materialCategory.MaterialCollection.Add(item.Material);
				inv[item.Material.Id] = true;
			}

			return true;
		}

		private void UpdateApplications()
		{
			// Guid.Empty tells every category that no material is selected.
			var id = _selectedMaterial == null ? Guid.Empty : _selectedMaterial.Id;
			foreach (var cat in _appCats)
				cat.SetMaterialID(id, _materialCategory.Id);
		}

        /// <summary>
        /// Skips validation of the previous item. It is used where the old selection is new, gone
        /// or already checked.
        /// </summary>
        private void SetSelectedMaterial(CompositeMaterialItem value)
        {
            _selectedMaterial = value;
            OnPropertyChanged("SelectedMaterial");
            OnPropertyChanged("IsDetailEnabled");
            UpdateApplications();

            _compositePropertiesViewModel.SelectedMaterial = _selectedMaterial;
            _compositeElementViewModel.SelectedMaterial = _selectedMaterial;
        }

        #region ILocalValidation

		/// <summary>
		/// Only NameUniqueValidationRule is handled here; every other rule passes.
		/// </summary>
		public bool DoLocalValidate(object value, RuleBase rule)
		{
			if (rule is NameUniqueValidationRule)
			{
				return CheckNameUnique(value);
			}
			return true;
		}

		/// <summary>
		/// All three checks compare names case-insensitively in the current culture.
		/// </summary>
		private bool CheckNameUnique(object value)
		{
			var name = (string)value;
			// check items
			if (_materialItems.Where(mat => string.Compare(mat.OriginalName, name, true, System.Globalization.CultureInfo.CurrentCulture) == 0).Count() > 1)
				return false;

			// check existing
			if (_materialCategory.MaterialCollection.Any(mat => mat.IsObsolete && string.Compare(mat.OriginalName, name, true, System.Globalization.CultureInfo.CurrentCulture) == 0))
				return false;

			var idItems = new HashSet<Guid>(_materialItems.Select(item => item.Id));
			// Also rejects names of handles that have no item, such as materials deleted in this
			// session but not yet saved. ToArray takes a snapshot before filtering.
			if (_materialCategory.MaterialCollection.ToArray().Where(handle => !idItems.Contains(handle.Id)).Any(mat => string.Compare(mat.OriginalName, name, true, System.Globalization.CultureInfo.CurrentCulture) == 0))
				return false;

			return true;
		}
        #endregion

		#endregion // Private Methods

		#region ICleanupable

		/// <summary>
		/// Unsubscribes from both child view models, but calls Cleanup only on the element view
		/// model.
		/// </summary>
		public void Cleanup()
		{
			_compositeElementViewModel.CompositeElementChanged -= OnCompositeValueChanged;
			_compositePropertiesViewModel.CompositePropertiesChanged -= OnCompositeValueChanged;
			_compositeElementViewModel.Cleanup();
		}

		#endregion // ICleanupable
	}
}
