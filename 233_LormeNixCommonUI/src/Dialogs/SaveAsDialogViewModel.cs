/*
 * Drives a save-as dialog. Initialize receives the ISaveAsable source view model and takes the
 * object to save from its GetSaveAsObject; GetModel hands that object to the base class. After a
 * save without errors, the source view model is passed the object through RefreshAfterSaveAs. The
 * private checkbox is shown only when CanShowIsPrivate is set and the object implements
 * IHasIsPublic.
 */
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using Prism.Commands;
using System.Linq.Expressions;
using System.Windows.Input;

namespace LormeNix.Common.UI.Dialogs
{
    public class SaveAsDialogViewModel : SavableBaseViewModel
    {
        #region Fields

        private ISaveAsable _saveAsableViewModel;

        private object _saveAsObject;

        private ICommand _toggleIsPrivateFlagCommand;

        private bool _canShowIsPrivate;
        #endregion

        #region Constructors

        public SaveAsDialogViewModel(SavableViewModelDependencies dependencies) : base(dependencies)
        {
            _toggleIsPrivateFlagCommand = new DelegateCommand<object>(OnToggleIsPrivateFlag);

            // Every new dialog instance is set to AddNew mode.
            Mode = Mode.AddNew;
        }
        #endregion

        #region Public Properties
        public ISaveAsable SaveAsableObject => _saveAsableViewModel;

        public bool CanShowIsPrivate
        {
            get { return _canShowIsPrivate; }
            set
            {
                if (value != _canShowIsPrivate)
                {
                    _canShowIsPrivate = value;
                    // Only IsShowPrivateFlag is announced here; no change notification is raised
                    // for CanShowIsPrivate itself.
                    OnPropertyChanged(() => IsShowPrivateFlag);
                }
            }
        }

        /// <summary>
        /// The name of the property is slightly misleading but is effectively the ViewModel of the object that is being saved.
        /// </summary>
        public object SaveAsObject
        {
            get { return _saveAsObject; }
            set
            {
                if (_saveAsObject != value)
                {
                    _saveAsObject = value;
                    OnPropertyChanged(nameof(SaveAsObject));

                    // IsShowPrivateFlag depends on this object's type, so its notification has to
                    // follow every assignment.
                    OnPropertyChanged(nameof(IsShowPrivateFlag));
                }
            }
        }

        public bool IsShowPrivateFlag
        {
            get
            {
                return _canShowIsPrivate &&
                    _saveAsObject != null && 
                    _saveAsObject is IHasIsPublic;
            }
        }

        public ICommand ToggleIsPrivateFlagCommand => _toggleIsPrivateFlagCommand;
        #endregion

        #region ViewModelBase Implementation

        protected override object GetModel()
        {
            return _saveAsObject;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Call this before the dialog is used. A null argument is stored as the source and leaves
        /// SaveAsObject as it was, so PostSave later skips the refresh.
        /// </summary>
        public void Initialize(ISaveAsable saveAsableViewModel)
        {
            _saveAsableViewModel = saveAsableViewModel;

            if (_saveAsableViewModel != null)
            {
                SaveAsObject = _saveAsableViewModel.GetSaveAsObject();
            }
        }
        #endregion

        #region private methods

        private void OnToggleIsPrivateFlag(object parameter)
        {
            // The parameter must be a boxed bool holding the checkbox state; any other value
            // throws on the unboxing cast.
            bool isChecked = (bool) parameter;

            // The checkbox means private, so checked stores IsPublic = false and unchecked stores
            // true; objects without IHasIsPublic are left unchanged.
            if (_saveAsObject is IHasIsPublic)
            {
                ((IHasIsPublic) _saveAsObject).IsPublic = !isChecked;
            }
        }


        protected override void PostSave(ResultInfo resultInfo)
        {
            base.PostSave(resultInfo);

            // The refresh runs only after the base PostSave has finished and only when the result
            // has no error, and it passes the saved object back to the source view model.
            if (_saveAsableViewModel != null && !resultInfo.HasError)
            {
                _saveAsableViewModel.RefreshAfterSaveAs(GetModel());
            }
        }
        #endregion

    }
}
