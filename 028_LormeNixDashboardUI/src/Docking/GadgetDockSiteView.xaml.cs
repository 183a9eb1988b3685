using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Primitives;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Input;
using ActiproSoftware.Windows.Media;
using ActiproSoftware.Windows.Serialization;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Docking;
using LormeNix.Dashboard.UI.Events;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Management.Settings;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Action = System.Action;

namespace LormeNix.Dashboard.UI.Docking
{
	/// <summary>
	/// Interaction logic for GadgetDockSiteView.xaml
	/// </summary>
	public partial class GadgetDockSiteView : UserControl, ICleanupable
	{
		private readonly IEventAggregator _events;
		private bool _documentChangeHandled;
		private readonly IDashboardController _controller;
		private readonly DashboardSettingsManager _settingsManager;
		private readonly DashboardUserSettings _settings;
		private DockingWindow _previousDockingWindow;
		private readonly User _currentUser;
		private readonly DashboardShell _dashboardShell;

		public GadgetDockSiteView(
			IDashboardController controller,
			DashboardSettingsManager settingsManager,
			GadgetDockSiteViewModel viewModel,
			IEventAggregator events)
		{
			DataContext = viewModel;

			_controller = controller;
			_settingsManager = settingsManager;
			_settings = _settingsManager.GetSettings();

			InitializeComponent();

			Loaded += GadgetDockSiteView_Loaded;

			_gadgetDockSite.WindowActivated += DockSite_WindowActivated;
			_gadgetDockSite.WindowDeactivated += DockSite_WindowDeactivated;
			_gadgetDockSite.FloatingWindowOpening += DockSite_FloatingWindowOpening;
			_gadgetDockSite.PrimaryDocumentChanged += DockSite_PrimaryDocumentChanged;

			_controller.ShowGadgetToolbars.Value = _settings.ShowGadgetToolbars;
			_controller.ShowInteractiveConditions.Value = _settings.ShowInteractiveConditions;
			_controller.HideGadgetCloseButtons.Value = _settings.HideGadgetCloseButtons;
			_controller.AlternateRowBackgrounds = _settings.AlternateRowBackgroundsGadgetIds;
			_controller.ShowGroupedColumns = _settings.ShowGroupedColumnsGadgetIds;

			_events = events;
			_events.GetEvent<ArrangeDashboardEvent>().Subscribe(Arrange);
			_currentUser = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(LogonAPI.Instance.CurrentlyLoggedInUserId, null, false);
			_dashboardShell = ShellManager.GetShell(ShellNames.DashboardShell) as DashboardShell;
		}

		internal void RestoreActiveWindow()
		{
			// Matched by title, so if two windows share a title the first wins. Falls back to the
			// first document, and does nothing when there are none.
			var activeWindow = _gadgetDockSite.DocumentWindows.FirstOrDefault(x => x.Title == _settings.LastActiveGadgetName);

			if (activeWindow == null)
			{
				activeWindow = _gadgetDockSite.DocumentWindows.FirstOrDefault();
			}

			if (activeWindow != null)
			{
				Activate(activeWindow);
			}
		}

		private GadgetDockSiteViewModel ViewModel => (GadgetDockSiteViewModel)this.DataContext;

		private MdiType CurrentMdiType => _gadgetDockSite.MdiKind == MdiKind.Standard ? MdiType.Standard : MdiType.Tabbed;

		private bool IsStandardMdi => CurrentMdiType == MdiType.Standard;

		private bool IsClickingStandardMdiHeader
		{
			get
			{
				// Uses whatever element is under the mouse now, not the element that raised the
				// event. The result is true only when the pointer is on a docked window's title
				// bar.
				var window = GetStandardMdiWindow(Mouse.DirectlyOver as FrameworkElement);
				return window != null && _gadgetDockSite.DocumentWindows.Contains(window);
			}
		}

		private bool IsMouseDown => Mouse.LeftButton == MouseButtonState.Pressed || Mouse.RightButton == MouseButtonState.Pressed;

