using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Configuration;

namespace Daldaren.Utilities
{
	// Suppress CA2235 (non-serializable fields in serializable types)
	#pragma warning disable CA2235

	/// <summary>
	/// Window Saver class
	/// </summary>
	public class WindowSaver {

		// Please don't tell anyone I picked a gap of 2!
		private const int GapMultiplier = 2;
		/// <summary>
		/// Static state: every registered window in the process shares this flag and the collection
		/// below, so changing either affects all windows.
		/// </summary>
		private static bool _centerOnActiveFrame;
		/// <summary>
		/// Created lazily by the WindowData getter; null here just means nothing has been
		/// remembered yet.
		/// </summary>
		private static WindowDataCollection data;
		#region Public Properties

		/// <summary>
		/// Center a window in the middle of the current active frame (when inside an MDI environment)
		/// </summary>
		public static bool CenterOnActiveFrame
		{
			get
			{
				return _centerOnActiveFrame;
			}

			set
			{
				_centerOnActiveFrame = value;
			}
		}
		/// <summary>
		/// Sets the current windows saver collection to a default no null save state
		/// This will destroy any past remembered window sizes.
		/// </summary>
		public static void ResetToDefault()
		{
			data = new WindowDataCollection();
		}
		#endregion

		/// <summary>
		/// Utility call - can be used to check if a rectangle that represents window properties can be on the current screen
		/// If the rectangle is off of the current screen, it will be moved to ensure that it will appear on the current screen
		/// </summary>
		public static bool EnsureVisible(ref Rectangle rectangle)
		{
			// The rectangle is adjusted against the screen that contains most of it; no parent is
			// passed, so it is clamped rather than re-centred.
			return EnsureVisibleRectangle(Screen.FromRectangle(rectangle), ref rectangle, null);
		}
		
		#region Public Register
		/// <summary>
		/// Convenient overload of register window that only registers load and close actions
		/// Window ID used is:
		/// 
		/// return window.Name + window.Text;
		/// </summary>
		public static void RegisterWindow(Form window)
		{
			RegisterWindow(window, true, true);
		}

		/// <summary>
		/// Registers a window with handlers that will allow remembering the state of window when closed and will be loaded next time the window is loaded
		/// </summary>
		/// <param name="window">A windows forms form object to be saved</param>
		/// <param name="loadHandler">Use a load handler to restore the last know state of the window</param>
		/// <param name="closeHandler">Use a close handler to save the current state of the window when it closes</param>
		public static void RegisterWindow(Form window, bool loadHandler, bool closeHandler)
		{
			// Each call adds another handler, so registering the same form twice makes it restore
			// and save twice.
			if (loadHandler)
				window.Load += window_Load;
			if (closeHandler)
				window.Closing += window_Closing;
		}

		/// <summary>
		/// Register a window with a specified ID - used when the window does not have a unique name and text that can be calculated
		/// </summary>
		/// <param name="window">a handle to the form that contains the specified ID</param>
		/// <param name="windowID">a user supplied ID used to uniquely identify the window when it does not have a distinct name</param>
		/// <param name="theControls">An optional list of the controls that need to be restored with window state.
		///    Registers restore of the windows controls state (size) when it is being
		///    restored to the last know remembered state/size</param>
		public static void RegisterWindow(Form window, string windowID, params string[] theControls)
		{
			RegisterWindow(window, windowID, true, true, theControls);
		}

		/// <summary>
		/// The ID given here only pre-creates the entry; later lookups still use GetWindowID, so
		/// the form must implement IRegisterWindow returning this ID or its Name plus Text must
		/// equal it.
		/// </summary>
		public static void RegisterWindow(Form window, string windowID, bool loadHandler, bool closeHandler, params string[] theControls)
		{
			// With no controls named, no entry is pre-created and the first close creates a full
			// window entry instead.
			if (theControls != null && theControls.Length > 0)
				WindowData.InitializeSave(windowID, false, theControls);
			if (loadHandler)
				window.Load += window_Load;
			if (closeHandler)
				window.Closing += window_Closing;
		}

