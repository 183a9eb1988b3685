using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Themes;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Controls.Ribbon;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.Controls;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for DesignerMainWindow.xaml
	/// </summary>
	public partial class DesignerMainWindow : RibbonWindow
	{
		#region Fields
		private bool _processingQat;
		private bool _qatInitialized;
		private bool _firstActivateDone;
		
		private ClipboardViewer _clipboardViewer;
		#endregion Fields

		#region Properties
		public Ribbon Ribbon { get { return _ribbon; } }
		
		public DockSite DockSite { get { return dockSite; } }		
		#endregion Properties

		#region Dependency Properties

		public static readonly DependencyProperty ClipboardChangedCommandProperty = DependencyProperty.Register("ClipboardChangedCommand", typeof(ICommand), typeof(DesignerMainWindow));

		public ICommand ClipboardChangedCommand {
			get { return (ICommand)GetValue(ClipboardChangedCommandProperty); }
			set { SetValue(ClipboardChangedCommandProperty, value); }
		}
	
		#endregion Dependency Properties

		#region Constructors
		public DesignerMainWindow()
		{
            string themeName = ThemeName.Office2016Colorful.ToString();

            ThemeManager.CurrentTheme = themeName;

			InitializeComponent();

			// -1 for both coordinates is treated as "no saved position", so the window is centred
			// instead.
			if (this.Left == -1 && this.Top == -1)
			{
				this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			}

			this.Loaded += new RoutedEventHandler(OnLoaded);

            _clipboardViewer = new ClipboardViewer(this);
            _clipboardViewer.ClipboardChanged += OnClipboardChanged;

			ActiproThemeFixup.SetRibbonBackstageTheme(_ribbon);
		}
		#endregion Constructors

		#region Methods

		/// <summary>Raises the <see cref="RibbonWindow.Activated"/> event.</summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// You must call this method from the OnActivated method in the derived class to ensure that this event gets raised.
		/// </remarks>
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);

			// The toolbar can only be restored once the application menu has its DataContext, so
			// whichever of Activated or Loaded comes last with that ready performs the restore;
			// _qatInitialized keeps it to one run.
			if (_qatInitialized == false)
				InitializeQuickAccessToolbar();
			_firstActivateDone = true;
		}
		/// <summary>
		/// Raises the Closing event of a Window.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Unhooked on Closing so no clipboard notification reaches the window while it shuts
			// down; disposal waits until Closed.
			_clipboardViewer.RemoveWindowViewer();

			SaveRibbonWindowNonDependencyPropertyState();

			base.OnClosing(e);
		}

		/// <summary>Raises the <see cref="Window.SourceInitialized"/> event.</summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);

			//Now that the window is initialized so now, set its parent window
			_clipboardViewer.SetWindowViewer();			
		}

		/// <summary>Raises the Closed event of a Window.</summary>
		protected override void OnClosed(EventArgs e)
		{
			_clipboardViewer.Dispose();
			base.OnClosed(e);
		}

		#region Persistence

		private void SaveRibbonWindowNonDependencyPropertyState()
		{
			// Without a completed toolbar restore, the layout is not saved, so a window closed
			// before initialization keeps the previously stored layout instead of overwriting it.
			if (_qatInitialized == false)
			{
				return;
			}

			//dock site layoutState
			DockSiteLayoutSerializer dockSiteLayoutSerializer = new DockSiteLayoutSerializer();
			ReportDesignerSettings.Instance.DockSiteLayout = dockSiteLayoutSerializer.SaveToString(dockSite);
		}
		#endregion Persistence
		#region Events
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			LoadDockState();


			// Activated can fire before Loaded; if it did, the restore attempted there may have
			// found no DataContext, so it is retried here after the dock layout is loaded.
			if (_firstActivateDone)	// Activate comes before Loaded
				InitializeQuickAccessToolbar();
		}
		#endregion

		#region Initialization
		private void InitializeQuickAccessToolbar()
		{
			if (_ribbon.ApplicationMenu.DataContext != null && _processingQat == false)
			{
				// Guards against re-entry while deserialization runs, since it can show a message
				// box that pumps messages and reactivates the window.
				_processingQat = true;
				// Initialize actual commands in Quick Access Toolbar after all items defined in XAML are loaded/fully constructed
				string serializedQatItems = ReportDesignerSettings.Instance.QatCustomization;
				if (serializedQatItems != null)
				{
					serializedQatItems = SIReportingHelper.FixupXmlNamespaceDeclarations(serializedQatItems);
					//The following attempts fix a corrupted QAT in the user's settings file
					for(int attempt = 0; attempt <= 3; )
					{
						try
						{
							attempt++;
							_ribbon.DeserializeQuickAccessToolBarItems(serializedQatItems);
							attempt = 4;
						}
						catch (XamlParseException exception1)
						{
							// Only the first failure is reported to the user, and it replaces the
							// saved customization with the reset value for the next try.
							if (attempt == 1)
							{
								ExceptionHelper.Instance.ProcessException(exception1);
								MessageBox.Show(ReportingResourceHelper.GetResourceString("QAT_Loading_Error"),
												ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
												MessageBoxButton.OK,
												MessageBoxImage.Error);
								serializedQatItems = ReportDesignerSettings.Instance.ResetQatCustomization();
							}
							else if (attempt == 2)
							{
								//Second attempt to load QAT failed, need to assign string to empty QAT
								serializedQatItems = "<RibbonControlPathList Capacity=\"0\" xmlns=\"clr-namespace:ActiproSoftware.Windows.Controls.Ribbon.Customization;assembly=ActiproSoftware.Ribbon.Wpf\" />";
							}
						}
					}

					// Only cleared when a saved string existed; with no saved string the flag
					// stays set, but _qatInitialized then blocks further calls anyway.
					_processingQat = false;
				}

				_qatInitialized = true;
			}
		}

		private void LoadDockState()
		{
			// Save off the names, since they will be replaced from storage.  This allows us to use the values supplied from localization instead.
			Dictionary<ToolWindow, string> toolWindowWithDockingWindowTitle = new Dictionary<ToolWindow, string>();
			// Titles come from localized resources; capturing them first lets them win over titles
			// stored in an older layout string, e.g. one saved under another UI language.
			foreach (var window in dockSite.ToolWindows)
			{
				toolWindowWithDockingWindowTitle[window] = window.Title;
			}

			DockSiteLayoutSerializer dockSiteLayoutSerializer = new DockSiteLayoutSerializer();
			string dockSiteLayout = ReportDesignerSettings.Instance.DockSiteLayout;
			if (!string.IsNullOrEmpty(dockSiteLayout))
			{
				//Try to load layout from settings file.
				dockSiteLayoutSerializer.LoadFromString(dockSiteLayout, dockSite);
			}

			//And then need to restore the localized values
			foreach (var toolWindowDockingWindowTitle in dockSite.ToolWindows)
			{
				string toolWindowName;
				// Only windows present before loading are in the dictionary, so windows the layout
				// adds keep their stored titles.
				if (toolWindowWithDockingWindowTitle.TryGetValue(toolWindowDockingWindowTitle, out toolWindowName) && toolWindowName != toolWindowDockingWindowTitle.Title)
					toolWindowDockingWindowTitle.Title = toolWindowName;
			}
		}

		/// <summary>
		/// This method is called when the Clipboard's content is changed.
		/// </summary>
		private void OnClipboardChanged(object sender, EventArgs e)
		{
			// The command is optional; without a binding clipboard changes are ignored.
			if (ClipboardChangedCommand != null)
				ClipboardChangedCommand.Execute(null);
		}
		#endregion Initialization

		private void OnIsApplicationMenuOpenChanged(object sender, BooleanPropertyChangedRoutedEventArgs e)
		{
			IReportingBackstage backstage = _designerBackstage as IReportingBackstage;
			if (e.NewValue)
			{
				if (backstage != null)
				{
					bool hasOpenDocument = !String.IsNullOrEmpty(this.DocumentName);
					backstage.BackstageOpening(hasOpenDocument, this);
				}
				// The status bar is collapsed while the backstage is open so backstage content
				// gets the full height.
				_windowStatusBar.Visibility = Visibility.Collapsed; // Hide it so that content of backstage view can be fit properly
			}
			else
			{
				if (backstage != null)
				{
					backstage.BackstageClosing();
				}
				_windowStatusBar.Visibility = Visibility.Visible;  // Show it back when backstage view is closing
			}
		}

		private void DockSiteWindowsDragOver(object sender, DockingWindowsDragOverEventArgs e)
		{
			CommandDockSite.ProcessDockSiteWindowsDragOver(e);
		}
		#endregion Methods
	}
}
