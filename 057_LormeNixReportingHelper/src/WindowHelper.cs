/*
 * Configures WPF windows for different roles: dialogs, modeless progress dialogs, main, hosted
 * top-level, WinForms-owned, tray and plain application windows. Each Make method sets the taskbar
 * flag, resize mode, startup location and owner before the window is shown. It then hooks a
 * one-shot SourceInitialized handler that edits the native window styles once the handle exists
 * and pulls the window onto a visible working area. Static state shared by all callers holds the
 * host owner, a command-line flag, a title resource key, the last captured centre of a monitored
 * top-level window, a cached OS version guess and a TextBox style. FixupTextBoxStyles has to run
 * before MakeDialogWindow for dialogs to pick up that style. Monitored windows keep updating the
 * centre, and MakeModelessProgressDialog places progress dialogs on it.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Themes;
using Microsoft.Win32;
using LormeNix.Reporting;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using Application = System.Windows.Application;
using Point = System.Windows.Point;

namespace LormeNix.Reporting.Helper
{
	public static class WindowHelper
	{
		/// <summary>
		/// Tag value set by RequestHideWindowCloseButton and read by RemoveSystemIcon; it lives in
		/// Window.Tag, so it only takes effect on a window whose Tag was empty.
		/// </summary>
		private const string HideWindowCloseButtonTag = "HideWindowCloseButton";
		/// <summary>
		/// Tag value MakeHostedTopLevelWindow writes when Tag is empty, and IsHostedTopLevelWindow
		/// compares against; both tags share Window.Tag, so a window carries at most one of them.
		/// </summary>
		private const string IsHostedTopLevelWindowTag = "HostedTopLevelWindow";

		/// <summary>
		/// Owner source for dialogs and hosted top-level windows; null means no host has been set,
		/// and lookups then fall back to the application's main window.
		/// </summary>
		private static IHostWindow _hostWindow;
		private static bool _processingCommandLine;
		private static string _applicationTitleResourceKey;
		/// <summary>
		/// Centre in WPF units of whichever monitored window last moved, resized, activated or
		/// initialised; null until the first capture, and while null progress dialogs centre on
		/// screen.
		/// </summary>
		private static Point? _topLevelWindowCentre;
		/// <summary>
		/// Filled on first read of GuessedMajorVersion and reused after that, so the OS guess is
		/// made at most once per process.
		/// </summary>
		private static int? _guessedMajorVersion;
		/// <summary>
		/// Built only by FixupTextBoxStyles on version 10 or later; while it stays null,
		/// ApplyTextBoxStyle adds nothing to dialogs.
		/// </summary>
		private static Style _fixedUpTextBoxStyle;

		public static IHostWindow HostWindow
		{
			get { return _hostWindow; }
			set { _hostWindow = value; }
		}

		/// <summary>
		/// Yields a Window only when the host is a WpfHostWindow; for a Win32 host or no host it
		/// returns null.
		/// </summary>
		public static Window WpfHost
		{
			get
			{
				WpfHostWindow host = _hostWindow as WpfHostWindow;
				return host == null ? null : host.HostWindow;
			}
		}

		public static bool ProcessingCommandLine
		{
			get { return _processingCommandLine; }
			set { _processingCommandLine = value; }
		}

		public static string ApplicationTitleResourceKey
		{
			get { return _applicationTitleResourceKey; }
			set { _applicationTitleResourceKey = value; }
		}

		private static int GuessedMajorVersion
		{
			get
			{
				// The first read stores the guess, so every later caller, including
				// FixupTextBoxStyles and the theme selection, sees the same number.
				if( !_guessedMajorVersion.HasValue ) { _guessedMajorVersion = ProcessHelper.GuessWindowsMajorVersion(); }
				return _guessedMajorVersion.Value;
			}
		}

		/// <summary>
		/// A null window is ignored; the native call gets the handle from WindowInteropHelper,
		/// which is zero until the window's source has been created.
		/// </summary>
		public static void EnableWindow( Window window, bool isEnabled )
		{
			if( window != null )
			{
				WindowInteropHelper interopHelper = new WindowInteropHelper( window );
				NativeMethods.EnableWindow( interopHelper.Handle, isEnabled );
			}
		}

		public static bool ShowDeleteConfirmationMessage( string message )
		{
            // Returns true only for Yes; the box is owned by whatever GetActiveWindow picks, which
            // may be null.
            return System.Windows.MessageBox.Show(GetActiveWindow(), message, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes;
		}

		/// <summary>
		/// Fallback order is the last listed window that is both active and loaded, then the WPF
		/// host if loaded, then the loaded main window, else null; a Win32 host is never returned
		/// here.
		/// </summary>
		public static Window GetActiveWindow()
		{
			Window activeWindow;

			if( !TryGetLastActiveWindow( out activeWindow ) )
			{
				WpfHostWindow wpfHostWindow = _hostWindow as WpfHostWindow;
				if( wpfHostWindow != null && wpfHostWindow.HostWindow.IsLoaded )
				{
					activeWindow = wpfHostWindow.HostWindow;
				}
				else if( Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded )
				{
					activeWindow = Application.Current.MainWindow;
				}
			}

			return activeWindow;
		}

		/// <summary>
		/// Same fallback order as GetActiveWindow, except that a Win32 host set in HostWindow is
		/// returned without a loaded check.
		/// </summary>
		public static IHostWindow GetActiveHostWindow()
		{
			Window activeWindow;

			// A found active window is wrapped in a fresh WpfHostWindow on every call, so the
			// result is not the stored host object.
			if( TryGetLastActiveWindow( out activeWindow ) ) { return CreateHost( activeWindow ); }
			if( _hostWindow != null )
			{
				WpfHostWindow wpfHostWindow = _hostWindow as WpfHostWindow;
				// A Win32 host has no loaded state, so it passes unconditionally; a WPF host
				// counts only once it is loaded.
				if( wpfHostWindow == null || wpfHostWindow.HostWindow.IsLoaded )
				{
					return _hostWindow;
				}
			}

			if( Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded ) { return CreateHost( Application.Current.MainWindow ); }

			return null;
		}

		public static void MakeDialogWindow( this Window window )
		{
			// Extension form that keeps the close button; it is the same as calling the
			// two-argument overload with false.
			MakeDialogWindow( window, false );
		}

		/// <summary>
		/// Must run before the window is shown, since it changes startup location, owner and
		/// taskbar flag and relies on SourceInitialized, which fires only when the handle is
		/// created.
		/// </summary>
		public static void MakeDialogWindow( Window window, bool hideCloseButton )
		{
            // fix textbox style based on the Windows OS version
			ApplyTextBoxStyle(window);

			// Only marks the Tag here; the system menu and close button are removed later in
			// RemoveSystemIcon, and only if no other Tag was already present.
			if( hideCloseButton ) { RequestHideWindowCloseButton( window ); }

			window.ShowInTaskbar = false;

			AdjustResizeModeToMatchOperatingSystemStyleGuidelines( window );

			window.WindowStyle = WindowStyle.SingleBorderWindow;

			// Both Top and Left at -1 are taken as no position chosen; any other pair keeps the
			// caller's coordinates and startup location.
			if( window.Top == -1 && window.Left == -1 )
			{
				window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			}

			// Resolved at call time, so the owner is whichever window is active now rather than
			// the one that was active when the host was set.
			IHostWindow host = GetActiveHostWindow();

			if( host != null )
			{
				// Ownership is given first; a dialog shown during command-line processing or under
				// a hidden host still gets this owner but is also put in the taskbar so it can be
				// reached.
				host.TakeWindowOwnership( window );

				// make sure that the dialog, which is temporarily visible in the taskbar has all appropriate attributes
				// otherwise it might be left dangling in the taskbar, since it is not managed by the dialog
				if( _processingCommandLine || !(host.IsVisible) ) { MakeVisibleInTaskbar( window ); }
			}
			else
			{
				// With no host at all the dialog has no owner; MakeVisibleInTaskbar switches
				// CenterOwner to CenterScreen, as there is nothing to centre on.
				MakeVisibleInTaskbar( window );
			}

			// The handler unsubscribes itself when it runs, so each subscription fires once for
			// the first handle creation.
			window.SourceInitialized += DialogWindow_SourceInitialized;
		}

		/// <summary>
		/// Progress dialogs get no owner and no host lookup; their placement comes from the
		/// captured centre of the last monitored top-level window.
		/// </summary>
		public static void MakeModelessProgressDialog( Window window )
		{
			window.ShowInTaskbar = false;

			AdjustResizeModeToMatchOperatingSystemStyleGuidelines( window );

			window.WindowStyle = WindowStyle.SingleBorderWindow;

			if( _topLevelWindowCentre.HasValue )
			{
				// Manual because the real Left and Top are set in
				// ModelessProgressWindow_SourceInitialized, once the dialog's actual size is
				// known.
				window.WindowStartupLocation = WindowStartupLocation.Manual;
			}
			else
			{
				window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			}

			window.SourceInitialized += ModelessProgressWindow_SourceInitialized;
		}

		public static void MakeMainWindow( Window window )
		{
			window.ShowInTaskbar = true;

			AdjustResizeModeToMatchOperatingSystemStyleGuidelines( window );

			window.WindowStyle = WindowStyle.SingleBorderWindow;

			if( window.Top == -1 && window.Left == -1 )
			{
				window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			}

			// Registering as Application.MainWindow makes this window the last fallback in
			// GetActiveWindow and GetActiveHostWindow.
			Application.Current.MainWindow = window;
			window.SourceInitialized += MainWindow_SourceInitialized;

			// From now on, every move, resize and activation of this window updates the centre
			// used by progress dialogs.
			MonitorMainWindowPositionAndSize( window );
		}

		/// <summary>
		/// Makes the window cover the host's rectangle; for a maximised WPF host ScreenPosition
		/// returns its restore bounds, so the window starts at the host's normal bounds and is
		/// maximised on Loaded.
		/// </summary>
		public static void MakeHostedTopLevelWindow( Window window )
		{
			window.ShowInTaskbar = false;

			AdjustResizeModeToMatchOperatingSystemStyleGuidelines( window );

			if( _hostWindow != null )
			{
				_hostWindow.TakeWindowOwnership( window );

				window.WindowStartupLocation = WindowStartupLocation.Manual;

				Rect pos = _hostWindow.ScreenPosition;
				window.Left = pos.Left;
				window.Top = pos.Top;
				window.Width = pos.Width;
				window.Height = pos.Height;

				// Maximising is deferred to Loaded, after the rectangle above has been applied
				// while the window is still in its normal state.
				if( _hostWindow.State == WindowState.Maximized ) { window.Loaded += MaximisedHostedTopLevelWindow_Loaded; }

				// An existing Tag is kept, in which case IsHostedTopLevelWindow will report false
				// for this window.
				if( window.Tag == null ) { window.Tag = IsHostedTopLevelWindowTag; }
			}

			// Without a host only the handler and monitoring are attached, and the window keeps
			// its own position, state and owner.
			window.SourceInitialized += HostedTopLevelWindow_SourceInitialized;

			MonitorMainWindowPositionAndSize( window );
		}

		/// <summary>
		/// No owner is assigned here and the window shows in the taskbar; state is forced to Normal
		/// so it does not open maximised or minimised.
		/// </summary>
		public static void MakeModelessHostedTopLevelWindow( Window window )
		{
			window.ShowInTaskbar = true;

			AdjustResizeModeToMatchOperatingSystemStyleGuidelines( window );

			window.WindowState = WindowState.Normal;

			window.SourceInitialized += HostedTopLevelWindow_SourceInitialized;

			MonitorMainWindowPositionAndSize( window );
		}

		public static bool IsHostedTopLevelWindow( Window window )
		{
			// The as-cast turns a non-string Tag into null, which never equals the tag value, so
			// such windows report false.
			return (window.Tag as string) == IsHostedTopLevelWindowTag;
		}

		/// <summary>
		/// Leaves taskbar flag, window style and startup location exactly as the caller set them.
		/// </summary>
		public static void MakeApplicationWindow( Window window )
		{
			AdjustResizeModeToMatchOperatingSystemStyleGuidelines( window );

			window.SourceInitialized += ApplicationWindow_SourceInitialized;

			MonitorMainWindowPositionAndSize( window );
		}

		/// <summary>
		/// The owner is a raw native handle, such as a WinForms form handle; a null windowRect
		/// keeps the window's own bounds, otherwise all four values are copied in WPF units.
		/// </summary>
		public static void MakeWinFormsHostedTopLevelWindow( Window window, IntPtr owner, Rect? windowRect, bool startMaximized )
		{
			window.ShowInTaskbar = false;

			AdjustResizeModeToMatchOperatingSystemStyleGuidelines( window );

			WindowInteropHelper interopHelper = new WindowInteropHelper( window );
			// WindowInteropHelper.Owner is the route for owners that are not WPF windows;
			// Window.Owner only accepts a Window.
			interopHelper.Owner = owner;

			if( startMaximized )
			{
				window.WindowState = WindowState.Maximized;
			}
			else
			{
				window.WindowState = WindowState.Normal;
			}

			if( windowRect.HasValue )
			{
				window.Top = windowRect.Value.Top;
				window.Left = windowRect.Value.Left;
				window.Width = windowRect.Value.Width;
				window.Height = windowRect.Value.Height;
			}

			window.SourceInitialized += HostedTopLevelWindow_SourceInitialized;

			MonitorMainWindowPositionAndSize( window );
		}

		public static void MakeWinFormsModelessWindow( Window window, IntPtr owner )
		{
			window.ShowInTaskbar = true;

			AdjustResizeModeToMatchOperatingSystemStyleGuidelines( window );

			// A zero owner keeps the ownership the host has already given the window.
			if( owner != IntPtr.Zero )
			{
				WindowInteropHelper interopHelper = new WindowInteropHelper( window );
				interopHelper.Owner = owner;
			}

			window.WindowState = WindowState.Normal;

			window.SourceInitialized += HostedTopLevelWindow_SourceInitialized;

			MonitorMainWindowPositionAndSize( window );
		}

		/// <summary>
		/// Tray windows stay out of the taskbar and centre on screen unless positioned; their
		/// handler removes the minimize and maximize boxes but keeps the system menu and icon.
		/// </summary>
		public static void MakeTrayAppWindow( Window window )
		{
			window.ShowInTaskbar = false;

			AdjustResizeModeToMatchOperatingSystemStyleGuidelines( window );

			window.WindowStyle = WindowStyle.SingleBorderWindow;

			if( window.Top == -1 && window.Left == -1 )
			{
				window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			}

			window.SourceInitialized += TrayWindow_SourceInitialized;

			MonitorMainWindowPositionAndSize( window );
		}

		public static void FixupActiproPopupButtonTheme( ActiproSoftware.Windows.Controls.PopupButton button )
		{
			// The split uses Environment.OSVersion, while the post-XP branch also passes the
			// cached guess to tell older versions from newer ones.
			if( Environment.OSVersion.Version.Major < 6 )
			{
				ThemeManager.SetTheme( button, GetBestActiproThemeNameForXP().ToString() );
			}
			else
			{
				ThemeManager.SetTheme( button, GetBestActiproThemeNameForPostXP( GuessedMajorVersion ).ToString() );
			}
		}

		public static BitmapSource CreateImageFromGdiPlusIcon( Icon icon )
		{
			// Int32Rect.Empty takes the whole icon and empty size options keep its native size, so
			// the bitmap matches the icon's own dimensions.
			return Imaging.CreateBitmapSourceFromHIcon(
				icon.Handle,
				Int32Rect.Empty,
				BitmapSizeOptions.FromEmptyOptions() );
		}

		/// <summary>
		/// Serialises the icon in .ico format through Icon.Save into a byte array and passes those
		/// bytes with fixed remaining arguments to SharedImage.
		/// </summary>
		public static SharedImage CreateSharedImageFromGdiPlusIcon( Icon icon )
		{
			byte[] imageData;
			using( MemoryStream memoryStream = new MemoryStream() )
			{
				icon.Save( memoryStream );
				imageData = memoryStream.ToArray();
			}

			return new SharedImage(
				Guid.Empty,
				"Icon",
				imageData,
				DataLocation.EmbeddedImage,
				String.Empty,
				Guid.Empty,
				null,
				null,
				true,
				true );
		}

		public static void DisableSystemButtons( Window window )
		{
			// Needs a created handle; GetSystemMenu is asked for the existing menu, and a zero
			// result skips every change.
			if( window == null ) { throw new ArgumentNullException( "window" ); }

			IntPtr hSysMenu = NativeMethods.GetSystemMenu( new WindowInteropHelper( window ).Handle, false );
			if( hSysMenu != IntPtr.Zero )
			{
				// disable the close button on the system menu
				DisableSystemMenuItem( hSysMenu, NativeMethods.SC_CLOSE );
				// Each command is handled separately; DisableSystemMenuItem skips any command
				// whose menu text comes back empty.
				DisableSystemMenuItem( hSysMenu, NativeMethods.SC_MOVE );
				DisableSystemMenuItem( hSysMenu, NativeMethods.SC_SIZE );
				DisableSystemMenuItem( hSysMenu, NativeMethods.SC_MINIMIZE );
				DisableSystemMenuItem( hSysMenu, NativeMethods.SC_MAXIMIZE );
			}
		}

		public static double FindBiggestMinWidthOfStackPanelChildren( StackPanel stackPanel )
		{
			// Only visible FrameworkElement children count and an empty panel gives 0; for
			// example, visible children with MinWidth 80 and 120 plus a hidden one with 200 yield
			// 120.
			double minWidth = 0.0;

			foreach( UIElement childElement in stackPanel.Children )
			{
				if( childElement.IsVisible )
				{
					FrameworkElement childAsFrameworkElement = childElement as FrameworkElement;
					if( childAsFrameworkElement != null )
					{
                        minWidth = Math.Max(minWidth, childAsFrameworkElement.MinWidth);
					}
				}
			}

			return minWidth;

		}

        public static IHostWindow CreateHost(Window wpfHostWindow)
        {
            // Each call creates a new wrapper around the window and stores nothing.
            return new WpfHostWindow(wpfHostWindow);
        }

        /// <summary>
        /// Initializes a new instance of the Win32HostWindow class
        /// </summary>
        /// <param name="win32HostWindowHandle">Window handle of the containing window</param>
        public static IHostWindow CreateHost(IntPtr win32HostWindowHandle)
        {
            // The handle is stored unchecked; the wrapper's properties query the native window on
            // every read.
            return new Win32HostWindow(win32HostWindowHandle);
        }

        // Works around WPF bugs with style sharing between WPF text boxes and Actipro extended text boxes.
        public static void FixupTextBoxStyles( ComponentResourceKey requiredTextBoxStyleKey )
        {
            // fix textbox style based on the Windows OS version
            if (GuessedMajorVersion >= 10)
            {
                // Acts only when the guessed major version is 10 or more; otherwise it changes
                // nothing and _fixedUpTextBoxStyle stays null.
                Application app = Application.Current;
                if (app != null)
                {
                    Style requiredTextBoxStyle = (Style)app.FindResource(requiredTextBoxStyleKey);
                    if (requiredTextBoxStyle != null)
                    {
                        // Based on the existing style, so only padding and vertical alignment are
                        // overridden; writing it back under the same key replaces the application
                        // entry for later lookups.
                        Style fixedUpTextBoxStyle = new Style(typeof(TextBox), requiredTextBoxStyle);
                        fixedUpTextBoxStyle.Setters.Add(new Setter(TextBox.PaddingProperty, new Thickness(2, 0, 2, 0)));
                        fixedUpTextBoxStyle.Setters.Add(new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                        app.Resources[requiredTextBoxStyleKey] = fixedUpTextBoxStyle;
                    }

                    // work around WPF bug. WPF checks control adaptors before
                    // checking implicit style, so will make sure that WPF textbox style
                    // implicitly selects our fixed up Actipro adaptor.
                    Style workaroundStyle = (Style)app.FindResource(typeof(TextBox));
                    if (workaroundStyle != null)
                    {
                        // Kept only in the static field, not in application resources; the
                        // application's implicit TextBox style is unchanged, so a second call
                        // rebuilds from the same base instead of stacking setters.
                        _fixedUpTextBoxStyle = new Style(typeof(TextBox), workaroundStyle);
                        _fixedUpTextBoxStyle.Setters.Add(new Setter(TextBox.PaddingProperty, new Thickness(2, 0, 2, 0)));
                        _fixedUpTextBoxStyle.Setters.Add(new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                    }
                }
            }

        }

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
		                 Justification = "Intentionally optional argument")]
		public static void FixupIndividualTextBox( TextBox textBox )
		{
            // fix textbox style based on the Windows OS version
            if (GuessedMajorVersion >= 10)
            {
                // Uses two units on all four sides, unlike the styles above, which use zero
                // vertical padding with centred content.
                textBox.Padding = new Thickness(2, 2, 2, 2);
            }
		}

		public static void EnsureActivated( Window ownerWindow, Window windowToActivate )
		{
			if( windowToActivate != null )
			{
				// Acts only when there is no owner or the owner is not loaded; otherwise it does
				// nothing. Activation is queued at Input priority, so it runs after
				// higher-priority dispatcher work already pending.
				if( ownerWindow == null || !(ownerWindow.IsLoaded) )
				{
					// This is a bug work-around for the odd situation that occurs
					// when the dashboard is the last window open, and you activate
					// a tray window after the main window has closed - for some reason,
					// this causes the tray window to lose its input (buttons don't respond)
					// whereas normally a tray window retains its input even when in the
					// background

					windowToActivate.Dispatcher.BeginInvoke(
						new Action<Window>( ActivateWindow ),
						DispatcherPriority.Input,
						windowToActivate );
				}
			}
		}

		/// <summary>
		/// Scoped cursor swap for a using block: the constructor saves and replaces
		/// Mouse.OverrideCursor, and Dispose puts the saved value back; nested scopes restore
		/// correctly only when disposed in reverse order.
		/// </summary>
		[SuppressMessage( "Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
		                  Justification = "Platform Invoke" )]
		public class OverrideCursor : IDisposable
		{
			private bool _isDisposed;
			private Cursor _savedCursor;

			public OverrideCursor( Cursor newCursor )
			{
				_savedCursor = Mouse.OverrideCursor;
				Mouse.OverrideCursor = newCursor;
			}

			~OverrideCursor()
			{
				// The finalizer only marks the object disposed; an explicit Dispose is the only
				// path that restores the cursor.
				Dispose( false );
			}

			private void Dispose( bool isDisposing )
			{
				if( !_isDisposed )
				{
					if( isDisposing )
					{
						// Restores the value seen at construction, which may be null, meaning no
						// override.
						Mouse.OverrideCursor = _savedCursor;
					}

					_isDisposed = true;
				}
			}

			public void Dispose()
			{
				Dispose( true );
				// After an explicit dispose the finalizer has nothing left to do, so it is
				// suppressed.
				GC.SuppressFinalize( this );
			}
		}

		private static bool TryGetLastActiveWindow( out Window activeWindow )
		{
			// Scans from the last window back to the first and returns the first one that is both
			// active and loaded; with none it returns false and a null window.
			for( int index = Application.Current.Windows.Count - 1; index >= 0; --index )
			{
				Window window = Application.Current.Windows[index];
				if( window.IsActive && window.IsLoaded )
				{
					activeWindow = window;
					return true;
				}
			}

			activeWindow = null;
			return false;
		}

		private static ThemeName GetBestActiproThemeNameForXP()
		{
			StringBuilder stringBuilder = new StringBuilder( 1024 );
			StringBuilder shellStyle = new StringBuilder( 1024 );
			StringBuilder size = new StringBuilder( 1024 );
			// A non-zero result from the theme query falls back to Classic; otherwise the first
			// buffer holds the theme file path and the second the colour scheme.
			if( NativeMethods.GetCurrentThemeName( stringBuilder, stringBuilder.Capacity, shellStyle, shellStyle.Capacity, size, size.Capacity ) != 0 )
			{
				// assume default to be used
				return ThemeName.Classic;
			}

			string themeFile = Path.GetFileNameWithoutExtension( stringBuilder.ToString() );
			// Compared ordinally, so case must match exactly; for example a file named Luna with
			// scheme Metallic gives Windows7Silver, and an unknown Luna scheme gives Windows7Blue.
			if( String.CompareOrdinal( themeFile, "Luna" ) == 0 )
			{
				String shell = shellStyle.ToString();
				if( String.CompareOrdinal( shell, "NormalColor" ) == 0 ) { return ThemeName.Windows7Blue; }

				if( String.CompareOrdinal( shell, "HomeStead" ) == 0 ) { return ThemeName.Windows7Olive; }

				if( String.CompareOrdinal( shell, "Metallic" ) == 0 ) { return ThemeName.Windows7Silver; }

				return ThemeName.Windows7Blue;
			}

			if( String.CompareOrdinal( themeFile, "Royale" ) == 0 ) { return ThemeName.Royale; }

			return ThemeName.Windows7Blue;
		}

		private static ThemeName GetBestActiproThemeNameForPostXP( int guessedMajorVersion )
		{
			StringBuilder stringBuilder = new StringBuilder( 1024 );
			StringBuilder style = new StringBuilder( 1024 );
			StringBuilder size = new StringBuilder( 1024 );

			// A non-zero result falls back to Aero; on success only Classic and HighContrast file
			// names override the version-based choice.
			if( NativeMethods.GetCurrentThemeName( stringBuilder, stringBuilder.Capacity, style, style.Capacity, size, size.Capacity ) != 0 )
			{
				// assume default to be used
				return ThemeName.Windows7Aero;
			}

			string themeFile = Path.GetFileNameWithoutExtension( stringBuilder.ToString() );

			if( String.CompareOrdinal( themeFile, "Classic" ) == 0 ) { return ThemeName.Classic; }

			if( String.CompareOrdinal( themeFile, "HighContrast" ) == 0 ) { return ThemeName.HighContrast; }

			// Uses the cached guess; for example, 6 gives Windows7Aero and 10 gives Windows8.
			if( guessedMajorVersion <= 7 ) { return ThemeName.Windows7Aero; }

			return ThemeName.Windows8;
		}

		[SuppressMessage( "Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes" )]
		private static void AdjustResizeModeToMatchOperatingSystemStyleGuidelines( Window window )
		{
			// Major version 6 drops the resize grip and major version 5 adds it; other versions
			// and other resize modes are left unchanged.
			if( window.ResizeMode == ResizeMode.CanResizeWithGrip && Environment.OSVersion.Version.Major == 6 )
			{
				window.ResizeMode = ResizeMode.CanResize;
			}
			else if( window.ResizeMode == ResizeMode.CanResize && Environment.OSVersion.Version.Major == 5 )
			{
				window.ResizeMode = ResizeMode.CanResizeWithGrip;
			}
		}

		[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
		                  Justification = "If anything goes wrong in this method, just ignore it" )]
		private static void RemoveSystemIcon( Window window )
		{
			// get our window handle must be called after the source is initialized
			// we must remove the icon before we show it, if not we get an ugly titlebar
			string tag = window.Tag as string;
			// The handle exists only after SourceInitialized, which is why this runs from
			// DialogWindow_SourceInitialized.
			IntPtr hwnd = new WindowInteropHelper( window ).Handle;

			// Minimize and maximize boxes are always removed; the system menu, and with it the
			// close button, goes only for the hide-close tag.
			RemoveMinimizeAndMaximizeBoxStyles( hwnd, tag != null && tag == HideWindowCloseButtonTag );

			int extendedStyle = NativeMethods.GetWindowLong( hwnd, NativeMethods.GWL_EXSTYLE );
			// The dialog modal frame, together with clearing both big and small icons, removes the
			// title bar icon; SetWindowPos with SWP_FRAMECHANGED then makes the changed frame take
			// effect.
			NativeMethods.SetWindowLong( hwnd, NativeMethods.GWL_EXSTYLE, extendedStyle | NativeMethods.WS_EX_DLGMODALFRAME );
			NativeMethods.SendMessage( hwnd, NativeMethods.WM_SETICON, NativeMethods.ICON_BIG, IntPtr.Zero );
			NativeMethods.SendMessage( hwnd, NativeMethods.WM_SETICON, NativeMethods.ICON_SMALL, IntPtr.Zero );

			// update the window position (makes the SWP_FRAMECHANGED have effect)
			NativeMethods.SetWindowPos(
				hwnd,
				IntPtr.Zero,
				0,
				0,
				0,
				0,
				NativeMethods.SWP_FRAMECHANGED | NativeMethods.SWP_NOSIZE | NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOZORDER );
		}

		private static void RemoveMaximizeButton( Window window )
		{
			IntPtr hwnd = new WindowInteropHelper( window ).Handle;

			// Clears only the maximize box; minimize box, system menu and icon stay.
			int oldStyle = NativeMethods.GetWindowLong( hwnd, NativeMethods.GWL_STYLE );
			int newStyle = oldStyle & (~NativeMethods.WS_MAXIMIZEBOX);

			NativeMethods.SetWindowLong( hwnd, NativeMethods.GWL_STYLE, newStyle );

			// update the window position (makes the SWP_FRAMECHANGED have effect)
			NativeMethods.SetWindowPos(
				hwnd,
				IntPtr.Zero,
				0,
				0,
				0,
				0,
				NativeMethods.SWP_FRAMECHANGED | NativeMethods.SWP_NOSIZE | NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOZORDER );
		}

		private static void DialogWindow_SourceInitialized( object sender, EventArgs e )
		{
			Window window = sender as Window;
			if( window != null )
			{
				// Unsubscribing first keeps this to one run even if the handle is recreated later.
				window.SourceInitialized -= DialogWindow_SourceInitialized;

				RibbonWindow ribbonWindow = window as RibbonWindow;
				if( ribbonWindow != null )
				{
					// For ribbon windows the minimize button is also hidden through the control's
					// own property, on top of the style change in RemoveSystemIcon.
					ribbonWindow.IsMinimizeButtonVisible = false;
				}

				RemoveSystemIcon( window );
				// Runs after the style changes, so the clamp sees the window's final frame.
				CheckWindowPosition( window );
			}
		}

		[SuppressMessage(
			"Microsoft.Usage",
			"CA2201:DoNotRaiseReservedExceptionTypes",
			Justification =
				"Not sure if InvalidOperationException is necessarily the right exception type, this is an internal helper, so perhaps the best move is to fail fast" )]
		private static void MonitorMainWindowPositionAndSize( Window windowToMonitor )
		{
			if( windowToMonitor != null )
			{
				// All three events feed the same capture; these subscriptions are never removed
				// here, so the window keeps updating the shared centre for as long as it exists.
				windowToMonitor.SizeChanged += MainWindow_SizeChanged;
				windowToMonitor.LocationChanged += MainWindow_PositionChanged;
				windowToMonitor.Activated += MainWindow_PositionChanged;
			}
		}

		[SuppressMessage(
			"Microsoft.Usage",
			"CA2201:DoNotRaiseReservedExceptionTypes",
			Justification =
				"Not sure if InvalidOperationException is necessarily the right exception type, this is an internal helper, so perhaps the best move is to fail fast" )]
		[SuppressMessage(
			"Microsoft.Globalization",
			"CA1300:SpecifyMessageBoxOptions",
			Justification = "Unreachable code - just here to keep FxCop happy." )]
		[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
		                  Justification = "Fandangled error dialogs" )]
		private static void CaptureMainWindowPosition( Window mainWindow )
		{
			if( mainWindow != null )
			{
				// RestoreBounds is the normal-state rectangle in WPF units; for a normal window it
				// is used directly.
				Rect windowRect = mainWindow.RestoreBounds;

				if( mainWindow.WindowState == WindowState.Maximized )
				{
					// LocationChanged/SizeChanged event args indicates wrong values
					// when a window is (or is being) maximized
					// Use the values from the restore bounds and centre
					// so that normal windows use the correct centre, and not
					// the maximized full-screen centre.
					PresentationSource source = PresentationSource.FromVisual( mainWindow );
					if( source != null )
					{
						// this got broken because of the restore bounds is not transformed
						windowRect.Transform( source.CompositionTarget.TransformToDevice );

						System.Drawing.Rectangle maximizedWindowRect = new System.Drawing.Rectangle(
							(int)windowRect.X,
							(int)windowRect.Y,
							(int)windowRect.Width,
							(int)windowRect.Height );
						// Example at 150% scaling: restore bounds (100,100,800,600) become device
						// (150,150,1200,900); a working area of (0,0,1920,1040) maps back to
						// (0,0,1280,693.33), giving the centre (640,346.67).
						maximizedWindowRect = System.Windows.Forms.Screen.FromRectangle( maximizedWindowRect ).WorkingArea;

						windowRect = new Rect(
							maximizedWindowRect.X,
							maximizedWindowRect.Y,
							maximizedWindowRect.Width,
							maximizedWindowRect.Height );
						windowRect.Transform( source.CompositionTarget.TransformFromDevice );
					}
				}

				// Centre is the top-left corner plus half the size; for example, bounds
				// (100,50,800,600) give (500,350).
				_topLevelWindowCentre = new Point( windowRect.X + windowRect.Width * 0.5, windowRect.Y + windowRect.Height * 0.5 );
			}
		}

		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods",
		                  Justification = "checked property of event args" )]
		private static void MainWindow_PositionChanged( object sender, EventArgs e )
		{
			// A sender that is not a Window becomes null, which the capture ignores.
			CaptureMainWindowPosition( sender as Window );
		}

		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods",
		                  Justification = "checked property of event args" )]
		private static void MainWindow_SizeChanged( object sender, SizeChangedEventArgs e )
		{
			CaptureMainWindowPosition( sender as Window );
		}

		[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
		                  Justification = "If anything goes wrong in this method, just ignore it" )]
		private static void ModelessProgressWindow_SourceInitialized( object sender, EventArgs e )
		{
			Window window = sender as Window;
			if( window != null )
			{
				window.SourceInitialized -= ModelessProgressWindow_SourceInitialized;

				// before we show the messagebox we remove the icon from the systembox by code
				IntPtr hwnd = new WindowInteropHelper( window ).Handle;

				// remove system menu and minimize/maximize buttons
				int oldStyle = NativeMethods.GetWindowLong( hwnd, NativeMethods.GWL_STYLE );
				// Unlike dialogs, progress windows always lose the system menu, so they have no
				// close button and no minimize or maximize box.
				int newStyle = oldStyle & (~(NativeMethods.WS_SYSMENU | NativeMethods.WS_MINIMIZEBOX | NativeMethods.WS_MAXIMIZEBOX));
				NativeMethods.SetWindowLong( hwnd, NativeMethods.GWL_STYLE, newStyle );

				// remove application icon and title bar icon
				int extendedStyle = NativeMethods.GetWindowLong( hwnd, NativeMethods.GWL_EXSTYLE );
				NativeMethods.SetWindowLong( hwnd, NativeMethods.GWL_EXSTYLE, extendedStyle | NativeMethods.WS_EX_DLGMODALFRAME );
				NativeMethods.SendMessage( hwnd, NativeMethods.WM_SETICON, NativeMethods.ICON_BIG, IntPtr.Zero );
				NativeMethods.SendMessage( hwnd, NativeMethods.WM_SETICON, NativeMethods.ICON_SMALL, IntPtr.Zero );

				// update the window position (makes the SWP_FRAMECHANGED have effect)
				NativeMethods.SetWindowPos(
					hwnd,
					IntPtr.Zero,
					0,
					0,
					0,
					0,
					NativeMethods.SWP_FRAMECHANGED | NativeMethods.SWP_NOSIZE | NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOZORDER );

				// Centres on the captured point using the size at this moment; for example, centre
				// (640,360) and a 400 by 150 window give Left 440 and Top 285.
				if( _topLevelWindowCentre.HasValue )
				{
					Point centre = _topLevelWindowCentre.Value;
					double w = window.ActualWidth;
					double h = window.ActualHeight;

					window.Left = centre.X - w * 0.5;
					window.Top = centre.Y - h * 0.5;
				}

				// just be sure the modeless progress dialog didn't end up on an invisible screen
				CheckWindowPosition( window );
			}
		}

		[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
		                  Justification = "If anything goes wrong in this method, just ignore it" )]
		private static void MainWindow_SourceInitialized( object sender, EventArgs e )
		{
			Window window = sender as Window;
			if( window != null )
			{
				window.SourceInitialized -= MainWindow_SourceInitialized;

				// Order matters: the style change comes first, then the clamp to a working area,
				// then the centre is captured from the corrected position.
				RemoveMaximizeButton( window );
				CheckWindowPosition( window );
				CaptureMainWindowPosition( window );
			}
		}

		private static void TrayWindow_SourceInitialized( object sender, EventArgs e )
		{
			Window window = sender as Window;
			if( window != null )
			{
				// One-shot like the other handlers; unlike dialogs, tray windows keep their icon
				// and system menu.
				window.SourceInitialized -= TrayWindow_SourceInitialized;

				// get our window handle must be called after the source is initialized
				// we must remove the icon before we show it, if not we get an ugly titlebar
				IntPtr hwnd = new WindowInteropHelper( window ).Handle;

				// Passing false keeps WS_SYSMENU, so the close button remains.
				RemoveMinimizeAndMaximizeBoxStyles( hwnd, false );

				// just be sure the tray window didn't end up on an invisible screen
				CheckWindowPosition( window );
			}
		}

		[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods",
		                  Justification = "checked assumed event object" )]
		private static void MaximisedHostedTopLevelWindow_Loaded( object sender, RoutedEventArgs e )
		{
			Window window = sender as Window;
			if( window != null )
			{
				window.Loaded -= MaximisedHostedTopLevelWindow_Loaded;
				// Applied once on the first Loaded, after the host's rectangle has become the
				// window's normal-state bounds.
				window.WindowState = WindowState.Maximized;
			}
		}

		[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
		                  Justification = "If anything goes wrong in this method, just ignore it" )]
		private static void HostedTopLevelWindow_SourceInitialized( object sender, EventArgs e )
		{
			Window window = sender as Window;
			if( window != null )
			{
				// Hosted windows get no position clamp here; only the minimize button is hidden
				// for ribbon windows and the centre is captured.
				window.SourceInitialized -= HostedTopLevelWindow_SourceInitialized;

				RibbonWindow hostedTopLevelWindow = sender as RibbonWindow;
				if( hostedTopLevelWindow != null )
				{
					hostedTopLevelWindow.IsMinimizeButtonVisible = false;
				}

				CaptureMainWindowPosition( window );
			}
		}

		private static void ApplicationWindow_SourceInitialized( object sender, EventArgs e )
		{
			Window window = sender as Window;
			if( window != null )
			{
				// Clamps first and then captures, so the shared centre reflects the visible
				// position.
				window.SourceInitialized -= ApplicationWindow_SourceInitialized;

				// just be sure the main window didn't end up on an invisible screen
				CheckWindowPosition( window );
				CaptureMainWindowPosition( window );
			}
		}

		private static void RemoveMinimizeAndMaximizeBoxStyles( IntPtr hwnd, bool hideCloseButton )
		{
			// Read-modify-write of the style bits; no frame refresh happens here, so
			// RemoveSystemIcon follows it with SetWindowPos and SWP_FRAMECHANGED.
			int oldStyle = NativeMethods.GetWindowLong( hwnd, NativeMethods.GWL_STYLE );
			int newStyle;
			if( hideCloseButton )
			{
				// used for licence activation prompt
				newStyle = oldStyle & (~(NativeMethods.WS_SYSMENU | NativeMethods.WS_MINIMIZEBOX | NativeMethods.WS_MAXIMIZEBOX));
			}
			else
			{
				newStyle = oldStyle & (~(NativeMethods.WS_MINIMIZEBOX | NativeMethods.WS_MAXIMIZEBOX));
			}
			NativeMethods.SetWindowLong( hwnd, NativeMethods.GWL_STYLE, newStyle );
		}

		private static void CheckWindowPosition( Window window )
		{
			// Only a normal window is clamped; a maximised one is rechecked on its next restore,
			// and a minimised one is left untouched.
			if( window.WindowState == WindowState.Normal )
			{
				Rect windowRect = window.RestoreBounds;

				PresentationSource source = PresentationSource.FromVisual( window );
				// Before the window has a presentation source there is no device transform, so the
				// window is left as it is.
				if( source == null ) { return; }

				windowRect.Transform( source.CompositionTarget.TransformToDevice );

				// FromRectangle returns a screen even for a rectangle on no monitor, so a window
				// left on a disconnected display is pulled onto a visible one.
				System.Drawing.Rectangle nearestWorkingArea = System.Windows.Forms.Screen.FromRectangle(
					new System.Drawing.Rectangle(
						(int)windowRect.Left,
						(int)windowRect.Top,
						(int)windowRect.Width,
						(int)windowRect.Height ) ).WorkingArea;

				bool changed = false;

				// Size is clamped before position so the later shifts can always fit the window
				// inside the working area.
				if( windowRect.Width > nearestWorkingArea.Width )
				{
					windowRect.Width = nearestWorkingArea.Width;
					changed = true;
				}

				if( windowRect.Height > nearestWorkingArea.Height )
				{
					windowRect.Height = nearestWorkingArea.Height;
					changed = true;
				}

				if( windowRect.Left < nearestWorkingArea.Left )
				{
					windowRect.X = nearestWorkingArea.Left;
					changed = true;
				}
				else if( windowRect.Right > nearestWorkingArea.Right )
				{
					// Example: working area (0,0,1920,1040) and device rectangle
					// (1700,100,400,300) give Right 2100, so X becomes 1520; the left edge is
					// checked first.
					windowRect.X = nearestWorkingArea.Right - windowRect.Width;
					changed = true;
				}

				if( windowRect.Top < nearestWorkingArea.Top )
				{
					windowRect.Y = nearestWorkingArea.Top;
					changed = true;
				}
				else if( windowRect.Bottom > nearestWorkingArea.Bottom )
				{
					windowRect.Y = nearestWorkingArea.Bottom - windowRect.Height;
					changed = true;
				}

				if( changed )
				{
					// Converts back to WPF units and writes all four values, only when at least
					// one clamp fired.
					windowRect.Transform( source.CompositionTarget.TransformFromDevice );
					window.Left = windowRect.X;
					window.Top = windowRect.Y;
					window.Width = windowRect.Width;
					window.Height = windowRect.Height;
				}
			}
			else if( window.WindowState == WindowState.Maximized )
			{
				// account for restoration or maximization after moving between monitors
				window.StateChanged += Window_StateChanged;
			}
		}

		/// <summary>
		/// Waits for the window to return to Normal, then unsubscribes and re-runs the clamp; a
		/// change to Minimized keeps the subscription alive.
		/// </summary>
		private static void Window_StateChanged( object sender, EventArgs e )
		{
			Window window = sender as Window;
			if( window != null && (window.WindowState == WindowState.Normal) )
			{
				window.StateChanged -= Window_StateChanged;
				CheckWindowPosition( window );
			}
		}

		private static void MakeVisibleInTaskbar( Window window )
		{
			// Used for dialogs with no visible owner; CenterOwner becomes CenterScreen, while an
			// explicit Manual or CenterScreen choice is kept.
			window.ShowInTaskbar = true;

			if( window.WindowStartupLocation == WindowStartupLocation.CenterOwner )
			{
				window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			}

			// dialog messageboxes will be visible in the taskbar, so ensure a good title
			if( BindingOperations.GetBinding( window, Window.TitleProperty ) == null )
			{
				string resourceKey = ApplicationTitleResourceKey;
				if( String.IsNullOrWhiteSpace( resourceKey ) )
				{
					// An empty or whitespace key falls back to this fixed resource name.
					resourceKey = "ViewerMainWindow_WindowTitle";
				}
				string appTitle = ReportingResourceHelper.GetResourceString( resourceKey );
				string receivedTitle = window.Title;
				// Prefixes rather than replaces; for example, an application title of Viewer and a
				// window title of Export become "Viewer - Export".
				window.Title = appTitle + " - " + receivedTitle;
			}
		}

		private static void DisableSystemMenuItem( IntPtr sysMenu, uint uIDItem )
		{
			const uint MenuItemState = 10;
			const int bufferLength = 1024;
			StringBuilder stringBuilder = new StringBuilder( bufferLength );

			// Reads the item text by command; an empty buffer means no such item, and the menu is
			// left as it is.
			NativeMethods.GetMenuString( sysMenu, uIDItem, stringBuilder, bufferLength, NativeMethods.MF_BYCOMMAND );
			if( stringBuilder.Length > 0 )
			{
				// Replaces the item with a greyed entry that keeps the same text and uses the
				// local constant as its new identifier.
				NativeMethods.ModifyMenu( sysMenu, uIDItem, NativeMethods.MF_BYCOMMAND | NativeMethods.MF_GRAYED, (UIntPtr)MenuItemState, stringBuilder.ToString() );
			}
		}

		private static void RequestHideWindowCloseButton( Window window )
		{
			// Any existing Tag wins, and in that case the close button is kept.
			if( window.Tag != null ) { return; }
			window.Tag = HideWindowCloseButtonTag;
		}

		private static void ApplyTextBoxStyle( Window window )
		{
			if( _fixedUpTextBoxStyle != null )
			{
				// ResourceDictionary.Add rejects a duplicate key, so the window must not already
				// define an implicit TextBox style, and MakeDialogWindow should run only once per
				// window.
				window.Resources.Add( typeof( TextBox ), _fixedUpTextBoxStyle );
			}
		}

		private static void ActivateWindow( Window window )
		{
			if( window != null )
			{
				// Any exception from Activate is swallowed, so a queued activation can never fail
				// on the dispatcher.
				try
				{
					window.Activate();
				}
				catch
				{
					// WPF does work when disabling/enabling, so ignore it for now
				}
			}
		}

		[SuppressMessage( "Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
		                  Justification = "Instantiated by client code" )]
		private class WpfHostWindow : IHostWindow
		{
			/// <summary>
			/// The WPF window acting as owner; every property reads it live.
			/// </summary>
			private Window _host;

			public Window HostWindow
			{
				get { return _host; }
			}

			public WpfHostWindow( Window host )
			{
				_host = host;
			}

			public bool IsVisible
			{
				get { return _host.IsVisible; }
			}

			public Rect ScreenPosition
			{
				get
				{
					// For a maximised host the normal-state bounds are returned; otherwise Left
					// and Top are combined with the actual rendered size, all in WPF units.
					if( _host.WindowState == WindowState.Maximized )
					{
						return _host.RestoreBounds;
					}

					return new Rect( _host.Left, _host.Top, _host.ActualWidth, _host.ActualHeight );
				}
			}

			public WindowState State
			{
				get { return _host.WindowState; }
			}

			public void Activate()
			{
				_host.Activate();
			}

			public void TakeWindowOwnership( Window windowToHost )
			{
				// Uses Window.Owner, which works only because the host is itself a WPF window.
				windowToHost.Owner = _host;
			}

			public void EnableModelessKeyboard( Window windowToHost )
			{
				// for WPF on WPF not required
			}
		}

		[SuppressMessage( "Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
		                  Justification = "Instantiated by client code" )]
		private class Win32HostWindow : IHostWindow
		{
			/// <summary>
			/// Native owner handle; each property queries it through a native call on every read.
			/// </summary>
			private IntPtr _hostWindowHandle;

			public IntPtr Handle
			{
				get { return _hostWindowHandle; }
			}

			public Win32HostWindow( IntPtr hostWindowHandle )
			{
				_hostWindowHandle = hostWindowHandle;
			}

			public bool IsVisible
			{
				// Visibility is asked of the native window every time.
				get { return NativeMethods.IsWindowVisible( _hostWindowHandle ); }
			}

			// The position is measured in WPF device independent units.
			[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
			                  Justification = "So that nothing is returned if there are any failures" )]
			public Rect ScreenPosition
			{
                get
                {
                    NativeMethods.RECT r = new NativeMethods.RECT();
                    if (NativeMethods.GetWindowRect(this._hostWindowHandle, ref r))
                    {
                        // Min and Abs normalise the corners in case they are reversed; the
                        // screen's DPI then converts pixels to WPF units. For example, at 144 DPI
                        // the rectangle (150,300)-(1350,1200) becomes (100,200,800,600).
                        int left = Math.Min(r.Left, r.Right);
                        int top = Math.Min(r.Top, r.Bottom);

                        int width = Math.Abs(r.Right - r.Left);
                        int height = Math.Abs(r.Bottom - r.Top);

                        using (Graphics gr = Graphics.FromHwnd(IntPtr.Zero))
                        {
                            return new Rect( 96d * left / gr.DpiX, 96d * top / gr.DpiY,
                                96d * width / gr.DpiX, 96d * height / gr.DpiY);
                        }
                    }
                    else
                    {
                        // A failed lookup gives Rect.Empty, whose size is negative infinity, so
                        // callers copying it should check IsEmpty.
                        return Rect.Empty;
                    }
                }
			}

			public WindowState State
			{
				get
				{
					// Maximised is tested before minimised; anything else is reported as Normal.
					if( NativeMethods.IsZoomed( this._hostWindowHandle ) )
					{
						return WindowState.Maximized;
					}

					if( NativeMethods.IsIconic( this._hostWindowHandle ) )
					{
						return WindowState.Minimized;
					}

					return WindowState.Normal;
				}
			}

			public void Activate()
			{
				// Activation goes through the native active-window call rather than a WPF method.
				NativeMethods.SetActiveWindow( this._hostWindowHandle );
			}

			public void TakeWindowOwnership( Window windowToHost )
			{
				WindowInteropHelper interopHelper = new WindowInteropHelper( windowToHost );
				// Native ownership keeps the WPF window above the Win32 host and tied to it.
				interopHelper.Owner = this._hostWindowHandle;
			}

			public void EnableModelessKeyboard( Window windowToHost )
			{
				// Lets a WPF window opened modelessly from a WinForms message loop receive
				// keyboard input correctly; the WPF host needs no such step.
				System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop( windowToHost );
			}
		}
		//class Win32HostWindow
	}
}