		public void Cleanup()
		{
			// Update the persisted layout stored in the user settings.
			_settings.Layout = DefaultDockSiteLayoutSerializer.Instance.SaveToString(_gadgetDockSite);
			// Save the MDI type to the user settings.
			_settings.MdiType = CurrentMdiType;
			_settings.ShowGadgetToolbars = _controller.ShowGadgetToolbars.Value;
			_settings.ShowInteractiveConditions = _controller.ShowInteractiveConditions.Value;
	        _settings.HideGadgetCloseButtons = _controller.HideGadgetCloseButtons.Value;
			_settings.AlternateRowBackgroundsGadgetIds = _controller.AlternateRowBackgrounds;
			_settings.ShowGroupedColumnsGadgetIds = _controller.ShowGroupedColumns;
			_settings.LastActiveGadgetName = this.ViewModel.ActiveDockingItem?.Title;
			// Save the changes.
			_settingsManager.SaveSettings(_settings);

			// Removes the handler attached in InitializeMdiType. Without this, a later MdiType
			// change would still toggle this dock site.
			_controller.MdiType.PropertyChanged -= MdiType_PropertyChanged;

			_events.GetEvent<ArrangeDashboardEvent>().Unsubscribe(Arrange);

			_gadgetDockSite.WindowActivated -= DockSite_WindowActivated;
			_gadgetDockSite.WindowDeactivated -= DockSite_WindowDeactivated;
			_gadgetDockSite.FloatingWindowOpening -= DockSite_FloatingWindowOpening;
			_gadgetDockSite.PrimaryDocumentChanged -= DockSite_PrimaryDocumentChanged;

			_gadgetDockSite.DocumentWindows.CollectionChanged -= GetIsAddedGadgetInForeground;
			_gadgetDockSite.DocumentWindows.CollectionChanged -= UpdateUserSettings;

			_previousDockingWindow = null;
		}

		private void GadgetDockSiteView_Loaded(object sender, RoutedEventArgs e)
		{
			if (_settings.Layout != null)
			{
				// Restore MDI type before loading the layout if the user settings are not null.
				if (_settings.MdiType == MdiType.Standard)
				{
					// Set before the layout is deserialized, so windows are restored into the
					// matching MDI host. Tabbed is the default otherwise.
					_gadgetDockSite.MdiKind = MdiKind.Standard;
				}

				// Loading the layout is dispatched at background priority to avoid an InvalidOperationException.
				this.Dispatcher.Invoke(LoadLayout, System.Windows.Threading.DispatcherPriority.Background);
			}
			else
			{
				InitializeMdiType();
			}

			// Loaded fires again each time the control re-enters the visual tree. Unsubscribing
			// makes the layout load only once.
			this.Loaded -= GadgetDockSiteView_Loaded;

			// Subscribed after the synchronous Invoke has returned, so documents added while the
			// layout is loading do not reposition tabs.
			_gadgetDockSite.DocumentWindows.CollectionChanged += GetIsAddedGadgetInForeground;
		}

		private void LoadLayout()
		{
			// Save the previous list of selected gadgets.
			var previousList = _controller.UserSelectedGadgets.ToList();

			// IsUpdatingLayout brackets the load so the view-model behavior can tell windows
			// created by deserialization from user actions. It must be reset to false after the
			// load.
			DockSiteViewModelBehavior.SetIsUpdatingLayout(_gadgetDockSite, true);
			DefaultDockSiteLayoutSerializer.Instance.LoadFromString(_settings.Layout, _gadgetDockSite);
			DockSiteViewModelBehavior.SetIsUpdatingLayout(_gadgetDockSite, false);

			// Initialize the MDI type after loading the layout.
			InitializeMdiType();

			// Attached only after the load. Otherwise every window the layout recreates would
			// trigger a settings save and activation.
			_gadgetDockSite.DocumentWindows.CollectionChanged += UpdateUserSettings;

			// Compare the previous list of gadgets with the new list of gadgets and remove any gadgets that are no longer in the list.
			var gadgetsToRemove = previousList.Except(_controller.UserSelectedGadgets).ToList();
			gadgetsToRemove.ForEach(sg => sg.CloseCommand.Execute(null));

			// Remove the removed gadgets each gadget's settings.
			gadgetsToRemove.ForEach(sg => _controller.RemoveGadget(sg.Gadget.Settings));
		}

