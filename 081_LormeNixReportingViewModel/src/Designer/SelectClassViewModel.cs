/*
 * Lets the user pick a class from the code-module assemblies, shown as a tree of module, then
 * optional Published/Available categories, then class leaves. Loading uses reflection: each
 * assembly yields a ModuleDescriptor, which holds two ClassCategory views over ClassDescriptor
 * instances. The filter, namespace and published-only toggles push their state down into every
 * module and then call RefreshItems, which refreshes the views and raises Modules.
 * TreeSelectionChangedCommand tracks the selection and its title and description. OkCommand closes
 * the dialog only when a class leaf is selected.
 */
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.ViewModel.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Attributes;
using System.Reflection;
using System;

namespace LormeNix.Reporting.ViewModel.Designer
{
	internal class SelectClassViewModel : BaseViewModel
	{
		#region Private Fields

		private List<ModuleDescriptor> _modules;
		private SelectionClassTreeViewItem _selectedItem;
		private string _selectedItemDescription;
		private string _selectedItemTitle;
		private string _filterCriteria;
		private bool _showNamespace;
		private bool _showOnlyPublishedClasses;
		private bool _displayCategories;
		private System.Windows.Input.ICommand _OkCommand;

		#endregion //Private Fields
		#region Constructors

		/// <summary>
		/// _modules must exist before LoadClasses, which clears and fills it.
		/// </summary>
		public SelectClassViewModel(ObservableCollection<DesignCodeModule> codeModules, string selectedClassFullName)
		{
			_modules = new List<ModuleDescriptor>();
			LoadClasses(codeModules, selectedClassFullName);

			TreeSelectionChangedCommand = new DelegateCommand(OnTreeSelectionChanged);
		}

		#endregion //Constructors
		#region Public Properties

		public List<ModuleDescriptor> Modules
		{
			get { return _modules; }
		}

		/// <summary>
		/// True when at least one loaded module has a published class; it then switches every
		/// module into category mode.
		/// </summary>
		public bool DisplayCategories
		{
			get { return _displayCategories; }
		}

		public bool ShowNamespace
		{
			get { return _showNamespace; }
			// Name filtering and sorting switch between FullName and DisplayName. If the previous
			// selection is still visible afterwards, it is applied again so the title and
			// description stay in step.
			set 
			{
				if (_showNamespace != value)
				{
					_showNamespace = value;
					SelectionClassTreeViewItem currentSelection = _selectedItem;
					FilterClassesByName();
					SortClassesByName();
					RefreshItems();
					if (currentSelection != null && currentSelection.IsVisible)
					{
						OnTreeSelectionChanged(currentSelection);
					}
				}
			}
		}

		public bool ShowOnlyPublishedClasses
		{
			get { return _showOnlyPublishedClasses; }
			set
			{
				if (_showOnlyPublishedClasses != value)
				{
					_showOnlyPublishedClasses = value;
					SelectionClassTreeViewItem currentSelection = _selectedItem;
					UpdateVisibleCategories();
					RefreshItems();
					// Only the item's IsSelected flag is cleared here; SelectedItem itself is not
					// changed.
					if (currentSelection != null && _showOnlyPublishedClasses && !currentSelection.IsPublished)
					{
						currentSelection.IsSelected = false;
					}
				}
			}
		}

		public string FilterCriteria
		{
			get { return _filterCriteria; }
			set
			{
				if (_filterCriteria != value)
				{
					_filterCriteria = value;
					// Raised before filtering, then the new text is applied to every module's
					// categories.
					OnPropertyChanged("FilterCriteria");
					SelectionClassTreeViewItem currentSelection = _selectedItem;
					FilterClassesByName();
					RefreshItems();
					// A class hidden by the new filter is deselected. An item that is still
					// visible keeps its selection.
					if (currentSelection!=null && !currentSelection.IsVisible)
					{
						currentSelection.IsSelected = false;
					}
				}
			}
		}

