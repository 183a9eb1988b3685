using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Infrastructure.UI.CustomControls.WinForms;
using LormeNix.Infrastructure.UI.DisplaySettings;
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace LormeNix.BuildingCode.NorthAmerica
{
  public partial class DragLoadControl
  {
    #region Windows Form Designer generated code
    private IContainer components;
    private SplitContainer splitContainer1;
    private GroupBox groupBox1;
    private Button removeRestraint;
    private Button addRestraint;
    private DynamicPropertyGrid DragLoadDistItems;
    private ListBox RestraintList;
    private Button btnOK;
    private Button RemoveButton;
    private Button AddItem;
    private DynamicPropertyGrid DragLoadItems;
    private Button btnCancel;
    private DynamicPropertyGrid DOLItem;
    private ListBox ConditionItems;
    private Label label1;

    #endregion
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
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      splitContainer1 = new SplitContainer();
      ConditionItems = new ListBox();
      RemoveButton = new Button();
      AddItem = new Button();
      label1 = new Label();
      groupBox1 = new GroupBox();
      removeRestraint = new Button();
      addRestraint = new Button();
      DragLoadDistItems = new DynamicPropertyGrid();
      RestraintList = new ListBox();
      DragLoadItems = new DynamicPropertyGrid();
      btnOK = new Button();
      btnCancel = new Button();
      DOLItem = new DynamicPropertyGrid();
      ((ISupportInitialize)splitContainer1).BeginInit();
      splitContainer1.Panel1.SuspendLayout();
      splitContainer1.Panel2.SuspendLayout();
      splitContainer1.SuspendLayout();
      groupBox1.SuspendLayout();
      SuspendLayout();
      // 
      // splitContainer1
      // 
      splitContainer1.Dock = DockStyle.Top;
      splitContainer1.Location = new System.Drawing.Point(0, 0);
      splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      splitContainer1.Panel1.Controls.Add(ConditionItems);
      splitContainer1.Panel1.Controls.Add(RemoveButton);
      splitContainer1.Panel1.Controls.Add(AddItem);
      splitContainer1.Panel1.Controls.Add(label1);
      splitContainer1.Panel1.RightToLeft = RightToLeft.No;
      // 
      // splitContainer1.Panel2
      // 
      splitContainer1.Panel2.Controls.Add(groupBox1);
      splitContainer1.Panel2.Controls.Add(DragLoadItems);
      splitContainer1.Panel2.RightToLeft = RightToLeft.No;
      splitContainer1.Size = new System.Drawing.Size(488, 366);
      splitContainer1.SplitterDistance = 106;
      splitContainer1.TabIndex = 0;
      // 
      // ConditionItems
      // 
      ConditionItems.FormattingEnabled = true;
      ConditionItems.Location = new System.Drawing.Point(9, 51);
      ConditionItems.Name = "ConditionItems";
      ConditionItems.Size = new System.Drawing.Size(91, 186);
      ConditionItems.TabIndex = 24;
      ConditionItems.SelectedIndexChanged += new EventHandler(ConditionItems_SelectedIndexChanged);
      // 
      // RemoveButton
      // 
      RemoveButton.Anchor = AnchorStyles.None;
      RemoveButton.Location = new System.Drawing.Point(8, 269);
      RemoveButton.Name = "RemoveButton";
      RemoveButton.Size = new System.Drawing.Size(91, 23);
      RemoveButton.TabIndex = 26;
      RemoveButton.Text = "Delete";
      RemoveButton.UseVisualStyleBackColor = true;
      RemoveButton.Click += new EventHandler(RemoveButton_Click);
      // 
      // AddItem
      // 
      AddItem.Anchor = AnchorStyles.None;
      AddItem.Location = new System.Drawing.Point(8, 241);
      AddItem.Name = "AddItem";
      AddItem.Size = new System.Drawing.Size(91, 23);
      AddItem.TabIndex = 25;
      AddItem.Text = "New";
      AddItem.UseVisualStyleBackColor = true;
      AddItem.Click += new EventHandler(AddItem_Click);
      // 
      // label1
      // 
      label1.Anchor = AnchorStyles.None;
      label1.AutoSize = true;
      label1.BackColor = System.Drawing.Color.Transparent;
      label1.Location = new System.Drawing.Point(12, 33);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(56, 13);
      label1.TabIndex = 31;
      label1.Text = "Conditions";
      // 
      // groupBox1
      // 
      groupBox1.Controls.Add(removeRestraint);
      groupBox1.Controls.Add(addRestraint);
      groupBox1.Controls.Add(DragLoadDistItems);
      groupBox1.Controls.Add(RestraintList);
      groupBox1.Location = new System.Drawing.Point(5, 174);
      groupBox1.Name = "groupBox1";
      groupBox1.Size = new System.Drawing.Size(371, 185);
      groupBox1.TabIndex = 30;
      groupBox1.TabStop = false;
      groupBox1.Text = "Horizontal Drag Load Restraint Locations";
      // 
      // removeRestraint
      // 
      removeRestraint.Anchor = AnchorStyles.None;
      removeRestraint.Location = new System.Drawing.Point(81, 154);
      removeRestraint.Name = "removeRestraint";
      removeRestraint.Size = new System.Drawing.Size(50, 23);
      removeRestraint.TabIndex = 18;
      removeRestraint.Text = "Delete";
      removeRestraint.UseVisualStyleBackColor = true;
      removeRestraint.Click += new EventHandler(removeRestraint_Click);
      // 
      // addRestraint
      // 
      addRestraint.Anchor = AnchorStyles.None;
      addRestraint.Location = new System.Drawing.Point(11, 154);
      addRestraint.Name = "addRestraint";
      addRestraint.Size = new System.Drawing.Size(43, 23);
      addRestraint.TabIndex = 17;
      addRestraint.Text = "New";
      addRestraint.UseVisualStyleBackColor = true;
      addRestraint.Click += new EventHandler(addRestraint_Click);
      // 
      // DragLoadDistItems
      // 
      DragLoadDistItems.DisplaySettings = null;
      DragLoadDistItems.DisplaySettingsType = null;
      DragLoadDistItems.Location = new System.Drawing.Point(134, 18);
      DragLoadDistItems.Name = "DragLoadDistItems";
      DragLoadDistItems.PropertySort = PropertySort.Categorized;
      DragLoadDistItems.SearchBackColor = System.Drawing.SystemColors.Window;
      DragLoadDistItems.SearchForeColor = System.Drawing.SystemColors.WindowText;
      DragLoadDistItems.SearchString = "";
      DragLoadDistItems.Size = new System.Drawing.Size(236, 160);
      DragLoadDistItems.TabIndex = 16;
      DragLoadDistItems.ToolbarVisible = false;
      // 
      // RestraintList
      // 
      RestraintList.FormattingEnabled = true;
      RestraintList.Location = new System.Drawing.Point(8, 18);
      RestraintList.Name = "RestraintList";
      RestraintList.Size = new System.Drawing.Size(120, 134);
      RestraintList.TabIndex = 15;
      RestraintList.SelectedIndexChanged += new EventHandler(RestraintList_SelectedIndexChanged);
      // 
      // DragLoadItems
      // 
      DragLoadItems.Anchor = AnchorStyles.None;
      DragLoadItems.DisplaySettings = null;
      DragLoadItems.DisplaySettingsType = null;
      DragLoadItems.Location = new System.Drawing.Point(6, 2);
      DragLoadItems.Margin = new Padding(2);
      DragLoadItems.Name = "DragLoadItems";
      DragLoadItems.PropertySort = PropertySort.Categorized;
      DragLoadItems.SearchBackColor = System.Drawing.SystemColors.Window;
      DragLoadItems.SearchForeColor = System.Drawing.SystemColors.WindowText;
      DragLoadItems.SearchString = "";
      DragLoadItems.Size = new System.Drawing.Size(370, 166);
      DragLoadItems.TabIndex = 24;
      DragLoadItems.ToolbarVisible = false;
      // 
      // btnOK
      // 
      btnOK.Anchor = AnchorStyles.None;
      btnOK.Location = new System.Drawing.Point(404, 392);
      btnOK.Name = "btnOK";
      btnOK.Size = new System.Drawing.Size(75, 26);
      btnOK.TabIndex = 28;
      btnOK.Text = "OK";
      btnOK.UseVisualStyleBackColor = true;
      btnOK.Click += new EventHandler(btnOK_Click);
      // 
      // btnCancel
      // 
      btnCancel.Anchor = AnchorStyles.None;
      btnCancel.CausesValidation = false;
      btnCancel.Location = new System.Drawing.Point(404, 431);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new System.Drawing.Size(75, 26);
      btnCancel.TabIndex = 29;
      btnCancel.Text = "Cancel";
      btnCancel.UseVisualStyleBackColor = true;
      btnCancel.Click += new EventHandler(btnCancel_Click);
      // 
      // DOLItem
      // 
      DOLItem.Anchor = AnchorStyles.None;
      DOLItem.DisplaySettings = null;
      DOLItem.DisplaySettingsType = null;
      DOLItem.Location = new System.Drawing.Point(2, 371);
      DOLItem.Margin = new Padding(2);
      DOLItem.Name = "DOLItem";
      DOLItem.PropertySort = PropertySort.Categorized;
      DOLItem.SearchBackColor = System.Drawing.SystemColors.Window;
      DOLItem.SearchForeColor = System.Drawing.SystemColors.WindowText;
      DOLItem.SearchString = "";
      DOLItem.Size = new System.Drawing.Size(397, 98);
      DOLItem.TabIndex = 24;
      DOLItem.ToolbarVisible = false;
      // 
      // DragLoadControl
      // 
      AccessibleRole = AccessibleRole.MenuPopup;
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(488, 472);
      Controls.Add(splitContainer1);
      Controls.Add(DOLItem);
      Controls.Add(btnOK);
      Controls.Add(btnCancel);
      MaximizeBox = false;
      MaximumSize = new System.Drawing.Size(504, 511);
      MinimizeBox = false;
      MinimumSize = new System.Drawing.Size(504, 511);
      Name = "DragLoadControl";
      SizeGripStyle = SizeGripStyle.Hide;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Drag Loads";
      TopMost = true;
      splitContainer1.Panel1.ResumeLayout(false);
      splitContainer1.Panel1.PerformLayout();
      splitContainer1.Panel2.ResumeLayout(false);
      ((ISupportInitialize)splitContainer1).EndInit();
      splitContainer1.ResumeLayout(false);
      groupBox1.ResumeLayout(false);
      ResumeLayout(false);

    }
    #endregion
  }

  internal class DisplayDragLoadCondition : DisplayPropertiesBase
  {
    [System.ComponentModel.Browsable(false)]
    public string LoadingConditionCategoryString =>
      String.Format(Resources.DisplayNameStrings.Text(Resources.DisplayNameStrings.DisplayNameStringID.DragLoadCondition_LoadingConditionCategory), index + 1);
    [DynamicCategory("LoadingConditionCategoryString"),
      LocDisplayName(Resources.DisplayNameStrings.DisplayNameStringID.DragLoadCondition_DragLoadType),
      RefreshProperties(RefreshProperties.All), SortHint(1)]
    public EnumPicker DragLoadType
    {
      get => new EnumPicker(data.LoadType);
      set => data.LoadType = (Defaults.LoadTypeEnum)value.CurrentData;
    }
    [System.ComponentModel.Browsable(false)]
    public bool BrowsableTotalDragLoadPLF => data.LoadType == Defaults.LoadTypeEnum.LT_UNIFORM;
    [DynamicCategory("LoadingConditionCategoryString"),
      LocDisplayName(Resources.DisplayNameStrings.DisplayNameStringID.DragLoadCondition_TotalDragLoad),
      DynamicBrowsable("BrowsableTotalDragLoadPLF"), SortHint(2)]
    public ForcePerUnitLength TotalDragLoadinPLF
    {
      get => new ForcePerUnitLength((float)data.DragLoad, 0.0f, float.MaxValue);
      set => data.DragLoad = value.Value;
    }
    [System.ComponentModel.Browsable(false)]
    public bool BrowsableTotalDragLoadMass => data.LoadType == Defaults.LoadTypeEnum.LT_CONC;
    [DynamicCategory("LoadingConditionCategoryString"),
      LocDisplayName(Resources.DisplayNameStrings.DisplayNameStringID.DragLoadCondition_TotalDragLoad),
      DynamicBrowsable("BrowsableTotalDragLoadMass"), SortHint(3)]
    public ConcentratedLoad TotalDragLoadinMass
    {
      get => new ConcentratedLoad((float)data.DragLoad, 0.0f, float.MaxValue);
      set => data.DragLoad = value.Value;
    }
    [DynamicCategory("LoadingConditionCategoryString"),
      LocDisplayName(Resources.DisplayNameStrings.DisplayNameStringID.DragLoadCondition_DragLiveLoadCondition),
      SortHint(4)]
    public EnumPicker DragLoadLiveLoadCondition
    {
      get => new EnumPicker(data.LiveLoadCondition);
      set => data.LiveLoadCondition = (Defaults.LiveLoadCondEnum)value.CurrentData;
    }
    [DynamicCategory("LoadingConditionCategoryString"),
      LocDisplayName(Resources.DisplayNameStrings.DisplayNameStringID.DragLoadCondition_Wind), SortHint(5)]
    public YesNo DragLoadOriginWind
    {
      get => new YesNo(data.LoadOrigin == Defaults.LoadOriginEnum.LO_WIND || data.LoadOrigin == Defaults.LoadOriginEnum.LO_WIND_AND_SEISMIC);
      set => SetLoadOriginWind(data, value);
    }
    [DynamicCategory("LoadingConditionCategoryString"),
      LocDisplayName(Resources.DisplayNameStrings.DisplayNameStringID.DragLoadCondition_Seismic),
      SortHint(6)]
    public YesNo DragLoadOriginSeismic
    {
      get => new YesNo(data.LoadOrigin == Defaults.LoadOriginEnum.LO_SEISMIC || data.LoadOrigin == Defaults.LoadOriginEnum.LO_WIND_AND_SEISMIC);
      set => SetLoadOriginSeismic(data, value);
    }

    #region methods
    public void AddDragLoadRestraint(Defaults.Dist restraint)
    {
      data.DistanceArray.Add(restraint);
      Add(new DisplayDragLoadRestraint(restraint, Count, parent, index, data.IsRestraintAppliedToTC));
    }

    public void RemoveDragLoadRestraint(int index)
    {
      data.DistanceArray.RemoveAt(index);
      RemoveAt(index);
      for (var i = index; i < Count; ++i)
        ((DisplayDragLoadRestraint)this[i]).UpdateIndex(i);
    }

    public void UpdateIndex(int newIndex)
    {
      index = newIndex;
    }
    #endregion
    private void SetLoadOriginWind(Defaults.DragLoadCondition dragLoadCondition, YesNo value)
    {
      var currOrigin = dragLoadCondition.LoadOrigin;
      if (currOrigin == Defaults.LoadOriginEnum.LO_SEISMIC)    // was SEISMIC
      {
        if (value.Value)
          dragLoadCondition.LoadOrigin = Defaults.LoadOriginEnum.LO_WIND_AND_SEISMIC;
      }
      else if (currOrigin == Defaults.LoadOriginEnum.LO_WIND_AND_SEISMIC)   // was both
      {
        if (!value.Value)
          dragLoadCondition.LoadOrigin = Defaults.LoadOriginEnum.LO_SEISMIC;
      }
      else    // was WIND
      {
        if (value.Value)
          dragLoadCondition.LoadOrigin = Defaults.LoadOriginEnum.LO_WIND;
        else
          dragLoadCondition.LoadOrigin = Defaults.LoadOriginEnum.LO_SEISMIC;
      }
    }
    private void SetLoadOriginSeismic(Defaults.DragLoadCondition dragLoadCondition, YesNo value)
    {
      var currOrigin = dragLoadCondition.LoadOrigin;
      if (currOrigin == Defaults.LoadOriginEnum.LO_WIND)    // was WIND
      {
        if (value.Value)
          dragLoadCondition.LoadOrigin = Defaults.LoadOriginEnum.LO_WIND_AND_SEISMIC;
      }
      else if (currOrigin == Defaults.LoadOriginEnum.LO_WIND_AND_SEISMIC)   // was both
      {
        if (!value.Value)
          dragLoadCondition.LoadOrigin = Defaults.LoadOriginEnum.LO_WIND;
      }
      else    // was SEISMIC
      {
        if (value.Value)
          dragLoadCondition.LoadOrigin = Defaults.LoadOriginEnum.LO_SEISMIC;
        else
          dragLoadCondition.LoadOrigin = Defaults.LoadOriginEnum.LO_WIND;
      }
    }
    #region Overrides
    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyName => LoadingConditionCategoryString;
    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyTypeName => LoadingConditionCategoryString;
    public override void Add(IDisplayProperties properties)
    {
      if (properties as DisplayDragLoadRestraint != null && ((DisplayDragLoadRestraint)properties).index == -1)
      {
        data.DistanceArray.Add(new Defaults.Dist());
        base.Add(new DisplayDragLoadRestraint(data.DistanceArray[data.DistanceArray.Count - 1], data.DistanceArray.Count - 1, parent, index, data.IsRestraintAppliedToTC));
      }
      else
        base.Add(properties);
    }
    #endregion
    #region constructor
    public DisplayDragLoadCondition() : base()
    {
      index = -1;
    }

    public DisplayDragLoadCondition(Defaults.DragLoadCondition data, int index, DisplayDragLoadSettings parent) : base()
    {
      this.data = data;
      this.index = index;
      this.parent = parent;

      for (var x = 0; x < data.DistanceArray.Count; ++x)
        base.Add(new DisplayDragLoadRestraint(data.DistanceArray[x], x, parent, this.index, data.IsRestraintAppliedToTC));
    }
    #endregion
    private readonly DisplayDragLoadSettings parent;
    internal readonly Defaults.DragLoadCondition data;
    internal int index;
  }
}
