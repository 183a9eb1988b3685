/*
 * A modal dialog that builds a grid of junction template names the job cannot resolve and lets the
 * user choose a replacement for each one from the junction library. One constructor sets up
 * mapping mode, which collects old names from junctions, wall properties and outer stud properties
 * and pre-fills each row from JunctionMapper. The other sets up substitution mode, which collects
 * names JunctionCleanup flags as needing substitution and offers to keep them temporarily, add
 * them to the library permanently, or substitute them. The grid is filled on Load, or directly by
 * the public methods when no dialog is shown. Results go back through JunctionMapper and the
 * dialog result.
 */
namespace Daldaren.Entity
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Daldaren.LocalizedStrings;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;
    using Daldaren.Shared.DisplayProperties;

    public class JunctionSubstitution : Form
    {
        #region Private Fields

        private List<IWoodWall> wallsInJob;
        /// <summary>
        /// Lazily built cache behind KnownJunctionNames; it feeds the choices in the replacement
        /// combo column.
        /// </summary>
        private List<string> knownJunctionNames;
        /// <summary>
        /// Old names shown one per grid row, in row order. MapJunctions also uses it as a filter,
        /// so a name removed from it is no longer mapped.
        /// </summary>
        private List<string> unknownJunctionNames;
        private IJobPortalEx currentJobPortal;
        private IManageSchemeTemplate schemeTemplateManager;
        private System.Windows.Forms.Button tempAddButton;
        private System.Windows.Forms.Button permAddButton;
        private System.Windows.Forms.Button substituteButton;
        /// <summary>
        /// Set only by the substitution-mode constructor; it makes PopulateDataGrid collect names
        /// with PopulateJunctionsToSubstitute instead of PopulateJunctionsToMap.
        /// </summary>
        private bool doingSubstitution;
        private System.Windows.Forms.DataGridView junctionGrid;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.CheckBox lockCheckBox;
        private System.Windows.Forms.PictureBox ErrorPictureBox;
        private System.Windows.Forms.Label warningLabel;
        private System.Windows.Forms.Label selectionLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn OldJunctions;
        private System.Windows.Forms.DataGridViewComboBoxColumn NewJunctions;
        private System.Windows.Forms.DataGridViewImageColumn Picture;
        private System.ComponentModel.IContainer components;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Mapping mode: the three substitution buttons are hidden, so OK is the only way to
        /// finish, and the lock checkbox (checked by default) stays visible.
        /// </summary>
        public JunctionSubstitution(List<IWoodWall> allWallsInJob, IJobPortalEx jobPortal, IManageSchemeTemplate templateManager)
        {
            this.InitializeComponent();
            this.AddEventHandlers();
            this.wallsInJob = allWallsInJob;
            this.currentJobPortal = jobPortal;
            this.schemeTemplateManager = templateManager;
            this.ErrorPictureBox.Image = ImageArchiveCustom.GetImage("junctions.SubstitutionWarning.png");
            // Setting LockJunctions to true matches the checkbox's designer default of checked.
            // Clearing mappings before loading the system ones means each row's initial value
            // comes only from system mappings, not from a previous run.
            JunctionMapper.LockJunctions = true;
            JunctionMapper.ClearCurrentMappings();
            JunctionMapper.SetUpSystemMappings();
            this.okButton.Enabled = true;
            this.tempAddButton.Visible = false;
            this.permAddButton.Visible = false;
            this.substituteButton.Visible = false;
            this.warningLabel.Text = Strings.Text(Strings.ID.JunctionSubstitutionInstructionsAll);
            this.selectionLabel.Text = Strings.Text(Strings.ID.JunctionSubstitutionSelection);
            this.OldJunctions.HeaderText = Strings.Text(Strings.ID.JunctionSubstitutionOldJunction);
            this.NewJunctions.HeaderText = Strings.Text(Strings.ID.JunctionSubstitutionNewJunction);
            this.Text = Strings.Text(Strings.ID.JunctionSubstitutionTitle);
            this.okButton.Text = Strings.Text(Strings.ID.DialogButtonAccept);
        }

        #endregion Public Constructors

        #region Private Properties

        /// <summary>
        /// The first entry is the localized "none" text, followed by every junction name in the
        /// job's junction library. The list is built once and then reused.
        /// </summary>
        List<string> KnownJunctionNames
        {
            get
            {
                if (this.knownJunctionNames == null)
                {
                    this.knownJunctionNames = new List<string>();
                    this.knownJunctionNames.Add(Strings.Text(Strings.ID.WallProperiesItemNone));
                    JunctionSimulatorTemplateCollection jsc = currentJobPortal.Job.CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;
                    foreach (JunctionSimulatorTemplateProperties prop in jsc)
                    {
                        this.knownJunctionNames.Add(prop.JunctionName);
                    }
                }
                return this.knownJunctionNames;
            }
        }

        #endregion Private Properties
        #region Public Methods

        /// <summary>
        /// Substitution mode: OK starts disabled and the grid is read-only, and only
        /// substituteButton turns them on. The Do Not Substitute and Permanently Add buttons keep
        /// their designer visibility.
        /// </summary>
        public JunctionSubstitution(IJobPortalEx jobPortal)
        {
            this.InitializeComponent();
            this.AddEventHandlers();
            this.currentJobPortal = jobPortal;
            this.ErrorPictureBox.Image = ImageArchiveCustom.GetImage("junctions.SubstitutionWarning.png");
            // The lock option does not apply here, so LockJunctions is turned off and its checkbox
            // is hidden.
            JunctionMapper.LockJunctions = false;
            this.okButton.Visible = true;
            this.okButton.Enabled = false;
            this.lockCheckBox.Visible = false;
            this.selectionLabel.Visible = false;
            this.doingSubstitution = true;
            this.warningLabel.Text = Strings.Text(Strings.ID.JunctionSubstitutionInstructionsMissing);
            this.Text = Strings.Text(Strings.ID.JunctionSubstitutionTitleMissing);
            this.OldJunctions.HeaderText = Strings.Text(Strings.ID.JunctionSubstitutionTemplateName);
            this.NewJunctions.HeaderText = Strings.Text(Strings.ID.JunctionSubstitutionSubstitutionTemplate);
            this.junctionGrid.Enabled = false;
            this.okButton.Text = Strings.Text(Strings.ID.SolutionVIewDialogOK);
        }

        #endregion Public Methods

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Besides the layout, this wires Load to PopulateDataGrid so the rows fill when the form
        /// is shown. The OK and checkbox handlers are attached separately in AddEventHandlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.junctionGrid = new System.Windows.Forms.DataGridView();
            this.OldJunctions = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NewJunctions = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Picture = new System.Windows.Forms.DataGridViewImageColumn();
            this.okButton = new System.Windows.Forms.Button();
            this.lockCheckBox = new System.Windows.Forms.CheckBox();
            this.warningLabel = new System.Windows.Forms.Label();
            this.selectionLabel = new System.Windows.Forms.Label();
            this.ErrorPictureBox = new System.Windows.Forms.PictureBox();
            this.tempAddButton = new System.Windows.Forms.Button();
            this.permAddButton = new System.Windows.Forms.Button();
            this.substituteButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.junctionGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // junctionGrid
            // 
            this.junctionGrid.AllowUserToAddRows = false;
            this.junctionGrid.AllowUserToDeleteRows = false;
            this.junctionGrid.AllowUserToResizeRows = false;
            this.junctionGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.junctionGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.OldJunctions,
            this.NewJunctions,
            this.Picture});
            this.junctionGrid.Location = new System.Drawing.Point(12, 135);
            this.junctionGrid.Name = "junctionGrid";
            this.junctionGrid.RowHeadersVisible = false;
            this.junctionGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.junctionGrid.Size = new System.Drawing.Size(432, 331);
            this.junctionGrid.TabIndex = 0;
            this.junctionGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            this.junctionGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
            // 
            // OldJunctions
            // 
            this.OldJunctions.HeaderText = "Old Junction";
            this.OldJunctions.Name = "OldJunctions";
            this.OldJunctions.ReadOnly = true;
            this.OldJunctions.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.OldJunctions.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.OldJunctions.Width = 200;
            // 
            // NewJunctions
            // 
            this.NewJunctions.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.NewJunctions.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.NewJunctions.HeaderText = "New Junction";
            this.NewJunctions.MaxDropDownItems = 25;
            this.NewJunctions.Name = "NewJunctions";
            this.NewJunctions.Width = 200;
            // 
            // Picture
            // 
            this.Picture.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Picture.HeaderText = "";
            this.Picture.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.Picture.Name = "Picture";
            this.Picture.ReadOnly = true;
            this.Picture.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(355, 477);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(92, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "Map Junctions";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // lockCheckBox
            // 
            this.lockCheckBox.AutoSize = true;
            this.lockCheckBox.Checked = true;
            this.lockCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.lockCheckBox.Location = new System.Drawing.Point(15, 481);
            this.lockCheckBox.Name = "lockCheckBox";
            this.lockCheckBox.Size = new System.Drawing.Size(280, 17);
            this.lockCheckBox.TabIndex = 2;
            this.lockCheckBox.Text = "Do Not Re-Fabricate Existing Junctions After Mapping";
            this.lockCheckBox.UseVisualStyleBackColor = true;
            // 
            // warningLabel
            // 
            this.warningLabel.Location = new System.Drawing.Point(86, 12);
            this.warningLabel.Name = "warningLabel";
            this.warningLabel.Size = new System.Drawing.Size(358, 91);
            this.warningLabel.TabIndex = 4;
            // 
            // selectionLabel
            // 
            this.selectionLabel.Location = new System.Drawing.Point(12, 88);
            this.selectionLabel.Name = "selectionLabel";
            this.selectionLabel.Size = new System.Drawing.Size(432, 33);
            this.selectionLabel.TabIndex = 6;
            // 
            // ErrorPictureBox
            // 
            this.ErrorPictureBox.Location = new System.Drawing.Point(12, 12);
            this.ErrorPictureBox.Name = "ErrorPictureBox";
            this.ErrorPictureBox.Size = new System.Drawing.Size(68, 57);
            this.ErrorPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ErrorPictureBox.TabIndex = 3;
            this.ErrorPictureBox.TabStop = false;
            // 
            // tempAddButton
            // 
            this.tempAddButton.Location = new System.Drawing.Point(33, 106);
            this.tempAddButton.Name = "tempAddButton";
            this.tempAddButton.Size = new System.Drawing.Size(105, 23);
            this.tempAddButton.TabIndex = 7;
            this.tempAddButton.Text = "Do Not Substitute";
            this.tempAddButton.UseVisualStyleBackColor = true;
            this.tempAddButton.Click += new System.EventHandler(this.tempAddButton_Click);
            // 
            // permAddButton
            // 
            this.permAddButton.Location = new System.Drawing.Point(181, 106);
            this.permAddButton.Name = "permAddButton";
            this.permAddButton.Size = new System.Drawing.Size(99, 23);
            this.permAddButton.TabIndex = 8;
            this.permAddButton.Text = "Permanently Add";
            this.permAddButton.UseVisualStyleBackColor = true;
            this.permAddButton.Click += new System.EventHandler(this.permAddButton_Click);
            // 
            // substituteButton
            // 
            this.substituteButton.Location = new System.Drawing.Point(323, 106);
            this.substituteButton.Name = "substituteButton";
            this.substituteButton.Size = new System.Drawing.Size(92, 23);
            this.substituteButton.TabIndex = 9;
            this.substituteButton.Text = "Substitute";
            this.substituteButton.UseVisualStyleBackColor = true;
            this.substituteButton.Click += new System.EventHandler(this.substituteButton_Click);
            // 
            // JunctionSubstitution
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(456, 509);
            this.ControlBox = false;
            this.Controls.Add(this.substituteButton);
            this.Controls.Add(this.permAddButton);
            this.Controls.Add(this.tempAddButton);
            this.Controls.Add(this.selectionLabel);
            this.Controls.Add(this.warningLabel);
            this.Controls.Add(this.ErrorPictureBox);
            this.Controls.Add(this.lockCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.junctionGrid);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JunctionSubstitution";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.PopulateDataGrid);
            ((System.ComponentModel.ISupportInitialize)(this.junctionGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// OK writes the grid's choices to JunctionMapper and closes with DialogResult.OK.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            this.MapJunctions(true);
        }

        /// <summary>
        /// Walks every grid row and records old name to chosen name in JunctionMapper. Rows whose
        /// old name has left unknownJunctionNames are skipped. An existing mapping is replaced only
        /// when the grid value differs: if A is mapped to X and the row still shows X, nothing
        /// changes; if it shows Y, the A mapping is removed and A to Y is set.
        /// </summary>
        private void MapJunctions(bool closeDialog)
        {
            int rowCount = this.junctionGrid.RowCount;
            for (int row = 0; row < rowCount; row++)
            {
                DataGridViewRow thisRow = this.junctionGrid.Rows[row];
                string oldName = thisRow.Cells[0].Value as string;
                string newName = thisRow.Cells[1].Value as string;
                // Names handled elsewhere, such as those just added as temporary or permanent
                // templates, are removed from the list and must not be mapped.
                if (!this.unknownJunctionNames.Contains(oldName))
                {
                    continue;
                }
                bool changeMapping = true;

                // Check to see if we edited the mapping.  If we did, clear the old one out first.
                if (JunctionMapper.IsMapped(oldName))
                {
                    changeMapping = false;
                    if (JunctionMapper.GetMapping(oldName) != newName)
                    {
                        JunctionMapper.RemoveMapping(oldName);
                        changeMapping = true;
                    }
                }
                if (changeMapping)
                {
                    JunctionMapper.SetCustomMapping(oldName, newName);
                }
            }

            // The non-UI callers pass false so the form is neither closed nor given an OK result.
            if (closeDialog)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Applies the checkbox at once, so the setting holds even when the dialog ends without OK.
        /// </summary>
        private void lockCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            JunctionMapper.LockJunctions = this.lockCheckBox.Checked;
        }

        /// <summary>
        /// Stops the grid from throwing when a combo cell's value is not among its items, for
        /// example a mapped name missing from the library list.
        /// </summary>
        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        /// <summary>
        /// Fills the grid and applies its pre-filled mappings without showing the dialog, so each
        /// unknown name keeps whatever JunctionMapper already returns for it.
        /// </summary>
        public void SetupViewerDefaultMappings()
        {
            this.PopulateDataGrid(null, null);
            this.MapJunctions(false);
        }

        private void AddEventHandlers()
        {
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.lockCheckBox.CheckedChanged += new EventHandler(this.lockCheckBox_CheckedChanged);
        }

        /// <summary>
        /// When the user starts editing the single selected row, its picture switches to the mapped
        /// icon to show the row now has a choice.
        /// </summary>
        private void dataGridView1_CurrentCellDirtyStateChanged(Object sender, EventArgs e)
        {
            if (this.junctionGrid.SelectedRows.Count == 1)
            {
                this.junctionGrid.SelectedRows[0].Cells[2].Value = ImageArchiveCustom.GetImage("junctions.AutomaticMap.png");
            }
        }

        /// <summary>
        /// Runs on Load and from the public entry points. Names are collected first so the
        /// emptiness check and row creation see the final list.
        /// </summary>
        private void PopulateDataGrid(object sender, EventArgs e)
        {
            if (this.doingSubstitution)
            {
                PopulateJunctionsToSubstitute();
            }
            else
            {
                this.PopulateJunctionsToMap();
            }

            // With nothing to map or substitute, the dialog ends with Cancel instead of showing an
            // empty grid.
            if (this.unknownJunctionNames.Count == 0)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }

            // Every library name becomes a choice in each row's combo cell.
            foreach (string name in this.KnownJunctionNames)
            {
                this.NewJunctions.Items.Add(name);
            }

            foreach (string name in this.unknownJunctionNames)
            {
                this.junctionGrid.Rows.Add();
                DataGridViewRow row = this.junctionGrid.Rows[this.junctionGrid.Rows.Count - 1];
                row.Cells[0].Value = name;
                // Pre-selects the current mapping, if any. The icon shows whether the name was
                // already mapped.
                row.Cells[1].Value = JunctionMapper.GetMapping(name);

                row.Cells[2].Value = JunctionMapper.IsMapped(name) ? ImageArchiveCustom.GetImage("junctions.AutomaticMap.png")
                                                                   : ImageArchiveCustom.GetImage("junctions.NotAutomaticMap.png");
            }
        }

        /// <summary>
        /// Collects unknown names only once per form, because the list is kept after the first
        /// call. Old junction names come first, then wall corner, mid-break and tee templates, then
        /// outer stud angle, free and square ends, with each name added only the first time it
        /// appears.
        /// </summary>
        private void PopulateJunctionsToMap()
        {
            if (this.unknownJunctionNames == null)
            {
                this.unknownJunctionNames = new List<string>();
                IEnumerable<Junction> unknownJunctions = JunctionCleanup.GetJunctionsForMappingForJob(this.currentJobPortal.Job);
                foreach (Junction junction in unknownJunctions)
                {
                    if (!this.unknownJunctionNames.Contains(junction.OldJunctionName))
                    {
                        this.unknownJunctionNames.Add(junction.OldJunctionName);
                    }
                }

                IEnumerable<WoodWallProperties> unknownWallProperties = JunctionCleanup.GetWallPropertiesForMappingToReplace(this.currentJobPortal.Job);
                foreach (WoodWallProperties prop in unknownWallProperties)
                {
                    if (!this.unknownJunctionNames.Contains(prop.OldCornerTemplate))
                    {
                        this.unknownJunctionNames.Add(prop.OldCornerTemplate);
                    }
                    if (!this.unknownJunctionNames.Contains(prop.OldMidBreakTemplate))
                    {
                        this.unknownJunctionNames.Add(prop.OldMidBreakTemplate);
                    }
                    if (!this.unknownJunctionNames.Contains(prop.OldTeeTemplate))
                    {
                        this.unknownJunctionNames.Add(prop.OldTeeTemplate);
                    }
                }

                IEnumerable<OuterStudProperties> unknownOSProperties = JunctionCleanup.GetOuterStudPropertiesForMappingToReplace(this.currentJobPortal.Job);
                foreach (OuterStudProperties prop in unknownOSProperties)
                {
                    if (!this.unknownJunctionNames.Contains(prop.OldAngleEnd))
                    {
                        this.unknownJunctionNames.Add(prop.OldAngleEnd);
                    }
                    if (!this.unknownJunctionNames.Contains(prop.OldFreeEnd))
                    {
                        this.unknownJunctionNames.Add(prop.OldFreeEnd);
                    }
                    if (!this.unknownJunctionNames.Contains(prop.OldSquareEnd))
                    {
                        this.unknownJunctionNames.Add(prop.OldSquareEnd);
                    }
                }

                // After the duplicate checks, empty names are shown as the localized "none" text,
                // and list order is kept. For example, a wall with an empty old tee template gives
                // a "none" row.
                List<string> listOfNames = new List<string>(this.unknownJunctionNames);
                this.unknownJunctionNames.Clear();
                foreach (string name in listOfNames)
                {
                    string name2 = (name == string.Empty) ? Strings.Text(Strings.ID.WallProperiesItemNone)
                                                                                              : name;
                    this.unknownJunctionNames.Add(name2);
                }
            }
        }

        /// <summary>
        /// Rebuilds the list on each call: first the cached template names of junctions needing
        /// substitution, then any wall or outer stud template selections that the job library
        /// cannot resolve.
        /// </summary>
        private void PopulateJunctionsToSubstitute()
        {
            JunctionSimulatorTemplateCollection jsc = currentJobPortal.Job.CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;
            this.unknownJunctionNames = new List<string>();
            foreach (IJunction junction in JunctionCleanup.JunctionsNeedSubstituted)
            {
                string name = junction.Properties.CachedJunctionTemplate.JunctionProperties.JunctionName;
                if (!this.unknownJunctionNames.Contains(name))
                {
                    this.unknownJunctionNames.Add(name);
                }
            }

            // Five selections are checked for each wall and three for each outer stud, all through
            // the same filter.
            foreach (WoodWallProperties wwProps in JunctionCleanup.WallPropertiesNeedSubstituted)
            {
                // Check the "Selected" string.
                this.AddUnknownJunctionSelection(wwProps.TeeTemplateSelection, jsc);
                this.AddUnknownJunctionSelection(wwProps.CornerTemplateSelection, jsc);
                this.AddUnknownJunctionSelection(wwProps.MidBreakTemplateSelection, jsc);
                this.AddUnknownJunctionSelection(wwProps.SideBreakTemplateSelection, jsc);
                this.AddUnknownJunctionSelection(wwProps.AlternateLadderTemplateSelection, jsc);
            }

            foreach (OuterStudProperties osProps in JunctionCleanup.OuterStudPropertiesNeedSubstituted)
            {
                // Check the "Selected" string.
                this.AddUnknownJunctionSelection(osProps.FreeEndSubComponentSelection, jsc);
                this.AddUnknownJunctionSelection(osProps.AngleEndSubComponentSelection, jsc);
                this.AddUnknownJunctionSelection(osProps.SquareEndSubComponentSelection, jsc);
            }
        }

        /// <summary>
        /// Adds the selected name only if it is present, not empty, not the "none" text, not
        /// resolvable in the given library collection, and not already listed.
        /// </summary>
        private void AddUnknownJunctionSelection(JunctionTemplateSelection selection, JunctionSimulatorTemplateCollection libCollection)
        {
            if ((selection != null) && (selection.SelectedTemplate != string.Empty)
                    && (selection.SelectedTemplate != Strings.Text(Strings.ID.WallProperiesItemNone))
                    && (selection.Template(libCollection) == null) && !this.unknownJunctionNames.Contains(selection.SelectedTemplate))
            {
                this.unknownJunctionNames.Add(selection.SelectedTemplate);
            }
        }

        /// <summary>
        /// Lets callers apply the Do Not Substitute choice without showing the dialog; the outcome
        /// is read from DialogResult.
        /// </summary>
        public void DoNotSubstituteJunctions()
        {
            this.PopulateDataGrid(null, null);
            this.DoNotSubstituteJunctionsGridHandled();
        }

        /// <summary>
        /// Each junction whose cached template name is still listed gets that template registered
        /// temporarily, and the name is removed from the list. Names left over from wall or outer
        /// stud selections are then mapped from the grid. For example, if the list is [A, B] with A
        /// from a junction and B from a wall selection, A is added temporarily and B is mapped,
        /// giving Yes.
        /// </summary>
        private void DoNotSubstituteJunctionsGridHandled()
        {
            foreach (IJunction junction in JunctionCleanup.JunctionsNeedSubstituted)
            {
                string name = junction.Properties.CachedJunctionTemplate.JunctionProperties.JunctionName;
                if (this.unknownJunctionNames.Contains(name))
                {
                    JunctionTemplateSelection.AddTemporaryTemplate(junction.Properties.CachedJunctionTemplate.JunctionProperties);
                    this.unknownJunctionNames.Remove(name);
                }
            }


            // Yes means some names still needed mapping; Ignore means every name was covered by
            // temporary templates.
            if (this.unknownJunctionNames.Count > 0)
            {
                this.MapJunctions(false);
                this.DialogResult = DialogResult.Yes;
            }
            else
            {
                this.DialogResult = DialogResult.Ignore;
            }
        }

        /// <summary>
        /// Close is needed here because the handler runs from a button click rather than a preset
        /// dialog result.
        /// </summary>
        private void tempAddButton_Click(object sender, EventArgs e)
        {
            this.DoNotSubstituteJunctionsGridHandled();
            this.Close();
        }

        /// <summary>
        /// Works like Do Not Substitute, except the cached templates are added to the job's
        /// junction library and saved, so they stay available beyond this run.
        /// </summary>
        private void permAddButton_Click(object sender, EventArgs e)
        {
            JunctionSimulatorTemplateCollection jsc = currentJobPortal.Job.CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;
            foreach (IJunction junction in JunctionCleanup.JunctionsNeedSubstituted)
            {
                string name = junction.Properties.CachedJunctionTemplate.JunctionProperties.JunctionName;
                if (this.unknownJunctionNames.Contains(name))
                {
                    jsc.Add(junction.Properties.CachedJunctionTemplate.JunctionProperties);
                    this.unknownJunctionNames.Remove(name);
                }
            }

            // The library is rebuilt from the collection after the additions, and the job's
            // facility accessor is set on it before saving.
            JunctionSimulatorLibrary library = new JunctionSimulatorLibrary(jsc);
            library.RecursivelySetFacilityAccessor(this.currentJobPortal.Job.FacilityAccessor);
            this.currentJobPortal.Job.SaveToLibrary(library);

            // Same outcome rule as Do Not Substitute: Yes when names remain and were mapped,
            // otherwise Ignore.
            if (this.unknownJunctionNames.Count > 0)
            {
                this.MapJunctions(false);
                this.DialogResult = DialogResult.Yes;
            }
            else
            {
                this.DialogResult = DialogResult.Ignore;
            }
            this.Close();
        }

        /// <summary>
        /// Switches to manual substitution: the other choices are locked out, and the grid and OK
        /// are enabled so the user picks replacements and then confirms through MapJunctions.
        /// </summary>
        private void substituteButton_Click(object sender, EventArgs e)
        {
            this.tempAddButton.Enabled = false;
            this.substituteButton.Enabled = false;
            this.permAddButton.Enabled = false;
            this.okButton.Enabled = true;
            this.junctionGrid.Enabled = true;
        }
        #endregion Private Methods
    }
}