		public SelectionClassTreeViewItem SelectedItem
		{
			get { return _selectedItem; }
			set 
			{ 
				if (_selectedItem !=value)
				{
					_selectedItem = value;
					OnPropertyChanged("SelectedItem");
				}
			}
		}

		/// <summary>
		/// Null while a module or category node is selected.
		/// </summary>
		public ClassDescriptor SelectedClass
		{
			get { return _selectedItem as ClassDescriptor; }
		}

		public string SelectedItemDescription
		{
			get { return _selectedItemDescription; }
		}

		public string SelectedItemTitle
		{
			get { return _selectedItemTitle; }
		}

		public System.Windows.Input.ICommand OkCommand
		{
			get
			{
				if (_OkCommand == null)
				{
					_OkCommand = new OkCmd(this);
				}
				return _OkCommand;
			}
		}

		public DelegateCommand TreeSelectionChangedCommand { get; private set; }

		#endregion // Public Properties
		#region Private Methods

		/// <summary>
		/// Modules with a non-null AssociatedCriCounts are skipped. DisplayCategories is set on
		/// each module only after all modules are loaded, because that setter builds the module's
		/// Children. Until then Children is null.
		/// </summary>
		private void LoadClasses(ObservableCollection<DesignCodeModule> codeModules, string selectedClassFullName)
		{
			_displayCategories = false;
			_modules.Clear();

			foreach (DesignCodeModule designCodeModule in codeModules)
			{
				if(designCodeModule.AssociatedCriCounts == null)
					LoadClasses(designCodeModule.CodeModule, selectedClassFullName);
			}

			foreach (ModuleDescriptor module in _modules)
			{
				module.DisplayCategories = _displayCategories;
			}
		}

		/// <summary>
		/// Any exception while loading or reflecting goes to ExceptionHelper and no module is added
		/// for that assembly. SortClassesByName still runs over the modules already loaded.
		/// </summary>
		private void LoadClasses(string assemblyName, string selectedClassFullName)
		{
			try
			{
				System.Type[] types = System.Reflection.Assembly.LoadFrom(assemblyName).GetTypes();
				Type[] noArgTypes = new Type[] { };
				Func<string, string> localizer = null;
				bool localizerFound = false;
				// Uses the first localizer found among the public static methods declared on
				// public classes; both loops stop at the first match. If none is found, localizer
				// stays null, and ClassDescriptor then shows raw resource keys.
				foreach (Type type in types.Where(t => t.IsClass && t.IsPublic))
				{
					var candidateMethods = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Static);

					if (candidateMethods.Length > 0)
					{
						foreach(var method in candidateMethods)
						{
							if (CodeModuleMetadata.TryFindLocalizerMethod(method, out localizer))
							{
								localizerFound = true;
								break;
							}
						}

						if (localizerFound ==true)
						{
							break;
						}
					}
				}

				var moduleDescriptor = new ModuleDescriptor(assemblyName, localizer);


				// Together these bit tests keep only top-level public types that are not abstract
				// and not interfaces. Nested types fail either the Public bit or the Nested bits.
				// The type must also have a public parameterless constructor and must not be
				// marked HideInExpressionEditor.
				foreach (Type type in types.Where(t => (t.Attributes & TypeAttributes.Public) == TypeAttributes.Public
					&& (t.Attributes & TypeAttributes.Abstract) == 0
					&& (t.Attributes & TypeAttributes.NestedFamily) == 0
					&& (t.Attributes & TypeAttributes.NestedPublic) == 0
					&& (t.Attributes & TypeAttributes.ClassSemanticsMask) == 0
					&& t.GetConstructor(noArgTypes) != null
					&& !t.HasAttribute<HideInExpressionEditorAttribute>()))
				{
					// Exact, case-sensitive match with the caller's full name, so the previous
					// choice starts out selected.
					bool isSelected = type.FullName == selectedClassFullName;
					
					moduleDescriptor.AddClass(type, isSelected);
				}

				// ORs across modules, so one module with a published class enables categories for
				// all modules.
				_displayCategories |= moduleDescriptor.HasPublishedClasses;
				_modules.Add(moduleDescriptor);
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
			}
			SortClassesByName();
		}
		