        public static void RestoreCustomWindowParams(IRegisterWindowCustomParams customParamsWindow)
        {
            WindowData.RestoreCustomParams(customParamsWindow);
        }
                
        /// <summary>
        /// Register a window that only needs control size restored, and is not a top level window
        /// For example, application settings dialog
        /// </summary>
        /// <param name="window">a handle to the form that contains the specified ID</param>
        /// <param name="windowID">a user supplied ID used to uniquely identify the window when it does not have a distinct name</param>
        /// <param name="theControls">A list of the controls that need to be restored with window state.
        ///    Registers restore of the windows controls state (size) when it is being
        ///    restored to the last know remembered state/size</param>
        public static void RegisterComponentsOnly(Form window, string windowID, params string[] theControls)
        {
            // Nothing is hooked up at all when the control list is empty, because a controls-only
            // entry with no controls has nothing to restore.
            if (theControls != null && theControls.Length > 0)
            {
                WindowData.InitializeSave(windowID, true, theControls);
                window.Load += window_Load;
                window.Closing += window_Closing;
            }
        }

		/// <summary>
		/// Programatically get the state of a window programatically instead of processing a window load event
		/// </summary>
		/// <param name="window">A handle to the window that needs its state checked</param>
		/// <returns>null if windows state is not available (first time window was opened)</returns>
		public static WindowSizePosition GetWindowStateInfo(Form window)
		{
			WindowSizePosition retVal = null;
			if (data != null)
			{
				string windowID = GetWindowID(window);
				retVal = data.Find(windowID);
			}
			return retVal;
		}
		#endregion

		/// <summary>
		/// This method takes in a child for example a text book inside the MDI clients 
		/// area and navigates until it finds the toplevel form that directly parents the
		/// MidiClient area where the child is contained. If the child is the uppermost Form, the
		/// limit of the traversal, then the child is the parent
		/// </summary>
		public static Form TopMostForm(Control ctrl)
		{
			// Returns null when the control is not a Form and no Form is found above it before an
			// MDI container or the top of the tree.
			Form parent = null;
			Control ctrlIterator = ctrl;

			// The walk stops below an MDI container, so an MDI child resolves to itself or its own
			// framing form, never to the main MDI window.
			while (ctrlIterator.Parent != null)
			{
				// Suppress - Silence Roslyn safety code analysis
				// The mitigation is to do a null test on 'as'
#pragma warning disable CA1508 // Avoid dead conditional code
				if (ctrlIterator.Parent is Form && (ctrlIterator.Parent as Form).IsMdiContainer)
					break;
				ctrlIterator = ctrlIterator.Parent;
				if (ctrlIterator is Form)
					parent = ctrlIterator as Form;
#pragma warning restore CA1508
			}
			// parent was not set to anything
			if (parent == null)
			{
				// Suppress - Silence Roslyn safety code analysis
				// The mitigation is to do a null test on 'as'
#pragma warning disable CA1508 // Avoid dead conditional code
				if (ctrl is Form)
					parent = ctrl as Form;
#pragma warning restore CA1508
			}
			return parent;
		}

		#region Window Registration Event Handlers
		/// <summary>
		/// Event handler for load for a window registered with the window saver service
		/// </summary>
		private static void window_Load(object sender, EventArgs e)
		{
			Form window = sender as Form;
			// Suppress - Silence Roslyn safety code analysis
			// The mitigation is to do a null test on 'as'
#pragma warning disable CA1508 // Avoid dead conditional code
			if (window != null)
				WindowData.RestoreWindow(window);
#pragma warning restore CA1508
		}
		#endregion

		#region Window Closing Event Handlers
		/// <summary>
		/// Event handler for close for a window registered with the window saver service
		/// </summary>
		private static void window_Closing(object sender, CancelEventArgs e)
		{
			Form window = sender as Form;
			// Suppress - Silence Roslyn safety code analysis
			// The mitigation is to do a null test on 'as'
#pragma warning disable CA1508 // Avoid dead conditional code
			if (window != null)
				WindowData.RememberWindow(window);
#pragma warning restore CA1508
		}
		#endregion

