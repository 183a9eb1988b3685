/*
 * Shows the autosave files that belong to the portal's current file and returns the full paths of
 * the rows the user ticks. The constructor fills the grid from the folder given by
 * AutoSaveBackupFolders and sorts it newest first. Cell clicks set or toggle each row's tick. The
 * OK button then rebuilds FileToOpen from the ticked rows, so it stays null until that button is
 * clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace Daldaren.UI.Controls
{
	public class AutoSaveRestoreForm : Form
	{
		private IJobPortal _portal;
		private IServices _services;
		private List<string> _fileToOpen;
		private IContainer components;
		private Button OpenAutoSaveBtn;

		private DataGridView FileSelectGridView;

		private DataGridViewCheckBoxColumn Column3;

		private global::DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn Column1;

		private DataGridViewTextBoxColumn Column2;

		public List<string> FileToOpen
		{
			get
			{
				return _fileToOpen;
			}
			set
			{
				_fileToOpen = value;
			}
		}

		public AutoSaveRestoreForm(IServices services, IJobPortal portal, BaseView view)
		{
			InitializeComponent();
			_portal = portal;
			_services = services;
			FillGridView(services.AutoSaveBackupFolders(_portal));
			// Column 1 holds the write time, so descending order puts the newest save first.
			FileSelectGridView.Sort(FileSelectGridView.Columns[1], ListSortDirection.Descending);
			FileSelectGridView.CellClick += FileSelectGridView_RowCellClick;
		}

		private void FileSelectGridView_RowCellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (FileSelectGridView.SelectedRows.Count == 0)
			{
				return;
			}
			// With several rows selected, all of them are ticked rather than toggled.
			if (FileSelectGridView.SelectedRows.Count > 1)
			{
				foreach (DataGridViewRow selectedRow in FileSelectGridView.SelectedRows)
				{
					selectedRow.Cells[0].Value = true;
				}
				return;
			}
			// The cast holds because every row is added with a false tick.
			FileSelectGridView.SelectedRows[0].Cells[0].Value = !(bool)FileSelectGridView.SelectedRows[0].Cells[0].Value;
		}

		private void OpenAutoSaveBtnClicked(object sender, EventArgs e)
		{
			_fileToOpen = new List<string>();
			foreach (DataGridViewRow row in (IEnumerable)FileSelectGridView.Rows)
			{
				if ((bool)row.Cells[0].Value)
				{
					// The folder is queried again here, so the paths assume it is unchanged since
					// the grid was filled.
					_fileToOpen.Add(_services.AutoSaveBackupFolders(_portal) + "\\" + row.Cells[2].Value.ToString());
				}
			}
		}

		private void FillGridView(string path)
		{
			FileSelectGridView.Rows.Clear();
			// If the portal's file does not exist, the grid stays empty.
			if (!File.Exists(_portal.FullName))
			{
				return;
			}
			string text = Path.GetFileNameWithoutExtension(_portal.FullName);
			// For example, "Plant.cp01.dat" becomes "Plant.cp01" and then "Plant", so the search
			// pattern is "*Plant*.sav".
			text = (text.Contains(".cp") ? text.Remove(text.IndexOf(".cp")) : text);
			foreach (string item in Directory.GetFiles(path, "*" + text + "*.sav"))
			{
				string s = File.GetLastWriteTime(item).ToString();
				FileSelectGridView.Rows.Add(false, DateTime.Parse(s), Path.GetFileName(item));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			OpenAutoSaveBtn = new System.Windows.Forms.Button();
			FileSelectGridView = new System.Windows.Forms.DataGridView();
			Column3 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			Column1 = new DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn();
			Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)FileSelectGridView).BeginInit();
			base.SuspendLayout();
			OpenAutoSaveBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			OpenAutoSaveBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			OpenAutoSaveBtn.Location = new System.Drawing.Point(888, 222);
			OpenAutoSaveBtn.Margin = new System.Windows.Forms.Padding(4);
			OpenAutoSaveBtn.Name = "OpenAutoSaveBtn";
			OpenAutoSaveBtn.Size = new System.Drawing.Size(149, 39);
			OpenAutoSaveBtn.TabIndex = 2;
			OpenAutoSaveBtn.Text = "Open Auto Save";
			OpenAutoSaveBtn.UseVisualStyleBackColor = true;
			OpenAutoSaveBtn.Click += OpenAutoSaveBtnClicked;
			FileSelectGridView.AllowUserToAddRows = false;
			FileSelectGridView.AllowUserToDeleteRows = false;
			FileSelectGridView.AllowUserToResizeRows = false;
			FileSelectGridView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			FileSelectGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
			FileSelectGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			FileSelectGridView.Columns.AddRange(Column3, Column1, Column2);
			FileSelectGridView.EnableHeadersVisualStyles = false;
			FileSelectGridView.Location = new System.Drawing.Point(17, 15);
			FileSelectGridView.Margin = new System.Windows.Forms.Padding(4);
			FileSelectGridView.Name = "FileSelectGridView";
			FileSelectGridView.RowHeadersVisible = false;
			FileSelectGridView.RowHeadersWidth = 51;
			FileSelectGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			FileSelectGridView.Size = new System.Drawing.Size(1020, 194);
			FileSelectGridView.TabIndex = 7;
			Column3.HeaderText = "Selected";
			Column3.MinimumWidth = 6;
			Column3.Name = "Column3";
			Column3.Width = 70;
			Column1.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			Column1.BackgroundStyle.Class = "DataGridViewDateTimeBorder";
			Column1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			Column1.BackgroundStyle.TextColor = System.Drawing.SystemColors.ControlText;
			Column1.CustomFormat = "MM/dd/yyyy HH:mm:ss";
			Column1.Format = DevComponents.Editors.eDateTimePickerFormat.Long;
			Column1.HeaderText = "Date/Time";
			Column1.InputHorizontalAlignment = DevComponents.Editors.eHorizontalAlignment.Left;
			Column1.MinimumWidth = 6;
			Column1.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			Column1.MonthCalendar.CalendarDimensions = new System.Drawing.Size(1, 1);
			Column1.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			Column1.MonthCalendar.DisplayMonth = new System.DateTime(2025, 6, 1, 0, 0, 0, 0);
			Column1.MonthCalendar.GlobalItem = false;
			Column1.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			Column1.Name = "Column1";
			Column1.ReadOnly = true;
			Column1.Width = 150;
			Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			Column2.HeaderText = "File Name";
			Column2.MinimumWidth = 6;
			Column2.Name = "Column2";
			Column2.ReadOnly = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(1067, 276);
			base.Controls.Add(FileSelectGridView);
			base.Controls.Add(OpenAutoSaveBtn);
			base.Margin = new System.Windows.Forms.Padding(4);
			base.Name = "AutoSaveRestoreForm";
			base.Text = "Autosave Restore";
			((System.ComponentModel.ISupportInitialize)FileSelectGridView).EndInit();
			base.ResumeLayout(false);
		}
	}
}
