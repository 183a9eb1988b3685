/*
 * Code-behind for a ribbon tab that keeps its refresh-rate menu, initial available-items menu and
 * hide-completed check box settings per calendar, keyed by the calendar's Id. It reads those
 * settings through a CustomizationControlService attached via CustomizationBehavior. When a view
 * model arrives as DataContext it restores the settings and subscribes to CalendarChanged. A
 * calendar switch saves under the previous calendar, then restores for the new one. Unloading
 * saves once more, and restoring also pushes the checked menu choices into the view model's
 * controller.
 */
using System.Windows;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Scheduling.UI.Events;
using LormeNix.Scheduling.UI.Main;
using Unity;
using RefreshRate = LormeNix.Common.BusinessEntities.FilterConfiguration.RefreshRate;
using LormeNix.Common.UI.Interfaces;
using System.Windows.Controls;
using System;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Common.UI.Services;
using LormeNix.Infrastructure.Entity;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;

namespace LormeNix.Scheduling.UI.Shell
{
	/// <summary>
	/// Interaction logic for SchedulingHomeTab.xaml
	/// </summary>
	public partial class SchedulingHomeTab : Tab, ICustomizationControlPersister
	{
		public SchedulingHomeTab()
		{
			InitializeComponent();
			DataContextChanged += SchedulingHomeTab_DataContextChanged;
			Unloaded += SchedulingHomeTab_Unloaded;
		}

		/// <summary>
		/// Unity injects the view model through this property. The setter skips reassigning the
		/// same instance, so DataContextChanged and the restore it triggers run only for a real
		/// change.
		/// </summary>
		[Dependency]
		public SchedulingHomeTabViewModel ViewModel
		{
			get { return (SchedulingHomeTabViewModel) DataContext; }
			set
			{
				if (value != DataContext)
					DataContext = value;
			}
		}

		public void PersistCustomizationControlsByEntity()
		{
			PersistCustomizationControlsByEntity(ViewModel.Controller.Calendar);
		}

		public void RestoreCustomizationControlsByEntity()
		{
			var customizationControlService =
				(CustomizationControlService) GetValue(CustomizationBehavior.CustomizationControlServiceProperty);

			var entity = ViewModel.Controller.Calendar;
			// Nothing is restored without an attached service, a calendar, or a non-empty Id,
			// since settings are stored per Id.
			if (customizationControlService != null && entity != null && entity.Id != Guid.Empty)
			{
				// Restore Refresh Rate Menu Settings
				customizationControlService.LoadCustomizationControlSettings(entity.Id, _refreshRatePopupButtonMenu);

				// Update ViewModel as submenu settings are not automatically loaded.
				foreach (var item in _refreshRatePopupButtonMenu.Items)
					if (item is ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button && button.IsChecked == true)
					{
						ViewModel.Controller.RefreshRate = (RefreshRate) button.CommandParameter;
						break;
					}

				// InitialAvailableItemsDisplayMode default should be Unscheduled instead of All, so set the checked flag on the appropriate Button accordingly.
				foreach (var item in _initialAvailableItemsPopupButtonMenu.Items)
					if (item is ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button)
						if (button.CommandParameter is AvailableItemsDisplayMode displayMode)
							button.IsChecked = displayMode == AvailableItemsDisplayMode.Unscheduled;

				// Restore Available Items Initial Display Mode Menu Settings
				customizationControlService.LoadCustomizationControlSettings(entity.Id,
					_initialAvailableItemsPopupButtonMenu);

				// Update ViewModel as submenu settings are not automatically loaded.
				foreach (var item in _initialAvailableItemsPopupButtonMenu.Items)
					if (item is ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button && button.IsChecked == true)
					{
						ViewModel.Controller.InitialAvailableItemsDisplayMode.Value =
							(AvailableItemsDisplayMode) button.CommandParameter;
						break;
					}

				// Default the HideCompletedCheckBox to un-checked as its settings are accessed via its Tag property.
				_hideCompletedCheckBox.IsChecked = false;

				// Restore the HideCompletedCheckBox Setting
				customizationControlService.LoadCustomizationControlSettings(entity.Id, _hideCompletedCheckBox);
			}
		}

		private void PersistCustomizationControlsByEntity(BaseEntity entity)
		{
			var customizationControlService =
				(CustomizationControlService)GetValue(CustomizationBehavior.CustomizationControlServiceProperty);

			// This is the same guard as in the restore step, so an unsaved calendar (empty Id) or
			// a missing service makes saving a no-op.
			if (customizationControlService != null && entity != null && entity.Id != Guid.Empty)
			{
				// Save settings of the Refresh Rate Menu.
				customizationControlService.SaveCustomizations(_refreshRatePopupButtonMenu, entity.Id);
				customizationControlService.CacheCustomizationControlSettings(entity.Id, _refreshRatePopupButtonMenu);

				// Save settings of the Initial AvailableItems Display Mode Menu.
				customizationControlService.SaveCustomizations(_initialAvailableItemsPopupButtonMenu, entity.Id);
				customizationControlService.CacheCustomizationControlSettings(entity.Id, _initialAvailableItemsPopupButtonMenu);

				// Save Hide Completed Check Box settings.
				customizationControlService.SaveCustomizations(_hideCompletedCheckBox, entity.Id);
				customizationControlService.CacheCustomizationControlSettings(entity.Id, _hideCompletedCheckBox);
			}
		}

		/// <summary>
		/// Picks today's date and closes the picker's drop-down, but only when the picker exists.
		/// </summary>
		private void GoToTodayButton_Click(object sender, ExecuteRoutedEventArgs e)
		{
			if (_dateTimePicker != null)
			{
				_dateTimePicker.SelectedDate = DateTime.Today;
				_dateTimePicker.IsDropDownOpen = false;
			}
		}

		/// <summary>
		/// Each click saves all three settings at once under the current calendar.
		/// </summary>
		private void HideCompletedCheckBox_Click(object sender, ExecuteRoutedEventArgs e)
		{
			PersistCustomizationControlsByEntity(ViewModel.Controller.Calendar);
		}

		/// <summary>
		/// The handler is removed from the old view model first, so events from a discarded view
		/// model no longer reach this tab.
		/// </summary>
		private void SchedulingHomeTab_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is SchedulingHomeTabViewModel oldViewModel)
			{
				oldViewModel.CalendarChanged -= ViewModelCalendarChanged;
			}

			if (e.NewValue is SchedulingHomeTabViewModel newViewModel)
			{
				RestoreCustomizationControlsByEntity();
				newViewModel.CalendarChanged += ViewModelCalendarChanged;
			}
		}

		/// <summary>
		/// Order matters: restoring reads the controller's current calendar, which is already the
		/// new one. Saving first under PreviousCalendar keeps the old calendar's settings from
		/// being lost or stored under the new Id.
		/// </summary>
		private void ViewModelCalendarChanged(object sender, CalendarChangedEventArgs e)
		{
			PersistCustomizationControlsByEntity(e.PreviousCalendar);
			RestoreCustomizationControlsByEntity();
		}

		/// <summary>
		/// Saves the current calendar's settings, then unhooks itself, so a later Unloaded does not
		/// save again.
		/// </summary>
		private void SchedulingHomeTab_Unloaded(object sender, RoutedEventArgs e)
		{
			PersistCustomizationControlsByEntity(ViewModel.Controller.Calendar);

			Unloaded -= SchedulingHomeTab_Unloaded;
			e.Handled = true;
		}
	}
}
