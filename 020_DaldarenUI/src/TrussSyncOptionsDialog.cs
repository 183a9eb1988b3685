/*
 * A dialog that lists the columns of an EntityListOptions in a checked list, where the check sets
 * visibility and the position sets order. The constructor localizes captions, sorts ColumnsData
 * and fills the list. The user then reorders and checks entries. Only OK writes the result back
 * into the same EntityListOptions object, which the caller reads through ListOptions. List entries
 * are matched back to columns by header text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Daldaren.UserSettings;
using Daldaren.Utilities;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;

using DevComponents.DotNetBar;

namespace Daldaren.UI
{
	/// <summary>
	/// Dialog for choosing the order and visibility of the list columns.
	/// </summary>
	public class TrussSyncOptionsDialog : Form
	{
		#region Controls
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;

		private System.Windows.Forms.Button upButton;
		private System.Windows.Forms.Button downButton;
		private System.Windows.Forms.CheckedListBox columnList;

		private System.Windows.Forms.GroupBox columnsGroup;
        private Button checkAllButton;
        private Button uncheckAllButton;
		#endregion //Controls

		private const int minColumnWidth = 0;

		/// <summary>
		/// Held by reference, so OK changes the caller's column objects directly.
		/// </summary>
		private EntityListOptions options;

		public TrussSyncOptionsDialog( EntityListOptions listOptions )
		{
			InitializeComponent();

			this.Text		= Strings.Text( Strings.ID.TrussSyncOptions_Title );

			checkAllButton.Text = Strings.Text( Strings.ID.TrussSyncOptions_CheckAll );
			uncheckAllButton.Text = Strings.Text( Strings.ID.TrussSyncOptions_UncheckAll );
			cancelButton.Text = Strings.Text( Strings.ID.BUTTON_CANCEL );
			okButton.Text = Strings.Text( Strings.ID.Button_OK );
			columnsGroup.Text = Strings.Text(Strings.ID.TrussSyncOptions_ColumnOrderAndVisibilityGroupHeader);
			upButton.Text = Strings.Text(Strings.ID.TrussSyncOptions_MoveUp);
			downButton.Text = Strings.Text(Strings.ID.TrussSyncOptions_MoveDown);

			this.Icon = ImageArchiveCustom.GetCommonIcon("app.ico");

			options = listOptions;
			PopulateList();

			WindowSaver.RegisterWindow( this );
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.upButton = new System.Windows.Forms.Button();
            this.downButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.columnList = new System.Windows.Forms.CheckedListBox();
            this.columnsGroup = new System.Windows.Forms.GroupBox();
            this.checkAllButton = new System.Windows.Forms.Button();
            this.uncheckAllButton = new System.Windows.Forms.Button();
            this.columnsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // upButton
            // 
            this.upButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.upButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.upButton.Location = new System.Drawing.Point(211, 28);
            this.upButton.Name = "upButton";
            this.upButton.Size = new System.Drawing.Size(90, 26);
            this.upButton.TabIndex = 1;
            this.upButton.Text = "Move Up";
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            // 
            // downButton
            // 
            this.downButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.downButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.downButton.Location = new System.Drawing.Point(211, 65);
            this.downButton.Name = "downButton";
            this.downButton.Size = new System.Drawing.Size(90, 26);
            this.downButton.TabIndex = 2;
            this.downButton.Text = "Move Down";
            this.downButton.Click += new System.EventHandler(this.downButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(221, 286);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(90, 27);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(125, 286);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(90, 27);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "&OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // columnList
            // 
            this.columnList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.columnList.Location = new System.Drawing.Point(10, 28);
            this.columnList.Name = "columnList";
            this.columnList.Size = new System.Drawing.Size(182, 191);
            this.columnList.TabIndex = 0;
            // 
            // columnsGroup
            // 
            this.columnsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.columnsGroup.Controls.Add(this.checkAllButton);
            this.columnsGroup.Controls.Add(this.columnList);
            this.columnsGroup.Controls.Add(this.downButton);
            this.columnsGroup.Controls.Add(this.upButton);
            this.columnsGroup.Controls.Add(this.uncheckAllButton);
            this.columnsGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.columnsGroup.Location = new System.Drawing.Point(10, 9);
            this.columnsGroup.Name = "columnsGroup";
            this.columnsGroup.Size = new System.Drawing.Size(307, 259);
            this.columnsGroup.TabIndex = 0;
            this.columnsGroup.TabStop = false;
            this.columnsGroup.Text = "Column Visibility and Order";
            // 
            // checkAllButton
            // 
            this.checkAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.checkAllButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkAllButton.Location = new System.Drawing.Point(211, 185);
            this.checkAllButton.Name = "checkAllButton";
            this.checkAllButton.Size = new System.Drawing.Size(90, 26);
            this.checkAllButton.TabIndex = 3;
            this.checkAllButton.Text = "&Check All";
            this.checkAllButton.Click += new System.EventHandler(this.checkAllButton_Click);
            // 
            // uncheckAllButton
            // 
            this.uncheckAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uncheckAllButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.uncheckAllButton.Location = new System.Drawing.Point(211, 222);
            this.uncheckAllButton.Name = "uncheckAllButton";
            this.uncheckAllButton.Size = new System.Drawing.Size(90, 26);
            this.uncheckAllButton.TabIndex = 4;
            this.uncheckAllButton.Text = "&Uncheck All";
            this.uncheckAllButton.Click += new System.EventHandler(this.uncheckAllButton_Click);
            // 
            // TrussSyncOptionsDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(326, 320);
            this.Controls.Add(this.columnsGroup);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(600, 600);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(230, 280);
            this.Name = "TrussSyncOptionsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.columnsGroup.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Populate List
		private void PopulateList()
		{
			// Sorts the shared collection in place before filling, so list positions start out in
			// that sorted order, even if the dialog is then cancelled.
			options.ColumnsData.Sort();
			foreach( EntityListColumn item in options.ColumnsData )
			{
				// Entries are the header strings themselves, so headers must be unique for
				// SetColumnOrderAndVisibility to map them back.
				columnList.Items.Add( item.ColumnHeader, item.ColumnVisibility );
			}
		}
		#endregion

		public EntityListOptions ListOptions
		{
			get { return options; }
		}

		#region Handle Closing Dialog
		/// <summary>
		/// Handles the close of dialog with the ok button
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Writes the changes before closing; Cancel skips this and leaves the column settings
			// untouched.
			SetColumnOrderAndVisibility();

			//set the result
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Sets the column order and visibilty when user clicks ok
		/// </summary>
		private void SetColumnOrderAndVisibility()
		{
			// A column's list position becomes its ColumnOrder. If its header were absent, index
			// would end at Items.Count and GetItemChecked would throw.
			foreach( EntityListColumn columnInfo in options.ColumnsData )
			{
				int index=0;
				for(; index<columnList.Items.Count; index++ )
				{
					if( (columnList.Items[index] as string) == columnInfo.ColumnHeader )
						break;
				}
				columnInfo.ColumnOrder		= index;
				columnInfo.ColumnVisibility = columnList.GetItemChecked( index );
				// A visible column keeps a positive width or gets -1; a hidden one gets 0, the
				// width EntityList_ListView treats as hidden.
				if( columnInfo.ColumnVisibility )
					columnInfo.ColumnWidth = columnInfo.ColumnWidth > 0 ? columnInfo.ColumnWidth : -1;
				else
					columnInfo.ColumnWidth = 0;
			}
		}

		/// <summary>
		/// Handles the close of dialog with the cancel button
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			//set the result
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}
		#endregion //Handle Closing Dialog

		#region Set checked on and off
		private void checkAllButton_Click(object sender, System.EventArgs e)
		{
			for( int i = 0; i < columnList.Items.Count; i++ )
			{
				columnList.SetItemChecked( i, true );
			}
		}

		private void uncheckAllButton_Click(object sender, System.EventArgs e)
		{
			for( int i = 0; i < columnList.Items.Count; i++ )
			{
				columnList.SetItemChecked( i, false );
			}
		}
		#endregion //Set Checked on and off

		#region Order Up and Down
		/// <summary>
		/// Removing and reinserting drops the check state, so it is saved first and restored at the
		/// new index. Nothing happens for the top entry or with no selection (-1).
		/// </summary>
		private void upButton_Click(object sender, System.EventArgs e)
		{
			int index = columnList.SelectedIndex;
			if( index > 0 )
			{
				string tempHeader = columnList.SelectedItem as string;
				bool tempChecked = columnList.GetItemChecked( index );
				columnList.Items.RemoveAt( index );
				columnList.Items.Insert( index - 1, tempHeader );
				columnList.SelectedIndex = index - 1;
				columnList.SetItemChecked( index - 1, tempChecked );
			}
		}

		/// <summary>
		/// Mirrors moving up; the last entry and no selection are ignored.
		/// </summary>
		private void downButton_Click(object sender, System.EventArgs e)
		{
			int index = columnList.SelectedIndex;
			if( index >= 0 && index < columnList.Items.Count - 1 )
			{
				string tempHeader = columnList.SelectedItem as string;
				bool tempChecked = columnList.GetItemChecked( index );
				columnList.Items.RemoveAt( index );
				columnList.Items.Insert( index + 1, tempHeader );
				columnList.SelectedIndex = index + 1;
				columnList.SetItemChecked( index + 1, tempChecked );
			}
		}
		#endregion //Order up and Down
	}
}
