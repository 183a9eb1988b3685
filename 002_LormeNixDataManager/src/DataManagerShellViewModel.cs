namespace LormeNix.DataManager
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;

    using LormeNix.DataManager.Properties;
    using LormeNix.DataManager.SharedTypes;
    using LormeNix.DataManager.UI;
    using LormeNix.Foundation.PluginsAPI;
    using LormeNix.Foundation.UI.Dialogs;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Infrastructure.ProductInfo;

    using Prism.Commands;
    using Prism.Events;

    /// <summary>
    /// View model for the Data Manager application window.
    /// </summary>
    public class DataManagerShellViewModel : ObservableObject
    {
        #region instance fields

        // View Models.
        // These are public fields if other view models need access to
        // them, otherwise they are private.

        private DataManagerTreeViewModel _dataManagerTreeViewModel;

        // These are commands that are buttons on the shell.
        // They are properties of the shell, since they are "bound" to it.
        private ICommand _aboutCommand;
        private ICommand _settingsCommand;
        private ICommand _saveCommand;
        private ICommand _cancelCommand;

        private readonly IDataManagerCustomTask[] _customTasks;

        #endregion instance fields

        #region ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataManagerShellViewModel"/> class.
        /// </summary>
        public DataManagerShellViewModel()
        {
            // Setup the list of tasks that we will be supporting.
            _customTasks = PluginsManager.GetPluginsFromAssembly<IDataManagerCustomTask>(
                "LormeNix.*.DataManager.Plugins.dll", PluginsManager.SearchFolder.Ancestors);

            var dataManagerTree = new DataManagerTree();
            // Assigning through the property wires the tree's change handler and sets the first
            // Save and Cancel commands.
            this.DataManagerTreeViewModel = new DataManagerTreeViewModel(dataManagerTree, _eventAggregator, _customTasks);

            this._aboutCommand = new DelegateCommand<object>(this.OnAbout);
            this._settingsCommand = new DelegateCommand(this.OnSettings);

            // A null or empty status from any publisher falls back to the ready text in the Status
            // setter.
            _eventAggregator.GetEvent<StatusUpdateEvent>().Subscribe(args => Status = args.Status);
        }
        #endregion ctors

        #region public properties

        /// <summary>
        /// Gets the command to handle the about window.
        /// </summary>
        public ICommand AboutCommand
        {
            get { return this._aboutCommand; }
        }

        /// <summary>
        /// Gets the command to handle showing the settings.
        /// </summary>
        public ICommand SettingsCommand
        {
            get { return this._settingsCommand; }
        }

        /// <summary>
        /// Gets the button command to save changes to the grid that is shown.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return this._saveCommand;
            }

            private set
            {
                Set(ref _saveCommand, value);
            }
        }

        /// <summary>
        /// Gets the button command to cancel changes to the grid that is shown.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return this._cancelCommand;
            }

            private set
            {
                Set(ref _cancelCommand, value);
            }
        }

        /// <summary>
        /// Gets or sets the view model for the navigation tree.
        /// </summary>
        public DataManagerTreeViewModel DataManagerTreeViewModel
        {
            get { return this._dataManagerTreeViewModel; }
            set
            {
                if (this._dataManagerTreeViewModel != value)
                {
                    if (this._dataManagerTreeViewModel != null)
                    {
                        this._dataManagerTreeViewModel.PropertyChanged -= this.DataManagerTreeViewModelPropertyChanged;
                    }

                    this._dataManagerTreeViewModel = value;
                    // Both commands drop back to the disabled empty command first, so none from
                    // the old tree outlives it.
                    this._saveCommand = _emptyCommand;
                    this._cancelCommand = _emptyCommand;
                    if (this._dataManagerTreeViewModel != null)
                    {
                        // Runs the handler once by hand, so a view already selected gets its
                        // commands before change events start.
                        this.DataManagerTreeViewModelPropertyChanged(this._dataManagerTreeViewModel, new PropertyChangedEventArgs("SelectedItemView"));
                        this._dataManagerTreeViewModel.PropertyChanged += this.DataManagerTreeViewModelPropertyChanged;
                    }

                    // The fields were written directly above, so both command changes are raised
                    // here by hand.
                    OnPropertyChanged(() => SaveCommand);
                    OnPropertyChanged(() => CancelCommand);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Never runs and can never execute, so the shell buttons show as disabled.
        /// </summary>
        private readonly DelegateCommand _emptyCommand = new DelegateCommand(() => { }, () => false);

        /// <summary>
        /// The eventAggregator to publish and subscribe to events.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = new EventAggregator();
        private string _status = Resources.Status_Ready;
        public string Status
        {
            get { return _status; }
            set
            {
                // Null or empty resets to the ready text, so the status line is never blank.
                Set(ref _status, string.IsNullOrEmpty(value) ? Resources.Status_Ready : value);
            }
        }

        #endregion public properties

        #region instance methods
        #region event handling

        /// <summary>
        /// Monitor when the item selected in the navigation tree has changed.
        /// </summary>
        /// <param name="sender">the invoking object.</param>
        /// <param name="e">event arguments.</param>
        private void DataManagerTreeViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var viewModel = sender as DataManagerTreeViewModel;
            if (viewModel == null)
            {
                return;
            }

            // A null selection leaves the previous commands in place; only a new view replaces
            // them.
            if (e.PropertyName == "SelectedItemView")
            {
                if (viewModel.SelectedItemView != null)
                {
                    // Only views whose DataContext can save give real commands; any other view
                    // gets the disabled one.
                    if (viewModel.SelectedItemView.DataContext is ISavableViewModel savable)
                    {
                        this.SaveCommand = savable.SaveCommand;
                        this.CancelCommand = savable.CancelChangesCommand;
                    }
                    else
                    {
                        this.SaveCommand = _emptyCommand;
                        this.CancelCommand = _emptyCommand;
                    }
                }
            }
        }

        #endregion event handling
        #endregion instance methods

        #region commands functionality

        /// <summary>
        /// Show about dialog.
        /// </summary>
        /// <param name="parameter">unused.</param>
        private void OnAbout(object parameter)
        {
            var viewModel = new AboutDialogViewModel()
            {
                AppName = Resources.AppTitle,
                YearOfFirstPublication = App.YearOfFirstPublication,
                YearOfLastRevision = App.YearOfLastRevision,
                Version = LormeNixProductInformation.Instance.SuiteVersion.ToString()
            };

            var dialog = new AboutDialog(viewModel);
            dialog.ShowDialog();
        }

        /// <summary>
        /// Show Settings dialog.
        /// </summary>
        private void OnSettings()
        {
            var dialog = new SettingsDialog()
            {
                Owner = Application.Current.MainWindow
            };
            // The owner is set before the dialog opens, so it is centred on and kept above the
            // main window.
            dialog.ViewModel = new SettingsViewModel();

            dialog.ShowDialog();
        }

        #endregion commands functionality
    }
}
