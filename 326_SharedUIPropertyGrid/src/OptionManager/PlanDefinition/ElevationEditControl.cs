/*
 * Edits the name, abbreviation and state of one bound elevation option, or of the option
 * container's primary elevation when it is bound to null. Initialize builds a two-row table with
 * labels above the editors, then the buttons. BindElevationEditProperties loads the values and
 * records them as the last accepted ones. The Leave and SelectedIndexChanged handlers validate
 * each edit against those values and write it to the bound properties or to the container.
 * FireDataBoundEvents then notifies the option manager, reruns the tree binding and refreshes the
 * plan definition's toggle text. The _handlingUpdates flag stops the handlers from reacting to
 * changes the code makes itself.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.Enums;
using static Daldaren.LocalizedStrings.Strings;

namespace Shared.UI.PropertyGrid.OptionManager.PlanDefinition
{
    /// <summary>
    /// User control to allow editing of the combo and states.
    /// </summary>
    public sealed class ElevationEditControl : UserControl
    {
        /// <summary>
        /// The references must be stored before Initialize runs, because Initialize reads icon
        /// images from the option manager and registers hover text with the plan definition
        /// control.
        /// </summary>
        public ElevationEditControl(OptionManagerControl optionManager, PlanDefintionControl planDefinitionControl)
        {
            _optionManagerControl = optionManager;
            _planDefinitionControl = planDefinitionControl;
            this.Initialize();
        }

        #region Private Methods

        void Initialize()
        {
            this.SuspendLayout();

            // The five columns hold name, abbreviation, state, duplicate and delete; row 0 holds
            // the labels and row 1 holds the editors and buttons.
            _tableLayout = new TableLayoutPanel()
            {
                Dock = DockStyle.Fill,
                ColumnCount = 5,
                RowCount = 2,
                Padding = new Padding(_controlPadding)
            };

            _tableLayout.SuspendLayout();

            // Use AutoSize for the labels, Percentage for the textboxes, and Absolute for the buttons.
            _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35));
            _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20));
            _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            // Each button column is 36 + 6 = 42 pixels wide, which fits the 36-pixel button plus
            // its padding.
            _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, _controlWidth + _controlPadding));
            _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, _controlWidth + _controlPadding));

            _tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            _nameLabel = new Label()
            {
                Text = Strings.Text(ID.Option_PlanDefinition_OptionNameLabel),
                TextAlign = ContentAlignment.MiddleLeft,
                Dock = DockStyle.Fill,
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.Transparent,
                AutoSize = true,
                AutoEllipsis = true
            };

            _nameTextBox = new TextBox()
            {
                Dock = DockStyle.Fill,
                Height = _controlHeight
            };
            // Edits are committed on Leave rather than on every keystroke, so validation runs only
            // when focus moves away.
            _nameTextBox.Leave += NameTextBox_UpdateBoundData;
            _planDefinitionControl.RegisterHoverText(new HoverTextInfo(_nameTextBox, Strings.Text(ID.Option_PlanDefinition_EditName), Strings.Text(ID.Option_PlanDefinition_EditName_Line2)));

            _abbreviationLabel = new Label()
            {
                Text = Strings.Text(ID.Option_PlanDefinition_OptionAbbreviationLabel),
                TextAlign = ContentAlignment.MiddleLeft,
                Dock = DockStyle.Fill,
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.Transparent,
                AutoSize = true,
                AutoEllipsis = true
            };

            // The TextBox itself uppercases input and caps it at 6 characters before the Leave
            // validation sees it.
            _abbreviationTextBox = new TextBox()
            {
                Dock = DockStyle.Fill,
                Height = _controlHeight,
                CharacterCasing = CharacterCasing.Upper,
                MaxLength = 6
            };
            _abbreviationTextBox.Leave += AbbreviationTextBox_UpdateBoundData;
            _planDefinitionControl.RegisterHoverText(new HoverTextInfo(_abbreviationTextBox, Strings.Text(ID.Option_PlanDefinition_EditName), Strings.Text(ID.Option_PlanDefinition_EditName_Line2)));

            _stateLabel = new Label()
            {
                Text = Strings.Text(ID.Option_PlanDefinition_OptionStateLabel),
                TextAlign = ContentAlignment.MiddleLeft,
                Dock = DockStyle.Fill,
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.Transparent,
                AutoSize = true,
                AutoEllipsis = true
            };

            // DropDownList stops free typing, so a state can only be chosen from the list that
            // BindElevationEditProperties supplies.
            _stateComboBox = new ComboBox()
            {
                Dock = DockStyle.Fill,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Height = _controlHeight
            };
            _stateComboBox.SelectedIndexChanged += StateComboBox_UpdateBoundData;
            // Owner drawing lets StateComboBox_DrawItem paint a state icon beside each name.
            _stateComboBox.DrawMode = DrawMode.OwnerDrawVariable;
            _stateComboBox.DrawItem += StateComboBox_DrawItem;
            _stateComboBox.MouseWheel += StateComboBox_MouseWheel;

            // These raw OptionState values stay in the list only until BindElevationEditProperties
            // sets a DataSource of display names.
            foreach (var state in Enum.GetValues(typeof(OptionState)))
            {
                _stateComboBox.Items.Add(state);
            }

            _duplicateButton = new Button()
            {
                Image = _optionManagerControl.IconImages[OptionManagerIcon.Duplicate],
                Dock = DockStyle.Right,
                TabStop = false,
                FlatStyle = FlatStyle.Flat,
                TextAlign = ContentAlignment.MiddleCenter,
                FlatAppearance = { BorderSize = 0 },
                BackColor = Color.White,
                Size = new Size(_controlWidth, _controlHeight),
                Padding = new Padding(_controlPadding),
            };
            _duplicateButton.Click += DuplicateButton_Click;
            _planDefinitionControl.RegisterHoverText(new HoverTextInfo(_duplicateButton, Strings.Text(ID.Option_PlanDefinition_DuplicateOption), Strings.Text(ID.Option_PlanDefinition_DuplicateOption_Line2)));

            _deleteButton = new Button()
            {
                Image = _optionManagerControl.IconImages[OptionManagerIcon.Delete],
                Font = new Font(Font, FontStyle.Bold),
                TabStop = false,
                FlatStyle = FlatStyle.Flat,
                TextAlign = ContentAlignment.MiddleCenter,
                FlatAppearance = { BorderSize = 0 },
                BackColor = Color.White,
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Size = new Size(_controlWidth, _controlHeight),
                Padding = new Padding(_controlPadding),
            };
            _deleteButton.Click += DeleteButton_Click;
            _planDefinitionControl.RegisterHoverText(new HoverTextInfo(_deleteButton, Strings.Text(ID.Option_PlanDefinition_DeleteOption), Strings.Text(ID.Option_PlanDefinition_DeleteOption_Line2)));

            // Labels go in row 0 of columns 0 to 2, and their editors go directly below them in
            // row 1.
            _tableLayout.Controls.Add(_nameLabel, 0, 0);
            _tableLayout.Controls.Add(_nameTextBox, 0, 1);
            _tableLayout.Controls.Add(_abbreviationLabel, 1, 0);
            _tableLayout.Controls.Add(_abbreviationTextBox, 1, 1);
            _tableLayout.Controls.Add(_stateLabel, 2, 0);
            _tableLayout.Controls.Add(_stateComboBox, 2, 1);
            _tableLayout.Controls.Add(_duplicateButton, 3, 1);
            _tableLayout.Controls.Add(_deleteButton, 4, 1);

            _tableLayout.ResumeLayout(true);

            Controls.Add(_tableLayout);

            Dock = DockStyle.Top;
            Name = "ElevationEditControl";
            // 24 * 2 + 6 * 2 gives 60 pixels, enough for both rows plus padding.
            Height = _controlHeight * 2 + _controlPadding * 2;
            BorderStyle = BorderStyle.FixedSingle;
            BackColor = OptionManagerControl.HighlightBackColor;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Binds the control with the elevation. Elevation can be null. If null then it binds the OptionContainer data.
        /// Null is used when setting up the control before the OptionContainer is available.
        /// </summary>
        public void BindElevationEditProperties(DisplayOptionProperties elevation)
        {
            // The property setters of the textboxes raises an event.
            // These events need be ignored when editing the data directly within this user control. 
            _handlingUpdates = true;

            // A null value here puts the control in container mode, and every handler then writes
            // to OptionContainerProperties instead.
            _boundElevationProperties = elevation;

            if (_boundElevationProperties != null)
            {
                _nameTextBox.Text = _boundElevationProperties.OptionName;
                _abbreviationTextBox.Text = _boundElevationProperties.Abbreviation;
                _dataBoundState = _boundElevationProperties.OptionState;
                _deleteButton.Visible = _deleteButton.Enabled = true;
                _duplicateButton.Visible = _duplicateButton.Enabled = true;
            }
            else
            {
                // In container mode the duplicate and delete buttons are hidden and disabled, so
                // their click handlers are never reached without a bound option.
                _nameTextBox.Text = _optionManagerControl.OptionsJobData.OptionContainerProperties.PrimaryElevationName;
                _abbreviationTextBox.Text = _optionManagerControl.OptionsJobData.OptionContainerProperties.Abbreviation;
                _dataBoundState = _optionManagerControl.OptionsJobData.OptionContainerProperties.OptionState;
                _deleteButton.Visible = _deleteButton.Enabled = false;
                _duplicateButton.Visible = _duplicateButton.Enabled = false;
            }

            // The offered states depend on the current state, and the items are display-name
            // strings, which the DrawItem handler casts to string.
            _stateComboBox.DataSource = _optionManagerControl.GetOptionStatesList(_dataBoundState);
            _stateComboBox.SelectedItem = _optionManagerControl.GetDisplayNameFromOptionState(_dataBoundState);

            // These are read back from the text boxes after assignment, so the rollback values
            // match exactly what the boxes show.
            _dataBoundName = _nameTextBox.Text;
            _dataBoundAbbreviation = _abbreviationTextBox.Text;

            _handlingUpdates = false;
        }

        /// <summary>
        /// Runs in this order: invoke any InternalDataChanged subscriber, rebuild the tree binding,
        /// then refresh the toggle text for the bound option's id, or the container's id in
        /// container mode.
        /// </summary>
        void FireDataBoundEvents()
        {
            _optionManagerControl.InternalDataChanged?.Invoke();
            _optionManagerControl.RunTreeDataBinding();
            _planDefinitionControl.UpdateElevationToggleText(_boundElevationProperties?.ID ?? _optionManagerControl.OptionsJobData.OptionContainerProperties.ID);
        }

        void NameTextBox_UpdateBoundData(object sender, EventArgs e)
        {
            // Must check whether the change was real as TextChanged may have been raised during change state or down
            // to databinding.
            if (_handlingUpdates)
            {
                return;
            }

            // The text is trimmed before validation, so " Base " is checked and stored as "Base".
            _nameTextBox.Text = _nameTextBox.Text.Trim();

            // The name is validated against the previous valid name.
            if (OptionManagerDataBindingUtilities.ValidateName(_nameTextBox.Text, _dataBoundName, _optionManagerControl.OptionsJobData))
            {
                // The name is saved as the new rollback value only after it passes validation.
                _dataBoundName = _nameTextBox.Text;

                if (_boundElevationProperties != null)
                {
                    _boundElevationProperties.OptionName = _dataBoundName;
                }
                else
                {
                    _optionManagerControl.OptionsJobData.OptionContainerProperties.PrimaryElevationName = _dataBoundName;
                }

                FireDataBoundEvents();
            }
            else
            {
                // Rollback
                _nameTextBox.Text = _dataBoundName;
            }
        }

        void AbbreviationTextBox_UpdateBoundData(object sender, EventArgs e)
        {
            // Must check whether the change was real as TextChanged may have been raised during change state or down
            // to databinding.
            if (_handlingUpdates)
            {
                return;
            }

            // The text is trimmed first, so a padded entry such as " AB " is validated as "AB".
            _abbreviationTextBox.Text = _abbreviationTextBox.Text.Trim();

            if (OptionManagerDataBindingUtilities.ValidateAbbreviation(_abbreviationTextBox.Text, _dataBoundAbbreviation, _optionManagerControl.OptionsJobData))
            {
                // This must run before _dataBoundAbbreviation is overwritten, because it needs
                // both the old and the new abbreviation, for example "AB" and "ABC".
                _optionManagerControl.UpdateComboNames(_boundElevationProperties?.ID ?? _optionManagerControl.OptionsJobData.OptionContainerProperties.ID, _dataBoundAbbreviation, _abbreviationTextBox.Text);

                _dataBoundAbbreviation = _abbreviationTextBox.Text;

                if (_boundElevationProperties != null)
                {
                    _boundElevationProperties.Abbreviation = _dataBoundAbbreviation;
                }
                else
                {
                    _optionManagerControl.OptionsJobData.OptionContainerProperties.Abbreviation = _dataBoundAbbreviation;
                }

                FireDataBoundEvents();
            }
            else
            {
                // Rollback
                _abbreviationTextBox.Text = _dataBoundAbbreviation;
            }
        }

        void StateComboBox_UpdateBoundData(object sender, EventArgs e)
        {
            // Must check whether the change was real as TextChanged may have been raised during change state or down
            // to databinding.
            if (_handlingUpdates)
            {
                return;
            }

            // Rollback is not necessary as the valid options are filtered based on the current state
            if (_stateComboBox.SelectedItem is string stateName)
            {
                var newState = _optionManagerControl.GetOptionStateFromDisplayName(stateName);

                // Choosing the same state again does nothing, so no events fire.
                if (newState != _dataBoundState)
                {
                    // Need to refilter the combobox to include only the valid options based on the current state
                    _handlingUpdates = true;
                    _stateComboBox.DataSource = _optionManagerControl.GetOptionStatesList(newState);
                    _stateComboBox.SelectedItem = _optionManagerControl.GetDisplayNameFromOptionState(newState);
                    _handlingUpdates = false;

                    if (_boundElevationProperties != null)
                    {
                        _boundElevationProperties.OptionState = newState;
                    }
                    else
                    {
                        _optionManagerControl.OptionsJobData.OptionContainerProperties.OptionState = newState;
                    }

                    // The new state is recorded only after the bound data is updated, so the next
                    // change is compared with this state.
                    _dataBoundState = newState;

                    FireDataBoundEvents();
                }
            }
        }

        /// <summary>
        /// User should only ever need to change plan def states from the drop down.
        /// </summary>
        void StateComboBox_MouseWheel(object sender, MouseEventArgs e)
        {
            (e as HandledMouseEventArgs).Handled = true;
        }

        /// <summary>
        /// Draws the OptionState icons beside the text in the combobox.
        /// </summary>
        void StateComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // If the item is out of range, ignore.
            if (e.Index < 0) { return; }

            // Items drawn in the drop-down keep the system highlight colour, and the edit portion
            // uses the combo's own fore colour.
            var foreColor = e.ForeColor;

            // The system highlight is used only for a selected item in the list, not for the edit
            // area of the closed combo.
            if ((e.State.HasFlag(DrawItemState.Selected)) && !e.State.HasFlag(DrawItemState.ComboBoxEdit))
            {
                // Item is shown in the drop-down.
                e.DrawBackground();
                e.DrawFocusRectangle();
            }
            else
            {
                // Item is not shown in the drop-down.
                using (var brush = new SolidBrush(_stateComboBox.BackColor))
                {
                    // The rectangle is grown by 1 pixel on each side so the fill also covers the
                    // item's edge pixels.
                    var rect = e.Bounds;
                    rect.Inflate(1, 1);
                    e.Graphics.FillRectangle(brush, rect);
                }

                foreColor = _stateComboBox.ForeColor;
            }

            // The text starts at the item height plus 10, which leaves a square for the icon; a
            // 20-pixel row puts the text at x = 30.
            TextRenderer.DrawText(e.Graphics, _stateComboBox.GetItemText(_stateComboBox.Items[e.Index]), e.Font, new Point(e.Bounds.Height + _imageOffset, e.Bounds.Y), foreColor);

            // Switch to HighQuality for just the drawing of the image.
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            // The cast assumes the items are display names from GetOptionStatesList, not raw enum
            // values.
            string stateName = (string)_stateComboBox.Items[e.Index];
            var state = _optionManagerControl.GetOptionStateFromDisplayName(stateName);

            // The icon is a square 2 pixels smaller than the row, drawn at the item's top-left; a
            // 20-pixel row gives an 18 by 18 icon.
            e.Graphics.DrawImage(_optionManagerControl.StateImages[state],
                new Rectangle(e.Bounds.Location, new Size(e.Bounds.Height - 2, e.Bounds.Height - 2)));
        }

        void DeleteButton_Click(object sender, EventArgs e)
        {
            // Only a Yes answer deletes, and the delete uses the bound option's id, which is set
            // whenever the button is visible.
            if (MessageBox.Show(Strings.Text(ID.Option_PlanDefinition_DeleteOptionMessage), Strings.Text(ID.Option_PlanDefinition_Elevations), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                _optionManagerControl.DeleteOption(_boundElevationProperties.ID);
            }
        }

        void DuplicateButton_Click(object sender, EventArgs e)
        {
            // This guard returns early in container mode, where there is no option to duplicate.
            if (_boundElevationProperties == null)
            {
                return;
            }

            _optionManagerControl.DuplicateOption(_boundElevationProperties, false);
        }

        #endregion Private Methods

        #region Private Members

        /// <summary>
        /// Null while the control edits the option container's primary elevation.
        /// </summary>
        DisplayOptionProperties _boundElevationProperties = null;
        OptionManagerControl _optionManagerControl = null;
        PlanDefintionControl _planDefinitionControl = null;

        TextBox _nameTextBox = null;
        /// <summary>
        /// The last accepted name; a failed validation rolls the text box back to it.
        /// </summary>
        string _dataBoundName = default;
        TextBox _abbreviationTextBox = null;
        /// <summary>
        /// The last accepted abbreviation; it is used for rollback and passed to UpdateComboNames
        /// as the old value.
        /// </summary>
        string _dataBoundAbbreviation = default;
        ComboBox _stateComboBox = null;
        /// <summary>
        /// The last applied state; it is compared with each new selection to skip changes that do
        /// nothing.
        /// </summary>
        OptionState _dataBoundState = default;

        Button _deleteButton = null;
        Button _duplicateButton = null;
        Label _nameLabel = null;
        Label _abbreviationLabel = null;
        Label _stateLabel = null;

        TableLayoutPanel _tableLayout = null;
        /// <summary>
        /// Pixel sizes shared by the layout, the buttons and the owner-drawn items.
        /// </summary>
        const int _controlPadding = 6;
        const int _controlHeight = 24;
        const int _imageOffset = 10;

        const int _controlWidth = 36;

        /// <summary>
        /// True while the code itself is changing editor values, so the change handlers return at
        /// once.
        /// </summary>
        bool _handlingUpdates = false;

        #endregion Private Members
    }
}
