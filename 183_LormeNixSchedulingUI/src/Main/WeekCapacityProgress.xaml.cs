/*
 * Exposes the inputs of a weekly capacity progress control as WPF dependency properties so they
 * can be set by data binding: flags, scheduled entries and items, selected and all work stations,
 * and capacity lists per date. Each CLR property is a thin wrapper that reads and writes through
 * GetValue and SetValue on its registered field, so values set in code and values set by a binding
 * land in the same store. No registration supplies a change callback or an explicit default, so
 * setting a value runs no code in this class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.ProjectManagement.BusinessEntities.Common;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Scheduling.UI.Main
{
    public partial class WeekCapacityProgress : UserControl
    {
        /// <summary>
        /// The registered name must match the wrapper's name, because bindings and styles reach the
        /// value through the name and bypass the CLR wrapper. With no default given, a bool
        /// property such as this one starts at false.
        /// </summary>
        public static readonly DependencyProperty HideCompletedProperty = DependencyProperty.Register("HideCompleted", typeof(bool), typeof(WeekCapacityProgress), new PropertyMetadata()); 
        public static readonly DependencyProperty ScheduledEntitiesProperty = DependencyProperty.Register("ScheduledEntities", typeof(EnhancedObservableCollection<IScheduledCalendarEntry>), typeof(WeekCapacityProgress), new PropertyMetadata()); 
        public static readonly DependencyProperty ScheduledItemsProperty = DependencyProperty.Register("ScheduledItems", typeof(EnhancedObservableCollection<IScheduledItem>), typeof(WeekCapacityProgress), new PropertyMetadata()); 
        public static readonly DependencyProperty SelectedWorkStationsProperty = DependencyProperty.Register("SelectedWorkStations", typeof(ObservableCollection<WorkStation>), typeof(WeekCapacityProgress), new PropertyMetadata());
        /// <summary>
        /// The dictionary compares DateTime keys by their full tick value, so a lookup must use a
        /// date whose time part matches the stored key exactly.
        /// </summary>
        public static readonly DependencyProperty WorkStationCapacitiesProperty = DependencyProperty.Register("WorkStationCapacities", typeof(Dictionary<DateTime, List<WorkStationCapacity>>), typeof(WeekCapacityProgress), new PropertyMetadata());
        public static readonly DependencyProperty AllWorkStationsProperty = DependencyProperty.Register("AllWorkStations", typeof(Dictionary<Guid, WorkStation>), typeof(WeekCapacityProgress), new PropertyMetadata());
        public static readonly DependencyProperty ShowUnassignedWorkstationsProperty = DependencyProperty.Register("ShowUnassignedWorkstations", typeof(bool), typeof(WeekCapacityProgress), new PropertyMetadata());
        public static readonly DependencyProperty UseWorkStationsProperty = DependencyProperty.Register("UseWorkStations", typeof(bool), typeof(WeekCapacityProgress), new PropertyMetadata());
        
        /// <summary>
        /// The constructor only builds the declared visual content; every property below keeps its
        /// default until assigned.
        /// </summary>
        public WeekCapacityProgress()
        {
            // InitializeComponent must run before any named element of the control is used.
            InitializeComponent();
        }

        public bool HideCompleted
        {
            // The unboxing cast succeeds even before any set, because the registration falls back
            // to false for a bool.
            get => (bool) GetValue(HideCompletedProperty);

            set => SetValue(HideCompletedProperty, value);
        }

        public EnhancedObservableCollection<IScheduledCalendarEntry> ScheduledEntities
        {
            // Returns null until a collection is assigned, since the registration gives no default
            // instance.
            get => (EnhancedObservableCollection<IScheduledCalendarEntry>) GetValue(ScheduledEntitiesProperty);

            set => SetValue(ScheduledEntitiesProperty, value);
        }
        public EnhancedObservableCollection<IScheduledItem> ScheduledItems
        {
            get => (EnhancedObservableCollection<IScheduledItem>) GetValue(ScheduledItemsProperty);

            set => SetValue(ScheduledItemsProperty, value);
        }

        public ObservableCollection<WorkStation> SelectedWorkStations
        {
            get => (ObservableCollection<WorkStation>)GetValue(SelectedWorkStationsProperty);

            set => SetValue(SelectedWorkStationsProperty, value);
        }

        public Dictionary<DateTime, List<WorkStationCapacity>> WorkStationCapacities
        {
            // Changing the returned dictionary in place raises no property change; only assigning
            // a different instance notifies dependents.
            get => (Dictionary<DateTime, List<WorkStationCapacity>>)GetValue(WorkStationCapacitiesProperty);

            set => SetValue(WorkStationCapacitiesProperty, value);
        }

        public Dictionary<Guid, WorkStation> AllWorkStations
        {
            get => (Dictionary<Guid, WorkStation>)GetValue(AllWorkStationsProperty);

            set => SetValue(AllWorkStationsProperty, value);
        }

        public bool ShowUnassignedWorkstations
        {
            get => (bool)GetValue(ShowUnassignedWorkstationsProperty);

            set => SetValue(ShowUnassignedWorkstationsProperty, value);
        }
        public bool UseWorkStations
        {
            // Like the other flags here, this reads false until set.
            get => (bool)GetValue(UseWorkStationsProperty);

            set => SetValue(UseWorkStationsProperty, value);
        }
    } 
}
