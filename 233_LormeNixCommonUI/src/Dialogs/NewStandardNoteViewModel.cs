/*
 * Backs a dialog that creates a new StandardNote and saves it through the SavableBaseViewModel
 * save path. Initialize fills the category and auto-add level drop-downs from caller-supplied
 * views and preselects entries by their Value. OK forces the base state to a pending addition,
 * calls Save, and closes with true only when Save reports success. GetModel is how the base class
 * reaches the note being edited.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Common.UI.Dialogs
{
    public class NewStandardNoteViewModel : SavableBaseViewModel
    {
        // used for binding to drop down
        private ICollectionView _categories;
        /// <summary>
        /// Drop-down source for the auto-add level, filled by Initialize.
        /// </summary>
        private ICollectionView _levels;
        private StandardNote _selectedStandardNote;

        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        private bool _isTitleFocused;
        private string _defaultCategory;

        public ICommand OKCommand
        {
            get { return _okCommand; }
        }
        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public StandardNote SelectedStandardNote
        {
            get { return _selectedStandardNote; }
            set { _selectedStandardNote = value; }
        }

        /// <summary>
        /// List of values for combo
        /// </summary>
        public ICollectionView CategoryListView
        {
            get { return _categories; }
            set { _categories = value; }
        }

        /// <summary>
        /// List of values for combo
        /// </summary>
        public ICollectionView LevelListView
        {
            get { return _levels; }
            set { _levels = value; }
        }

        public string DefaultCategory
        {
            get { return _defaultCategory; }
            set { _defaultCategory = value; }
        }

        public bool IsTitleFocused
        {
            get { return this._isTitleFocused; }
            set { Set(ref this._isTitleFocused, value); }
        }

        #region constructors

        public NewStandardNoteViewModel(SavableViewModelDependencies dependencies) : base(dependencies)
        {
            // Each dialog instance starts from its own empty note.
            _selectedStandardNote = new StandardNote();

            _okCommand = new DelegateCommand(OKClicked);
            _cancelCommand = new DelegateCommand(CancelClicked);
        }

        #endregion constructors

        #region public methods

        public void Initialize(ICollectionView categories, ICollectionView levels, string selectedCategory, string selectedLevel)
        {
            // A null selection leaves the new note's Category as constructed.
            if (selectedCategory != null)
            {
                // Matching is by Value. FirstOrDefault yields null when nothing matches, so an
                // unknown value clears Category instead of throwing. The Cast throws if any item
                // is not an ApplicationSelectionListItem.
                SelectedStandardNote.Category = categories.Cast<ApplicationSelectionListItem>().ToList().Where(x => x.Value == selectedCategory).FirstOrDefault();
            }

            if (selectedLevel != null)
            {
                SelectedStandardNote.AutoAddLevel = levels.Cast<ApplicationSelectionListItem>().ToList().Where(x => x.Value == selectedLevel).FirstOrDefault();
            }
            // These setters are plain assignments with no Set call, so they raise no change
            // notification of their own.
            CategoryListView = categories;
            LevelListView = levels;
            // Unlike the list properties, this goes through Set.
            IsTitleFocused = true;
        }

        #endregion public methods

        #region private methods

        private void OKClicked()
        {

            // Both flags are set just before Save, so Save sees the note as changed and new even
            // if nothing was edited. A false result keeps the dialog open.
            HasChanges = true;
            Mode = LormeNix.Foundation.UI.ViewModel.Mode.AddNew;
            if (Save()){
                OnRequestClose(true);
            }
        } // OKClicked


        /// <summary>
        /// Hands the note to the base class as the object to save.
        /// </summary>
        protected override object GetModel()
        {
            return SelectedStandardNote;
        }

        private void CancelClicked()
        {
            OnRequestClose(false);
        } // CancelClicked

        #endregion private methods
    }
}
