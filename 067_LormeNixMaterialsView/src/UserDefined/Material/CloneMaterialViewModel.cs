/*
 * Drives a dialog that picks materials from a chosen category for cloning. Choosing a category
 * rebuilds the available list through InitModel: each licensed material that can be cloned is
 * test-cloned and its edit properties are validated, and only error-free materials are listed,
 * sorted and numbered. Both grids of the window get one column per display property of the
 * category. The grid selection commands fill the lists behind IsAddEnabled and IsRemoveEnabled;
 * Add copies the available selections into the clone collection without duplicates, and Remove
 * takes the clone selections out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Validation;
using Prism.Commands;

namespace LormeNix.Materials.View.UserDefined.Material
{
    /// <summary>
    /// View to select materials to clone
    /// </summary>
    public sealed class CloneMaterialViewModel : ValidatableViewModel
    {
        /// <summary>
        /// The number of leading columns in each grid that AdjustGridColumns never removes;
        /// property columns are inserted after them.
        /// </summary>
        private readonly int _numberOfColumnsToKeepOnLeftAvailable = 2;
        private readonly int _numberOfColumnsToKeepOnLeftClone = 2;

        /// <summary>
        /// Used only to reach the window's two grids.
        /// </summary>
        private readonly CloneMaterialWindow _view;
        private readonly UserDefinedViewModel _parentViewModel;
        private readonly string _windowTitle;
        /// <summary>
        /// The categories are materialized once in the constructor.
        /// </summary>
        private readonly MaterialCategoryHandle[] _materialCategories;
        private MaterialCategoryHandle _selectedMaterialCategory;
        /// <summary>
        /// InitModel replaces this whole sequence; it is never modified in place.
        /// </summary>
        private IEnumerable<MaterialDisplayHandle> _availableMaterials = Enumerable.Empty<MaterialDisplayHandle>();
        /// <summary>
        /// Rows currently selected in the available grid; OnSelectionHelper fills this list, and
        /// its count drives IsAddEnabled.
        /// </summary>
        private readonly List<MaterialDisplayHandle> _selectedAvailables = new List<MaterialDisplayHandle>();
        /// <summary>
        /// Observable so that the clone grid follows adds and removes. InitModel does not clear it,
        /// so picks made under several categories accumulate.
        /// </summary>
        private readonly ObservableCollection<MaterialDisplayHandle> _cloneMaterials = new ObservableCollection<MaterialDisplayHandle>();
        /// <summary>
        /// Rows currently selected in the clone grid; its count drives IsRemoveEnabled.
        /// </summary>
        private readonly List<MaterialDisplayHandle> _selectedClones = new List<MaterialDisplayHandle>();
        private readonly DelegateCommand<object> _selectedAvailableCommand;
        private readonly DelegateCommand _addMaterialCommand;
        private readonly DelegateCommand<object> _selectedCloneCommand;
        private readonly DelegateCommand _removeMaterialCommand;
        /// <summary>
        /// One validator is reused for every candidate that InitModel checks.
        /// </summary>
        private readonly MaterialPropertiesValidator _matPropsValidator = new MaterialPropertiesValidator();

        public CloneMaterialViewModel(UserDefinedViewModel parentViewModel, string windowTitle, IEnumerable<MaterialCategoryHandle> matCats, CloneMaterialWindow view)
        {
            _parentViewModel = parentViewModel ?? throw new ArgumentNullException(nameof(parentViewModel));
            _windowTitle = windowTitle;

            var ml = matCats?.ToArray();
            _materialCategories = ml ?? throw new ArgumentNullException(nameof(matCats));

            _view = view ?? throw new ArgumentNullException(nameof(view));
            // The first category becomes the initial selection, so an empty list throws
            // ArgumentException. The field is set directly without running InitModel, which the
            // window calls on load.
            _selectedMaterialCategory = _materialCategories.FirstOrDefault() ?? throw new ArgumentException("Must pass at least one item", nameof(matCats));

            _selectedAvailableCommand = new DelegateCommand<object>(OnSelectionAvailable);
            _addMaterialCommand = new DelegateCommand(OnAddMaterial);
            _selectedCloneCommand = new DelegateCommand<object>(OnSelectionClone);
            _removeMaterialCommand = new DelegateCommand(OnRemoveMaterial);
        }

        public string WindowTitle
        {
            get { return _windowTitle; }
        }

        public IEnumerable<MaterialCategoryHandle> MaterialCategories
        {
            get { return _materialCategories; }
        }

        public MaterialCategoryHandle SelectedMaterialCategory
        {
            get { return _selectedMaterialCategory; }
            set
            {
                // Null is ignored, and InitModel runs only when SetObject returns true, so
                // reselecting the current category keeps the list and its selections.
                if (value != null && SetObject(ref _selectedMaterialCategory, value, nameof(SelectedMaterialCategory)))
                {
                    InitModel();
                }
            }
        }

        public IEnumerable<MaterialDisplayHandle> AvailableMaterials
        {
            get { return _availableMaterials; }
        }

        public ObservableCollection<MaterialDisplayHandle> CloneMaterials
        {
            get { return _cloneMaterials; }
        }

        public bool IsAddEnabled
        {
            get { return _selectedAvailables.Count > 0; }
        }

        public bool IsRemoveEnabled
        {
            get { return _selectedClones.Count > 0; }
        }

        public DelegateCommand<object> SelectedAvailableCommand
        {
            get { return _selectedAvailableCommand; }
        }

        public DelegateCommand AddMaterialCommand
        {
            get { return _addMaterialCommand; }
        }

        public DelegateCommand<object> SelectedCloneCommand
        {
            get { return _selectedCloneCommand; }
        }

        public DelegateCommand RemoveMaterialCommand
        {
            get { return _removeMaterialCommand; }
        }

        /// <summary>
        /// This method adjusts the window's grids, so it must run after they exist; the window
        /// calls it from its Loaded handler. Selections from the previous category are dropped
        /// first.
        /// </summary>
        internal void InitModel()
        {
            _selectedAvailables.Clear();
            _availableMaterials = Enumerable.Empty<MaterialDisplayHandle>();
            AdjustGridColumns(_view._availableMaterialsGrid, _numberOfColumnsToKeepOnLeftAvailable);

            var mats = new List<MaterialDisplayHandle>();
            // The foreach casts each licensed material to MaterialHandle.
            foreach (MaterialHandle mat in _selectedMaterialCategory.LicensedMaterials)
            {
                // make sure this material is clonable
                if (mat is ICloneMaterial cmat)
                {
                    // clone it into the UserDefined category
                    var udm = cmat.Clone(mat.OriginalName, mat.MaterialCategoryID, true);

                    // get the properties; there shouldn't be any errors, but check anyway
                    var props = udm.GetEditProperties(((UserMaterialCategoryHandle)_parentViewModel.SelectedMaterialCategory).GetEditPropertyTypes(_parentViewModel.PropertyTypes), true);
                    // A material is listed only if its clone, made with its original name and
                    // category ID, produces no validation messages for name, description, type and
                    // edit properties. The clone itself is discarded, and the display row is built
                    // from the source material.
                    if (!_matPropsValidator.ValidateMaterialProperties(udm.OriginalName, udm.Description, udm.MaterialType, props).Any())
                    {
                        mats.Add(_selectedMaterialCategory.CreateMaterialDisplay(mat, _parentViewModel.Data, true));
                    }
                }
            }

            // Sorted with the display handle's own comparison and then numbered from 1, so three
            // materials get Order values of 1, 2 and 3.
            mats.Sort();
            var order = 1;
            foreach (var mat in mats)
            {
                mat.Order = order++;
            }
            // Stored as an array and announced, so the available grid rebinds to the new rows.
            _availableMaterials = mats.ToArray();
            OnPropertyChanged("AvailableMaterials");

            // The clone grid also gets the new category's property columns, while its existing
            // rows stay.
            AdjustGridColumns(_view._cloneMaterialsGrid, _numberOfColumnsToKeepOnLeftClone);
        }

        /// <summary>
        /// Columns with a Tag are treated as property columns. They are removed, and then one
        /// column per display property is inserted between the kept left columns and any untagged
        /// columns on the right. For example, with two kept columns, [A,B,P1,P2,X] where P1 and P2
        /// are tagged becomes [A,B,X], and the properties Q1 and Q2 then give [A,B,Q1,Q2,X].
        /// </summary>
        private void AdjustGridColumns(GridControl grid, int numColumnsToKeepOnLeft)
        {
            // remove extra columns
            var typeCollection = _parentViewModel.Data.PropertyTypeCollection;
            var columns = grid.Columns;
            // The loop walks backward so that RemoveAt does not shift indexes it has not visited
            // yet, and it stops before the kept columns.
            for (var i = columns.Count - 1; i >= numColumnsToKeepOnLeft; --i)
            {
                if (columns[i].Tag != null)
                {
                    columns.RemoveAt(i);
                }
            }

            // get current property columns count
            var numCurCols = columns.Count - numColumnsToKeepOnLeft;
            var propTypes = _selectedMaterialCategory.GetDisplayPropertyTypes(typeCollection);
            foreach (var prop in propTypes)
            {
                // add columns for each property
                var newCol = UnboundGridColumnBuilder.Create(prop);
                // The insert position counts back from the end past the trailing untagged columns.
                // In [A,B,X] with one trailing column, Q1 goes to 2, and then Q2 goes to 4-1=3,
                // which keeps property order.
                var posn = columns.Count - numCurCols;
                columns.Insert(posn, newCol);
            }

            // fix the VisibleIndex values, otherwise the column order will be screwed up
            for (var posn = 0; posn < columns.Count; ++posn)
            {
                // VisibleIndex is reset to each column's position so that the displayed order
                // matches the collection order.
                columns[posn].VisibleIndex = posn;
            }
        }

        private void OnSelectionAvailable(object parameter)
        {
            // Refreshes the available selection and raises IsAddEnabled.
            OnSelectionHelper(parameter, _selectedAvailables, "IsAddEnabled");
        }

        private void OnAddMaterial()
        {
            foreach (var selM in _selectedAvailables)
            {
                // Contains skips rows already added, so adding a row twice leaves one copy. The
                // available selection is kept, so Add can be repeated.
                if (!_cloneMaterials.Contains(selM))
                {
                    _cloneMaterials.Add(selM);
                }
            }
            OnPropertyChanged("CloneMaterials");
        }

        private void OnSelectionClone(object parameter)
        {
            // Refreshes the clone selection and raises IsRemoveEnabled.
            OnSelectionHelper(parameter, _selectedClones, "IsRemoveEnabled");
        }

        private void OnRemoveMaterial()
        {
            // remove materials that were chosen
            foreach (var selM in _selectedClones)
            {
                // Removing a row that is not in the collection has no effect.
                _cloneMaterials.Remove(selM);
            }

            // clear out the selections
            _selectedClones.Clear();

            OnPropertyChanged("CloneMaterials");
        }

        private void OnSelectionHelper(object parameter, List<MaterialDisplayHandle> list, string propName)
        {
            // The grid's current selection replaces the list rather than merging into it.
            list.Clear();

            // The parameter must be an IList<object> whose items are MaterialDisplayHandle; any
            // other shape throws an InvalidCastException.
            var selObjs = (IList<object>)parameter;
            foreach (var selObj in selObjs)
            {
                list.Add((MaterialDisplayHandle)selObj);
            }

            OnPropertyChanged(propName);
        }
    }
}
