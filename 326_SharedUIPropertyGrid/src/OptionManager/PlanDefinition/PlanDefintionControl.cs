/*
 * Builds a Windows Forms editor for the plan parts held by an OptionManagerControl. It shows a row
 * of elevation toggle buttons and an elevation editor above a vertical list of option exclusion
 * rows, with a message box docked at the bottom. When the manager raises OptionsJobDataSet, the
 * dynamic toggles and rows are disposed and rebuilt, and SetFocusedPlanPart then picks the entry
 * being edited and rebinds the toggles, rows and help text to it. Toggle clicks write two-way
 * exclusions into the focused part and its children, then recheck which toggles may still change.
 * _handlingUpdates is held while binding so that Checked changes made by code are not written
 * back, and redraw is suspended during rebuilds and resumed by the resize handler.
 */
namespace Shared.UI.PropertyGrid.OptionManager.PlanDefinition
{
    using LormeNix.DisplayProperties;
    using Daldaren.Shared.Colors;
    using Daldaren.Shared.DisplayProperties.Options;
    using Daldaren.Utilities;
    using Shared.UI.PropertyGrid.Controls;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using static Daldaren.LocalizedStrings.Strings;

    /// <summary>
    /// Editor that displays plan definitions and allows them to be changed. Intended to be packed into a dialog or panel and used in sync with an OptionManagerControl.
    /// </summary>
    public class PlanDefintionControl : UserControl
    {
        /// <summary>
        /// Source of the plan data and focus state; its OptionsJobDataSet event drives every full
        /// rebuild, and it is passed on to the child edit controls.
        /// </summary>
        private OptionManagerControl _optionManagerControl;

        /// <summary>
        /// The plan part being edited; null when the job-level container entry is focused, which
        /// SetFocusedPlanPart and BindElevationToggles treat as the container's ID.
        /// </summary>
        private DisplayOptionProperties _focusedPlanPart;
        /// <summary>
        /// True when the focused entry is the container or an elevation; it chooses between the
        /// elevation editor layout and the toggles-plus-option-editor layout.
        /// </summary>
        private bool _elevationFocused;
        /// <summary>
        /// Set while controls are bound from data, so ElevationToggle_CheckedChanged ignores
        /// Checked changes made by code rather than by the user.
        /// </summary>
        private bool _handlingUpdates;
        private Panel _viewPanel;
        private MessageBoxControl _messageBox;
        private Panel _elevationsPanel;
        private FlowLayoutPanel _elevationsVerticalFlowLayout;
        private FlowLayoutPanel _elevationTogglesLayout = new FlowLayoutPanel();
        private Panel _optionsPanel;
        private FlowLayoutPanel _optionsVerticalFlowLayout;
        private ElevationEditControl _elevationEditControl;
        private Label _toggleExclusionMessageLabel_Elevations;
        private OptionEditControl _optionEditControl;

        /// <summary>
        /// Hover help registrations keyed by control; RegisterHoverText keeps at most one entry per
        /// control, and HandleMouseEnter shows the first match.
        /// </summary>
        private List<HoverTextInfo> _hoverTextList = new List<HoverTextInfo>();

        /// <summary>
        /// Lower bound on the width used for layout in HandleResize; a control narrower than 300
        /// still lays its panels out 300 pixels wide.
        /// </summary>
        private int _minWidth = 300;
        /// <summary>
        /// Running child index into _optionsVerticalFlowLayout during
        /// RecursivelyBindOptionExclusionControls. It starts at 1 so the title label (0) and
        /// divider (1) stay first, and each exclusion row uses two slots: the row and its divider.
        /// </summary>
        private int _editControlCounter;
        private const int _controlMargin = 2;
        private const int _controlHeight = 24;
        private const int _widthPadding = 10;
        private const int _bannerSize = 20;
        private const int _insetPadding = 5;

        /// <summary>
        /// Win32 message that turns a window's redrawing off (wParam false) or back on (wParam
        /// true).
        /// </summary>
        private const Int32 WM_SETREDRAW = 0x000B;

        /// <summary>
        /// Used only with WM_SETREDRAW to pause and resume painting of this control and its
        /// children.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern Int32 SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        #region Constructors