		/// <summary>
		/// Get the window identification object, by name and text
		/// </summary>
		private static string GetWindowID(Form window)
		{
			// An explicit ID from IRegisterWindow takes precedence; otherwise a form with an empty
			// Name and Text would share its key with every other such form.
			if (window is IRegisterWindow registerWindowId)
				return registerWindowId.RegisterWindowID;
			return window.Name + window.Text;
		}

		/// <summary>
		/// Loads the in memory repository of window size and position information - 
		/// not currently configured to serialize to disk
		/// </summary>
		public static WindowDataCollection WindowData
		{
			get
			{
				// Lazy creation means reading WindowData never returns null, unlike the raw field
				// checked in GetWindowStateInfo.
				return data != null ? data : data = new WindowDataCollection();
			}
			set
			{
				data = value;
			}
		}

		private static Point DetermineCenterLocation(Form parent, Form child)
		{
			// Centring uses the parent's outer size, e.g. parent at 100 with width 800 and child
			// width 400 gives a left of 100 + 200 = 300.
			Screen currentScreen = Screen.FromHandle(child.Handle);
			int nLeft = parent.DesktopLocation.X + (parent.Width - child.Width) / 2;
			int nTop = parent.DesktopLocation.Y + (parent.Height - child.Height) / 2;
			return new Point(nLeft, nTop);
		}

		/// <summary>
		/// Copies original parameter collection into new (deep copy)
		/// </summary>
		/// <param name="sourceCustomParameters">original parameter collection</param>
		/// <returns>new copy of same parameters as original</returns>
		public static List<CustomParameter> CopyParameterCollection(IEnumerable<CustomParameter> sourceCustomParameters)
		{
			List<CustomParameter> retVal = new List<CustomParameter>();

			foreach (CustomParameter customParam in sourceCustomParameters)
				retVal.Add(new CustomParameter(customParam.Name, customParam.Value));

			return retVal;
		}

		/// <summary>
		/// Converts a list of custom parameters into key value pairs
		/// </summary>
		/// <param name="customParameters">custom parameters to extract as list of key value pairs</param>
		/// <returns>list of key value pairs</returns>
		public static List<KeyValuePair<string, string>> ConvertParameterCollection(IEnumerable<CustomParameter> customParameters)
		{
			List<KeyValuePair<string, string>> retVal = new List<KeyValuePair<string, string>>();

			foreach (CustomParameter customParam in customParameters)
				retVal.Add(new KeyValuePair<string, string>(customParam.Name, customParam.Value));

			return retVal;

		}

		/// <summary>
		/// Converts a list of key value pairs into custom parameters
		/// </summary>
		/// <param name="keyValueParameters">key value parameters to add as a list of custom parameters</param>
		/// <returns>a list of custom parameters</returns>
		public static List<CustomParameter> ConvertParameterCollection(IEnumerable<KeyValuePair<string, string>> keyValueParameters)
		{
			List<CustomParameter> retVal = new List<CustomParameter>();

			foreach (KeyValuePair<string, string> customParam in keyValueParameters)
				retVal.Add(new CustomParameter(customParam.Key, customParam.Value));

			return retVal;
		}

		#region Internal Methods for Adjusting Windows to Screens
		/// <summary>
		/// The window is only moved or resized when EnsureVisibleRectangle reports a change.
		/// </summary>
		private static void FitWindowToScreen(ref Form window, Form parent = null)
		{
			Rectangle rectangle = window.Bounds;
			if (EnsureVisibleRectangle(Screen.FromHandle(window.Handle), ref rectangle, parent))
			{
				// Adjust size and location - check for resizing first.
				// Set the sizes and location parameters - first guess! - allow change to FormBorderStyle then check again...
				var wf = window;
				// Only sizable windows take the shrunken size; a fixed border window is moved but
				// keeps its size.
				if (wf.FormBorderStyle == FormBorderStyle.Sizable)
				{
					window.Width = rectangle.Width;
					window.Height = rectangle.Height;
					window.Left = rectangle.Left;
					window.Top = rectangle.Top;
				}
				else
				{
					window.Location = rectangle.Location;
				}
			}
		}

