/*
 * View model for the dialog that adds or edits a task gallery, holding its name, description and
 * private or public state. A gallery counts as private when its UsersId equals the logged-in user
 * and as public when UsersId is null; the IsPrivateGallery setter keeps that field in step. Name
 * and Description write straight into the gallery's display-name and description keys. OkCommand
 * validates, picks a sequence number from the private or public value passed to the constructor,
 * and then inserts or updates through the gallery ManagerBC. The dialog closes only when saving
 * returns no broken rules.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.ViewModel;
using Prism.Commands;
using LormeNix.Reporting.BusinessManagers.Helpers;

namespace LormeNix.Reporting.UI.OutputTasks
{
    public class EditOutputTaskGalleryViewModel : ValidatableViewModel
    {
        #region Private fields

        private string _name;
        private string _description;
        private string _windowTitle;
        private bool _isPrivateGallery;
        /// <summary>
        /// True only in edit mode when the gallery already belonged to the current user; OnOk uses
        /// it to tell whether the gallery moved between private and public.
        /// </summary>
        private bool _wasPrivateGallery;
        /// <summary>
        /// Next free sequence numbers for private and public galleries, supplied by the caller and
        /// applied on save when a gallery enters a list.
        /// </summary>
        private int _nextPrivateSequence;
        private int _nextPublicSequence;
        private Guid _currentUserId;
        private EditMode _mode;
        private ReportingOutputTaskGallery _taskGallery;

        private bool _allowPublicEditing;

        #endregion

        #region Constructor..
        /// <summary>
        /// In AddNew mode the passed gallery is edited directly; in any other mode the object
        /// returned by Clone() is edited instead of the passed instance.
        /// </summary>
        public EditOutputTaskGalleryViewModel(ReportingOutputTaskGallery taskGallery, EditMode mode,
            int privateSequence, int publicSequence, bool allowPublicEditing)
        {
            _currentUserId = LoggedInUserHelper.UserId;
            _nextPrivateSequence = privateSequence;
            _nextPublicSequence = publicSequence;
            _allowPublicEditing = allowPublicEditing;

            _mode = mode;
            if (mode == EditMode.AddNew)
            {
                _windowTitle = Resources.ReportingResourceHelper.GetResourceString("EditTaskGallery_Title_NewGallery");
                _taskGallery = taskGallery;
                if (_taskGallery.UsersId == _currentUserId)
                {
                    _taskGallery.Sequence = _nextPrivateSequence;
                    _isPrivateGallery = true;
                }
                else
                    _taskGallery.Sequence = _nextPublicSequence;

                // Going through the property rather than the field also sets UsersId to the
                // current user; if the gallery is already private the setter changes nothing.
                if (!allowPublicEditing)
                {
                    IsPrivateGallery = true;
                }
            }
            else
            {
                _windowTitle = Resources.ReportingResourceHelper.GetResourceString("EditTaskGallery_Title_EditGallery");
                _taskGallery = taskGallery.Clone() as ReportingOutputTaskGallery;

                if (_taskGallery.UsersId == _currentUserId)
                {
                    _isPrivateGallery = true;
                    _wasPrivateGallery = true;
                }
            }

            // Name and description are prefilled only when a key is stored; otherwise the fields
            // start null.
            if (!String.IsNullOrEmpty(_taskGallery.DisplayNameKey))
                _name = _taskGallery.DisplayName;

            if (!String.IsNullOrEmpty(_taskGallery.DescriptionKey))
                _description = _taskGallery.Description;

            OkCommand = new DelegateCommand<object>(OnOk);
        }

        #endregion

        #region Public properties..

        public bool AllowPublicEditing { get { return _allowPublicEditing; } }
        public string WindowTitle { get { return _windowTitle; } }

        public ReportingOutputTaskGallery TaskGallery
        {
            get { return _taskGallery; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    // The typed text is stored as the key itself, so the edited name replaces
                    // DisplayNameKey.
                    _taskGallery.DisplayNameKey = _name;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    _taskGallery.DescriptionKey = _description;
                    OnPropertyChanged("Description");
                }
            }
        }

        public bool IsPrivateGallery
        {
            get { return _isPrivateGallery; }
            set
            {
                if (_isPrivateGallery != value)
                {
                    _isPrivateGallery = value;
                    // Switching to private assigns the current user's id; switching to public
                    // clears UsersId to null.
                    if (_isPrivateGallery)
                        _taskGallery.UsersId = _currentUserId;
                    else
                        _taskGallery.UsersId = null;

                    OnPropertyChanged("IsPrivateGallery");
                }
            }
        }

        public bool IsNewGallery { get { return _mode == EditMode.AddNew; } }

        #endregion

        #region Commands
        /// <summary>
        /// OK Command (<see cref="DelegateCommand"/>)
        /// </summary>
        public DelegateCommand<object> OkCommand { get; private set; }

        #endregion

        #region Private methods...

        private void Close(bool isOk)
        {
            OnRequestClose(isOk ? true : false);
        }

        /// <summary>
        /// Examples: an edited gallery that was private and is saved as public gets the next public
        /// sequence; one that stays private keeps its sequence unless Mode is Copy; a new private
        /// gallery gets the next private sequence.
        /// </summary>
        private void OnOk(object parameter)
        {
            IList<BrokenRule> brokenRules = Validate();
            if (brokenRules != null && brokenRules.Count > 0)
            {
                Foundation.UI.Controls.MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData,
                    brokenRules as System.Collections.Generic.List<Foundation.Validation.BrokenRule>);
                return;
            }

            // A missing description is stored as an empty string instead of null.
            if (_taskGallery.DescriptionKey == null)
                _taskGallery.DescriptionKey = string.Empty;

            if (_isPrivateGallery)
            {
                if (!_wasPrivateGallery || (Mode == LormeNix.Foundation.UI.ViewModel.Mode.Copy))
                    _taskGallery.Sequence = _nextPrivateSequence;

                _taskGallery.UsersId = _currentUserId;
            }
            else
            {
                // This uses the base class Mode property, not the _mode field that chooses between
                // Insert and Update.
                if (_wasPrivateGallery || (Mode == Mode.Copy))
                    _taskGallery.Sequence = _nextPublicSequence;
                _taskGallery.UsersId = null;
            }

            ReportingOutputTaskGalleryManagerBC mb = ManagerBCMapper.Instance.GetManagerBC<
                ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();

            // AddNew inserts; every other mode, copy included, calls Update.
            if (_mode == EditMode.AddNew)
                brokenRules = mb.Insert(_taskGallery);
            else
                brokenRules = mb.Update(_taskGallery);

            // When saving returns broken rules, the errors are shown and the dialog stays open.
            if (brokenRules == null || brokenRules.Count == 0)
                Close(true);
            else
                Foundation.UI.Controls.MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData,
                    brokenRules as System.Collections.Generic.List<Foundation.Validation.BrokenRule>);

        }
        #endregion

    }
}