		private void InitializeMdiType()
		{
			_controller.MdiType.Value = CurrentMdiType;
			// The handler toggles MdiKind instead of reading the new value. It stays in step only
			// if every change of MdiType.Value is a real switch between the two kinds.
			// InitializeMdiType must run once, or the handler would toggle twice.
			_controller.MdiType.PropertyChanged += MdiType_PropertyChanged;
		}

		private void MdiType_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (_gadgetDockSite.MdiKind)
			{
				case MdiKind.Standard:
					_gadgetDockSite.MdiKind = MdiKind.Tabbed;
					break;
				case MdiKind.Tabbed:
					_gadgetDockSite.MdiKind = MdiKind.Standard;
					break;
			}
		}

		private void Arrange(Arrangement arrangement)
		{
			switch (arrangement)
			{
				case Arrangement.TileHorizontally:
					_gadgetDockSite.TileDocumentsHorizontally();
					break;
				case Arrangement.TileVertically:
					_gadgetDockSite.TileDocumentsVertically();
					break;
				case Arrangement.Cascade:
					_gadgetDockSite.CascadeDocuments();
					break;
				default:
					break;
			}

			GetGadgetsInForeground(_gadgetDockSite.DocumentWindows);
		}

		private void _tileHorizontally_Click(object sender, RoutedEventArgs e)
		{
			_gadgetDockSite.TileDocumentsHorizontally();
		}

		private void _tileVertically_Click(object sender, RoutedEventArgs e)
		{
			_gadgetDockSite.TileDocumentsVertically();
		}

		private void _cascade_Click(object sender, RoutedEventArgs e)
		{
			_gadgetDockSite.CascadeDocuments();
		}

		private void DockSite_WindowActivated(object sender, DockingWindowEventArgs e)
		{
			this.ViewModel.ActiveDockingItem = (e.Window?.DataContext) as DockingItemViewModel;
		}

		/// <summary>
		/// Prompts the user to save changes if a document has been changed. If the user clicks 'Yes'
		/// then AcceptChanges() is called and the new active window is set. If the user clicks 'No'
		/// then RejectChanges() is called and the new active window is set. If the user clicks 'Cancel'
		/// then the prompt is closed and the previous das window is still the active window.
		/// Note that 'previous' is the current active window at that time before moving.
		/// </summary>
		/// <param name="move">
		/// A method that is run after a change is accepted or rejected. If a change needs to be made to
		/// the active window then this method needs to call the necessary method to make that change, or
		/// simply activate a new window.
		/// </param>
		/// <param name="moveBack">
		/// A method that is run after a change is canceled. If a change needs to be made to the active
		/// window then this method needs to undo the action performed from 'move'.
		/// </param>
		/// <param name="windowToSave">
		/// An optional parameter for if the gadget that has changes that need saving is not the active window.
		/// </param>
		private bool SaveChanges(Action move, Action moveBack, DockingWindow windowToSave = null)
		{
			// Re-entrancy guard. While the save prompt is open or an Activate call is still
			// pending, the activation events raised along the way reach here and must pass through
			// without prompting again.
			if (_documentChangeHandled)
			{
				return true;
			}

			windowToSave = windowToSave ?? _gadgetDockSite.ActiveWindow;

			if (windowToSave != null && windowToSave.DataContext is GadgetDockingItemViewModel dockingItem)
			{
				if (dockingItem.Gadget is IEditableGadget editableGadget)
				{
					// If a cell in the previous gadget is being edited and the user tabs/clicks off of the
					// gadget, it shouldn't attempt to move away if test validation fails on that editing cell.
					if (editableGadget.FocusedEditFieldHasError(true))
					{
						// Leaves the dock site on the current window. No prompt is shown while the
						// focused cell is invalid.
						return false; // return false so that OnPreviewMouseDown sets e.Handled = true
					}

					// Commits any pending cell edit first, so that HasChanges also covers the
					// value typed into the cell that still has focus.
					editableGadget.EndEdit();

					// Rework for addressing HOU-40536
					if (editableGadget.HasChanges)
					{
						// Held only while the modal prompt is open. Focus moves to the dialog
						// during that time, and the deactivation and primary-document events it
						// causes must not overwrite _previousDockingWindow or start a second
						// prompt.
						_documentChangeHandled = true;

						var answer = MessageBoxEx.ShowQuestionMessage(Resource.System_Question_Cancel_Msg, MessageBoxEx.MessageBoxExButton.YesNoCancel);
						// Cleared before any move or moveBack runs. Activate sets the flag again
						// for its own duration.
						_documentChangeHandled = false;

						switch (answer)
						{
							case MessageBoxEx.ResultValue.Yes:
								editableGadget.AcceptChanges();

								// If the accepted data still has validation errors, the user stays
								// on the gadget being saved and move is skipped.
								if (editableGadget.DataSourceView.HasErrors)
								{
									break;
								}

								move.Invoke();

								break;
							case MessageBoxEx.ResultValue.No:
								editableGadget.DataSourceView.RejectChanges();
								editableGadget.HasChanges = false;
								move.Invoke();

								break;
							case MessageBoxEx.ResultValue.Cancel:
							case MessageBoxEx.ResultValue.None:
							default:
								moveBack.Invoke();
								break;
						}
				}
				}
			}

			// ALWAYS return true for success
			return true;
		}

		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			var success = true;