		/// <summary>
		/// Returns true when the rectangle was altered. Without a parent, edges are clamped to the
		/// working area; with a parent, the overhang shrinks the rectangle and it is re-centred on
		/// the parent.
		/// </summary>
		private static bool EnsureVisibleRectangle(
			Screen currentScreen,
			ref Rectangle rectangle,
			Form parent = null)
		{
			float ratio = 1;
			bool changed = false;

			// Width is shrunk first and height scaled by the same ratio, e.g. 2400x1200 on a 1920
			// wide area gives ratio 0.8 and 1920x960.
			if (WindowTooWide(rectangle.Width, currentScreen.WorkingArea.Size.Width))
			{
				ratio = CalculateRatio(currentScreen.WorkingArea.Width, rectangle.Width);
				rectangle.Width = currentScreen.WorkingArea.Width; // shrink by ratio
				rectangle.Height = (int)(rectangle.Height * ratio);
				changed = true;
			}

			// The height check runs on the already scaled height, so both limits can apply in turn
			// and the aspect ratio is kept.
			if (WindowTooTall(rectangle.Height, currentScreen.WorkingArea.Size.Height))
			{
				var shrink = rectangle.Height;
				rectangle.Height = currentScreen.WorkingArea.Height;
				ratio = CalculateRatio(currentScreen.WorkingArea.Height, shrink);
				rectangle.Width = (int)(rectangle.Width * ratio);
				changed = true;
			}

			// do not allow window to flow off screen in vertical or horizontal directions
			// adjust location accordingly
			int Left = 0, Right = 0, Top = 0, Bottom = 0;

			if (WillHangOffLeft(rectangle.Left, currentScreen.WorkingArea.Left))
			{
				if (parent != null)
					Left = Math.Abs(rectangle.Left - currentScreen.WorkingArea.Left);
				else 
					rectangle.X = currentScreen.WorkingArea.Left;
				changed = true;
			}

			// The clamp leaves a one pixel margin inside the right edge, e.g. width 500 on a right
			// edge of 1920 gives X = 1419.
			if (WillHangOffRight(
				rectangle.Left + rectangle.Width,
				currentScreen.WorkingArea.Left + currentScreen.WorkingArea.Width))
			{
				if (parent != null)
					Right = rectangle.Right - currentScreen.WorkingArea.Right;
				else
					rectangle.X = currentScreen.WorkingArea.Right - (rectangle.Width + 1); 
				changed = true;
			}

			// Top takes precedence: a window hanging off the top is not also checked against the
			// bottom.
			if (WillHangOffTop(rectangle.Top, currentScreen.WorkingArea.Top))
			{
				if (parent != null)
					Top = Math.Abs(rectangle.Top - currentScreen.WorkingArea.Top);
				else
					rectangle.Y = currentScreen.WorkingArea.Top;
				changed = true;
			}
			else if (WillHangOffBottom(
				rectangle.Top + rectangle.Height, 
				currentScreen.WorkingArea.Top + currentScreen.WorkingArea.Height))
			{
				if (parent != null)
					Bottom = rectangle.Bottom - currentScreen.WorkingArea.Bottom;
				else
					rectangle.Y = currentScreen.WorkingArea.Bottom - (rectangle.Height + 1);
				changed = true;
			}

			if (parent != null)
			{
				// With a parent, each overhang is removed twice, once per side, because the
				// rectangle is then centred on the parent, e.g. 50 pixels off the left shrinks the
				// width by 100.
				rectangle.Height = rectangle.Height - Math.Max(Top, Bottom) * GapMultiplier;
				rectangle.Width = rectangle.Width - Math.Max(Left, Right) * GapMultiplier;
				rectangle.X = parent.DesktopLocation.X + (parent.Width - rectangle.Width) / 2;
				rectangle.Y = parent.DesktopLocation.Y + (parent.Height - rectangle.Height) / 2;
			}
			return changed;
		}