		private void OnTreeSelectionChanged(object parameter)
		{
			// A parameter that is not a tree item gives a null selection with an empty title and
			// description. Both change notifications are raised anyway, because these fields have
			// no setters.
			SelectionClassTreeViewItem selectedItem = parameter as SelectionClassTreeViewItem;
			this.SelectedItem = selectedItem;
			_selectedItemDescription = string.Empty;
			_selectedItemTitle = string.Empty;
			if (selectedItem != null)
			{
				_selectedItemTitle = selectedItem.DisplayName;
				_selectedItemDescription = selectedItem.Description;
			}
			OnPropertyChanged("SelectedItemDescription");
			OnPropertyChanged("SelectedItemTitle");
		}

		private void UpdateVisibleCategories()
		{
			foreach (ModuleDescriptor module in _modules)
			{
				module.ShowOnlyPulishedCategory = _showOnlyPublishedClasses;
			}
		}

		private void FilterClassesByName()
		{
			foreach (ModuleDescriptor module in _modules)
			{
				module.FilterClasses(_filterCriteria, _showNamespace);
			}
		}

		private void SortClassesByName()
		{
			foreach (ModuleDescriptor module in _modules)
			{
				module.SortClasses(_showNamespace);
			}
		}

		/// <summary>
		/// Modules is raised after all views are refreshed, so bindings see the final Children of
		/// each module.
		/// </summary>
		private void RefreshItems()
		{
			foreach (ModuleDescriptor module in _modules)
			{
				module.RefreshDisplayItems();
			}
			OnPropertyChanged("Modules");
		}

		#endregion // Private Methods

		#region Private Classes

		private class OkCmd : BaseCommand<SelectClassViewModel>
		{
			public OkCmd(SelectClassViewModel viewModel)
				: base(viewModel)
			{ }

			/// <summary>
			/// Modules and categories cannot be confirmed; only a ClassDescriptor leaf enables OK.
			/// </summary>
			public override bool CanExecute(object parameter)
			{
				return ViewModel.SelectedItem is ClassDescriptor;
			}

			public override void Execute(object parameter)
			{
				if (ViewModel.SelectedItem is ClassDescriptor)
				{
					ViewModel.Close(true);
				}
			}
		}
		
		#endregion // Private Classes

		/// <summary>
		/// Common base for tree nodes. An empty or null display name falls back to the full name,
		/// so a module built with an empty display name shows its assembly path.
		/// </summary>
		public abstract class SelectionClassTreeViewItem : BaseObservable
		{
			private string _fullName;
			private string _displayName;
			private string _description;
			private bool _isSelected;
			private bool _isPublished;

			public abstract bool IsVisible { get; set; }
			public abstract ListCollectionView Children { get; }

			public virtual string DisplayName
			{
				get { return _displayName; }
			}

			public virtual string FullName
			{
				get { return _fullName; }
			}

			public virtual string Description
			{
				get { return _description; }
			}
			public virtual bool IsSelected
			{
				get { return _isSelected; }
				set
				{
					if (_isSelected != value)
					{
						_isSelected = value;
						OnPropertyChanged("IsSelected");
					}
				}
			}

			public virtual bool IsPublished
			{
				get { return _isPublished; }
			}

			public SelectionClassTreeViewItem(string fullName, string displayName, string description, bool isPublished)
			{
				_fullName = fullName;
				_displayName = string.IsNullOrEmpty(displayName) ? fullName : displayName;
				_description = description;
				_isPublished = isPublished;
				_isSelected = false;
			}
		}

