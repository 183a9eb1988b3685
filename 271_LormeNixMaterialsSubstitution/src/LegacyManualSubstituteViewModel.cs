/*
 * Drives the legacy manual substitution dialog: the constructor attaches itself as the window's
 * DataContext, wraps a copy of the candidate consider lists in a collection view, preselects the
 * list that SubstitutionsHelper.GetConsiderListOrDefault picks for the given list, and fills the
 * materials view from it. When the user changes the current list, the materials view is rebuilt
 * and the material closest in size to the given material is preselected. Each of the four commands
 * stores a SubstitutionResultsEnum in Result and closes the window. The caller reads Result,
 * SelectedConsiderMaterial and UseTillExit after ShowDialog returns.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Materials.API.Substitution;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.Materials.Substitution
{
    /// <summary>
    /// ViewModel for the legacy manual substitute dialog. 
    /// Selects the BSU "closest" to the givenMaterial if present.
    /// </summary>
    public class LegacyManualSubstituteViewModel : ObservableObject
    {
        #region Public Properties

        /// <summary>
        /// Set once in the constructor; the command handlers call Close on it to end the modal
        /// dialog.
        /// </summary>
        public LegacyManualSubstituteWindow View { get; private set; }

        ConsiderMaterial _selectedConsiderMaterial = null;
        /// <summary>
        /// Filled from the materials view's current item each time that view is rebuilt;
        /// ManualSubstitutePrompt copies it out once the dialog has closed.
        /// </summary>
        public ConsiderMaterial SelectedConsiderMaterial
        {
            get { return _selectedConsiderMaterial; }
            set
            {
                if (_selectedConsiderMaterial != value)
                {
                    _selectedConsiderMaterial = value;
                    OnPropertyChanged("SelectedConsiderMaterial");
                }
            }
        }
        #endregion Public Properties

        #region Libraries Combo-box Members

        /// <summary>
        /// Represent the combo box. Currently, ConsiderList interface does not provide a static cast
        /// to the ConsiderList type. When available this can use the interface type.
        /// </summary>
        private IConsiderList _selectedConsiderList = null;
        /// <summary>
        /// ConsiderListsView_CurrentChanged writes the backing field directly, so a list change
        /// made through the combo box raises no PropertyChanged for this property.
        /// </summary>
        public IConsiderList SelectedConsiderList
        {
            get { return _selectedConsiderList; }
            set
            {
                if (_selectedConsiderList != value)
                {
                    _selectedConsiderList = value;
                    OnPropertyChanged("SelectedConsiderList");
                }
            }
        }

        private ListCollectionView _considerListsView = null;
        /// <summary>
        /// Built over a new List copied from the caller's sequence, so later changes to that
        /// sequence do not reach the view.
        /// </summary>
        public ListCollectionView ConsiderListsView
        {
            get { return _considerListsView; }
            set
            {
                if (_considerListsView != value)
                {
                    _considerListsView = value;
                    OnPropertyChanged("ConsiderListsView");
                }
            }
        }
        #endregion

        #region Materials ListView Members

        private ListCollectionView _considerMaterialsView = null;
        /// <summary>
        /// Replaced with a new view on every list change; the setter's PropertyChanged lets
        /// bindings switch to the new instance.
        /// </summary>
        public ListCollectionView ConsiderMaterialsView
        {
            get { return _considerMaterialsView; }
            set
            {
                if (_considerMaterialsView != value)
                {
                    _considerMaterialsView = value;
                    OnPropertyChanged("ConsiderMaterialsView");
                }
            }
        }

        #endregion 

        #region Given Material Properties
        private string _applicationCategoryName = null;
        /// <summary>
        /// Read only from the list selected during construction; it is not refreshed when the user
        /// picks another list, and it stays null if there is no list or the list has no category.
        /// </summary>
        public string GivenApplicationCategoryName
        {
            get
            {
                return this._applicationCategoryName;
            }
        }

        private IConsiderList _givenConsiderList = null;
        private string _nullGivenConsiderListName;

        /// <summary>
        /// Uses the caller's placeholder text when no given list was passed.
        /// </summary>
        public string GivenConsiderListName
        {
            get
            {
                if (_givenConsiderList != null)
                {
                    return _givenConsiderList.Name;
                }

                return _nullGivenConsiderListName;
            }
        }

        private Material _givenMaterial;
        private string _nullGivenMaterialName;

        /// <summary>
        /// Uses the caller's placeholder text when no given material was passed, including when the
        /// caller's material was not a Material and the cast in ManualSubstitutePrompt produced
        /// null.
        /// </summary>
        public string GivenMaterialName
        {
            get
            {
                if (_givenMaterial == null)
                {
                    return _nullGivenMaterialName;
                }

                return _givenMaterial.Name;
            }
        }
        #endregion

        #region UseTillExit CheckBox Members

        /// <summary>
        /// Defaults to true; ManualSubstitutePrompt reports this value as UseUntilExit.
        /// </summary>
        private bool _useTillExit = true;
        public bool UseTillExit
        {
            get
            {
                return this._useTillExit;
            }
            set
            {
                if (this._useTillExit != value)
                {
                    this._useTillExit = value;
                    OnPropertyChanged("UseTillExit");
                }
            }
        }

        #endregion

        #region Skip and Cance button handling
        private bool _showSkipAndCancelButtons = true;
        /// <summary>
        /// Fixed by the constructor argument; there is no setter and no change notification.
        /// </summary>
        public bool ShowSkipAndCancelButtons
        {
            get
            {
                return _showSkipAndCancelButtons;
            }
        }

        /// <summary>
        /// Starts as SubstitutionCancelled, so closing the window without using a command reports
        /// cancellation.
        /// </summary>
        private SubstitutionResultsEnum _subsitutionResults = SubstitutionResultsEnum.SubstitutionCancelled;
        public SubstitutionResultsEnum Result
        {
            get
            {
                return _subsitutionResults;
            }
            private set
            {
                _subsitutionResults = value;
            }
        }

        #endregion

        #region Constructor and Helper Methods
        /// <summary>
        /// The commands are created before DataContext is set, so they already exist when the view
        /// first reads them. Properties assigned later raise PropertyChanged so the bound view can
        /// refresh.
        /// </summary>
        public LegacyManualSubstituteViewModel(LegacyManualSubstituteWindow view, Material givenMaterial, IConsiderList givenConsiderList, IEnumerable<IConsiderList> considerLists,
            bool showSkipAndCancelButtons, string nullGivenMaterialName, string nullGivenConsiderListName)
        {
            this._okButtonCommand = new DelegateCommand<object>(this.OnOKButtonExecute);
            this._cancelButtonCommand = new DelegateCommand<object>(this.OnCancelButtonExecute);
            this._skipButtonCommand = new DelegateCommand<object>(this.OnSkipButtonExecute);
            this._skipAllButtonCommand = new DelegateCommand<object>(this.OnSkipAllButtonExecute);

            _showSkipAndCancelButtons = showSkipAndCancelButtons;
            view.DataContext = this;
            View = view;

            _givenConsiderList = givenConsiderList;
            _nullGivenConsiderListName = nullGivenConsiderListName;
            _givenMaterial = givenMaterial;
            _nullGivenMaterialName = nullGivenMaterialName;

            // Get the Considerlist list
            ConsiderListsView = new ListCollectionView(new List<IConsiderList>(considerLists));
            
            // Get the Considerlist and make it the selected item
            SelectedConsiderList = SubstitutionsHelper.GetConsiderListOrDefault(considerLists, givenConsiderList);
            // Both checks are needed: there may be no list at all, or a list with no application
            // category; in either case the name stays null.
            if (SelectedConsiderList != null && SelectedConsiderList.ApplicationCategory != null)
            { 
                this._applicationCategoryName = SelectedConsiderList.ApplicationCategory.Name;
            }

            // The view is positioned before the CurrentChanged handler is attached, so this
            // initial move does not rebuild the materials. InitializeConsiderMaterialsView is then
            // called once directly.
            ConsiderListsView.MoveCurrentTo(SelectedConsiderList);
            ConsiderListsView.CurrentChanged += ConsiderListsView_CurrentChanged;

            InitializeConsiderMaterialsView();
        }

        /// <summary>
        /// Initialize the view of considermaterials based on the selected considerlist
        /// </summary>
        private void InitializeConsiderMaterialsView()
        {
            // With no list selected, the materials view and the selected material keep their
            // previous values.
            if (_selectedConsiderList != null)
            {
                // This is a hard cast, so an IConsiderList that is not a ConsiderList throws
                // InvalidCastException here.
                ReadOnlyObservableCollection<ConsiderMaterial> considerMaterials = ((ConsiderList)(_selectedConsiderList)).ConsiderMaterials;

            ConsiderMaterialsView = new ListCollectionView(considerMaterials);
                // For an empty list nothing is selected, and SelectedConsiderMaterial keeps the
                // value it had for the previous list.
                if (_considerMaterialsView.Count > 0)
                {
                    // A new ListCollectionView starts with its first item current, so if no
                    // similar-size match is found, the first material stays selected. For example,
                    // with materials A, B and C and a match on C, the current item moves from A to
                    // C.
                    SetSimilarSizeMaterial(_givenMaterial, considerMaterials);

                    // Read after SetSimilarSizeMaterial so it picks up any move that method made.
                    this.SelectedConsiderMaterial = _considerMaterialsView.CurrentItem as ConsiderMaterial;
                }
            }
        }

        /// <summary>
        /// Moves the materials view only when the helper returns a match; otherwise the current
        /// position is left as it is.
        /// </summary>
        private void SetSimilarSizeMaterial(Material givenMaterial, IList<ConsiderMaterial> considerMaterials)
        {
            // Find a material of similar size to what we were given and select it
            ConsiderMaterial similarSizeMaterial = SubstitutionsHelper.GetSimilarSizeMaterial(givenMaterial, considerMaterials);

            // if found, select it
            if (similarSizeMaterial != null)
            {
                _considerMaterialsView.MoveCurrentTo(similarSizeMaterial);
            }
        }

        /// <summary>
        /// The `as` cast gives null for any item that is not a ConsiderList, and
        /// InitializeConsiderMaterialsView then leaves the materials unchanged.
        /// </summary>
        private void ConsiderListsView_CurrentChanged(object sender, EventArgs e)
        {
            _selectedConsiderList = _considerListsView.CurrentItem as ConsiderList;
            this.InitializeConsiderMaterialsView();
        }
        #endregion

        #region Button Commands

        #region OKButtonCommand
        private DelegateCommand<object> _okButtonCommand = null;
        /// <summary>
        /// The four command instances are created in the constructor, and their getters never
        /// return null after construction.
        /// </summary>
        public DelegateCommand<object> OKButtonCommand
        {
            get
            {
                return _okButtonCommand;
            }
        }
        #endregion

        #region CancelButtonCommand
        private DelegateCommand<object> _cancelButtonCommand = null;
        public DelegateCommand<object> CancelButtonCommand
        {
            get
            {
                return this._cancelButtonCommand;
            }
        }
        #endregion

        #region SkipButtonCommand
        private DelegateCommand<object> _skipButtonCommand = null;
        public DelegateCommand<object> SkipButtonCommand
        {
            get { return _skipButtonCommand; }
        }
        #endregion

        #region SkipAllButtonCommand
        private DelegateCommand<object> _skipAllButtonCommand = null;
        public DelegateCommand<object> SkipAllButtonCommand
        {
            get { return _skipAllButtonCommand; }
        }
        #endregion 

        /// <summary>
        /// Each handler sets Result before Close so the value is already in place when ShowDialog
        /// returns to the caller.
        /// </summary>
        private void OnOKButtonExecute(object parameter)
        {
            this.Result = SubstitutionResultsEnum.Replace;
            this.View.Close();
        }

        private void OnCancelButtonExecute(object parameter)
        {
            this.Result = SubstitutionResultsEnum.SubstitutionCancelled;
            this.View.Close();
        }

        private void OnSkipButtonExecute(object parameter)
        {
            this.Result = SubstitutionResultsEnum.SubstitutionSkipped;
            this.View.Close();
        }

        private void OnSkipAllButtonExecute(object parameter)
        {
            this.Result = SubstitutionResultsEnum.SubstitutionSkippedForAll;
            this.View.Close();
        }
        #endregion  

    }
}