		private static bool WillHangOffLeft(int windowStartLeft, int screenStartLeft)
		{
			return windowStartLeft < screenStartLeft;
		}

		private static bool WillHangOffRight(int windowWidth, int screenWidth)
		{
			return windowWidth > screenWidth;
		}

		private static bool WillHangOffBottom(int windowHeight, int screenHeight)
		{
			return windowHeight > screenHeight;
		}

		private static bool WillHangOffTop(int windowTop, int screenTop)
		{
			return windowTop < screenTop;
		}

		private static bool WindowTooWide(int windowWidth, int screenWidth)
		{
			return windowWidth > screenWidth;
		}

		private static bool WindowTooTall(int windowHeight, int screenHeight)
		{
			return windowHeight > screenHeight;
		}

		/// <summary>
		/// Callers pass the screen size first, so the result is at most 1 when a window is too
		/// large.
		/// </summary>
		private static float CalculateRatio(float smaller, float larger)
		{
			// returns ratio of smaller to larger
			return smaller / larger;
		}
		#endregion

		#region Window data classes / helpers
		/// <summary>
		/// A data structure to store the relavent parts of window state to rememebr, store, serialize, whatever
		/// </summary>
		[Serializable]
		public class WindowSizePosition
		{
			#region Private Variables
			private bool max;
			private Size sz;
			private Point pt;
			private bool controlsOnly;
			private List<ControlSizeSaver> allControls;
			private List<CustomParameter> customParameters;
			#endregion

			#region Public Properties
			/// <summary>
			/// Maximized Expresses whether the window is maximized or not 
			/// (You may maximize a floating child form within an MDI container, causing it to look max)
			/// </summary>
			public bool Maximized
			{
				get { return max; }
				set { max = value; }
			}

			/// <summary>
			/// size of the window which is here saved is width, height as an object
			/// </summary>
			public Size Size
			{
				get { return sz;  }
				set { sz = value; }
			}

			/// <summary>
			/// Location of the window (screen coordinates x,y)
			/// </summary>
			public Point Location
			{
				get { return pt; }
				set { pt = value; }
			} 

			/// <summary>
			/// Use this variable when saving a components control size (Size) only, not a window
			/// </summary>
			public bool ControlsOnly
			{
				get { return controlsOnly; }
				set { controlsOnly = value; }
			}

			/// <summary>
			/// Enumerate through the child controls that have their state saved
			/// </summary>
			public IEnumerator ChildControlsData
			{
				// Throws when the entry was created with no controls, because the list is then
				// null.
				get { return allControls.GetEnumerator(); }
			}

			/// <summary>
			/// The child controls that have their state saved
			/// </summary>
			internal List<ControlSizeSaver> AllControls
			{
				get { return allControls; }
				set { allControls = value; }
			}
			#endregion

			#region constructors
			/// <summary>
			/// A width of -1 marks a size that was never saved; restore only applies sizes with a
			/// positive width.
			/// </summary>
			internal WindowSizePosition(bool controlsOnly)
			{
				sz.Height = -1;
				sz.Width = -1;
				this.ControlsOnly = controlsOnly;
				AllControls = null;
			}

			internal WindowSizePosition() : this(false) { }
			#endregion

            /// <summary>
            /// Defaults to true until a close records the real value.
            /// </summary>
            private bool isMDI = true;

            /// <summary>
            /// Whether the window was an MDI child window or not
            /// Used when resizing a window
            /// </summary>
            public bool IsMDIChild
            {
                get { return isMDI; }
                set { isMDI = value; }
            }

            public List<CustomParameter> CustomParameters { get => customParameters; set => customParameters = value; }
        }

