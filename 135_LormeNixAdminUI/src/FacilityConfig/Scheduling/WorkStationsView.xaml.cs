/*
 * A tab view whose data context is its view model, injected through the ViewModel property;
 * loading and unloading the tab call the view model's StartEndPoint and CleanUp, and picking a
 * gallery color updates the selected work station.
 */
using ActiproSoftware.Windows;
using LormeNix.Foundation.UI.Attributes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// View for work stations in facility resource management
    /// </summary>
    [FusionInjection("FacilityResourceManagement", 1)]
    public partial class WorkStationsView : TabItem
    {
        /// <summary>
        /// View's constructor
        /// </summary>
        public WorkStationsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// View's ViewModel, set automatically by Unity during its build-up.
        /// </summary>
        [Dependency]
        public WorkStationsViewModel ViewModel
        {
            get
            {
                // A null DataContext returns null; a DataContext of another type throws
                // InvalidCastException.
                return (WorkStationsViewModel)DataContext;
            }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        private void _colorPickerGallery_SelectedItemChanged(object sender, ObjectPropertyChangedRoutedEventArgs e)
        {
            // The as cast yields null when the picked item is not a SolidColorBrush, and that null
            // is stored.
            SolidColorBrush brush = e.NewValue as SolidColorBrush;
            // Requires a selected work station, or this throws NullReferenceException.
            ViewModel.SelectedDisplayWorkStation.DisplayColor = brush;
            // The view model is flagged as changed here, in the view.
            ViewModel.HasChanges = true;
            // Closing the popup ends the pick after one choice.
            _popupButtonDisplayColor.IsPopupOpen = false;
        }
        #region Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs each time the tab is loaded, which can happen more than once.
            ViewModel.StartEndPoint();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ViewModel.CleanUp();
        }
        #endregion Events
    }
}
