/*
 * Backs a dialog that edits a DatabasePropertyInfo in place, so the caller's object holds the
 * chosen server, catalog, dataset and flags once the dialog closes. The constructor points the
 * builder API at the application's scripts directory and copies its supported datasets. It turns
 * both profile flags on and replaces a CoreData-equivalent dataset with the first supported one.
 * Most properties have no backing field and read and write straight through to the shared
 * DatabasePropertyInfo or its connection builder. OK runs validation and closes the window with
 * DialogResult true only when validation reports nothing; Cancel closes it with false.
 */
using Prism.Commands;
using LormeNix.Configuration;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ProductInfo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.DataManager
{
    using DatabaseBuilderAPI = LormeNix.DatabaseBuilderAPI.DatabaseBuilderAPI;

    public sealed class DatabaseBuildingViewModel : ValidatableViewModel
    {
        #region Members

        private string _titleText = string.Empty;
        private string _descriptionText = string.Empty;

        private bool _canEditDatabaseName;
        private bool _isCreateDatabase;

        private string _selectedDatabaseLabel = Properties.Resources.Default_SelectedDatabaseLabel;

        /// <summary>
        /// Snapshot of the API's supported datasets taken once in the constructor; it also supplies
        /// the fallback when a CoreData-equivalent dataset is chosen.
        /// </summary>
        private readonly List<DatasetInfo> _availableDatasets;

        private readonly DatabaseBuilderAPI _dbBuilderAPI;

        private readonly DelegateCommand<object> _okCommand;
        private readonly DelegateCommand<object> _cancelCommand;

        private readonly DatabasePropertyInfo _dbPropertyInfo;

        #endregion

        #region Constructors

        public DatabaseBuildingViewModel(DatabasePropertyInfo databaseInfo,
                                         DatabaseBuilderAPI dbBuilderAPI)
        {
            _dbPropertyInfo = databaseInfo ?? throw new ArgumentNullException(nameof(databaseInfo));
            _dbBuilderAPI = dbBuilderAPI ?? throw new ArgumentNullException(nameof(dbBuilderAPI));
            // Mutates the passed builder instance, so any other holder of the same instance sees
            // the new scripts directory too.
            _dbBuilderAPI.ScriptsDirectory = App.DatascriptsDirectory;

            _okCommand = new DelegateCommand<object>(OnOk);
            _cancelCommand = new DelegateCommand<object>(OnCancel);
            _availableDatasets = new List<DatasetInfo>(_dbBuilderAPI.SupportedDatasets);
            // Both setters write through to the DatabasePropertyInfo, so values the caller set
            // before opening the dialog are overwritten with true.
            IsCreateConfigDatabaseProfile = true;
            CreateUserAsSysAdmin = true;

            // CoreData is never left selected; it is swapped for the first supported dataset, or
            // null when the API supports none.
            if (SelectedDataset.AreEquivalent(DatasetType.CoreData))
            {
                // Goes through the SelectedDataset setter, so the value is also mapped to its best
                // bundled equivalent.
                SelectedDataset = _availableDatasets.FirstOrDefault();
            }
        }

        #endregion

        #region Properties

        public string TitleText
        {
            get => _titleText;
            // Null is stored as an empty string so bindings never see null; the same rule holds
            // for the other text properties.
            set => Set(ref _titleText, value ?? string.Empty);
        }

        public string DescriptionText
        {
            get => _descriptionText;
            set => Set(ref _descriptionText, value ?? string.Empty);
        }

        /// <summary>
        /// Recomputed from the connection builder's DataSource on every read; nothing raises a
        /// change notification for it.
        /// </summary>
        public string SelectedServer => DatabaseBuilderAPI.CanonicalizedServerName(_dbPropertyInfo.DatabaseConnectionBuilder.DataSource);

        public DatabasePropertyInfo DatabasePropertyInfo => _dbPropertyInfo;

        public string SelectedDatabaseLabel
        {
            get => _selectedDatabaseLabel;
            set => Set(ref _selectedDatabaseLabel, value ?? string.Empty);
        }

        /// <summary>
        /// Stored as the connection builder's InitialCatalog, so changing it changes the connection
        /// string the caller will use.
        /// </summary>
        public string SelectedDatabase
        {
            get => _dbPropertyInfo.DatabaseConnectionBuilder.InitialCatalog;
            set
            {
                if (_dbPropertyInfo.DatabaseConnectionBuilder.InitialCatalog != value)
                {
                    _dbPropertyInfo.DatabaseConnectionBuilder.InitialCatalog = value;
                    OnPropertyChanged(nameof(SelectedDatabase));
                }
            }
        }

        public bool CanEditDatabaseName
        {
            get => _canEditDatabaseName;
            set => Set(ref _canEditDatabaseName, value);
        }

        public bool IsCreateDatabase
        {
            get => _isCreateDatabase;
            set => Set(ref _isCreateDatabase, value);
        }

        public IEnumerable<DatasetInfo> AvailableDatasets => _availableDatasets;

        /// <summary>
        /// The setter maps any non-null value to the API's best bundled equivalent; null stays
        /// null. If the result is CoreData-equivalent, the first supported dataset is stored
        /// instead.
        /// </summary>
        public DatasetInfo SelectedDataset
        {
            get => _dbPropertyInfo.Dataset;
            set
            {
                var refinedValue = value != null ? _dbBuilderAPI.GetBestEquivalentBundledDataset(value) : null;
                if (_dbPropertyInfo.Dataset != refinedValue)
                {
                    // The equality test above compares against the refined value before the
                    // CoreData substitution, so a CoreData result is always re-substituted.
                    _dbPropertyInfo.Dataset = refinedValue.AreEquivalent(DatasetType.CoreData) ? _availableDatasets.FirstOrDefault() : refinedValue;
                }

                // Raised even when nothing changed, so a binding that pushed an unbundled dataset
                // re-reads the refined one actually stored.
                OnPropertyChanged(nameof(SelectedDataset));
            }
        }

        public bool IsCreateConfigDatabaseProfile
        {
            get => _dbPropertyInfo.CreateProfile;
            set
            {
                if (_dbPropertyInfo.CreateProfile != value)
                {
                    _dbPropertyInfo.CreateProfile = value;
                    OnPropertyChanged(nameof(IsCreateConfigDatabaseProfile));
                }
            }
        }

        public bool CreateUserAsSysAdmin
        {
            get => _dbPropertyInfo.CreateUserAsSysAdmin;
            set
            {
                if (_dbPropertyInfo.CreateUserAsSysAdmin != value)
                {
                    _dbPropertyInfo.CreateUserAsSysAdmin = value;
                    OnPropertyChanged(nameof(CreateUserAsSysAdmin));
                }
            }
        }

        public ICommand OkCommand => _okCommand;
        public ICommand CancelCommand => _cancelCommand;

        #endregion

        #region Methods

        /// <summary>
        /// Any item returned by Validate counts as a failure and cancels the close.
        /// </summary>
        private void OnValidate(CancelEventArgs args)
        {
            if (Validate().Any())
            {
                args.Cancel = true;
            }
        }

        /// <summary>
        /// The command parameter must be the hosting Window; it is only closed when validation
        /// passes.
        /// </summary>
        private void OnOk(object parameter)
        {
            var args = new CancelEventArgs();
            OnValidate(args);

            if (args.Cancel == false)
            {
                CloseWindow(parameter, true);
            }
        }

        private void OnCancel(object parameter)
        {
            CloseWindow(parameter, false);
        }

        private void CloseWindow(object sender, bool dialogResult)
        {
            // The explicit cast throws if the command parameter is not a Window, so the XAML must
            // pass the window as CommandParameter.
            var win = (Window)sender;
            win.DialogResult = dialogResult;
            win.Close();
        }
        #endregion
    }

}