		/// <summary>
		/// A tree root for one assembly. Its Children are either the non-empty categories or, in
		/// flat mode, the available category's class view directly.
		/// </summary>
		internal class ModuleDescriptor : SelectionClassTreeViewItem
		{
			private string _assembly;
			private bool _isVisible;
			private bool _showOnlyPulishedCategory;
			private bool _displayCategories;
			private ListCollectionView _items;
			private ClassCategory _publishedClassesCategory;
			private ClassCategory _availableClassesCategory;

			private Func<string, string> _localizer;

			public string Assembly
			{
				get { return _assembly; }
			}

			/// <summary>
			/// Hides the available category and rebuilds Children without it. This has no effect in
			/// flat mode, where Children is the available classes view either way.
			/// </summary>
			public bool ShowOnlyPulishedCategory
			{
				get { return _showOnlyPulishedCategory; }
				set 
				{
					if (_showOnlyPulishedCategory != value)
					{
						_showOnlyPulishedCategory = value;
						_availableClassesCategory.IsRequested = !_showOnlyPulishedCategory;
						DefineClassCategories();
					}
				}
			}

			public bool HasPublishedClasses
			{
				get { return !_publishedClassesCategory.IsEmpty; }
			}

			public bool DisplayCategories
			{
				get { return _displayCategories; }
				// Always rebuilds Children, even when the value does not change.
				set { _displayCategories = value; DefineClassCategories(); }
			}

			public override ListCollectionView Children
			{
				get { return _items; }
			}

			public ModuleDescriptor(string assemblyPath, Func< string, string> localizer)
				: base(assemblyPath, string.Empty, string.Empty, true)
			{
				_assembly = assemblyPath;
				_localizer = localizer;
				_isVisible = true;
				_publishedClassesCategory = new ClassCategory(ReportingResourceHelper.GetResourceString("ClassSelection_PublishedClasses_DisplayName"),
																ReportingResourceHelper.GetResourceString("ClassSelection_PublishedClasses_Description"), true);
				_availableClassesCategory = new ClassCategory(ReportingResourceHelper.GetResourceString("ClassSelection_AvailableClasses_DisplayName"),
																ReportingResourceHelper.GetResourceString("ClassSelection_AvailableClasses_Description"), false);
			}

			/// <summary>
			/// A module is always visible; the setter ignores its value.
			/// </summary>
			public override bool IsVisible
			{
				get { return _isVisible; }
				set { }
			}

			/// <summary>
			/// IsEmpty reads the filtered view count, so a category left with no matches by the
			/// filter is dropped here. For example, with filter "XYZ" matching nothing published,
			/// only the available category stays.
			/// </summary>
			private void DefineClassCategories()
			{
				if (_displayCategories)
				{
					List< SelectionClassTreeViewItem> classCategories = new List<SelectionClassTreeViewItem>();
					if (!_publishedClassesCategory.IsEmpty)
						classCategories.Add(_publishedClassesCategory);

					if (!_showOnlyPulishedCategory && !_availableClassesCategory.IsEmpty)
						classCategories.Add(_availableClassesCategory);
				
					_items = new ListCollectionView(classCategories);
				}
				else
				{
					_items = _availableClassesCategory.Children;
				}
			}

			/// <summary>
			/// A published class gets one descriptor that is added to both categories. Selection
			/// and visibility are therefore shared between its two tree positions.
			/// </summary>
			public void AddClass(System.Type type, bool isSelected)
			{
				bool isPublished = type.HasAttribute<PublishedInClassSelectionAttribute>();
				var classItem = new ClassDescriptor(type, isPublished, _localizer);
				classItem.IsSelected = isSelected;

				if (isPublished)
				{
					_publishedClassesCategory.AddClass(classItem);
				}

				_availableClassesCategory.AddClass(classItem);
			}

