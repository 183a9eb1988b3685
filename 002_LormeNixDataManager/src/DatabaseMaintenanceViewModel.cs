/*
 * Relays a shell's Save and Cancel commands to whichever view is current. Setting CurrentView
 * takes that view's DataContext as CurrentViewModel and publishes a status update with null. When
 * that view model is an ISavableViewModel, its commands' CanExecuteChanged events are relayed. As
 * a result, the outer buttons enable and disable along with the inner ones. Execute and CanExecute
 * simply delegate; a missing or non-savable view model leaves both commands disabled.
 */
using Prism.Commands;
using Prism.Events;
using LormeNix.DataManager.UI;
using LormeNix.Foundation.UI.ViewModel;
using System;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.DataManager
{
    public class DatabaseMaintenanceViewModel : ValidatableViewModel, ISavableViewModel 
    {
        private readonly DelegateCommand _saveCommand;
        private readonly DelegateCommand _cancelCommand;
        /// <summary>
        /// Kept in fields so the exact same delegate instances can be unsubscribed later; a new
        /// lambda would not match and removal would silently fail.
        /// </summary>
        private readonly EventHandler _onSaveCommandCanExecuteChanged;
        private readonly EventHandler _onCancelCommandCanExecuteChanged;
        private readonly IEventAggregator _eventAggregator;
        private FrameworkElement _currentView;
        private object _currentViewModel;

        public DatabaseMaintenanceViewModel(IEventAggregator eventAggregator)
        {
            if (eventAggregator == null)
            {
                throw new ArgumentNullException(nameof(eventAggregator));
            }

            _saveCommand = new DelegateCommand(OnSave, CanSave);
            _cancelCommand = new DelegateCommand(OnCancel, CanCancel);
            _onSaveCommandCanExecuteChanged = (sender, args) => _saveCommand.RaiseCanExecuteChanged();
            _onCancelCommandCanExecuteChanged = (sender, args) => _cancelCommand.RaiseCanExecuteChanged();
            _eventAggregator = eventAggregator;
        }

        public ICommand SaveCommand => _saveCommand;
        public ICommand CancelChangesCommand => _cancelCommand;

        public FrameworkElement CurrentView
        {
            get => _currentView;
            set
            {
                // Runs only when Set reports an actual change, so reassigning the same view
                // neither rewires commands nor republishes status.
                if (Set(ref _currentView, value))
                {
                    // DataContext is read once at switch time; a later DataContext change on the
                    // same view is not picked up.
                    CurrentViewModel = value?.DataContext;
                    _eventAggregator.GetEvent<StatusUpdateEvent>().Publish(new StatusUpdateEventArgs(null));
                }
            }
        }

        public object CurrentViewModel
        {
            get => _currentViewModel;
            private set
            {
                if (_currentViewModel != value)
                {
                    // The old view model is unhooked first so its command changes no longer
                    // re-raise this shell's commands.
                    if(_currentViewModel is ISavableViewModel oldSVM)
                    {
                        oldSVM.SaveCommand.CanExecuteChanged -= _onSaveCommandCanExecuteChanged;
                        oldSVM.CancelChangesCommand.CanExecuteChanged -= _onCancelCommandCanExecuteChanged;
                    }

                    _currentViewModel = value;
                    if (_currentViewModel is ISavableViewModel newSVM)
                    {
                        newSVM.SaveCommand.CanExecuteChanged += _onSaveCommandCanExecuteChanged;
                        newSVM.CancelChangesCommand.CanExecuteChanged += _onCancelCommandCanExecuteChanged;
                    }

                    // Raised even when the new view model is not savable, so the bound buttons
                    // re-query and become disabled.
                    _saveCommand.RaiseCanExecuteChanged();
                    _cancelCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private void OnSave()
        {
            if (CurrentViewModel is ISavableViewModel savable)
            {
                savable.SaveCommand.Execute(null);
            }
        }

        private bool CanSave()
        {
            // The comparison with true turns the null from a missing or non-savable view model
            // into false.
            return (CurrentViewModel as ISavableViewModel)?.SaveCommand.CanExecute(null) == true;
        }

        private void OnCancel()
        {
            if (CurrentViewModel is ISavableViewModel savable)
            {
                savable.CancelChangesCommand.Execute(null);
            }
        }

        private bool CanCancel()
        {
            return (CurrentViewModel as ISavableViewModel)?.CancelChangesCommand.CanExecute(null) == true;
        }

    }
}
