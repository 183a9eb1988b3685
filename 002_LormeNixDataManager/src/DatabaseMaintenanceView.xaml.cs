/*
 * Builds the maintenance screen from two tab pages created in code, a profiles tab and a task
 * scheduling tab, both given the same custom task list. It sets a DatabaseMaintenanceViewModel as
 * DataContext with the profiles tab as the starting view.
 */
using LormeNix.DataManager.SharedTypes;
using LormeNix.Foundation.UI.Interfaces;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Interaction logic for DatabaseMaintenanceView.xaml
    /// </summary>
    public partial class DatabaseMaintenanceView
    {
        private readonly TabItem[] _tabItems;
        private readonly IReadOnlyList<IDataManagerCustomTask> _customTasks;

        public DatabaseMaintenanceView(IEventAggregator eventAggregator, IReadOnlyList<IDataManagerCustomTask> customTasks)
        {
            if (eventAggregator == null)
            {
                throw new ArgumentNullException(nameof(eventAggregator));
            }

            // A null task list becomes an empty array, so both tabs always receive a list.
            _customTasks = customTasks ?? Array.Empty<IDataManagerCustomTask>();
            _tabItems = new TabItem[]
                        {
                            new DatabaseProfilesView(eventAggregator, _customTasks),
                            new TaskSchedulingView(_customTasks)
                        };

            InitializeComponent();

            foreach (var tabItem in _tabItems)
            {
                // The tabs are built outside the XAML, so adding them as logical children makes
                // them part of the logical tree for resource lookup and inherited properties.
                AddLogicalChild(tabItem);
            }

            DataContext = new DatabaseMaintenanceViewModel(eventAggregator)
            {
                CurrentView = _tabItems[0],
            };
        }

        public IEnumerable<TabItem> TabItems => _tabItems;
    }
}
