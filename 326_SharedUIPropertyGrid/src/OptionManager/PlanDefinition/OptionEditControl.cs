using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.Enums;

using ID = Daldaren.LocalizedStrings.Strings.ID;

namespace Shared.UI.PropertyGrid.OptionManager.PlanDefinition
{
  public sealed class OptionEditControl :
    UserControl
  {
    #region Private Fields

    OptionManagerControl _optionManagerControl;
    bool _handlingUpdates = false;
    DisplayOptionProperties _boundOptionProperties;
    PlanDefintionControl _planDefinitionControl;

    /// <summary>
    /// TextBox control for updating the bound option's name.
    /// </summary>
    TextBox _nameTextBox;

    /// <summary>
    /// Cache the valid value for bound option's name field.
    /// </summary>
    string _dataBoundName;

    /// <summary>
    /// TextBox control for updating the bound option's abbreviation.
    /// </summary>
    TextBox _abbreviationTextBox;

    /// <summary>
    /// Cache the valid value for bound option's abbreviation field.
    /// </summary>
    string _dataBoundAbbreviation;

    /// <summary>
    /// ComboBox control for updating the bound option's state (IO, EO...etc).
    /// </summary>
    ComboBox _stateComboBox;

    /// <summary>
    /// Cache the valid value for bound option's state field.
    /// </summary>
    OptionState _dataBoundState;

    /// <summary>
    /// Button to allow duplication of bound option.
    /// </summary>
    Button _duplicateButton;

    /// <summary>
    /// Button to allow creation of new sub-option of bound option.
    /// </summary>
    Button _addSubOptionButton;

    /// <summary>
    /// Button to allow deletion of bound option.
    /// </summary>
    Button _deleteButton;

    Label _nameLabel;
    Label _abbreviationLabel;
    Label _stateLabel;

    TableLayoutPanel _tableLayout;

    const int _controlPadding = 6;
    const int _imageOffset = 10;
    const int _controlHeight = 24;
    const int _controlWidth = 36;

    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="optionManager">Instance of option manager for interaction.</param>
    /// <param name="planDefinitionControl">The plan definition control this option management control is associated with.</param>
    public OptionEditControl(
      OptionManagerControl optionManager,
      PlanDefintionControl planDefinitionControl)
    {
      _optionManagerControl = optionManager;
      _planDefinitionControl = planDefinitionControl;
      Initialize();
    }

    /// <summary>
    /// Initialize controls.
    /// </summary>
    void Initialize()
    {
      this.SuspendLayout();

      _tableLayout = new TableLayoutPanel
      {
        Dock = DockStyle.Fill,
        ColumnCount = 6,
        RowCount = 2,
        Padding = new Padding(_controlPadding),
      };
      _tableLayout.SuspendLayout();
      _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35f)); // name
      _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f)); // abbrev
      // Auto-size lets the state column grow to fit the combo box while the name and abbreviation
      // columns share the remaining width by percentage.
      _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize)); // state
      _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 42f)); // duplicate button
      _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 42f)); // add subopt button
      _tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 42f)); // delete button
      _tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      _tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

      // name
      _nameLabel = new Label
      {
        Text = Strings.Text(ID.ENERGY_OPTIONMANAGER_NAME),
        TextAlign = ContentAlignment.MiddleLeft,
        Dock = DockStyle.Fill,
        FlatStyle = FlatStyle.Flat,
        BackColor = Color.Transparent,
        AutoSize = true
      };

      _nameTextBox = new TextBox
      {
        Dock = DockStyle.Fill,
        Height = _controlHeight,
      };
      // Edits are committed on Leave rather than on every keystroke, so validation runs only once
      // the user moves out of the box.
      _nameTextBox.Leave += NameTextBox_UpdateBoundData;
      _planDefinitionControl.RegisterHoverText(
        new HoverTextInfo
        (
          _nameTextBox,
          Strings.Text(ID.ENERGY_OPTIONMANAGER_NAME_EDIT_HOVER_TITLE),
          Strings.Text(ID.ENERGY_OPTIONMANAGER_NAME_EDIT_HOVER_TEXT)
        )
      );

      // abbreviation
      _abbreviationLabel = new Label
      {
        Text = Strings.Text(ID.ENERGY_OPTIONMANAGER_ABBREVIATION),
        TextAlign = ContentAlignment.MiddleLeft,
        Dock = DockStyle.Fill,
        FlatStyle = FlatStyle.Flat,
        BackColor = Color.Transparent,
        AutoSize = true
      };

      _abbreviationTextBox = new TextBox
      {
        Dock = DockStyle.Fill,
        Height = _controlHeight,
        CharacterCasing = CharacterCasing.Upper,
        MaxLength = 6
      };
      _abbreviationTextBox.Leave += AbbreviationTextBox_UpdateBoundData;
      _planDefinitionControl.RegisterHoverText(
        new HoverTextInfo
        (
          _abbreviationTextBox,
          Strings.Text(ID.ENERGY_OPTIONMANAGER_NAME_EDIT_HOVER_TITLE),
          Strings.Text(ID.ENERGY_OPTIONMANAGER_NAME_EDIT_HOVER_TEXT)
        )
      );

      // state
      _stateLabel = new Label
      {
        Text = Strings.Text(ID.ENERGY_OPTIONMANAGER_STATE),
        TextAlign = ContentAlignment.MiddleLeft,
        Dock = DockStyle.Fill,
        FlatStyle = FlatStyle.Flat,
        BackColor = Color.Transparent,
        AutoSize = true
      };

      _stateComboBox = new ComboBox
      {
        Dock = DockStyle.Fill,
        DropDownStyle = ComboBoxStyle.DropDownList,
        Height = _controlHeight,
      };
      // This handler is attached before the owner-draw setup and before any DataSource is
      // assigned; binding guards it with _handlingUpdates.
      _stateComboBox.SelectedIndexChanged += StateComboBox_UpdateBoundData;
      // Owner drawing lets each state be shown with its icon next to the text (see
      // StateComboBox_DrawItem).
      _stateComboBox.DrawMode = DrawMode.OwnerDrawVariable;
      _stateComboBox.DrawItem += StateComboBox_DrawItem;
      // Swallowing the wheel event stops a scroll over the closed box from silently changing the
      // option's state.
      _stateComboBox.MouseWheel += StateComboBox_MouseWheel;

      // duplicate
      _duplicateButton = new Button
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
      _planDefinitionControl.RegisterHoverText(
        new HoverTextInfo
        (
          _duplicateButton,
          Strings.Text(ID.ENERGY_OPTIONMANAGER_OPTION_DUPLICATE_HOVER_TITLE),
          Strings.Text(ID.ENERGY_OPTIONMANAGER_OPTION_DUPLICATE_HOVER_TEXT)
        )
      );

      // add sub option
      _addSubOptionButton = new Button
      {
        Image = _optionManagerControl.IconImages[OptionManagerIcon.AddSubOption],
        Dock = DockStyle.Right,
        TabStop = false,
        FlatStyle = FlatStyle.Flat,
        TextAlign = ContentAlignment.MiddleCenter,
        FlatAppearance = { BorderSize = 0 },
        BackColor = Color.White,
        Size = new Size(_controlWidth, _controlHeight),
        Padding = new Padding(_controlPadding),
      };
      _addSubOptionButton.Click += AddSubOptionButton_Click;
      _planDefinitionControl.RegisterHoverText(
        new HoverTextInfo
        (
          _addSubOptionButton,
          Strings.Text(ID.ENERGY_OPTIONMANAGER_OPTION_CREATESUB_HOVER_TITLE),
          Strings.Text(ID.ENERGY_OPTIONMANAGER_OPTION_CREATESUB_HOVER_TEXT)
        )
      );

      // delete
      _deleteButton = new Button
      {
        FlatStyle = FlatStyle.Flat,
        Image = _optionManagerControl.IconImages[OptionManagerIcon.Delete],
        Dock = DockStyle.Right,
        TabStop = false,
        TextAlign = ContentAlignment.MiddleCenter,
        FlatAppearance = { BorderSize = 0 },
        BackColor = Color.White,
        Size = new Size(_controlWidth, _controlHeight),
        Padding = new Padding(_controlPadding),
      };
      _deleteButton.Click += DeleteButton_Click;
      _planDefinitionControl.RegisterHoverText(
        new HoverTextInfo
        (
          _deleteButton,
          Strings.Text(ID.ENERGY_OPTIONMANAGER_OPTION_DELETE_HOVER_TITLE),
          Strings.Text(ID.ENERGY_OPTIONMANAGER_OPTION_DELETE_HOVER_TEXT)
        )
      );

      _tableLayout.Controls.Add(_nameLabel, 0, 0);
      _tableLayout.Controls.Add(_nameTextBox, 0, 1);

      _tableLayout.Controls.Add(_abbreviationLabel, 1, 0);
      _tableLayout.Controls.Add(_abbreviationTextBox, 1, 1);

      _tableLayout.Controls.Add(_stateLabel, 2, 0);
      _tableLayout.Controls.Add(_stateComboBox, 2, 1);

      // The buttons go only in the second row, next to the inputs; their cells in the label row
      // are left empty.
      _tableLayout.Controls.Add(_duplicateButton, 3, 1);
      _tableLayout.Controls.Add(_addSubOptionButton, 4, 1);
      _tableLayout.Controls.Add(_deleteButton, 5, 1);

      _tableLayout.ResumeLayout(true);
      this.Controls.Add(_tableLayout);
      this.BorderStyle = BorderStyle.FixedSingle;
      this.BackColor = OptionManagerControl.HighlightBackColor;
      this.Dock = DockStyle.Top;
      this.Name = "OptionEditControl";
      // This makes room for two rows of _controlHeight plus the table's padding on both sides: 6*2
      // + 24*2 = 60.
      this.Height = (_controlPadding * 2) + (_controlHeight * 2); // padding on top and bottom at least (table layout is padded)
      this.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Binds all of the option edit properties to the option.
    /// </summary>
    /// <param name="option"></param>
    public void BindOptionEditProperties(DisplayOptionProperties option)
    {
      // The flag stays set while the fields are filled so the TextBox and ComboBox change events
      // fired by these assignments return early and do not write back into the option.
      _handlingUpdates = true;
      _boundOptionProperties = option;
      if (_boundOptionProperties != null)
      {
        _nameTextBox.Text = _boundOptionProperties.OptionName;
        _abbreviationTextBox.Text = _boundOptionProperties.Abbreviation;
        _stateComboBox.DataSource = _optionManagerControl.GetOptionStatesList(_boundOptionProperties.OptionState);
        _stateComboBox.SelectedItem = _optionManagerControl.GetDisplayNameFromOptionState(_boundOptionProperties.OptionState);
      }

      // The caches are taken from the controls rather than the option, so with a null option they
      // keep whatever the controls last showed; every later revert restores these values.
      _dataBoundName = _nameTextBox.Text;
      _dataBoundAbbreviation = _abbreviationTextBox.Text;
      // If nothing is selected this passes null to GetOptionStateFromDisplayName, so the cached
      // state depends on how that method handles null.
      _dataBoundState = _optionManagerControl.GetOptionStateFromDisplayName((string)_stateComboBox.SelectedItem);

      _handlingUpdates = false;
    }

    /// <summary>
    /// Function to fire events after data binding data has updated.
    /// </summary>
    void FireDataBoundEvents()
    {
      // Listeners are told about the change first. Focus then moves to this option's ID, so
      // callers must make sure an option is bound.
      _optionManagerControl.InternalDataChanged?.Invoke();
      _optionManagerControl.FocusedOptionID = _boundOptionProperties.ID;
    }

    /// <summary>
    /// Update the option's name control's bound option.
    /// </summary>
    /// <param name="sender">Name's text box.</param>
    /// <param name="e">Empty event args.</param>
    void NameTextBox_UpdateBoundData(object sender, EventArgs e)
    {
      if (_handlingUpdates || _boundOptionProperties == null)
      {
        return;
      }

      // Trimming happens before validation, so an entry of only spaces is validated as an empty
      // string.
      _nameTextBox.Text = _nameTextBox.Text.Trim();
      // The name is checked against the previous valid name; if the check fails, the box
      // reverts to the last valid name and the option is not touched.
      if (OptionManagerDataBindingUtilities.ValidateName(_nameTextBox.Text, _dataBoundName, _optionManagerControl.OptionsJobData))
      {
        _dataBoundName = _nameTextBox.Text;
        _boundOptionProperties.OptionName = _dataBoundName;
        // Renaming can change sort order, so the exclusion and edit controls are re-sorted before
        // listeners are notified.
        _planDefinitionControl.SortOptionExclusionAndEditControls();
        FireDataBoundEvents();
      }
      else
      {
        _nameTextBox.Text = _dataBoundName;
      }
    }

    /// <summary>
    /// Update the option's abbreviation control's bound option.
    /// </summary>
    /// <param name="sender">Abbreviations's text box.</param>
    /// <param name="e">Empty event args.</param>
    void AbbreviationTextBox_UpdateBoundData(object sender, EventArgs e)
    {
      if (_handlingUpdates || _boundOptionProperties == null)
      {
        return;
      }

      // Trimming happens before validation. The box already upper-cases input and allows at most 6
      // characters, so the value passed on is upper case and no longer than 6.
      _abbreviationTextBox.Text = _abbreviationTextBox.Text.Trim();
      if (OptionManagerDataBindingUtilities.ValidateAbbreviation(
        _abbreviationTextBox.Text,
        _dataBoundAbbreviation,
        _optionManagerControl.OptionsJobData))
      {
        // Combination names are updated before the cache is overwritten, because the old suffix is
        // built from _dataBoundAbbreviation. For example, going from "A" to "B" asks
        // UpdateComboNames to replace the part segment "A" with "B" for this option.
        _optionManagerControl.UpdateComboNames(_boundOptionProperties.ID, _dataBoundAbbreviation, _abbreviationTextBox.Text);
        _dataBoundAbbreviation = _abbreviationTextBox.Text;
        _boundOptionProperties.Abbreviation = _dataBoundAbbreviation;
        FireDataBoundEvents();
      }
      else
      {
        _abbreviationTextBox.Text = _dataBoundAbbreviation;
      }
    }

    /// <summary>
    /// Update the option's state control's bound value.
    /// </summary>
    /// <param name="sender">State's combo box.</param>
    /// <param name="e">Empty event args.</param>
    void StateComboBox_UpdateBoundData(object sender, EventArgs e)
    {
      if (_handlingUpdates || _boundOptionProperties == null)
      {
        return;
      }

      if (_stateComboBox.SelectedItem is string)
      {
        OptionState s = _optionManagerControl.GetOptionStateFromDisplayName((string)_stateComboBox.SelectedItem);
        // Choosing the state that is already bound does nothing, so no data-changed event fires
        // and focus does not move.
        if (s != _dataBoundState)
        {
          _boundOptionProperties.OptionState = s;

          _handlingUpdates = true;
          // Rebuilding DataSource and reselecting raises SelectedIndexChanged again; the flag set
          // above makes that re-entry return early instead of recursing.
          _stateComboBox.DataSource = _optionManagerControl.GetOptionStatesList(_boundOptionProperties.OptionState);
          _stateComboBox.SelectedItem = _optionManagerControl.GetDisplayNameFromOptionState(_boundOptionProperties.OptionState);
          _handlingUpdates = false;

          // The cache is updated only after the list is rebuilt, so a repeat pick of the same
          // state is ignored by the comparison above.
          _dataBoundState = s;
          FireDataBoundEvents();
        }
      }
    }

    /// <summary>
    /// Handled the mouse wheel scroll event for the state's combo box.
    /// </summary>
    /// <param name="sender">State's combo box.</param>
    /// <param name="e">Mouse scroll args.</param>
    void StateComboBox_MouseWheel(object sender, MouseEventArgs e)
    {
      ((HandledMouseEventArgs)e).Handled = true;
    }

    /// <summary>
    /// Render the drawn items of the state's combo box.
    /// </summary>
    /// <param name="sender">State's combo box.</param>
    /// <param name="e">Draw item event args.</param>
    void StateComboBox_DrawItem(object sender, DrawItemEventArgs e)
    {
      // DrawItem can be raised with index -1 when there is no item to draw, for example an empty
      // list; drawing is skipped then.
      if(e.Index < 0)
      {
        return;
      }

      // draw background
      Color textColor = e.ForeColor;
      // A highlighted item in the open list uses the system selection colours. The edit portion
      // and unselected items are painted with the box's own colours so the closed box does not
      // look selected.
      if (e.State.HasFlag(DrawItemState.Selected) &&
        !e.State.HasFlag(DrawItemState.ComboBoxEdit))
      {
        e.DrawBackground();
        e.DrawFocusRectangle();
      }
      else
      {
        using (var brush = new SolidBrush(_stateComboBox.BackColor))
        {
          var rect = e.Bounds;
          // The rectangle is inflated by one pixel on each side so no selection edge is left
          // behind around the item.
          rect.Inflate(1, 1);
          e.Graphics.FillRectangle(brush, rect);
        }
        textColor = _stateComboBox.ForeColor;
      }

      // draw text
      TextRenderer.DrawText(
        e.Graphics,
        _stateComboBox.GetItemText(_stateComboBox.Items[e.Index]),
        e.Font,
        new Point(e.Bounds.Height + _imageOffset, e.Bounds.Y),
        textColor);

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

      // draw image
      string displayName = (string)_stateComboBox.Items[e.Index];
      OptionState name = _optionManagerControl.GetOptionStateFromDisplayName(displayName);
      // The icon is a square two pixels smaller than the item height, placed at the item's
      // top-left corner.
      e.Graphics.DrawImage(
        _optionManagerControl.StateImages[name],
        new Rectangle(
          e.Bounds.Location,
          new Size(
            e.Bounds.Height - 2,
            e.Bounds.Height - 2)));
    }

    /// <summary>
    /// Duplicate the option.
    /// </summary>
    /// <param name="sender">Duplicate button.</param>
    /// <param name="e">Empty event args.</param>
    void DuplicateButton_Click(object sender, EventArgs e)
    {
      if (_boundOptionProperties == null)
      {
        return;
      }

      // Nothing here rebinds this control after the action; any refresh is left to the option
      // manager.
      _optionManagerControl.DuplicateOption(_boundOptionProperties, true);
    }

    /// <summary>
    /// Create a new sub-option for the option.
    /// </summary>
    /// <param name="sender">Add sub-option button.</param>
    /// <param name="e">Empty event args.</param>
    void AddSubOptionButton_Click(object sender, EventArgs e)
    {
      if (_boundOptionProperties == null)
      {
        return;
      }

      // A fresh Guid is passed for the new sub-option, and the bound option's ID becomes its
      // parent.
      _optionManagerControl.CreateNewOption(
        _boundOptionProperties.ID, // parent: bound option
        Guid.NewGuid());
    }

    /// <summary>
    /// Delete the option.
    /// </summary>
    /// <param name="sender">Delete button.</param>
    /// <param name="e">Empty event args.</param>
    void DeleteButton_Click(object sender, EventArgs e)
    {
      if (_boundOptionProperties == null)
      {
        return;
      }

      DialogResult dr = MessageBox.Show(
        Strings.Text(ID.ENERGY_OPTIONMANAGER_OPTION_DELETE_WARNING),
        Strings.Text(ID.ENERGY_OPTIONMANAGER_OPTION_DELETE_WARNING_TITLE),
        MessageBoxButtons.YesNo,
        MessageBoxIcon.Exclamation);

      // Deletion happens only on an explicit Yes; closing the dialog or choosing No leaves the
      // option in place.
      if (dr == DialogResult.Yes)
      {
        _optionManagerControl.DeleteOption(_boundOptionProperties.ID);
      }
    }
  }
}
