/*
 * A dialog view model for a tree of unique required fields: it subscribes to change notifications
 * on every field and remembers the one that last changed. When focus leaves that same field, its
 * error is cleared. OK raises CommandExecuteResult with the fields, the entity being checked and
 * its parent. The handler decides through the event args whether the dialog closes.
 */
using LormeNix.Infrastructure.Entity;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Event data for the OK result. IsFinished starts as true, so the dialog closes unless a
    /// handler sets it to false.
    /// </summary>
    public class UniqueFieldArgs : EventArgs
    {
        private IReadOnlyList<UniqueRequiredField> _fields;

        public IReadOnlyList<UniqueRequiredField> UniqueRequiredFields
        {
            get { return _fields; }
        }
		
        public bool IsFinished
        {
            get { return _finished; }
            set { _finished = value; }
        }
        private bool _finished = true;

        public UniqueFieldArgs(IReadOnlyList<UniqueRequiredField> uniqueRequiredFields)
        {
            _fields = uniqueRequiredFields;
        }
    }

    /// <summary>
    /// Beyond the args, the handler receives the checked entity and its parent exactly as they were
    /// passed to the view model's constructor.
    /// </summary>
    public delegate void UniqueFieldCompletedHandler(object sender, UniqueFieldArgs e, object checkingEntity, BaseEntity parentCheckingEntity);

    public class UniqueRequiredFieldsViewModel : LormeNix.Foundation.UI.ViewModel.EmptyViewModel
    {
        public event UniqueFieldCompletedHandler CommandExecuteResult;

        public ListCollectionView EntityListView { get; set; }

        public DelegateCommand<object> OKCommand { get; private set; }
        public ICommand LostFocusCommand { get; private set; }

        private IReadOnlyList<UniqueRequiredField> _uniqueRequiredFieldList;
        private object _checkingEntity;
        private BaseEntity _parentCheckingEntity;
        /// <summary>
        /// Holds the field that most recently raised PropertyChanged. It is reset to null after a
        /// handled OK or any lost focus.
        /// </summary>
        private UniqueRequiredField _changingField;

        /// <summary>
        /// Unique viewmodel constructor
        /// </summary>
        /// <param name="uniqueRequiredFieldList"></param>
        /// <param name="checkingEntity"></param>
        /// <param name="parentCheckingEntity"></param>
        public UniqueRequiredFieldsViewModel(List<UniqueRequiredField> uniqueRequiredFieldList, object checkingEntity, BaseEntity parentCheckingEntity)
        {
            OKCommand = new DelegateCommand<object>(OKayCommandHandler);
            LostFocusCommand = new DelegateCommand<object>(TextBoxLostFocusHandler);

            EntityListView = new ListCollectionView(uniqueRequiredFieldList);
            _checkingEntity = checkingEntity;
            _parentCheckingEntity = parentCheckingEntity;

            // Subscribers receive this read-only wrapper instead of the caller's list.
            _uniqueRequiredFieldList = new ReadOnlyObservableCollection<UniqueRequiredField>(new EntityCollection<UniqueRequiredField>(uniqueRequiredFieldList));
            RegisterPropertyChanged(uniqueRequiredFieldList);
        }

        private void RegisterPropertyChanged(IEnumerable<UniqueRequiredField> uniqueRequiredFieldList)
        {
            foreach (UniqueRequiredField required in uniqueRequiredFieldList)
            {
                ((Notifiable)required).PropertyChanged += UniqueRequiredField_PropertyChanged;

                // The recursion reaches child fields at any depth, so every field in the tree
                // reports to the same handler.
                this.RegisterPropertyChanged(required.ChildUniqueRequiredFields);
            }
        }

        private void UniqueRequiredField_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each change from any field overwrites this value, so only the latest one is
            // remembered.
            _changingField = (UniqueRequiredField)sender;
        }

        /// <summary>
        /// Whether the OK command can be executed
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool CanExecuteOKay(object parameter)
        {
            return false;
        }

        /// <summary>
        /// Reset the error flags and messages on the those fields
        /// </summary>
        /// <param name="fields"></param>
        private void ResetError(List<UniqueRequiredField> fields)
        {
            // This clears only the fields in the given list; their child fields are left
            // unchanged.
            foreach (UniqueRequiredField uniqueField in fields)
            {
                uniqueField.IsValidationError = false;
                uniqueField.ErrorCode = string.Empty;
            }
        }

        /// <summary>
        /// OK button clicked
        /// </summary>
        /// <param name="parameter"></param>
        private void OKayCommandHandler(object parameter)
        {
            UniqueFieldArgs arg = new UniqueFieldArgs(_uniqueRequiredFieldList);

            // With no subscriber, OK does nothing: the dialog stays open and the changing field is
            // kept.
            if (CommandExecuteResult != null)
            {
                CommandExecuteResult(this, arg, _checkingEntity, _parentCheckingEntity);

                // A handler that finds problems can set IsFinished to false to keep the dialog
                // open for corrections.
                if (arg.IsFinished)
                {
                    OnRequestClose(true);
                }

                this._changingField = null;
            }
        }

        private void TextBoxLostFocusHandler(object parameter)
        {
            if (this._changingField == null)
            {
                return;
            }

            // Errors are cleared only when focus leaves the field that last changed. For example,
            // if field A is edited and focus then leaves field B, nothing is cleared, but the
            // remembered field is still reset.
            if (parameter is UniqueRequiredField uniqueField && this._changingField.Equals(uniqueField))
            {
                uniqueField.IsValidationError = false;
                uniqueField.ErrorCode = string.Empty;
            }

            this._changingField = null;
            // Makes controls bound to OK query its enabled state again after an error may have
            // been cleared.
            OKCommand.RaiseCanExecuteChanged();
        }
    }
}
