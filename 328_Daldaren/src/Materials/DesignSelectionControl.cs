/*
 * Provides a drop-down editor panel that hosts a child material-selection control, a combo box of
 * consider lists and an optional advanced panel with a checklist of materials. The constructor
 * places the child control, fills and preselects the combo box, and only then attaches the change
 * handlers. OnLoad fills the checklist and pushes the checked set to the child. After that, every
 * checklist change (single check, Select All, Select None, list change) rebuilds the filtered set
 * and passes it to the child through SetFilteredMaterials. OK and Cancel record the result and
 * close the editor service's drop-down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LormeNix.Utilities;

namespace Daldaren.Materials
{
	public class DesignSelectionControl : UserControl
	{
		/// <summary>
		/// Button captions: the "&gt;&gt;" caption is shown while the advanced panel is open and
		/// clicking hides it; the "&lt;&lt;" caption is shown while it is closed.
		/// </summary>
		private const string _hideAdvanced = "Advanced >>";
		private const string _showAdvanced = "<< Advanced";

		/// <summary>
		/// Starts as Cancel, so the drop-down closing without OnOK being called reads as a cancel.
		/// </summary>
		private DialogResult _dialogResult = DialogResult.Cancel;
		
		private IChildDesignSelectionControl _childControl = null;
		private IWindowsFormsEditorService _edSvc = null;
		private IFacilityAccessor _facilityAccessor = null;

		public static Color SelectedColor = Color.FromArgb(130, 165, 255);
		public static Color ClickedColor = Color.FromArgb(224, 197, 1); 
		public static Color DisabledCell = Color.LightGray;

		/// <summary>
		/// Gets the DialogResult for this control.</summary>
		///
		public DialogResult DialogResult
		{
			get {return _dialogResult;}
		}

		// Required designer variable.
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox _groupBoxAdvanced;
		private System.Windows.Forms.Button _buttonSelectNone;
		private System.Windows.Forms.Button _buttonSelectAll;
		private System.Windows.Forms.ColumnHeader _columnHeaderMaterial;
		private System.Windows.Forms.Button _buttonAdvanced;
		private System.Windows.Forms.Button _buttonCancel;
		private System.Windows.Forms.Label _labelMaterial;
		private System.Windows.Forms.Label _labelConsiderList;
		private System.Windows.Forms.ComboBox _comboBoxConsiderList;
		private System.Windows.Forms.ListView _listViewAdvanced;
		private System.Windows.Forms.TextBox _textBoxSelectedMaterial;
		private System.Windows.Forms.Button _buttonOk;
		private System.Windows.Forms.Panel _panelChildControl;
		private System.Windows.Forms.Panel _panelAdvanced;
		private System.Windows.Forms.Panel _panelBasic;

		/// <summary>
		/// Builds only the designer layout; no child control, editor service or consider lists are
		/// set up.
		/// </summary>
		public DesignSelectionControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructor. Note: _childControl.SelectedConsiderList and 
		/// _childControl.SelectedMaterial must be set before the control is
		/// constructed.</summary>
		///
		public DesignSelectionControl(IChildDesignSelectionControl childControl,
			IWindowsFormsEditorService edSvc, IFacilityAccessor facilityAcc)
		{
			// Stored before InitializeComponent so the fields are in place when the layout is
			// built and the child is added below.
			_childControl = childControl;
			_edSvc = edSvc;
			
			InitializeComponent();
			SuspendLayout();
			this.BackColor = System.Drawing.SystemColors.Control;				

			// add child control
			_panelChildControl.Controls.Add((Control)(object)_childControl);
			// Keeps the read-only text box in step with whatever the child control selects.
			_childControl.SelectedMaterialChanged += 
				new System.EventHandler(OnSelectedMaterialChanged);
			_textBoxSelectedMaterial.Text = _childControl.SelectedMaterialDisplayName;

			_facilityAccessor = facilityAcc;

			// fill consider lists
			foreach(ConsiderList considerList in DataMap.GetConsiderLists(_facilityAccessor).GetConsiderLists(
                _childControl.AppCat))
			{
                // Lists whose materials are all Miscellaneous, or that are empty, are left out of
                // the combo box.
                if (ValidConsiderList(considerList))
                {
                    _comboBoxConsiderList.Items.Add(considerList);
                }
			}
			// Combo items are matched by ID, not by reference. If the child's current list was
			// filtered out above, it is appended so it can still be shown as selected.
			ConsiderList consList = _childControl.SelectedConsiderList;
			if(consList != null)
			{
				bool foundSelectedConsList = false;
				foreach(ConsiderList cl in _comboBoxConsiderList.Items)
				{
					if(cl.ID == consList.ID)
					{
						_comboBoxConsiderList.SelectedItem = cl;
						foundSelectedConsList = true;
						break;
					}

				}
				if(!foundSelectedConsList)
				{
					int index = _comboBoxConsiderList.Items.Add(consList);
					_comboBoxConsiderList.SelectedIndex = index;
				}
			}
			else if(_comboBoxConsiderList.Items.Count > 0)
			{
				// see if there is a consider list that contains the selected material
				bool foundCLContainingSelMat = false;
				// No current list: pick the first listed one that licenses the selected material,
				// else the first item. For example, with lists X and Y where only Y contains the
				// material, Y is selected.
				InventoryMaterial selMat = (InventoryMaterial)_childControl.SelectedMaterial;
				if(selMat != null)
				{
					foreach(ConsiderList cl in _comboBoxConsiderList.Items)
					{
						if(cl.ContainsLicensedMaterial(selMat))
						{
							foundCLContainingSelMat = true;
							_comboBoxConsiderList.SelectedItem = cl;
							break;
						}
					}
				}

				if(!foundCLContainingSelMat)
					_comboBoxConsiderList.SelectedIndex = 0;
			}
			else
				_comboBoxConsiderList.SelectedIndex = -1;

			// Always opens in the compact layout, sized to the basic panel alone.
			HideAdvancedPanel();

			// Handlers are attached only after the initial selection, so setting SelectedItem
			// above does not run OnSelectedConsiderListChanged before the checklist exists.
			_comboBoxConsiderList.SelectedIndexChanged +=
				new EventHandler(OnSelectedConsiderListChanged);
			_listViewAdvanced.ItemChecked +=
				new ItemCheckedEventHandler(OnMaterialChecked);

			ResumeLayout();
		}

		/// <summary>
		/// Called when the advanced control is loaded.  Note: if _childControl.SelectedConsiderList
		/// points to a different ConsiderList instance than _childControl.OriginalConsideredMaterials
		/// then that ConsiderList must contain a consistent subset of materials.  E.g., if
		/// a ConsiderList is iterated over the ConsideredMaterials for a product, those materials
		/// will be returned in the order that they are contained in the order of the ConsiderList.
		/// This property directly affects the placement color in the framing model.</summary>
		///
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			ConsiderList considerList = _comboBoxConsiderList.SelectedItem as ConsiderList;
			if(considerList != null)
			{
				// Detached so each Checked = true set inside FilterMaterials does not fire
				// OnMaterialChecked and call SetFilteredMaterials once per item.
				_listViewAdvanced.ItemChecked -= new ItemCheckedEventHandler(OnMaterialChecked);
				FillMaterialList(considerList);
				FilterMaterials(considerList, _childControl.OriginalConsideredMaterials);
				_listViewAdvanced.ItemChecked += new ItemCheckedEventHandler(OnMaterialChecked);
			}
		}

		/// <summary>
		/// Checks every listed material whose ID is in consideredMaterials and sends those, in
		/// checklist order, to the child. Materials hidden by FillMaterialList are never included.
		/// For example, with A, B, C shown and {C, A} considered, A and C are checked and [A, C] is
		/// sent.
		/// </summary>
		private void FilterMaterials(ConsiderList considerList, 
			InventoryMaterials consideredMaterials)
		{
			System.Collections.Generic.List<InventoryMaterial> consideredList = 
				new System.Collections.Generic.List<InventoryMaterial>();
			foreach(ListViewItem listItem in _listViewAdvanced.Items)
			{
				InventoryMaterial material = (InventoryMaterial)listItem.Tag;
				if(consideredMaterials.Contains(material.ID))
				{
					consideredList.Add(material);
					listItem.Checked = true;
				}
			}
			_listViewAdvanced.Columns[0].AutoResize(
				ColumnHeaderAutoResizeStyle.ColumnContent);

			// Always set filtered materials
			_childControl.SetFilteredMaterials(considerList, 
				new InventoryMaterials(consideredList.ToArray()));
		}

		/// <summary>
		/// Moves the basic panel to the origin and shrinks the control to its size (428 by 296 from
		/// the designer layout).
		/// </summary>
		private void HideAdvancedPanel()
		{
			SuspendLayout();

			_panelAdvanced.Visible = false;
			_panelBasic.Visible = false;

			_panelBasic.Location = new Point(0, 0);
			Size = _panelBasic.Size;

			_panelBasic.Visible = true;

			_buttonAdvanced.Text = _showAdvanced;

			ResumeLayout();
		}

		/// <summary>
		/// Widens the control to hold both panels side by side: 296 + 428 = 724 wide, with the
		/// basic panel shifted right by 296.
		/// </summary>
		private void ShowAdvancedPanel()
		{
			SuspendLayout();
			_listViewAdvanced.ItemChecked -= new ItemCheckedEventHandler(OnMaterialChecked);

			_buttonAdvanced.Text = _hideAdvanced;

			_panelBasic.Visible = false;

			Size = new Size(_panelAdvanced.Size.Width + _panelBasic.Size.Width, _panelBasic.Size.Height);
			_panelBasic.Location = new Point(_panelAdvanced.Size.Width, 0);

			_panelBasic.Visible = true;
			_panelAdvanced.Visible = true;

			_listViewAdvanced.ItemChecked += new ItemCheckedEventHandler(OnMaterialChecked);

			ResumeLayout();
		}

		/// <summary>
		/// Returns true at the first material that is not Miscellaneous.
		/// </summary>
		private bool ValidConsiderList(ConsiderList considerList)
		{
			foreach (InventoryMaterial invMaterial in considerList.InternalLicensedMaterials)
			{
                if (invMaterial.MaterialCategory != MaterialCategory.Miscellaneous)
                {
                    return true;
                }
			}
			return false;
		}

		/// <summary>
		/// Rebuilds the checklist from scratch. Each item's Tag holds its InventoryMaterial, which
		/// the check handlers read back. An item is shown when there is no child, no filter, or the
		/// filter reports it visible.
		/// </summary>
		private void FillMaterialList(ConsiderList considerList)
		{
			_listViewAdvanced.Items.Clear();
			foreach(InventoryMaterial licMaterial in considerList.InternalLicensedMaterials)
			{
				if(_childControl==null || 
					(_childControl.MaterialSelectionFilter==null ||
					_childControl.MaterialSelectionFilter.IsMaterialVisible(licMaterial)))
				{
					ListViewItem listItem = new ListViewItem(licMaterial.Name);
					listItem.Tag = licMaterial;
					_listViewAdvanced.Items.Add(listItem);
				}
			}
		}

		private void OnSelectedMaterialChanged(object sender, EventArgs e)
		{
			_textBoxSelectedMaterial.Text = _childControl.SelectedMaterialDisplayName;
		}

		/// <summary>
		/// Toggles based on the advanced panel's current visibility, which also flips the button
		/// caption.
		/// </summary>
		private void OnAdvanced(object sender, EventArgs e)
		{
			if(_panelAdvanced.Visible)
				HideAdvancedPanel();
			else
				ShowAdvancedPanel();
		}

		/// <summary>
		/// Checks every visible item with the handler detached, then sends the whole list in one
		/// call. The list passed is the child's SelectedConsiderList, not the combo box selection.
		/// </summary>
		private void OnSelectAll(object sender, EventArgs e)
		{
			System.Collections.Generic.List<InventoryMaterial> consideredList = 
				new System.Collections.Generic.List<InventoryMaterial>();
			_listViewAdvanced.BeginUpdate();
			_listViewAdvanced.ItemChecked -= new ItemCheckedEventHandler(OnMaterialChecked);
			foreach(ListViewItem listViewItem in _listViewAdvanced.Items)
			{
				listViewItem.Checked = true;
				consideredList.Add((InventoryMaterial)listViewItem.Tag);
			}
			_listViewAdvanced.ItemChecked += new ItemCheckedEventHandler(OnMaterialChecked);
			_listViewAdvanced.EndUpdate();

			_childControl.SetFilteredMaterials(_childControl.SelectedConsiderList, 
				new InventoryMaterials(consideredList.ToArray()));
		}

		/// <summary>
		/// Unchecks everything in one pass and sends an empty material set.
		/// </summary>
		private void OnSelectNone(object sender, EventArgs e)
		{
			_listViewAdvanced.BeginUpdate();
			_listViewAdvanced.ItemChecked -= new ItemCheckedEventHandler(OnMaterialChecked);
			foreach(ListViewItem listViewItem in _listViewAdvanced.Items)
			{
				listViewItem.Checked = false;
			}
			_listViewAdvanced.ItemChecked += new ItemCheckedEventHandler(OnMaterialChecked);
			_listViewAdvanced.EndUpdate();

			_childControl.SetFilteredMaterials(_childControl.SelectedConsiderList, 
				new InventoryMaterials(new InventoryMaterial[0]));
		}

		/// <summary>
		/// This combobox filters out materials from the Material list. It also needs
		/// to appropiately select all materials from its selection (2D view).
		/// Note: the ConsiderList meant for a given selection is stored in SelectedConsiderList
		/// in IMemberTypeDisplay.</summary>
		///
		private void OnSelectedConsiderListChanged(object sender, EventArgs e)
		{
			// A null selection returns at once and leaves the checklist unchanged.
			ConsiderList newSelectedConsiderList = _comboBoxConsiderList.SelectedItem as ConsiderList;
			if(newSelectedConsiderList == null)
				return;

			_listViewAdvanced.ItemChecked -= new ItemCheckedEventHandler(OnMaterialChecked);
			FillMaterialList(newSelectedConsiderList);

			InventoryMaterials filteredMaterials;
			// Returning to the child's own list restores its original considered materials. Any
			// other list starts with all its licensed materials considered, so every visible item
			// ends up checked.
			if(newSelectedConsiderList.ID == _childControl.SelectedConsiderList.ID)
				filteredMaterials = _childControl.OriginalConsideredMaterials;
			else
			{
				System.Collections.Generic.List<InventoryMaterial> list = 
					new System.Collections.Generic.List<InventoryMaterial>();
				foreach(InventoryMaterial invMaterial in newSelectedConsiderList.InternalLicensedMaterials)
					list.Add(invMaterial);
				
				filteredMaterials = new InventoryMaterials(list.ToArray());
			}
			FilterMaterials(newSelectedConsiderList, filteredMaterials);
			_listViewAdvanced.ItemChecked += new ItemCheckedEventHandler(OnMaterialChecked);
		}

		/// <summary>
		/// Rebuilds the set from all checked items rather than from just the one in e, so the child
		/// always receives the full current selection.
		/// </summary>
		private void OnMaterialChecked(object sender, ItemCheckedEventArgs e)
		{
			System.Collections.Generic.List<InventoryMaterial> consideredList = 
				new System.Collections.Generic.List<InventoryMaterial>();
			foreach(ListViewItem listItem in _listViewAdvanced.Items)
			{
				if(listItem.Checked)
				{
					InventoryMaterial material = (InventoryMaterial)listItem.Tag;
					consideredList.Add(material);
				}
			}
			_childControl.SetFilteredMaterials(_childControl.SelectedConsiderList, 
				new InventoryMaterials(consideredList.ToArray()));
		}

		private void OnOK(object sender, EventArgs e)
		{
			_dialogResult = DialogResult.OK;
			// The editor service is null when the parameterless constructor was used, so closing
			// is skipped.
			if(_edSvc != null)
				_edSvc.CloseDropDown();
		}

		private void OnCancel(object sender, EventArgs e)
		{
			_dialogResult = DialogResult.Cancel;
			if(_edSvc != null)
				_edSvc.CloseDropDown();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer's component container only on explicit disposal, not from a
			// finalizer.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._groupBoxAdvanced = new System.Windows.Forms.GroupBox();
			this._buttonSelectNone = new System.Windows.Forms.Button();
			this._buttonSelectAll = new System.Windows.Forms.Button();
			this._listViewAdvanced = new System.Windows.Forms.ListView();
			this._columnHeaderMaterial = new System.Windows.Forms.ColumnHeader();
			this._buttonAdvanced = new System.Windows.Forms.Button();
			this._buttonCancel = new System.Windows.Forms.Button();
			this._buttonOk = new System.Windows.Forms.Button();
			this._labelMaterial = new System.Windows.Forms.Label();
			this._labelConsiderList = new System.Windows.Forms.Label();
			this._comboBoxConsiderList = new System.Windows.Forms.ComboBox();
			this._textBoxSelectedMaterial = new System.Windows.Forms.TextBox();
			this._panelChildControl = new System.Windows.Forms.Panel();
			this._panelAdvanced = new System.Windows.Forms.Panel();
			this._panelBasic = new System.Windows.Forms.Panel();
			this._groupBoxAdvanced.SuspendLayout();
			this._panelAdvanced.SuspendLayout();
			this._panelBasic.SuspendLayout();
			this.SuspendLayout();
			// 
			// _groupBoxAdvanced
			// 
			this._groupBoxAdvanced.Controls.Add(this._buttonSelectNone);
			this._groupBoxAdvanced.Controls.Add(this._buttonSelectAll);
            this._groupBoxAdvanced.Controls.Add(this._listViewAdvanced);
            this._groupBoxAdvanced.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._groupBoxAdvanced.Location = new System.Drawing.Point(4, 8);
			this._groupBoxAdvanced.Name = "_groupBoxAdvanced";
			this._groupBoxAdvanced.Size = new System.Drawing.Size(289, 285);
			this._groupBoxAdvanced.TabIndex = 20;
			this._groupBoxAdvanced.TabStop = false;
			this._groupBoxAdvanced.Text = "Material Filter";
			// 
			// _buttonSelectNone
			// 
			this._buttonSelectNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._buttonSelectNone.Location = new System.Drawing.Point(89, 260);
			this._buttonSelectNone.Name = "_buttonSelectNone";
			this._buttonSelectNone.Size = new System.Drawing.Size(75, 23);
			this._buttonSelectNone.TabIndex = 14;
			this._buttonSelectNone.Text = "Select None";
			this._buttonSelectNone.Click += new System.EventHandler(this.OnSelectNone);
			// 
			// _buttonSelectAll
			// 
			this._buttonSelectAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._buttonSelectAll.Location = new System.Drawing.Point(8, 260);
			this._buttonSelectAll.Name = "_buttonSelectAll";
			this._buttonSelectAll.Size = new System.Drawing.Size(75, 23);
			this._buttonSelectAll.TabIndex = 13;
			this._buttonSelectAll.Text = "Select All";
			this._buttonSelectAll.Click += new System.EventHandler(this.OnSelectAll);
			// 
			// _listViewAdvanced
			// 
			this._listViewAdvanced.CheckBoxes = true;
			this._listViewAdvanced.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
															  this._columnHeaderMaterial});
			this._listViewAdvanced.GridLines = true;
			this._listViewAdvanced.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this._listViewAdvanced.HideSelection = false;
			this._listViewAdvanced.Location = new System.Drawing.Point(8, 18);
			this._listViewAdvanced.MultiSelect = false;
			this._listViewAdvanced.Name = "_listViewAdvanced";
			this._listViewAdvanced.Size = new System.Drawing.Size(273, 237);
			this._listViewAdvanced.TabIndex = 12;
			this._listViewAdvanced.UseCompatibleStateImageBehavior = false;
			this._listViewAdvanced.View = System.Windows.Forms.View.Details;
			// 
			// _columnHeaderMaterial
			// 
			this._columnHeaderMaterial.Text = "Material";
			this._columnHeaderMaterial.Width = 152;
			// 
			// _buttonAdvanced
			// 
			this._buttonAdvanced.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._buttonAdvanced.Location = new System.Drawing.Point(6, 268);
			this._buttonAdvanced.Name = "_buttonAdvanced";
			this._buttonAdvanced.Size = new System.Drawing.Size(104, 23);
			this._buttonAdvanced.TabIndex = 19;
			this._buttonAdvanced.Text = "<< Advanced";
			this._buttonAdvanced.Click += new System.EventHandler(this.OnAdvanced);
			// 
			// _buttonCancel
			// 
			this._buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._buttonCancel.Location = new System.Drawing.Point(341, 268);
			this._buttonCancel.Name = "_buttonCancel";
			this._buttonCancel.Size = new System.Drawing.Size(75, 23);
			this._buttonCancel.TabIndex = 18;
			this._buttonCancel.Text = "Cancel";
			this._buttonCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// _buttonOk
			// 
			this._buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._buttonOk.Location = new System.Drawing.Point(260, 268);
			this._buttonOk.Name = "_buttonOk";
			this._buttonOk.Size = new System.Drawing.Size(75, 23);
			this._buttonOk.TabIndex = 17;
			this._buttonOk.Text = "OK";
			this._buttonOk.Click += new System.EventHandler(this.OnOK);
			// 
			// _labelMaterial
			// 
			this._labelMaterial.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._labelMaterial.Location = new System.Drawing.Point(-5, 30);
			this._labelMaterial.Name = "_labelMaterial";
			this._labelMaterial.Size = new System.Drawing.Size(92, 15);
			this._labelMaterial.TabIndex = 15;
			this._labelMaterial.Text = "Material Selection";
			this._labelMaterial.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _labelConsiderList
			// 
			this._labelConsiderList.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._labelConsiderList.Location = new System.Drawing.Point(0, 8);
			this._labelConsiderList.Name = "_labelConsiderList";
			this._labelConsiderList.Size = new System.Drawing.Size(87, 15);
			this._labelConsiderList.TabIndex = 14;
			this._labelConsiderList.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.MM_Label_ConsiderList);
			this._labelConsiderList.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _comboBoxConsiderList
			// 
			this._comboBoxConsiderList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboBoxConsiderList.Location = new System.Drawing.Point(93, 3);
			this._comboBoxConsiderList.Name = "_comboBoxConsiderList";
			this._comboBoxConsiderList.Size = new System.Drawing.Size(323, 21);
			this._comboBoxConsiderList.TabIndex = 13;
			// 
			// _textBoxSelectedMaterial
			// 
			this._textBoxSelectedMaterial.Cursor = System.Windows.Forms.Cursors.No;
			this._textBoxSelectedMaterial.Location = new System.Drawing.Point(93, 28);
			this._textBoxSelectedMaterial.Name = "_textBoxSelectedMaterial";
			this._textBoxSelectedMaterial.ReadOnly = true;
			this._textBoxSelectedMaterial.Size = new System.Drawing.Size(323, 20);
			this._textBoxSelectedMaterial.TabIndex = 16;
			// 
			// _panelChildControl
			// 
			this._panelChildControl.Location = new System.Drawing.Point(1, 50);
			this._panelChildControl.Name = "_panelChildControl";
			this._panelChildControl.Size = new System.Drawing.Size(415, 213);
			this._panelChildControl.TabIndex = 21;
			// 
			// _panelAdvanced
			// 
			this._panelAdvanced.Controls.Add(this._groupBoxAdvanced);
			this._panelAdvanced.Location = new System.Drawing.Point(0, 0);
			this._panelAdvanced.Name = "_panelAdvanced";
			this._panelAdvanced.Size = new System.Drawing.Size(296, 296);
			this._panelAdvanced.TabIndex = 22;
			// 
			// _panelBasic
			// 
			this._panelBasic.Controls.Add(this._panelChildControl);
			this._panelBasic.Controls.Add(this._buttonAdvanced);
			this._panelBasic.Controls.Add(this._buttonCancel);
			this._panelBasic.Controls.Add(this._buttonOk);
			this._panelBasic.Controls.Add(this._labelMaterial);
			this._panelBasic.Controls.Add(this._labelConsiderList);
			this._panelBasic.Controls.Add(this._comboBoxConsiderList);
			this._panelBasic.Controls.Add(this._textBoxSelectedMaterial);
			this._panelBasic.Location = new System.Drawing.Point(296, 0);
			this._panelBasic.Name = "_panelBasic";
			this._panelBasic.Size = new System.Drawing.Size(428, 296);
			this._panelBasic.TabIndex = 23;
			// 
			// DesignSelectionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._panelAdvanced);
			this.Controls.Add(this._panelBasic);
			this.Name = "DesignSelectionControl";
			this.Size = new System.Drawing.Size(724, 296);
			this._groupBoxAdvanced.ResumeLayout(false);
			this._panelAdvanced.ResumeLayout(false);
			this._panelBasic.ResumeLayout(false);
			this._panelBasic.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