			public void SortClasses(bool useFullName)
			{
				if (!_publishedClassesCategory.IsEmpty)
				{
					_publishedClassesCategory.Sort(useFullName);
				}
				
				if (!_availableClassesCategory.IsEmpty)
				{
					_availableClassesCategory.Sort(useFullName);
				}
			}

			/// <summary>
			/// Categories are rebuilt after filtering so that emptied categories disappear or come
			/// back.
			/// </summary>
			public void FilterClasses(string filterCriteria, bool useFullName)
			{
				_publishedClassesCategory.Filter(filterCriteria, useFullName);
				_availableClassesCategory.Filter(filterCriteria, useFullName);
				DefineClassCategories();
			}

			/// <summary>
			/// Categories that are empty after filtering are not refreshed.
			/// </summary>
			public void RefreshDisplayItems()
			{
				if (!_publishedClassesCategory.IsEmpty)
				{
					_publishedClassesCategory.RefreshDisplayedClasses();
				}
				if (!_availableClassesCategory.IsEmpty)
				{
					_availableClassesCategory.RefreshDisplayedClasses();
				}
				OnPropertyChanged("Children");
			}
		}

		internal class ClassCategory : SelectionClassTreeViewItem
		{
			private bool _isRequested;
			private bool _hasPassedFiltering;
			private string _filterCriteria;
			private List<ClassDescriptor> _sourceClasses;
			private ListCollectionView _classes;

			/// <summary>
			/// Raises IsVisible because IsVisible is computed from this flag.
			/// </summary>
			public bool IsRequested
			{
				get { return _isRequested; }
				set 
				{
					if (_isRequested != value)
					{
						_isRequested = value;
						OnPropertyChanged("IsVisible");
					}
				}
			}

			public bool HasPassedFiltering
			{
				get { return _hasPassedFiltering; }
				set
				{
					if (_hasPassedFiltering != value)
					{
						_hasPassedFiltering = value;
						OnPropertyChanged("HasPassedFiltering");
						OnPropertyChanged("IsVisible");
					}
				}
			}

			/// <summary>
			/// Counts the view rather than _sourceClasses, so an active filter affects it.
			/// </summary>
			public bool IsEmpty
			{
				get { return _classes == null || _classes.Count==0; }
			}

			public ClassCategory(string name, string description, bool isPublished)
				: base(name, string.Empty, description, isPublished)
			{
				_isRequested = true;
				_hasPassedFiltering = true;
				_sourceClasses = new List<ClassDescriptor>();
				_classes = new ListCollectionView(_sourceClasses);
			}
			
			public override string ToString()
			{
				return DisplayName;
			}

			/// <summary>
			/// Visible only when requested and passing filtering; the setter ignores its value.
			/// </summary>
			public override bool IsVisible
			{
				get 
				{ 
					return IsRequested && HasPassedFiltering; 
				}
				set { }
			}

			public override ListCollectionView Children
			{
				get { return _classes; }
			}

			public void AddClass(ClassDescriptor classDescriptor)
			{
				if (classDescriptor != null)
				{
					_sourceClasses.Add(classDescriptor);
				}
			}

			/// <summary>
			/// Replaces any earlier sort with one ascending sort on FullName or DisplayName.
			/// </summary>
			public void Sort(bool useFullName)
			{
				_classes.SortDescriptions.Clear();
				if (useFullName == true)
				{
					_classes.SortDescriptions.Add(new System.ComponentModel.SortDescription("FullName", System.ComponentModel.ListSortDirection.Ascending));
				}
				else
				{
					_classes.SortDescriptions.Add(new System.ComponentModel.SortDescription("DisplayName", System.ComponentModel.ListSortDirection.Ascending));
				}
			}
			
