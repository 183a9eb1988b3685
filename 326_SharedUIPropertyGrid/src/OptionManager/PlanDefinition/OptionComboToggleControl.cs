/*
 * Shows one option as a row: its name indented by depth, a disabled abbreviation chip, and a
 * toggle button. SetState maps each of four ComboToggleState values to the toggle's enabled state,
 * text and colours and to the row's background and border. Initialize builds the row and puts it
 * into the Excluded state. The toggle's Tag carries the option's id, and the toggle is exposed
 * through ExclusionToggle; this class handles no toggle events itself.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.Colors;
using Daldaren.Shared.DisplayProperties.Options;
using Shared.UI.PropertyGrid.Controls;
using static Daldaren.LocalizedStrings.Strings;

namespace Shared.UI.PropertyGrid.OptionManager.PlanDefinition
{
    /// <summary>
    /// User control to allow toggling the exclusion of an option combo.
    /// </summary>
    public class OptionComboToggleControl : UserControl
    {
        /// <summary>
        /// The option is read once, in Initialize, for the label text, the chip text and the
        /// toggle's Tag.
        /// </summary>
        DisplayOptionProperties _optionToExclude = null;

        #region Control Constants

        /// <summary>
        /// Depth 0 means a top-level option with no prefix; each deeper level adds indentation.
        /// </summary>
        int _depth = default;

        // Explicit string used for the display to collapse combo items in hierarchy.
        const string _subOptionPrefix = "  └ ";
        /// <summary>
        /// Four spaces per level beyond the first, placed before the sub-option marker.
        /// </summary>
        const string _depthPrefix = "    ";

        TableLayoutPanel _tableLayout = null;
        Label _nameLabel = null;
        ChipButton _abbreviationChip = null;
        ToggleButton _exclusionToggle = null;
        const int _controlPadding = 3;
        const int _controlHeight = 24;
        const int _controlWidth = 64;

        /// <summary>
        /// This starts as ExcludedDisabled, not Excluded, so the SetState(Excluded) call in
        /// Initialize is not skipped by its early return.
        /// </summary>
        ComboToggleState _state = ComboToggleState.ExcludedDisabled;
        Color _defaultBackColor = Color.White;

        /// <summary>
        /// Excluded shows the add text, both included states show the included text, and
        /// ExcludedDisabled shows this text.
        /// </summary>
        readonly string _excludedText = Strings.Text(Strings.ID.Daldaren_Property_Include);
        readonly string _includedText = Strings.Text(Strings.ID.Daldaren_Property_Included);
        readonly string _addText = Strings.Text(Strings.ID.Combo_Include);

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public OptionComboToggleControl(DisplayOptionProperties optionToExclude, int depth = default)
        {
            _optionToExclude = optionToExclude;
            _depth = depth;
            this.Initialize();
        }

        #endregion

        #region Properties

        public ToggleButton ExclusionToggle { get { return _exclusionToggle; } }

        public TableLayoutPanel TableLayoutPanel { get { return _tableLayout; } }

        public ComboToggleState State { get { return _state; } }

        public int Depth { get { return _depth; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Setting the current state again returns at once without touching the controls.
        /// </summary>
        public void SetState(ComboToggleState newState)
        {
            if (newState == _state)
            {
                return;
            }

            _state = newState;

            switch (_state)
            {
                // Included and IncludedDisabled differ only in whether the toggle is enabled; both
                // highlight the row and give it a border.
                case ComboToggleState.Included:
                    // Set the controls appropriately.
                    _exclusionToggle.Enabled = true;
                    BackColor = OptionManagerControl.HighlightBackColor;
                    BorderStyle = BorderStyle.FixedSingle;
                    _exclusionToggle.Text = _includedText;
                    _exclusionToggle.PaintBackColorAsBorder = false;
                    _exclusionToggle.Checked = false;

                    break;

                case ComboToggleState.IncludedDisabled:
                    _exclusionToggle.Enabled = false;
                    BackColor = OptionManagerControl.HighlightBackColor;
                    BorderStyle = BorderStyle.FixedSingle;
                    _exclusionToggle.Text = _includedText;
                    _exclusionToggle.PaintBackColorAsBorder = false;
                    _exclusionToggle.Checked = false;

                    break;

                // The only enabled excluded state: the toggle is checked, light gray, and painted
                // with its back colour as a border.
                case ComboToggleState.Excluded:
                    _exclusionToggle.Enabled = true;
                    BackColor = _defaultBackColor;
                    BorderStyle = BorderStyle.None;
                    _exclusionToggle.Text = _addText;
                    _exclusionToggle.PaintBackColorAsBorder = true;
                    _exclusionToggle.CheckedBackColor = Color.LightGray;
                    _exclusionToggle.CheckedForeColor = Color.Black;
                    _exclusionToggle.Checked = true;

                    break;

                // The checked toggle is filled with the salmon colour and white text, and cannot
                // be clicked.
                case ComboToggleState.ExcludedDisabled:
                    _exclusionToggle.Enabled = false;
                    BackColor = _defaultBackColor;
                    BorderStyle = BorderStyle.None;
                    _exclusionToggle.Text = _excludedText;
                    _exclusionToggle.PaintBackColorAsBorder = false;
                    _exclusionToggle.CheckedBackColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.Salmon);
                    _exclusionToggle.CheckedForeColor = Color.White;
                    _exclusionToggle.Checked = true;

                    break;

                default:
                    // Any enum value not handled above throws, so a new ComboToggleState must be
                    // added here.
                    throw new NotImplementedException("Combo state is not implemented: " + _state);
            }
        }
        #endregion

        #region Private Methods

        void Initialize()
        {
            SuspendLayout();

            _tableLayout = new TableLayoutPanel()
            {
                Dock = DockStyle.Fill,
                RowCount = 1,
                ColumnCount = 3,
                AutoSize = true
            };

            _tableLayout.SuspendLayout();

            // Leave sizing of the name label up to a user resize event.
            _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            // The middle column is a fixed 72 pixels for the abbreviation chip, and the outer
            // columns size to their content.
            _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 72));
            _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            StringBuilder nameLabel = new StringBuilder();

            // Use explicit strings to affect the display indentation
            if (_depth > 0)
            {
                // Insert the text at the beginning of the label.
                nameLabel.Append(_subOptionPrefix);
                // Depth 3 gives two four-space prefixes, then "  └ ", then the name; depth 1 gives
                // only "  └ ".
                nameLabel.Insert(0, _depthPrefix, _depth - 1);
            }

            _nameLabel = new Label()
            {
                Text = nameLabel + _optionToExclude.OptionName,
                TextAlign = ContentAlignment.MiddleLeft,
                Dock = DockStyle.Left,
                AutoEllipsis = true,
                AutoSize = true,
                Padding = new Padding(_controlPadding)
            };

            // The chip is disabled and takes no tab stop, so it only displays the abbreviation.
            _abbreviationChip = new ChipButton(_optionToExclude.Abbreviation)
            {
                Enabled = false,
                AutoSizeToText = true,
                Dock = DockStyle.Right,
                Padding = new Padding(_controlPadding),
                UncheckedBackColor = Color.LightGray,
                UncheckedForeColor = Color.Black,
                TabStop = false
            };

            // The Tag holds the option's id so whoever handles the toggle can tell which option it
            // belongs to; its starting text and checked value are replaced at once by SetState.
            _exclusionToggle = new ToggleButton()
            {
                Text = _includedText,
                Checked = true,
                Tag = _optionToExclude.ID,
                Dock = DockStyle.Right,
                CheckedBackColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.Salmon),
                UncheckedForeColor = Color.White,
                UncheckedBackColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.Gray),
                PaintBackColorWhenUnchecked = true,
                Size = new Size(_controlWidth, _controlHeight),
                TabStop = false,
                DisplayStyle = ToggleButtonDisplayStyle.RoundedCorners
            };

            // This must come after the toggle is created, because SetState sets its properties
            // directly.
            SetState(ComboToggleState.Excluded);

            _tableLayout.Controls.Add(_nameLabel, 0, 0);
            _tableLayout.Controls.Add(_abbreviationChip, 1, 0);
            _tableLayout.Controls.Add(_exclusionToggle, 2, 0);

            _tableLayout.ResumeLayout(true);

            Controls.Add(_tableLayout);

            Dock = DockStyle.Top;
            // The row docks to the top and sizes itself, so rows placed in the same parent stack
            // vertically.
            AutoSize = true;

            ResumeLayout(false);
        }

        #endregion
    }
}
