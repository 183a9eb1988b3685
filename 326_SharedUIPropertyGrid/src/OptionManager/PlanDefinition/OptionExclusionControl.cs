using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LormeNix.DevEx.Structure.Controls;
using Daldaren.Shared.Colors;
using Daldaren.Utilities;
using Shared.UI.PropertyGrid.Controls;
using ChipButton = Shared.UI.PropertyGrid.Controls.ChipButton;

namespace Shared.UI.PropertyGrid.OptionManager.PlanDefinition;

public class OptionExclusionControl : UserControl
{
    private readonly string _excludedText = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.EXCLUDED);
    private readonly string _excludeText = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.EXCLUDE);
    // Data
    private Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties _optionToExclude;
    /// <summary>
    /// Null means the whole dwelling is focused. Code that needs a plan part ID then falls back to
    /// the option container's ID.
    /// </summary>
    private Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties _focusedPlanPart;
    private int _depth;
    private const string _subOptionPrefix = "  └ ";
    private const string _depthPrefix = "    ";

    // Controls
    private OptionManagerControl _optionManagerControl;
    private PlanDefintionControl _planDefinitionControl;
    private TableLayoutPanel _tableLayout;
    private Label _nameLabel;
    private Shared.UI.PropertyGrid.Controls.ToggleButton _exclusionToggle;
    private ChipButton _abbreviationChip;

    // Booleans
    private bool _handlingUpdates;

    // Settings
    private ComboToggleState _state = ComboToggleState.ExcludedDisabled;
    private const int _controlPadding = 3;
    private const int _controlHeight = 24;
    private const int _controlWidth = 64;

    public OptionExclusionControl(
        OptionManagerControl optionManager,
        Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties optionToExclude,
        PlanDefintionControl parentControl,
        int depth = 0)
    {
        _optionManagerControl = optionManager;
        _optionToExclude = optionToExclude;
        _planDefinitionControl = parentControl;
        _depth = depth;
        this.Click += OptionExclusionControl_OnClick;
        Initialize();
    }

    private void Initialize()
    {
        SuspendLayout();
        _tableLayout = new TableLayoutPanel
        {
            Dock = DockStyle.Fill, RowCount = 1, ColumnCount = 3, AutoSize = true,
        };
        _tableLayout.SuspendLayout();
        _tableLayout.ColumnStyles.Add(new ColumnStyle());
        // The chip and toggle columns have fixed widths (72 and 48). The first column sizes to the
        // name label.
        _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 72));
        _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 48));

        // For depth 1 the prefix is "  └ ". For depth 3, two copies of _depthPrefix (8 spaces) are
        // inserted before it. Depth 0 gets no prefix.
        StringBuilder namePrefix = new();
        if (_depth > 0)
        {
            namePrefix.Append(_subOptionPrefix);
            // Insert with a count adds _depth - 1 copies at the front, so the └ marker sits at the
            // deepest indent.
            namePrefix.Insert(0, _depthPrefix, _depth - 1);
        }

        _nameLabel = new()
        {
            Text = namePrefix + _optionToExclude.OptionName,
            TextAlign = ContentAlignment.MiddleLeft,
            Dock = DockStyle.Left,
            AutoEllipsis = true,
            AutoSize = true,
            Padding = new Padding(_controlPadding)
        };


        _abbreviationChip = new(_optionToExclude.Abbreviation)
        {
            Enabled = false,
            AutoSizeToText = true,
            Dock = DockStyle.Right,
            Padding = new Padding(_controlPadding),
            UncheckedBackColor = Color.LightGray,
            DisabledBackColor = Color.LightGray,
            UncheckedForeColor = Color.Black,
            DisabledForeColor = Color.Black,
            TabStop = false
        };

        _exclusionToggle = new()
        {
            Text = _excludedText,
            Dock = DockStyle.Right,
            CheckedBackColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.ButtonBackground),
            UncheckedForeColor = Color.Black,
            Size = new Size(_controlWidth, _controlHeight),
            TabStop = false,
            DisplayStyle = Shared.UI.PropertyGrid.Controls.ToggleButtonDisplayStyle.RoundedCorners
        };
        _exclusionToggle.CheckedChanged += ExclusionToggle_CheckedChanged;
        SetState(ComboToggleState.Included);

        // Hover Text
        _planDefinitionControl.RegisterHoverText(new(
            _exclusionToggle,
            Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.MAKE_EXEMPT),
            Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.MAKE_EXEMPT_DETAILS)));


        _tableLayout.Controls.Add(_nameLabel, 0, 0);
        _tableLayout.Controls.Add(_abbreviationChip, 1, 0);
        _tableLayout.Controls.Add(_exclusionToggle, 2, 0);

        _tableLayout.ResumeLayout(true);
        Controls.Add(_tableLayout);

        Dock = DockStyle.Top;
        AutoSize = true;
        ResumeLayout(false);
    }

    /// <summary>
    /// This rebuilds the toggle state and hover text for the given focused plan part, where null
    /// means the whole dwelling. It does not change exclusions, except in the hierarchical case,
    /// where the two parts' mutual exclusion entries are removed.
    /// </summary>
    public void UpdateExclusionState(Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties focusedPlanPart)
    {
        _handlingUpdates = true;
        _focusedPlanPart = focusedPlanPart;

        // Default calculations
        bool isExcluded = false;
        bool isActiveState = false;
        bool isExcludedFromAll = false;

        // Full dwelling plan part - must either:
        // 1. Have only been the last elevation (must keep one active)
        // 2. Should either be fully included, or fully excluded
        if (_focusedPlanPart == null)
        {
            // Set exclusion if the elevation itself is excluded from a full dwelling
            isExcluded = _optionToExclude.ExcludeOptions.Contains(_optionManagerControl.OptionsJobData.OptionContainerProperties.ID);

            // Don't set active state if we're the last active elevation
            isActiveState = PreventExclusionOfLastElevation();

            // Icon is displayed as fully excluded
            isExcludedFromAll = true;
        }

        // Elevation plan part - must either:
        // 1. Be the only elevation that is not excluded from a full dwelling
        // 2. Should be part of the last exclusion that will make a dwelling not displayed
        else if (focusedPlanPart!.ContainedProperties.IsElevation)
        {
            // Set exclusion if the option is within this elevations exclusion list
            isExcluded = _focusedPlanPart.ExcludeOptions.Contains(_optionToExclude.ID);

            // Don't set active state if this would be the last combination (assuming we aren't already not active)
            isActiveState = PreventExclusionOfLastElevation() &&
                            !_optionManagerControl.PartsUsedInCombo(_focusedPlanPart.ID, _optionToExclude.ID);

            // Icon is displayed as fully excluded
            isExcludedFromAll = true;
        }

        // Option plan part and neither plan part is an ancestor of the other
        // Remove options since this is the only way for someone to get them back with a new combo selection    
        else if (IsRelationshipHierarchical() == false)
        {
            // Set exclusion if the option is within this plan parts exclusion list
            isExcluded = _focusedPlanPart.ExcludeOptions.Contains(_optionToExclude.ID);

            // Active state is always enabled when neither plan part is an ancestor of the other
            isActiveState = true;
        }
        else
        {
            // Remove the ancestor from partially excluded if they are in each other parts excluded list
            _focusedPlanPart.ExcludeOptions.Remove(_optionToExclude.ID);
            // Here isExcluded and isActiveState both stay false, so the row ends up
            // IncludedDisabled. An option can't be excluded from its own ancestor or descendant.
            _optionToExclude.ExcludeOptions.Remove(_focusedPlanPart.ID);
        }

        // Handle tooltips based on calculations
        _planDefinitionControl.ClearHoverText(_tableLayout); // Wipe out these tooltips

        // The hover text is registered on the whole row, after earlier text has been cleared, so
        // repeated updates don't stack tooltips.
        if (isActiveState == false)
        {
            if (isExcludedFromAll == true)
            {
                // This is the only left element to be included
                _planDefinitionControl.RegisterHoverText(new(_tableLayout,
                    Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.ONLY_INCLUDED),
                    Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.ONLY_INCLUDED_DETAILS)));
            }
            else
            {
                // Hierarchical plan part that options are dependent on
                _planDefinitionControl.RegisterHoverText(new(_tableLayout,
                    Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.REQUIRED_FOR_OPTIONS),
                    Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.REQUIRED_FOR_OPTIONS_DETAILS)));
            }
        }

        // Excluded picks the checked/unchecked look, and active state picks whether the user may
        // toggle it. All four combinations map to a distinct state.
        ComboToggleState state = isExcluded
            ? (isActiveState ? ComboToggleState.Excluded : ComboToggleState.ExcludedDisabled)
            : (isActiveState ? ComboToggleState.Included : ComboToggleState.IncludedDisabled);
        SetState(state);
        _handlingUpdates = false;
    }

    public void SetState(ComboToggleState newState)
    {
        // The early return keeps SetState from reassigning Checked, and so from raising
        // CheckedChanged, when nothing changed.
        if (newState == _state) return;
        _state = newState;
        switch (_state)
        {
            case ComboToggleState.Included:
                _exclusionToggle.Enabled = true;
                _exclusionToggle.Text = _excludeText;
                _exclusionToggle.Checked = false;
                break;
            case ComboToggleState.IncludedDisabled:
                _exclusionToggle.Enabled = false;
                _exclusionToggle.Text = _excludeText;
                _exclusionToggle.Checked = false;
                break;
            case ComboToggleState.Excluded:
                _exclusionToggle.Enabled = true;
                _exclusionToggle.Text = _excludedText;
                _exclusionToggle.Checked = true;
                break;
            case ComboToggleState.ExcludedDisabled:
                _exclusionToggle.Enabled = false;
                _exclusionToggle.Text = _excludedText;
                _exclusionToggle.Checked = true;
                break;
            default:
                throw new NotImplementedException($"Combo state is not implemented: {_state}");
        }
    }

    /// <summary>
    /// This returns true only when excluding is allowed, meaning this is not the last dwelling or
    /// elevation left and no other option depends on this one. Candidates are the container ID plus
    /// every elevation ID, minus those already in this option's exclude list. Example: container
    /// plus elevations A and B, with the option excluding the container and A, leaves {B}. If B is
    /// focused, exclusion is prevented.
    /// </summary>
    private bool PreventExclusionOfLastElevation()
    {
        // An element in the set of previously unexcluded dwellings that is not the focused option is
        // the reason the set is not empty.
        // We need to be careful not to exclude the last remaining element (elevation/dwelling)
        List<Guid> unexcludedDwellings = [_optionManagerControl.OptionsJobData.OptionContainerProperties.ID];
        unexcludedDwellings.AddRange(_optionManagerControl.OptionsJobData.ElevationPropertiesList
            .Select(e => e.ID));
        IEnumerable<Guid> unexcludedNonTargetCurrent = unexcludedDwellings
            .Except(_optionToExclude.ExcludeOptions);
        // The focused part only counts as "last" if it is the single remaining candidate. If none
        // remain, FirstOrDefault gives Guid.Empty, which won't match a real ID.
        bool isLastRemainingElevation = unexcludedNonTargetCurrent.Count() <= 1
                                        && (_focusedPlanPart?.ID ?? _optionManagerControl.OptionsJobData.OptionContainerProperties.ID) ==
                                        unexcludedNonTargetCurrent.FirstOrDefault();
        bool isDependentOption = _optionManagerControl.HasDependentOption(_optionToExclude);
        return !isLastRemainingElevation && !isDependentOption;
    }

    /// <summary>
    /// This checks both directions, whether the focused part is below the option or the option is
    /// below the focused part. A false result also covers a null focused part.
    /// </summary>
    private bool IsRelationshipHierarchical()
    {
        if (_focusedPlanPart is null) return false;

        bool isHierarchical = false;

        void CheckChildren(Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties parent, Guid toCheck)
        {
            // Recursively check if the a descendant of the parameter is the inputted planPart Id
            foreach (Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties child in parent.OfType<Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties>())
            {
                if (child.ID == toCheck)
                {
                    isHierarchical = true;
                    // This return only leaves the current level. Outer loops keep walking, but the
                    // flag stays true.
                    return;
                }

                CheckChildren(child, toCheck);
            }
        }

        CheckChildren(_optionToExclude, _focusedPlanPart.ID);
        CheckChildren(_focusedPlanPart, _optionToExclude.ID);
        return isHierarchical;
    }

    private void OptionExclusionControl_OnClick(object sender, EventArgs e)
    {
        // The check avoids reassigning FocusedOptionID, and any handling attached to it, when this
        // option is already focused.
        if (_optionManagerControl.FocusedOptionID != _optionToExclude.ID)
        {
            _optionManagerControl.FocusedOptionID = _optionToExclude.ID;
        }
    }

    private void ExclusionToggle_CheckedChanged(object sender, EventArgs e)
    {
        // Set the id of the plan part whose exclusion list we are modifying
        if (null == _optionToExclude || _handlingUpdates) return;
        // The plan part whose list is edited is the focused part, or the option container when the
        // whole dwelling is focused.
        Guid planPartId = _focusedPlanPart?.ID ?? _optionManagerControl.OptionsJobData.OptionContainerProperties.ID;

        // Set option exclusions
        Data data = new()
        {
            hierarchyAffected = false
        };

        // Both directions stay in sync. The option (and its sub-options) list the plan part, and
        // the plan part lists each of them.
        if (_exclusionToggle.Checked) AddExclusion(_optionToExclude, planPartId, ref data);
        else RemoveExclusions(_optionToExclude, planPartId, ref data);

        // Update edit value text based on the data result
        _exclusionToggle.Text = _exclusionToggle.Checked ? _excludedText : _excludeText;
        _state = _exclusionToggle.Checked ? ComboToggleState.Excluded : ComboToggleState.Included;

        // Trigger external on change event in the Option Manager
        _optionManagerControl.InternalDataChanged?.Invoke();

        // The plan part is refocused only when sub-options or ancestors were touched, so the other
        // rows show the propagated change.
        if (data.hierarchyAffected) _planDefinitionControl.SetFocusedPlanPart(planPartId, true);
    }

    // Add the target option to the planPart and all descendant's exclude lists
    private void AddExclusion(
        Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties planPart,
        Guid targetToExcludeId,
        ref Data data)
    {
        // Add the target option's ID to the parent
        planPart.ExcludeOptions.AddUnique(targetToExcludeId);

        // Add the planPart to the target exclude list- it was successfully added to the parent, target is missing plan part
        Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties? target = _optionManagerControl.OptionsJobData[targetToExcludeId];
        // AddUnique keeps repeated toggles from adding duplicate IDs. A plan part ID that is
        // missing from the job data is skipped.
        target?.ExcludeOptions.AddUnique(planPart.ID);

        // Recursively do the against sub-options if they exist
        foreach (Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties child in planPart.OfType<Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties>())
        {
            // This is set when the option has sub-options, because their rows also change.
            data.hierarchyAffected = true;
            AddExclusion(child, targetToExcludeId, ref data);
        }
    }

    // Remove the target option from the planPart and all descendant's exclude lists
    private void RemoveExclusions(
        Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties planPart,
        Guid targetPlanPartId,
        ref Data data)
    {
        // Iterate through each plan part we potentially need to remove the target from, recursively searching for the parent
        foreach (Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties child in _optionManagerControl.OptionsJobData.OfType<Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties>().Where(o => !o.ContainedProperties.IsOptionCombo))
        {
            // If the focused exclusion was found in the hierarchy, remove the exclusion relationship up the hierarchy
            if (CheckCanRemoveChild(child, ref data, ref planPart, ref targetPlanPartId))
            {
                // The entry is an ancestor of the option (or the option itself), so its exclusion
                // is dropped as well. Un-excluding a sub-option therefore re-includes its parents.
                child.ExcludeOptions.Remove(targetPlanPartId);
                _optionManagerControl.OptionsJobData[targetPlanPartId]?.ExcludeOptions.Remove(child.ID);
            }
        }
    }

    // Recursively check for a child being equal to the planpart object, set and return true if found
    private bool CheckCanRemoveChild(
        Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties child,
        ref Data data,
        ref Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties planpart,
        ref Guid targetPlanPartId)
    {
        // The base case for the recursion, the focused plan part is encountered
        if (child.ID == planpart.ID)
        {
            // The option itself is found. Its link with the plan part is removed in both
            // directions.
            data.hierarchyAffected = true;
            child.ExcludeOptions.Remove(targetPlanPartId);
            _optionManagerControl.OptionsJobData[targetPlanPartId]?.ExcludeOptions.Remove(child.ID);
            return true;
        }

        bool removed = false;

        // Continue searching down the tree
        foreach (Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties sub in child.OfType<Daldaren.Shared.DisplayProperties.Options.DisplayOptionProperties>())
        {
            // Recursively check if this child has the focused option
            if (CheckCanRemoveChild(sub, ref data, ref planpart, ref targetPlanPartId))
            {
                // A descendant held the option, so this ancestor on the path loses the exclusion
                // too. Siblings off the path are left as they are.
                child.ExcludeOptions.Remove(targetPlanPartId);
                _optionManagerControl.OptionsJobData[targetPlanPartId]?.ExcludeOptions.Remove(child.ID);
                removed = true;
            }
        }

        return removed;
    }

    /// <summary>
    /// This is passed by ref so the recursive calls can report whether more than the single option
    /// was changed.
    /// </summary>
    private struct Data
    {
        public bool hierarchyAffected;
    }
}

/// <summary>
/// This holds the header and body text shown on hover for a control.
/// </summary>
public struct HoverTextInfo(Control control, string header, string body)
{
    public Control Control = control;
    public string Header = header;
    public string Body = body;
}