			if (e.OriginalSource is FrameworkElement element && IsStandardMdi)
			{
				var standardMdiWindow = GetStandardMdiWindow(element);

				if (standardMdiWindow != null && standardMdiWindow != _gadgetDockSite.ActiveWindow)
				{
					// Activated synchronously so the switch is complete before base handling of
					// the same mouse-down. A false result from SaveChanges swallows the click.
					success = SaveChanges(() => Activate(standardMdiWindow, async: false), NoOp);
				}
			}

			if (!success)
			{
				e.Handled = true;
			}
			else
			{
				base.OnPreviewMouseDown(e);
			}
		}

		private static DockingWindow GetStandardMdiWindow(FrameworkElement element)
		{
			// Climb the visual tree until the window is found since the given element might not be
			// the window. Return null if the given element is not within a standard MDI.
			if (element != null)
			{
				// Gets the standard MDI window control.
				var standardMdiWindowControl = VisualTreeHelperExtended.GetAncestor<StandardMdiWindowControl>(element);

				if (standardMdiWindowControl != null)
				{
					// The clicked element may itself be the border to test, so it is checked
					// before its ancestors.
					var parentBorder = element is Border border
						? border
						: VisualTreeHelperExtended.GetAncestor<Border>(element);

					while (parentBorder != null)
					{
						// Return the window when this border is found. If the click isn't pressed on the
						// MDI header (which has this name), this indicates that an element within a
						// gadget has been clicked.
						if (parentBorder.Name == "PART_TitleBar")
						{
							return VisualTreeHelperExtended.GetDescendant<DockingWindow>(standardMdiWindowControl);
						}

						parentBorder = VisualTreeHelperExtended.GetAncestor<Border>(parentBorder);

						// If the next border is within a different standard MDI window control, return null.
						// This should already be covered by the first if statement because it returned null
						// in the first place, but this just makes sure it doesn't use the wrong MDI window.
						if (parentBorder != null)
						{
							var nextStandardMdiWindowControl = VisualTreeHelperExtended.GetAncestor<StandardMdiWindowControl>(parentBorder);

							// Stops the climb at the edge of the starting MDI window, so a title
							// bar belonging to an outer window is never returned.
							if (nextStandardMdiWindowControl != standardMdiWindowControl)
							{
								parentBorder = null;
							}
						}
					}
				}
			}

			return null;
		}

		private void NoOp()
		{
			// Do nothing.
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			var navigationMethod = GetNavigationMethod(e);

			if (navigationMethod != null)
			{
				// The result is ignored here. The key press always goes on to the dock site, which
				// performs its own Ctrl+Tab navigation.
				SaveChanges(navigationMethod, NoOp);
			}

			base.OnPreviewKeyDown(e);
		}

		/// <summary>
		/// Checks whether the user is trying to tab to the next or previous document with
		/// Ctrl+Tab or Shift+Ctrl+Tab. If so, it returns the method needed to move to that
		/// document.
		/// </summary>
		private Action GetNavigationMethod(KeyEventArgs e)
		{
			// Only return methods in tabbed MDI mode when the active window is not null.
			if (_gadgetDockSite.ActiveWindow != null && !IsStandardMdi &&
				e.Key == Key.Tab && IsKeyDown(Key.LeftCtrl, Key.RightCtrl))
			{
				if (IsKeyDown(Key.LeftShift, Key.RightShift))
				{
					// Shift reverses the Ctrl+Tab direction. Either the left or right Ctrl and
					// Shift key counts.
					return () => _gadgetDockSite.ActivatePreviousDocument();
				}

				return () => _gadgetDockSite.ActivateNextDocument();
			}

			return null;
		}

		private static bool IsKeyDown(params Key[] keys) => keys.Any(key => Keyboard.IsKeyDown(key));

		private void DockSite_WindowDeactivated(object sender, DockingWindowEventArgs e)
		{
			if (_documentChangeHandled)
			{
				return;
			}

			// Keep track of the last active window for when it's needed for SaveChanges.
			_previousDockingWindow = e.Window;
		}

		private void DockSite_FloatingWindowOpening(object sender, FloatingWindowOpeningEventArgs e)
		{
			var floatingWindow = Window.GetWindow(e.DockHost);

			if (floatingWindow != null)
			{
				var parentWindow = Window.GetWindow(sender as DockSite);

				if (parentWindow != null)
				{
					// Giving the floating window an owner keeps it above the main window and makes
					// it minimize and close with it.
					floatingWindow.Owner = parentWindow;
				}
			}
		}

		private void DockSite_PrimaryDocumentChanged(object sender, DockingWindowEventArgs e)
		{
			// No earlier window has been recorded yet, so there is nothing to save. This happens
			// on the first activation after load.
			if (_documentChangeHandled || _previousDockingWindow == null)
			{
				return;
			}

			var windowToSave = _previousDockingWindow;
			var newWindow = e.Window;

			// Deferred to background priority so the dock site finishes its own activation before
			// the modal prompt opens. Both windows are copied into locals first, because
			// _previousDockingWindow can change before the callback runs.
			this.Dispatcher.BeginInvoke(new Action(() => HandleSaveChanges(newWindow, windowToSave)), DispatcherPriority.Background);

			GetGadgetsInForeground(_gadgetDockSite.DocumentWindows);
		}

		private void HandleSaveChanges(DockingWindow newWindow, DockingWindow windowToSave)
		{
			if (newWindow == null || newWindow.DockSite == null)
			{
				return;
			}

			// Check if the document change came from a floating panel.
			if (newWindow.DockHost != newWindow.DockSite.PrimaryDockHost)
			{
				if (IsStandardMdi)
				{
					// If it's a floating panel in standard MDI mode and the window that is being
					// clicked on in the header, do nothing. This is needed to stop the window from
					// flickering.
					if (IsClickingStandardMdiHeader)
					{
						return;
					}

					// SaveChanges is needed if it's a floating panel in standard MDI mode when the
					// window is not being clicked in the header, since clicking elsewhere should
					// prompt saving changes.
					SaveChanges(() => Activate(newWindow), () => Activate(windowToSave), windowToSave);
					return;
				}

				// This will only happen if it's a floating panel in tabbed MDI mode where SaveChanges
				// is needed.
				SaveChanges(NoOp, () => Activate(windowToSave), windowToSave);
				return;
			}

			// If it's the primary dock, perform the rest.
			if (IsStandardMdi)
			{
				if (IsClickingStandardMdiHeader)
				{
					return;
				}

				SaveChanges(() => Activate(newWindow), () => Activate(windowToSave), windowToSave);
				return;
			}

			SaveChanges(() => Activate(newWindow), () => Activate(windowToSave), windowToSave);
		}

		private void GetIsAddedGadgetInForeground(object sender, NotifyCollectionChangedEventArgs args)
		{
			// Move added gadget to selected tab. If the added gadget is in a temporary floating container,
			// move it to last selected tab.
			if (_gadgetDockSite.MdiKind == MdiKind.Tabbed && args.Action == NotifyCollectionChangedAction.Add)
			{
				// Only in tabbed mode. New documents are moved into the tab container of the first
				// active gadget. If no gadget is active, they stay where the dock site put them.
				var container = _gadgetDockSite.DocumentWindows.FirstOrDefault(dw =>
				{
					return dw.DataContext is GadgetDockingItemViewModel item && item.Gadget.IsActive;
				})?.ParentContainer as TabbedMdiContainer;

				if (container != null)
				{
					foreach (DocumentWindow addedDocument in args.NewItems.OfType<DocumentWindow>())
					{
						addedDocument.Attach(container);
					}
				}
			}

			GetGadgetsInForeground(_gadgetDockSite.DocumentWindows);
		}

		private void GetGadgetsInForeground(IEnumerable<DockingWindow> windows)
		{
			foreach (var document in windows.Where(x => x.DataContext is GadgetDockingItemViewModel))
			{
				var container = UIHelper.FindVisualParent<TabbedMdiContainer>(document);
				var item = (GadgetDockingItemViewModel)document.DataContext;
				// A gadget counts as in the foreground when its window is attached and is either
				// outside a tab container or is the selected tab. LoadGadget runs for every gadget
				// window, including background ones.
				item.QueryModel.GadgetModel.IsInForeground = document.Parent != null && (container == null || container.SelectedWindow == document);

				item.LoadGadget();
			}
		}

		private void Activate(DockingWindow window, bool async = true)
		{
			// The flag stays set until window.Activate and the foreground refresh have both run.
			// With async the window can still be inactive for a dispatcher cycle, and activation
			// events in that gap are ignored.
			_documentChangeHandled = true;

			Action actionToInvoke = () =>
			{
				window.Activate();

				GetGadgetsInForeground(_gadgetDockSite.DocumentWindows);

				_documentChangeHandled = false;
			};

			if (async)
			{
				this.Dispatcher.BeginInvoke(actionToInvoke);
			}
			else
			{
				actionToInvoke();
			}
		}

		private void UpdateUserSettings(object sender, NotifyCollectionChangedEventArgs args)
		{
			if (args.Action == NotifyCollectionChangedAction.Add)
			{
				ActivateDocumentsAndGenerateNames(args.NewItems.OfType<DocumentWindow>());
			}

			UpdateUserSettings();
		}

		private void UpdateUserSettings()
		{
			// Runs on every add, remove or other change to DocumentWindows, so the layout and
			// options are saved after each change rather than only at cleanup.
			_controller.SaveChanges();

			_dashboardShell.UpdateDefaultUserCustomizations();

			_settings.Layout = DefaultDockSiteLayoutSerializer.Instance.SaveToString(_gadgetDockSite);
			_settings.MdiType = CurrentMdiType;
			_settings.ShowGadgetToolbars = _controller.ShowGadgetToolbars.Value;
			_settings.ShowInteractiveConditions = _controller.ShowInteractiveConditions.Value;
			_settings.AlternateRowBackgroundsGadgetIds = _controller.AlternateRowBackgrounds;
			_settings.ShowGroupedColumnsGadgetIds = _controller.ShowGroupedColumns;
			_settings.LastActiveGadgetName = this.ViewModel.ActiveDockingItem?.Title;

			_settingsManager.SaveSettings(_settings);
		}

		private void ActivateDocumentsAndGenerateNames(IEnumerable<DocumentWindow> documents)
		{
			foreach (DocumentWindow document in documents)
			{
				if (!document.IsActive)
				{
					// Activated synchronously, one document at a time, so the flag is released
					// before the next document is handled.
					Activate(document, async: false);
				}

				// Existing names are kept. A generated name is built from the gadget settings Id
				// only when the view model has no name.
				if (!string.IsNullOrEmpty(document.Name))
				{
					continue;
				}

				var dockingItem = document.DataContext as GadgetDockingItemViewModel;

				if (dockingItem != null)
				{
					// If the gadget's name is not populated for any reason, but the gadget's ID is accessible.
					if (string.IsNullOrEmpty(dockingItem.Name))
					{
						var userSelectedGadgetManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>();

						document.Name = userSelectedGadgetManagerBC.GenerateUniqueName(dockingItem.Gadget.Settings.Id);
					}
					else
					{
						document.Name = dockingItem.Name;
					}
				}
			}
		}
	}
}