			/// <summary>
			/// A null, empty or whitespace-only filter removes the filter and marks every class
			/// visible. Otherwise the upper-cased text is matched as a substring. Non-blank text is
			/// not trimmed, so leading or trailing spaces must also match.
			/// </summary>
			public void Filter(string filterCriteria, bool useFullName)
			{
				_filterCriteria = (filterCriteria ?? string.Empty).ToUpperInvariant();
				if (String.IsNullOrWhiteSpace(filterCriteria))
				{
					foreach (ClassDescriptor classDescriptor in _sourceClasses)
						classDescriptor.IsVisible = true;
					_classes.Filter = null;
				}
				else if (useFullName == true)
				{
					_classes.Filter = this.PassesFilterByFullName;
				}
				else
				{
					_classes.Filter = this.PassesFilterByName;
				}
			}

			/// <summary>
			/// Besides returning the result, the predicate sets each class's IsVisible; callers
			/// rely on this to decide whether a selection survives. For example, filter "inv"
			/// becomes "INV", which matches the full name "Reports.InvoiceHelper" after it is
			/// upper-cased.
			/// </summary>
			private bool PassesFilterByFullName(object value)
			{
				ClassDescriptor classCategory = value as ClassDescriptor;
				if (classCategory != null)
				{
					if (classCategory.FullName.ToUpperInvariant().Contains(_filterCriteria))
					{
						classCategory.IsVisible = true;
						return true;
					}
					classCategory.IsVisible = false;
				}
				return false;
			}

			private bool PassesFilterByName(object value)
			{
				ClassDescriptor classCategory = value as ClassDescriptor;
				if (classCategory != null)
				{
					if (classCategory.DisplayName.ToUpperInvariant().Contains(_filterCriteria))
					{
						classCategory.IsVisible = true;
						return true;
					}
					classCategory.IsVisible = false;
				}
				return false;
			}

			/// <summary>
			/// Applies current sort and filter changes; the filter predicate runs again here.
			/// </summary>
			public void RefreshDisplayedClasses()
			{
				_classes.Refresh();
			}
		}

		/// <summary>
		/// A tree leaf for one class. It passes empty strings to the base and returns its own
		/// display name, full name and description through overrides.
		/// </summary>
		internal class ClassDescriptor : SelectionClassTreeViewItem
		{
			private string _displayName;
			private string _fullName;
			private string _description;
			private bool _isVisible;

			public ClassDescriptor(Type type, bool isPublished, Func<string, string> localizer)
				: base(string.Empty, string.Empty, string.Empty, isPublished)
			{
				// The display name comes from the resource key through the localizer. Without a
				// localizer the raw key is used, and without the attribute the short type name is
				// used.
				if (type.TryGetFirstAttribute<DisplayNameResourceKeyAttribute>(out var displayNameResourceKeyAttribute))
				{
					if (localizer == null)
					{
						_displayName = displayNameResourceKeyAttribute.ResourceKey;
					}
					else
					{
						_displayName = localizer(displayNameResourceKeyAttribute.ResourceKey);
					}
				}
				else
				{
					_displayName = type.Name;
				}

				_fullName = type.FullName;

				if (type.TryGetFirstAttribute<DescriptionResourceKeyAttribute>(out var descriptionResourceKeyAttribute))
				{
					if (localizer == null)
					{
						_description = descriptionResourceKeyAttribute.ResourceKey;
					}
					else
					{
						_description = localizer(descriptionResourceKeyAttribute.ResourceKey);
					}
				}
				else
				{
					_description = string.Empty;
				}
				_isVisible = true;
			}

			public override string ToString()
			{
				return _fullName;
			}

			public override string DisplayName
			{
				get { return _displayName; }
			}

			public override string FullName
			{
				get { return _fullName; }
			}

			public override string Description
			{
				get { return _description; }
			}
			public override bool IsVisible
			{
				get { return _isVisible; }
				// Raises the change notification on every assignment, even when the value is the
				// same.
				set 
				{
					_isVisible = value;
					OnPropertyChanged("IsVisible");
				}

			}

			/// <summary>
			/// Leaf node: it has no children.
			/// </summary>
			public override ListCollectionView Children
			{
				get { return null; }
			}
		}
	}
}
