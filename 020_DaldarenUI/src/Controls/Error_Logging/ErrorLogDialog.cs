/*
 * Shows the errors in the supplied properties' ErrorLog in a read-only grid inside a resizable
 * tool window, with buttons to clear or export them. The constructor stores the properties, builds
 * the designer controls and then builds the grid inside panelGrid. OnLoad binds the data, sets the
 * view options and styles the columns. Clear does not empty the log itself: it sets ClearLog on
 * the shared properties object and closes with DialogResult.OK, so the caller must act on it.
 * Export writes the same errors to a CSV file the user picks.
 */
using LormeNix.DevEx.Structure;
using LormeNix.DevEx.Structure.Enums;
using LormeNix.DevEx.Structure.EventArgs;
using Daldaren.UI.Logging;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Daldaren.UI.Controls.Error_Logging
{
	internal class ErrorLogDialog : Form
	{
		private Panel panelGrid;
		private Button buttonClear;
		private Button buttonExport;

		private LormeNixDevExGridControl _gridControl;
		private LormeNixDevExGridView _gridView;

		/// <summary>
		/// May be null; OnLoad then shows an empty grid and disables both buttons, so neither click
		/// handler can reach a null props.
		/// </summary>
		private DisplayErrorLogDialogProperties props;

		private System.ComponentModel.IContainer components = null;

		public ErrorLogDialog(DisplayErrorLogDialogProperties properties)
		{
			props = properties;

			// Must run first, because InitializeGridControls adds the grid to panelGrid, which
			// InitializeComponent creates.
			InitializeComponent();
			InitializeGridControls();
		}

		#region Overrides

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);

			LoadGrid();

			buttonClear.Enabled = props != null;
			buttonExport.Enabled = props != null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Overrides

		#region Private Method(s)
		private void InitializeGridControls()
		{
			_gridControl = new LormeNixDevExGridControl();
			_gridView = new LormeNixDevExGridView();

			// Settings made between BeginInit and EndInit are applied together rather than one at
			// a time.
			_gridControl.BeginInit();
			_gridView.BeginInit();
			SuspendLayout();

			_gridControl.Control.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
			_gridControl.Control.Dock = DockStyle.Fill;
			_gridControl.Control.Location = new Point(0, 0);
			_gridControl.LookAndFeel.UseDefaultLookAndFeel = true;
			_gridControl.SetMainView(_gridView);
			_gridControl.Control.Name = "gridControl";
			_gridControl.Control.Size = new Size(50, 50);
			_gridControl.Control.TabStop = true;
			_gridControl.Control.TabIndex = 5;
			_gridControl.AddView(_gridView);
			_gridControl.AddToPanel(panelGrid);

			_gridView.GridControl = _gridControl;
			_gridView.Name = "gridView";
			_gridView.OptionsNavigation.UseTabKey = false;
			// Every column gets SortMode Custom in LoadGridColumns, so all column sorting goes
			// through this handler.
			_gridView.CustomColumnSort += new LormeNixDevExCustomColumnSortEventHandler(GridView_CustomColumnSort);
			_gridView.OptionsView.ShowGroupPanel = false;
			_gridView.OptionsView.ShowIndicator = false;

			_gridControl.EndInit();
			_gridView.EndInit();
			ResumeLayout(false);
		}

		private void LoadGrid()
		{
			_gridControl.ForceInitialize();
			// A null props gives a null data source and an empty grid.
			_gridControl.DataSource = props?.ErrorLog;
			_gridControl.RefreshDataSource();

			_gridView.OptionsBehavior.ImmediateUpdateRowPosition = false;
			_gridView.OptionsBehavior.KeepFocusedRowOnUpdate = true;
			_gridView.OptionsBehavior.Editable = true;
			_gridView.OptionsBehavior.AutoExpandAllGroups = true;
			_gridView.OptionsDetail.EnableMasterViewMode = false;
			_gridView.OptionsNavigation.AutoFocusNewRow = true;
			_gridView.OptionsNavigation.AutoMoveRowFocus = true;
			_gridView.OptionsNavigation.UseOfficePageNavigation = true;
			_gridView.OptionsNavigation.UseTabKey = false;
			_gridView.OptionsSelection.MultiSelect = true;
			_gridView.OptionsSelection.MultiSelectMode = LormeNixDevExGridMultiSelectMode.RowSelect;
			_gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			_gridView.OptionsView.ColumnAutoWidth = true;

			_gridView.OptionsView.ShowColumnHeaders = true;
			_gridView.BestFitColumns();
			_gridView.OptionsView.GroupFooterShowMode = LormeNixDevExGroupFooterShowMode.Hidden;
			_gridView.OptionsView.ShowAutoFilterRow = false;
			_gridView.VertScrollVisibility = LormeNixDevExScrollVisibility.Auto;
			_gridView.HorzScrollVisibility = LormeNixDevExScrollVisibility.Auto;
			// Runs after the data source is bound, so it styles the columns the view holds at that
			// point.
			LoadGridColumns();
		}

		private void LoadGridColumns()
		{
			foreach (LormeNixDevExGridColumn col in this._gridView.Columns)
			{
				col.OptionsFilter.AllowAutoFilter = false;
				col.OptionsFilter.ImmediateUpdateAutoFilter = false;
				col.FilterMode = LormeNixDevExColumnFilterMode.DisplayText;
				col.OptionsFilter.FilterPopupMode = LormeNixDevExFilterPopupMode.Excel;
				col.SortMode = LormeNixDevExColumnSortMode.Custom;
				col.OptionsColumn.AllowEdit = false;
				// Together with AllowEdit false, this keeps cells read-only even though the view
				// itself is Editable.
				col.OptionsColumn.AllowFocus = false;
				col.OptionsColumn.AllowShowHide = false;
				col.AppearanceHeader.BackColor = System.Drawing.SystemColors.Window;
				col.AppearanceHeader.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				col.AppearanceHeader.ForeColor = System.Drawing.Color.Black;
				((LormeNixDevExAppearanceObject)col.AppearanceCell).Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
				col.OptionsColumn.AllowGroup = LormeNixDevExDefaultBoolean.False;
				col.BestFit();
			}
		}

		private void GridView_CustomColumnSort(object sender, LormeNixDevExCustomColumnSortEventArgs e)
		{
			// This is reference equality on objects; equal values in separate objects fall through
			// to the text comparison, which returns 0 for them. Nulls sort first. Values compare
			// as text ignoring case, so "10" sorts before "9".
			if (e.Value1 == e.Value2)
				e.Result = 0;
			else if (e.Value1 == null)
				e.Result = -1;
			else if (e.Value2 == null)
				e.Result = 1;
			else
				e.Result = string.Compare(e.Value1.ToString(), e.Value2.ToString(), System.StringComparison.CurrentCultureIgnoreCase);

			e.Handled = true;
		}
		#endregion

		#region Button Event Handlers
		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			// The caller is expected to read DialogResult and props.ClearLog after the dialog
			// closes.
			this.DialogResult = DialogResult.OK;
			this.props.ClearLog = true;
			Close();
		}

		private void buttonExport_Click(object sender, System.EventArgs e)
		{
			using (SaveFileDialog saveFileDialog = new SaveFileDialog())
			{
				saveFileDialog.Filter = "CSV | *.csv";

				if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					ExportCSV(saveFileDialog.FileName);
				}
			}
		}

		private void ExportCSV(string filePath)
		{
			StringBuilder stringBuilder = new StringBuilder();
			
			// Header Row
			stringBuilder.AppendLine("Severity,Command Name,Job Name,Error Message,Time Stamp");

			// Rows are written in ErrorLog's own order, not in the grid's current sort order.
			foreach (Error error in this.props.ErrorLog)
			{
				string row = string.Format("{0},{1},{2},{3},{4}", EscapeCsv(error.Severity), EscapeCsv(error.CommandName), EscapeCsv(error.JobName), EscapeCsv(error.ErrorMessage), EscapeCsv(error.TimeStamp));
				stringBuilder.AppendLine(row);
			}

			// Any existing file at the chosen path is overwritten.
			File.WriteAllText(filePath, stringBuilder.ToString());
		}

		/// <summary>
		/// A field that contains a comma, quote or line break is wrapped in quotes, with inner
		/// quotes doubled: He said "hi", ok becomes "He said ""hi"", ok". Null becomes an empty
		/// field.
		/// </summary>
		private static string EscapeCsv(object value)
		{
			string text = value?.ToString() ?? string.Empty;
			if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
				text = "\"" + text.Replace("\"", "\"\"") + "\"";
			return text;
		}

		#endregion Button Event Handlers

		#region Designer

		/// <summary>
		/// The grid panel stretches with the window, while Clear stays at the bottom right and
		/// Export at the bottom left.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelGrid = new System.Windows.Forms.Panel();
			this.buttonClear = new System.Windows.Forms.Button();
			this.buttonExport = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// panelGrid
			// 
			this.panelGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.panelGrid.BackColor = System.Drawing.Color.White;
			this.panelGrid.Location = new System.Drawing.Point(15, 12);
			this.panelGrid.Name = "panelGrid";
			this.panelGrid.Size = new System.Drawing.Size(786, 389);
			this.panelGrid.TabIndex = 0;
			// 
			// buttonClear
			// 
			this.buttonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClear.BackColor = System.Drawing.Color.White;
			this.buttonClear.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.buttonClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonClear.Location = new System.Drawing.Point(701, 407);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(100, 27);
			this.buttonClear.TabIndex = 1;
			this.buttonClear.Text = "Clear";
			this.buttonClear.UseVisualStyleBackColor = false;
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// buttonExport
			// 
			this.buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonExport.BackColor = System.Drawing.Color.White;
			this.buttonExport.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonExport.Location = new System.Drawing.Point(15, 407);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Size = new System.Drawing.Size(100, 27);
			this.buttonExport.TabIndex = 2;
			this.buttonExport.Text = "Export";
			this.buttonExport.UseVisualStyleBackColor = false;
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			// 
			// ErrorLogDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(813, 446);
			this.Controls.Add(this.buttonExport);
			this.Controls.Add(this.buttonClear);
			this.Controls.Add(this.panelGrid);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MinimumSize = new System.Drawing.Size(246, 239);
			this.Name = "ErrorLogDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Error Log";
			this.ResumeLayout(false);
		}

		#endregion Designer
	}
}
