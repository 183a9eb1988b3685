/*
 * Code-behind for a WPF view: it builds its view model from an event aggregator and a custom-task
 * list, and stores it as the DataContext. Loading work waits for the Loaded event instead of
 * running in the constructor. The database drop-down asks the view model for a fresh database list
 * each time it opens.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Prism.Events;
using LormeNix.DataManager.Properties;
using LormeNix.DataManager.SharedTypes;

namespace LormeNix.DataManager
{
	public sealed partial class DatabaseProfilesView : IDatabaseProfilesView
	{
        private readonly IReadOnlyList<IDataManagerCustomTask> _customTasks;

        public DatabaseProfilesView(IEventAggregator eventAggregator, IReadOnlyList<IDataManagerCustomTask> customTasks)
		{
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");
            // A null task list becomes an empty array, so the view model never receives null.
            _customTasks = customTasks ?? Array.Empty<IDataManagerCustomTask>();
            InitializeComponent();
            ViewModel = new DatabaseProfilesViewModel(eventAggregator, _customTasks);
            Loaded += DatabaseProfilesView_Loaded;
		}

		public DatabaseProfilesViewModel ViewModel
		{
			get
			{
				return (DatabaseProfilesViewModel)DataContext;
			}
			private set
			{
				DataContext = value;
			}
		}

		#region private methods

		private void DatabaseProfilesView_Loaded(object sender, RoutedEventArgs e)
		{
			ViewModel.Initialize();
		}

		/// <summary>
		/// The database list is rebuilt from the current server instance on every open, so it
		/// tracks any instance change made since the last open.
		/// </summary>
		private void Database_DropDownOpened(object sender, DevExpress.Xpf.Editors.OpenPopupEventArgs e)
		{
			ViewModel.PopulateAvailableDatabases(ViewModel.SqlServerInstance, false);
		}

		#endregion
	}
}