		/// <summary>
		/// A data structure for store the current collection of window sizes and their child control sizes
		/// </summary>
		[Serializable]
		public class WindowDataCollection
		{
			#region Private Variables
			private Hashtable windowLookup = new Hashtable();
			#endregion
			/// <summary>
			/// Find the welcomed window in the collection of remembered windows
			/// </summary>
			/// <param name="windowID">Key used to look up remembered window sizes</param>
			/// <returns>A window state to be utilized by the autoloader to restore</returns>
			internal WindowSizePosition Find(string windowID)
			{
				// Returns null for unknown IDs, since the Hashtable indexer does not throw on a
				// missing key.
				return windowLookup[windowID] as WindowSizePosition;
			}

			internal void InitializeSave(string windowID, bool controlsOnly, params string[] theControls)
			{
				WindowSizePosition windowSizesAndPositions = Find(windowID);
				// An existing entry is left unchanged, so a second registration with a different
				// control list is ignored.
				if (windowSizesAndPositions == null)
				{
					windowSizesAndPositions = new WindowSizePosition(controlsOnly);
					if (theControls != null && theControls.Length > 0)
					{
						windowSizesAndPositions.AllControls = new List<ControlSizeSaver>();
						foreach (string ctrlName in theControls)
						{
							ControlSizeSaver ctrlSaver = new ControlSizeSaver();
							ctrlSaver.Name = ctrlName;
							windowSizesAndPositions.AllControls.Add(ctrlSaver);
						}
					}
					windowLookup.Add(windowID, windowSizesAndPositions);
				}
			}

			internal void RememberWindow(Form window)
			{
				// try to look window up in the current collection of windows that are remembered
				WindowSizePosition windowSizesAndPositions = Find(GetWindowID(window));

				// if it doesn't exist yet in the collection, create it and add it to the collection
				if (windowSizesAndPositions == null)
				{
					windowSizesAndPositions = new WindowSizePosition();
					windowLookup.Add(GetWindowID(window), windowSizesAndPositions);
				}
				Form topMostForm = TopMostForm(window);
				// save the current state of the window
				windowSizesAndPositions.IsMDIChild = window.IsMdiChild;
				// A minimised window is restored to normal first so that its real bounds are
				// recorded rather than the minimised ones.
				if (window.WindowState == FormWindowState.Minimized)
				{
					window.WindowState = FormWindowState.Normal;
				}
				windowSizesAndPositions.Size = topMostForm.Size;
				windowSizesAndPositions.Location = topMostForm.Location;
				// The maximised flag is only updated for forms that can maximise; otherwise the
				// earlier value is kept.
				if (topMostForm.MaximizeBox)
					windowSizesAndPositions.Maximized = topMostForm.WindowState == FormWindowState.Maximized;

				// Remember controls in window
				if
				(
					windowSizesAndPositions.AllControls != null
					&& windowSizesAndPositions.AllControls.Count > 0
				)
				{
					foreach (ControlSizeSaver ctrl in windowSizesAndPositions.AllControls)
					{
						Control currentControl = FindChildControl(window, ctrl.Name);
						if (currentControl != null)
							ctrl.Size = currentControl.Size;
					}
				}

                if (window is IRegisterWindowCustomParams customRegisterWindow)
                {
                    IEnumerable<CustomParameter> customWindowParams = customRegisterWindow.SaveCustomWindowParams();
                    // An empty or null result keeps the previously saved parameters instead of
                    // clearing them.
                    if (customWindowParams != null && customWindowParams.Any())
                    {
                        windowSizesAndPositions.CustomParameters = CopyParameterCollection(customWindowParams);
                    }
                }
            }
			
			private Control FindChildControl(Form window, string ctrlName)
			{
				// Simple search for child control
				Control foundControl = null;

				// Breadth-first search over the whole control tree; the first control whose name
				// matches wins when names repeat.
				ArrayList allControls = new ArrayList();
				if (window.Controls.Count > 0)
					allControls.AddRange(window.Controls);
				for (int nCtrl = 0; nCtrl < allControls.Count; nCtrl++)
				{
					Control aControl = allControls[nCtrl] as Control;
					if (aControl.Name == ctrlName)
					{
						foundControl = aControl;
						break;
					}
					if (aControl.Controls.Count > 0)
						allControls.AddRange(aControl.Controls);
				}

				return foundControl;
			}

