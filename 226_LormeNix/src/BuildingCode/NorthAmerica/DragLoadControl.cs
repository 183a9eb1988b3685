/*
 * Edits a set of drag load conditions in a fixed-size modal dialog. Each condition has its own
 * list of restraint sets. Data holds the settings object, and two string binding lists feed the
 * condition and restraint list boxes. Each Sync method rebuilds one list or points one property
 * grid at the matching part of Data. Handlers change Data and then run the Syncs in the same order
 * as Initialize, because each step reads the selection the step before it produced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using LormeNix.DisplayProperties;

namespace LormeNix.BuildingCode.NorthAmerica
{
  public partial class DragLoadControl : Form
  {
    public DragLoadControl()
    {
      InitializeComponent();
    }

    public DragLoadControl(DisplayDragLoadSettings props)
    {
      InitializeComponent();
      Initialize(props);
    }
  
    public void Initialize(DisplayDragLoadSettings settings)
    {
      DialogResult = DialogResult.None;
      // A settings object that is already assigned is kept, so a second call does not replace the
      // data being edited.
      _Data = (_Data == null) ? settings : _Data;
      ConditionItems.DataSource = conditionList;
      RestraintList.DataSource = restraintList;
      SyncConditionItemsControlData();
      SyncDragLoadItemControlData();
      // Restraint names depend on which condition is selected, so this runs after the condition
      // list and grid are refreshed.
      SyncRestListControlData();
      SyncDragLoadDisItemsControlData();
      SyncDOLItemControlData();
    }

    private void SyncConditionItemsControlData()
    {
      conditionList.Clear();
      var i = 1;
      foreach (var d in Data.DragLoadConditionArray)
      {
        // Labels are numbered from 1 for display, while list and array positions start at 0.
        conditionList.Add(String.Format("Condition {0} ", i++));
      }
    }

    private void SyncDragLoadItemControlData()
    {
      // With no condition selected, both grids are cleared so that neither shows an object from a
      // condition that is gone.
      if (ConditionItems.SelectedIndex < 0)
      {
        DragLoadItems.SelectedObject = null;
        DragLoadDistItems.SelectedObject = null;
        return;
      }
      DragLoadItems.SelectedObject = Data[ConditionItems.SelectedIndex];
    }

    private void SyncRestListControlData()
    {
      restraintList.Clear();
      if (ConditionItems.SelectedIndex < 0)
        return;
      var i = 1;
      foreach (var p in Data.DragLoadConditionArray[ConditionItems.SelectedIndex].DistanceArray)
      {
        restraintList.Add(String.Format("Restraint Set {0} ", i++));
      }
    }

    /// <summary>
    /// When no restraint is selected, the grid keeps whatever object it last showed.
    /// </summary>
    private void SyncDragLoadDisItemsControlData()
    {
      // condition may not be selected yet
      if (ConditionItems.SelectedIndex < 0)
        return;
      // list index may be -1 when other items removed or added
      if (RestraintList.SelectedIndex < 0)
        return;
      DragLoadDistItems.SelectedObject = ((DisplayPropertiesBase)Data[ConditionItems.SelectedIndex])[RestraintList.SelectedIndex];
    }
    private void SyncDOLItemControlData()
    {
      // Receives the whole settings object rather than one condition, so it shows the properties
      // shared by all conditions.
      DOLItem.SelectedObject = Data;
    }
    #region private members
    /// <summary>
    /// Binding lists let the bound list boxes pick up Clear and Add without being rebound.
    /// </summary>
    IList<string> conditionList = new BindingList<string>();
    IList<string> restraintList = new BindingList<string>();
    private DisplayDragLoadSettings _Data;
    public DisplayDragLoadSettings Data
    {
      get => _Data;
      set => _Data = value;
    }
    #endregion
    #region controller handlers
    private void AddItem_Click(object sender, EventArgs e)
    {
      var d = new Defaults.DragLoadCondition();
      // A new condition starts with one restraint set. For a continuous bearing truss its second
      // distance is UpperEndDragLoadDist; otherwise it is 0.
      var l = Data.IsContinuousBearingTruss ? Data.UpperEndDragLoadDist : 0;
      d.DistanceArray.Add(new Defaults.Dist(true, 0, l));
      Data.AddDragLoadCondition(d);
      SyncConditionItemsControlData();
      SyncDragLoadItemControlData();
      SyncRestListControlData();
      SyncDragLoadDisItemsControlData();
      // Moves the selection to the new last condition, which refreshes the grids through
      // ConditionItems_SelectedIndexChanged.
      ConditionItems.SelectedIndex = Data.DragLoadConditionArray.Count - 1;
    }

    private void RemoveButton_Click(object sender, EventArgs e)
    {
      if (ConditionItems.Items.Count == 0)
        return;
      // Removes the last condition, whichever one is selected. When none remain, the index set
      // below is -1.
      Data.RemoveDragLoadCondition(Data.DragLoadConditionArray.Count - 1);
      SyncConditionItemsControlData();
      SyncDragLoadItemControlData();
      SyncRestListControlData();
      SyncDragLoadDisItemsControlData();
      ConditionItems.SelectedIndex = Data.DragLoadConditionArray.Count - 1;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      if (DistanceIsValid())
        CloseDialog(DialogResult.OK);
    }

    private bool DistanceIsValid()
    {
      foreach(var condition in Data.DragLoadConditionArray)
      {
        foreach(var distance in condition.DistanceArray)
        {
          // The threshold of 12 is the value the message reports as 1 foot. The first offending
          // restraint stops the check and keeps the dialog open.
          if(distance.Dist2 < 12)
          {
            MessageBox.Show(
              String.Format("Condition {0} - Restraint Set {1} - Distance 2 must be no smaller than 1 foot.",
              Data.DragLoadConditionArray.IndexOf(condition) + 1,
              condition.DistanceArray.IndexOf(distance) + 1,
              Data.UpperEndDragLoadDist),
              "Invalid Distance 2",
              MessageBoxButtons.OK,
              MessageBoxIcon.Stop);
            return false;
          }
        }
      }
      return true;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      CloseDialog(DialogResult.Cancel);
    }

    private void ConditionItems_SelectedIndexChanged(object sender, EventArgs e)
    {
      SyncDragLoadItemControlData();
      SyncRestListControlData();
      SyncDragLoadDisItemsControlData();
    }

    private void addRestraint_Click(object sender, EventArgs e)
    {
      if (ConditionItems.Items.Count == 0)
        return;
      ((DragLoadItems.SelectedObject as DisplayDragLoadCondition)).AddDragLoadRestraint(new Defaults.Dist());
      SyncRestListControlData();
      SyncDragLoadDisItemsControlData();
      RestraintList.SelectedIndex = Data.DragLoadConditionArray[ConditionItems.SelectedIndex].DistanceArray.Count - 1;
    }

    private void removeRestraint_Click(object sender, EventArgs e)
    {
      if (ConditionItems.Items.Count == 0)
        return;
      // At least one restraint set always stays in each condition.
      if (RestraintList.Items.Count <= 1)
        return;
      ((DragLoadItems.SelectedObject as DisplayDragLoadCondition)).RemoveDragLoadRestraint(RestraintList.SelectedIndex);
      SyncRestListControlData();
      SyncDragLoadDisItemsControlData();
      RestraintList.SelectedIndex = Data.DragLoadConditionArray[ConditionItems.SelectedIndex].DistanceArray.Count - 1;
    }

    private void RestraintList_SelectedIndexChanged(object sender, EventArgs e)
    {
      SyncDragLoadDisItemsControlData();
    }
    #endregion
    #region helpers

    private void CloseDialog(DialogResult dialogResult)
    {
      // Setting DialogResult on a form shown modally closes it. OK is set only after the distances
      // pass validation.
      DialogResult = dialogResult;	// sets return value
    }
    #endregion

  }
}
