/*
 * Supplies the shared grid behaviour for the bill-of-materials tabs: binding presenter data,
 * turning row clicks and Ctrl+A into SelectionChange events, building context menus, and saving
 * and restoring column layouts. LoadPresenter runs setup in a fixed order: BeginUpdate, presenter
 * subscription, a one-time column load, data binding, layout restore through the derived
 * RestoreLayout, group sorting and then EndUpdateProtected. Handlers share state through flags.
 * BeginUpdate sets the ignore flag, which makes row clicks return early until EndUpdate clears it
 * along with the pending-selection flags. Mouse events go first to a shared helper and are
 * forwarded through GridMouseDown or GridMouseUp only when that helper does not consume them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Daldaren.ServiceInterfaces;
using LormeNix.DevEx.Structure;
using LormeNix.DevEx.Structure.EventArgs;
using LormeNix.DevEx.Structure.Enums;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces.BillOfMaterials;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.UI.Controls.DevEx;

namespace Daldaren.UI
{
	//
	// Summary:
	//     Base class to be used by the Parts, Materials and Bracing tabs on the Bill of Materials
	//     under the Reports ribbon tab
	public abstract partial class BomGridControl : ModelDataUserControl
	{
		#region Event Handlers

		//
		// Summary:
		//     Event for when the grid is left clicked on
		public event EventHandler<MouseEventArgs> GridMouseDown;

		//
		// Summary:
		//     Event for when the grid is released from the left mouse button being clicked
		public event EventHandler<MouseEventArgs> GridMouseUp;

		//
		// Summary:
		//     Event for when selection changes in the grid.
		public event EventHandler<SelectionChangeEventArgs> SelectionChange;

		#endregion

		#region Member Variables and Properties

		/// <summary>
		/// Set once in the constructor. ParentFrame and the Manage Materials command reach the main
		/// frame through this control.
		/// </summary>
		private readonly BomControl _parentControl;
		private BomViewPresenter _presenter;
		private bool _columnsInitialized;
		private bool _doingSearch;
		/// <summary>
		/// Set by BeginUpdate and cleared by EndUpdate. While it is true, GridView_RowClick returns
		/// before touching any selection state.
		/// </summary>
		private bool _ignoreSelectionEvents;
		/// <summary>
		/// Read by EndUpdate to force a selection refresh even when the caller did not ask for one,
		/// then reset to false there.
		/// </summary>
		private bool _pendingModelSelectionsExist;
		/// <summary>
		/// Records whether the last selection raised from the grid held any ids. EndUpdate resets
		/// it.
		/// </summary>
		private bool _pendingGridSelectionsExist;
		/// <summary>
		/// When true, GridView_RowClick skips raising SelectionChange. Both GridView_RowClick and
		/// the Ctrl+A handler reset it to false once they finish.
		/// </summary>
		private bool _selectionSuppression;

		protected IContainer components;

		//
		// Summary:
		//     Returns the tab this grid is for.
		public BOMTabGroups BomTabType
		{
			get { return _bomTabType; }
		}

		//
		// Summary:
		//     Gets the parent view in a way that is more useful for our derived classes.
		internal override MainFrame ParentFrame { get { return ParentControl.ParentView.MainFrm; } }

		//
		// Summary:
		//     The presenter for this view
		public BomViewPresenter Presenter
		{
			get { return _presenter; }
		}

		internal bool DoingSearch
		{
			get { return _doingSearch; }
			set { _doingSearch = value; }
		}

		protected bool IgnoreSelectionEvents
		{
			get { return _ignoreSelectionEvents; }
			set { _ignoreSelectionEvents = value; }
		}

		protected BomControl ParentControl
		{
			get { return _parentControl; }
		}

		#endregion Member Variables and Properties

		#region Constructors

		protected BomGridControl(BomControl parentControl)
		{
			InitializeComponent();
			this._parentControl = parentControl;
			// We need this in the control since we need to accept BomView
			AllowDrop = true;
		}

		protected override void Initialize()
		{
			base.Initialize();
			// We need this in the grid control since we need to accept AutoHideContainer -> DockPanelControl -> BomView
			Grid.Control.AllowDrop = true;
		}
		#endregion

		#region Event Handling

		protected override void AttachHandlers()
		{
			base.AttachHandlers();
			// Each subscription here must have a matching removal in DetachHandlers, or handlers
			// would run twice after a re-attach.
			this.GridView.CustomColumnFilterChanged +=
				GridView_ColumnFilterChanged;
			this.GridView.CustomRowClick +=
				GridView_RowClick;
			this.GridView.CustomMouseDown +=
				GridView_MouseDown;
			this.GridView.CustomMouseUp +=
				GridView_MouseUp;
			this.GridView.CustomPopupMenuShowing +=
				GridView_PopupMenuShowing;
			this.GridView.CustomKeyPress +=
				GridView_KeyPress;
			this.Grid.CustomFocusedViewChanged +=
				Grid_FocusedViewChanged;
		}

		protected override void DetachHandlers()
		{
			base.DetachHandlers();
			this.GridView.CustomColumnFilterChanged -=
				GridView_ColumnFilterChanged;
			this.GridView.CustomRowClick -=
				GridView_RowClick;
			this.GridView.CustomMouseDown -=
				GridView_MouseDown;
			this.GridView.CustomMouseUp -=
				GridView_MouseUp;
			this.GridView.CustomPopupMenuShowing -=
				GridView_PopupMenuShowing;
			this.GridView.CustomKeyPress -=
				GridView_KeyPress;
			this.Grid.CustomFocusedViewChanged -=
				Grid_FocusedViewChanged;
		}

		private void GridView_ColumnFilterChanged(
			object sender,
			System.EventArgs e)
		{
			LormeNixDevExGridView gridView = sender as LormeNixDevExGridView;

			bool firstTime = true;
			int numRows = -1;
			List<ModelData> modelDatas = new List<ModelData>();
			while (firstTime || (numRows >= 0))
			{
				firstTime = false;
				numRows = gridView.GetNextVisibleRow(numRows);

				if (numRows >= 0)
				{
					ModelData data = gridView.GetRow(numRows) as ModelData;

					if (data is not null)
					{
						modelDatas.Add(data);
					}
				}
			}
		}

		/// <summary>
		/// Handle of the row from the previous click. -1 means no row has been clicked yet. It
		/// keeps a repeated click on the same row from raising SelectionChange again.
		/// </summary>
		private int _previousSelectedRowHandle = -1;

		protected virtual void GridView_RowClick(
			object sender,
			LormeNixDevExRowClickEventArgs e)
		{
			if (_ignoreSelectionEvents)
				return;

			// Suppress selection events (when selecting a single row) only if we're not trying to unselect a highlighted row
			if (!_selectionSuppression && !GridView.IsRowSelected(e.RowHandle) &&
				e.HitInfo.HitTest == LormeNixDevExGridHitTest.RowCell)
			{
				_selectionSuppression = true;
			}

			// The event is raised only when there are subscribers, nothing is suppressing it, and
			// the clicked handle differs from the previous one.
			if (SelectionChange is not null && !_selectionSuppression && _previousSelectedRowHandle != e.RowHandle)
			{
				List<Guid> parts = GetSelectedEntityIds();
				_pendingGridSelectionsExist = (parts.Count > 0);

				SelectionChangeEventArgs args = new SelectionChangeEventArgs(parts);
				SelectionChange(this, args);
			}

			// Reset on every click, whether or not the event was raised, so that suppression never
			// carries over to the next click.
			_selectionSuppression = false;
			_previousSelectedRowHandle = e.RowHandle;
		}

		// MI-39115, allow user to select all and set focused view's selection
		private void GridView_KeyPress(
			object sender,
			KeyPressEventArgs e)
		{
			// In a KeyPress event, Ctrl+A arrives as character 1. The modifier check below uses
			// equality, so Ctrl+Shift+A does not match.
			bool keyStrokeA = e.KeyChar == (char)1;

			if ((Control.ModifierKeys == Keys.Control) &&
				keyStrokeA)
			{
				// get all selected entities
				List<Guid> parts = GetSelectedEntityIds();
				_pendingGridSelectionsExist = (parts.Count > 0);

				SelectionChangeEventArgs args = new SelectionChangeEventArgs(parts);
				// Unlike row clicks, this path does not check the ignore flag or the previous row
				// handle. It raises the event with whatever the grid has selected.
				SelectionChange?.Invoke(this, args);
				_selectionSuppression = false;
			}
		}

		private void ExpandAllGroups_MenuItem_Click(
			object sender,
			System.EventArgs e)
		{
			GridView.ExpandAllGroups();
		}

		private void CollapseAllGroups_MenuItem_Click(
			object sender,
			System.EventArgs e)
		{
			GridView.CollapseAllGroups();
		}

		private void ManageMaterials_Click(
			object sender,
			System.EventArgs e)
		{
			LormeNixDevExDXMenuItem menuItem = sender as LormeNixDevExDXMenuItem;
			BOMCommand command = BOMCommand.ManageMaterialGroup;
			Guid commandId = command.GetCommandID();
			// The presenter's current material group has to be set before DoCommand, so that the
			// command works on the group of the clicked header. The Tag holds the group row value
			// set in PopupMenuShowing and is unboxed as a Guid.
			_parentControl.ParentView.Presenter.CurrentMaterialGroup =
				(Guid)menuItem.Tag;
			_parentControl.ParentView.MainFrm.DoCommand(commandId);
		}

		private void GridView_PopupMenuShowing(
			object sender,
			LormeNixDevExPopupMenuShowingEventArgs e)
		{
			PopupMenuShowing(e.HitInfo, e.Menu);
		}

		private void PopupMenuShowing(
			LormeNixDevExGridHitInfo hitInfo,
			LormeNixDevExGridViewMenu menu)
		{
			if (menu is null)
				return;

			// Expand and collapse items are added only for a group header row in a view grouped by
			// at least one column.
			if (hitInfo.InRow && // The items should be in a row
				GridView.GroupedColumns.Count > 0 && // Should be grouped by at least one item
				GridView.IsGroupRow(hitInfo.RowHandle)) // Should be a group header
			{
				LormeNixDevExDXMenuItem expandItem =
					new LormeNixDevExDXMenuItem(@"Expand All Groups") { Tag = GridView };
				expandItem.Click += ExpandAllGroups_MenuItem_Click;
				// A separator is started only when the menu already holds items.
				expandItem.BeginGroup = (menu.Items.Count > 0);
				menu.Items.Add(expandItem);

				LormeNixDevExDXMenuItem collapseItem =
					new LormeNixDevExDXMenuItem(@"Collapse All Groups");
				collapseItem.Click += CollapseAllGroups_MenuItem_Click;
				collapseItem.Tag = GridView;
				menu.Items.Add(collapseItem);

				if (!SecurityChecker.IsViewerApplication)
				{
					// Manage and Reset items need a non-viewer application, the presenter's
					// permission, and a group header whose display text contains the localized
					// material-group label.
					if (Presenter.ShouldShowManageMaterialsCommand(BomTabType) &&
						GridView.GetGroupRowDisplayText(hitInfo.RowHandle).Contains(
							Daldaren.LocalizedStrings.Strings.Text(
								Daldaren.LocalizedStrings.Strings.ID.Route_MaterialGroup)))
					{
						LormeNixDevExDXMenuItem manageItem =
							new LormeNixDevExDXMenuItem(@"Manage Materials") { Tag = GridView.GetGroupRowValue(hitInfo.RowHandle) };
						manageItem.Click += ManageMaterials_Click;
						menu.Items.Add(manageItem);
					}

					if (Presenter.ShouldShowResetMaterialGroupCommand() &&
						GridView.GetGroupRowDisplayText(hitInfo.RowHandle).Contains(
							Daldaren.LocalizedStrings.Strings.Text(
								Daldaren.LocalizedStrings.Strings.ID.Route_MaterialGroup)))
					{
						LormeNixDevExDXMenuItem resetItem =
							new LormeNixDevExDXMenuItem(@"Reset Material Group") { Tag = GridView.GetGroupRowValue(hitInfo.RowHandle), Image = ImageArchiveCustom.GetCommonImage("ui.refresh.ico") };
						resetItem.Click += ParentControl.ResetMaterialGroup_Click;
						menu.Items.Add(resetItem);
					}
				}
			}

			// A freeze-column submenu is added only to column header menus. It is inserted just
			// before the menu's last item.
			LormeNixDevExGridViewColumnMenu columnMenu = menu.IsGridViewColumnMenu();
			if (columnMenu is not null && columnMenu.Column is not null)
			{
				menu.Items.Insert(menu.Items.Count - 1, ModelDataUserControl.BuildSubMenuFreezeColumn(columnMenu));
			}
		}

		private void GridView_MouseDown(
			object sender,
			MouseEventArgs e)
		{
			LormeNixDevExDXMouseEventArgs dxMouseEventArgs = new LormeNixDevExDXMouseEventArgs(e);
			LormeNixDevExGridHitInfo hi = GridView.CalcHitInfo(e.Location);

			// A mouse-down on the empty area of the grid opens the group context menu. This branch
			// does not check which button was pressed.
			if (hi.HitTest == LormeNixDevExGridHitTest.EmptyRow) // Background of grid
			{
				LormeNixDevExGridViewMenu menu = new LormeNixDevExGridViewMenu(GridView);
				// The popup callback captures this hit info, so the menu content is built from the
				// click position when the menu opens.
				menu.CustomBeforePopUp += (o, a) => PopupMenuShowing(hi, menu);
				menu.Init(hi);
				menu.Show(e.Location);
				dxMouseEventArgs.Handled = true;
			}
			else if (e.Button == MouseButtons.Right && // Right click
				hi.InRow && // Clicked in a row
				GridView.IsGroupRow(hi.RowHandle) && // Row is group header
				(hi.HitTest == LormeNixDevExGridHitTest.RowGroupButton ||
				hi.HitTest == LormeNixDevExGridHitTest.RowCell)) // Clicked on +/- button or any cell
			{
				LormeNixDevExGridViewMenu menu = new LormeNixDevExGridViewMenu(GridView);
				menu.CustomBeforePopUp += (o, a) => PopupMenuShowing(hi, menu);
				menu.Init(hi);
				menu.Show(e.Location);
				dxMouseEventArgs.Handled = true;
				// The right-clicked group header also becomes the focused row.
				GridView.FocusedRowHandle = hi.RowHandle;
			}

			// The Handled flag set above is passed to the helper. GridMouseDown is raised only if
			// the helper reports that it did not handle the event.
			if (!DevExpressUtilities.MouseDown(GridView, dxMouseEventArgs))
			{
				if (null != GridMouseDown)
				{
					GridMouseDown(this, e);
				}
			}
		}

		private void GridView_MouseUp(
			object sender,
			MouseEventArgs e)
		{
			LormeNixDevExGridView gridView = sender as LormeNixDevExGridView;
			if (!DevExpressUtilities.MouseUp(gridView, new LormeNixDevExDXMouseEventArgs(e)))
			{
				if (null != GridMouseUp)
				{
					// The sender passed on is the inner grid view, not this control as in
					// GridMouseDown.
					GridMouseUp(gridView, e);
				}
			}
		}

		private void Grid_FocusedViewChanged(
			object sender,
			LormeNixDevExViewFocusEventArgs e)
		{
			LormeNixDevExGridView view = e.PreviousView;

			if (view is null)
			{
				return;
			}

			// Clearing the previous view's selection leaves selected rows only in the view that
			// now has focus.
			view.ClearSelection();
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
		}
		#endregion Event Handling

		#region Public Functions

		//
		// Summary:
		//     Auto sizes the columns to fit.
		internal void BestFitViews()
		{
			GridView.BestFit(initialWaitInMs: 5, maximumWaitInMs: 500);
		}

		//
		// Summary:
		//     Removes all the selections from the views.
		internal void ClearAllSelections()
		{
			GridView.BeginSelection();
			GridView.ClearSelection();
			GridView.EndSelection();
		}

		internal virtual void BeginUpdate()
		{
			// Must be paired with EndUpdate, which clears this flag. Otherwise row clicks stay
			// ignored.
			_ignoreSelectionEvents = true;

			foreach (LormeNixDevExGridView gridView in Grid.Views)
			{
				// Each view stops auto-expanding groups and auto-focusing new rows, keeps its
				// focused row across the update, and holds data changes until EndUpdateProtected
				// runs.
				gridView.OptionsBehavior.AutoExpandAllGroups = false;
				gridView.OptionsNavigation.AutoFocusNewRow = false;
				gridView.OptionsBehavior.KeepFocusedRowOnUpdate = true;
				gridView.BeginDataUpdate();
			}
		}

		internal void EndUpdate(bool refreshSelections, bool beginUpdateCalled)
		{
			// Selections are refreshed if the caller asks for it or if model selections arrived
			// during the update.
			bool shouldRefresh = (refreshSelections || _pendingModelSelectionsExist);

			EndUpdateProtected(shouldRefresh, beginUpdateCalled);

			_ignoreSelectionEvents = false;
			_pendingModelSelectionsExist = false;
			_pendingGridSelectionsExist = false;
		}

		protected abstract void EndUpdateProtected(bool updateSelections, bool beginUpdateCalled);
		internal abstract bool ContainsRow(Guid entityId, out LormeNixDevExGridView gridView, out int rowHandle);
		protected abstract IBindingList GetGridData();
		internal abstract void SortGroups();
		protected abstract void RestoreLayout(BOMTabGridLayoutSettings layoutSettings);

		internal virtual void ApplySearchCriteria(string searchText)
		{
			GridView.BeginUpdate();
			// The find filter is reapplied only when the text actually changed. The surrounding
			// BeginUpdate and EndUpdate calls wrap that change.
			if (searchText != GridView.FindFilterText)
			{
				GridView.ApplyFindFilter(searchText);
			}
			GridView.EndUpdate();
		}

		//
		// Summary:
		//     Loads the grid table/layout for this view
		internal void LoadGrid()
		{
			Grid.ForceInitialize();
		}

		protected virtual void LoadGridColumns()
		{
			// Derived versions add their columns and are expected to call this so the flag is set.
			// LoadPresenter loads columns only while the flag is false.
			_columnsInitialized = true;
		}

		internal void LoadPresenter(BomViewPresenter viewPresenter,
			BOMTabGroups tabGroup, BOMTabGridLayoutSettings layoutSettings)
		{
			// Begin Update
			BeginUpdate();

			// Set the presenter
			_presenter = viewPresenter;
			// The presenter is given GetSelectedEntityIds as a callback. UnloadPresenter removes
			// the same method group.
			_presenter.SubscribeSelectedEntitiesHandler(GetSelectedEntityIds);

			// Check if we have any columns yet
			if (!_columnsInitialized)
			{
				LoadGridColumns();
			}

			// Store what tab we are on
			_bomTabType = tabGroup;

			// Create the grid
			IBindingList binding = GetGridData();
			// Data is bound and refreshed before the layout is restored, and sorting happens after
			// that, so sorting works on the restored layout.
			Grid.DataSource = binding;
			Grid.RefreshDataSource();

			// Restore layout setting
			RestoreLayout(layoutSettings);

			SortGroups();

			// End Update
			EndUpdateProtected(updateSelections: true, beginUpdateCalled: true);
		}

		internal virtual void UnloadPresenter(BomViewPresenter viewPresenter)
		{
			// The data source is detached before the presenter is cleared. The method uses the
			// stored presenter rather than its argument.
			Grid.DataSource = null;
			_presenter.UnSubscribeSelectedEntitiesHandler(GetSelectedEntityIds);
			_presenter = null;
		}

		internal void MakeRowVisible(LormeNixDevExGridView gridView, int rowHandle)
		{
			if (gridView is not null)
			{
				this.Select();
				gridView.MakeRowVisible(rowHandle);
			}
		}

		internal void SaveLayout(BOMTabGridLayoutSettings layoutSettings)
		{
			foreach (LormeNixDevExGridView gridView in this.Grid.Views)
			{
				SaveGridState(gridView, layoutSettings);
			}
		}

		protected void SaveGridState(LormeNixDevExGridView gridView, BOMTabGridLayoutSettings layoutSettings)
		{
			MemoryStream gridState = new MemoryStream();

			gridView.SaveLayoutToStream(gridState);

			// Entries are keyed by this control's Name, not by the view's name. An existing entry
			// is replaced, so the dictionary holds one stream per control.
			if (!layoutSettings.GridLayouts.ContainsKey(this.Name))
			{
				layoutSettings.GridLayouts.Add(this.Name, gridState);
			}
			else
			{
				layoutSettings.GridLayouts[this.Name] = gridState;
			}
		}

		protected bool RestoreGridState(LormeNixDevExGridView gridView,
			BomViewPresenter.ColumnDataType columnDataType, BOMTabGridLayoutSettings gridLayoutSettings)
		{
			if (gridLayoutSettings is not null)
			{
				foreach (var gridLayout in gridLayoutSettings.GridLayouts)
				{
					if (gridLayout.Key == this.Name)
					{
						try
						{
							// SaveGridState leaves the stream positioned at its end, so it must be
							// rewound before reading. A failure of any kind while restoring
							// returns false and skips column validation.
							gridLayout.Value.Seek(0, SeekOrigin.Begin);
							gridView.RestoreLayoutFromStream(gridLayout.Value, new LormeNixDevExOptionsLayoutGrid());
						}
						catch
						{
							return false;
						}

						ValidateRestoredColumns(gridView, columnDataType);

						return true;
					}
				}
			}
			else
			{
				// When no settings object is passed in, the layout comes from an XML file. For a
				// view named gridView1 that file is BOM_gridView1.xml in the runtime folder. Only
				// XML parse errors are caught here. If settings are given but hold no entry for
				// this name, the method returns false without reading the file.
				string layoutFilePath = GetLayoutFilePath(gridView);
				if (File.Exists(layoutFilePath))
				{
					LormeNixDevExOptionsLayoutGrid layoutGridOptions = new LormeNixDevExOptionsLayoutGrid();

					try
					{
						gridView.RestoreLayoutFromXml(layoutFilePath, layoutGridOptions);
					}
					catch (System.Xml.XmlException)
					{
						// Looks like a corrupted saved layout XML file, just return false
						return false;
					}

					ValidateRestoredColumns(gridView, columnDataType);

					return true;
				}
			}

			return false;
		}

		private void ValidateRestoredColumns(LormeNixDevExGridView gridView, BomViewPresenter.ColumnDataType columnDataType)
		{
			// Validate columns because we might have added new columns in the updated version.
			if (Presenter is not null)
			{
				HashSet<string> columnNames = new HashSet<string>();
				// The presenter's column data for this column type defines which field names are
				// allowed to stay.
				foreach (ColumnSetting column in Presenter.GetColumnData(columnDataType))
				{
					columnNames.Add(column.PropertyName);
				}

				// Walking backward means that removing a column does not shift the positions still
				// to be visited. Columns whose field name ends in a tilde are kept even if the
				// presenter does not list them.
				for (int i = gridView.Columns.Count - 1; i >= 0; i--)
				{
					LormeNixDevExGridColumn column = gridView.Columns.GetAtPosition(i);

					if (!columnNames.Contains(column.FieldName) &&
						!column.FieldName.EndsWith("~") /* ignore generated columns */)
					{
						gridView.Columns.RemoveAt(i);
					}
				}
			}
		}

		//
		// Summary:
		//     Returns the filename for grid layouts
		private static string GetLayoutFilePath(LormeNixDevExGridView gridView)
		{
			string filename = String.Format(@"BOM_{0}.xml", gridView.Name);
			return Path.Combine(LormeNix.ConfigurationAPI.Instance.RuntimeFolder, filename);
		}
		#endregion Public Functions

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			// Only managed disposal releases the designer container, and the base class always
			// runs afterwards.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Name = "BomGridControl";
			this.Size = new System.Drawing.Size(502, 189);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