			/// <summary>
			/// Returns true only when centring on the active frame is enabled, in which case the
			/// screen fit has already been done.
			/// </summary>
			private bool CenterDialogBox(ref Form topLevelWindow, Form owner, Form window)
			{
				// if there is no owner and the window is not the main form, use the main form as owner

				if (owner == null && window != Application.OpenForms[0])
				{
					// Application.OpenForms[0] is taken to be the main form and must exist,
					// otherwise indexing it throws.
					owner = Application.OpenForms[0];
				}
				if (CenterOnActiveFrame)
				{
					// the first condition takes care of modeless windows like
					// truss properties - keep it inside the window where opened
					if (owner != null)
					{
						topLevelWindow.Location = DetermineCenterLocation(owner, window);
					}

					// unzoom a maximized window (only occurs when main form is not the one being rezized)
					// because it will always make the window come to top, because of the tab being activated
					if
					(
						(topLevelWindow.WindowState == FormWindowState.Maximized)
						&& (topLevelWindow != Application.OpenForms[0])
					)
					{
						topLevelWindow.WindowState = FormWindowState.Normal;
					}

					// a constraint to keep the window on the screen 
					// if it has new coordinates calculated for it on top of determining location - required operation
					FitWindowToScreen(ref topLevelWindow, owner);
					return true;
				}
				return false;
			}

			internal void RestoreWindow(Form window)
			{
				Form topMostForm = TopMostForm(window);
				if (topMostForm != null)
				{
					// turn off any visual layout because this is expensive and we are messing with our position and size
					topMostForm.SuspendLayout();

					Form owner = window.Owner;

					WindowSizePosition windowSizesAndPositions = Find(GetWindowID(window));
					if (windowSizesAndPositions != null)
					{
						if (!windowSizesAndPositions.ControlsOnly)
						{
							// A positive width means a real saved size; entries that hold controls
							// only or were never closed keep the form's default placement.
							if (windowSizesAndPositions.Size.Width > 0) // valid place, size
							{
								bool isDotNetBarFloating = topMostForm.GetType().FullName.Contains("DotNetBar.FloatingContainer");
								// If it's sizable, change size of what the user is seeing
								// The form sees TopMostForm is a resizable for some reason, so:
								if(topMostForm.FormBorderStyle == FormBorderStyle.Sizable || isDotNetBarFloating)
									topMostForm.Size = windowSizesAndPositions.Size; // set in any case...
								window.Size = windowSizesAndPositions.Size;// set what it actually is in any case

								// Manual start position is required, or Windows Forms would
								// override the restored location when the form is shown.
								topMostForm.StartPosition = FormStartPosition.Manual;
								topMostForm.Location = windowSizesAndPositions.Location;
								if (window.MaximizeBox && windowSizesAndPositions.Maximized)
								{
									topMostForm.WindowState = FormWindowState.Maximized;
								}
							}
						}
						// you need to go and check the child window and restore its size
						if (windowSizesAndPositions.AllControls != null && windowSizesAndPositions.AllControls.Count > 0)
						{
							SizeControlsFromData(windowSizesAndPositions, ref window);
						}

						// Check the window for specific details it needs remembered and apply those remembered parameters
                        if (window is IRegisterWindowCustomParams customRegisterWindow)
                            RestoreCustomParams(customRegisterWindow);

						// When not centred on the frame, the restored bounds are still forced back
						// on screen, for example after a monitor is removed.
						if (!CenterDialogBox(ref topMostForm, owner, window))
						{
							FitWindowToScreen(ref topMostForm, null);
						}
					}
					else
					{
						CenterDialogBox(ref topMostForm, owner, window);
						// A first-time window is saved at once, so its placement is known before
						// it is ever closed.
						RememberWindow(window); // note - placed it where we need it to show up, always save it here!
					}
					// we've messed with the position now resume layout
					topMostForm.ResumeLayout();
				}
			}

