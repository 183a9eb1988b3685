namespace Daldaren.Shared.DisplayProperties
{
	partial class WebPatternPickerForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.webPatternListView = new System.Windows.Forms.ListView();
			this.Pattern = new System.Windows.Forms.ColumnHeader();
			this.WebName = new System.Windows.Forms.ColumnHeader();
			this.webPatternImageList = new System.Windows.Forms.ImageList(this.components);
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// webPatternListView
			// 
			this.webPatternListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.Pattern,
			this.WebName});
			this.webPatternListView.FullRowSelect = true;
			this.webPatternListView.GridLines = true;
			this.webPatternListView.LargeImageList = this.webPatternImageList;
			this.webPatternListView.Location = new System.Drawing.Point(3, 3);
			this.webPatternListView.MultiSelect = false;
			this.webPatternListView.Name = "webPatternListView";
			this.webPatternListView.Size = new System.Drawing.Size(318, 285);
			this.webPatternListView.SmallImageList = this.webPatternImageList;
			this.webPatternListView.TabIndex = 0;
			this.webPatternListView.TileSize = new System.Drawing.Size(184, 50);
			this.webPatternListView.UseCompatibleStateImageBehavior = false;
			this.webPatternListView.View = System.Windows.Forms.View.Details;
			this.webPatternListView.Click += new System.EventHandler(this.webPatternListView_Click);
			// 
			// Pattern
			// 
			this.Pattern.Text = "Pattern";
			this.Pattern.Width = 209;
			// 
			// WebName
			// 
			this.WebName.Text = "Name";
			this.WebName.Width = 137;
			// 
			// webPatternImageList
			// 
			this.webPatternImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.webPatternImageList.ImageSize = new System.Drawing.Size(200, 60);
			this.webPatternImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(246, 294);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// WebPatternPickerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.webPatternListView);
			this.Name = "WebPatternPickerForm";
			this.Size = new System.Drawing.Size(324, 326);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ListView webPatternListView;
		private System.Windows.Forms.ColumnHeader Pattern;
		private System.Windows.Forms.ColumnHeader WebName;
		private System.Windows.Forms.ImageList webPatternImageList;
		private System.Windows.Forms.Button buttonCancel;
	}
}