        /// <summary>
        /// Subscribes to the manager and to Resize before building the child hierarchy. Initialize
        /// must run before the OnResize call because HandleResize reads the panels and message box
        /// that Initialize creates.
        /// </summary>
        public PlanDefintionControl( OptionManagerControl optionManager )
        {
            _optionManagerControl = optionManager;
            _optionManagerControl.OptionsJobDataSet += this.OptionsJobDataSet;
            Resize += this.HandleResize;

            Initialize();
            // Runs HandleResize once so the children get real widths and drawing is resumed; the
            // widths set in Initialize are computed before any layout and are replaced here.
            OnResize( EventArgs.Empty );
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reading Handle creates the window handle if it does not exist yet. Calls are not
        /// counted, so a single ResumeDrawing re-enables drawing after any number of suspends.
        /// </summary>
        private void SuspendDrawing()
        {
            SendMessage( Handle, WM_SETREDRAW, false, 0 );
        }

        private void ResumeDrawing()
        {
            SendMessage( Handle, WM_SETREDRAW, true, 0 );
            // Turning redraw back on does not repaint what changed in the meantime, so Refresh
            // invalidates and repaints the control and its children.
            Refresh();
        }
        
        /// <summary>
        /// Sets up the basic control hierarchy, columns, and static elements.
        /// </summary>
        private void Initialize()
        {
            // first add the message box to the bottom of the control
            _messageBox = new MessageBoxControl( this );
            _messageBox.Dock = DockStyle.Bottom;
            this.Controls.Add( _messageBox );            

            // Panel to hold the meat of the stuff
            _viewPanel = new Panel() { Dock = DockStyle.Top, AutoScroll = true };
            this.Controls.Add(_viewPanel);            

            // Options Panel
            Font boldFont = new Font( this.Font, FontStyle.Bold );
            // HandleResize keeps this panel directly under the elevations panel by moving it to
            // _elevationsPanel.Bottom.
            _optionsPanel = new Panel()
            {
                Dock = DockStyle.Top,
                Padding = new Padding( 5 ),
                AutoSize = true
            };
            _viewPanel.Controls.Add( _optionsPanel );

            // TopDown with WrapContents off stacks the title, divider, exclusion rows and option
            // editor in one column. RecursivelyBindOptionExclusionControls manages their order by
            // child index.
            _optionsVerticalFlowLayout = new FlowLayoutPanel()
            {
                FlowDirection = FlowDirection.TopDown,
                AutoSize = true,
                BorderStyle = BorderStyle.FixedSingle,
                Dock = DockStyle.Fill,
                WrapContents = false,
            };
            _optionsPanel.Controls.Add( _optionsVerticalFlowLayout );


            // Elevation Panel
            _elevationsPanel = new Panel()
            {
                Dock = DockStyle.Top,
                Padding = new Padding( 5 ),
                AutoSize = true
            };
            _viewPanel.Controls.Add( _elevationsPanel );
            

            // Options banner
            Panel elevationsBanner = new Panel()
            {
                Dock = DockStyle.Top,
                BackColor = System.Drawing.Color.LightGray,
                Height = _bannerSize,
            };
            Label elevationsHeaderMidLabel = new Label()
            {
                Text = Text( ID.PlanDefinitionLabel_Options ),
                Font = boldFont,
                ForeColor = System.Drawing.Color.Black,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill,
                Height = _bannerSize,
            };
            elevationsBanner.Controls.Add( elevationsHeaderMidLabel );
            _viewPanel.Controls.Add( elevationsBanner );

            // Holds, in order, the elevations title, the exclusion sub-message, a divider, the
            // toggle holder and the elevation editor; HandleResize sets each of them to this
            // flow's client width minus 8.
            _elevationsVerticalFlowLayout = new FlowLayoutPanel()
            {                
                FlowDirection = FlowDirection.TopDown,
                AutoSize = true,
                BorderStyle = BorderStyle.FixedSingle,
                Dock = DockStyle.Fill,
                WrapContents = false,
            };
            _elevationsPanel.Controls.Add( _elevationsVerticalFlowLayout );

            // "Included Elevations" Main Header
            Label availableSizesMainLabel = new Label()
            {
                Text = Text( ID.PlanDefinitionLabel_Elevations ),
                Font = boldFont,
                Height = 22,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                Width = _elevationsVerticalFlowLayout.Width - _widthPadding,
                Margin = new Padding( 2, 2, 2, 0 ),
                AutoSize = false,
            };
            _elevationsVerticalFlowLayout.Controls.Add( availableSizesMainLabel );

            // "Selected Elevations Will be Excluded" 
            _toggleExclusionMessageLabel_Elevations = new Label()
            {
                Text = Text( ID.PlanDefintionLabel_ElevationsSubMessage ),
                Font = new Font( boldFont.FontFamily, boldFont.Size * .9f, FontStyle.Regular ),
                Height = 14,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                Width = _elevationsVerticalFlowLayout.Width - _widthPadding,
                Margin = new Padding( 2, 0, 0, 0 ),
                AutoSize = false,
            };
            _elevationsVerticalFlowLayout.Controls.Add( _toggleExclusionMessageLabel_Elevations );

            // divider
            Panel firstDivider = new Panel()
            {
                Height = 1,
                BackColor = System.Drawing.Color.DarkGray,
                Margin = new Padding( 2 ),
                Width = _elevationsVerticalFlowLayout.Width - _widthPadding,
                AutoSize = false,
            };
            _elevationsVerticalFlowLayout.Controls.Add( firstDivider );

            // toggle panel
            Panel toggleBoxHolder = new Panel()
            {
                AutoSize = true,
                Margin = new Padding( 2 ),
                Width = _elevationsVerticalFlowLayout.Width - _widthPadding,
            };
            // Replaces the instance created by the field initializer. Toggles flow left to right
            // and wrap; HandleResize caps the MaximumSize width so the row wraps instead of
            // widening, and the minimum height keeps one row of space when the row is empty.
            _elevationTogglesLayout = new FlowLayoutPanel()
            {
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = true,
                Dock = DockStyle.Fill,
                AutoSize = true,
                MinimumSize = new System.Drawing.Size( 0, _controlHeight ),
            };
            toggleBoxHolder.Controls.Add( _elevationTogglesLayout );
            _elevationsVerticalFlowLayout.Controls.Add( toggleBoxHolder );


            // Shown instead of the toggles while an elevation or the container is focused;
            // BindElevationToggles switches the visibility of the two.
            _elevationEditControl = new ElevationEditControl( _optionManagerControl, this );
            _elevationsVerticalFlowLayout.Controls.Add( _elevationEditControl );

            Name = typeof( PlanDefintionControl ).ToString();
            Dock = DockStyle.Fill;
            MinimumSize = new System.Drawing.Size( 0, _minWidth );
        }

        /// <summary>
        /// Updates the control UI with the newly read elevations, options, and basic info.
        /// </summary>
        private void OptionsJobDataSet()
        {
            // Held for the whole rebuild so toggles created here do not write exclusions back.
            // Drawing stays suspended until SetFocusedPlanPart's OnResize call reaches
            // HandleResize, or until the early return below.
            _handlingUpdates = true;
            SuspendDrawing();
            // The children are captured before Clear so they can be disposed afterwards. Disposing
            // raises Disposed, which drops their hover registrations through HandleControlDispose.
            // Because the options flow ends up empty, the next BindOptionExclusionEditControls
            // recreates its title, divider and a new option editor.
            List<Control> removedControls = _elevationTogglesLayout.Controls.OfType<Control>().Concat( _optionsVerticalFlowLayout.Controls.OfType<Control>() ).ToList();
            _elevationTogglesLayout.Controls.Clear();
            _optionsVerticalFlowLayout.Controls.Clear();
            foreach( Control removed in removedControls ) removed.Dispose();

            // When the manager is not bound, the lists stay cleared and this returns early,
            // after clearing the flag and resuming drawing.
            if( !_optionManagerControl.DataBound )
            {
                _handlingUpdates = false;
                ResumeDrawing();
                return;
            }

            // The container toggle comes first, followed by the elevations in OptionName order.
            // Its hover text is also registered inside AddDataboundElevationToggle, and this
            // second registration replaces that one.
            ToggleButton toggleControl = AddDataboundElevationToggle( _optionManagerControl.OptionsJobData.OptionContainerProperties.Abbreviation, _optionManagerControl.OptionsJobData.OptionContainerProperties.ID );
            HoverTextInfo info = new HoverTextInfo( toggleControl, Text( ID.PlanDefinition_Elevation_JobInclusion_HelpHeader ), Text( ID.PlanDefinition_Elevation_JobInclusion_HelpBody ) );
            RegisterHoverText( info );

            foreach( DisplayOptionProperties elevationProperty in _optionManagerControl.OptionsJobData.ElevationPropertiesList.OrderBy( e => e.OptionName ) )
            {
                AddDataboundElevationToggle( elevationProperty.Abbreviation, elevationProperty.ID );
            }

            // basically, claim default focus, and update display
            if( _optionManagerControl.FocusedOptionID == Guid.Empty )
            {
                // force is true because the toggles and rows were just cleared; without it, a
                // focus equal to the previous one would return early and leave the lists empty.
                SetFocusedPlanPart( _optionManagerControl.OptionsJobData.OptionContainerProperties.ID, true );
            }
            else
            {
                SetFocusedPlanPart( _optionManagerControl.FocusedOptionID, true );
            }

            _handlingUpdates = false;
        }

        /// <summary>
        /// Clearing empties the flow, so BindOptionExclusionEditControls rebuilds the title,
        /// divider, option editor and every exclusion row, and FindControlByGuidTag finds no old
        /// rows. The rows then follow the current OptionName order instead of the positions they
        /// were first built in.
        /// </summary>
        public void SortOptionExclusionAndEditControls()
        {
            _optionsVerticalFlowLayout.Controls.Clear();
            BindOptionExclusionEditControls();
        }

        /// <summary>
        /// Binds the given plan part to the control for edit, possibly overriding the input plan if it does not exist.
        /// </summary>
        /// <param name="id">The <see cref="DisplayOptionProperties"/> of the desired selection.</param>
        public void SetFocusedPlanPart( Guid id, bool force = false )
        {
            // Set first so the Checked changes made in BindElevationToggles are not treated as
            // user edits; every exit path clears it again.
            _handlingUpdates = true;

            // if no override, leave unchanged on existing
            if( force == false && ( ( _focusedPlanPart == null && id == _optionManagerControl.OptionsJobData.OptionContainerProperties.ID )
                || ( _focusedPlanPart?.ID == id ) ) )
            {
                // Not forced and the requested entry is already focused: either the container
                // while _focusedPlanPart is null, or the same part ID. _focusedPlanPart starts as
                // null, so a first call with the container ID and no force does nothing.
                _handlingUpdates = false;
                return;
            }

            // The container entry has no part object; it is stored as a null _focusedPlanPart with
            // _elevationFocused set.
            if( id == _optionManagerControl.OptionsJobData.OptionContainerProperties.ID )
            {
                _elevationFocused = true;
                _focusedPlanPart = null;
            }
            else
            {
                // Any other ID is looked up in the flat set of all parts; an elevation gets the
                // elevation layout, and any other part gets the toggles and the option editor.
                _focusedPlanPart = _optionManagerControl.OptionsJobData.GetFlatPropertiesSet()[id];
                _elevationFocused = _focusedPlanPart.ContainedProperties.IsElevation;
            }

            // Elevation display characteristics vs part pair display characteristics differ - ensure controls are bound appropriately
            SuspendDrawing();
            // Both bindings read _focusedPlanPart and _elevationFocused, so they run only after
            // those fields are updated above.
            BindElevationToggles();
            BindOptionExclusionEditControls();
            if( _elevationFocused )
            {
                // Receives null when the container entry is focused.
                _elevationEditControl.BindElevationEditProperties( _focusedPlanPart );
                // With a reference job, the same elevation help is shown for every focus. Without
                // one, elevations get configuration help and parts get options help.
                if( _optionManagerControl.OptionsJobData.ReferenceJobExists )
                {
                    _messageBox.SetPersistentMessage( Text( ID.PlanDefinition_Elevation_HelpHeader ), Text( ID.PlanDefinition_Elevation_HelpBody ) );
                }
                else
                {
                    _messageBox.SetPersistentMessage( Text( ID.PlanDefinition_ConfigurationHelp_Header ), Text( ID.PlanDefinition_ConfigurationHelp_Body ) );
                }
            }
            else
            {
                if( _optionManagerControl.OptionsJobData.ReferenceJobExists )
                {
                    _messageBox.SetPersistentMessage( Text( ID.PlanDefinition_Elevation_HelpHeader ), Text( ID.PlanDefinition_Elevation_HelpBody ) );
                }
                else
                {
                    _messageBox.SetPersistentMessage( Text( ID.PlanDefinition_Options_HelpHeader ), Text( ID.PlanDefinition_Options_HelpBody ) );
                }
            }

            // Raises Resize, so HandleResize lays out the rebound controls and resumes the drawing
            // suspended above.
            OnResize( EventArgs.Empty );
            // Scrolls whichever editor is in use into view: the elevation editor when it is shown,
            // otherwise the option editor if the focused part placed it in the list.
            if( _elevationEditControl.Visible )
            {
                _viewPanel.ScrollControlIntoView( _elevationEditControl );
            }
            else if( _optionsVerticalFlowLayout.Controls.Contains( _optionEditControl ) )
            {
                _viewPanel.ScrollControlIntoView( _optionEditControl );
            }
            _handlingUpdates = false;
        }

        /// <summary>
        /// Looks through the control tags for the given <see cref="Guid"/> in a list.
        /// </summary>
        /// <param name="controls"></param>
        /// <param name="tagGuid"></param>
        /// <returns>The index into the list</returns>
        private int FindControlByGuidTag( Control.ControlCollection controls, Guid tagGuid )
        {
            // Linear scan that returns the first child whose Tag is a Guid equal to tagGuid, or -1
            // if there is none. Children with other tags, such as dividers and labels, are
            // skipped.
            for( int i = 0; i < controls.Count; i++ )
            {
                if( controls[i].Tag is Guid controlGuid )
                {
                    if( controlGuid == tagGuid )
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Registers a control for hover text, removing previously registerd controls where applicable.
        /// </summary>
        /// <param name="info"></param>
        public void RegisterHoverText( HoverTextInfo info )
        {
            // One registration per control: a newer entry replaces the old text. The event
            // handlers are detached before being attached, so one set stays per control.
            _hoverTextList.RemoveAll( h => h.Control == info.Control );
            _hoverTextList.Add( info );
            info.Control.MouseEnter -= this.HandleMouseEnter;
            info.Control.MouseLeave -= this.HandleMouseLeave;
            info.Control.Disposed -= this.HandleControlDispose;
            info.Control.MouseEnter += this.HandleMouseEnter;
            info.Control.MouseLeave += this.HandleMouseLeave;
            info.Control.Disposed += this.HandleControlDispose;
        }

        public void ClearHoverText( Control control )
        {
            // Only the mouse handlers are detached; the Disposed handler stays attached, and a
            // later disposal calls back here and finds no entry.
            if( _hoverTextList.Any( h => h.Control == control ) )
            {
                _hoverTextList.RemoveAll( h => h.Control == control );
                control.MouseEnter -= this.HandleMouseEnter;
                control.MouseLeave -= this.HandleMouseLeave;
            }
        }

        private void HandleResize( object sender, EventArgs e )
        {
            // Example: Width 250 gives a workingWidth of 300, while the height is not clamped.
            // With Height 500 and a message box 80 pixels high, the view panel gets 420 and the
            // message box is placed at y 420.
            int workingWidth = Math.Max( _minWidth, Width );
            SuspendDrawing();
            _messageBox.Width = workingWidth;
            if( _viewPanel.Width != workingWidth ) _viewPanel.Width = workingWidth;
            if( _viewPanel.Height != ( Height - _messageBox.Height ) ) _viewPanel.Height = Height - _messageBox.Height;
            _messageBox.Location = new System.Drawing.Point( 0, _viewPanel.Bottom );

            if( _elevationsPanel.Width != _viewPanel.Width ) _elevationsPanel.Width = _viewPanel.Width;
            if( _optionsPanel.Width != _viewPanel.Width ) _optionsPanel.Width = _viewPanel.Width;
            if( _optionsPanel.Location.Y != _elevationsPanel.Bottom ) _optionsPanel.Location = new System.Drawing.Point( 0, _elevationsPanel.Bottom );

            // A client width of zero means no layout has happened yet; skipping that case avoids
            // setting children to a negative width of -8.
            if( _elevationsVerticalFlowLayout != null && _elevationsVerticalFlowLayout.ClientSize.Width > 0 )
            {
                int widthHolder = _elevationsVerticalFlowLayout.ClientSize.Width - 8;
                foreach( Control c in _elevationsVerticalFlowLayout.Controls )
                {
                    if( c.Width != widthHolder ) c.Width = widthHolder;

                    // special changes to make width divisible evenly...
                    if( c is Panel p && p.ClientSize.Width > 0 )
                    {
                        // Each Panel child with a positive client width overwrites this cap, so
                        // the last such child in the flow decides how wide the toggle row may grow
                        // before it wraps.
                        _elevationTogglesLayout.MaximumSize = new System.Drawing.Size( p.ClientSize.Width, int.MaxValue );
                    }
                }
            }

            if( _optionsVerticalFlowLayout != null && _optionsVerticalFlowLayout.ClientSize.Width > 0 )
            {
                // Target width for every row in the options flow; the child controls of any Panel
                // row are stretched to that row's client width.
                int widthHolder = _optionsVerticalFlowLayout.ClientSize.Width - 8;
                foreach( Control c in _optionsVerticalFlowLayout.Controls )
                {
                    if( c.Width != widthHolder ) c.Width = widthHolder;

                    // special changes to make width divisible evenly...
                    if( c is Panel p )
                    {
                        foreach( Control c2 in p.Controls )
                        {
                            if( c2.Width != p.ClientSize.Width )
                            {
                                c2.Width = p.ClientSize.Width;
                            }
                        }
                    }
                }
            }

            // end special
            ResumeDrawing();
        }

        public void HandleMouseEnter( object sender, EventArgs e )
        {
            // Only registered controls change the message, and the first matching entry supplies
            // the header and body.
            if( sender is Control senderControl && _hoverTextList.Any( h => h.Control == senderControl ) )
            {
                HoverTextInfo info = _hoverTextList.First( h => h.Control == senderControl );
                _messageBox.SetHoverMessage( info.Header, info.Body );
            }
        }

        public void HandleMouseLeave( object sender, EventArgs e )
        {
            // Clears the hover message no matter which control the pointer left.
            _messageBox.ClearHoverMessage();
        }

        /// <summary>
        /// Removes lingering hover text registrations after control disposal.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void HandleControlDispose( object sender, EventArgs e )
        {
            // Subscribed in RegisterHoverText, so disposed controls, such as the toggles cleared
            // in OptionsJobDataSet, drop out of _hoverTextList.
            if( sender is Control c )
            {
                ClearHoverText( c );
            }
        }

        public void UpdateElevationToggleText( Guid id )
        {
            // Stops at the first toggle tagged with the ID. The container uses its own
            // abbreviation, and any other ID whose lookup returns null leaves the text unchanged.
            foreach( ToggleButton t in _elevationTogglesLayout.Controls.OfType<ToggleButton>() )
            {
                if( t.Tag is Guid controlId && controlId == id )
                {
                    if( id == _optionManagerControl.OptionsJobData.OptionContainerProperties.ID )
                    {
                        t.Text = _optionManagerControl.OptionsJobData.OptionContainerProperties.Abbreviation;
                    }
                    else
                    {
                        DisplayOptionProperties element = _optionManagerControl.OptionsJobData[id];
                        if( element == null ) break;
                        t.Text = element.Abbreviation;
                    }

                    break;
                }
            }
        }
        #endregion

        #region Elevation Selection controls
        private ToggleButton AddDataboundElevationToggle( string abbreviation, Guid id )
        {
            // The Guid Tag links each toggle to its entry; UpdateElevationToggleText,
            // BindElevationToggles and ElevationToggle_CheckedChanged all read it.
            ToggleButton toggle1 = new ToggleButton( abbreviation, true )
            {
                CheckedBackColor = LormeNixColors.GetColor( LormeNixColors.LormeNixColor.DarkBlue ),
                Tag = id,
                Margin = new Padding( 2 ),
                DisplayStyle = ToggleButtonDisplayStyle.RoundedCorners,
            };
            // The handler runs on every Checked change but ignores the changes made while
            // _handlingUpdates is set.
            toggle1.CheckedChanged += this.ElevationToggle_CheckedChanged;

            HoverTextInfo info = new HoverTextInfo( toggle1, Text( ID.PlanDefinition_Elevation_JobInclusion_HelpHeader ), Text( ID.PlanDefinition_Elevation_JobInclusion_HelpBody ) );
            RegisterHoverText( info );
            _elevationTogglesLayout.Controls.Add( toggle1 );

            return toggle1;
        }

        private void BindElevationToggles()
        {
            // OfType is deferred, so each enumeration below reads the toggles that are present at
            // that moment.
            IEnumerable<ToggleButton> toggleList = _elevationTogglesLayout.Controls.OfType<ToggleButton>();
            if( _elevationFocused )
            {
                // For an elevation focus the toggles are hidden and serve only as state: the
                // focused entry's toggle (the container's when _focusedPlanPart is null) is
                // unchecked, and every other toggle is checked.
                Guid id = _focusedPlanPart?.ID ?? _optionManagerControl.OptionsJobData.OptionContainerProperties.ID;
                _elevationTogglesLayout.Visible = false;
                _elevationEditControl.Visible = true;

                foreach( ToggleButton t in toggleList )
                {
                    if( t.Tag is Guid controlId )
                    {
                        t.Enabled = true;
                        if( controlId == id )
                        {
                            t.Checked = false;
                        }
                        else
                        {
                            t.Checked = true;
                        }
                    }
                }
                return;
            }

            // if we are here, it is a plan part.
            _elevationTogglesLayout.Visible = true;
            _elevationEditControl.Visible = false;

            foreach( ToggleButton t in toggleList )
            {
                if( t.Tag is Guid controlId )
                {
                    // Every toggle is reset to included and enabled before this part's exclusions
                    // are applied, so states from a previously focused part do not carry over.
                    t.Checked = false;
                    t.Enabled = true;
                }
            }

            // Each excluded ID checks its toggle, and IDs without a matching toggle are skipped.
            // Because SetFocusedPlanPart has set _handlingUpdates, these changes are not written
            // back.
            foreach( Guid id in _focusedPlanPart.ExcludeOptions )
            {
                ToggleButton toFind = toggleList.FirstOrDefault( t =>
                {
                    if( t.Tag is Guid controlId )
                    {
                        return controlId == id;
                    }
                    return false;
                } );
                if( toFind != null )
                {
                    toFind.Checked = true;
                }
            }

            PreventExclusionOfLastElevation(); // this will disable a toggle if the condition is met.
        }

        private void PreventExclusionOfLastElevation()
        {
            IEnumerable<ToggleButton> toggleList = _elevationTogglesLayout.Controls.OfType<ToggleButton>();

            // A part that another option depends on cannot change its elevations. Every toggle is
            // disabled and the toggle row gets the explanatory hover text; the text is
            // re-registered on each pass of the loop and replaces itself.
            if( _optionManagerControl.HasDependentOption( _focusedPlanPart ) )
            {
                foreach( ToggleButton toggle in toggleList )
                {
                    toggle.Enabled = false;
                    RegisterHoverText( new HoverTextInfo( _elevationTogglesLayout, Text( ID.PlanDefinition_Elevations_ToggleDisableHeader ), Text( ID.PlanDefinition_Elevations_ToggleDisableBody ) ) );
                }
                return;
            }

            // Rule: at least one elevation must stay included. With 3 toggles and 2 checked, 2 >=
            // 3 - 1, so the one unchecked toggle is disabled; with only 1 checked, the else branch
            // runs.
            int checkedCount = toggleList.Where( t => t.Checked ).Count();
            if( checkedCount >= toggleList.Count() - 1 )
            {
                toggleList.First( t => !t.Checked ).Enabled = false;
                RegisterHoverText( new HoverTextInfo( _elevationTogglesLayout, Text( ID.PlanDefinition_Elevations_ToggleDisableHeader ), Text( ID.PlanDefinition_Elevations_ToggleDisableBody ) ) );
            }
            else
            {
                // Here each toggle's Enabled value is recomputed, so toggles disabled by an
                // earlier pass can become enabled again.
                ClearHoverText( _elevationTogglesLayout );
                foreach( ToggleButton toggle in toggleList )
                {
                    if( toggle.Tag is Guid id )
                    {
                        // The active option's own elevation stays locked; any other toggle is
                        // enabled only when PartsUsedInCombo returns false for that toggle and the
                        // focused part.
                        if( _focusedPlanPart.ElevationID == id && _focusedPlanPart.ID == _optionManagerControl.OptionsJobData.ActiveOptionID )
                        {
                            toggle.Enabled = false;
                            RegisterHoverText( new HoverTextInfo( _elevationTogglesLayout, Text( ID.PlanDefinition_Elevations_ToggleDisableHeader ), Text( ID.PlanDefinition_Elevations_ToggleDisableBody ) ) );
                        }
                        else
                        {
                            toggle.Enabled = !_optionManagerControl.PartsUsedInCombo( id, _focusedPlanPart.ID );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Automatically excludes the elevation if we're editing a plan part, unexcludes it otherwise.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ElevationToggle_CheckedChanged( object sender, EventArgs e )
        {
            // Ignores Checked changes made during binding, so only user clicks reach the data.
            if( _handlingUpdates ) return;

            if( sender is ToggleButton t )
            {
                if( t.Tag is Guid id )
                {
                    // Writes the exclusion to the focused part, its children and the other side,
                    // and notifies InternalDataChanged subscribers if there are any. It then
                    // reapplies the last-elevation rule, which may disable a toggle now that the
                    // counts have changed.
                    InternalSetSelectedPartExclusionState( _focusedPlanPart, id, t.Checked );
                    _optionManagerControl.InternalDataChanged?.Invoke();
                    PreventExclusionOfLastElevation();
                }
            }
        }
        #endregion

        #region Plan Part Selection controls
        private void BindOptionExclusionEditControls()
        {
            // initialize - there are two items on this panel that are always present and should exist exactly once
            if( _optionsVerticalFlowLayout.Controls.Count == 0 )
            {
                // An empty flow means a first bind or a rebuild after Clear. The option editor is
                // created here too, but it is added to the flow only when the focused part's row
                // is reached.
                SetupOptionEditControl();
            }

            // Reset so that indices count again from just after the title and divider.
            _editControlCounter = 1;
            // Top-level entries that are not combos. Non-elevation entries are listed as they are,
            // while each elevation contributes only its children. Where and Append are deferred,
            // so the sequence is evaluated by the OrderBy below.
            IEnumerable<DisplayOptionProperties> optionFamilies = _optionManagerControl.OptionsJobData.OfType<DisplayOptionProperties>().Where( opt => opt.ContainedProperties.IsOptionCombo == false );
            IEnumerable<DisplayOptionProperties> optionList = optionFamilies.Where( opt => opt.ContainedProperties.IsElevation == false );
            IEnumerable<DisplayOptionProperties> elevationsOptionFamilies = optionFamilies.Where( o => o.ContainedProperties.IsElevation == true );
            foreach( DisplayOptionProperties subList in elevationsOptionFamilies )
            {
                foreach( DisplayOptionProperties o in subList.OfType<DisplayOptionProperties>().OrderBy( o => o.OptionName ) )
                {
                    optionList = optionList.Append( o );
                }
            }

            // The editor is taken out so that it reappears only where
            // RecursivelyBindOptionExclusionControls meets the focused part's ID.
            if( _optionsVerticalFlowLayout.Controls.Contains( _optionEditControl ) )
            {
                _optionsVerticalFlowLayout.Controls.Remove( _optionEditControl );
            }
            if( _elevationFocused == false )
            {
                _optionEditControl.BindOptionEditProperties( _focusedPlanPart );
            }

            // Top-level rows are sorted by OptionName at depth 0, and children follow their parent
            // in their own enumeration order.
            RecursivelyBindOptionExclusionControls( optionList.OrderBy( opt => opt.OptionName ), 0 );
        }

        private void SetupOptionEditControl()
        {
            // The bold font belongs to the title label and is disposed with it, which happens when
            // OptionsJobDataSet clears and disposes the flow's children.
            Font boldFont = new Font( this.Font, FontStyle.Bold );
            Label titleLabel = new Label()
            {
                Text = Text( ID.PlanDefinitionLabel_OptionsToggle ),
                Font = boldFont,
                Height = 22,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                Width = _optionsVerticalFlowLayout.Width - _widthPadding,
                Margin = new Padding( 2, 2, 2, 0 ),
                AutoSize = false,
            };
            titleLabel.Disposed += ( s, e ) => boldFont.Dispose();
            _optionsVerticalFlowLayout.Controls.Add( titleLabel );

            Panel titleDivider = new Panel()
            {
                Height = 1,
                BackColor = System.Drawing.Color.DarkGray,
                Margin = new Padding( 2 ),
                Width = _optionsVerticalFlowLayout.Width - _widthPadding,
                AutoSize = false,
            };
            _optionsVerticalFlowLayout.Controls.Add( titleDivider );

            // Not added here; RecursivelyBindOptionExclusionControls inserts it at the focused
            // part's index. Its width is set once from the current client width.
            _optionEditControl = new OptionEditControl( _optionManagerControl, this );
            _optionEditControl.Width = _optionsVerticalFlowLayout.ClientSize.Width - 4;
        }

        /// <summary>
        /// Method for dynamically binding <see cref="OptionExclusionControl"/> to the display.
        /// </summary>
        /// <param name="parentOption"></param>
        /// <param name="depth"></param>
        private void RecursivelyBindOptionExclusionControls( IEnumerable<DisplayOptionProperties> parentOption, int depth )
        {
            // Example with a fresh flow (title at 0, divider at 1, counter at 1) and options A, B
            // (focused) and C, none with existing rows: A goes to 2 with its divider at 3, the
            // editor to 4, and C to 5 with its divider at 6.
            foreach( DisplayOptionProperties option in parentOption )
            {
                // Advanced before placement, so this entry's index is one past the last slot used.
                _editControlCounter++;
                // The option editor has no Tag, so only exclusion rows are found here.
                var childControlLocation = FindControlByGuidTag( _optionsVerticalFlowLayout.Controls, option.ID );

                // if it's the is focused one, it needs to be both be present, but have special characteristics
                if( option.ID == _focusedPlanPart?.ID )
                {
                    // if it already exists (from earlier bindings), remove it and add a divider
                    if( childControlLocation >= 0 && _optionsVerticalFlowLayout.Controls[childControlLocation] is OptionExclusionControl toRemove && toRemove.Tag is Guid ptoRemId && ptoRemId == option.ID )
                    {
                        // Removing twice at the same index drops the row and the divider that
                        // follows it; the editor then takes that single slot, with no divider.
                        _optionsVerticalFlowLayout.Controls.RemoveAt( childControlLocation );
                        _optionsVerticalFlowLayout.Controls.RemoveAt( childControlLocation );
                    }

                    _optionsVerticalFlowLayout.Controls.Add( _optionEditControl );
                    // An existing row's index is reused; otherwise the editor goes at the running
                    // counter, which it advances by one only.
                    int elevationEditLocation = childControlLocation < 0 ? _editControlCounter : childControlLocation;
                    _optionsVerticalFlowLayout.Controls.SetChildIndex( _optionEditControl, elevationEditLocation );
                    RecursivelyBindOptionExclusionControls( option.OfType<DisplayOptionProperties>(), depth + 1 );
                    continue; // note that this continues outside of the "normal" condition, but we still need to ensure controls are bound
                }

                // find the proper control already in the list
                if( childControlLocation >= 0 && _optionsVerticalFlowLayout.Controls[childControlLocation] is OptionExclusionControl oec )
                {
                    // Existing rows are only refreshed, not moved, so they keep the order they
                    // were first built in until SortOptionExclusionAndEditControls clears them.
                    oec.UpdateExclusionState( _focusedPlanPart );
                    _editControlCounter++; // still both the control, and the divider count
                }
                else // a control needs to be constructed for the given dap
                {
                    // Receives the recursion depth; its Guid Tag lets later binds find and reuse
                    // the row.
                    OptionExclusionControl soloOption = new OptionExclusionControl( _optionManagerControl, option, this, depth )
                    {
                        Dock = DockStyle.Top,
                        Anchor = AnchorStyles.Left | AnchorStyles.Right,
                        Width = _optionsVerticalFlowLayout.ClientSize.Width - 4
                    };
                    soloOption.UpdateExclusionState( _focusedPlanPart );
                    soloOption.Tag = option.ID;

                    _optionsVerticalFlowLayout.Controls.Add( soloOption );
                    // The row takes the current counter index and its divider the next one,
                    // keeping the two-slot pattern that the counter relies on.
                    _optionsVerticalFlowLayout.Controls.SetChildIndex( soloOption, _editControlCounter );
                    _editControlCounter++;
                    Panel controlDivider = new Panel()
                    {
                        Height = 1,
                        BackColor = System.Drawing.Color.DarkGray,
                        Margin = new Padding( 2 ),
                        Width = _optionsVerticalFlowLayout.Width - _widthPadding,
                        AutoSize = false,
                    };
                    _optionsVerticalFlowLayout.Controls.Add( controlDivider );
                    _optionsVerticalFlowLayout.Controls.SetChildIndex( controlDivider, _editControlCounter );
                }

                // finally, recursively hit all children
                RecursivelyBindOptionExclusionControls( option.OfType<DisplayOptionProperties>(), depth + 1 );
            }
        }

        /// <summary>
        /// Used to internally manage exclusion updates - including charting option families in a flip flop fashion.
        /// </summary>
        /// <param name="planPart">options</param>
        /// <param name="toExclude">options</param>
        /// <param name="exclude">options</param>
        private void InternalSetSelectedPartExclusionState( DisplayOptionProperties planPart, Guid toExclude, bool exclude )
        {
            // Exclusion is stored on both sides: excluding E from part P adds E to P's list and,
            // if E is found, P to E's list. Including removes both entries.
            if( exclude )
            {
                planPart.ExcludeOptions.AddUnique( toExclude );
                DisplayOptionProperties toFix = _optionManagerControl.OptionsJobData[toExclude];
                if( toFix != null )
                    toFix.ExcludeOptions.AddUnique( planPart.ID );
            }
            else
            {
                planPart.ExcludeOptions.Remove( toExclude );
                // An entry that cannot be found is skipped by the null-conditional.
                _optionManagerControl.OptionsJobData[toExclude]?.ExcludeOptions.Remove( planPart.ID );
            }

            // The same change is applied down through the part's children. Example: excluding E
            // from P, which has children P1 and P2, puts E in all three lists and puts P, P1 and
            // P2 in E's list.
            foreach( DisplayOptionProperties child in planPart.OfType<DisplayOptionProperties>() )
            {
                InternalSetSelectedPartExclusionState( child, toExclude, exclude );
            }
        }
        #endregion
    }
}
