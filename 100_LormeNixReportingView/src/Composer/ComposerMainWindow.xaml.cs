/*
 * Main composer window holding the ribbon and dock site; it restores their saved state from
 * ReportComposerSettings and writes the dock layout back on closing. The Quick Access Toolbar is
 * restored on whichever comes later of first activation and Loaded, and only once the application
 * menu has a data context. A clipboard viewer is created in the constructor, attached once the
 * window handle exists, detached on closing and disposed when closed, and each change it reports
 * runs ClipboardChangedCommand.
 */
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Themes;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace LormeNix.Reporting.View.Composer
{
	/// <summary>
	/// Interaction logic for ComposerMainWindow.xaml
	/// </summary>
	public partial class ComposerMainWindow : RibbonWindow
	{
		#region Dependency Properties (keyword: property)

		/// <summary>
		/// Bindable command run with a null parameter on every clipboard change; while it is unset,
		/// changes are ignored.
		/// </summary>
		public static readonly DependencyProperty ClipboardChangedCommandProperty =
			DependencyProperty.Register("ClipboardChangedCommand", typeof(ICommand), typeof(ComposerMainWindow));

		#endregion Dependency Properties (keyword: property)

		#region Fields (keyword: field)

		/// <summary>
		/// Set during deserialization so that an activation raised meanwhile, for example by the
		/// error message box, does not start a second pass.
		/// </summary>
		private bool _processingQat;

		/// <summary>
		/// True once the toolbar step has run, even if nothing was restored; it also gates saving
		/// the dock layout.
		/// </summary>
		private bool _qatInitialized;
		/// <summary>
		/// Lets OnLoaded restore the toolbar when activation happened before loading.
		/// </summary>
		private bool _firstActivateDone;
		private ClipboardViewer _clipboardViewer;

		#endregion Fields (keyword: field

		#region Constructors

		public ComposerMainWindow()
		{
			// The theme is set before InitializeComponent so it is in place when the XAML controls
			// are created.
			ThemeManager.CurrentTheme = ((ThemeName)24).ToString();
			InitializeComponent();

			// A position of (-1, -1) after loading the XAML is taken as no saved position, so the
			// window is centered.
			if (Left == -1 && Top == -1)
				WindowStartupLocation = WindowStartupLocation.CenterScreen;

			// Add Loaded event handler.
			Loaded += OnLoaded;

			// Hook clipboard viewer
			_clipboardViewer = new ClipboardViewer(this);
			_clipboardViewer.ClipboardChanged += OnClipboardChanged;

			ActiproThemeFixup.SetRibbonBackstageTheme(_ribbon);
		}

		#endregion Constructors

		#region Public Properties

		public Ribbon Ribbon
		{
			get
			{
				return _ribbon;
			}
		}

		public DockSite DockSite
		{
			get
			{
				return _dockSite;
			}
		}

		public ICommand ClipboardChangedCommand
		{
			get
			{
				return (ICommand)GetValue(ClipboardChangedCommandProperty);
			}

			set
			{
				SetValue(ClipboardChangedCommandProperty, value);
			}
		}

		#endregion Public Properties

		#region Events / Handlers (keyword: event)

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);

			// Retried on each activation until it runs, because it is skipped while the
			// application menu has no data context.
			if (!_qatInitialized)
			{
				InitializeQuickAccessToolbar();
			}

			_firstActivateDone = true;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Remove clipboard viewer.
			_clipboardViewer.RemoveWindowViewer();

			// Save Ribbon NonDependencyProperty State
			SaveRibbonWindowNonDependencyPropertyState();

			base.OnClosing(e);
		}

		/// <summary>
		/// The viewer is attached here because this is the first point at which the window has a
		/// native handle.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);

			// Set clipboard viewer.
			_clipboardViewer.SetWindowViewer();
		}

		protected override void OnClosed(EventArgs e)
		{
			_clipboardViewer.Dispose();

			base.OnClosed(e);
		}

		private void InitializeQuickAccessToolbar()
		{
			if (_ribbon.ApplicationMenu.DataContext != null && !_processingQat)
			{
				_processingQat = true;
				string serializedQatCountText = ReportComposerSettings.Instance.QatCustomization;

				// ...fixup in case there's no customization.
				if (serializedQatCountText != null)
				{
					// x counts attempts and success sets it to 4 to stop the loop. The first
					// failure logs the error, warns the user and retries with the customization
					// reset in settings. The second failure retries with an empty path list. A
					// third failure changes nothing, so the empty list is tried once more, and a
					// fourth failure ends the loop.
					for (int x = 0; x <= 3;)// Limit the number of attempts.
						try
						{
							x++;
							_ribbon.DeserializeQuickAccessToolBarItems(serializedQatCountText);

							x = 4;
						}
						catch (XamlParseException ex)
						{
							if (x == 1)
							{
								ExceptionHelper.Instance.ProcessException(ex);
								MessageBox.Show(ReportingResourceHelper.GetResourceString("QAT_Loading_Error"),
									ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);

								serializedQatCountText = ReportComposerSettings.Instance.ResetQatCustomization();
							}
							else if (x == 2)
							{
								// ...reset to client default if 2nd attempt fails.
								serializedQatCountText = "<RibbonControlPathList Capacity=\"0\" xmlns=\"clr-namespace:ActiproSoftware.Windows.Controls.Ribbon.Customization;assembly=ActiproSoftware.Ribbon.Wpf\" />";
							}
						}

					_processingQat = false;
				}

				// Set flag regardless of whether anything was deserialized.
				_qatInitialized = true;
			}
		}

		private void SaveRibbonWindowNonDependencyPropertyState()
		{
			// Don't save any properties unless the Ribbon had a chance to initialize
			// (perhaps because the window was closed before the the Ribbon had a chance
			// to activate. If we save before then, we could inadvertently change the
			// saved properties.
			if (_qatInitialized)
			{

				var serializer = new DockSiteLayoutSerializer();
				ReportComposerSettings.Instance.DockSiteLayout = (serializer.SaveToString(_dockSite));
			}
		}

		/// <summary>
		/// The dock layout is applied on each Loaded. The toolbar is restored here only if
		/// activation came first; otherwise OnActivated handles it.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Apply layout to docking windows.
			LoadDockState();

			if (_firstActivateDone)
			{
				InitializeQuickAccessToolbar();
			}
		}

		private void LoadDockState()
		{
			DockSiteLayoutSerializer serializer = new DockSiteLayoutSerializer();
			string serializedState = ReportComposerSettings.Instance.DockSiteLayout;

			// A missing or empty layout leaves the dock site as the XAML defines it.
			if (!String.IsNullOrEmpty(serializedState))
			{
				serializer.LoadFromString(serializedState, _dockSite);
			}
		}

		private void OnClipboardChanged(object sender, EventArgs e)
		{
			if (ClipboardChangedCommand != null)
				ClipboardChangedCommand.Execute(null);
		}

		private void OnIsApplicationMenuOpenChanged(object sender, BooleanPropertyChangedRoutedEventArgs e)
		{
			var reportingBackstage = _composerBackstage as IReportingBackstage;

			if (e.NewValue)
			{
				if (reportingBackstage != null)
				{
					// A non-empty DocumentName counts as an open document for the backstage.
					var documentOpen = !string.IsNullOrEmpty(DocumentName);

					reportingBackstage.BackstageOpening(documentOpen, this);
				}

				// The status bar is hidden while the backstage is open and shown again when it
				// closes.
				_windowStatusBar.Visibility = Visibility.Collapsed;
			}
			else
			{
				if (reportingBackstage != null)
				{
					reportingBackstage.BackstageClosing();
				}

				_windowStatusBar.Visibility = Visibility.Visible;
			}
		}

		#endregion Events / Handlers (keyword: event

		#region Private Methods (keyword: method)

		private void HandleToolWindowDragEvent(object sender, DragEventArgs e)
		{
			// Don't allow blocks to be dropped on the list or properties page.
			if (e.Data.GetDataPresent(typeof(object)))
			{
				// Only a ReportBlock under the object format is refused; other payloads keep their
				// default drop effects.
				if (e.Data.GetData(typeof(object)) is ReportBlock)
				{
					e.Effects = DragDropEffects.None;
					e.Handled = true;
				}
			}
		}

		private void DockSiteWindowsDragOver(object sender, DockingWindowsDragOverEventArgs e)
		{
			// Delegates drag-over handling for docking windows to CommandDockSite.
			CommandDockSite.ProcessDockSiteWindowsDragOver(e);
		}
		#endregion Private Methods (keyword: method)
	} // ComposerMainWindow
}// LormeNix.Reporting.View.Composer
