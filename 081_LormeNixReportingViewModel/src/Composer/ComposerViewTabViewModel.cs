/*
 * Backs the composer's View ribbon tab. Each command changes state on the shared
 * ComposerMainViewModel, such as tool window visibility, floating blocks and page mode, or asks
 * the WindowManager singleton to arrange or activate report windows. The CanExecute handlers also
 * report check state: when the ribbon passes an ICheckableCommandParameter, they set IsChecked
 * from the main view model's current state and mark it Handled. The window list is kept as
 * checkboxes bound to the switch command and handed out as clones.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.ReportDefinition;
using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Reporting.ViewModel.Designer;

namespace LormeNix.Reporting.ViewModel.Composer
{
	public class ComposerViewTabViewModel : BaseViewModel
	{
		#region Members

		/// <summary>
		/// Shared main view model; every command below reads or changes its state.
		/// </summary>
		private readonly ComposerMainViewModel _composerMainViewModel= null;
		private List<CheckBox> _availableWindows = null;

		#endregion

		#region Properties

		public ComposerMainViewModel ComposerMainViewModel
		{
			get
			{
				return _composerMainViewModel;
			}
		}

		public IEnumerable<CheckBox> AvailableWindows
		{
			get { 
				// A list with items is returned as a new list of clones made by CloneService, not
				// the stored checkboxes; an empty or null list is returned as it is. For example,
				// two stored checkboxes give a new list of two clones on every read.
				if (_availableWindows?.Count > 0)
                {
					var availableWindows = new List<CheckBox>(_availableWindows.Count);

                    foreach (var item in _availableWindows)
                    {
						availableWindows.Add(CloneService.CreateClone(item) as CheckBox);
					}

					return availableWindows;
                }
				
				return _availableWindows; 
			}
			set {
				// The incoming sequence is copied into a new list, so a null value throws and
				// later changes to the caller's collection are not seen.
				_availableWindows = new List<CheckBox>(value);

                foreach (var item in _availableWindows)
                {
					// SwitchWindowsCommand reads the target report view model from the Tag of an
					// ICheckableCommandParameter.
					item.Command = SwitchWindowsCommand;				
				}

				OnPropertyChanged("AvailableWindows");
			}
		}

		public ICommand AvailableBlocksToolWindowCommand { get; private set; }

		public ICommand PropertiesToolWindowCommand { get; private set; }

		public ICommand ActualSizeCommand { get; private set; }

		public ICommand FitWidthCommand { get; private set; }

		public ICommand FitPageCommand { get; private set; }

		public ICommand ArrangeAllCommand { get; private set; }

		public ICommand SwitchWindowsCommand { get; private set; }

		public ICommand ShowFloatingBlocksCommand { get; private set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Each command is created once here, pairing an action on the main view model with a
		/// CanExecute handler defined below.
		/// </summary>
		public ComposerViewTabViewModel(ComposerMainViewModel composerMainViewModel)
		{
			_composerMainViewModel = composerMainViewModel;

			PropertiesToolWindowCommand = new DelegateCommand(TogglePropertiesToolWindow, CanTogglePropertiesToolWindow);
			AvailableBlocksToolWindowCommand = new DelegateCommand(ToggleAvailableBlocksToolWindow, CanToggleAvailableBlocksToolWindow);
			ShowFloatingBlocksCommand = new DelegateCommand(ToggleShowFloatingBlocks, CanToggleShowFloatingBlocks);
			ActualSizeCommand = new DelegateCommand(SetActualSize, CanSetActualSize);
			FitPageCommand = new DelegateCommand(SetFitPage, CanSetFitPage);
			FitWidthCommand = new DelegateCommand(SetFitWidth, CanSetFitWidth);
			ArrangeAllCommand = new DelegateCommand(ArrangeAll, CanArrangeAll);
			SwitchWindowsCommand = new DelegateCommand(SwitchWindows, CanSwitchWindows);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Lets callers raise PropertyChanged on this tab for a named property.
		/// </summary>
		public void RequestInvalidateRequery(string propertyName)
		{
			OnPropertyChanged(propertyName);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Reports the button as checked when floating blocks are hidden, the inverse of
		/// ShowPageFloatingBlocks; it returns true either way, so the button stays enabled.
		/// </summary>
		private bool CanToggleShowFloatingBlocks(object parameter)
		{
			ICheckableCommandParameter parameters = parameter as ICheckableCommandParameter;
			if (parameters != null)
			{
				parameters.Handled = true;
				parameters.IsChecked = !ComposerMainViewModel.ComposerWorkspaceViewModel.ShowPageFloatingBlocks;
			}
			return true;
		}

		private void ToggleShowFloatingBlocks(object parameter)
		{
			// Flips the workspace flag; the next CanExecute query reports the new check state.
			ComposerMainViewModel.ComposerWorkspaceViewModel.ShowPageFloatingBlocks = !ComposerMainViewModel.ComposerWorkspaceViewModel.ShowPageFloatingBlocks;
		}

		/// <summary>
		/// Check state mirrors whether the properties tool window is open; the toggle itself is
		/// left to ComposerMainViewModel.
		/// </summary>
		private bool CanTogglePropertiesToolWindow(object parameter)
		{
			ICheckableCommandParameter parameters = parameter as ICheckableCommandParameter;
			if (parameters != null)
			{
				parameters.Handled = true;
				parameters.IsChecked = ComposerMainViewModel.IsPropertiesToolWindowOpen;
			}
			return true;
		}

		private void TogglePropertiesToolWindow(object parameter)
		{
			ComposerMainViewModel.TogglePropertiesToolWindow();
		}

		/// <summary>
		/// Same pattern as above for the available blocks tool window.
		/// </summary>
		private bool CanToggleAvailableBlocksToolWindow(object parameter)
		{
			ICheckableCommandParameter parameters = parameter as ICheckableCommandParameter;
			if (parameters != null)
			{
				parameters.Handled = true;
				parameters.IsChecked = ComposerMainViewModel.IsAvailableBlocksToolWindowOpen;
			}
			return true;
		}

		private void ToggleAvailableBlocksToolWindow(object parameter)
		{
			ComposerMainViewModel.ToggleAvailableBlocksToolWindow();
		}

		/// <summary>
		/// The three page-mode handlers check only the button matching the current PageMode, so
		/// ActualSize, FitPage and FitWidth act as a group with one checked entry.
		/// </summary>
		private bool CanSetActualSize(object parameter)
		{
			ICheckableCommandParameter parameters = parameter as ICheckableCommandParameter;
			if (parameters != null)
			{
				parameters.Handled = true;
				parameters.IsChecked = ComposerMainViewModel.PageMode == PageMode.ActualSize;
			}
			return true;
		}

		private void SetActualSize(object parameter)
		{
			ComposerMainViewModel.PageMode = PageMode.ActualSize;
		}

		private bool CanSetFitPage(object parameter)
		{
			ICheckableCommandParameter parameters = parameter as ICheckableCommandParameter;
			if (parameters != null)
			{
				parameters.Handled = true;
				parameters.IsChecked = ComposerMainViewModel.PageMode == PageMode.FitPage;
			}
			return true;
		}

		private void SetFitPage(object parameter)
		{
			ComposerMainViewModel.PageMode = PageMode.FitPage;
		}

		private bool CanSetFitWidth(object parameter)
		{
			ICheckableCommandParameter parameters = parameter as ICheckableCommandParameter;
			if (parameters != null)
			{
				parameters.Handled = true;
				parameters.IsChecked = ComposerMainViewModel.PageMode == PageMode.FitWidth;
			}
			return true;
		}

		private void SetFitWidth(object parameter)
		{
			ComposerMainViewModel.PageMode = PageMode.FitWidth;
		}

		/// <summary>
		/// Arranging windows is enabled only while the main view model reports an open report.
		/// </summary>
		private bool CanArrangeAll(object parameter)
		{
			return ComposerMainViewModel.ReportOpen;
		}

		private void ArrangeAll(object parameter)
		{
			WindowManager.Instance.ArrangeAll(ComposerMainViewModel);
		}

		/// <summary>
		/// Checks the entry whose Tag is this tab's own main view model, marking the current
		/// window; the entry is enabled only while a report is open.
		/// </summary>
		private bool CanSwitchWindows(object parameter)
		{
			ICheckableCommandParameter parameters = parameter as ICheckableCommandParameter;
			if (parameters != null)
			{
				BaseReportMainViewModel model = parameters.Tag as BaseReportMainViewModel;
				parameters.IsChecked = (model == ComposerMainViewModel);
				parameters.Handled = true;
			}
			return ComposerMainViewModel.ReportOpen;
		}

		private void SwitchWindows(object parameter)
		{
			ICheckableCommandParameter parameters = parameter as ICheckableCommandParameter;
			if (parameters != null)
			{
				BaseReportMainViewModel model = parameters.Tag as BaseReportMainViewModel;
				// An entry for the current window, or one whose Tag is not a report view model,
				// does nothing; any other entry has WindowManager activate that window.
				if (model != null && model != ComposerMainViewModel)
				{
					WindowManager.Instance.ActivateWindow(model);
				}
			}
		}

		#endregion
	}
}
