using System;
using System.Collections;
using System.ComponentModel;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.BillOfMaterials;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DevEx.Structure;
using LormeNix.DevEx.Structure.Enums;
using LormeNix.DevEx.Structure.EventArgs;
using LormeNix.DevEx.Structure.Views;
using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.UI
{
	/// <summary>
	/// Class for populating and updating the BOM Details (material) DevEx grid control.
	/// </summary>
	public class BomDetailsGridControl : BomGridControl
	{
		#region Member variables

		/// <summary>
		/// Set by a row click and cleared at the end of EndUpdateProtected.
		/// </summary>
		private bool _materialDetailsRowSelection;
		private bool _gridLayoutRestored = false;

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentControl">Reference to parent BOM Tab control object</param>
		public BomDetailsGridControl(BomControl parentControl) : base(parentControl)
		{
			// Grid and GridView return fields created here, so they exist before base.Initialize
			// runs.
			InitializeComponent();
			base.Initialize();
		}

		/// <summary>
		/// Handles the GridView_RowClick event
		/// </summary>
		protected override void GridView_RowClick(object sender, LormeNixDevExRowClickEventArgs e)
		{
			// call base
			base.GridView_RowClick(sender, e);

			// A click switches the presenter to specific details and marks the next EndUpdate to
			// copy model selection into the grid.
			Presenter.DetailsMode = MaterialDetailsPopulationMode.Specific;
			_materialDetailsRowSelection = true;
		}


		/// <summary>
		/// Handles the GridView_CustomDrawCell event
		/// </summary>
		private void GridView_CustomDrawCell(object sender, LormeNixDevExRowCellStyleEventArgs e)
		{
			// try to get the material at this row
			ModelDataMaterial material = GridView.GetRow(e.RowHandle) as ModelDataMaterial;
			Guid condId;
			// The condition id is not used.
			if (material != null && Presenter.ShoppingCart.ContainedCart.IsMaterialUserModified(material, out condId))
			{
				e.Appearance.BackColor = Color.Yellow;
			}
		}

		#region Properties

		/// <summary>
		/// Reference to the DevEx Grid object for this view
		/// </summary>
		internal override LormeNixDevExGridControl Grid
		{
			get
			{
				return _grid;
			}
		}

		/// <summary>
		/// Reference to the DevEx Grid view object for this view
		/// </summary>
		internal override LormeNixDevExGridView GridView
		{
			get
			{
				return _detailsGridView;
			}
		}

		/// <summary>
		/// Gets the LormeNixGridViewHeader object for GridView
		/// </summary>
		public LormeNixGridViewHeader GridViewHeader
		{
			get
			{
				return _gridViewHeader;
			}
		}

		#endregion

		#region Overridden methods

		/// <summary>
		/// Attach event handlers to the target methods
		/// </summary>
		protected override void AttachHandlers()
		{
			// call base
			base.AttachHandlers();

			GridView.CustomRowCellStyle += new LormeNixDevExCustomRowCellStyleEventHandler(GridView_CustomDrawCell);
		}

		/// <summary>
		/// Detach event handlers to the target methods
		/// </summary>
		protected override void DetachHandlers()
		{
			// call base
			base.DetachHandlers();

			// A new delegate of the same target and method equals the attached one, so this
			// removes it.
			GridView.CustomRowCellStyle -= new LormeNixDevExCustomRowCellStyleEventHandler(GridView_CustomDrawCell);
		}

		/// <summary>
		/// Sort the groups for multiple part jobs
		/// </summary>
		internal override void SortGroups()
		{
			// do nothing
		}

		/// <summary>
		/// Refresh function for this BomDetailsGridControl object
		/// </summary>
		public override void Refresh()
		{
			this._grid.RefreshDataSource();
			base.Refresh();
			return;
		}

		/// <summary>
		/// If the grid has a row with the provided model data id then return the gridView, rowhandle, and true, otherwise false
		/// </summary>
		/// <param name="entityId">id of entity to find row for</param>
		/// <param name="gridView">grid view for provided entity</param>
		/// <param name="rowHandle">row handle for provided entity</param>
		/// <returns>true if grid contains entity, otherwise false</returns>
		internal override bool ContainsRow(Guid entityId, out LormeNixDevExGridView gridView, out int rowHandle)
		{
			// Both out values are set before any early return. The view is returned even when no
			// row is found, and the handle stays -1 then.
			rowHandle = -1;
			gridView = GridView;
			if (Grid == null)
				return false;
			IList rows = Grid.DataSource as IList;
			if (rows == null)
				return false;
			for (int i = 0; i < rows.Count; i++)
			{
				ModelData row = rows[i] as ModelData;
				if (row != null && row.ID == entityId)
				{
					// Converts the data source index to a row handle, which can differ from the
					// index once the view is sorted or filtered.
					rowHandle = gridView.GetRowHandle(i);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sublcasses can override this method to add custom functionality that will be invoked from EndUpdate
		/// </summary>
		/// <param name="updateSelections">true if the grid selection should be updated, otherwise false</param>
		/// <param name="beginDataUpdateCalled">indicates if BeginDataUpdate was called earlier.</param>
		protected override void EndUpdateProtected(bool updateSelections, bool beginDataUpdateCalled)
		{
			// EndDataUpdate must pair with an earlier BeginDataUpdate, so it runs only when one
			// was made.
			if (beginDataUpdateCalled)
				GridView.EndDataUpdate();

			// Model selection is mirrored only when the update follows a row click here. With no
			// pending click, every row is selected instead. If a click is pending but
			// updateSelections is false, the selection is left as it is.
			if (updateSelections && _materialDetailsRowSelection)
			{
				// select rows to mimic rail and locator selected in grid
				GridView.BeginSelection();
				GridView.ClearSelection();
				bool selectionFound = false;	// track so we only make the first found visible
				for (int i = 0; i < GridView.DataRowCount; i++)
				{
					ModelData modelData = GridView.GetRow(i) as ModelData;
					if (modelData != null && modelData.Selected)
					{
						GridView.SelectRow(i);

						// make the first found visible
						if (!selectionFound)
						{
							GridView.MakeRowVisible(i);
							selectionFound = true;
						}
					}
				}
				GridView.EndSelection();
			}
			else if (!_materialDetailsRowSelection)
				GridView.SelectAll();

			// Cleared after every update, so a row click affects only the next EndUpdate.
			_materialDetailsRowSelection = false;
		}

		/// <summary>
		/// Load the grid columns for this view
		/// </summary>
		protected override void LoadGridColumns()
		{
			// create or update the grid columns
			CreateGridColumns(Presenter.GetColumnData(BomViewPresenter.ColumnDataType.Material));

			// call base.
			base.LoadGridColumns();
		}

		/// <summary>
		/// Gets the bill of material details collection to display.
		/// </summary>
		/// <returns>Sub list of material details for active tab or all material details if only one tab.</returns>
		protected override IBindingList GetGridData()
		{
			return Presenter.GetMaterialDetails(BomTabType);
		}

		protected override void RestoreLayout(BOMTabGridLayoutSettings layoutSettings)
		{
			// The layout is restored once per control. Later calls do nothing, even with different
			// settings.
			if (!_gridLayoutRestored)
			{
				// With no saved state, the columns fall back to best-fit widths.
				if (!RestoreGridState(GridView, BomViewPresenter.ColumnDataType.Material, layoutSettings))
					GridView.BestFit(5, 500);
				// The caption stays hidden whatever state was restored. The header stands in for
				// it and copies its colors.
				GridView.OptionsView.ShowViewCaption = false;
				_gridViewHeader.SetAppearance(GridView.PaintAppearance.ViewCaption.ForeColor, GridView.PaintAppearance.ViewCaption.BackColor);
				_gridLayoutRestored = true;
			}
		}

		/// <summary>
		/// Collapse the display of this control
		/// </summary>
		public void CollapseControl()
		{
			// Collapsing hides the grid and turns the header vertical. ExpandControl reverses each
			// step.
			_gridViewHeader.GridHeaderDrawStyle = LormeNixGridViewHeader.HeaderDrawStyle.Vertical;
			_gridViewHeader.Button.DrawStyle = LormeNixGridViewHeaderButton.ButtonDrawStyle.ArrowLeft;
			_grid.Control.Visible = false;
		}

		/// <summary>
		/// Expand the display of this control
		/// </summary>
		public void ExpandControl()
		{
			_gridViewHeader.GridHeaderDrawStyle = LormeNixGridViewHeader.HeaderDrawStyle.Horizontal;
			_gridViewHeader.Button.DrawStyle = LormeNixGridViewHeaderButton.ButtonDrawStyle.ArrowRight;
			_grid.Control.Visible = true;
		}

		/// <summary>
		/// Clean up memory.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Windows Control Designer generated methods

		/// <summary>
		/// Initialize the Windows Control.
		/// </summary>
		private void InitializeComponent()
		{
			_grid = new LormeNixDevExGridControl();
			_detailsGridView = new LormeNixDevExGridView();
			_gridViewHeader = new LormeNixGridViewHeader();
			_grid.BeginInit();
			_detailsGridView.BeginInit();
			this.SuspendLayout();
			// 
			// _detailsGrid
			// 
			_grid.Control.Dock = DockStyle.Fill;
			_grid.Control.Location = new Point(0, 0);
			_grid.MainView = _detailsGridView;
			_grid.Control.Name = "_detailsGrid";
			_grid.Control.Size = new Size(502, 189);
			_grid.Control.TabIndex = 1;
			_grid.ViewCollection.AddBaseViewtoWrappedViewCollection(_detailsGridView);
			// 
			// _materialDetailsGridView
			// 
			_detailsGridView.Name = "_materialDetailsGridView";
			_detailsGridView.OptionsBehavior.AllowFixedGroups = LormeNixDevExDefaultBoolean.False;
			_detailsGridView.OptionsBehavior.AutoPopulateColumns = false;
			_detailsGridView.OptionsBehavior.Editable = false;
			_detailsGridView.OptionsBehavior.ImmediateUpdateRowPosition = false;
			_detailsGridView.OptionsBehavior.KeepFocusedRowOnUpdate = true;
			_detailsGridView.OptionsDetail.EnableMasterViewMode = false;
			_detailsGridView.OptionsFilter.AllowColumnMRUFilterList = true;
			_detailsGridView.OptionsFilter.AllowFilterEditor = true;
			_detailsGridView.OptionsFilter.AllowMRUFilterList = true;
			_detailsGridView.OptionsNavigation.AutoFocusNewRow = true;
			_detailsGridView.OptionsNavigation.AutoMoveRowFocus = true;
			_detailsGridView.OptionsSelection.MultiSelect = true;
			_detailsGridView.FocusRectStyle = LormeNixDevDrawFocusRectStyle.RowFocus;
			_detailsGridView.OptionsView.ColumnAutoWidth = false;
			_detailsGridView.OptionsView.ShowAutoFilterRow = true;
			_detailsGridView.OptionsView.ShowColumnHeaders = true;
			_detailsGridView.OptionsView.ShowGroupPanel = false;
			_detailsGridView.OptionsView.ShowIndicator = false;
			_detailsGridView.OptionsView.ShowViewCaption = false;
			_detailsGridView.OptionsFilter.UseNewCustomFilterDialog = true;
			_detailsGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			_detailsGridView.OptionsSelection.EnableAppearanceFocusedRow = true;
			_detailsGridView.GridControl = _grid;
			// 
			// _gridViewHeader
			// 
			_gridViewHeader.Dock = DockStyle.Top;
			_gridViewHeader.GridHeaderDrawStyle = LormeNixGridViewHeader.HeaderDrawStyle.Horizontal;
			_gridViewHeader.Button.DrawStyle = LormeNixGridViewHeaderButton.ButtonDrawStyle.ArrowRight;
			_gridViewHeader.Label.Text = "Material Details";
			_gridViewHeader.SetAppearance(_detailsGridView.PaintAppearance.ViewCaption.ForeColor, _detailsGridView.PaintAppearance.ViewCaption.BackColor);
			// 
			// BomDetailsGrid
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BorderStyle = BorderStyle.FixedSingle;
			_grid.AddSelfToUserControl(this.Controls);
			Controls.Add(_gridViewHeader);
			Name = "BomExcludedGridControl";
			Size = new Size(502, 189);
			_grid.EndInit();
			_detailsGridView.EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region Private member variables
		private LormeNixDevExGridControl _grid;
		private LormeNixDevExGridView _detailsGridView;
		private LormeNixGridViewHeader _gridViewHeader;
		#endregion
	}
}
