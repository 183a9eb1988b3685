/*
 * A Windows Forms panel for building, inspecting, extending, saving and deleting option combos,
 * driven by an OptionManagerControl. Each time the manager raises OptionsJobDataSet or
 * DataChanged, BindComboConfigurator rebuilds the elevation radio toggles and the indented option
 * rows and then focuses the manager's FocusedComboID. When the user toggles a row or an elevation,
 * the shared _combinedParts set changes. ApplyExclusions then works out which rows are disabled,
 * and MatchComboState writes the ID of any cached combo with the same parts and elevation back to
 * the manager. The _handlingUpdates flag is raised around programmatic changes so the toggle and
 * combo-box handlers skip the events those changes fire. A message box at the bottom shows
 * persistent instructions and the hover text registered for each control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Daldaren.Shared.DisplayProperties.Options;
using System.Drawing;
using System.Linq;
using Shared.UI.PropertyGrid.OptionManager.PlanDefinition;
using Daldaren.Shared.Colors;
using Daldaren.Shared.Enums;
using Daldaren.Utilities;
using System.Runtime.InteropServices;
using Shared.UI.PropertyGrid.Controls;
using Daldaren.LocalizedStrings;

namespace Shared.UI.PropertyGrid.OptionManager.ComboConfiguration
{
    public class ComboConfigurationControl : UserControl
    {
        #region PInvoke.
        #region SuspendDrawing / ResumeDrawing.

        /// <summary>
        /// Win32 SendMessage import, used here only with WM_SETREDRAW to switch painting of this
        /// control's window off and back on.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        /// <summary>
        /// Win32 WM_SETREDRAW message number.
        /// </summary>
        private const int WM_SETREDRAW = 11;

        /// <summary>
        /// Turns off repainting of this control until ResumeDrawing runs. Reading Handle creates
        /// the window handle if it does not exist yet. Every call must be paired with
        /// ResumeDrawing, or the control stays frozen on screen.
        /// </summary>
        private void SuspendDrawing()
        {
            SendMessage(Handle, WM_SETREDRAW, false, 0);
        }
        private void ResumeDrawing()
        {
            // Turning redraw back on does not repaint what changed while it was off. The Refresh
            // call forces that full repaint.
            SendMessage(Handle, WM_SETREDRAW, true, 0);
            Refresh();
        }
        #endregion
        #endregion

        #region Fields.
        #region Private.

        /// <summary>
        /// Owning manager that supplies the job data, icons, state lists and the focused combo ID,
        /// and receives new, deleted and refocused combos.
        /// </summary>
        private OptionManagerControl _optionManagerControl;
        /// <summary>
        /// Option rows in depth-first order, each parent followed directly by its descendants.
        /// OptionComboToggle_CheckedChanged depends on this order to find a row's children after it
        /// and its ancestors before it. Separators are not in this list, so indices count rows
        /// only.
        /// </summary>
        private List<OptionComboToggleControl> _optionComboToggleControls = new List<OptionComboToggleControl>();
        /// <summary>
        /// Header and body text per control. The register methods keep at most one entry per
        /// control, and HandleMouseEnter looks entries up here.
        /// </summary>
        private List<HoverTextInfo> _hoverTextList = new List<HoverTextInfo>();
        /// <summary>
        /// Combo currently shown for editing. Null means the user is composing a new combo, which
        /// switches the bottom bar to the save button.
        /// </summary>
        private DisplayOptionProperties _focusedCombo;
        /// <summary>
        /// Elevation the current selection belongs to. BindComboConfigurator resets it to the
        /// option container's ID. It is used in exclusion checks, matching and saving.
        /// </summary>
        private Guid _selectedElevationID = Guid.Empty;
        /// <summary>
        /// IDs of the options currently included. ApplyExclusions, MatchComboState and
        /// SaveButton_Click all read this set.
        /// </summary>
        private HashSet<Guid> _combinedParts = new HashSet<Guid>();
        /// <summary>
        /// Recomputed from scratch on every ApplyExclusions call: the exclusions of each included
        /// option, plus every option that excludes the selected elevation.
        /// </summary>
        private HashSet<Guid> _excludedParts = new HashSet<Guid>();
        /// <summary>
        /// Parts of the parent combo while an extended combo is being composed. ApplyExclusions
        /// locks these rows in the IncludedDisabled state.
        /// </summary>
        private HashSet<Guid> _parentComboParts = new HashSet<Guid>();
        /// <summary>
        /// Snapshot of the job's combos, taken in BindComboConfigurator. SetFocusedCombo uses First
        /// on it, so an ID that is not in this snapshot throws InvalidOperationException.
        /// </summary>
        private HashSet<DisplayOptionProperties> _cachedCombos = new HashSet<DisplayOptionProperties>();
        /// <summary>
        /// This initial instance is replaced by the one built in Initialize.
        /// </summary>
        private FlowLayoutPanel _elevationTogglesLayout = new FlowLayoutPanel();

        private Panel _viewPanel;
        private MessageBoxControl _messageBox;
        private TableLayoutPanel _comboControlsTableLayout;
        private Button _deleteButton;
        private Button _resetTogglesButton;
        private Button _createExtendedButton;
        private Label _extendedComboInfoLabel;
        private Button _saveButton;
        private ComboBox _stateComboBox;

        /// <summary>
        /// State last applied to the focused combo. StateComboBox_UpdateBoundData compares against
        /// it so that reselecting the same state does nothing.
        /// </summary>
        private OptionState _dataBoundState;
        /// <summary>
        /// Re-entrancy guard. While it is true, the toggle, elevation and state combo handlers
        /// return at once, so changes made in code are not treated as user input.
        /// </summary>
        private bool _handlingUpdates;
        /// <summary>
        /// Cleared while this control raises InternalDataChanged itself. Any BindComboConfigurator
        /// call that arrives during that invoke returns without rebuilding the view.
        /// </summary>
        private bool _listenToJobChanges = true;
        /// <summary>
        /// True while the user is composing an extension of the focused combo. In this mode the
        /// elevation buttons stay disabled and the parent's rows stay locked.
        /// </summary>
        private bool _creatingExtendedCombo;
        /// <summary>
        /// Read by SetFocusedCombo. MatchComboState sets it to false only for the duration of its
        /// FocusedComboID assignment, and only during extended creation, so a refocus in that
        /// window keeps extension mode on.
        /// </summary>
        private bool _newFocusedComboEndsCreatingExtended = true;
        /// <summary>
        /// Parent of the focused combo, or of the combo being extended. Guid.Empty means there is
        /// no parent, which hides the info label.
        /// </summary>
        private Guid _parentComboID = Guid.Empty;

        private Panel _elevationsPanel;
        private FlowLayoutPanel _elevationsVerticalFlowLayout;
        /// <summary>
        /// Left null when the job has no elevations. In that case only a single ungrouped toggle
        /// exists, and the loops over the group are skipped.
        /// </summary>
        private RadioToggleGroup _elevationRadioToggles;

        private Panel _optionsPanel;
        private FlowLayoutPanel _optionsVerticalFlowLayout;

        private const int _minWidth = 300;
        private const int _controlMargin = 2;
        private const int _controlHeight = 24;
        private const int _controlWidth = 36;
        private const int _widthPadding = 10;
        private const int _controlPadding = 6;
        /// <summary>
        /// 300 / 15 = 20 pixels, used as the elevation banner height.
        /// </summary>
        private const int _bannerSize = _minWidth / 15;
        /// <summary>
        /// 2 + 3 = 5 pixels of inner padding for the panels and the bottom bar.
        /// </summary>
        private const int _insetPadding = _controlMargin + 3;
        private const int _buttonWidth = 96;
        #endregion
        #endregion

        #region Constructors.
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ComboConfigurationControl(OptionManagerControl optionManager)
        {
            //Store references.
            _optionManagerControl = optionManager;

            //Subscribe to OptionManager events.
            _optionManagerControl.OptionsJobDataSet += BindComboConfigurator;
            _optionManagerControl.DataChanged += BindComboConfigurator;

            //Subscribe to resize events.
            Resize += HandleResize;

            //Assemble the form.
            Initialize();
            OnResize(EventArgs.Empty);
        }
        #endregion

        #region Methods.
        #region Private.
        /// <summary>
        /// Initialize the Form's controls.
        /// </summary>
        private void Initialize()
        {
            #region Combo definition controls.
            // Bottom bar with four columns: the state combo box (30%), the extended-combo info
            // label (70%), the 36-pixel delete button, and a 96-pixel column for the save and
            // create-extended buttons.
            _comboControlsTableLayout = new TableLayoutPanel()
            {
                Dock = DockStyle.Bottom,
                RowCount = 1,
                ColumnCount = 4,
                Height = _controlWidth,
                Padding = new Padding(_insetPadding)
            };
            _deleteButton = new Button()
            {
                FlatStyle = FlatStyle.Flat,
                Image = _optionManagerControl.IconImages[OptionManagerIcon.Delete],
                Dock = DockStyle.Left,
                TabStop = false,
                TextAlign = ContentAlignment.MiddleCenter,
                BackColor = Color.White,
                FlatAppearance = { BorderSize = 0 },
                Size = new Size(_controlWidth, _controlHeight),
                Padding = new Padding(0)
            };
            _deleteButton.Click += DeleteButton_Click;
            // Hover text shown in the message box while the pointer is over the delete button.
            RegisterHoverText(new HoverTextInfo(_deleteButton, Strings.Text(Strings.ID.Delete_Combo_Title_Text), Strings.Text(Strings.ID.Delete_Combo_Text)));
            _saveButton = new Button()
            {
                FlatStyle = FlatStyle.Flat,
                Text = Strings.Text(Strings.ID.Save_Combo),
                Dock = DockStyle.Right,
                TabStop = false,
                TextAlign = ContentAlignment.MiddleCenter,
                FlatAppearance = { BorderSize = 0 },
                BackColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.Blue),
                ForeColor = Color.White,
                Size = new Size(_buttonWidth, _controlHeight),
                Padding = new Padding(0)
            };
            _saveButton.Click += SaveButton_Click;
            RegisterHoverText(new HoverTextInfo(_saveButton, Strings.Text(Strings.ID.Save_Combo_Title_Text), Strings.Text(Strings.ID.Save_Combo_Text)));
            _stateComboBox = new ComboBox()
            {
                Anchor = AnchorStyles.Right,
                Dock = DockStyle.Fill,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Height = 30
            };
            // Changing the selected state writes the new OptionState to the focused combo, unless
            // _handlingUpdates is set.
            _stateComboBox.SelectedIndexChanged += StateComboBox_UpdateBoundData;
            // Owner drawing lets StateComboBox_DrawItem paint a state icon beside each entry.
            _stateComboBox.DrawMode = DrawMode.OwnerDrawVariable;
            _stateComboBox.DrawItem += StateComboBox_DrawItem;
            // The wheel is swallowed so that scrolling the panel over the combo box cannot change
            // the state by accident.
            _stateComboBox.MouseWheel += StateComboBox_MouseWheel;
            _createExtendedButton = new Button()
            {
                FlatStyle = FlatStyle.Flat,
                Text = Strings.Text(Strings.ID.Create_New_Extended_Combo),
                Dock = DockStyle.Right,
                TabStop = false,
                TextAlign = ContentAlignment.MiddleCenter,
                FlatAppearance = { BorderSize = 0 },
                BackColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.Blue),
                ForeColor = Color.White,
                Size = new Size(_buttonWidth, _controlHeight)
            };
            _createExtendedButton.Click += CreateExtendedButton_Click;
            RegisterHoverText(new HoverTextInfo(_createExtendedButton, Strings.Text(Strings.ID.Extended_Combo_Title_Text), Strings.Text(Strings.ID.Extended_Combo_Text)));
            _extendedComboInfoLabel = new Label()
            {
                ForeColor = Color.Black,
                TextAlign = ContentAlignment.MiddleLeft,
                Dock = DockStyle.Fill,
                Height = _controlHeight
            };
            _comboControlsTableLayout.SuspendLayout();
            _comboControlsTableLayout.ColumnStyles.Clear();
            _comboControlsTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30));
            _comboControlsTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70));
            _comboControlsTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, _controlWidth));
            _comboControlsTableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, _buttonWidth));
            _comboControlsTableLayout.RowStyles.Clear();
            _comboControlsTableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _comboControlsTableLayout.Controls.Add(_stateComboBox, 0, 0);
            _comboControlsTableLayout.Controls.Add(_extendedComboInfoLabel, 1, 0);
            _comboControlsTableLayout.Controls.Add(_deleteButton, 2, 0);
            // The save and create-extended buttons share column 3. SetComboControlVisibility shows
            // save only when no combo is focused, and create only when one is focused and not
            // being extended, so at most one of them is visible.
            _comboControlsTableLayout.Controls.Add(_createExtendedButton, 3, 0);
            _comboControlsTableLayout.Controls.Add(_saveButton, 3, 0);
            _comboControlsTableLayout.ResumeLayout(true);
            Controls.Add(_comboControlsTableLayout);
            #endregion

            #region Message box.
            // Docked at the bottom. It shows the persistent instructions set in SetFocusedCombo
            // and the hover messages from HandleMouseEnter.
            _messageBox = new MessageBoxControl(this);
            _messageBox.Dock = DockStyle.Bottom;
            Controls.Add(_messageBox);
            #endregion

            #region Main panel.
            // Scrollable main area. HandleResize sets its height to whatever space is left above
            // the bottom bar and the message box.
            _viewPanel = new Panel()
            {
                Dock = DockStyle.Top,
                AutoScroll = true
            };
            Controls.Add(_viewPanel);
            #endregion

            var boldFont = new Font(Font, FontStyle.Bold);

            #region Options display.
            // Holds the option rows. HandleResize places it directly beneath the elevations panel.
            _optionsPanel = new Panel()
            {
                Dock = DockStyle.Top,
                Padding = new Padding(_insetPadding),
                AutoSize = true
            };
            _viewPanel.Controls.Add(_optionsPanel);
          
            _optionsVerticalFlowLayout = new FlowLayoutPanel()
            {
                FlowDirection = FlowDirection.TopDown,
                AutoSize = true,
                BorderStyle = BorderStyle.FixedSingle,
                Dock = DockStyle.Fill,
                WrapContents = false
            };
            _optionsPanel.Controls.Add(_optionsVerticalFlowLayout);
            #endregion

            #region Options Header.
            // Clear-all button in the options header. HandleResize pins it to the panel's
            // top-right corner.
            _resetTogglesButton = new Button()
            {
                FlatStyle = FlatStyle.Flat,
                Image = _optionManagerControl.IconImages[OptionManagerIcon.Clear],
                TabStop = false,
                TextAlign = ContentAlignment.MiddleCenter,
                FlatAppearance = { BorderSize = 0 },
                BackColor = Color.White,
                ForeColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.LightGray),
                Size = new Size(_controlHeight, _controlHeight),
                Padding = new Padding(0)
            };
            _resetTogglesButton.Click += ResetTogglesButton_Click;
            _optionsPanel.Controls.Add(_resetTogglesButton);
            // Keeps the button in front of the flow layout that fills the same panel, so the
            // button stays visible and clickable.
            _resetTogglesButton.BringToFront();

            RegisterHoverText(new HoverTextInfo(_resetTogglesButton, Strings.Text(Strings.ID.Reset_All_Title_Text), Strings.Text(Strings.ID.Reset_All_Text)));

            #endregion

            #region Elevations display.
            _elevationsPanel = new Panel()
            {
                Dock = DockStyle.Top,
                Padding = new Padding(_insetPadding),
                AutoSize = true
            };
            _viewPanel.Controls.Add(_elevationsPanel);

            // Grey 20-pixel title strip above the elevation toggles.
            var elevationBanner = new Panel()
            {
                Dock = DockStyle.Top,
                BackColor = Color.LightGray,
                Height = _bannerSize
            };
            var elevationOptionLabel = new Label()
            {
                Text = Strings.Text(Strings.ID.Elevation_ComboConfigurator_Text),
                Font = boldFont,
                ForeColor = Color.Black,
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill,
                Height = _bannerSize,
            };
            elevationBanner.Controls.Add(elevationOptionLabel);
            _viewPanel.Controls.Add(elevationBanner);

            _elevationsVerticalFlowLayout = new FlowLayoutPanel()
            {
                FlowDirection = FlowDirection.TopDown,
                AutoSize = true,
                BorderStyle = BorderStyle.FixedSingle,
                Dock = DockStyle.Fill,
                WrapContents = false
            };
            _elevationsPanel.Controls.Add(_elevationsVerticalFlowLayout);

            // This width comes from the flow layout before it has been laid out. HandleResize
            // later resets the width of every child of the flow layout.
            var elevationHeaderLabel = new Label()
            {
                Text = Strings.Text(Strings.ID.Select_Single_Elevation),
                Font = boldFont,
                Height = _controlHeight - 2,
                TextAlign = ContentAlignment.MiddleLeft,
                Width = _elevationsVerticalFlowLayout.Width - _widthPadding,
                Margin = new Padding(_controlMargin, _controlMargin, _controlMargin, 0),
                AutoSize = false
            };
            _elevationsVerticalFlowLayout.Controls.Add(elevationHeaderLabel);
            // One-pixel (2 - 1) dark grey rule beneath the header.
            var padSeparator = new Panel()
            {
                Height = _controlMargin - 1,
                BackColor = Color.DarkGray,
                Margin = new Padding(_controlMargin),
                Width = _elevationsVerticalFlowLayout.Width - _widthPadding,
                AutoSize = false
            };
            _elevationsVerticalFlowLayout.Controls.Add(padSeparator);

            // Wrapper for the wrapping toggle layout. HandleResize caps the layout's maximum width
            // at the wrapper's client width, so the buttons wrap onto new lines instead of
            // widening the panel.
            var elevationTogglesDisplayWrapper = new Panel()
            {
                AutoSize = true,
                Margin = new Padding(_controlMargin),
                Width = _elevationsVerticalFlowLayout.Width - _widthPadding
            };
            _elevationTogglesLayout = new FlowLayoutPanel()
            {
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = true,
                Dock = DockStyle.Fill,
                AutoSize = true,
                MinimumSize = new Size(0, _controlHeight),
            };
            elevationTogglesDisplayWrapper.Controls.Add(_elevationTogglesLayout);
            _elevationsVerticalFlowLayout.Controls.Add(elevationTogglesDisplayWrapper);
            #endregion

            #region Self.
            // The name is taken from the full type name of PlanDefintionControl, not from this
            // class.
            Name = typeof(PlanDefintionControl).ToString();
            Dock = DockStyle.Fill;
            // Height floor of 300 pixels, reusing the _minWidth constant. HandleResize applies the
            // same value as a width floor for the children.
            MinimumSize = new Size(0, _minWidth);
            #endregion
        }

        /// <summary>
        /// Focus the combo with the given ID and update the displayed information.
        /// </summary>
        public void SetFocusedCombo(Guid id)
        {
            // Set so that the state combo box and toggle changes made below do not feed back
            // through their handlers.
            _handlingUpdates = true;

            // A refocus normally ends extended creation. The only exception is MatchComboState
            // during an extension, which clears _newFocusedComboEndsCreatingExtended beforehand.
            if (_newFocusedComboEndsCreatingExtended)
            {
                _creatingExtendedCombo = false;
            }
            // An empty ID means the user is composing a new combo. The parent information is kept
            // only if an extension is in progress. _combinedParts is not reset here, so the
            // in-progress selection survives.
            if (id == Guid.Empty)
            {
                _focusedCombo = null;
                if (!_creatingExtendedCombo)
                {
                    _parentComboID = Guid.Empty;
                    _parentComboParts.Clear();
                }
            }
            else
            {
                // The ID must be in _cachedCombos. The focused combo's elevation then becomes the
                // selected one.
                _focusedCombo = _cachedCombos.First(c => c.ID == id);
                _selectedElevationID = _focusedCombo.ElevationID;
                if (!_creatingExtendedCombo)
                {
                    // Outside extension mode, the parent comes from the combo itself. The parent
                    // parts are cleared because only an extension locks them.
                    _parentComboID = _focusedCombo.ParentComboID;
                    _parentComboParts.Clear();
                }

                // The list of choices depends on the combo's current state, so it is rebuilt
                // before the current state's display name is selected.
                _stateComboBox.DataSource = _optionManagerControl.GetOptionStatesList(_focusedCombo.OptionState);
                _stateComboBox.SelectedItem = _optionManagerControl.GetDisplayNameFromOptionState(_focusedCombo.OptionState);
                _dataBoundState = _focusedCombo.OptionState;

                // Copies the combo's parts into _combinedParts, selects its elevation button and
                // sets each row to Included or Excluded.
                ApplyFocusedComboState();
            }

            SetComboControlVisibility();

            // The matching ResumeDrawing happens inside HandleResize, which runs when OnResize
            // raises Resize below.
            SuspendDrawing();
            ApplyExclusions();

            // When a reference job exists, the instructions are replaced by a notice that saving
            // new combos is disabled.
            if (_optionManagerControl.OptionsJobData.ReferenceJobExists)
            {
                _messageBox.SetPersistentMessage(Strings.Text(Strings.ID.New_Combo_Saving_Disabled_Title), Strings.Text(Strings.ID.New_Combo_Saving_Disabled));
            }
            else
            {
                _messageBox.SetPersistentMessage(Strings.Text(Strings.ID.Combo_Instructions_Title), Strings.Text(Strings.ID.Combo_Instructions));
            }

            // Raises Resize so that HandleResize lays out the rebuilt controls and re-enables
            // drawing.
            OnResize(EventArgs.Empty);
            _handlingUpdates = false;
        }

        /// <summary>
        /// Apply hover text.
        /// </summary>
        public void RegisterHoverText(HoverTextInfo info)
        {
            // Registering a control again replaces its text. Events are detached before being
            // attached, so repeated registration keeps one set of handlers per control.
            _hoverTextList.RemoveAll(h => h.Control == info.Control);
            _hoverTextList.Add(info);
            info.Control.MouseEnter -= HandleMouseEnter;
            info.Control.MouseLeave -= HandleMouseLeave;
            // Disposed removes the entry through HandleControlDispose, so the list does not keep
            // disposed controls.
            info.Control.Disposed -= HandleControlDispose;
            info.Control.MouseEnter += HandleMouseEnter;
            info.Control.MouseLeave += HandleMouseLeave;
            info.Control.Disposed += HandleControlDispose;
        }

        /// <summary>
        /// Clear hover text.
        /// </summary>
        public void ClearHoverText(Control control)
        {
            // Only the mouse handlers are detached here. The Disposed handler stays attached, and
            // a later dispose simply finds no entry.
            if (_hoverTextList.Any(h => h.Control == control))
            {
                _hoverTextList.RemoveAll(h => h.Control == control);
                control.MouseEnter -= HandleMouseEnter;
                control.MouseLeave -= HandleMouseLeave;
            }
        }

        /// <summary>
        /// Apply exclude hover text.
        /// </summary>
        public void RegisterExclusionHoverText(OptionComboToggleControl control)
        {
            // A row panel that already has an entry keeps its existing text. Ineligible text is
            // added only to a panel with no entry.
            if (!_hoverTextList.Any(h => h.Control == control.TableLayoutPanel))
            {
                var info = new HoverTextInfo(control.TableLayoutPanel, Strings.Text(Strings.ID.Combo_Option_Ineligible_Title), Strings.Text(Strings.ID.Combo_Option_Ineligible));
                _hoverTextList.Add(info);
                control.TableLayoutPanel.MouseEnter += HandleMouseEnter;
                control.TableLayoutPanel.MouseLeave += HandleMouseLeave;
            }
        }

        /// <summary>
        /// Apply include hover text.
        /// </summary>
        public void RegisterInclusionHoverText(OptionComboToggleControl control)
        {
            // Same rule as the exclusion variant, with text explaining that the row is part of the
            // parent combo.
            if (!_hoverTextList.Any(h => h.Control == control.TableLayoutPanel))
            {
                var info = new HoverTextInfo(control.TableLayoutPanel, Strings.Text(Strings.ID.Combo_Option_Separate_Title), Strings.Text(Strings.ID.Combo_Option_Separate));
                _hoverTextList.Add(info);
                control.TableLayoutPanel.MouseEnter += HandleMouseEnter;
                control.TableLayoutPanel.MouseLeave += HandleMouseLeave;
            }
        }
      
        /// <summary>
        /// Clear exclusion hover text.
        /// </summary>
        public void ClearHoverText(OptionComboToggleControl control)
        {
            // Row overload used by ApplyExclusions once a row is no longer disabled.
            if (_hoverTextList.Any(h => h.Control == control.TableLayoutPanel))
            {
                _hoverTextList.RemoveAll(h => h.Control == control.TableLayoutPanel);
                control.TableLayoutPanel.MouseEnter -= HandleMouseEnter;
                control.TableLayoutPanel.MouseLeave -= HandleMouseLeave;
            }
        }

        #endregion

        #region Events.
        #region Private.
        /// <summary>
        /// Handle resizing.
        /// </summary>
        private void HandleResize(object sender, EventArgs e)
        {
            // The layout width never drops below 300. For example, a control 250 pixels wide still
            // lays out its children at 300, and the view panel scrolls.
            int width = Math.Max(_minWidth, Width);

            // Each property below is compared before it is set, so an unchanged value does not
            // trigger another layout pass.
            SuspendDrawing();

            _messageBox.Width = width;
            if (_viewPanel.Width != width)
            {
                _viewPanel.Width = width;
            }
            // Height left for the view panel. For example, a 600-pixel control with an 80-pixel
            // message box and the 36-pixel bar leaves 600 - 80 - 36 = 484.
            if (_viewPanel.Height != Height - _messageBox.Height - _comboControlsTableLayout.Height)
            {
                _viewPanel.Height = Height - _messageBox.Height - _comboControlsTableLayout.Height;
            }

            // The bar sits right under the view panel, and the message box right under the bar.
            _comboControlsTableLayout.Location = new Point(0, _viewPanel.Bottom);
            _messageBox.Location = new Point(0, _comboControlsTableLayout.Bottom);

            if (_elevationsPanel.Width != _viewPanel.Width)
            {
                _elevationsPanel.Width = _viewPanel.Width;
            }
            if (_optionsPanel.Width != _viewPanel.Width)
            {
                _optionsPanel.Width = _viewPanel.Width;
            }
            if (_optionsPanel.Location.Y != _elevationsPanel.Bottom)
            {
                _optionsPanel.Location = new Point(0, _elevationsPanel.Bottom);
            }
            // Right-aligns the reset button with a 5-pixel inset and 1 extra pixel. For example, a
            // 400-pixel panel gives x = 400 - 24 - 5 - 1 = 370, at y = 6.
            if (_resetTogglesButton.Location.X != _elevationsPanel.Width - _controlHeight - _insetPadding - 1)
            {
                _resetTogglesButton.Location = new Point(_elevationsPanel.Width - _controlHeight - _insetPadding - 1, _controlPadding);
            }
            if (_comboControlsTableLayout.Width != _viewPanel.Width)
            {
                _comboControlsTableLayout.Width = _viewPanel.Width;
            }
            // Moves the bar a second time, to the options panel's bottom edge, replacing the
            // position set just after the view panel's height.
            if (_comboControlsTableLayout.Location.Y != _optionsPanel.Bottom)
            {
                _comboControlsTableLayout.Location = new Point (0, _optionsPanel.Bottom);
            }

            if (_elevationsVerticalFlowLayout != null && _elevationsVerticalFlowLayout.ClientSize.Width > 0)
            {
                // Common child width: client width minus 10 plus 2. For example, a client width of
                // 398 gives 390.
                int rightPadding = _elevationsVerticalFlowLayout.ClientSize.Width - _widthPadding + _controlMargin;
                foreach (Control control in _elevationsVerticalFlowLayout.Controls)
                {
                    if (control.Width != rightPadding)
                    {
                        control.Width = rightPadding;
                    }
                    // The wrapper panel's client width becomes the cap for the wrapping toggle
                    // layout, so the elevation buttons wrap inside it.
                    if (control is Panel panel && panel.ClientSize.Width > 0)
                    {
                        _elevationTogglesLayout.MaximumSize = new Size(panel.ClientSize.Width, int.MaxValue);
                    }
                }
            }
            if (_optionsVerticalFlowLayout != null && _optionsVerticalFlowLayout.ClientSize.Width > 0)
            {
                int rightPadding = _optionsVerticalFlowLayout.ClientSize.Width - _widthPadding + _controlMargin;
                foreach (Control control in _optionsVerticalFlowLayout.Controls)
                {
                    if (control.Width != rightPadding)
                    {
                        control.Width = rightPadding;
                    }
                    // Any row that is a Panel also has its direct children stretched to its client
                    // width.
                    if (control is Panel panel)
                    {
                        foreach (Control childPanel in panel.Controls)
                        {
                            if (childPanel.Width != panel.ClientSize.Width)
                            {
                                childPanel.Width = panel.ClientSize.Width;
                            }
                        }
                    }
                }
            }

            ResumeDrawing();
        }

        /// <summary>
        /// Handle mouse entering a listening control.
        /// </summary>
        public void HandleMouseEnter(object sender, EventArgs e)
        {
            // Controls without a registered entry are ignored.
            if (sender is Control control && _hoverTextList.Any(h => h.Control == control))
            {
                var info = _hoverTextList.First(h => h.Control == control);
                _messageBox.SetHoverMessage(info.Header, info.Body);
            }
        }
        /// <summary>
        /// Handle mouse leaving a listening control.
        /// </summary>
        public void HandleMouseLeave(object sender, EventArgs e)
        {
            // The hover message is cleared on any leave, whether or not the control had an entry.
            _messageBox.ClearHoverMessage();
        }

        /// <summary>
        /// Handle a listened control being disposed.
        /// </summary>
        public void HandleControlDispose(object sender, EventArgs e)
        {
            if (sender is Control control)
            {
                ClearHoverText(control);
            }
        }

        /// <summary>
        ///  Handle delete button click.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // Nothing happens while a new combo is being composed.
            if (_focusedCombo == null)
            {
                return;
            }
            {
                DialogResult result = MessageBox.Show(Strings.Text(Strings.ID.Delete_Combo_Confirmation), Strings.Text(Strings.ID.Delete_Combo_Confirmation_Title), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Yes)
                {
                    // The user must confirm with Yes. The removal itself is delegated to the
                    // manager.
                    _optionManagerControl.DeleteOption(_focusedCombo.ID);
                }
            }
        }

        /// <summary>
        ///  Handle reset all button click.
        /// </summary>
        private void ResetTogglesButton_Click(object sender, EventArgs e)
        {
            // Every row is switched to Excluded first. ApplyExclusions below may then re-disable
            // rows that are excluded by the selected elevation.
            foreach (var control in _optionComboToggleControls)
            {
                control.SetState(ComboToggleState.Excluded);
            }
            // Leaves extension mode completely and empties the selection.
            _creatingExtendedCombo = false;
            _parentComboID = Guid.Empty;
            _combinedParts.Clear();
            _parentComboParts.Clear();
            ApplyExclusions();
            // With an empty selection, this matches a cached combo only if that combo also has no
            // parts at the selected elevation. Otherwise the manager's focus becomes Guid.Empty.
            MatchComboState();
        }

        /// <summary>
        ///  Handle Create Extended Combo button click.
        /// </summary>
        private void CreateExtendedButton_Click(object sender, EventArgs e)
        {
            // Starting again discards the parent parts gathered on the previous click.
            if (_creatingExtendedCombo)
            {
                _parentComboParts.Clear();
            }
            _creatingExtendedCombo = true;
            // Relies on a focused combo, which is the only case in which SetComboControlVisibility
            // shows this button.
            _parentComboID = _focusedCombo.ID;
            foreach (var combinedOption in _focusedCombo.CombinedOptions)
            {
                _parentComboParts.Add(combinedOption);
            }

            // Hides the state, delete and create controls and shows the "extended combo of" label.
            // ApplyExclusions then locks the parent's rows. _combinedParts still holds the
            // parent's parts, so they stay included.
            SetComboControlVisibility();
            ApplyExclusions();
        }

        /// <summary>
        ///  Handle save button click.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            // Saving is possible only while composing a new combo. An existing combo is edited
            // through the state combo box instead.
            if (_focusedCombo != null)
            {
                return;
            }

            // The new combo gets a fresh GUID, the current parts and elevation, and
            // _parentComboID, which is Guid.Empty unless an extension is in progress.
            _optionManagerControl.CreateNewCombo(Guid.NewGuid(), _combinedParts, _selectedElevationID, _parentComboID);
        }

        /// <summary>
        /// Update bound data when combo state is changed.
        /// </summary>
        private void StateComboBox_UpdateBoundData(object sender, EventArgs e)
        {
            // Ignores changes made in code and the case where no combo is focused.
            if (_handlingUpdates || _focusedCombo == null)
            {
                return;
            }
            if (_stateComboBox.SelectedItem is string displayName)
            {
                OptionState state = _optionManagerControl.GetOptionStateFromDisplayName(displayName);
                // Selecting the state that is already applied does nothing.
                if (state != _dataBoundState)
                {
                    // Writes directly onto the cached combo object. _handlingUpdates is raised
                    // while the list is rebuilt so that this handler does not run again.
                    _focusedCombo.OptionState = state;
                    _handlingUpdates = true;
                    _stateComboBox.DataSource = _optionManagerControl.GetOptionStatesList(_focusedCombo.OptionState);
                    _stateComboBox.SelectedItem = _optionManagerControl.GetDisplayNameFromOptionState(_focusedCombo.OptionState);
                    _handlingUpdates = false;
                    _dataBoundState = state;
                    // Raising InternalDataChanged with job listening off keeps
                    // BindComboConfigurator from tearing down the view in the middle of the edit.
                    _listenToJobChanges = false;
                    _optionManagerControl.InternalDataChanged?.Invoke();
                    _listenToJobChanges = true;

                    // Reasserts focus on the edited combo through the manager.
                    _optionManagerControl.FocusedComboID = _focusedCombo.ID;
                }
            }
        }

        /// <summary>
        /// Handle mouse scroll.
        /// </summary>
        private void StateComboBox_MouseWheel(object sender, MouseEventArgs e)
        {
            // Marking the wheel event as handled stops the combo box from changing its selection.
            if (e is HandledMouseEventArgs handledArgs)
            {
                handledArgs.Handled = true;
            }
        }

        /// <summary>
        /// Handle custom draw.
        /// </summary>
        private void StateComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 means there is no item to draw.
            if (e.Index < 0)
            {
                return;
            }
            Color textColor = e.ForeColor;
            // Open dropdown entries that are selected get the system highlight. The edit area and
            // unselected entries are painted with the combo's own colours.
            if (e.State.HasFlag(DrawItemState.Selected) && !e.State.HasFlag(DrawItemState.ComboBoxEdit))
            {
                e.DrawBackground();
                e.DrawFocusRectangle();
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(_stateComboBox.BackColor))
                {
                    Rectangle fillRect = e.Bounds;
                    // Inflating the rectangle by one pixel also covers the edge pixels the default
                    // painting leaves.
                    fillRect.Inflate(1, 1);
                    e.Graphics.FillRectangle(brush, fillRect);
                }
                textColor = _stateComboBox.ForeColor;
            }

            // Text starts after a square icon slot. For example, a 20-pixel-high item draws its
            // text at x = 20 + 10 = 30.
            TextRenderer.DrawText(e.Graphics, _stateComboBox.GetItemText(_stateComboBox.Items[e.Index]), e.Font, new Point(e.Bounds.Height + _widthPadding, e.Bounds.Y), textColor);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            string state = (string)_stateComboBox.Items[e.Index];
            OptionState optionState = _optionManagerControl.GetOptionStateFromDisplayName(state);
            // Draws the state's icon as a square 2 pixels smaller than the item height, at the
            // item's top-left corner.
            e.Graphics.DrawImage(_optionManagerControl.StateImages[optionState], new Rectangle(e.Bounds.Location, new Size(e.Bounds.Height - _controlMargin, e.Bounds.Height - _controlMargin)));
        }

        /// <summary>
        /// Apply exclusion updates.
        /// </summary>
        private void ApplyExclusions()
        {
            // Guards the row and button state changes below against the toggle handlers.
            _handlingUpdates = true;
            _excludedParts.Clear();

            //Apply combo exclusions.
            foreach (var option in _combinedParts)
            {
                // Options missing from the job data are skipped.
                var optionProperty = _optionManagerControl.OptionsJobData[option];
                if (optionProperty != null)
                {
                    foreach (var exclusion in optionProperty.ExcludeOptions)
                    {
                        _excludedParts.Add(exclusion);
                    }
                }
            }
            //Apply elevation exclusions.
            foreach (var exclusion in _optionManagerControl.OptionsJobData.GetFlatPropertiesSet().Where(p => p.Value.ExcludeOptions.Contains(_selectedElevationID)).Select(p => p.Key))
            {
                _excludedParts.Add(exclusion);
            }

            //Fetch combo options listed under elevations.
            if (_elevationRadioToggles != null)
            {
                foreach (ToggleButton btn in _elevationRadioToggles.Buttons)
                {
                    if (btn.Tag is Guid optionID)
                    {
                        // Elevation buttons are disabled if excluded. They are also disabled
                        // during extended creation, so the extension keeps its parent's elevation.
                        btn.Enabled = !_excludedParts.Contains(optionID) && !_creatingExtendedCombo;
                    }
                }
            }

            //Apply exclusions.
            foreach (var optionControl in _optionComboToggleControls)
            {
                // Precedence: excluded rows are disabled first, then rows of the parent combo are
                // locked as included, then rows that were disabled but no longer qualify return to
                // plain Excluded.
                if (_excludedParts.Contains((Guid)optionControl.Tag))
                {
                    optionControl.SetState(ComboToggleState.ExcludedDisabled);
                    RegisterExclusionHoverText((OptionComboToggleControl)optionControl);
                }
                else if (_parentComboParts.Contains((Guid)optionControl.Tag))
                {
                    optionControl.SetState(ComboToggleState.IncludedDisabled);
                    RegisterInclusionHoverText((OptionComboToggleControl)optionControl);
                }
                else if (optionControl.State == ComboToggleState.ExcludedDisabled || optionControl.State == ComboToggleState.IncludedDisabled)
                {
                    optionControl.SetState(ComboToggleState.Excluded);
                    ClearHoverText((OptionComboToggleControl)optionControl);
                }
                else
                {
                    // Enabled rows keep their state and lose any hover text.
                    ClearHoverText((OptionComboToggleControl)optionControl);
                }
            }
            _handlingUpdates = false;
        }

        /// <summary>
        /// Apply needed state updates to match the active combo's state.
        /// </summary>
        private void ApplyFocusedComboState()
        {
            _handlingUpdates = true;
            // Replaces the selection with a copy of the combo's parts, so later toggling does not
            // change the combo's own list.
            _combinedParts = _focusedCombo.CombinedOptions.ToHashSet();
            if (_elevationRadioToggles != null)
            {
                // Selects the radio button tagged with the combo's elevation. If no button
                // matches, the selection is left as it was.
                foreach (ToggleButton btn in _elevationRadioToggles.Buttons)
                {
                    if (btn.Tag is Guid optionID)
                    {
                        if (optionID == _selectedElevationID)
                        {
                            _elevationRadioToggles.SelectedButton = btn;
                            break;
                        }
                    }
                }
            }
            foreach(var optionControl in _optionComboToggleControls)
            {
                if (_combinedParts.Contains((Guid)optionControl.Tag))
                {
                    optionControl.SetState(ComboToggleState.Included);
                }
                else
                {
                    optionControl.SetState(ComboToggleState.Excluded);
                }
            }
            _handlingUpdates = false;
        }

        /// <summary>
        /// Bind displayed data to job state.
        /// </summary>
        private void BindComboConfigurator()
        {
            // Skips rebuilding while this control is raising InternalDataChanged itself.
            if (!_listenToJobChanges)
            {
                return;
            }
            _handlingUpdates = true;

            SuspendDrawing();

            // Each list is copied with ToList before its controls are disposed, so the loop does
            // not run over a collection that changes while children are disposed.
            _elevationTogglesLayout.Controls.Cast<Control>().ToList().ForEach(c => c.Dispose());
            _optionsVerticalFlowLayout.Controls.Cast<Control>().ToList().ForEach(c => c.Dispose());
            _elevationTogglesLayout.Controls.Clear();
            _optionsVerticalFlowLayout.Controls.Clear();
            _optionComboToggleControls.Clear();
            _combinedParts.Clear();
            _excludedParts.Clear();
            _parentComboParts.Clear();
            _creatingExtendedCombo = false;

            // Without bound data, the view is left empty and drawing is re-enabled here, because
            // SetFocusedCombo is not reached.
            if (!_optionManagerControl.DataBound)
            {
                _handlingUpdates = false;
                ResumeDrawing();
                return;
            }
            // A reference job hides and disables the save button.
            if (_optionManagerControl.OptionsJobData.ReferenceJobExists)
            {
                _saveButton.Enabled = false;
                _saveButton.Visible = false;
                _saveButton.BackColor = Color.LightGray;
            }
            else
            {
                _saveButton.Enabled = true;
                _saveButton.Visible = true;
                _saveButton.BackColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.Blue);
            }
            // Takes a fresh snapshot of the combos and resets the elevation to the option
            // container's ID.
            _cachedCombos = _optionManagerControl.OptionsJobData.OptionComboPropertiesList.ToHashSet();
            _selectedElevationID = _optionManagerControl.OptionsJobData.OptionContainerProperties.ID;

            // Order matters: the header is added before the rows, because the options flow layout
            // stacks its children top-down in the order they are added.
            CreateElevationRadioToggles();
            CreateOptionHeaderControls();
            CreateOptionComboToggleControls();

            // Restores the manager's focused combo. Guid.Empty gives the new-combo mode.
            // SetFocusedCombo also finishes the layout and resumes drawing.
            SetFocusedCombo(_optionManagerControl.FocusedComboID);
            _handlingUpdates = false;
        }

        /// <summary>
        /// Find first combo that matches selected options. Assumes no matches when set is empty.
        /// </summary>
        private void MatchComboState()
        {
            // SetEquals ignores order. For example, parts {A, B} at elevation E match a combo with
            // {B, A} at E, but not one at another elevation. The first match in the set's
            // enumeration order wins.
            HashSet<Guid> optionSet = _combinedParts.ToHashSet();
            Guid comboID = Guid.Empty;
            foreach (var combo in _cachedCombos)
            {
                if (optionSet.SetEquals(combo.CombinedOptions) && combo.ElevationID == _selectedElevationID)
                {
                    comboID = combo.ID;
                    break;
                }
            }

            // During extended creation, the resulting refocus must not end extension mode. The
            // flag is restored immediately afterwards.
            _newFocusedComboEndsCreatingExtended = !_creatingExtendedCombo;
            _optionManagerControl.FocusedComboID = comboID;
            _newFocusedComboEndsCreatingExtended = true;
        }

        /// <summary>
        /// Set visibility for controls based on using editing or creating one.
        /// </summary>
        private void SetComboControlVisibility()
        {
            // Only the buttons for the current mode are shown: save for a new combo, and state,
            // delete and create-extended for a focused combo that is not being extended.
            bool creatingNew = _focusedCombo == null;
            _stateComboBox.Visible = !creatingNew && !_creatingExtendedCombo;
            _deleteButton.Visible = !creatingNew && !_creatingExtendedCombo;
            _saveButton.Visible = creatingNew;
            _createExtendedButton.Visible = !creatingNew && !_creatingExtendedCombo;
            _extendedComboInfoLabel.Visible = _parentComboID != Guid.Empty;

            // The name is null if the parent is not cached, and string.Format renders a null name
            // as empty text.
            string parentComboName = _cachedCombos.FirstOrDefault(c => c.ID == _parentComboID)?.OptionName;
            _extendedComboInfoLabel.Text = _creatingExtendedCombo ? string.Format(Strings.Text(Strings.ID.Create_Extended_Combo_Of_1), parentComboName) : string.Format(Strings.Text(Strings.ID.Extended_Combo_Of_1), parentComboName);
            // The label's hover body repeats its text. Registering again replaces the previous
            // entry.
            RegisterHoverText(new HoverTextInfo(_extendedComboInfoLabel, Strings.Text(Strings.ID.Extended_Combo_Title_Text), _extendedComboInfoLabel.Text));
        }

        /// <summary>
        /// Create toggles for each of the application's elevations.
        /// </summary>
        private void CreateElevationRadioToggles()
        {
            // This query is deferred, so it is enumerated again by Count and by each ElementAt
            // call below.
            var elevationOptions = _optionManagerControl.OptionsJobData.ElevationPropertiesList.OrderBy(e => e.OptionName);
            _elevationTogglesLayout.Controls.Clear();
            // With no elevations, a single checked toggle named after the container is shown, with
            // no Tag and no group. ElevationRadioToggle_CheckedChanged acts only on
            // RadioToggleGroup senders, so this toggle never changes _selectedElevationID.
            if (elevationOptions.Count() == 0)
            {
                var button = new ToggleButton(_optionManagerControl.OptionsJobData.OptionContainerProperties.Abbreviation, false)
                {
                    Checked = true,
                    CheckedBackColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.LightGray),
                    DisplayStyle = ToggleButtonDisplayStyle.RoundedCorners
                };
                _elevationRadioToggles = null;
                button.CheckedChanged += ElevationRadioToggle_CheckedChanged;
                _elevationTogglesLayout.Controls.Add(button);
                return;
            }

            // Button names: the container's abbreviation first, then the elevations' abbreviations
            // in name order.
            var buttonNames = new List<string>() { _optionManagerControl.OptionsJobData.OptionContainerProperties.Abbreviation };
            buttonNames.AddRange(elevationOptions.Select(e => e.Abbreviation));

            _elevationRadioToggles = new RadioToggleGroup(buttonNames, _optionManagerControl.OptionsJobData.OptionContainerProperties.Abbreviation);
            _elevationTogglesLayout.Controls.Add(_elevationRadioToggles);
            _elevationRadioToggles.SelectionChanged += ElevationRadioToggle_CheckedChanged;

            // Buttons are paired with IDs by position: button 0 is the container, and button i is
            // elevation i - 1. For example, with three elevations, button 2 gets the second
            // elevation by name.
            var firstButton = _elevationRadioToggles.Buttons.First();
            firstButton.Tag = _optionManagerControl.OptionsJobData.OptionContainerProperties.ID;
            firstButton.CheckedBackColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.LightGray);

            for (int i = 1; i < _elevationRadioToggles.Buttons.Count; i++)
            {
                var button = _elevationRadioToggles.Buttons[i];
                button.Tag = elevationOptions.ElementAt(i - 1).ID;
                button.CheckedBackColor = LormeNixColors.GetColor(LormeNixColors.LormeNixColor.LightGray);
            }
        }

        /// <summary>
        /// Handle checked toggled over any elevation radio toggle.
        /// </summary>
        public void ElevationRadioToggle_CheckedChanged(object sender, EventArgs e)
        {
            // Selections made in code, such as the one in ApplyFocusedComboState, are ignored
            // here.
            if (_handlingUpdates)
            {
                return;
            }
            if (sender is RadioToggleGroup group)
            {
                if (group.SelectedButton.Tag is Guid elevationID)
                {
                    // A new elevation changes what is excluded, and may match a different combo.
                    _selectedElevationID = elevationID;
                    ApplyExclusions();
                    MatchComboState();
                }
            }
        }

        /// <summary>
        /// Create toggles for each available option & combo.
        /// </summary>
        private void CreateOptionComboToggleControls()
        {
            // Combos are left out. The top-level rows are the plain options, plus each elevation's
            // child options sorted by name.
            var properties = _optionManagerControl.OptionsJobData.OfType<DisplayOptionProperties>()
                .Where(opt => !opt.ContainedProperties.IsOptionCombo);
            var options = properties.Where(opt => opt.ContainedProperties.OptionType == OptionType.Option);
            var elevations = properties.Where(o => o.ContainedProperties.IsElevation);
            foreach (var elevation in elevations)
            {
                foreach (var setOption in elevation.OfType<DisplayOptionProperties>().OrderBy(o => o.OptionName))
                {
                    options = options.Append(setOption);
                }
            }
            // The whole set is sorted again by name before the rows are built at depth 0.
            RecursivelyCreateOptionComboToggleControls(options.OrderBy(opt => opt.OptionName), 0);
        }

        /// <summary>
        /// Create & logic for options header controls.
        /// </summary>
        private void CreateOptionHeaderControls()
        {
            var boldFont = new Font(Font, FontStyle.Bold);
            //Option header.
            var optionHeaderLabel = new Label()
            {
                Text = Strings.Text(Strings.ID.Instructions_11),
                Font = boldFont,
                Height = _controlHeight - 2,
                TextAlign = ContentAlignment.MiddleLeft,
                Width = _optionsVerticalFlowLayout.Width - _widthPadding,
                Margin = new Padding(_controlMargin, _controlMargin, _controlMargin, 0),
                AutoSize = false
            };
            // Each call makes its own bold font, which is freed when this header label is disposed
            // on the next rebuild.
            optionHeaderLabel.Disposed += (s, e) => boldFont.Dispose();
            _optionsVerticalFlowLayout.Controls.Add(optionHeaderLabel);
            var padSeparator = new Panel()
            {
                Height = _controlMargin - 1,
                BackColor = Color.DarkGray,
                Margin = new Padding(_controlMargin),
                Width = _optionsVerticalFlowLayout.Width - _widthPadding,
                AutoSize = false
            };
            _optionsVerticalFlowLayout.Controls.Add(padSeparator);
        }

        /// <summary>
        /// Recursively create row for option and its assigned combos.
        /// </summary>
        private void RecursivelyCreateOptionComboToggleControls(IEnumerable<DisplayOptionProperties> parentOption, int depth)
        {
            // Builds the rows depth-first: each row, then its separator, then its children at
            // depth + 1. This gives _optionComboToggleControls its parent-before-descendants
            // order.
            foreach (var properties in parentOption)
            {
                var optionComboToggle = new OptionComboToggleControl(properties, depth)
                {
                    Dock = DockStyle.Top,
                    Anchor = AnchorStyles.Right | AnchorStyles.Left,
                    Width = _optionsVerticalFlowLayout.ClientSize.Width - _controlMargin * 2,
                    Tag = properties.ID,
                };
                // The handler reads the exclusion toggle's Tag as the option ID and ignores any
                // toggle whose Tag is not a Guid.
                optionComboToggle.ExclusionToggle.CheckedChanged += OptionComboToggle_CheckedChanged;

                _optionsVerticalFlowLayout.Controls.Add(optionComboToggle);
                _optionComboToggleControls.Add(optionComboToggle);

                var padSeparator = new Panel()
                {
                    Height = _controlMargin - 1,
                    BackColor = Color.DarkGray,
                    Margin = new Padding(_controlMargin),
                    Width = _optionsVerticalFlowLayout.Width - _widthPadding,
                    AutoSize = false
                };
                _optionsVerticalFlowLayout.Controls.Add(padSeparator);

                // The children are the DisplayOptionProperties items contained in this property.
                RecursivelyCreateOptionComboToggleControls(properties.OfType<DisplayOptionProperties>(), depth + 1);
            }
        }

        /// <summary>
        /// Handle checked toggled over any option or combo.
        /// </summary>
        public void OptionComboToggle_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores toggles changed in code, for example by SetState calls made while the guard
            // is raised.
            if (_handlingUpdates)
            {
                return;
            }
            if (sender is ToggleButton btn)
            {
                if (btn.Tag is Guid optionID)
                {
                    // Finds the row whose Tag equals the toggle's ID, and its position in the
                    // depth-first list.
                    var control = _optionComboToggleControls.First(c => c.Tag is Guid controlID && controlID == optionID);
                    int controlIndex = _optionComboToggleControls.IndexOf(control);

                    // A checked toggle means the option is dropped. Its included descendants are
                    // dropped as well.
                    if (btn.Checked)
                    {
                        _combinedParts.Remove(optionID);
                        control.SetState(ComboToggleState.Excluded);
                        // Descendants are the rows directly after this one that have a greater
                        // depth. For example, with rows A(0), B(1), C(2), D(0), dropping A also
                        // drops B and C and stops at D.
                        for (int i = controlIndex + 1; i < _optionComboToggleControls.Count && _optionComboToggleControls.ElementAt(i).Depth > control.Depth; i++)
                        {
                            var child = _optionComboToggleControls.ElementAt(i);
                            if (child.State == ComboToggleState.Included)
                            {
                                child.SetState(ComboToggleState.Excluded);
                                _combinedParts.Remove((Guid)child.Tag);
                            }
                        }
                    }
                    else
                    {
                        // Adding an option also pulls in its ancestors, because a child cannot be
                        // included without them.
                        _combinedParts.AddUnique(optionID);
                        control.SetState(ComboToggleState.Included);
                        // Walks upward toward ancestors: previousDepth tracks the depth of the
                        // nearest ancestor found so far, and the loop stops at depth 0. Example:
                        // from a depth-2 row, the first depth-1 row above is reached, then the
                        // first depth-0 row above that ends it.
                        for (int i = controlIndex - 1, previousDepth = control.Depth; i >= 0 && previousDepth > 0; i--)
                        {
                            var parent = _optionComboToggleControls.ElementAt(i);
                            // Only the first row shallower than the last ancestor is the next
                            // ancestor; siblings and their children are passed over.
                            if (parent.Depth >= previousDepth)
                            {
                                continue;
                            }
                            // Only ancestors that are plain Excluded are switched on. Disabled
                            // ancestors are left as they are.
                            if (parent.State == ComboToggleState.Excluded)
                            {
                                parent.SetState(ComboToggleState.Included);
                                _combinedParts.AddUnique((Guid)parent.Tag);
                            }
                            previousDepth = parent.Depth;
                        }
                    }
                    // After every change, the disabled rows are recomputed and the matching combo
                    // is refocused.
                    ApplyExclusions();
                    MatchComboState();
                }
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
