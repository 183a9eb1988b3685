/*
 * A Windows Forms row that shows one material's name, an optional "flat" check box and a status
 * label whose icon is picked by the material's status. Clicking or double-clicking the status
 * label, or choosing items from the label's context menu, raises events that pass this control and
 * the status label to subscribers. The subscriber then sets the label's highlight through
 * MaterialSingleClick, MaterialDoubleClick or Unselect. Disposing the control drops all event
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.Materials
{
  public class MaterialStateControl : UserControl
  {
    /// <summary>
    /// Each handler receives the row that raised the event and its status label, so it can anchor
    /// popups or recolor it.
    /// </summary>
    public delegate void MaterialStateDelegate(MaterialStateControl materialStateControl, Label labelControl);

    public event MaterialStateDelegate MaterialShowReportEvent;
    public event MaterialStateDelegate MaterialShowSummaryEvent;
    public event MaterialStateDelegate MaterialSingleClickEvent;
    public event MaterialStateDelegate MaterialDoubleClickEvent;

    private MaterialDesignState _materialDesignState;
    private bool _showFlatBox;

    private IContainer components;
    private Panel _panelName;
    private Label _labelMaterial;
    private Panel _panelFlat;
    private CheckBox _checkBoxFlat;
    private ContextMenu _contextMenu;
    private MenuItem _menuItemSelectMaterial;
    private MenuItem _menuItemShowReport;
    private MenuItem _menuItemDesignSummary;
    private ToolTip _toolTipMaterial;
    private ImageList _imageListMaterialSelector;
    private Label _labelStatus;

    public MaterialDesignState MaterialDesignState
    {
      get { return _materialDesignState; }
    }

    /// <summary>
    /// Leaves the design state null, so MaterialDesignState returns null for rows built this way.
    /// </summary>
    public MaterialStateControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Requires a non-null state with a non-null Material, since its name is read straight away.
    /// </summary>
    public MaterialStateControl(MaterialDesignState materialDesignState, bool showFlatBox)
    {
      _materialDesignState = materialDesignState;
      _showFlatBox = showFlatBox;
      InitializeComponent();
      SuspendLayout();
      _labelMaterial.Text = _materialDesignState.Material.Name;

      _checkBoxFlat.Checked = _materialDesignState.IsFlat;

      // Without the flat column, the name panel widens to cover it: 236 + 46 = 282 pixels wide,
      // keeping the 18-pixel height of the flat panel.
      if (!_showFlatBox)
      {
        _panelFlat.Visible = false;
        _panelName.Size = new Size(_panelName.Size.Width + _panelFlat.Size.Width, _panelFlat.Size.Height);
      }
      else
      {
        _checkBoxFlat.Checked = materialDesignState.IsFlat;
      }

      _labelStatus.ContextMenu = _contextMenu;
      _labelStatus.BackColor = Color.White;
      // The status enum's numeric value is used directly as an index into the label's image list.
      _labelStatus.ImageIndex = (int) _materialDesignState.Status;
      ResumeLayout();
    }

    public void SetFlatCheckBox(bool isFlat)
    {
      _checkBoxFlat.Checked = isFlat;
    }

    public void MaterialSingleClick()
    {
      // Only recolors the label; these colors come from DesignSelectionControl.
      _labelStatus.BackColor = DesignSelectionControl.ClickedColor;
    }

    public void MaterialDoubleClick()
    {
      _labelStatus.BackColor = DesignSelectionControl.SelectedColor;
    }

    public void Unselect()
    {
      _labelStatus.BackColor = Color.White;
    }

    private void OnShowDesignSummary(object sender, EventArgs e)
    {
      if (MaterialShowSummaryEvent != null)
        MaterialShowSummaryEvent(this, _labelStatus);
    }

    private void OnShowReport(object sender, EventArgs e)
    {
      if (MaterialShowReportEvent != null)
        MaterialShowReportEvent(this, _labelStatus);
    }

    /// <summary>
    /// The "Select Material" menu item raises the same event as double-clicking the status label.
    /// </summary>
    private void OnSelectMaterial(object sender, EventArgs e)
    {
      if (MaterialDoubleClickEvent != null)
        MaterialDoubleClickEvent(this, _labelStatus);
    }

    private void OnMaterialSingleClick(object sender, EventArgs e)
    {
      if (MaterialSingleClickEvent != null)
        MaterialSingleClickEvent(this, _labelStatus);
    }

    private void OnMaterialDoubleClick(object sender, EventArgs e)
    {
      if (MaterialDoubleClickEvent != null)
        MaterialDoubleClickEvent(this,_labelStatus);
    }

    private static void UnsubscribeEventHandlers(MaterialStateDelegate materialStateDelegate) 
    {
      if (materialStateDelegate == null) return;
	
      foreach (var del in materialStateDelegate.GetInvocationList()) 
      {
        if (del is MaterialStateDelegate) 
        {
          materialStateDelegate -= (MaterialStateDelegate) del;
        }
      }
    } 
	

    protected override void Dispose(bool disposing)
    {
      // Subscribers are released only when disposing explicitly and the designer container exists.
      // Setting each event to null detaches all handlers from this control.
      if (disposing && components != null)
      {
        UnsubscribeEventHandlers(MaterialShowReportEvent);
        UnsubscribeEventHandlers(MaterialShowSummaryEvent);
        UnsubscribeEventHandlers(MaterialSingleClickEvent);
        UnsubscribeEventHandlers(MaterialDoubleClickEvent);
        MaterialShowReportEvent = null;
        MaterialShowSummaryEvent = null;
        MaterialSingleClickEvent = null;
        MaterialDoubleClickEvent = null;
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof (MaterialStateControl));
      _panelName = new Panel();
      _labelMaterial = new Label();
      _panelFlat = new Panel();
      _checkBoxFlat = new CheckBox();
      _imageListMaterialSelector = new ImageList(components);
      _contextMenu = new ContextMenu();
      _menuItemSelectMaterial = new MenuItem();
      _menuItemShowReport = new MenuItem();
      _menuItemDesignSummary = new MenuItem();
      _toolTipMaterial = new ToolTip(components);
      _labelStatus = new Label();
      _panelName.SuspendLayout();
      _panelFlat.SuspendLayout();
      SuspendLayout();
      // 
      // _panelName
      // 
      _panelName.BorderStyle = BorderStyle.FixedSingle;
      _panelName.Controls.Add(_labelMaterial);
      _panelName.Location = new Point(0, 0);
      _panelName.Name = "_panelName";
      _panelName.Size = new Size(236, 18);
      _panelName.TabIndex = 10;
      // 
      // _labelMaterial
      // 
      _labelMaterial.FlatStyle = FlatStyle.System;
      _labelMaterial.Location = new Point(0, 0);
      _labelMaterial.Name = "_labelMaterial";
      _labelMaterial.RightToLeft = RightToLeft.No;
      _labelMaterial.Size = new Size(500, 18);
      _labelMaterial.TabIndex = 6;
      _labelMaterial.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // _panelFlat
      // 
      _panelFlat.BorderStyle = BorderStyle.FixedSingle;
      _panelFlat.Controls.Add(_checkBoxFlat);
      _panelFlat.Location = new Point(235, 0);
      _panelFlat.Name = "_panelFlat";
      _panelFlat.Size = new Size(46, 18);
      _panelFlat.TabIndex = 11;
      // 
      // _checkBoxFlat
      // 
      _checkBoxFlat.CheckAlign = ContentAlignment.MiddleCenter;
      _checkBoxFlat.FlatStyle = FlatStyle.Flat;
      _checkBoxFlat.Location = new Point(0, 0);
      _checkBoxFlat.Name = "_checkBoxFlat";
      _checkBoxFlat.Size = new Size(46, 18);
      _checkBoxFlat.TabIndex = 0;
      // 
      // _imageListMaterialSelector
      // 
      _imageListMaterialSelector.ImageStream = ((ImageListStreamer) (resources.GetObject("_imageListMaterialSelector.ImageStream")));
      _imageListMaterialSelector.TransparentColor = Color.Transparent;
      _imageListMaterialSelector.Images.SetKeyName(0, "");
      _imageListMaterialSelector.Images.SetKeyName(1, "");
      _imageListMaterialSelector.Images.SetKeyName(2, "");
      _imageListMaterialSelector.Images.SetKeyName(3, "");
      _imageListMaterialSelector.Images.SetKeyName(4, "");
      // 
      // _contextMenu
      // 
      _contextMenu.MenuItems.AddRange(new MenuItem[] {_menuItemSelectMaterial, _menuItemShowReport, _menuItemDesignSummary});
      // 
      // _menuItemSelectMaterial
      // 
      _menuItemSelectMaterial.Index = 0;
      _menuItemSelectMaterial.Text = @"Select Material";
      _menuItemSelectMaterial.Click += OnSelectMaterial;
      // 
      // _menuItemShowReport
      // 
      _menuItemShowReport.Enabled = false;
      _menuItemShowReport.Index = 1;
      _menuItemShowReport.Text = @"Show Report";
      _menuItemShowReport.Click += OnShowReport;
      // 
      // _menuItemDesignSummary
      // 
      _menuItemDesignSummary.Enabled = false;
      _menuItemDesignSummary.Index = 2;
      _menuItemDesignSummary.Text = @"Show Design Summary";
      _menuItemDesignSummary.Visible = false;
      _menuItemDesignSummary.Click += OnShowDesignSummary;
      // 
      // _toolTipMaterial
      // 
      _toolTipMaterial.AutomaticDelay = 0;
      // 
      // _labelStatus
      // 
      _labelStatus.BorderStyle = BorderStyle.FixedSingle;
      _labelStatus.ImageList = _imageListMaterialSelector;
      _labelStatus.Location = new Point(280, 0);
      _labelStatus.Name = "_labelStatus";
      _labelStatus.RightToLeft = RightToLeft.No;
      _labelStatus.Size = new Size(85, 18);
      _labelStatus.TabIndex = 12;
      _labelStatus.TextAlign = ContentAlignment.MiddleLeft;
      _labelStatus.DoubleClick += OnMaterialDoubleClick;
      _labelStatus.Click += OnMaterialSingleClick;
      // 
      // MaterialStateControl
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(_labelStatus);
      Controls.Add(_panelFlat);
      Controls.Add(_panelName);
      Name = "MaterialStateControl";
      Size = new Size(366, 19);
      _panelName.ResumeLayout(false);
      _panelFlat.ResumeLayout(false);
      ResumeLayout(false);
    }
    #endregion
  }
}
