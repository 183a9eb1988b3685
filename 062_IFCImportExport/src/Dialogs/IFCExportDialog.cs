/*
 * A Windows Forms dialog collects IFC export settings: target file, schema, units, truss and wall
 * level of detail, hidden-object filter, visibility scheme and properties scheme. The constructor
 * turns the available LOD lists into option arrays, fills every combo box and selects the stored
 * values, and OnLoad then stacks the optional rows and sizes the window. Each option is wrapped in
 * SelectionValue so the combo shows a localized name while holding the enum value, and
 * GetValueIndex maps stored values back to combo indexes. Row visibility depends on license checks
 * and on current selections, and it is recomputed when the visibility or LOD selection changes,
 * but not while _initializing is set. Export copies every selection back into the display
 * properties object passed to the constructor and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Daldaren.Shared;
using LormeNix.AddIn.Resources.IFC;
using static LormeNix.Utilities.EnumDataExtractor;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using LormeNix.DisplayProperties;
using Daldaren.Security;
using IFCImportExport.Dialogs.Properties;
using Daldaren.Shared.DisplayProperties.Favorites;

namespace IFCImportExport.Dialogs
{
    public class IFCExportDialog : Daldaren.Shared.DesignedDialogs.DialogFormBase
    {
        /// <summary>
        /// Pairs a value with its display text; ToString returns Name, so a ComboBox holding these
        /// items shows the text. GetValueIndex matches items only when the type argument is exactly
        /// the same.
        /// </summary>
        private struct SelectionValue<t>
        {
            public t Value;
            public string Name;

            public SelectionValue(t value, string name)
            {
                Value = value;
                Name = name;
            }

            public override string ToString() { return Name; }
        }

        /// <summary>
        /// Stays true until the constructor finishes, so setting SelectedIndex in SetUpPickerValues
        /// does not run the relayout handler; the first layout happens in OnLoad instead.
        /// </summary>
        private bool _initializing = true;

        private object[] avalibleTrussLODSelections;
        private object[] AvalibleTrussLODSelections => avalibleTrussLODSelections;
        /// <summary>
        /// Reads the option array rather than the combo items; both are in the same order because
        /// the items are added from this array. Gives Unknown when nothing is selected.
        /// </summary>
        public IFCLOD SelectedTrussLOD => GetLODFromArrayIndex(AvalibleTrussLODSelections, TrussLODSelect.SelectedIndex);

        private object[] avalibleWallLODSelections;
        private object[] AvalibleWallLODSelections => avalibleWallLODSelections;
        public IFCLOD SelectedWallLOD => GetLODFromArrayIndex(AvalibleWallLODSelections, WallPanelLODSelect.SelectedIndex);

        public string SelectedFilePath => FileName.Text;
        /// <summary>
        /// Assigned after SetUpPickerValues runs, which uses the constructor parameter directly;
        /// Okay_Click writes the results into this same object.
        /// </summary>
        DisplayIFCExportDialogProperties displayProperties;

        public IFCExportDialog(DisplayIFCExportDialogProperties displayProperties) : base(displayProperties)
        {
            // Order matters: controls must exist before their labels are set, and both LOD arrays
            // must be built before SetUpPickerValues adds them to the combo boxes.
            _initializing = true;
            InitializeComponent();
            InitializeExternalData();

            SetupAvalibleTrussLODSelections(displayProperties.AvailableOptions.AvailableTrussLODs);

            SetupAvalibleWallLODSelections(displayProperties.AvailableOptions.AvailableWallLODs);

            SetUpPickerValues(displayProperties);

            this.displayProperties = displayProperties;

            _initializing = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Runs before base.OnLoad, so rows are already placed and the window already sized
            // when Load handlers run.
            this.UpdateDynamicControlVisibility();
            base.OnLoad(e);
        }

        private void InitializeExternalData()
        {
            Icon = ImageArchiveCustom.GetCommonIcon(@"ifc.export.ico");
            this.FileNameLabel.Text = AddInStrings.Text(IFCStrings.excel_export_label_FileName);

            SetLabelText(this.IFCSchemaLabel,      AddInStrings.Text(IFCStrings.excel_export_label_IFCSchema), AddInStrings.Text(IFCStrings.excel_export_label_IFCSchema_tooltip));
            SetLabelText(this.TrussLODLabel,       AddInStrings.Text(IFCStrings.excel_export_label_TrussLOD),  AddInStrings.Text(IFCStrings.excel_export_label_TrussLOD_tooltip));
            SetLabelText(this.WallPanelLODLabel,   AddInStrings.Text(IFCStrings.excel_export_label_WallLOD),   AddInStrings.Text(IFCStrings.excel_export_label_WallLOD_tooltip));
            SetLabelText(this.ExportHiddenLabel,   AddInStrings.Text(IFCStrings.excel_export_label_ExportHiddenElements), AddInStrings.Text(IFCStrings.excel_export_label_ExportHiddenElements_tooltip));
            SetLabelText(this.AvailableSchemesLabel, AddInStrings.Text(IFCStrings.excel_export_label_AvailableSchemes), AddInStrings.Text(IFCStrings.excel_export_label_AvailableSchemes_tooltip));

            SetLabelText(this.PropertiesSchemeLabel, AddInStrings.Text(IFCStrings.menu_FavoriteJobProperties), AddInStrings.Text(IFCStrings.menu_FavoriteJobProperties_tooltip));
        }

        /// <summary>
        /// Each call adds a new ToolTip owned by the components container, creating the container
        /// if needed, so Dispose releases the tooltips along with it.
        /// </summary>
        private void SetLabelText(Label label, string labelText, string description)
        {
            label.Text = labelText;
            if (components == null)
                components = new System.ComponentModel.Container();
            ToolTip toolTip = new ToolTip(components) { ShowAlways = true, ToolTipTitle = labelText };
            toolTip.SetToolTip(label, description);
        }

        /// <summary>
        /// Optional rows are stacked below the units row, which never moves: each visible row goes
        /// 31 px below the last visible one, and hidden rows leave no gap. With every row shown,
        /// truss sits at 138, wall at 169, visibility at 200, schemes at 231 and properties at 262,
        /// matching the designer positions.
        /// </summary>
        private void UpdateDynamicControlVisibility()
        {
            Label lastLabel = labelUnits;
            ComboBox lastSelect = UnitsComboBox;
            SuspendLayout();

            //#######################################
            //Show IFC Truss LOD Panel If Applicable
            //#######################################
            bool showTrussLOD = (AvalibleTrussLODSelections != null) && (AvalibleTrussLODSelections.Length != 0) && ExportIFCTrussesLicensed;
            // lastLabel and lastSelect are advanced through ref only by visible rows, so each call
            // positions its row relative to the last row actually shown.
            UpdatePropertyRowVisibility(TrussLODLabel, TrussLODSelect, showTrussLOD, 31, ref lastLabel, ref lastSelect);

            //###########################################
            //Show IFC WallPanel LOD Panel If Applicable
            //###########################################
            bool showWallPanelLOD = (AvalibleWallLODSelections != null) && (AvalibleWallLODSelections.Length != 0) && ExportIFCWallsLicensed;
            UpdatePropertyRowVisibility(WallPanelLODLabel, WallPanelLODSelect, showWallPanelLOD, 31, ref lastLabel, ref lastSelect);
            //###########################################
            //Show Export Objects Hidden
            //###########################################
            bool showVisibilityCombobox = true;
            UpdatePropertyRowVisibility(ExportHiddenLabel, ExportHiddenComboBox, showVisibilityCombobox, 31, ref lastLabel, ref lastSelect);

            //###########################################
            //Show Avalible Visibility Schemes
            //###########################################
            bool showAvailableSchemesCombobox = ((SelectionValue<ExportFilterOptions>)ExportHiddenComboBox.SelectedItem).Value == ExportFilterOptions.VisibilityScheme;
            // The unboxing cast expects an item to be selected in ExportHiddenComboBox; the
            // schemes row appears only for the VisibilityScheme filter.
            UpdatePropertyRowVisibility(AvailableSchemesLabel, AvailableSchemesComboBox, showAvailableSchemesCombobox, 31, ref lastLabel, ref lastSelect);

            //#########################################
            //Show Properties data/scheme
            //#########################################
            bool showPropertiesCombobox = (SelectedTrussLOD == IFCLOD.FullLOD && ExportIFCTrussesLicensed) ||
                                          (SelectedWallLOD == IFCLOD.FullLOD && ExportIFCWallsLicensed);
            // Shown only when a licensed LOD is FullLOD; an empty or unselected LOD combo yields
            // Unknown and keeps this row hidden.
            UpdatePropertyRowVisibility(PropertiesSchemeLabel, PropertiesSchemeComboBox, showPropertiesCombobox, 31, ref lastLabel, ref lastSelect);

            //#########################################
            //Resize window to fit properties.
            //#########################################
            Size = new Size(Size.Width, lastSelect.Location.Y + lastSelect.Height + 100);
            // Height is the last visible combo's bottom plus 100, so with all rows shown it is 262
            // + 23 + 100 = 385; the form's MinimumSize and MaximumSize bound the result.
            ResumeLayout(true);
        }

        /// <summary>
        /// A visible row takes the X of the previous row in each column and moves down by YOffset;
        /// its combo is enabled only when there is more than one item to choose. A hidden row is
        /// disabled and the previous references stay unchanged, so the next row takes its slot.
        /// </summary>
        private void UpdatePropertyRowVisibility(Label propertyLabel, ComboBox propertyComboBox, bool visible, int YOffset, ref Label prevLabel, ref ComboBox prevComboBox)
        {
            if (visible)
            {
                propertyLabel.Enabled = propertyLabel.Visible = true;
                propertyComboBox.Visible = true;
                propertyComboBox.Enabled = (propertyComboBox.Items.Count > 1);

                propertyLabel.Location = new Point(prevLabel.Location.X, prevLabel.Location.Y + YOffset);
                propertyComboBox.Location = new Point(prevComboBox.Location.X, prevComboBox.Location.Y + YOffset);

                prevLabel = propertyLabel;
                prevComboBox = propertyComboBox;
            }
            else
            {
                propertyLabel.Enabled = propertyLabel.Visible = false;
                propertyComboBox.Enabled = propertyComboBox.Visible = false;
            }
        }

        private void SetupAvalibleTrussLODSelections(List<IFCLOD> avalible)
        {
            avalibleTrussLODSelections = ConvertLODListToSelectionArray(avalible);
        }

        private void SetupAvalibleWallLODSelections(List<IFCLOD> avalible)
        {
            avalibleWallLODSelections = ConvertLODListToSelectionArray(avalible);
        }

        /// <summary>
        /// A SelectedIndex of -1 or any index past the end returns Unknown; for a two-item array,
        /// index 2 returns Unknown.
        /// </summary>
        private IFCLOD GetLODFromArrayIndex(object[] array, int Index)
        {
            if (Index < 0 || Index > array.Length - 1)
                return IFCLOD.Unknown;

            return ((SelectionValue<IFCLOD>)array[Index]).Value;
        }

        /// <summary>
        /// The extension of the stored path is replaced by the localized file type. The selection
        /// starts one character past the directory, after the separator, so for a directory of
        /// length 7 the file name is selected from index 8.
        /// </summary>
        private void SetUpPickerValues(DisplayIFCExportDialogProperties displayProperties)
        {
            string prefix = displayProperties.FilePath;
            FileName.Text = Path.ChangeExtension(prefix, AddInStrings.Text(IFCStrings.excel_export_label_FileType));
            // Stays Cancel unless Okay_Click sets OK.
            this.DialogResult = DialogResult.Cancel;
            this.FileName.SelectionStart = Path.GetDirectoryName(prefix).Length + 1;
            this.FileName.SelectionLength = this.FileName.Text.Length;

            this.TrussLODSelect.Items.AddRange(AvalibleTrussLODSelections);
            // GetValueIndex returns -1 when the stored LOD is not among the available options,
            // which leaves no selection and makes SelectedTrussLOD return Unknown.
            this.TrussLODSelect.SelectedIndex = this.GetValueIndex(AvalibleTrussLODSelections, displayProperties.TrussLOD);

            this.WallPanelLODSelect.Items.AddRange(AvalibleWallLODSelections);
            this.WallPanelLODSelect.SelectedIndex = this.GetValueIndex(AvalibleWallLODSelections, displayProperties.WallLOD);

            var schemaData = new object[] {
                new SelectionValue<IFCVersion>(IFCVersion.IFC4, AddInStrings.Text(IFCStrings.IFCVersion_IFC4RV))
                    };
            this.SchemaSelect.Items.AddRange(schemaData);
            this.SchemaSelect.SelectedIndex = this.GetValueIndex(schemaData, displayProperties.SchemaVersion);
            // With the single schema entry above, this disables the schema combo.
            this.SchemaSelect.Enabled = schemaData.Length > 1;

            this.ExportHiddenComboBox.Items.AddRange(ConvertVisibilityOptionsListToSelectionArray());
            // A second array is built only for the index lookup; both come from the same enum
            // order, so the indexes line up.
            this.ExportHiddenComboBox.SelectedIndex = GetValueIndex(ConvertVisibilityOptionsListToSelectionArray(), displayProperties.ExportFilterOptions);

            var unitData = new object[] {
                new SelectionValue<IFCExportUnits>(IFCExportUnits.Imperial, AddInStrings.Text(IFCStrings.IFCExportUnit_Imperial)),
                new SelectionValue<IFCExportUnits>(IFCExportUnits.Metric, AddInStrings.Text(IFCStrings.IFCExportUnit_Metric)),
            };
            this.UnitsComboBox.Items.AddRange(unitData);
            this.UnitsComboBox.SelectedIndex = this.GetValueIndex(unitData, displayProperties.ExportUnits);

            // Falls back to index 0 when the stored scheme is null or not in the list; index 0
            // requires the list to hold at least one scheme.
            this.AvailableSchemesComboBox.Items.AddRange(displayProperties.AvailableVisibilitySchemes.ToArray());
            if (displayProperties.SelectedVisibilityScheme != null  && 
                displayProperties.AvailableVisibilitySchemes.Contains(displayProperties.SelectedVisibilityScheme))
                this.AvailableSchemesComboBox.SelectedIndex = displayProperties.AvailableVisibilitySchemes.IndexOf(displayProperties.SelectedVisibilityScheme);
            else
                this.AvailableSchemesComboBox.SelectedIndex = 0;

            this.PropertiesSchemeComboBox.Items.AddRange(displayProperties.AvailablePropertySchemes.ToArray());
            // IndexOf gives -1 when the stored properties scheme is missing, which leaves nothing
            // selected.
            this.PropertiesSchemeComboBox.SelectedIndex = displayProperties.AvailablePropertySchemes.IndexOf(displayProperties.SelectedPropertiesScheme);

            // The base class's okButton stays hidden; the Okay button, labelled Export and set as
            // AcceptButton, takes its place.
            this.okButton.Visible = false;
        }

        /// <summary>
        /// Keeps the order of the list and any duplicates; values other than LOD2, LOD3 and FullLOD
        /// are dropped, so the array can be shorter than the list.
        /// </summary>
        private object[] ConvertLODListToSelectionArray(List<IFCLOD> list)
        {
            var selList = new List<object>();
            foreach (IFCLOD lod in list)
            {
                switch (lod)
                {
                    case IFCLOD.LOD2:
                        selList.Add(new SelectionValue<IFCLOD>(IFCLOD.LOD2, AddInStrings.Text(IFCStrings.IFCMetaDataLOD_NONE)));
                        break;
                    case IFCLOD.LOD3:
                        selList.Add(new SelectionValue<IFCLOD>(IFCLOD.LOD3, AddInStrings.Text(IFCStrings.IFCMetaDataLOD_BoundingBox)));
                        break;
                    case IFCLOD.FullLOD:
                        selList.Add(new SelectionValue<IFCLOD>(IFCLOD.FullLOD, AddInStrings.Text(IFCStrings.IFCMetaDataLOD_FullLOD)));
                        break;
                }
            }
            return selList.ToArray();
        }

        private object[] ConvertVisibilityOptionsListToSelectionArray()
        {
            var selList = new List<object>();
            // Enum.GetValues yields the values sorted by their underlying number, so the combo
            // order follows the enum values.
            foreach (ExportFilterOptions option in Enum.GetValues(typeof(ExportFilterOptions)))
            {
                selList.Add(new SelectionValue<ExportFilterOptions>(option, option.ExtractDisplayName()));
            }
            return selList.ToArray();
        }

        /// <summary>
        /// Returns the first index whose item wraps an equal value of type t, or -1 when there is
        /// none.
        /// </summary>
        private int GetValueIndex<t>(object[] array, t value)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] is SelectionValue<t> selectionObject && selectionObject.Value.Equals(value))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// The save dialog is seeded with the current directory and file name; the extra XML filter
        /// is added only when SecurityChecker.IsSystemTrace is set. Cancelling leaves the text
        /// unchanged, and OK replaces it and puts the caret at the end.
        /// </summary>
        private void BrowseFileClicked(object sender, EventArgs e)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.DefaultExt = "ifc";
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(FileName.Text);
                saveFileDialog.FileName = Path.GetFileName(FileName.Text);
                saveFileDialog.Filter = AddInStrings.Text(IFCStrings.IFCImportExport_SaveFileFilter);
                if (SecurityChecker.IsSystemTrace)
                {
                    saveFileDialog.Filter += "|" + AddInStrings.Text(IFCStrings.IFCImportExport_SaveFileFilterXML);
                }

                if (DialogResult.OK == saveFileDialog.ShowDialog(this))
                {
                    FileName.Text = saveFileDialog.FileName;
                    FileName.SelectionStart = FileName.Text.Length;
                }
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Every setting is written back, including selections in rows that are currently hidden.
        /// The unboxing casts expect the schema, units and visibility combos each to have an item
        /// selected.
        /// </summary>
        private void Okay_Click(object sender, EventArgs e)
        {
            displayProperties.FilePath = SelectedFilePath;
            displayProperties.SchemaVersion = ((SelectionValue<IFCVersion>)SchemaSelect.SelectedItem).Value;
            displayProperties.TrussLOD = SelectedTrussLOD;
            displayProperties.WallLOD = SelectedWallLOD;
            displayProperties.ExportUnits = ((SelectionValue<IFCExportUnits>)UnitsComboBox.SelectedItem).Value;
            displayProperties.ExportFilterOptions = ((SelectionValue<ExportFilterOptions>)ExportHiddenComboBox.SelectedItem).Value;
            displayProperties.SelectedVisibilityScheme = (ComboBoxDisplayWrapper<VisibilityChecker>)AvailableSchemesComboBox.SelectedItem;
            displayProperties.SelectedPropertiesScheme = (ComboBoxDisplayWrapper<FavoriteProperties>)PropertiesSchemeComboBox.SelectedItem;            

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// True when any one of the three license options is selected.
        /// </summary>
        private bool ExportIFCTrussesLicensed
        {
            get
            {
                return SecurityChecker.IsOptionSelected(LicenseCategory.HybridExportBIM) || 
                       SecurityChecker.IsOptionSelected(LicenseCategory.HybridExportBIMProductPlant) || 
                       SecurityChecker.IsOptionSelected(LicenseCategory.HybridExportBIMPreviewPlant);
            }
        }

        private bool ExportIFCWallsLicensed
        {
            get
            {
                return SecurityChecker.IsOptionSelected(LicenseCategory.ExportIFCWalls) || 
                       SecurityChecker.IsOptionSelected(LicenseCategory.ExportIFCWallsProductPlant) || 
                       SecurityChecker.IsOptionSelected(LicenseCategory.ExportIFCWallsPreviewPlant);
            }
        }


        /// <summary>
        /// InitializeComponent wires this handler to the truss LOD, wall LOD and visibility combos,
        /// so a change to any of them redoes the row layout.
        /// </summary>
        private void ExportHiddenComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
                UpdateDynamicControlVisibility();
        }
        

        #region Visual Studio Generated Code
        /// <summary>
        /// Holds the tooltips created in SetLabelText, and the Dispose override below disposes
        /// them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// checkBox_AutoDisplayDialog, okButton and cancelButton come from the base dialog and are
        /// only moved or hidden here; the SetChildIndex calls at the end set the z-order of the
        /// controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.FileNameLabel = new System.Windows.Forms.Label();
            this.FileName = new System.Windows.Forms.TextBox();
            this.IFCSchemaLabel = new System.Windows.Forms.Label();
            this.TrussLODLabel = new System.Windows.Forms.Label();
            this.WallPanelLODLabel = new System.Windows.Forms.Label();
            this.SchemaSelect = new System.Windows.Forms.ComboBox();
            this.TrussLODSelect = new System.Windows.Forms.ComboBox();
            this.WallPanelLODSelect = new System.Windows.Forms.ComboBox();
            this.Browse = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.Okay = new System.Windows.Forms.Button();
            this.ExportHiddenLabel = new System.Windows.Forms.Label();
            this.ExportHiddenComboBox = new System.Windows.Forms.ComboBox();
            this.AvailableSchemesComboBox = new System.Windows.Forms.ComboBox();
            this.AvailableSchemesLabel = new System.Windows.Forms.Label();
            this.UnitsComboBox = new System.Windows.Forms.ComboBox();
            this.labelUnits = new System.Windows.Forms.Label();
            this.PropertiesSchemeComboBox = new System.Windows.Forms.ComboBox();
            this.PropertiesSchemeLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkBox_AutoDisplayDialog
            // 
            this.checkBox_AutoDisplayDialog.Location = new System.Drawing.Point(19, 283);
            this.checkBox_AutoDisplayDialog.Size = new System.Drawing.Size(23, 28);
            this.checkBox_AutoDisplayDialog.Visible = false;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(282, 286);
            this.okButton.Visible = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(394, 171);
            // 
            // FileNameLabel
            // 
            this.FileNameLabel.AutoSize = true;
            this.FileNameLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FileNameLabel.Location = new System.Drawing.Point(12, 16);
            this.FileNameLabel.Name = "FileNameLabel";
            this.FileNameLabel.Size = new System.Drawing.Size(63, 15);
            this.FileNameLabel.TabIndex = 0;
            this.FileNameLabel.Text = "File Name:";
            // 
            // FileName
            // 
            this.FileName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FileName.Location = new System.Drawing.Point(15, 39);
            this.FileName.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.FileName.Name = "FileName";
            this.FileName.Size = new System.Drawing.Size(262, 23);
            this.FileName.TabIndex = 1;
            this.FileName.Text = "C:\\LormeNix\\Example Jobs\\MyFileName.ifc";
            // 
            // IFCSchemaLabel
            // 
            this.IFCSchemaLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IFCSchemaLabel.Location = new System.Drawing.Point(12, 76);
            this.IFCSchemaLabel.Name = "IFCSchemaLabel";
            this.IFCSchemaLabel.Size = new System.Drawing.Size(157, 23);
            this.IFCSchemaLabel.TabIndex = 0;
            this.IFCSchemaLabel.Text = "IFC Schema";
            // 
            // TrussLODLabel
            // 
            this.TrussLODLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TrussLODLabel.Location = new System.Drawing.Point(12, 138);
            this.TrussLODLabel.Name = "TrussLODLabel";
            this.TrussLODLabel.Size = new System.Drawing.Size(157, 23);
            this.TrussLODLabel.TabIndex = 0;
            this.TrussLODLabel.Text = "Truss Level of Detail";
            // 
            // WallPanelLODLabel
            // 
            this.WallPanelLODLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WallPanelLODLabel.Location = new System.Drawing.Point(12, 169);
            this.WallPanelLODLabel.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.WallPanelLODLabel.Name = "WallPanelLODLabel";
            this.WallPanelLODLabel.Size = new System.Drawing.Size(157, 23);
            this.WallPanelLODLabel.TabIndex = 0;
            this.WallPanelLODLabel.Text = "Wall Panel Level of Detail";
            // 
            // SchemaSelect
            // 
            this.SchemaSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SchemaSelect.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SchemaSelect.FormattingEnabled = true;
            this.SchemaSelect.Location = new System.Drawing.Point(175, 76);
            this.SchemaSelect.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.SchemaSelect.MaxDropDownItems = 2;
            this.SchemaSelect.Name = "SchemaSelect";
            this.SchemaSelect.Size = new System.Drawing.Size(193, 23);
            this.SchemaSelect.TabIndex = 3;
            // 
            // TrussLODSelect
            // 
            this.TrussLODSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TrussLODSelect.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TrussLODSelect.FormattingEnabled = true;
            this.TrussLODSelect.Location = new System.Drawing.Point(175, 138);
            this.TrussLODSelect.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TrussLODSelect.Name = "TrussLODSelect";
            this.TrussLODSelect.Size = new System.Drawing.Size(193, 23);
            this.TrussLODSelect.TabIndex = 4;
            this.TrussLODSelect.SelectedIndexChanged += new System.EventHandler(this.ExportHiddenComboBox_SelectedIndexChanged);
            // 
            // WallPanelLODSelect
            // 
            this.WallPanelLODSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.WallPanelLODSelect.DropDownWidth = 200;
            this.WallPanelLODSelect.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WallPanelLODSelect.FormattingEnabled = true;
            this.WallPanelLODSelect.Location = new System.Drawing.Point(175, 169);
            this.WallPanelLODSelect.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.WallPanelLODSelect.Name = "WallPanelLODSelect";
            this.WallPanelLODSelect.Size = new System.Drawing.Size(193, 23);
            this.WallPanelLODSelect.TabIndex = 5;
            this.WallPanelLODSelect.SelectedIndexChanged += new System.EventHandler(this.ExportHiddenComboBox_SelectedIndexChanged);
            // 
            // Browse
            // 
            this.Browse.BackColor = System.Drawing.SystemColors.Control;
            this.Browse.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.Browse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Browse.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Browse.Location = new System.Drawing.Point(288, 38);
            this.Browse.Margin = new System.Windows.Forms.Padding(0);
            this.Browse.Name = "Browse";
            this.Browse.Size = new System.Drawing.Size(80, 23);
            this.Browse.TabIndex = 2;
            this.Browse.Text = "Browse...";
            this.Browse.UseVisualStyleBackColor = false;
            this.Browse.Click += new System.EventHandler(this.BrowseFileClicked);
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel.BackColor = System.Drawing.Color.White;
            this.Cancel.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Cancel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Cancel.Location = new System.Drawing.Point(288, 286);
            this.Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(80, 25);
            this.Cancel.TabIndex = 7;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = false;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // Okay
            // 
            this.Okay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Okay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(135)))), ((int)(((byte)(245)))));
            this.Okay.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.Okay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Okay.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Okay.ForeColor = System.Drawing.Color.White;
            this.Okay.Location = new System.Drawing.Point(198, 286);
            this.Okay.Margin = new System.Windows.Forms.Padding(0);
            this.Okay.Name = "Okay";
            this.Okay.Size = new System.Drawing.Size(80, 25);
            this.Okay.TabIndex = 6;
            this.Okay.Text = "Export";
            this.Okay.UseVisualStyleBackColor = false;
            this.Okay.Click += new System.EventHandler(this.Okay_Click);
            // 
            // ExportHiddenLabel
            // 
            this.ExportHiddenLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ExportHiddenLabel.Location = new System.Drawing.Point(12, 200);
            this.ExportHiddenLabel.Name = "ExportHiddenLabel";
            this.ExportHiddenLabel.Size = new System.Drawing.Size(157, 23);
            this.ExportHiddenLabel.TabIndex = 8;
            this.ExportHiddenLabel.Text = "Export Object Visibility";
            // 
            // ExportHiddenComboBox
            // 
            this.ExportHiddenComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ExportHiddenComboBox.DropDownWidth = 200;
            this.ExportHiddenComboBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ExportHiddenComboBox.FormattingEnabled = true;
            this.ExportHiddenComboBox.Location = new System.Drawing.Point(175, 200);
            this.ExportHiddenComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ExportHiddenComboBox.Name = "ExportHiddenComboBox";
            this.ExportHiddenComboBox.Size = new System.Drawing.Size(193, 23);
            this.ExportHiddenComboBox.TabIndex = 9;
            this.ExportHiddenComboBox.SelectedIndexChanged += new System.EventHandler(this.ExportHiddenComboBox_SelectedIndexChanged);
            // 
            // AvailableSchemesComboBox
            // 
            this.AvailableSchemesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AvailableSchemesComboBox.DropDownWidth = 200;
            this.AvailableSchemesComboBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AvailableSchemesComboBox.FormattingEnabled = true;
            this.AvailableSchemesComboBox.Location = new System.Drawing.Point(175, 231);
            this.AvailableSchemesComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.AvailableSchemesComboBox.Name = "AvailableSchemesComboBox";
            this.AvailableSchemesComboBox.Size = new System.Drawing.Size(193, 23);
            this.AvailableSchemesComboBox.TabIndex = 11;
            // 
            // AvailableSchemesLabel
            // 
            this.AvailableSchemesLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AvailableSchemesLabel.Location = new System.Drawing.Point(12, 231);
            this.AvailableSchemesLabel.Name = "AvailableSchemesLabel";
            this.AvailableSchemesLabel.Size = new System.Drawing.Size(157, 23);
            this.AvailableSchemesLabel.TabIndex = 10;
            this.AvailableSchemesLabel.Text = "Available View Schemes";
            // 
            // UnitsComboBox
            // 
            this.UnitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.UnitsComboBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UnitsComboBox.FormattingEnabled = true;
            this.UnitsComboBox.Location = new System.Drawing.Point(175, 107);
            this.UnitsComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.UnitsComboBox.Name = "UnitsComboBox";
            this.UnitsComboBox.Size = new System.Drawing.Size(193, 23);
            this.UnitsComboBox.TabIndex = 13;
            // 
            // labelUnits
            // 
            this.labelUnits.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUnits.Location = new System.Drawing.Point(12, 107);
            this.labelUnits.Name = "labelUnits";
            this.labelUnits.Size = new System.Drawing.Size(157, 23);
            this.labelUnits.TabIndex = 12;
            this.labelUnits.Text = "Unit Scheme";
            // 
            // PropertiesSchemeComboBox
            // 
            this.PropertiesSchemeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PropertiesSchemeComboBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PropertiesSchemeComboBox.FormattingEnabled = true;
            this.PropertiesSchemeComboBox.Location = new System.Drawing.Point(175, 262);
            this.PropertiesSchemeComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PropertiesSchemeComboBox.Name = "PropertiesSchemeComboBox";
            this.PropertiesSchemeComboBox.Size = new System.Drawing.Size(193, 23);
            this.PropertiesSchemeComboBox.TabIndex = 15;
            // 
            // PropertiesSchemeLabel
            // 
            this.PropertiesSchemeLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PropertiesSchemeLabel.Location = new System.Drawing.Point(12, 262);
            this.PropertiesSchemeLabel.Name = "PropertiesSchemeLabel";
            this.PropertiesSchemeLabel.Size = new System.Drawing.Size(157, 23);
            this.PropertiesSchemeLabel.TabIndex = 14;
            this.PropertiesSchemeLabel.Text = "Properties Scheme";
            // 
            // IFCExportDialog
            // 
            this.AcceptButton = this.Okay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(384, 326);
            this.Controls.Add(this.PropertiesSchemeComboBox);
            this.Controls.Add(this.PropertiesSchemeLabel);
            this.Controls.Add(this.UnitsComboBox);
            this.Controls.Add(this.labelUnits);
            this.Controls.Add(this.AvailableSchemesComboBox);
            this.Controls.Add(this.AvailableSchemesLabel);
            this.Controls.Add(this.ExportHiddenComboBox);
            this.Controls.Add(this.ExportHiddenLabel);
            this.Controls.Add(this.Okay);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Browse);
            this.Controls.Add(this.WallPanelLODSelect);
            this.Controls.Add(this.TrussLODSelect);
            this.Controls.Add(this.SchemaSelect);
            this.Controls.Add(this.WallPanelLODLabel);
            this.Controls.Add(this.TrussLODLabel);
            this.Controls.Add(this.IFCSchemaLabel);
            this.Controls.Add(this.FileName);
            this.Controls.Add(this.FileNameLabel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximumSize = new System.Drawing.Size(400, 500);
            this.MinimumSize = new System.Drawing.Size(400, 254);
            this.Name = "IFCExportDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.checkBox_AutoDisplayDialog, 0);
            this.Controls.SetChildIndex(this.FileNameLabel, 0);
            this.Controls.SetChildIndex(this.FileName, 0);
            this.Controls.SetChildIndex(this.IFCSchemaLabel, 0);
            this.Controls.SetChildIndex(this.TrussLODLabel, 0);
            this.Controls.SetChildIndex(this.WallPanelLODLabel, 0);
            this.Controls.SetChildIndex(this.SchemaSelect, 0);
            this.Controls.SetChildIndex(this.TrussLODSelect, 0);
            this.Controls.SetChildIndex(this.WallPanelLODSelect, 0);
            this.Controls.SetChildIndex(this.Browse, 0);
            this.Controls.SetChildIndex(this.Cancel, 0);
            this.Controls.SetChildIndex(this.Okay, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.ExportHiddenLabel, 0);
            this.Controls.SetChildIndex(this.ExportHiddenComboBox, 0);
            this.Controls.SetChildIndex(this.AvailableSchemesLabel, 0);
            this.Controls.SetChildIndex(this.AvailableSchemesComboBox, 0);
            this.Controls.SetChildIndex(this.labelUnits, 0);
            this.Controls.SetChildIndex(this.UnitsComboBox, 0);
            this.Controls.SetChildIndex(this.PropertiesSchemeLabel, 0);
            this.Controls.SetChildIndex(this.PropertiesSchemeComboBox, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Label FileNameLabel;
        private TextBox FileName;
        private Label IFCSchemaLabel;
        private Label TrussLODLabel;
        private Label WallPanelLODLabel;
        private ComboBox SchemaSelect;
        private ComboBox TrussLODSelect;
        private ComboBox WallPanelLODSelect;
        private Button Browse;
        private Button Cancel;
        private Button Okay;
        private Label ExportHiddenLabel;
        private ComboBox ExportHiddenComboBox;
        private ComboBox AvailableSchemesComboBox;
        private Label AvailableSchemesLabel;
        private ComboBox UnitsComboBox;
        private Label labelUnits;
        private ComboBox PropertiesSchemeComboBox;
        private Label PropertiesSchemeLabel;
        #endregion
    }
}
