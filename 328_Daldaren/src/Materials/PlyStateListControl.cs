/*
 * Shows a header row (a material label, an optional Flat checkbox and five ply column labels)
 * above a scrolling panel with one PlyStateControl row per material. InitializeControl stores the
 * Flat-box flag, the override flag and the spacing byte, and UpdateItems reads them when it builds
 * rows, so it should be called first. UpdateItems disposes the old rows, then builds rows from
 * PlyStateListItem values, stacked 17 pixels apart. It wires each row's five events to handlers
 * that re-raise them with the spacing byte appended. The other public methods find rows by
 * material ID, or loop over all rows, and forward the call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.MainWindow.Interfaces;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for PlyStateListControl.
	/// </summary>
	internal class PlyStateListControl : UserControl
	{
		#region Variables

		/// <summary>
		/// Owns the image list created in InitializeComponent and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel _panelFlat;
		private System.Windows.Forms.CheckBox _checkBoxFlat;
		private System.Windows.Forms.ImageList _imageListMaterialSelector;
		private System.Windows.Forms.Label _labelMaterial;
		private System.Windows.Forms.Label _labelOnePly;
		private System.Windows.Forms.Label _labelTwoPly;
		private System.Windows.Forms.Label _labelThreePly;
		private System.Windows.Forms.Label _labelFourPly;
		private System.Windows.Forms.Label _labelFivePly;
		private System.Windows.Forms.Panel _panelMaterials;
		private System.Windows.Forms.Panel _panelHeader;
		/// <summary>
		/// Holds exactly the array last passed to UpdateItems and is null before the first call; it
		/// can hold more items than there are rows.
		/// </summary>
		private PlyStateListItem[]	  _plyStateListItems;
		/// <summary>
		/// Not used for layout here; it is only passed on as the last argument of every re-raised
		/// event.
		/// </summary>
		private byte				  _spacing;
		private bool				  _showFlatBox;         //  should this control hide the FLAT checkbox?
		private bool				  _overrideDesign;			//  this property is used to determine if the overlay icons should be shown for a layout

		#endregion

		#region Delegates

		/// <summary>
		/// The row delegate's arguments with the stored spacing byte added at the end.
		/// </summary>
		public delegate void PlyStateListDelegate(PlyStateControl plyStateControl, Label labelControl, byte ply, byte spacing);

		#endregion

		#region Events

		public event PlyStateListDelegate ShowReportEvent;
			
		public event PlyStateListDelegate ShowSummaryEvent;
			
		public event PlyStateListDelegate SingleClickEvent;
			
		public event PlyStateListDelegate DoubleClickEvent;
			
		public event PlyStateListDelegate FlatClickEvent;

		#endregion

		#region Properties
		public PlyStateListItem[] PlyStateListItems
		{
			get 
			{
				return _plyStateListItems;
			}
		}

		public byte Spacing
		{
			get 
			{
				return _spacing;
			}
		}
	
		/// <summary>
		/// Updates existing rows at once; rows built later get the stored value through the
		/// PlyStateControl constructor in UpdateItems.
		/// </summary>
		public bool OverrideDesign
		{
			set
			{
				_overrideDesign = value;
				foreach (PlyStateControl stateControl in _panelMaterials.Controls)
				{
					stateControl.OverrideDesign = _overrideDesign;
				}
			}
		}

		#endregion

		#region Constructors

		public PlyStateListControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// With showFlatBox false the material label takes over the hidden Flat column, so its
		/// width of 148 grows by the panel's 45 to 193, reaching the 1PLY label at x=192.
		/// </summary>
		public void InitializeControl(bool showFlatBox, bool overrideDesign, byte spacing)
		{
			_showFlatBox = showFlatBox;
			_overrideDesign = overrideDesign;
			_spacing = spacing;

			SuspendLayout();

			//  if we aren't showing the "Flat" checkbox, hide the checkbox and resize _labelMaterial
			if (!_showFlatBox)
			{
				_panelFlat.Visible = false;
				_labelMaterial.Size = new Size(_labelMaterial.Size.Width + _panelFlat.Size.Width, _labelMaterial.Size.Height);
			}

			ResumeLayout();
		}

		/// <summary>
		/// A null items array throws when the foreach starts, after the array has already been
		/// stored.
		/// </summary>
		public void UpdateItems(PlyStateListItem[] items, PlyFlag selectedPlies)
		{
			_plyStateListItems = items;

			SuspendLayout();

			// Walks backward because a disposed row leaves the Controls collection, which would
			// shift the indices of the rows after it.
			for (int i = _panelMaterials.Controls.Count - 1; i >= 0; i--)
			{
				PlyStateControl stateControl = (PlyStateControl)_panelMaterials.Controls[i];
				stateControl.Dispose();
			}

			_panelMaterials.Controls.Clear();

			// AutoScroll is switched back on only after the loop, so the scroll range is worked
			// out against the finished set of rows.
			_panelMaterials.AutoScroll = false;

			//  start controls at x=0, y=0
			int x = 0;
			int y = 0;
			int count = 0;

			//  recreate the control
			foreach (PlyStateListItem item in _plyStateListItems)
			{
				PlyStateControl plyStateControl = new PlyStateControl(_imageListMaterialSelector, item.Material, item.IsFlat,
												item.PlyStatusPairs, selectedPlies, _showFlatBox, _overrideDesign);

				// x stays 0, so the row built from the third item sits at (0, 34).
				plyStateControl.Location = new Point(x,y);
				plyStateControl.PlyShowReportEvent+= new PlyStateControl.PlyStateDelegate(OnShowReport);
				plyStateControl.PlyShowSummaryEvent += new PlyStateControl.PlyStateDelegate(OnShowSummary);
				plyStateControl.PlySingleClickEvent+= new PlyStateControl.PlyStateDelegate(OnPlySingleClick);
				plyStateControl.PlyDoubleClickEvent+= new PlyStateControl.PlyStateDelegate(OnPlyDoubleClick);
				plyStateControl.FlatClickEvent += new PlyStateControl.PlyStateDelegate(OnFlatClick);

				_panelMaterials.Controls.Add(plyStateControl);

				//  move down the next line
				y += 17;

				//  add counter - since shifting down doesn't set x or y back to 0, we don't want to overrun the bounds of this control
				count++;
				// Stops after the 120th row is added, so at most 120 rows are shown even though
				// PlyStateListItems keeps every item passed in.
				if (count >= 120)
				{
					break;
				}
			}

			_panelMaterials.AutoScroll = true;

			ResumeLayout();
		}

		/// <summary>
		/// Clears the selection on every row currently built.
		/// </summary>
		public void Unselect()
		{
			foreach (PlyStateControl plyStateControl in _panelMaterials.Controls)
			{
				plyStateControl.Unselect();
			}
		}

		/// <summary>
		/// Only the first row whose material ID matches gets the click. If no row matches, nothing
		/// happens, which includes items beyond the 120th that have no row.
		/// </summary>
		public void PlySingleClick(InventoryMaterial materialClicked, byte plyClicked)
		{
			foreach (PlyStateControl plyStateControl in _panelMaterials.Controls)
			{
				if (plyStateControl.Material.ID == materialClicked.ID)
				{
					plyStateControl.PlySingleClick(plyClicked);
					return;
				}
			}
		}

		/// <summary>
		/// Uses the same first-match lookup by material ID as PlySingleClick.
		/// </summary>
		public void PlyDoubleClick(InventoryMaterial materialSelected, byte plySelected)
		{
			foreach (PlyStateControl plyStateControl in _panelMaterials.Controls)
			{
				if (plyStateControl.Material.ID == materialSelected.ID)
				{
					plyStateControl.PlyDoubleClick(plySelected);
					return;
				}
			}
		}

		/// <summary>
		/// Pushes the same ply flags to every row, with no ID matching.
		/// </summary>
		public void SetSelectedPlies(PlyFlag selectedPlies)
		{
			foreach (PlyStateControl plyStateControl in _panelMaterials.Controls)
			{
				plyStateControl.SetSelectedPlies(selectedPlies);
			}
		}

		#endregion

		#region Event proxies

		/// <summary>
		/// Wired to the header Flat checkbox in InitializeComponent; it sets that state on every
		/// row now in the panel, and rows built later are not affected.
		/// </summary>
		private void OnAllFlatChanged(object sender, EventArgs e)
		{
			bool flat = (bool)_checkBoxFlat.Checked;
			foreach (PlyStateControl plyStateControl in _panelMaterials.Controls)
			{
				plyStateControl.SetFlatCheckBox(flat);
			}
		}

		/// <summary>
		/// Does nothing when nobody subscribes; otherwise the row's arguments pass through
		/// unchanged plus _spacing. The four handlers below follow the same pattern.
		/// </summary>
		private void OnShowReport(PlyStateControl plyStateControl, Label labelControl, byte ply)
		{
			if (ShowReportEvent !=null)
			{
				ShowReportEvent(plyStateControl, labelControl, ply, _spacing);
			}
		}

		private void OnShowSummary(PlyStateControl plyStateControl, Label labelControl, byte ply)
		{
			if (ShowSummaryEvent != null)
			{
				ShowSummaryEvent(plyStateControl, labelControl, ply, _spacing);
			}
		}

		private void OnPlySingleClick(PlyStateControl plyStateControl, Label labelControl, byte ply)
		{
			if (SingleClickEvent !=null)
			{
				SingleClickEvent(plyStateControl, labelControl, ply, _spacing);
			}
		}

		private void OnPlyDoubleClick(PlyStateControl plyStateControl, Label labelControl, byte ply)
		{
			if (DoubleClickEvent != null)
			{
				DoubleClickEvent(plyStateControl, labelControl, ply, _spacing);
			}
		}

		private void OnFlatClick(PlyStateControl plyStateControl, Label labelControl, byte ply)
		{
			if (FlatClickEvent != null)
			{
				FlatClickEvent(plyStateControl, labelControl, ply, _spacing);
			}
		}

		#endregion	

		#region Private Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on an explicit Dispose, not from a finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlyStateListControl));
            this._panelMaterials = new System.Windows.Forms.Panel();
            this._panelFlat = new System.Windows.Forms.Panel();
            this._checkBoxFlat = new System.Windows.Forms.CheckBox();
            this._imageListMaterialSelector = new System.Windows.Forms.ImageList(this.components);
            this._labelFivePly = new System.Windows.Forms.Label();
            this._labelFourPly = new System.Windows.Forms.Label();
            this._labelThreePly = new System.Windows.Forms.Label();
            this._labelTwoPly = new System.Windows.Forms.Label();
            this._labelMaterial = new System.Windows.Forms.Label();
            this._labelOnePly = new System.Windows.Forms.Label();
            this._panelHeader = new System.Windows.Forms.Panel();
            this._panelFlat.SuspendLayout();
            this._panelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelMaterials
            // 
            this._panelMaterials.AutoScroll = true;
            this._panelMaterials.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelMaterials.Location = new System.Drawing.Point(0, 16);
            this._panelMaterials.Name = "_panelMaterials";
            this._panelMaterials.Size = new System.Drawing.Size(370, 79);
            this._panelMaterials.TabIndex = 16;
            // 
            // _panelFlat
            // 
            this._panelFlat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panelFlat.Controls.Add(this._checkBoxFlat);
            this._panelFlat.Location = new System.Drawing.Point(147, 0);
            this._panelFlat.Name = "_panelFlat";
            this._panelFlat.Size = new System.Drawing.Size(45, 16);
            this._panelFlat.TabIndex = 15;
            // 
            // _checkBoxFlat
            // 
            this._checkBoxFlat.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this._checkBoxFlat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._checkBoxFlat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._checkBoxFlat.Location = new System.Drawing.Point(3, -1);
            this._checkBoxFlat.Name = "_checkBoxFlat";
            this._checkBoxFlat.Size = new System.Drawing.Size(46, 16);
            this._checkBoxFlat.TabIndex = 15;
            this._checkBoxFlat.Text = "Flat";
            this._checkBoxFlat.CheckedChanged += new System.EventHandler(this.OnAllFlatChanged);
            // 
            // _imageListMaterialSelector
            // 
            this._imageListMaterialSelector.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageListMaterialSelector.ImageStream")));
            this._imageListMaterialSelector.TransparentColor = System.Drawing.Color.Transparent;
            this._imageListMaterialSelector.Images.SetKeyName(0, "fancyPicker.undesigned.ico");
            this._imageListMaterialSelector.Images.SetKeyName(1, "fancyPicker.pass.ico");
            this._imageListMaterialSelector.Images.SetKeyName(2, "fancyPicker.fail.ico");
            this._imageListMaterialSelector.Images.SetKeyName(3, "fancyPicker.probablePass.ico");
            this._imageListMaterialSelector.Images.SetKeyName(4, "jobTree.designDesignOverride_overlay.ico");
            // 
            // _labelFivePly
            // 
            this._labelFivePly.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelFivePly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelFivePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelFivePly.Location = new System.Drawing.Point(320, 0);
            this._labelFivePly.Name = "_labelFivePly";
            this._labelFivePly.Size = new System.Drawing.Size(32, 16);
            this._labelFivePly.TabIndex = 9;
            this._labelFivePly.Text = "5PLY";
            this._labelFivePly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _labelFourPly
            // 
            this._labelFourPly.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelFourPly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelFourPly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelFourPly.Location = new System.Drawing.Point(288, 0);
            this._labelFourPly.Name = "_labelFourPly";
            this._labelFourPly.Size = new System.Drawing.Size(32, 16);
            this._labelFourPly.TabIndex = 8;
            this._labelFourPly.Text = "4PLY";
            this._labelFourPly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _labelThreePly
            // 
            this._labelThreePly.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelThreePly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelThreePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelThreePly.Location = new System.Drawing.Point(256, 0);
            this._labelThreePly.Name = "_labelThreePly";
            this._labelThreePly.Size = new System.Drawing.Size(32, 16);
            this._labelThreePly.TabIndex = 7;
            this._labelThreePly.Text = "3PLY";
            this._labelThreePly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _labelTwoPly
            // 
            this._labelTwoPly.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelTwoPly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelTwoPly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelTwoPly.Location = new System.Drawing.Point(224, 0);
            this._labelTwoPly.Name = "_labelTwoPly";
            this._labelTwoPly.Size = new System.Drawing.Size(32, 16);
            this._labelTwoPly.TabIndex = 6;
            this._labelTwoPly.Text = "2PLY";
            this._labelTwoPly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _labelMaterial
            // 
            this._labelMaterial.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelMaterial.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelMaterial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelMaterial.Location = new System.Drawing.Point(0, 0);
            this._labelMaterial.Name = "_labelMaterial";
            this._labelMaterial.Size = new System.Drawing.Size(148, 16);
            this._labelMaterial.TabIndex = 5;
            this._labelMaterial.Text = "Material";
            // 
            // _labelOnePly
            // 
            this._labelOnePly.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._labelOnePly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._labelOnePly.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelOnePly.Location = new System.Drawing.Point(192, 0);
            this._labelOnePly.Name = "_labelOnePly";
            this._labelOnePly.Size = new System.Drawing.Size(32, 16);
            this._labelOnePly.TabIndex = 5;
            this._labelOnePly.Text = "1PLY";
            this._labelOnePly.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _panelHeader
            // 
            this._panelHeader.Controls.Add(this._labelMaterial);
            this._panelHeader.Controls.Add(this._labelThreePly);
            this._panelHeader.Controls.Add(this._panelFlat);
            this._panelHeader.Controls.Add(this._labelTwoPly);
            this._panelHeader.Controls.Add(this._labelFourPly);
            this._panelHeader.Controls.Add(this._labelFivePly);
            this._panelHeader.Controls.Add(this._labelOnePly);
            this._panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelHeader.Location = new System.Drawing.Point(0, 0);
            this._panelHeader.Name = "_panelHeader";
            this._panelHeader.Size = new System.Drawing.Size(370, 16);
            this._panelHeader.TabIndex = 17;
            // 
            // PlyStateListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this._panelMaterials);
            this.Controls.Add(this._panelHeader);
            this.Name = "PlyStateListControl";
            this.Size = new System.Drawing.Size(370, 95);
            this._panelFlat.ResumeLayout(false);
            this._panelHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#endregion
	}

	/// <summary>
	/// A read-only record of one row's input, consumed by UpdateItems; it keeps the references it
	/// is given, so changes made to the pair array elsewhere show through.
	/// </summary>
	internal class PlyStateListItem
	{
		#region Variables

		private InventoryMaterial	_material;
		private bool				_isFlat;
		private PlyStatusPair[]     _plyStatusPairs;

		#endregion Variables

		#region Properties

		internal InventoryMaterial Material
		{
			get 
			{
				return _material;
			}
		}

		public bool IsFlat
		{
			get 
			{
				return _isFlat;
			}
		}

		public PlyStatusPair[] PlyStatusPairs
		{
			get 
			{
				return _plyStatusPairs;
			}
		}

		#endregion

		#region Constructors

		public PlyStateListItem(InventoryMaterial material, bool isFlat, PlyStatusPair[] plyStatusPairs)
		{
			_material = material;
			_isFlat = isFlat;
			_plyStatusPairs = plyStatusPairs;
		}

		/// <summary>
		/// Copies the three values out of a PlyDesignState; a null state throws on the first
		/// access.
		/// </summary>
		public PlyStateListItem(PlyDesignState state)
		{
			_material = state.Material;
			_isFlat = state.IsFlat;
			_plyStatusPairs = state.PlyStatusPairs;
		}

		#endregion
	}
}
