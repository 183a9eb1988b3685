namespace Daldaren.UI
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Windows.Forms;

	using LormeNix.DisplayProperties;
	using Daldaren.Utilities;
	using LormeNix.UI.Grids;

	using LocalizedStrings;
	using static Daldaren.Shared.CommandStep.MessageSettings;
	using Daldaren.Shared.DisplayProperties;
	using Daldaren.Shared.DisplayProperties.DelegateEvents;
	using static Daldaren.Shared.DisplayProperties.WarningProperties;

	using Daldaren.Macros;


	/// <summary>
	/// Form to hold and manage the PropertyGridControl class.
	/// </summary>
	public class PropertyGridForm : Form, WindowSaver.IRegisterWindowCustomParams
	{
		/// <summary>
		/// Load sequence used by OnLayout to restore saved window parameters exactly once:
		/// Construction, then LoadComplete after OnLoad, then FinalLayout after the first restore.
		/// </summary>
		private enum FormLoadState
		{
			Construction,
			LoadComplete,
			FinalLayout,
		}

		/// <summary>
		/// Bit mask tested against an action's value in ActionInvoked; 1024 is bit 10 (0x400).
		/// </summary>
		private const int CloseFormActionFlag = 1024;

		private FormLoadState loadState = FormLoadState.Construction;
		private LormeNix.UI.Grids.PropertyGridControl grid;
		private PropertyGridStyleBase propertyGridStyle;
		protected int marginRight;
		protected int marginBottom;
		protected int vertButtonSpacing;
		protected int horzButtonSpacing;
		protected Size buttonSize;
		protected bool displayOKButton;
		protected bool displayCancelButton;
		protected bool displayCustomButton;
		protected int statusBarHeight;
		protected bool showStatusBar;

	    #region Constructor / Destructor

		/// <summary>
		/// Default constructor so that the designer could create us.
		/// </summary>
		public PropertyGridForm()
		{
			// Required for Windows Form Designer support.
			this.InitializeComponent();
		}

		/// <summary>
		/// Constructor with a parameter to initialize the form and grid objects.
		/// </summary>
		/// <param name="gridControl">a PropertyGridControl instance.</param>
		public PropertyGridForm(LormeNix.UI.Grids.PropertyGridControl gridControl)
			// Required for Windows Form Designer support.
		{
			this.InitializeComponent();

			// InitializeComponent never assigns grid, so the supplied control is always taken
			// here. CreateGrid then keeps it instead of building one.
			if (this.grid == null)
			{
				this.grid = gridControl;
				// The toolbar setting is read from the supplied control so that InitializeGrid can
				// apply it again unchanged.
				this.ShowGridToolbar = grid.ShowToolBar;
				this.Controls.Add(this.grid);
			}
		}

	    #endregion Constructor / Destructor



		public bool Initialize(PropertyGridStyleBase gridStyle)
		{
			// set some base properties
			this.btnOk.Visible = this.displayOKButton = gridStyle.ShowOk;
			this.btnCancel.Visible = this.displayCancelButton = gridStyle.ShowCancel;
			this.btnCustom.Visible = this.displayCustomButton = gridStyle.ShowCustom;
			this.statusStrip.Visible = this.showStatusBar = gridStyle.ShowStatusBar;
			this.cbDoNotShow.Visible = gridStyle.ShowDoNotShow;
			this.btnCustom.Text = gridStyle.CustomButtonText;

			// initialize the grid
			if (InitializeGrid(gridStyle))
			{
				// initialize the form.
				InitializeForm(gridStyle);

				return true;
			}
			return false;
		}

		private bool InitializeGrid(PropertyGridStyleBase gridStyle)
		{
			// create a grid if needed.
			CreateGrid(gridStyle);
			// CreateGrid leaves grid null for an unrecognised style type. Initialize then returns
			// false and the form is not sized.
			if (this.GridControl != null)
			{
				// Pushes the toolbar setting onto the grid, whether it was supplied or created.
				this.GridControl.ShowToolBar = ShowGridToolbar;

				// hook up the grid to listen for control ok click
				this.GridControl.RequestOkButtonClick += this.btnOk_Click;

				// reset the control location
				this.GridControl.Location = new System.Drawing.Point(0, 0);

				// don't let the grid maintain expanded row states.
				this.GridControl.MaintainExpandableGridEntryStates = false;

				// transfer other critical attributes of the grid to the control that we create
				this.GridControl.Name = "grid";
				this.GridControl.TabIndex = 0;

				// subscribe grid's custom button click handler
				this.GridControl.ActionClicked += new EventHandler(this.ActionInvoked);

				// setup grid anchor
				this.GridControl.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

				// hook up grid quick enter to the OK button.
				this.GridControl.grid.QuickEnter += this.grid_QuickEnter;

				// hook up grid's PreferredSizeChanged to this form. This is to dynamically size the dialog box.
				this.GridControl.PreferredSizeChanged += GridControl_PreferredSizeChanged;

				// hook up grid's minimumSizeChanged to this form.
				this.GridControl.MinimumSizeChanged += GridControl_MinimumSizeChanged;

				// hook up grid's search events
				this.GridControl.SearchStarted += GridControl_SearchStarted;
				this.GridControl.SearchEnded += GridControl_SearchEnded;

				// initialize the grid
				this.GridControl.InitializeForPropertyGridStyleBase(gridStyle);

				// save the property grid style to request actions.
				this.propertyGridStyle = gridStyle;
			}
			return (this.GridControl != null);
		}

		private void InitializeForm(PropertyGridStyleBase gridStyle)
		{
			this.SuspendLayout();

			this.marginRight = 10;
			this.marginBottom = 10;
			this.horzButtonSpacing = 5;
			this.vertButtonSpacing = 10;
			this.buttonSize = this.btnOk.Size;
			// 22 matches the status strip height set in InitializeComponent.
			this.statusBarHeight = (this.showStatusBar) ? 22 : 0;

			this.Text = gridStyle.CaptionText;

			// width/height constraints due to the bottom two buttons.
			SetMinimumSize(this.GridControl.MinimumSize);

			// recompute the client size
			this.ClientSize = new System.Drawing.Size(
				this.GridControl.Width,
				this.GridControl.Height + this.HeightRequiredForButtons + this.statusBarHeight);

			PositionOkCancelButtons(gridStyle);

			// make the dialog sizeable/saveable
			if (gridStyle.ShowOk || gridStyle.ShowCancel)
			{
				// Size and layout are only saved when OK or Cancel is shown. Registration happens
				// after the client size is set.
				WindowSaver.RegisterWindow(this, RegisterWindowID, new string[] { });
			}

			this.ResumeLayout(false);
		}

		/// <summary>
		/// MinimumSize applies to the outer window, so the border and caption difference is added.
		/// Example: grid minimum 200x150, frame delta 16x39, buttons 33, status bar 22 gives
		/// 216x244.
		/// </summary>
		private void SetMinimumSize(Size gridMinSize)
		{
			// calculate the difference of the inner region and outer region
			int deltaWidth = Width - this.ClientRectangle.Width;
			int deltaHeight = Height - this.ClientRectangle.Height;

			// add size space for the buttons
			int minHeight = gridMinSize.Height + HeightRequiredForButtons + deltaHeight + this.statusBarHeight;
			int minWidth = gridMinSize.Width + deltaWidth;

			// clamp widths/height
			if (minHeight < 0)
			{
				minHeight = 0;
			}
			if (minWidth < 0)
			{
				minWidth = 0;
			}

			// set the min size
			this.MinimumSize = new Size(minWidth, minHeight);
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);

			// Set after base.OnLoad so Load handlers run before the restore in OnLayout.
			this.loadState = FormLoadState.LoadComplete;
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			// Runs once, on the first layout after OnLoad, then moves to FinalLayout. Later
			// layouts skip it, so saved grid state is not reapplied over a user's resize.
			if (this.loadState == FormLoadState.LoadComplete)
			{
				WindowSaver.RestoreCustomWindowParams(this);

				this.loadState = FormLoadState.FinalLayout;
			}
		}



		/// <summary>
		/// Matches exact types only, so a class derived from one of these styles is rejected.
		/// </summary>
		internal static bool CanCreateGrid(PropertyGridStyleBase gridStyle)
		{
			// determine if we know how to create a compatible grid
			Type actualType = gridStyle.GetType();
			if (actualType == typeof(LormeNix.DisplayProperties.PropertyGridSingleObjectStyle))
			{
				// for single object style, only one type of grid is available
				return true;
			}

			if (actualType == typeof(LormeNix.DisplayProperties.PropertyGridSingleListStyle))
			{
				return true;
			}

			if (actualType == typeof(LormeNix.DisplayProperties.PropertyGridComplexListStyle))
			{
				return true;
			}

			if (actualType == typeof(LormeNix.DisplayProperties.GridStyles.PropertyGridComparePropertiesStyle))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Create the grid based on the existing styles.
		/// </summary>
		/// <param name="gridStyle">property grid style, as passed into initialize.</param>
		private void CreateGrid(PropertyGridStyleBase gridStyle)
		{
			if (this.grid == null)
			{
				// Exact type comparison; derived style types create no grid.
				Type actualType = gridStyle.GetType();
				if (actualType != null)
				{
					// base the grid off the style object type
					if (actualType == typeof(LormeNix.DisplayProperties.PropertyGridSingleObjectStyle))
					{
						grid = new PropertyGridSingleObject();
					}
					else if (actualType == typeof(LormeNix.DisplayProperties.PropertyGridSingleListStyle))
					{
						grid = new PropertyGridSingleList((PropertyGridSingleListStyle)gridStyle);
					}
					else if (actualType == typeof(LormeNix.DisplayProperties.GridStyles.PropertyGridComparePropertiesStyle))
					{
						grid = new global::Shared.UI.PropertyGrid.PropertyGrid.PropertyGridCompareProperties();
					}
					else if (actualType == typeof(LormeNix.DisplayProperties.PropertyGridComplexListStyle))
					{
						grid = new PropertyGridDynamicList();
					}

					// add the grid as a child
					if (this.grid != null)
					{
						this.Controls.Add(this.grid);
					}
				}
			}
		}

		/// <summary>
		/// Preferred size is requested against the current client size. Button and status heights
		/// are added back.
		/// </summary>
		private void GridControl_PreferredSizeChanged(object sender, EventArgs e)
		{
			// compute the client size
			Size size = this.GridControl.GetPreferredSize(this.ClientSize);
			this.ClientSize = new System.Drawing.Size(size.Width, size.Height + HeightRequiredForButtons + this.statusBarHeight);
		}

		private void GridControl_MinimumSizeChanged(object sender, EventArgs e)
		{
			// width/height constraints due to the bottom two buttons.
			SetMinimumSize(this.GridControl.MinimumSize);
		}

		private void GridControl_SearchStarted(object sender, EventArgs e)
		{
			// The progress bar only appears when the status bar is enabled.
			if (showStatusBar)
			{
				this.toolStripProgressBar.Visible = true;
			}
		}

		private void GridControl_SearchEnded(object sender, EventArgs e)
		{
			if (showStatusBar)
			{
				this.toolStripProgressBar.Visible = false;
			}
		}

		/// <summary>
		/// Buttons are right-aligned inward from the bottom-right corner. Example: client 595x356,
		/// margins 10, buttons 75x23, status 22 gives x=510, y=301. With a default custom button,
		/// Cancel goes to 430 and OK to 350. Otherwise Cancel goes to 510 and OK to 430.
		/// </summary>
		private void PositionOkCancelButtons(PropertyGridStyleBase gridStyle)
		{
			int pos_x = this.ClientSize.Width - this.marginRight - this.buttonSize.Width;
			int pos_y = this.ClientSize.Height - this.marginBottom - this.buttonSize.Height - this.statusBarHeight;

			this.btnCustom.Location = new System.Drawing.Point(pos_x, pos_y);

			// Position the custom button requested.
			if (gridStyle.ShowCustom)
			{
				// Determine whether this is the default position.
				if (gridStyle.CustomButtonPosition.X == 0
					&& gridStyle.CustomButtonPosition.Y == 0)
				{
					pos_x -= this.buttonSize.Width + this.horzButtonSpacing;
				}
				else
				{
					// If a custom position is requested, respect that no matter what.
					SetCustomButtonPostion(gridStyle.CustomButtonPosition);
				}
			}

			// Position the Cancel button if necessary.
			this.btnCancel.Location = new System.Drawing.Point(pos_x, pos_y);
			pos_x -= this.buttonSize.Width + this.horzButtonSpacing;

			// Position the OK button.
			this.btnOk.Location = new System.Drawing.Point(pos_x, pos_y);
		}

		/// <summary>
		/// The point is an offset back from the right and bottom margins. Example: (200,30) on
		/// 595x356 with the status bar gives (385,294).
		/// </summary>
		private void SetCustomButtonPostion(Point point)
		{
			int pos_x = this.ClientSize.Width - this.marginRight - point.X;
			int pos_y = this.ClientSize.Height - this.marginBottom - point.Y - this.statusBarHeight;

			// Position the custom button requested.
			this.btnCustom.Location = new System.Drawing.Point(pos_x, pos_y);
		}

		/// <summary>
		/// Returns true only when do-not-show is enabled and the main frame has flagged these
		/// properties. The owner may be the main frame or a BaseView.
		/// </summary>
		public bool HideDialog(System.Windows.Forms.IWin32Window owner)
		{
			if (this.PropertyGridStyle.ShowDoNotShow)
			{
				MainFrame main = owner as MainFrame;
				if (main == null)
				{
					BaseView view = owner as BaseView;
					if (view != null)
					{
						main = view.MainFrm;
					}
				}
				
				if (main != null && main.GetHideDialogFlag(this.PropertyGridStyle.Properties))
				{
					// just focus the form - suspend form handling the dialog will take care of the rest.
					main.Focus();
					return true;
				}
			}
			return false;
		}

		public DialogResult ShowDialogEx(IMacroParent owner)
		{
			// A hidden dialog counts as accepted.
			if (this.HideDialog(owner))
			{
				return DialogResult.OK;
			}

			return this.ShowDialog(owner);
		}


		/// <summary>
		/// The control within this form that displays the properties.
		/// </summary>
		public LormeNix.UI.Grids.PropertyGridControl GridControl
		{
			get { return this.grid; }
		}

		/// <summary>
		/// Get/set the grid toolbar visible on the grid.
		/// </summary>
		internal bool ShowGridToolbar { get; set; }

		private PropertyGridStyleBase PropertyGridStyle
		{
			get { return this.propertyGridStyle; }
		}

		/// <summary>
		/// Walks the Owner chain and returns the first main frame found directly or through a
		/// BaseView. Returns null when there is none, and then the do-not-show click does nothing.
		/// </summary>
		private MainFrame MainFrame
		{
			get
			{
				MainFrame main = null;

				Form window = this.Owner;
				while (window != null
					&& main == null)
				{
					if (window is MainFrame)
					{
						main = window as MainFrame;
					}
					else if (window is BaseView)
					{
						main = ((BaseView)window).MainFrm;
					}
					window = window.Owner;
				}
				return main;
			}
		}

		protected override void OnClosed(System.EventArgs e)
		{
			// Assumes a grid exists; the grid is notified before the base close handling.
			this.grid.OnClosed(e);
			base.OnClosed(e);
		}

		private bool ButtonsVisible
		{
			get
			{
				return (displayOKButton || displayCancelButton || displayCustomButton);
			}
		}

		private int HeightRequiredForButtons
		{
			get
			{
				// Example: 23 + 10 = 33 when any button is visible, otherwise 0.
				if (!ButtonsVisible)
				{
					return 0;
				}
				return (this.buttonSize.Height + this.vertButtonSpacing);
			}
		}

		#region Event Handlers

		private void cbDoNotShow_Click(object sender, System.EventArgs e)
		{
			MainFrame main = this.MainFrame;
			if (main != null)
			{
				if (this.cbDoNotShow.Checked)
				{
					// add
					main.AddDialogToHideList(this.PropertyGridStyle.Properties);
				}
				else
				{
					// remove
					main.RemoveDialogFromHideList(this.PropertyGridStyle.Properties);
				}
			}
		}

		/// <summary>
		/// Also reached through the grid's RequestOkButtonClick. A modal form closes once
		/// DialogResult is set, but a modeless one must call Close.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			if (!Modal)
			{
				Close();
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			if (!Modal)
			{
				Close();
			}
		}

		private void btnCustom_Click(object sender, System.EventArgs e)
		{
			if (this.PropertyGridStyle.CustomActionButton != null)
			{
				// see if the form wishes to handle this itself.
				if (this.PropertyGridStyle.CustomActionButton.TriggerEvent(this.PropertyGridStyle.Properties, this.PropertyGridStyle.Properties, null))
				{
					return;
				}

				// the selected properties tree could have been replaced by the triggered event...
				IDisplayPropertiesTree updatedPropertiesTree = this.PropertyGridStyle.CustomActionButton.TriggeredUpdatePropertiesTreeEvent();
				if (updatedPropertiesTree != null)
				{
					// now it will get changed...
					this.PropertyGridStyle.Properties = (DisplayPropertiesBase)updatedPropertiesTree;

					// ...then update the grid
					this.GridControl.SetSelectedGridObject(this.PropertyGridStyle.Properties);
				}
			}
		}

		/// <summary>
		/// Enter from the grid only clicks the accept button after the grid has received input.
		/// </summary>
		protected void grid_QuickEnter(object sender, EventArgs e)
		{
			// only allow the default button when the grid has received input
			if ((this.grid.grid.HasReceivedInput) &&
				(this.AcceptButton != null))
			{
				this.AcceptButton.PerformClick();
			}
		}

		/// <summary>
		/// Handles FormClosing, so it runs for OK, Cancel, Escape and the window close box. Setting
		/// e.Cancel keeps the form open.
		/// </summary>
		private void CancelHandler(object sender, CancelEventArgs e)
		{
			// Validate the input when the user tries to close the form with the OK button
			// (the Cancel button's Click event already cancels any edit in progress)
			if (this.grid != null
				&& this.grid.grid != null
				&& this.grid.grid.SelectedGridItem != null
				&& this.grid.grid.SelectedGridItem.Tag != null
				&& this.grid.grid.SelectedGridItem.Tag.ToString() == "Invalid Input"
				&& this.grid.grid.SelectedGridItem.Parent != null
				&& this.grid.grid.SelectedGridItem.Parent.GridItems != null
				&& this.grid.grid.SelectedGridItem.Parent.GridItems.Count == 1
				&& this.DialogResult == DialogResult.OK)
			{
				// Cancel the close operation
				e.Cancel = true;

				// Reset this value so that the user can do other things before coming back to this textbox
				this.grid.grid.SelectedGridItem.Tag = null;
			}
			else if (this.DialogResult != DialogResult.OK
				&& ContentsWereUpdated(this.PropertyGridStyle.Properties))
			{
				PropertyGridForm form = sender as PropertyGridForm;

				string strMsg = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Str_DialogBoxPropertiesCancelMessage) + form.Text + "?";

				MessageButtons mesgButton = DisplayPropertiesBaseMessaging.ShowMessage(
					WarningProperties.PriorityLevel.Error,
					strMsg,
					LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Str_DialogBoxPropertiesCancelTitle),
					MessageButtons.YesNo,
					MessageForm.MessageBox,
					LocalizedStrings.Strings.ID.Str_DialogBoxPropertiesCancelMessage.ToString(), MessageButtons.Yes);

				// the property tree was updated somewhere. Let the user decide whether to allow the form to commit or not.
				if (mesgButton == MessageButtons.Yes)
				{
					// Changing DialogResult inside FormClosing changes the value ShowDialog
					// returns.
					this.DialogResult = DialogResult.OK;
				}
				else if (mesgButton == MessageButtons.No)
				{
					// allow the closure to continue, but revert the props..
					UpdateDisplayPropertiesCancel(this.PropertyGridStyle.Properties);
				}
				else
				{
					// dont allow the form to close if canceled. Instead, let the user fix their issues
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Visits every node even after a change is found. Any node whose state is not Unchanged
		/// makes the whole tree count as updated.
		/// </summary>
		private static bool ContentsWereUpdated(DisplayPropertiesBase container)
		{
			bool value = false;
			if (container.PropertyState != DisplayPropertiesState.UpToDate)
			{
				value = true;
			}
			foreach (DisplayPropertiesBase child in container)
			{
				value |= ContentsWereUpdated(child);
			}
			return value;
		}

		/// <summary>
		/// Resets only PropertyState, recursively, on every node. A null props is ignored.
		/// </summary>
		private static void UpdateDisplayPropertiesCancel(DisplayPropertiesBase props)
		{
			if (props != null)
			{
				// This is a cancel, so revert any property updates by changing the dirty flag bits
				props.PropertyState = DisplayPropertiesState.UpToDate;

				foreach (IDisplayProperties child in props)
				{
					UpdateDisplayPropertiesCancel((DisplayPropertiesBase)child);
				}
			}
		}

		#endregion

		#region ActionInvoked

		/// <summary>
		/// Assumes the sender is an IActionTrigger. Only actions with the CloseFormActionFlag bit
		/// set mark the dialog as suspended and hand the trigger over.
		/// </summary>
		private void ActionInvoked(object sender, EventArgs e)
		{
			IActionTrigger trigger = sender as IActionTrigger;
			ObjectAction action = trigger.Action;
			if (action != null
				&& (((int)action.Action & CloseFormActionFlag) != 0))
			{
				MainFrame.IsDialogSuspended = true;
				MainFrame.ActionTrigger = trigger;
			}
		}
		#endregion ActionInvoked

		/// <summary>
		/// The ID used by windowSaver.
		/// </summary>
		public string RegisterWindowID
		{
			get
			{
				// Requires Initialize to have set the style. Dialogs with the same name and
				// caption share saved state.
				return this.Name + propertyGridStyle.CaptionText;
			}
		}

		/// <summary>
		/// Save any special attributes needed by the custom form.
		/// </summary>
		/// <returns>Key/Value pairs.</returns>
		IEnumerable<WindowSaver.CustomParameter> WindowSaver.IRegisterWindowCustomParams.SaveCustomWindowParams()
		{
			List<KeyValuePair<string, string>> customParams = new List<KeyValuePair<string, string>>();

			// The grid writes its own state as key/value pairs for WindowSaver to persist.
			this.grid.SaveControlState(customParams);

			return WindowSaver.ConvertParameterCollection(customParams);
		}

		/// <summary>
		/// Restore window parameters collected during Save.
		/// </summary>
		/// <param name="customWindowParams">parameters used by the custom window.</param>
		void WindowSaver.IRegisterWindowCustomParams.RestoreCustomWindowParams(
			IEnumerable<WindowSaver.CustomParameter> customWindowParams)
		{
			List<KeyValuePair<string, string>> customParams = WindowSaver.ConvertParameterCollection(customWindowParams);
			this.grid.RestoreControlState(customParams);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.cbDoNotShow = new System.Windows.Forms.CheckBox();
			this.btnCustom = new System.Windows.Forms.Button();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.BackColor = System.Drawing.Color.White;
			this.btnCancel.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(430, 321);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(135)))), ((int)(((byte)(245)))));
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Highlight;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOk.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOk.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnOk.Location = new System.Drawing.Point(349, 321);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// cbDoNotShow
			// 
			this.cbDoNotShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cbDoNotShow.AutoSize = true;
			this.cbDoNotShow.Location = new System.Drawing.Point(12, 321);
			this.cbDoNotShow.Name = "cbDoNotShow";
			this.cbDoNotShow.Size = new System.Drawing.Size(90, 17);
			this.cbDoNotShow.TabIndex = 1;
			this.cbDoNotShow.Text = "Do Not Show";
			this.cbDoNotShow.UseVisualStyleBackColor = true;
			this.cbDoNotShow.Click += new System.EventHandler(this.cbDoNotShow_Click);
			// 
			// btnCustom
			// 
			this.btnCustom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCustom.BackColor = System.Drawing.Color.White;
			this.btnCustom.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.btnCustom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCustom.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCustom.Location = new System.Drawing.Point(511, 321);
			this.btnCustom.Name = "btnCustom";
			this.btnCustom.Size = new System.Drawing.Size(75, 23);
			this.btnCustom.TabIndex = 4;
			this.btnCustom.UseVisualStyleBackColor = true;
			this.btnCustom.Click += new System.EventHandler(this.btnCustom_Click);
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripProgressBar});
			this.statusStrip.Location = new System.Drawing.Point(0, 334);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(595, 22);
			this.statusStrip.TabIndex = 5;
			this.statusStrip.Text = "statusStrip";
			this.statusStrip.Visible = true;
			// 
			// toolStripProgressBar
			// 
			this.toolStripProgressBar.Name = "toolStripProgressBar";
			this.toolStripProgressBar.Size = new System.Drawing.Size(100, 16);
			this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.toolStripProgressBar.Visible = false;
			// 
			// PropertyGridForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(595, 356);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.btnCustom);
			this.Controls.Add(this.cbDoNotShow);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.MinimizeBox = false;
			this.Name = "PropertyGridForm";
			this.ShowInTaskbar = false;
			this.Text = "PropertyGridForm";
			this.FormClosing += new FormClosingEventHandler(this.CancelHandler);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Member Variables
		private System.ComponentModel.IContainer components;
		private Button btnCancel;
		private Button btnOk;
		private CheckBox cbDoNotShow;
		private Button btnCustom;
		private StatusStrip statusStrip;
		private ToolStripProgressBar toolStripProgressBar;
		#endregion
	}
}
