/*
 * Event handlers and helpers behind the status form's sheathing, fastener, member-exclusion and
 * size-lookup controls. Each one copies a control's state into currentScheme and raises its
 * ValueChanged flag, so that closing the form can offer to save. Checkbox handlers compare against
 * the scheme first, so a programmatic update that already matches leaves the flag alone.
 * EnableSheathingOptionsRuleSelection works out which sheathing controls are usable from
 * SheathingOptions and the structure-fastener-lines choice, and it clears the scheme value behind
 * every control it disables. The height and width grids share one add, remove and select-all path
 * through the lookup helpers, and the fastener grid is kept in step with
 * currentScheme.FastenerList by fastener name.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Timers;
using System.Collections;
using System.Xml.Serialization;
using Daldaren.Settings;
using Daldaren.Shared;
using LormeNix.Plugin;
using LormeNix.Plugin.Utilities;
using static Daldaren.Shared.Units;
using LormeNix.Plugin.Class;
using Daldaren.Member;
using Daldaren.SystemManagement;
using Daldaren.FramingInterface;
using LormeNix.Plugin.Utilities.Calculator;
using EntityWoodWall = Daldaren.FramingInterface.EntityWoodWall;
using LormeNix.PlugIn.CDTCommon;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.PlugIn.PanelObjects;
using Daldaren.FramingInterface.Walls;
using LormeNix.Shared.Plugin.Utilities;
using LormeNix.Production.Output.ProductionItemObjects;
using Daldaren.FramingInterface.Panel;
using EntityCommonWallUtilities = Daldaren.CommonWallUtilities.EntityCommonWallUtilities;
using The = LormeNix.Plugin.Class.The;

namespace LormeNix.PlugIn.CDTGenerator
{
  public partial class StatusForm : System.Windows.Forms.Form
  {
    private void cbxRemoveBPHoldBackLines_CheckedChanged(
      object sender,
      EventArgs e)
    {
      // Returning when the box already matches the scheme keeps code that sets Checked from scheme
      // values from marking the scheme dirty. Only a real difference sets ValueChanged, and the
      // other checkbox handlers below follow the same pattern.
      if (cbxRemoveBPHoldBackLines.Checked == currentScheme.RemoveSheetNailLineOnHoldBacksOption)
        return;
      currentScheme.ValueChanged = true;
      currentScheme.RemoveSheetNailLineOnHoldBacksOption = cbxRemoveBPHoldBackLines.Checked;
    }

    private void cbxTrimSheathingWidthBy_CheckedChanged(object sender, EventArgs e)
    {
      // The scheme is updated only on a real change, but the dependent controls below are
      // refreshed on every call.
      if (cbxTrimSheathingWidthBy.Checked != currentScheme.TrimSheathingWidthOption)
      {
        currentScheme.ValueChanged = true;
        currentScheme.TrimSheathingWidthOption = cbxTrimSheathingWidthBy.Checked;
      }
      btnTrimSheathing.Enabled = cbxTrimSheathingWidthBy.Checked;
      cbxTrimFullSheet.Enabled = cbxTrimSheathingWidthBy.Checked;
      // Unchecking the trim option disables and unchecks the full-sheet box. That box's handler
      // then returns at its first test, because the trim box is already unchecked, so
      // TrimFullHeightSheet in the scheme is not changed here.
      if (cbxTrimFullSheet.Enabled)
        return;
      cbxTrimFullSheet.Checked = false;
    }

    private void cbxTrimFullSheet_CheckedChanged(object sender, EventArgs e)
    {
      // The full-sheet flag is recorded only while the trim-width option is checked.
      if (!cbxTrimSheathingWidthBy.Checked || cbxTrimFullSheet.Checked == currentScheme.TrimFullHeightSheet)
        return;
      currentScheme.ValueChanged = true;
      currentScheme.TrimFullHeightSheet = cbxTrimFullSheet.Checked;
    }

    private void cbxFastenSheathingAllVerticalMember_CheckedChanged(
      object sender,
      EventArgs e)
    {
      // Reads cbxSkipAdjacentNonSeamNailingVerticalMember rather than a box matching this
      // handler's name, and stores its state in SkipAdjacentNonSeamNailingVerticalMember.
      if (cbxSkipAdjacentNonSeamNailingVerticalMember.Checked == currentScheme.SkipAdjacentNonSeamNailingVerticalMember)
        return;
      currentScheme.ValueChanged = true;
      currentScheme.SkipAdjacentNonSeamNailingVerticalMember = cbxSkipAdjacentNonSeamNailingVerticalMember.Checked;
    }

    /// <summary>
    /// Recomputes which sheathing controls are enabled from currentScheme.SheathingOptions, and
    /// forces off both the box and the scheme value of every control left disabled. With
    /// SheathingOptions 1 most controls are available, any value above 1 leaves only the
    /// skip-adjacent and rout-line boxes, and 0 disables them all. For example, with 2 the trim,
    /// hold-back, full-height, structure-line and vertical-block values are all reset to false and
    /// the trim width returns to its default.
    /// </summary>
    private void EnableSheathingOptionsRuleSelection()
    {
      cbxReplaceFullHeightSheathing.Enabled = currentScheme.SheathingOptions == 1;
      cbxRemoveBPHoldBackLines.Enabled = currentScheme.SheathingOptions == 1;
      cbxTrimSheathingWidthBy.Enabled = currentScheme.SheathingOptions == 1;
      txtTrimSheathing.Enabled = cbxTrimSheathingWidthBy.Enabled && currentScheme.SheathingOptions == 1;
      btnTrimSheathing.Enabled = cbxTrimSheathingWidthBy.Enabled && currentScheme.SheathingOptions == 1;
      cbxTrimFullSheet.Enabled = cbxTrimSheathingWidthBy.Enabled && currentScheme.SheathingOptions == 1;
      cbxSkipAdjacentNonSeamNailingVerticalMember.Enabled = currentScheme.SheathingOptions >= 1;
      // The structure-fastener box is always shown, but it is usable only under option 1.
      this.cbxUseStructureFastenerLines.Visible = true;
      this.cbxUseStructureFastenerLines.Enabled = currentScheme.SheathingOptions == 1;
      cbxDoNotFastenVerticalBlocks.Enabled = currentScheme.SheathingOptions == 1;
      cbxUseRoutLinesInsteadOfSawLines.Enabled = currentScheme.SheathingOptions != 0;
      // Each reset writes the scheme value before unchecking the box, so the box's handler finds
      // the two equal and returns without setting ValueChanged.
      if (!cbxDoNotFastenVerticalBlocks.Enabled)
      {
        currentScheme.DoNotFastenVerticalBlocks = false;
        cbxDoNotFastenVerticalBlocks.Checked = false;
      }
      if (!cbxUseStructureFastenerLines.Enabled)
      {
        currentScheme.UseStructureFastenerLines = false;
        cbxUseStructureFastenerLines.Checked = false;
      }
      // Structure fastener lines exclude the hold-back removal, vertical-block and skip-adjacent
      // options. Here Checked is cleared before the scheme, so those handlers record the change
      // when the scheme held true. This block must run before the reset blocks below, which then
      // see those boxes disabled and clear their scheme values too.
      if (cbxUseStructureFastenerLines.Checked)
      {
        cbxRemoveBPHoldBackLines.Checked = cbxRemoveBPHoldBackLines.Enabled = false;
        cbxDoNotFastenVerticalBlocks.Checked = cbxDoNotFastenVerticalBlocks.Enabled = false;
        cbxSkipAdjacentNonSeamNailingVerticalMember.Checked = cbxSkipAdjacentNonSeamNailingVerticalMember.Enabled = false;
      }
      if (!cbxReplaceFullHeightSheathing.Enabled)
      {
        currentScheme.ReplaceFullHeightSheetOption = false;
        cbxReplaceFullHeightSheathing.Checked = false;
      }
      if (!cbxRemoveBPHoldBackLines.Enabled)
      {
        currentScheme.RemoveSheetNailLineOnHoldBacksOption = false;
        cbxRemoveBPHoldBackLines.Checked = false;
      }
      if (!cbxTrimSheathingWidthBy.Enabled)
      {
        currentScheme.TrimSheathingWidthOption = false;
        cbxTrimSheathingWidthBy.Checked = false;
      }
      // When the width text box is disabled, the trim value returns to 0.125. It is converted from
      // the default length unit to internal units and then to the display string shown in the box.
      if (!txtTrimSheathing.Enabled)
      {
        currentScheme.TrimSheathingWidthValue = 0.125f;
        currentScheme.TrimSheathingWidthDisplay = _units.InternalToDisplayString(_units.DistanceToInternal(currentScheme.TrimSheathingWidthValue, default(LengthUnits)), Daldaren.Shared.Units.Type.Distance, true);
        txtTrimSheathing.Text = currentScheme.TrimSheathingWidthDisplay;
      }
      if (!cbxTrimFullSheet.Enabled)
      {
        currentScheme.TrimFullHeightSheet = false;
        cbxTrimFullSheet.Checked = false;
      }
      if (!cbxSkipAdjacentNonSeamNailingVerticalMember.Enabled)
      {
        currentScheme.SkipAdjacentNonSeamNailingVerticalMember = false;
        cbxSkipAdjacentNonSeamNailingVerticalMember.Checked = false;
      }
      // Only SheathingOptions 0 turns the rout-line option off and clears it; any other value
      // leaves it as the user set it.
      if (currentScheme.SheathingOptions != 0)
        return;
      cbxUseRoutLinesInsteadOfSawLines.Enabled = false;
      cbxUseRoutLinesInsteadOfSawLines.Checked = false;
      currentScheme.UseRoutLinesInsteadOfSawLines = false;
    }

    private void StatusForm_FormClosing(
      object sender,
      FormClosingEventArgs e)
    {
      // _onClosing is set before any save prompt so other code can tell the form is closing, and
      // checkToSave is called only when something has changed.
      _onClosing = true;
      if (!currentScheme.ValueChanged)
        return;
      checkToSave();
    }

    private void btnAddSheathingHeight_Click(object sender, EventArgs e)
    {
      // The OR keeps an earlier change flagged when the add is cancelled or rejected as a
      // duplicate.
      currentScheme.ValueChanged |= AddEntryToSizeLookup(dgvSheathingHeights, DecimalSheathingHeight, DisplaySheathingHeight, SelectedSheathingHeight, "Sheathing Height");
      UpdateClearAndSelectAllButtons(btnSelectAllSheathingHeights, btnClearAllSheathingHeight, dgvSheathingHeights);
    }

    /// <summary>
    /// Asks the calculator dialog for a new dimension, starting from zero. Unless the user cancels
    /// or the grid already holds the same display text, it appends a row with the decimal value,
    /// the display text and a selected flag of true. Returns true only when a row was added. For
    /// example, entering a value whose display text already appears in the grid adds nothing and
    /// returns false.
    /// </summary>
    private bool AddEntryToSizeLookup(
      DataGridView dgv,
      DataGridViewTextBoxColumn decimalColumn,
      DataGridViewTextBoxColumn displayColumn,
      DataGridViewCheckBoxColumn selectedColumn,
      string dialogTitle)
    {
      bool flag = false;
      string str = string.Empty;
      float decimalValue = 0.0f;
      if (GetCalculatorDimension(decimalValue, out decimalValue, out str, dialogTitle) && !CheckThatValueExistInDataGridValueColumn(dgv, displayColumn.DataPropertyName, str))
      {
        int index = dgv.Rows.Add();
        DataGridViewRow row = dgv.Rows[index];
        row.Cells[decimalColumn.DataPropertyName].Value = decimalValue;
        row.Cells[displayColumn.DataPropertyName].Value = str;
        row.Cells[selectedColumn.DataPropertyName].Value = true;
        ListSortDirection direction = ListSortDirection.Ascending;
        // Re-sorting on the first grid column keeps the list ascending after each insert, so the
        // new row does not stay at the bottom.
        dgv.Sort(dgv.Columns[0], direction);
        // Chooses the remove button that belongs to this grid: the panel-height grid, the width
        // grid, or otherwise the height grid.
        EnableButtonFromGridContext(dgv == dgvPanelHeight ? btnRemove : dgv == dgvSheathingWidths ? btnRemoveSheathingWidth : btnRemoveSheathingHeight, dgv);
        flag = true;
      }
      return flag;
    }

    private void btnClearAllSheathingHeight_Click(object sender, EventArgs e)
    {
      // Passes 0 for every row, where select-all passes 1 and a single checkbox click passes -1.
      LoopThroughDataGridViewRows(dgvSheathingHeights, SelectedSheathingHeight, 0);
      // EnableRemoveButton also sets ValueChanged, so clearing marks the scheme changed even when
      // the grid is empty.
      EnableRemoveButton(btnRemoveSheathingHeight, dgvSheathingHeights);
    }

    /// <summary>
    /// Loads the sheathing default lengths and widths from the first stored settings record. When
    /// no record exists, an empty settings object is created and written back at once under the
    /// LormeNix settings id, so later loads find one. If the stored XML cannot be read,
    /// DeserializeFromString yields the type's default value, and that becomes
    /// _sheathingDefaultSettings.
    /// </summary>
    private void GetSheathingDefaultSettings()
    {
      IEnumerable<SettingsData> settingsByOwnerType = SettingsManagerBC.GetSettingsByOwnerType(SheathingDefaultSettings.SheathingDefaultSettingsId, default(SettingsOwnerType));
      if (settingsByOwnerType != null && settingsByOwnerType.Count() > 0)
      {
        SettingsData settingsData = settingsByOwnerType.FirstOrDefault();
        _sheathingDefaultSettings = DeserializeFromString<SheathingDefaultSettings>(settingsData.Xml);
      }
      else
      {
        _sheathingDefaultSettings = new SheathingDefaultSettings();
        _sheathingDefaultSettings.Lengths = new List<float>();
        _sheathingDefaultSettings.Widths = new List<float>();
        SettingsManagerBC.Update(SheathingDefaultSettings.SheathingDefaultSettingsId, default(SettingsOwnerType), new Guid?(SettingsData.LormeNixSettingsId), (object)_sheathingDefaultSettings, new XmlSerializer(typeof(SheathingDefaultSettings)));
      }
    }

    /// <summary>
    /// Deserializes XML text into T with XmlSerializer. It returns default(T) instead of throwing
    /// when the text is null or cannot be deserialized into T, so callers must allow for a default
    /// result.
    /// </summary>
    private T DeserializeFromString<T>(string serialized)
    {
      T retVal;
      retVal = default (T);
      try
      {
        using (TextReader textReader = (TextReader) new StringReader(serialized))
        {
          try
          {
            retVal = (T) new XmlSerializer(typeof(T)).Deserialize(textReader);
          }
          catch (InvalidOperationException)
          {
          }
        }
      }
      catch (Exception)
      {
      }
      return retVal;
    }

    private void btnSelectAllSheathingHeights_Click(object sender, EventArgs e)
    {
      LoopThroughDataGridViewRows(dgvSheathingHeights, SelectedSheathingHeight, 1);
      UpdateEnableRemoveButtonSetting(dgvSheathingHeights, btnRemoveSheathingHeight);
    }

    private void btnRemoveSheathingHeight_Click(object sender, EventArgs e)
    {
      if (dgvSheathingHeights.SelectedCells.Count < 0)
        return;
      RemovedgvSheathingHeightOrWidthRow(ref dgvSheathingHeights);
      // The select-all and clear-all buttons are refreshed only once the grid is empty.
      if (dgvSheathingHeights.RowCount > 0)
        return;
      UpdateClearAndSelectAllButtons(btnSelectAllSheathingHeights, btnClearAllSheathingHeight, dgvSheathingHeights);
    }

    /// <summary>
    /// Removes the grid's current row, if there is one, and flags the scheme as changed; other
    /// selected rows are kept. Taking the grid by ref lets one helper serve both the height and
    /// width grid fields.
    /// </summary>
    private void RemovedgvSheathingHeightOrWidthRow(ref DataGridView dgv)
    {
      if (dgv.CurrentRow == null || dgv.CurrentRow.Index < 0)
        return;
      dgv.Rows.RemoveAt(dgv.CurrentRow.Index);
      currentScheme.ValueChanged = true;
    }

    private void dgvSheathingHeights_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
      // Only clicks in column index 2 are forwarded, together with the selected-size column and -1
      // as the last argument.
      if (e.ColumnIndex != 2)
        return;
      ChangeLookupListCheckBox(dgvSheathingHeights, SelectedSheathingHeight, e.RowIndex, -1);
    }

    private void dgvSheathingWidths_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.ColumnIndex != 2)
        return;
      ChangeLookupListCheckBox(dgvSheathingWidths, SelectedSheathingWidth, e.RowIndex, -1);
    }

    private void btnAddSheathingWidth_Click_1(object sender, EventArgs e)
    {
      currentScheme.ValueChanged |= AddEntryToSizeLookup(dgvSheathingWidths, DecimalSheathingWidth, DisplaySheathingWidth, SelectedSheathingWidth, "Sheathing Width");
      UpdateClearAndSelectAllButtons(btnSelectAllSheathingWidths, btnClearAllSheathingWidths, dgvSheathingWidths);
    }

    private void btnRemoveSheathingWidth_Click(object sender, EventArgs e)
    {
      if (dgvSheathingWidths.SelectedCells.Count < 0)
        return;
      RemovedgvSheathingHeightOrWidthRow(ref dgvSheathingWidths);
      if (dgvSheathingWidths.RowCount > 0)
        return;
      UpdateClearAndSelectAllButtons(btnSelectAllSheathingWidths, btnClearAllSheathingWidths, dgvSheathingWidths);
    }

    private void dgvSheathingHeights_SelectionChanged(object sender, EventArgs e)
    {
      btnRemoveSheathingHeight.Enabled = dgvSheathingHeights.CurrentCell != null && dgvSheathingHeights.CurrentCell.RowIndex >= 0;
    }

    private void dgvSheathingWidths_SelectionChanged(object sender, EventArgs e)
    {
      btnRemoveSheathingWidth.Enabled = dgvSheathingWidths.CurrentCell != null && dgvSheathingWidths.CurrentCell.RowIndex >= 0;
    }

    private void btnClearAllSheathingWidths_Click(object sender, EventArgs e)
    {
      LoopThroughDataGridViewRows(dgvSheathingWidths, SelectedSheathingWidth, 0);
      EnableRemoveButton(btnRemoveSheathingWidth, dgvSheathingWidths);
    }

    private void btnSelectAllSheathingWidths_Click(object sender, EventArgs e)
    {
      LoopThroughDataGridViewRows(dgvSheathingWidths, SelectedSheathingWidth, 1);
      UpdateEnableRemoveButtonSetting(dgvSheathingWidths, btnRemoveSheathingWidth);
    }

    private void EnableRemoveButton(Button btnRemoveSheathingHeghtOrWidth, DataGridView dgv)
    {
      EnableButtonFromGridContext(btnRemoveSheathingHeghtOrWidth, dgv);
      currentScheme.ValueChanged = true;
    }

    /// <summary>
    /// Applies ChangeLookupListCheckBox with the same last argument to each row in order; an empty
    /// grid does nothing.
    /// </summary>
    private void LoopThroughDataGridViewRows(
      DataGridView dgv,
      DataGridViewCheckBoxColumn SelectedSheathingsize,
      int num)
    {
      for (int rowIndex = 0; rowIndex < dgv.RowCount; ++rowIndex)
        ChangeLookupListCheckBox(dgv, SelectedSheathingsize, rowIndex, num);
    }

    private void UpdateEnableRemoveButtonSetting(DataGridView dgv, Button btnRemoveSheathingSize)
    {
      // Selecting a cell in the first row gives the grid a current selection before the remove
      // button's state is computed from it.
      if (dgv.RowCount > 0)
        dgv.Rows[0].Cells[1].Selected = true;
      EnableRemoveButton(btnRemoveSheathingSize, dgv);
    }

    private void UpdateClearAndSelectAllButtons(Button btnSelectAll, Button btnClearAll, DataGridView dgv)
    {
      EnableButtonFromGridContext(btnSelectAll, dgv);
      EnableButtonFromGridContext(btnClearAll, dgv);
    }

    private void cbxUseStructureFastenerLines_CheckedChanged(
      object sender,
      EventArgs e)
    {
      if (cbxUseStructureFastenerLines.Checked == currentScheme.UseStructureFastenerLines)
        return;
      currentScheme.ValueChanged = true;
      currentScheme.UseStructureFastenerLines = cbxUseStructureFastenerLines.Checked;
      // Re-running the rule selection lets the structure-line choice disable or free the dependent
      // boxes at once.
      EnableSheathingOptionsRuleSelection();
    }

    private void btnMinimumMemberLengthToNail_Click(object sender, EventArgs e)
    {
      string calculatorTextFromPanel = currentScheme.MinimumMemberLengthToNail;
      float decimalValue = currentScheme.MinimumMemberLengthToNailValue;
      // The calculator is seeded with the scheme's current value and text. Only a confirmed dialog
      // writes the text box, the value and the text back and flags the scheme, so a cancel leaves
      // all three as they were.
      if (!GetCalculatorDimension(decimalValue, out decimalValue, out calculatorTextFromPanel, "Minimum Member Length to Nail"))
        return;
      txtMinimumMemberLengthToNail.Text = calculatorTextFromPanel;
      currentScheme.MinimumMemberLengthToNailValue = decimalValue;
      currentScheme.MinimumMemberLengthToNail = calculatorTextFromPanel;
      currentScheme.ValueChanged = true;
    }

    private void btnMinimumMemberThicknessToNail_Click(object sender, EventArgs e)
    {
      string calculatorTextFromPanel = currentScheme.MinimumMemberThicknessToNail;
      float decimalValue = currentScheme.MinimumMemberThicknessToNailValue;
      // Same flow as the length button, applied to the thickness value and text.
      if (!GetCalculatorDimension(decimalValue, out decimalValue, out calculatorTextFromPanel, "Minimum Member Thickness to Nail"))
        return;
      txtMinimumMemberThicknessToNail.Text = calculatorTextFromPanel;
      currentScheme.MinimumMemberThicknessToNailValue = decimalValue;
      currentScheme.MinimumMemberThicknessToNail = calculatorTextFromPanel;
      currentScheme.ValueChanged = true;
    }

    private void btnAddMembersToExclude_Click(object sender, EventArgs e)
    {
      if (listBoxMemberTypeList.SelectedItem == null)
        return;
      // Items in the member type list are pairs of a member type and its display text.
      KeyValuePair<MemberType, string> kvp = (KeyValuePair<MemberType, string>) listBoxMemberTypeList.SelectedItem;
      
      List<KeyValuePair<MemberType, string>> dataSource = this.bindingSource.DataSource as List<KeyValuePair<MemberType, string>>;
      // A type already on the excluded list is not added twice. The scheme stores the key's
      // ToString form, which btnRemoveMembers_Click also uses to remove it.
      if (!dataSource.Any<KeyValuePair<MemberType, string>>((m => m.Key == kvp.Key)))
      {
        dataSource.Add(kvp);
        currentScheme.ExcludedMemberTypes.Add(kvp.Key.ToString());
        // The binding source wraps a plain List, which raises no change notifications, so
        // ResetBindings(false) makes the list box show the new item.
        this.bindingSource.ResetBindings(false);
        currentScheme.ValueChanged = true;
      }
      // Runs even when nothing was added, keeping the remove button in step with the list.
      EnableDisablebtnRemoveMembers();
    }

    private void btnRemoveMembers_Click(object sender, EventArgs e)
    {
      if (listBoxExcludedMembers.SelectedItem == null)
        return;
      KeyValuePair<MemberType, string> dataSource = (KeyValuePair<MemberType, string>) listBoxExcludedMembers.SelectedItem;
      (bindingSource.DataSource as List<KeyValuePair<MemberType, string>>).Remove(dataSource);
      // The scheme entry is removed by the same string form that was used when the type was added.
      currentScheme.ExcludedMemberTypes.Remove(dataSource.Key.ToString());
      bindingSource.ResetBindings(false);
      currentScheme.ValueChanged = true;
      EnableDisablebtnRemoveMembers();
    }

    private void EnableDisablebtnRemoveMembers()
    {
      btnRemoveMembers.Enabled = listBoxExcludedMembers.Items.Count > 0;
    }

    private void cbxExcludeHeaderNails_CheckedChanged(object sender, EventArgs e)
    {
      if (cbxExcludeHeaderNails.Checked == currentScheme.ExcludeHeaderNails)
        return;
      currentScheme.ValueChanged = true;
      currentScheme.ExcludeHeaderNails = cbxExcludeHeaderNails.Checked;
    }

    private void cbxDoNotFastenVerticalBlocks_CheckedChanged(object sender, EventArgs e)
    {
      if (cbxDoNotFastenVerticalBlocks.Checked == currentScheme.DoNotFastenVerticalBlocks)
        return;
      currentScheme.ValueChanged = true;
      currentScheme.DoNotFastenVerticalBlocks = cbxDoNotFastenVerticalBlocks.Checked;
    }

    private void chkBeampocketsAsSubcomponent_CheckedChanged(object sender, EventArgs e)
    {
      if (chkBeampocketsAsSubcomponent.Checked == currentScheme.BuildBeampocketsAsSubcomponent)
        return;
      currentScheme.ValueChanged = true;
      currentScheme.BuildBeampocketsAsSubcomponent = chkBeampocketsAsSubcomponent.Checked;
    }

    private void chkJunctionsAsSubcomponent_CheckedChanged(object sender, EventArgs e)
    {
      if (chkJunctionsAsSubcomponent.Checked == currentScheme.BuildJunctionsAsSubcomponent)
        return;
      currentScheme.ValueChanged = true;
      currentScheme.BuildJunctionsAsSubcomponent = chkJunctionsAsSubcomponent.Checked;
    }

    private void btnRemove_Click(object sender, EventArgs e)
    {
      currentScheme.ValueChanged |= RemovePanelHeight(dgvPanelHeight);
    }

    /// <summary>
    /// Removes panel heights from the grid, preferring whole selected rows; otherwise it removes
    /// each distinct row that owns a selected cell. For example, three selected cells spread over
    /// two rows remove those two rows. The checks read dgvPanelHeight while the removal uses dgv,
    /// and btnRemove_Click passes dgvPanelHeight for both. Returns false, after a message, when
    /// nothing is selected.
    /// </summary>
    private bool RemovePanelHeight(DataGridView dgv)
    {
      if (dgvPanelHeight.SelectedRows.Count == 0 && dgvPanelHeight.SelectedCells.Count == 0)
      {
        MessageBox.Show("Please select a panel height to remove", "Remove Panel Height", MessageBoxButtons.OK);
        return false;
      }
      if (dgvPanelHeight.SelectedRows.Count > 0)
      {
        // The selection is copied to a list first, because removing rows changes the selected-row
        // collection being enumerated.
        foreach (DataGridViewRow row in dgv.SelectedRows.Cast<DataGridViewRow>().ToList())
          dgv.Rows.Remove(row);
        EnableButtonFromGridContext(btnRemove, dgv);
        return true;
      }
      if (dgvPanelHeight.SelectedCells.Count <= 0)
        return false;
      foreach (DataGridViewRow row in dgv.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct().ToList())
        dgv.Rows.Remove(row);
      EnableButtonFromGridContext(btnRemove, dgv);
      return true;
    }

    private void chkAddStackingData_CheckedChanged(object sender, EventArgs e)
    {
      if (chkAddStackingData.Checked == currentScheme.AddStackingData)
        return;
      currentScheme.ValueChanged = true;
      currentScheme.AddStackingData = chkAddStackingData.Checked;
    }

    private void tbpFile_Click(object sender, EventArgs e)
    {
    }

    private void checkBox1_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void cbxUseRoutLinesInsteadOfSawLines_CheckedChanged(object sender, EventArgs e)
    {
      if (cbxUseRoutLinesInsteadOfSawLines.Checked == currentScheme.UseRoutLinesInsteadOfSawLines)
        return;
      currentScheme.ValueChanged = true;
      currentScheme.UseRoutLinesInsteadOfSawLines = cbxUseRoutLinesInsteadOfSawLines.Checked;
    }

    /// <summary>
    /// Gives each candidate fastener the scheme's Selected flag, matched by name, and shows the
    /// candidates in JobFastenerForm. On OK it applies the result: each newly selected fastener
    /// gets a grid row and a FastenerInfo in the scheme, both using the default id from the text
    /// box. Each deselected fastener that is in the grid is removed from both. The grid is sorted
    /// by name afterwards whether or not the dialog was confirmed.
    /// </summary>
    private void LaunchFastenerDialog(
      List<LormeNix.Production.Output.ProductionItemObjects.FastenerInfo> fastenerList)
    {
      if (currentScheme != null && currentScheme.FastenerList != null)
      {
        foreach (var fastener in currentScheme.FastenerList)
        {
          if (fastenerList.Any(f => f.Name == fastener.Name))
          {
            // When several candidates share a name, only the first one takes the flag.
            fastenerList.First(f => f.Name == fastener.Name).Selected = fastener.Selected;
          }
        }
      }

      var jobFastenerForm = new JobFastenerForm(fastenerList);
      if (jobFastenerForm.ShowDialog() == DialogResult.OK)
      {
        foreach (DataGridViewRow row in jobFastenerForm.JobFasteners.Rows)
        {
          // The dialog's selection cell must hold a bool, since its value is cast directly.
          if ((bool)row.Cells["colFastenerIsSelected"].Value)
          {
            int searchIndex = FastenerName.Index;
            string searchValue = row.Cells[searchIndex].Value.ToString();
            // Checking the grid by name keeps a fastener that is already listed from being added
            // twice.
            if (!CheckThatValueExistInDataGridValueColumn(dataGridFasteners, searchIndex, searchValue))
            {
              int index = dataGridFasteners.Rows.Add();
              DataGridViewRow dataGridRow = dataGridFasteners.Rows[index];

              string fastenerName = row.Cells[FastenerName.Index].Value.ToString();
              dataGridRow.Cells[FastenerName.Index].Value = fastenerName;
              dataGridRow.Cells[FastenerId.Index].Value = txbDefaultFastenerId.Text;

              LormeNix.Production.Output.ProductionItemObjects.FastenerInfo fastenerObj = new LormeNix.Production.Output.ProductionItemObjects.FastenerInfo { Name = fastenerName, Id = txbDefaultFastenerId.Text, Selected = true };
              // The scheme list is created on first use when it is still null.
              if (currentScheme.FastenerList == null)
              {
                currentScheme.FastenerList = new System.Collections.Generic.List<LormeNix.Production.Output.ProductionItemObjects.FastenerInfo>();
              }

              currentScheme.FastenerList.Add(fastenerObj);
            }
          }
          else
          {
            int searchIndex = FastenerName.Index;
            string searchValue = row.Cells[searchIndex].Value.ToString();
            if (CheckThatValueExistInDataGridValueColumn(dataGridFasteners, searchIndex, searchValue))
            {
              string fastenerName = row.Cells[FastenerName.Index].Value.ToString();
              // All scheme entries with this name are removed, then the first grid row whose name
              // cell matches.
              currentScheme.FastenerList.RemoveAll(fastener => fastener.Name == fastenerName);

              var matchingRow =
                dataGridFasteners.Rows.Cast<DataGridViewRow>().Where(dgr => dgr.Cells[searchIndex].Value.ToString().Equals(searchValue));

              dataGridFasteners.Rows.Remove(matchingRow.First());
            }
          }
        }

        // Set after any OK, even when no fastener was added or removed.
        currentScheme.ValueChanged = true;
      }

      ListSortDirection direction = ListSortDirection.Ascending;
      dataGridFasteners.Sort(FastenerName, direction);
    }

    private void btnGetJobFasteners_Click(object sender, EventArgs e)
    {
      // The job's fastener list feeds the same dialog that btnAddFastener_Click fills from the
      // master list.
      List<LormeNix.Production.Output.ProductionItemObjects.FastenerInfo> fastenerList = _output.CollectJobFastenerList(_job).ToList();
      LaunchFastenerDialog(fastenerList);
    }

    private void btnAddFastener_Click(object sender, EventArgs e)
    {
      List<LormeNix.Production.Output.ProductionItemObjects.FastenerInfo> fastenerList = _output.CollectMasterFastenerList(_job).ToList();
      LaunchFastenerDialog(fastenerList);
    }

    private void btnDeleteFastener_Click(object sender, EventArgs e)
    {
      // The current row's name drives removal of every scheme fastener with that name before the
      // row itself is removed.
      if (dataGridFasteners.Rows.Count > 0)
      {
        string fastenerName = dataGridFasteners.CurrentRow.Cells["FastenerName"].Value.ToString();
        currentScheme.FastenerList.RemoveAll(fastener => fastener.Name == fastenerName);

        dataGridFasteners.Rows.Remove(dataGridFasteners.CurrentRow);
        currentScheme.ValueChanged = true;
      }
    }

    private void dgvFasteners_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      // A cleared cell is stored as an empty id. The current row's name must exist in
      // FastenerList, because First throws when nothing matches.
      var fastenerId = dataGridFasteners.CurrentCell.Value == null ? string.Empty : dataGridFasteners.CurrentCell.Value.ToString();
      string fastenerName = dataGridFasteners.CurrentRow.Cells["FastenerName"].Value.ToString();
      currentScheme.FastenerList.First(fastener => fastener.Name == fastenerName).Id = fastenerId;
      currentScheme.ValueChanged = true;
      dataGridFasteners.EndEdit();
    }

    private void txbDefaultFastenerId_TextChanged(object sender, EventArgs e)
    {
      // An empty box stores "1" as the scheme default while the box itself stays empty, and every
      // text change marks the scheme changed.
      if (string.IsNullOrEmpty(txbDefaultFastenerId.Text))
      {
        currentScheme.DefaultFastenerId = "1";
      }
      else
      {
        currentScheme.DefaultFastenerId = txbDefaultFastenerId.Text;
      }

      currentScheme.ValueChanged = true;
    }

    private void chkFlatStudJunctionsAsSubcomponent_CheckedChanged(object sender, EventArgs e)
    {
      if (chkFlatStudJunctionsAsSubcomponent.Checked == currentScheme.BuildFlatStudJunctionsAsSubcomponent)
        return;
      currentScheme.ValueChanged = true;
      currentScheme.BuildFlatStudJunctionsAsSubcomponent = chkFlatStudJunctionsAsSubcomponent.Checked;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> [disposing].</param>
    protected override void Dispose(bool disposing)
    {
      // components holds the designer-created components, and they are released only on an
      // explicit dispose, not from a finalizer.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