            internal void RestoreCustomParams(IRegisterWindowCustomParams customParamsWindow)
            {
                // Only forms have an ID to look up, so other implementers are ignored.
                if (!(customParamsWindow is Form form))
                    return;

                string windowID = GetWindowID(form);
                WindowSizePosition windowSizesAndPositions = Find(windowID);

                if (windowSizesAndPositions != null && windowSizesAndPositions.CustomParameters != null &&
                    windowSizesAndPositions.CustomParameters.Count > 0)
                {
                    // A copy is passed so the window cannot change the stored parameters.
                    List<CustomParameter> customParameters = CopyParameterCollection(windowSizesAndPositions.CustomParameters);
                    customParamsWindow.RestoreCustomWindowParams(customParameters);
                }
            }

			/// <summary>
			/// Utilized by restore functionality, to resize the child controls inside sizes controls widows
			/// </summary>
			private void SizeControlsFromData(WindowSizePosition windowSizeData, ref Form currentWindow)
			{
				foreach (ControlSizeSaver ctrl in windowSizeData.AllControls)
				{
					if (ctrl.Size.Width > 0) // valid size
					{
						Control currentControl = FindChildControl(currentWindow, ctrl.Name);
						if (currentControl != null)
							currentControl.Size = ctrl.Size;
					}
				}
			}
		}

		/// <summary>
		/// Class used to relate controls to remember to their data
		/// </summary>
		[Serializable]
		internal class ControlSizeSaver
		{
			#region Private Variables
			private string name;
			private Size sz;
			#endregion

			#region Public Properties
			/// <summary>
			/// Name of control remember
			/// </summary>
			internal string Name
			{
				get { return name; }
				set { name = value; }
			}

			/// <summary>
			/// Size of control to remember
			/// </summary>
			internal Size Size
			{
				get { return sz; }
				set { sz = value; }
			}
			#endregion

			#region Constructors
			internal ControlSizeSaver(string aName, Size aSize)
			{
				name = aName;
				sz = aSize;
			}

			internal ControlSizeSaver()
			{
				sz = new Size(-1, -1);
			}
			#endregion
		}

        [Serializable]
        public class CustomParameter
        {
            private string name;
            private string value;

            /// <summary>
            /// Name of the custom parameter that needs to be remembered (not serialized) in memory for the time your application is running
            /// </summary>
            public string Name { get => name; set => name = value; }
            /// <summary>
            /// Value of the custom parameter that needs to be remembered (not serialized)  in memory for the time your application is running 
            /// </summary>
            public string Value { get => value; set => this.value = value; }

            /// <summary>
            /// Constructor: required property values - name, and value
            /// </summary>
            /// <param name="paramName">Name of the parameter to remember, does not have to be unique</param>
            public CustomParameter(string paramName, string paramValue)
            {
                name = paramName;
                value = paramValue;
            }

            /// <summary>
            /// Convert value to interger value, if unparsable 0 is returned
            /// </summary>
            /// <returns>0 if unparsable</returns>
            public int GetValue_Int()
            {
                // TryParse leaves zero on failure, so "abc" and "0" both return 0.
                int.TryParse(value, out int intValue);
                return intValue;
            }

            /// <summary>
            /// Convert value to a float, if unparsable 0 is returned
            /// </summary>
            /// <returns>0 if unparsable</returns>
            public float GetValue_Float()
            {
                float.TryParse(value, out float floatValue);
                return floatValue;
            }

            /// <summary>
            /// Override of tostring emits a special string with both values
            /// </summary>
            /// <returns>a special string emitting both values for name and value property</returns>
            public override string ToString()
            {
                return String.Format("Name: {0} - Value: {1}", name, value);
            }
        }

        public interface IRegisterWindow
        {
            string RegisterWindowID { get; }
        }

        public interface IRegisterWindowCustomParams
        {
            IEnumerable<CustomParameter> SaveCustomWindowParams();

            void RestoreCustomWindowParams(IEnumerable<CustomParameter> customWindowParams);
        }

		#endregion
	}

	#pragma warning restore CA2235
}
