/*
 * Drives an editor for one composite material's properties. It lists the material's ordinary
 * properties followed by its composite (formula) properties, lets the user add and delete
 * composite properties, and reports every edit through HasChanges and the
 * CompositePropertiesChanged event. Setting SelectedMaterial clears the cached category and
 * rebuilds PropertyItems. Initialize finds the material for a V4 material, hides the modifiable
 * column and the button bar, and turns on formula evaluation. When a UserDefinedComposite was
 * supplied, each item change copies all item values back into it and publishes a DataChangedEvent
 * through the controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.UserControls;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using Prism.Commands;
using Unity;

namespace LormeNix.Materials.View.Composite
{
    /// <summary>
    /// This class defines the "Composite Properties" view model. It is responsible for driving the performance of the "Composite Properties" view.
    /// </summary>
    public class CompositePropertiesViewModel : ValidatableViewModel
    {
        #region Fields

        private readonly IUnityContainer _container;
        private readonly MMSController _controller;
        private CompositePropertiesUserControl _view;
        private CompositeMaterialItem _selectedMaterial;
        /// <summary>
        /// Cache behind the _materialCategory property; the SelectedMaterial setter resets it to
        /// null and Initialize sets it directly.
        /// </summary>
        private CompositeMaterialCategoryHandle __materialCategory;
        /// <summary>
        /// Composite property types created by OnNewProperty that are not in the data handle's
        /// collection; LoadPropertyItems falls back to this list so their values still get items
        /// after a reload.
        /// </summary>
        private List<CompositePropertyTypeHandle> _addedPropertyTypes;
        private ObservableCollection<CompositePropertyItem> _propertyItems;
        private CompositePropertyItem _selectedPropertyItem;
        private FormulaLookUpViewModel _formulaLookUpViewModel;
        /// <summary>
        /// Set by Initialize; while it is null no formula is evaluated.
        /// </summary>
        private IEnumerable<IDynamicPropertyCalculator> _calculators;
        /// <summary>
        /// Starts true; Initialize sets it to false, which is also what turns on formula evaluation
        /// in LoadPropertyItems and OnFormulaChanged.
        /// </summary>
        private bool _showModifiableColumn;
        private Visibility _buttonBarVisibility;

        /// <summary>
        /// Null unless Initialize received a UserDefinedComposite; while null,
        /// OnItemPropertyChanged neither copies values back nor publishes.
        /// </summary>
        private UserDefinedComposite _v4Material;

        #endregion

        #region Properties


        /// <summary>
        /// Get the Unity container.
        /// </summary>
        public IUnityContainer Container
        {
            get { return _container; }
        }

        /// <summary>
        /// Gets or sets the selected Material.
        /// </summary>
        public CompositeMaterialItem SelectedMaterial
        {
            get { return _selectedMaterial; }
            set
            {
                // Reference comparison: assigning the same instance again neither clears the cache
                // nor reloads the items.
                if (ReferenceEquals(value, _selectedMaterial))
                    return;

                _selectedMaterial = value;
                // Cleared before LoadPropertyItems so that the category lookup there uses the new
                // material.
                this.__materialCategory = null;
                OnPropertyChanged("SelectedMaterial");

                LoadPropertyItems();
            }
        }

        /// <summary>
        /// Gets the composite material category associated with the currently selected material.
        /// </summary>
        private CompositeMaterialCategoryHandle _materialCategory
        {
            get
            {
                // The cached category is cleared whenever SelectedMaterial changes, so it always
                // belongs to the current material.
                if (this.__materialCategory != null) 
                    return this.__materialCategory;

                if( _selectedMaterial == null )
                    return null;

                DataHandle dataHandle = MaterialApi.Instance.DataHandle;
                // Looked up by the material's category id; a missing category, or one that is not
                // a composite category, gives null, and LoadPropertyItems then builds an empty
                // list.
                this.__materialCategory = dataHandle.MaterialCategoryCollection.Find(_selectedMaterial.Material.MaterialCategoryID) as CompositeMaterialCategoryHandle;
                return this.__materialCategory;
            }
        }

        /// <summary>
        /// Gets the newly added property types (not yet completed) that exist in this view model.
        /// </summary>
        public IEnumerable<CompositePropertyTypeHandle> AddedPropertyTypes
        {
            get { return _addedPropertyTypes; }
        }

        /// <summary>
        /// Gets or sets the composite properties view.
        /// </summary>
        public ObservableCollection<CompositePropertyItem> PropertyItems
        {
            get { return _propertyItems; }
            set
            {
                if (ReferenceEquals(value, _propertyItems))
                    return;

                _propertyItems = value;
                OnPropertyChanged("PropertyItems");
            }
        }

        /// <summary>
        /// Gets or sets the selected property item.
        /// </summary>
        public CompositePropertyItem SelectedPropertyItem
        {
            get { return _selectedPropertyItem; }
            set
            {
                if (ReferenceEquals( value, _selectedPropertyItem))
                    return;
                _selectedPropertyItem = value;
                OnPropertyChanged("SelectedPropertyItem");
                // CanDeleteProperty depends on the selection, so its notification is raised
                // together with it.
                OnPropertyChanged("CanDeleteProperty");
            }
        }

        /// <summary>
        /// Gets whether the selected property can be deleted.
        /// </summary>
        public bool CanDeleteProperty
        {
            // Only composite properties can be deleted; an ordinary material property or no
            // selection gives false.
            get { return _selectedPropertyItem != null && _selectedPropertyItem.IsCompositeProperty; }
        }

        /// <summary>
        /// Gets the formula look up view model.
        /// </summary>
        public FormulaLookUpViewModel FormulaLookUpViewModel
        {
            get
            {
                if (_formulaLookUpViewModel == null)
                {
                    // Resolved from the container on first use and initialized once; the same
                    // instance is passed to every composite item.
                    _formulaLookUpViewModel = this._container.Resolve<FormulaLookUpViewModel>();
                    _formulaLookUpViewModel.Initialize();
                }
                return _formulaLookUpViewModel;
            }
        }

        /// <summary>
        /// Get the available property calculators.
        /// </summary>
        public IEnumerable<IDynamicPropertyCalculator> Calculators
        {
            get { return _calculators; }
        }

        public bool ShowModifiableColumn
        {
            get { return _showModifiableColumn; }
            set
            {
                if (value == _showModifiableColumn) 
                    return;
                _showModifiableColumn = value;
                OnPropertyChanged("ShowModifiableColumn");
            }
        }

        /// <summary>
        /// Gets whether details can be changed.
        /// </summary>
        public bool IsDetailEnabled
        {
            // There is no setter, and the SelectedMaterial setter does not notify this property;
            // Initialize raises its notification after loading the material.
            get { return _selectedMaterial != null; }
        }

        public Visibility ButtonBarVisibility
        {
            // Visible by default; only Initialize changes it, to Collapsed.
            get { return _buttonBarVisibility; }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the "new property" command.
        /// </summary>
        public DelegateCommand NewPropertyCommand { get; private set; }

        /// <summary>
        /// Gets the "delete property" command.
        /// </summary>
        public DelegateCommand DeletePropertyCommand { get; private set; }

        /// <summary>
        /// Gets the formula command.
        /// </summary>
        public DelegateCommand<object> FormulaChangedCommand { get; private set; }

        /// <summary>
        /// "Composite properties changed" event
        /// </summary>
        public System.EventHandler CompositePropertiesChanged;

        #endregion
        

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositePropertiesViewModel"/> class.
        /// </summary>
        public CompositePropertiesViewModel(IUnityContainer container, MMSController controller)
        {
            this._container = container;
            this._controller = controller;

            _addedPropertyTypes = new List<CompositePropertyTypeHandle>();
            _showModifiableColumn = true;
            _buttonBarVisibility = Visibility.Visible;

            // add callbacks
            NewPropertyCommand = new DelegateCommand(OnNewProperty);
            DeletePropertyCommand = new DelegateCommand( OnDeleteProperty );
            FormulaChangedCommand = new DelegateCommand<object>(OnFormulaChanged);
        }

        private void OnCompositePropertiesChanged()
        {
            // The null-conditional call lets changes go ahead when nothing is subscribed.
            CompositePropertiesChanged?.Invoke( this, new EventArgs() );
        }

        #region Methods and Event Handers

        /// <summary>
        /// Initialize and set the data context to this instance.
        /// </summary>
        public void Init( CompositePropertiesUserControl view )
        {
            this._view = view;
            // Covers the case where Initialize ran before the view loaded; when the view is
            // already set, Initialize hides the column itself, so the column ends up hidden in
            // either order.
            if (!_showModifiableColumn)
                _view._modifiableTemplateColumn.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Initialize the composite properties view model with the given material.
        /// </summary>
        /// <param name="v4Material">V4 material that is being edited.</param>
        /// <param name="calculators">Calculators that may be used.</param>
        public void Initialize(IMaterial v4Material, IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            // A material of any other type leaves this null, so later edits are not copied back or
            // published.
            _v4Material = v4Material as UserDefinedComposite;

            // retain the calculators
            _calculators = calculators;
            // Set before the material is loaded so that LoadPropertyItems, run from the
            // SelectedMaterial setter, already evaluates formulas.
            ShowModifiableColumn = false;
            if (_view != null)
                _view._modifiableTemplateColumn.Visibility = Visibility.Hidden;

            DataHandle dataHandle = MaterialApi.Instance.DataHandle;
            CompositeMaterialCategoryHandle materialCategory = dataHandle.MaterialCategoryCollection.Find(v4Material.MaterialCategoriesId) as CompositeMaterialCategoryHandle;
            // If the category or the material is not found, the method stops here, with the
            // calculators and column state already set, and SelectedMaterial keeps its previous
            // value.
            if (materialCategory == null)
                return;

            CompositeMaterialHandle material = materialCategory.FindMaterial(v4Material.Id) as CompositeMaterialHandle;
            if (material == null)
                return;

            // The edit property types of the category are resolved against the global property
            // type collection and used to build the material item.
            List<MaterialPropertyType> propTypes = materialCategory.GetEditPropertyTypes(dataHandle.PropertyTypeCollection).ToList();
            // This assignment clears the category cache and reloads PropertyItems.
            SelectedMaterial = CompositeMaterialItem.CreateExisting(propTypes, material);
            OnPropertyChanged("IsDetailEnabled");

            // Hide the button bar
            _buttonBarVisibility = Visibility.Collapsed;
            OnPropertyChanged("ButtonBarVisibility");

            // Stored after the load, so the cache holds the category found from the V4 material's
            // category id.
            this.__materialCategory = materialCategory;
        }


        /// <summary>
        /// Load material property items
        /// </summary>
        private void LoadPropertyItems()
       {
           List<CompositePropertyItem> propertyItems = new List<CompositePropertyItem>();
            CompositePropertyItem selectedPropertyItem = null;

            // create all the property types (non-composite)
            if( _selectedMaterial != null && _materialCategory != null )
            {
                DataHandle dataHandle = MaterialApi.Instance.DataHandle;
                CompositeMaterialCategoryHandle category = _materialCategory;
                PropertyTypeCollection propTypeColl = dataHandle.PropertyTypeCollection;
                PropertyDefinitionCollection propDefColl = category.PropertyDefinitionCollection;

                // create non-composite properties first...
                foreach( PropertyEditHandle prop in _selectedMaterial.MaterialProperties )
                {
                    CompositePropertyItem item = new CompositePropertyItem( prop, propTypeColl, propDefColl );
                    // Every item is subscribed, so an edit to any of them marks changes and, for a
                    // V4 material, syncs values.
                    item.PropertyChanged += OnItemPropertyChanged;
                    propertyItems.Add( item );
                }

                // Material properties are sorted by name with culture-sensitive String.Compare;
                // composite properties are sorted on their own and appended, so material names
                // Density and Alpha plus composite names Beta and Aaa give Alpha, Density, Aaa,
                // Beta.
                propertyItems.Sort((CompositePropertyItem a, CompositePropertyItem b) => String.Compare(a.Name, b.Name));

                // .. then load the composite properties
                List<CompositePropertyItem> compositeItems = new List<CompositePropertyItem>();
                foreach (var propValue in _selectedMaterial.CompositePropertyValues)
                {
                    // look for existing property (permanent)
                    CompositePropertyTypeHandle propType =
                        dataHandle.CompositePropertyTypeCollection.Find(propValue.CompositePropertyTypeId);
                    // A type that is not in the permanent collection is looked up among those
                    // added in this session; a value whose type is in neither gets no item.
                    if (propType == null)
                    {
                        // look for added property (non-permanent)
                        propType =
                            this._addedPropertyTypes.FirstOrDefault(
                                pt => pt.Id == propValue.CompositePropertyTypeId);
                        if (propType == null)
                        {
                            continue;
                        }
                    }

                    // add an item for it
                    CompositePropertyItem item = new CompositePropertyItem(propType, propValue,
                        FormulaLookUpViewModel);
                    item.PropertyChanged += OnItemPropertyChanged;
                    compositeItems.Add(item);

                }

                compositeItems.Sort((CompositePropertyItem a, CompositePropertyItem b) =>
                    String.Compare(a.Name, b.Name));
                propertyItems.AddRange(compositeItems);

                // Select the first item in the list
                selectedPropertyItem = propertyItems.FirstOrDefault();
            }

            // Set the ItemVm
            PropertyItems = new ObservableCollection<CompositePropertyItem>(propertyItems);

            // Calculates only when the column is hidden and calculators exist.
            if (!_showModifiableColumn && Calculators != null)
                propertyItems.ForEach(cpi => this.CalculatePropertyValue(cpi));

            // select first item
            SelectedPropertyItem = selectedPropertyItem;
        }

        /// <summary>
        /// Handle a new property
        /// </summary>
        private void OnNewProperty()
        {
            // Opened with an empty name and description; if the dialog does not return true,
            // nothing changes.
            CompositePropertyWindow window = new CompositePropertyWindow(this, String.Empty, String.Empty);
            MaterialManagementUIHelpers.SetParentWinHnd(window, IntPtr.Zero);
            bool? result = window.ShowDialog();
            if (!result.HasValue || !result.Value)
                return;

            CompositePropertyTypeHandle propType = new CompositePropertyTypeHandle()
            {
                Name = window.PropertyName,
                Description = window.PropertyDescription,
            };
            // Kept so that a later LoadPropertyItems can still resolve this type, since it is not
            // in the data handle's collection.
            _addedPropertyTypes.Add(propType);

            CompositePropertyValueHandle propValue = new CompositePropertyValueHandle( propType.Id, false );
            // The value is linked to the new type through its Id and added to the material before
            // the item is created.
            _selectedMaterial.AddCompositePropertyValue(propValue);

            CompositePropertyItem item = new CompositePropertyItem(propType, propValue, this.FormulaLookUpViewModel);
            item.PropertyChanged += OnItemPropertyChanged;
            // The item is appended at the end, not at its sorted position; the order is only
            // restored on the next reload.
            _propertyItems.Add(item);
            this.SelectedPropertyItem = item;
            OnPropertyChanged( "PropertyItems" );

            this.HasChanges = true;
            OnCompositePropertiesChanged();
        }

        private void OnItemPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // Any property change on any item marks changes and raises CompositePropertiesChanged;
            // the sync below runs only for a V4 material.
            HasChanges = true;
            OnCompositePropertiesChanged();

            // V4 only
            if( _v4Material == null )
                return;

            // Sync the material values in the V4 material
            foreach (CompositePropertyItem item in _propertyItems )
            {
                // Every item is copied, not just the sender. Material properties match on
                // MaterialPropertyTypeId, composite properties match on CompositePropertyTypeId,
                // and items with no matching V4 value are skipped.
                if (item.IsMaterialProperty)
                {
                    IMaterialPropertyValue material =
                        _v4Material.MaterialPropertyValues.FirstOrDefault( v => v.PropertyId == item.MaterialPropertyTypeId );
                    if (material != null)
                        material.Value = item.InternalValue;
                }
                else if (item.IsCompositeProperty)
                {
                    IMaterialPropertyValue composite =
                        _v4Material.CompositeMaterialPropertyValues.FirstOrDefault( v => v.PropertyId == item.CompositePropertyTypeId );
                    if (composite != null)
                        composite.Value = item.InternalValue;
                }
            }

            // Publish a data changed event
            this._controller.Publish<DataChangedEvent, DataChangedEventArgs>( new DataChangedEventArgs( this, _v4Material, Guid.Empty ) );
        }

        private void OnDeleteProperty()
        {
            // An ordinary material property, or no selection, is never deleted.
            if (_selectedPropertyItem == null || _selectedPropertyItem.IsMaterialProperty)
                return;

            // The value is removed from the material before the index lookup, so it is removed
            // even when the item is not found in the collection.
            _selectedMaterial.RemoveCompositePropertyValue(_selectedPropertyItem.CompositePropertyValue);

            int index = this._propertyItems.IndexOf(_selectedPropertyItem);
            if (index < 0)
                return;

            this._propertyItems.RemoveAt(index);
            // The selection moves to the item that took the removed one's place, or to the last
            // item when the removed one was last. With four items, removing index 1 selects the
            // new index 1, removing index 3 selects index 2, and removing the only item leaves
            // null.
            this.SelectedPropertyItem = (index == this._propertyItems.Count) ? _propertyItems.LastOrDefault() : _propertyItems[index];
            OnPropertyChanged("PropertyItems");

            this.HasChanges = true;
            OnCompositePropertiesChanged();
        }

        private void OnFormulaChanged(object parameter)
        {
            CompositePropertyItem item = parameter as CompositePropertyItem;
            // Same condition as in LoadPropertyItems: both the hidden column and a non-null
            // calculator set are required.
            if (this._showModifiableColumn || this.Calculators == null || item == null)
                return;

            this.CalculatePropertyValue( item );
        }

        private void CalculatePropertyValue(CompositePropertyItem propertyItem)
        {
            // Items without a formula keep their current value.
            if (propertyItem.Formula == null)
                return;

            Result result = propertyItem.Formula.CalculateResult(Calculators);
            // When the result has an error, the previous Value is kept; otherwise the result is
            // converted to a string and stored.
            if (!result.HasError)
                propertyItem.Value = Convert.ToString(result);
        }

        #endregion
    }
}
