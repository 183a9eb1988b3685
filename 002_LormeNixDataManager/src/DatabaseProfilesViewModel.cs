/*
 * View model that shows database properties either for the configuration profiles the user has
 * checked or for one custom server and database. Profiles are read from the configuration library.
 * OnViewDetails connects to each chosen source and fills the details list. Any change of source,
 * check state or credentials clears that list, so the list only ever reflects the last explicit
 * load. The operation commands re-evaluate whether they can run whenever the selected database
 * changes or a load finishes. Initialize must run once after construction, and the view calls it
 * on Loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using Prism.Commands;
using Prism.Events;

using LormeNix.Configuration;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Core;
using ConfigurationSource = LormeNix.Infrastructure.Common.ConfigurationSource;

using LormeNix.DataManager.Commands;
using LormeNix.DataManager.Events;
using LormeNix.DataManager.Properties;
using LormeNix.DataManager.SharedTypes;

namespace LormeNix.DataManager
{
    public sealed class DatabaseProfilesViewModel : DbConnectionViewModel
	{
		#region Needing initialization

		/// <summary>
		/// Wraps _databasePropertiesList, so adding to or clearing the list updates the view
		/// directly, and CurrentPosition can be saved and restored around a reload.
		/// </summary>
		private readonly ListCollectionView _databaseProperties;
		private readonly ObservableCollection<DatabasePropertyInfo> _databasePropertiesList;
		private DatabasePropertyInfo _selectedDatabase;

		#endregion

		#region Commands

		private readonly DatabaseCommandBase _backupCommand;
		private readonly DatabaseCommandBase _restoreCommand;
		private readonly DatabaseCommandBase _copyCommand;
		private readonly DatabaseCommandBase _liteBackupCommand;
		private readonly UpgradeCommand _upgradeCommand;
		private readonly ResetCommand _resetCommand;
		private readonly CreateNewDatabaseCommand _createNewDatabaseCommand;
		private readonly ICommand _sourceChangedCommand;
		private readonly DelegateCommand _viewDetailsCommand;

		public DatabaseCommandBase CopyCommand
		{
			get { return _copyCommand; }
		}

		public DatabaseCommandBase RestoreCommand
		{
			get { return _restoreCommand; }
		}

		public DatabaseCommandBase BackupCommand
		{
			get { return _backupCommand; }
		}

		public DatabaseCommandBase LiteBackupCommand
		{
			get { return _liteBackupCommand; }
		}

		public ICommand UpgradeCommand
		{
			get { return _upgradeCommand; }
		}

		public ICommand ResetCommand
		{
			get { return _resetCommand; }
		}

		public ICommand SourceChangedCommand
		{
			get { return _sourceChangedCommand; }
		}

		public ICommand ViewDetailsCommand
		{
			get { return _viewDetailsCommand; }
		}

		public ICommand CreateNewDatabaseCommand
		{
			get { return _createNewDatabaseCommand; }
		}

		public ICommand SelectAllProfilesCommand
		{
			get { return _selectAllProfilesCommand; }
		}

		public ICommand SelectNoProfilesCommand
		{
			get { return _selectNoProfilesCommand; }
		}

		#endregion

		#region Bindable Properties

		public ListCollectionView DatabaseProperties
		{
			get { return _databaseProperties; }
		}

		public DatabasePropertyInfo SelectedDatabase
		{
			get { return _selectedDatabase; }
			set
			{
				// Commands are only refreshed when Set reports that the selection actually
				// changed.
				if (Set(ref _selectedDatabase, value, "SelectedDatabase"))
				{
					RefreshCommands();
				}
			}
		}

		#endregion
        #region Data Source Members

        public bool IsProfileSource
        {
            get { return _isProfileSource; }
            set { Set(ref _isProfileSource, value, "IsProfileSource"); }
        }
        /// <summary>
        /// Defaults to profile mode. The two source flags are separate fields, and neither setter
        /// clears the other.
        /// </summary>
        private bool _isProfileSource = true;

        public bool IsCustomSource
        {
            get { return _isCustomSource; }
            set { Set(ref _isCustomSource, value, "IsCustomSource"); }
        }
        private bool _isCustomSource;

        #endregion
        #region Profile Data Source Members

        private readonly ObservableCollection<SelectableProfile> _profileList;
		private readonly DelegateCommand _selectAllProfilesCommand;
		private readonly DelegateCommand _selectNoProfilesCommand;

		/// <summary>
		/// Keeps a reference back to the owning view model so that checking or unchecking a profile
		/// can invalidate the loaded details.
		/// </summary>
		public sealed class SelectableProfile : ObservableObject
		{
			private readonly DatabaseProfilesViewModel _vm;

			private bool _isChecked;
			private string _displayName;
			private string _connectionString;

			public SelectableProfile(DatabaseProfilesViewModel vm)
			{
				if (vm == null) throw new ArgumentNullException("vm");
				_vm = vm;
			}

			public bool IsChecked
			{
				get { return _isChecked; }
				// A real change of check state clears the details list and re-evaluates whether
				// View Details can run.
				set { if (Set(ref _isChecked, value, "IsChecked")) _vm.OnSourceChanged(); }
			}

			public string DisplayName
			{
				get { return _displayName; }
				set { Set(ref _displayName, value, "DisplayName"); }
			}

			public string ConnectionString
			{
				get { return _connectionString; }
				set { Set(ref _connectionString, value, "ConnectionString"); }
			}

		}

        public IEnumerable<SelectableProfile> ProfileList
        {
            get { return _profileList; }
            // Copies the items into the existing collection instead of replacing it, so bindings
            // to _profileList stay attached. A null value throws inside the loop, after the list
            // has already been cleared.
            set
            {
                _profileList.Clear();
                foreach (var profile in value)
                    _profileList.Add(profile);
            }
        }

		#endregion

		private readonly IEventAggregator _eventAggregator;
		private readonly IReadOnlyList<IDataManagerCustomTask> _customTasks;

        public IEventAggregator EventAggregator
        {
            get { return _eventAggregator; }
        }

        public IReadOnlyList<IDataManagerCustomTask> CustomTasks
        {
            get { return _customTasks; }
        }

		public DatabaseProfilesViewModel(IEventAggregator eventAggregator, IReadOnlyList<IDataManagerCustomTask> customTasks)
		{
			_eventAggregator = eventAggregator ?? throw new ArgumentNullException("eventAggregator");
			_customTasks = customTasks ?? Array.Empty<IDataManagerCustomTask>();

			_databasePropertiesList = new ObservableCollection<DatabasePropertyInfo>();
			_databaseProperties = new ListCollectionView(_databasePropertiesList);

			_backupCommand = new BackupCommand(this);
			_copyCommand = new CopyCommand(this);
			_liteBackupCommand = new LiteBackupCommand(this);
			_restoreCommand = new RestoreCommand(this);
			_upgradeCommand = new UpgradeCommand(this);
		    _resetCommand = new ResetCommand(this);
			_createNewDatabaseCommand = new CreateNewDatabaseCommand(this);
			_sourceChangedCommand = new DelegateCommand(OnSourceChanged);
			_viewDetailsCommand = new DelegateCommand(OnViewDetails, CanViewDetails);

			_profileList = new ObservableCollection<SelectableProfile>();
			_selectAllProfilesCommand = new DelegateCommand(OnSelectAllProfiles);
			_selectNoProfilesCommand = new DelegateCommand(OnSelectNoProfiles);

			// The view model listens to its own property changes so that OnPropertyChanged can
			// enforce the dependencies between server, database and credentials.
			PropertyChanged += OnPropertyChanged;
		}

		internal void Initialize()
		{
			// The profile list is built without loading details. SelectActiveProfile then checks
			// the active profile and triggers at most one load.
			RefreshSelectableProfilesList(false);
			SelectActiveProfile();
		}

		#region private methods

		/// <summary>
		/// The upgrade and reset commands are reached through their typed fields because their
		/// public properties are typed as ICommand, which has no RaiseCanExecuteChanged.
		/// </summary>
		private void RefreshCommands()
		{
			BackupCommand.RaiseCanExecuteChanged();
			CopyCommand.RaiseCanExecuteChanged();
			RestoreCommand.RaiseCanExecuteChanged();
			LiteBackupCommand.RaiseCanExecuteChanged();
			_upgradeCommand.RaiseCanExecuteChanged();
		    _resetCommand.RaiseCanExecuteChanged();
        }

		private void SelectActiveProfile()
		{
			var activeConnectionString = ConfigLibrary.GetCurrentConfigurationData(ConfigurationSource.ConfigLibraryConfigurationSource.PrimaryDBConfigName);
			// The match uses SqlHelper's equivalence check rather than plain string equality, so
			// two connection strings written differently can still identify the same profile.
			var activeProfile = _profileList.FirstOrDefault(p => SqlHelper.AreEquivalentConnectionStrings(p.ConnectionString, activeConnectionString));
			if (null != activeProfile)
			{
				activeProfile.IsChecked = true;
				bool useSql;
				string loginName = null, loginPassword = null;
				// If the stored connection string cannot be parsed, useSql is false and the
				// current authentication settings are left as they are.
				try
				{
					var csb = new SqlConnectionStringBuilder(activeProfile.ConnectionString);
					useSql = !csb.IntegratedSecurity;
					if (useSql)
					{
						loginName = csb.UserID;
						loginPassword = csb.Password;
					}
				}
				catch
				{
					useSql = false;
				}

				if (useSql)
				{
					AuthenticationType = AuthenticationType.Sql;
					LoginName = loginName;
					LoginPassword = loginPassword;
				}
				// Details load automatically only when validation passes and at least one profile
				// is checked.
				if (CanViewDetails())
					OnViewDetails();
			}
		}

		internal void RefreshSelectableProfilesList(bool viewDetails = true)
		{
			// The current row position is saved so that it can be restored after the details are
			// reloaded.
			var curPos = _databaseProperties.CurrentPosition;
			ConfigLibrary.ReloadINIFromDisk();
			var connStrings = ConfigLibrary.GetSQLConnectionStrings();
			var profList = new List<SelectableProfile>();
			foreach (var kvp in connStrings)
			{
				// Check state carries over by DisplayName. If the old list had A checked and the
				// reload returns A, B and C, then A stays checked and B and C start unchecked; a
				// renamed profile loses its check. Each carried-over check runs OnSourceChanged
				// through the IsChecked setter.
				var found = _profileList.FirstOrDefault(p => p.DisplayName == kvp.Key);
				var prof = new SelectableProfile(this) { DisplayName = kvp.Key, ConnectionString = kvp.Value, IsChecked = (found != null && found.IsChecked) };
				profList.Add(prof);
			}

			ProfileList = profList;

			if (viewDetails && !IsCustomSource)
			{
				OnViewDetails();

				// The saved position is restored only if it still exists. For example, position 3
				// is ignored when the reload produces only 2 rows.
				if (curPos < DatabaseProperties.Count)
				{
					DatabaseProperties.MoveCurrentToPosition(curPos);
				}
			}
		}

		/// <summary>
		/// Clearing the details list is the shared invalidation step. ViewDetails can-execute is
		/// refreshed because a checked profile or a valid set of fields may have changed.
		/// </summary>
		private void OnSourceChanged()
		{
			_databasePropertiesList.Clear();
			_viewDetailsCommand.RaiseCanExecuteChanged();
		}

		private bool CanViewDetails()
		{
			// Validate comes from the base view model, and any error it returns blocks viewing. In
			// custom mode nothing else is checked.
			bool canViewDetails = !Validate().Any();

			if (canViewDetails && IsProfileSource)
			{
				canViewDetails = _profileList.Any(profile => profile.IsChecked);
			}

			return canViewDetails;
		}

		private void OnViewDetails()
		{
			var oldMouseCursor = Mouse.OverrideCursor;
			// Shows a wait cursor while the connections run. The finally block restores the
			// previous cursor even if a load throws.
			Mouse.OverrideCursor = Cursors.Wait; 
			bool showConnectionWarning = false;
			// Clears the existing rows first, so calling this method again never duplicates them.
			OnSourceChanged();
			try
			{
				var data = new Dictionary<string, string>();
				if (_isProfileSource)
				{
					foreach (var profile in _profileList)
					{
						if (profile.IsChecked)
							data[profile.DisplayName] = profile.ConnectionString;
					}
				}
				else
				{
					// Custom mode sets only the data source and initial catalog here. The builder
					// actually used to connect comes from GetConnectionStringBuilder.
					var csb = new SqlConnectionStringBuilder();
					csb.DataSource = SqlServerInstance;
					csb.InitialCatalog = SqlDatabase;
					data[Resources.CustomProfileName] = csb.ConnectionString;
				}

				foreach (var source in data)
				{
					var csb = GetConnectionStringBuilder(source.Value);
					var dpi = new DatabasePropertyInfo { DatabaseProfile = source.Key, DatabaseConnectionBuilder = csb };
					// Each source has its own try block, so one failing server does not stop the
					// others. A source that returns an empty Version counts as a failure and is
					// not listed.
					try
					{
						DataManagerBC.Instance.FillDatabaseProperties(dpi);
						if (string.IsNullOrEmpty(dpi.Version))
							showConnectionWarning = true;
						else
							this._databasePropertiesList.Add(dpi);
					}
					catch (Exception allExceptions)
					{
						showConnectionWarning = true;
						ExceptionHelper.Instance.ProcessException(allExceptions);
					}
				}
			}
			finally
			{
				Mouse.OverrideCursor = oldMouseCursor;
				RefreshCommands();
			}

			// At most one warning appears, after all sources have been tried and the cursor has
			// been restored.
			if (showConnectionWarning)
				MessageBox.Show(Resources.DBConnectionFailed, Resources.AppTitle);

			// Selecting the first row goes through the SelectedDatabase setter, which refreshes
			// the commands if the selection changes.
			if (_databasePropertiesList.Count > 0)
				SelectedDatabase = _databasePropertiesList[0];
		}

		private void OnSelectAllProfiles()
		{
			SelectProfiles(true);
		}

		private void OnSelectNoProfiles()
		{
			SelectProfiles(false);
		}

		private void SelectProfiles(bool check)
		{
			foreach (SelectableProfile profile in _profileList)
				profile.IsChecked = check;
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			switch (args.PropertyName)
			{
				// Changing the server invalidates the database list and the chosen database.
				// Setting SqlDatabase to empty, if that changes it, comes back here as a
				// SqlDatabase change and clears the details.
				case "SqlServerInstance":
					SqlDatabases.Clear();
					SqlDatabase = string.Empty;
					break;

				case "SqlDatabase":
				case "LoginName":
				case "LoginPassword":
					OnSourceChanged();
					break;
			}
		}

		#endregion
	}
}
