/*
 * Runs a modal form for managing truss library names. The constructor copies the view model's
 * names into LibraryListItems as UpToDate rows, and OnLoad puts those same row objects into the
 * list box, where the text box, list box and buttons edit both the rows and the view model's name
 * list. Typing a name selects the matching row, and selecting a row fills the text box; the
 * processsingUserEvent flag stops either handler from re-entering the other. After each user
 * action UpdateActivelibraryControls recomputes the button states from the selected row and the
 * row states. Callers read SelectedLibraryName, IsSelectedLibraryNameNew and the two checkbox
 * flags once ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LormeNix.Libraries.Utilities;

namespace LormeNix.Libraries.UI
{
	public class LibraryEditDialog : Form
	{
		private TrussLibraryViewModel viewModel;

		/// <summary>
		/// Set while UpdateActivelibraryControls runs, so a nested call made while it changes
		/// controls returns at once.
		/// </summary>
		private bool updatingActivelibraryControls = false;

		/// <summary>
		/// Mirrors checkBoxUseSelectedLibrary and is set only by that checkbox's CheckedChanged
		/// handler.
		/// </summary>
		private bool utilizeTrussLibraries;

		/// <summary>
		/// Mirrors checkBoxSaveScheme and is set only by that checkbox's CheckedChanged handler.
		/// </summary>
		private bool saveAsScheme;

		private bool enableStructureOptions;

		/// <summary>
		/// Set while the text-box or list-box handler runs; each handler changes the other's
		/// control, and this flag makes the event that results return early instead of looping.
		/// </summary>
		private bool processsingUserEvent;

		internal TrussLibraryViewModel ViewModel
		{
			get
			{
				return this.viewModel;
			}

			set
			{
				this.viewModel = value;
			}
		}

		/// <summary>
		/// Starts with one UpToDate row per view-model name; the OK handler appends the list box's
		/// New rows, so after OK it also holds the rows created in this session.
		/// </summary>
		public List<LibraryEditDialog.LibraryListItem> LibraryListItems { get; } = new List<LibraryEditDialog.LibraryListItem>();

		public string SelectedLibraryName
		{
			get
			{
				return this.textBoxLibraryName.Text;
			}
		}

		/// <summary>
		/// True only when a row is selected, its text equals the text box exactly (case-sensitive
		/// and untrimmed), and that row is in the New state.
		/// </summary>
		internal bool IsSelectedLibraryNameNew
		{
			get
			{
				LibraryEditDialog.LibraryListItem selectedItem = (LibraryEditDialog.LibraryListItem)this.listBoxLibraries.SelectedItem;
				return selectedItem != null && selectedItem.DisplayText == this.SelectedLibraryName && selectedItem.State == LibraryEditDialog.LibraryState.New;
			}
		}

		internal bool UtilizeTrussLibraries
		{
			get
			{
				return this.utilizeTrussLibraries;
			}
		}

		internal bool SaveAsScheme
		{
			get
			{
				return this.saveAsScheme;
			}
		}

		/// <summary>
		/// Setting this shows or hides both checkboxes; they start disabled and are enabled only
		/// when a New row is selected.
		/// </summary>
		internal bool EnableStructureOptions
		{
			get
			{
				return this.enableStructureOptions;
			}

			set
			{
				this.enableStructureOptions = value;
				this.checkBoxSaveScheme.Visible = value;
				this.checkBoxUseSelectedLibrary.Visible = value;
			}
		}

		/// <summary>
		/// InitializeComponent must run first because every later step uses its controls; the list
		/// box is still empty when UpdateActivelibraryControls is called here, so the buttons start
		/// in the no-selection state.
		/// </summary>
		public LibraryEditDialog(TrussLibraryControl libraryControl, TrussLibraryViewModel viewModel, string labelLibraryName, string labelLibraries, string defaultlibraryName = null)
		{
			this.InitializeComponent();
			
			this.utilizeTrussLibraries = false;
			this.saveAsScheme = false;
			// Goes through the property so that both checkboxes are hidden, then disables them.
			this.EnableStructureOptions = false;
			this.checkBoxSaveScheme.Enabled = false;
			this.checkBoxUseSelectedLibrary.Enabled = false;
			
			this.trussLibraryControl = libraryControl;

			this.ViewModel = viewModel;

			this.Text = "Manage Libraries";
			
			this.labelLibraryName.Text = labelLibraryName;
			
			this.labelLibraries.Text = labelLibraries;
			
			this.buttonOk.Text = "OK";
			
			this.buttonCancel.Text = "Cancel";

			this.buttonDelete.Image = Resource.Icon_DenyDuplicates.ToBitmap();
			
			this.listBoxLibraries.SelectedIndexChanged += this.ListBoxLibraries_SelectedIndexChanged;

			// Owner drawing sends every row through ListBoxLibraries_DrawItem, which paints
			// LibraryListItem.ToString so the state markers appear.
			this.listBoxLibraries.DrawMode = DrawMode.OwnerDrawFixed;
			this.listBoxLibraries.DrawItem += this.ListBoxLibraries_DrawItem;

			this.UpdateActivelibraryControls();

			this.textBoxLibraryName.TextChanged += this.TextBoxLibraryName_TextChanged;
			this.textBoxLibraryName.HideSelection = false;
			this.textBoxLibraryName.KeyPress += this.TextBoxLibraryName_KeyPress;
			
			this.buttonNew.Click += this.Button_Click;
			this.buttonDelete.Click += this.Button_Click;
			this.buttonOk.Click += this.Button_Click;
			this.buttonCancel.Click += this.Button_Click;

			this.buttonAddToLibrary.Click += this.Button_Click;
			
			this.CancelButton = this.buttonCancel;

			// Only the model's names are copied here; the list box itself is filled in OnLoad.
			foreach (string libraryName in this.viewModel.TrussLibraryNames)
			{
				this.LibraryListItems.Add(new LibraryListItem(libraryName));
			}
		}

		/// <summary>
		/// BeginUpdate and EndUpdate batch the adds into one repaint, and because the rows are read
		/// here, any row added to LibraryListItems after construction but before showing also
		/// appears.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			this.listBoxLibraries.BeginUpdate();

			foreach (LibraryListItem item in this.LibraryListItems)
			{
				this.listBoxLibraries.Items.Add(item);
			}

			this.listBoxLibraries.EndUpdate();

			base.OnLoad(e);
		}

		private void ListBoxLibraries_DrawItem(object sender, DrawItemEventArgs e)
		{
			// DrawItem can be raised with index -1 when there is no item, and then there is no row
			// to paint.
			if (e.Index < 0)
			{
				return;
			}

			LibraryListItem item = (LibraryListItem)this.listBoxLibraries.Items[e.Index];

			// background
			SolidBrush backgroundBrush = new SolidBrush(e.BackColor);
			e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
			backgroundBrush.Dispose();

			// foreground
			SolidBrush foregroundBrush = new SolidBrush(e.ForeColor);
			// The text comes from ToString, which adds '+' to New rows and '*' to Renamed rows.
			e.Graphics.DrawString(item.ToString(), e.Font, foregroundBrush, e.Bounds, StringFormat.GenericDefault);
			foregroundBrush.Dispose();

			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Matching ignores case and trims the typed text but not the row text: typing ' Walls '
		/// selects a row named 'walls', and when nothing matches SelectedIndex becomes -1, which
		/// clears the selection.
		/// </summary>
		private void TextBoxLibraryName_TextChanged(object sender, EventArgs e)
		{
			if (this.processsingUserEvent)
			{
				return;
			}

			this.processsingUserEvent = true;

			// If the text matches any of the current items, select that item. If not, clear the current selection.
			string text = this.textBoxLibraryName.Text.ToLower().Trim();
			int foundIndex = -1;
			for (int index = 0; index < this.listBoxLibraries.Items.Count; ++index)
			{
				string item = ((LibraryListItem)this.listBoxLibraries.Items[index]).DisplayText.ToLower();
				if (text == item)
				{
					foundIndex = index;
					break;
				}
			}

			int previousIndex = this.listBoxLibraries.SelectedIndex;
			// Setting SelectedIndex raises SelectedIndexChanged, which returns early here because
			// processsingUserEvent is set.
			this.listBoxLibraries.SelectedIndex = foundIndex;

			if (previousIndex != foundIndex)
			{
				// Repaints the rows only when the selection actually moved.
				this.listBoxLibraries.Invalidate();
			}

			this.UpdateActivelibraryControls();

			this.processsingUserEvent = false;
		}
		
		private void TextBoxLibraryName_KeyPress(object sender, KeyPressEventArgs e)
		{
			char key = e.KeyChar;
			// Enter takes the same path as clicking the Create/Rename button, but only while that
			// button is enabled; marking the key handled keeps it out of the text box.
			if (key == '\r')
			{
				if (this.buttonNew.Enabled)
				{
					this.Button_Click(this.buttonNew, new EventArgs());
				}
				e.Handled = true;
			}
		}

		private void ListBoxLibraries_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.processsingUserEvent)
			{
				return;
			}

			this.processsingUserEvent = true;

			// SelectedIndex is -1 when the text-box handler cleared the selection, and then only
			// the buttons are refreshed.
			if (this.listBoxLibraries.SelectedIndex != -1)
			{
				LibraryListItem item = (LibraryListItem)this.listBoxLibraries.SelectedItem;
				this.textBoxLibraryName.Text = item.DisplayText;
				// Selects the whole name and focuses the box so that typing replaces it.
				this.textBoxLibraryName.Select(0, this.textBoxLibraryName.TextLength);
				this.textBoxLibraryName.Select();
				if (this.EnableStructureOptions)
				{
					// The checkboxes are enabled only for rows created in this session.
					bool isNewItem = item.State == LibraryState.New;
					this.checkBoxSaveScheme.Enabled = isNewItem;
					this.checkBoxUseSelectedLibrary.Enabled = isNewItem;
				}
			}
			this.UpdateActivelibraryControls();
			
			this.processsingUserEvent = false;
		}

		/// <summary>
		/// Button rules traced: with no selection the button reads Create and is enabled only if
		/// the trimmed text is non-empty; the All row disables New, Delete and Add; the Unassigned
		/// row disables New and Delete but enables Add; any other row shows Rename, enables Delete
		/// and Add, and enables Rename only while the row is UpToDate.
		/// </summary>
		private void UpdateActivelibraryControls()
		{
			if (updatingActivelibraryControls)
			{
				return;
			}

			updatingActivelibraryControls = true;

			// Layout stays suspended for the whole batch of property changes and is resumed at the
			// end.
			this.SuspendLayout();
			listBoxLibraries.SuspendLayout();

			LibraryListItem item = (LibraryListItem)this.listBoxLibraries.SelectedItem;
			
			if (item != null)
			{
				if (item.DisplayText != Resource.AllLibraries)
				{
					this.buttonAddToLibrary.Enabled = true;
				}
				else
				{
					this.buttonAddToLibrary.Enabled = false;
				}

				if (item.DisplayText != Resource.AllLibraries && item.DisplayText != Resource.UnassignedLibrary)
				{
					this.buttonNew.Text = Resource.RenameButtonText;
					this.buttonDelete.Enabled = true;
					buttonNew.Enabled = item.State == LibraryState.UpToDate;
				}
				else
				{
					this.buttonNew.Enabled = false;
					this.buttonDelete.Enabled = false;
				}
			}
			else
			{
				this.buttonNew.Enabled = (this.textBoxLibraryName.Text.Trim() == string.Empty) ? false : true;
				this.buttonNew.Text = Resource.CreateButtonText;
				this.buttonDelete.Enabled = false;

				this.buttonAddToLibrary.Enabled = false;
			}

			// OK is enabled if any original row has left UpToDate or any list-box row is New;
			// deleted rows are gone from the list box but still count through LibraryListItems,
			// which holds the same objects.
			bool anythingChanged = false;

			foreach (LibraryListItem libraryListItem in this.LibraryListItems)
			{
				if (libraryListItem.State != LibraryState.UpToDate)
				{
					anythingChanged = true;
					break;
				}
			}

			foreach (LibraryListItem libraryListItem in this.listBoxLibraries.Items)
			{
				if (libraryListItem.State == LibraryState.New)
				{
					anythingChanged = true;
				}

				// Also records on each row whether it is the selected one.
				libraryListItem.Selected = (item == libraryListItem);
			}
			
			this.buttonOk.Enabled = anythingChanged;
			
			listBoxLibraries.ResumeLayout();
			this.ResumeLayout();

			updatingActivelibraryControls = false;
		}

		/// <summary>
		/// A single handler serves all five buttons and the Enter key; it branches on sender and
		/// always ends by refreshing the button states.
		/// </summary>
		private void Button_Click(object sender, EventArgs e)
		{
			LibraryListItem item = (LibraryListItem)this.listBoxLibraries.SelectedItem;

			if (sender == this.buttonNew)
			{
				// With no selection the button acts as Create, so the typed name becomes a New row
				// that is selected and added to the view model's names.
				if (item == null)
				{
					// Whitespace is trimmed here, but the rename branch below uses the row's own
					// name.
					string name = this.textBoxLibraryName.Text.Trim();

					item = new LibraryListItem(name, LibraryState.New);
					
					this.listBoxLibraries.Items.Add(item);
					
					// Selecting the row raises SelectedIndexChanged, which copies the name back
					// into the text box and selects it.
					this.listBoxLibraries.SelectedItem = item;

					this.viewModel.TrussLibraryNames.Add(item.DisplayText);
				}
				else
				{
					// The row is marked Renamed before the rename dialog opens, and returns to
					// UpToDate if the dialog is cancelled.
					string oldName = item.DisplayText;
					item.State = LibraryState.Renamed;

					this.listBoxLibraries.Invalidate();

					RenameTrussLibraryNameDialog renameDialog = new RenameTrussLibraryNameDialog(this);
					// On OK the view model is told about the rename, its name list swaps the old
					// name for the new one, and a New row with the new name is added to the list
					// box.
					if (renameDialog.ShowDialog() == DialogResult.OK)
					{
						string newName = renameDialog.NewLibraryName;

						// The row's original name is passed as the old name.
						this.viewModel.UpdateTrussLibraryName(oldName, newName, false);
						this.viewModel.TrussLibraryNames.Remove(oldName);
						this.viewModel.TrussLibraryNames.Add(newName);

						item = new LibraryListItem(newName, LibraryState.New);
						this.listBoxLibraries.Items.Add(item);
					}
					else
					{
						item.State = LibraryState.UpToDate;
						this.listBoxLibraries.Invalidate();
					}
				}

				// Focus moves to OK after a create or rename.
				this.ActiveControl = this.buttonOk;
			}
			else if (sender == this.buttonDelete)
			{
				if (item != null)
				{
					// The row is marked Deleted before it is removed, so the same object in
					// LibraryListItems still counts as a change; the view model then gets an empty
					// new name for it.
					item.State = LibraryState.Deleted;
					item.Selected = false;
					this.listBoxLibraries.Items.RemoveAt(this.listBoxLibraries.SelectedIndex);
					
					this.viewModel.TrussLibraryNames.Remove(item.DisplayText);
					
					ViewModel.UpdateTrussLibraryName(item.DisplayText, string.Empty, false);
				}
			}
			else if (sender == this.buttonAddToLibrary)
			{
				// The button is enabled only with a row other than All selected; Unassigned maps
				// to an empty library name, any other row passes its own name, and the row is then
				// marked New.
				string selectedLibraryName = string.Empty;
				if (item.DisplayText != Resource.UnassignedLibrary)
				{
					selectedLibraryName = item.DisplayText;
				}
				this.viewModel.UpdateTrussLibraryName(string.Empty, selectedLibraryName, true);

				item.State = LibraryState.New;
			}
			else if (sender == this.buttonOk)
			{
				// Rows that are New at this point are appended to LibraryListItems for the caller
				// to read.
				foreach (LibraryListItem itemIter in this.listBoxLibraries.Items)
				{
					if (itemIter.State == LibraryState.New)
					{
						this.LibraryListItems.Add(itemIter);
					}
				}
				// Setting DialogResult closes the modal form.
				this.DialogResult = DialogResult.OK;
			}
			else if (sender == this.buttonCancel)
			{
				this.DialogResult = DialogResult.Cancel;
			}

			this.UpdateActivelibraryControls();
		}

		private void CheckBoxUseSelectedLibrary_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox checkBox = (CheckBox)sender;
			// Copies the checked state into the flag the caller reads after the dialog closes.
			this.utilizeTrussLibraries = checkBox.CheckState == CheckState.Checked;
		}

		private void CheckBoxSaveScheme_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox checkBox = (CheckBox)sender;
			// Copies the checked state into the flag the caller reads after the dialog closes.
			this.saveAsScheme = checkBox.CheckState == CheckState.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private IContainer components = null;
		private Button buttonCancel;
		private Button buttonOk;
		private Button buttonNew;
		private Button buttonDelete;
		private Button buttonAddToLibrary;
		private ListBox listBoxLibraries;
		private TextBox textBoxLibraryName;
		private Label labelLibraryName;
		private Label labelLibraries;
		private CheckBox checkBoxUseSelectedLibrary;
		private CheckBox checkBoxSaveScheme;
		/// <summary>
		/// The constructor replaces this instance with the control passed in.
		/// </summary>
		private TrussLibraryControl trussLibraryControl = new TrussLibraryControl();

		/// <summary>
		/// Designer layout; the constructor replaces most of the bracketed texts set here, and the
		/// two checkbox handlers are wired here rather than in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonNew = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.listBoxLibraries = new System.Windows.Forms.ListBox();
			this.textBoxLibraryName = new System.Windows.Forms.TextBox();
			this.labelLibraryName = new System.Windows.Forms.Label();
			this.labelLibraries = new System.Windows.Forms.Label();
			this.buttonAddToLibrary = new System.Windows.Forms.Button();
			this.checkBoxUseSelectedLibrary = new System.Windows.Forms.CheckBox();
			this.checkBoxSaveScheme = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.Location = new System.Drawing.Point(194, 283);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "<Cancel>";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOk.Location = new System.Drawing.Point(109, 283);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 4;
			this.buttonOk.Text = "<OK>";
			this.buttonOk.UseVisualStyleBackColor = true;
			// 
			// buttonNew
			// 
			this.buttonNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonNew.Location = new System.Drawing.Point(176, 23);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(64, 23);
			this.buttonNew.TabIndex = 1;
			this.buttonNew.Text = "<Create>";
			this.buttonNew.UseVisualStyleBackColor = true;
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDelete.Location = new System.Drawing.Point(246, 23);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(23, 23);
			this.buttonDelete.TabIndex = 2;
			this.buttonDelete.UseVisualStyleBackColor = true;
			// 
			// listBoxLibraries
			// 
			this.listBoxLibraries.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listBoxLibraries.FormattingEnabled = true;
			this.listBoxLibraries.Location = new System.Drawing.Point(12, 107);
			this.listBoxLibraries.Name = "listBoxLibraries";
			this.listBoxLibraries.Size = new System.Drawing.Size(257, 160);
			this.listBoxLibraries.TabIndex = 3;
			// 
			// textBoxLibraryName
			// 
			this.textBoxLibraryName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxLibraryName.Location = new System.Drawing.Point(12, 25);
			this.textBoxLibraryName.Name = "textBoxLibraryName";
			this.textBoxLibraryName.Size = new System.Drawing.Size(158, 20);
			this.textBoxLibraryName.TabIndex = 0;
			// 
			// labelLibraryName
			// 
			this.labelLibraryName.AutoSize = true;
			this.labelLibraryName.Location = new System.Drawing.Point(12, 8);
			this.labelLibraryName.Name = "labelLibraryName";
			this.labelLibraryName.Size = new System.Drawing.Size(81, 13);
			this.labelLibraryName.TabIndex = 6;
			this.labelLibraryName.Text = "<Library Name>";
			// 
			// labelLibraries
			// 
			this.labelLibraries.AutoSize = true;
			this.labelLibraries.Location = new System.Drawing.Point(12, 93);
			this.labelLibraries.Name = "labelLibraries";
			this.labelLibraries.Size = new System.Drawing.Size(58, 13);
			this.labelLibraries.TabIndex = 7;
			this.labelLibraries.Text = "<Libraries>";
			// 
			// buttonAddToLibrary
			// 
			this.buttonAddToLibrary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAddToLibrary.Location = new System.Drawing.Point(176, 67);
			this.buttonAddToLibrary.Name = "buttonAddToLibrary";
			this.buttonAddToLibrary.Size = new System.Drawing.Size(93, 23);
			this.buttonAddToLibrary.TabIndex = 8;
			this.buttonAddToLibrary.Text = "Add to Library";
			this.buttonAddToLibrary.UseVisualStyleBackColor = true;
			// 
			// checkBoxUseSelectedLibrary
			// 
			this.checkBoxUseSelectedLibrary.AutoSize = true;
			this.checkBoxUseSelectedLibrary.Location = new System.Drawing.Point(12, 73);
			this.checkBoxUseSelectedLibrary.Name = "checkBoxUseSelectedLibrary";
			this.checkBoxUseSelectedLibrary.Size = new System.Drawing.Size(125, 17);
			this.checkBoxUseSelectedLibrary.TabIndex = 9;
			this.checkBoxUseSelectedLibrary.Text = "Utilize Selected Library";
			this.checkBoxUseSelectedLibrary.UseVisualStyleBackColor = true;
			this.checkBoxUseSelectedLibrary.CheckedChanged += new System.EventHandler(this.CheckBoxUseSelectedLibrary_CheckedChanged);
			// 
			// checkBoxSaveScheme
			// 
			this.checkBoxSaveScheme.AutoSize = true;
			this.checkBoxSaveScheme.Location = new System.Drawing.Point(12, 50);
			this.checkBoxSaveScheme.Name = "checkBoxSaveScheme";
			this.checkBoxSaveScheme.Size = new System.Drawing.Size(107, 17);
			this.checkBoxSaveScheme.TabIndex = 10;
			this.checkBoxSaveScheme.Text = "Save as Scheme";
			this.checkBoxSaveScheme.UseVisualStyleBackColor = true;
			this.checkBoxSaveScheme.CheckedChanged += new System.EventHandler(this.CheckBoxSaveScheme_CheckedChanged);
			// 
			// LibraryEditDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(281, 314);
			this.Controls.Add(this.checkBoxSaveScheme);
			this.Controls.Add(this.checkBoxUseSelectedLibrary);
			this.Controls.Add(this.buttonAddToLibrary);
			this.Controls.Add(this.labelLibraries);
			this.Controls.Add(this.labelLibraryName);
			this.Controls.Add(this.textBoxLibraryName);
			this.Controls.Add(this.listBoxLibraries);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonNew);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(250, 250);
			this.Name = "LibraryEditDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "<Manage Libraries>";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Per-row edit state; only New and Renamed rows get a marker, and Deleted rows are removed
		/// from the list box.
		/// </summary>
		public enum LibraryState
		{
			UpToDate,
			New,
			Renamed,
			Deleted
		}

		/// <summary>
		/// A mutable row shared by LibraryListItems and the list box, so a state change made
		/// through one is seen through the other.
		/// </summary>
		public class LibraryListItem
		{
			public LibraryState State { get; set; }

			public string DisplayText { get; set; }

			public bool Selected { get; set; }

			public LibraryListItem(string text, LibraryState state)
			{
				this.DisplayText = text;
				
				this.State = state;
			}

			public LibraryListItem(string text)
			{
				this.DisplayText = text;

				this.State = LibraryState.UpToDate;
			}

			/// <summary>
			/// Appends the marker after the name: a New row 'Roof' shows as 'Roof+', a Renamed one
			/// as 'Roof*', and any other state shows just the name.
			/// </summary>
			public override string ToString()
			{
				string prefix = string.Empty;

				switch (this.State)
				{
					case LibraryState.New:
						prefix = "+";
						break;
					case LibraryState.Renamed:
						prefix = "*";
						break;
				}
				
				return string.Format("{0}{1}", DisplayText, prefix);
			}
		}
	}
}
