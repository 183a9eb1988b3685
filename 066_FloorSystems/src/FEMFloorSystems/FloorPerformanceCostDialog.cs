/*
 * Builds a modal warning dialog that lists, in a two-column read-only grid, each floor component
 * paired with a material whose cost is zero or below. The constructor runs InitializeComponent and
 * then Init, which sets the localized texts, adds the columns and walks every linear element and
 * sheet of the given floor systems, adding one row per distinct label and material pair.
 * NeedToShow then reports whether any row was added, and the two buttons only set DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Lormenix.Common;
using Lormenix.Common.DBAccess;
using Lormenix.Design;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;

namespace FloorSystems.FEMFloorSystems
{
	internal class FloorPerformanceCostDialog : Form
	{
		internal FloorPerformanceCostDialog(List<FEMFloorSystem> systems)
		{
			InitializeComponent();
			WindowSaver.RegisterWindow(this);

			Init(systems);
		}

		/// <summary>
		/// True once AddRows has added at least one row; because user row adding is switched off,
		/// an empty list gives zero rows.
		/// </summary>
		internal bool NeedToShow
		{
			get
			{
				return dataGridView.RowCount > 0;
			}
		}

		private void Init(List<FEMFloorSystem> systems)
		{
			SuspendLayout();

			Text = Strings.Text(Strings.ID.FEMFLOOR_WARNING_COST_LABEL);

			// Must exist before AddRows runs, because AddRow consults it for every candidate row.
			alreadyDisplayedLabelAndMaterial = new HashSet<string>();

			_cancelButton.Text = Strings.Text(Strings.ID.DLG_BTN_Cancel);
			_okButton.Text = Strings.Text(Strings.ID.FEMFLOOR_WARNING_COST_OPTIMIZE_BTN);
			_warning.Text = Strings.Text(Strings.ID.FEMFLOOR_WARNING_COST);
			// A height of zero leaves the height unlimited, so the auto-sized label wraps at 450
			// pixels wide and grows downwards.
			_warning.MaximumSize = new System.Drawing.Size(450, 0);
			_warning.AutoSize = true;

			// Without this the grid keeps a blank new-row line, which counts in RowCount and would
			// make NeedToShow true with nothing listed.
			dataGridView.AllowUserToAddRows = false;

			SetUpColumns();
			AddRows(systems);

			ResumeLayout();
		}

		private void _okButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void _cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void SetUpColumns()
		{
			DataGridViewTextBoxColumn col0 = new DataGridViewTextBoxColumn();
			SetUpColumn(col0, Strings.Text(Strings.ID.FEMFLOOR_WARNING_COST_COLUMN_COMPONENT),
							  DataGridViewAutoSizeColumnMode.Fill);

			DataGridViewTextBoxColumn col1 = new DataGridViewTextBoxColumn();
			SetUpColumn(col1, Strings.Text(Strings.ID.CATEGORY_Material),
							  DataGridViewAutoSizeColumnMode.Fill);

			dataGridView.Columns.Add(col0);
			dataGridView.Columns.Add(col1);
		}

		private void SetUpColumn(DataGridViewTextBoxColumn col,
								 string text,
								 DataGridViewAutoSizeColumnMode autoSize)
		{
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			col.ReadOnly = true;
			col.HeaderText = text;
			col.AutoSizeMode = autoSize;
		}

		private void AddRows(List<FEMFloorSystem> systems)
		{
			// index always equals the number of rows added so far, so it is the position of the
			// row AddRow creates next; it advances only when AddRow reports a new row.
			int index = 0;
			foreach (FEMFloorSystem floorSystem in systems)
			{
				foreach (FEMLinearElement element in floorSystem.LinearElements)
				{
					IMaterialInfo defaultMaterialInfo = element.MemberPayload.DefaultProduct.MaterialDetails;
					// A cost of zero or below puts the material in the list; the default product
					// is checked before the considered products.
					if (defaultMaterialInfo.Cost <= 0
						&& AddRow(TrimName(element.Name), defaultMaterialInfo.Name, index))
					{
						index++;
					}

					foreach (IProduct product in element.MemberPayload.ConsiderList)
					{
						if (product.MaterialDetails.Cost <= 0
							&& AddRow(TrimName(element.Name), product.MaterialDetails.Name, index))
						{
							index++;
						}
					}
				}

				foreach (FEMFloor sheet in floorSystem.SheetElements)
				{
					foreach (IProduct product in sheet.ConsiderList)
					{
						if (product.MaterialDetails.Cost <= 0
							&& AddRow(sheet.Name.Replace(Strings.Text(Strings.ID.FEMFLOOR_SHEET), Strings.Text(Strings.ID.CATEGORY_Panel)),
									  product.MaterialDetails.Name, index))
						{
							index++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps the text before the first '(', so "Joist (J3)" gives "Joist " with its trailing
		/// space; a name without '(' comes back whole.
		/// </summary>
		private static string TrimName(string elementName)
		{
			string[] strings = elementName.Split(new char[] { '(' });
			return strings[0];
		}

		private bool AddRow(string label, string product, int rowIndex)
		{
			// The key is the label and material joined with no separator, so a pair already shown,
			// from another element, product or system, adds nothing and returns false.
			if (!alreadyDisplayedLabelAndMaterial.Contains(label + product))
			{
				dataGridView.Rows.Add(1);

				// Relies on rowIndex being the row just added; column 0 holds the label and column
				// 1 the material, in the order SetUpColumns adds them.
				DataGridViewTextBoxCell cell = (DataGridViewTextBoxCell)dataGridView[0, rowIndex];
				cell.ValueType = StringType;
				cell.Value = label;

				DataGridViewTextBoxCell productCell = (DataGridViewTextBoxCell)dataGridView[1, rowIndex];
				productCell.ValueType = StringType;
				productCell.Value = product;

				alreadyDisplayedLabelAndMaterial.Add(label + product);

				return true;
			}

			return false;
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this._cancelButton = new System.Windows.Forms.Button();
			this._okButton = new System.Windows.Forms.Button();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this._warning = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(406, 273);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(65, 23);
			this._cancelButton.TabIndex = 2;
			this._cancelButton.Text = "button1";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _okButton
			// 
			this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._okButton.Location = new System.Drawing.Point(255, 274);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(132, 22);
			this._okButton.TabIndex = 1;
			this._okButton.Text = "button2";
			this._okButton.UseVisualStyleBackColor = true;
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// dataGridView
			// 
			this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Location = new System.Drawing.Point(12, 46);
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.Size = new System.Drawing.Size(459, 208);
			this.dataGridView.TabIndex = 3;
			// 
			// _warning
			// 
			this._warning.AutoSize = true;
			this._warning.Location = new System.Drawing.Point(13, 13);
			this._warning.Name = "_warning";
			this._warning.Size = new System.Drawing.Size(35, 13);
			this._warning.TabIndex = 4;
			this._warning.Text = "label1";
			// 
			// FloorPerformanceCostDialog
			// 
			this.AcceptButton = this._okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(484, 307);
			this.Controls.Add(this._warning);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._cancelButton);
			this.MinimumSize = new System.Drawing.Size(500, 300);
			this.Name = "FloorPerformanceCostDialog";
			this.Text = "COST";
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private readonly Type StringType = typeof(string);
		private const int LabelCol = 0;
		private const int MaterialCol = 1;

		private HashSet<string> alreadyDisplayedLabelAndMaterial;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.Label _warning;
	}
}
