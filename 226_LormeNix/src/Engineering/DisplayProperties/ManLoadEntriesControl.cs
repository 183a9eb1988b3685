/*
 * Lets a property grid edit a list of manual loads in a drop-down grid. Each row holds one load: a
 * left/right end pair, a distance, and a top/bottom chord pair. Initialize or the Data setter
 * supplies the list, OldValue keeps a clone of it, and the Load event fills the grid from the
 * list. Each finished cell edit and each Delete rebuilds the same list object from the grid,
 * skipping rows whose distance is blank. OK or Cancel closes the drop-down through EditorService,
 * and SetOnLeaveFlags then restores the clone unless OK was pressed.
 */
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.Resources;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.Units;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LormeNix.Engineering.DisplayProperties
{
    public class ManLoadEntriesControl : UserControl, IEngineeringUserControl<ManualManLoadList>
    {
        private ManualManLoadList _manLoadList;
        /// <summary>
        /// Set while code writes to the grid, so the cell event handlers skip their work and don't
        /// react to those writes.
        /// </summary>
        private bool changedByCode;
        /// <summary>
        /// Set to true only by the OK button; SetOnLeaveFlags reads it to decide whether the edits
        /// are kept.
        /// </summary>
        private bool newValueAccepted;
        /// <summary>
        /// Holds the clone made by the OldValue setter, not the caller's object.
        /// </summary>
        private object _oldValue;
        private IWindowsFormsEditorService _edSrv;
        private System.ComponentModel.IContainer components;
        private Button btnOk;
        private Button btnCancel;
        private Button buttonClearAll;
        private DataGridView dataGridViewLoadList;
        private Button buttonDelete;        
        private DataGridViewCheckBoxColumn FromLeft;
        private DataGridViewCheckBoxColumn FromRight;
        private DataGridViewTextBoxColumn Distance;
        private DataGridViewCheckBoxColumn AlongTC;
        private DataGridViewCheckBoxColumn AlongBC;
        private Label label1;
        /// <summary>
        /// Distance text recorded when the Distance cell is clicked; it is put back when a new
        /// distance is rejected as out of range.
        /// </summary>
        private string _oldLoad = string.Empty;

        public ManLoadEntriesControl()
        {
            // Keeps the grid event handlers idle while InitializeComponent builds the columns.
            changedByCode = true;
            InitializeComponent();
            changedByCode = false;
        }

        public ManualManLoadList Data
        {
            get { return _manLoadList; }
            set { _manLoadList = value; }
        }

        /// <summary>
        /// True only when the whole path Initialize walks exists: a CompositeDisplayProperties
        /// whose first child is a DisplayBuildingCodeTrussSettings whose first child is a
        /// DisplayBuildingCodeSettingsNA, with both child collections non-null and non-empty. The
        /// checks run left to right, so each cast runs only after the check before it has passed.
        /// </summary>
        private bool isInstanceValid(Object instance)
        {

            if ((instance is CompositeDisplayProperties) && (((DisplayPropertiesCollection)((CompositeDisplayProperties)instance).CompositeProperties) != null) &&
                                                            (((DisplayPropertiesCollection)((CompositeDisplayProperties)instance).CompositeProperties).Count > 0) &&
                                                            (((DisplayPropertiesCollection)((CompositeDisplayProperties)instance).CompositeProperties)[0] is DisplayBuildingCodeTrussSettings) &&
                                                             (((DisplayPropertiesCollection)((DisplayBuildingCodeTrussSettings)((DisplayPropertiesCollection)((CompositeDisplayProperties)instance).CompositeProperties)[0]).
                                                             CompositeProperties) != null) &&
                                                             (((DisplayPropertiesCollection)((DisplayBuildingCodeTrussSettings)((DisplayPropertiesCollection)((CompositeDisplayProperties)instance).CompositeProperties)[0]).
                                                             CompositeProperties).Count > 0) &&
                                                             (((DisplayPropertiesCollection)((DisplayBuildingCodeTrussSettings)((DisplayPropertiesCollection)((CompositeDisplayProperties)instance).CompositeProperties)[0]).
                                                             CompositeProperties)[0] is DisplayBuildingCodeSettingsNA))
                return true;

            else
                return false;
        }

        /// <summary>
        /// Acts only when no list is set yet and the context's instance is an array; a single
        /// object leaves Data unchanged. The first element that passes isInstanceValid supplies its
        /// settings entity. If that entity isn't a ManualManLoadList, Data stays null.
        /// </summary>
        public void Initialize(ITypeDescriptorContext context)
        {
            if ((_manLoadList == null) && (context.Instance) is Array)
            {
                foreach (Object tempItem in (context.Instance as object[]))
                {
                    if (isInstanceValid(tempItem))
                    {
                        _manLoadList =
                        ((DisplayBuildingCodeSettingsNA)
                        ((DisplayPropertiesCollection)
                        ((DisplayBuildingCodeTrussSettings)
                        ((DisplayPropertiesCollection)
                        ((CompositeDisplayProperties)tempItem).CompositeProperties)[0]).CompositeProperties)[0]).Entity
                        as ManualManLoadList;
                        // Stops at the first match, so later array elements can't replace it.
                        return;
                    }

                }


            }

        }
        public IWindowsFormsEditorService EditorService
        {
            get { return _edSrv; }
            set { _edSrv = value; }
        }

        /// <summary>
        /// The setter stores a clone, so edits made through Data never touch the saved copy; null
        /// stays null, and a value of any other type throws on the cast.
        /// </summary>
        public object OldValue
        {
            get { return _oldValue; }
            set { _oldValue = (value != null) ? (((ManualManLoadList)value)).Clone() : null; }
        }

        /// <summary>
        /// Without OK, Data is set back to the saved clone (or to null), which discards the edits
        /// UpdateManLoadList wrote into the list during the session. After OK the edited list
        /// stays.
        /// </summary>
        public void SetOnLeaveFlags()
        {
            if (!newValueAccepted)
                Data = (_oldValue != null) ? (ManualManLoadList)_oldValue : null;

        }

        /// <summary>
        /// Fills the grid from the list with the handlers muted; a null or empty list still gets
        /// one blank row ready for input.
        /// </summary>
        private void PopulateManLoadListDataGridView()
        {
            changedByCode = true;
            dataGridViewLoadList.Rows.Clear();
            if (_manLoadList != null && _manLoadList.Count > 0)
            {
                foreach (ManualManLoadInfo manLoadItemInfo in _manLoadList)
                {
                    int rowNum = dataGridViewLoadList.Rows.Add();
                    dataGridViewLoadList.Rows[rowNum].Cells["FromLeft"].Value = manLoadItemInfo.FromLeft;
                    // FromRight is always the inverse of FromLeft, so exactly one end box is
                    // checked in each row filled from the list.
                    dataGridViewLoadList.Rows[rowNum].Cells["FromRight"].Value = !manLoadItemInfo.FromLeft;

                    // The stored distance is internal; the Distance helper turns it into display
                    // text for the cell.
                    Distance distance = new Distance((float)manLoadItemInfo.DistFromEndToLoadCtr, -100, 10000);
                    dataGridViewLoadList.Rows[rowNum].Cells["Distance"].Value = distance.ConvertFromInternalToDisplay((float)manLoadItemInfo.DistFromEndToLoadCtr);

                    // A chord type that is neither top nor bottom leaves both chord boxes
                    // unchecked.
                    dataGridViewLoadList.Rows[rowNum].Cells["AlongTC"].Value = (manLoadItemInfo.ChordType == ChordType.CT_TOP_CHORD);
                    dataGridViewLoadList.Rows[rowNum].Cells["AlongBC"].Value = (manLoadItemInfo.ChordType == ChordType.CT_BOT_CHORD);
                }
            }
            else
            {
                AddOneEmptyRow();
            }
            changedByCode = false;
        }

        /// <summary>
        /// A blank row defaults to the left end and the top chord; its empty distance makes
        /// UpdateManLoadList skip it until a value is typed.
        /// </summary>
        private void AddOneEmptyRow()
        {
            int rowNum = dataGridViewLoadList.Rows.Add();
            dataGridViewLoadList.Rows[rowNum].Cells["FromLeft"].Value = true;
            dataGridViewLoadList.Rows[rowNum].Cells["FromRight"].Value = false;
            dataGridViewLoadList.Rows[rowNum].Cells["Distance"].Value = "";
            dataGridViewLoadList.Rows[rowNum].Cells["AlongTC"].Value = true;
            dataGridViewLoadList.Rows[rowNum].Cells["AlongBC"].Value = false;
        }

        /// <summary>
        /// Both buttons need EditorService to be set before they are clicked.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Marks the edits as accepted so SetOnLeaveFlags keeps them.
            newValueAccepted = true;
            EditorService.CloseDropDown();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            newValueAccepted = false;
            EditorService.CloseDropDown();
        }
       
        /// <summary>
        /// Rebuilds the list from every grid row, reusing the existing object when there is one so
        /// that whatever holds Data sees the change. Rows with a null or blank distance are left
        /// out, so three rows with a blank middle distance give a list of two loads. A checked box
        /// gives FromLeft or the top chord; anything else gives the right end or the bottom chord.
        /// </summary>
        private void UpdateManLoadList()
        {
            if (_manLoadList == null)
            {
                _manLoadList = new ManualManLoadList();
            }
            else
            {
                _manLoadList.Clear();
            }

            for (int row = 0; row < dataGridViewLoadList.Rows.Count; row++)
            {
                ManualManLoadInfo manLoadInfoItem = new ManualManLoadInfo();
                if (dataGridViewLoadList.Rows[row].Cells["Distance"].Value != null &&
                    dataGridViewLoadList.Rows[row].Cells["Distance"].Value.ToString().Trim() != "")
                {
                    if (Convert.ToBoolean(dataGridViewLoadList.Rows[row].Cells["FromLeft"].Value))
                        manLoadInfoItem.FromLeft = true;
                    else
                        manLoadInfoItem.FromLeft = false;

                    string LoadStr = dataGridViewLoadList.Rows[row].Cells["Distance"].Value.ToString();
                    // The constructor arguments only set up the converter; the stored value comes
                    // from the display string.
                    Distance dist = new Distance(1, -1000, 10000);
                    manLoadInfoItem.DistFromEndToLoadCtr = dist.ConvertFromDisplayToInternal(LoadStr);

                    if (Convert.ToBoolean(dataGridViewLoadList.Rows[row].Cells["AlongTC"].Value))
                        manLoadInfoItem.ChordType = ChordType.CT_TOP_CHORD;
                    else
                        manLoadInfoItem.ChordType = ChordType.CT_BOT_CHORD;

                    _manLoadList.Add(manLoadInfoItem);
                }
            }

        }

        private void ManLoadEntryControl_Load(object sender, EventArgs e)
        {
            dataGridViewLoadList.RowHeadersVisible = false;
            PopulateManLoadListDataGridView();
        }

        /// <summary>
        /// Keeps each pair of boxes exclusive: From Left with From Right (columns 0 and 1) and
        /// Along T.C with Along B.C (columns 3 and 4). The partner box is set to the clicked box's
        /// Value, which still holds the state from before the click. So checking one box clears its
        /// partner, and unchecking it checks the partner. A click on the Distance column only
        /// records its current text for a later rollback.
        /// </summary>
        private void dataGridViewLoadList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!changedByCode)
            {
                changedByCode = true;
                if (e.ColumnIndex == 0)
                {
                    if (Convert.ToBoolean(dataGridViewLoadList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["FromRight"].Value = true;
                    else
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["FromRight"].Value = false;
                }
                else if (e.ColumnIndex == 1)
                {
                    if (Convert.ToBoolean(dataGridViewLoadList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["FromLeft"].Value = true;
                    else
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["FromLeft"].Value = false;
                }
                else if (e.ColumnIndex == 3)
                {
                    if (Convert.ToBoolean(dataGridViewLoadList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["AlongBC"].Value = true;
                    else
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["AlongBC"].Value = false;
                }
                else if (e.ColumnIndex == 4)
                {
                    if (Convert.ToBoolean(dataGridViewLoadList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["AlongTC"].Value = true;
                    else
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["AlongTC"].Value = false;
                }
                else if (e.ColumnIndex == 2)
                {
                    // The cast expects the cell to hold a string or null.
                    _oldLoad = (string)dataGridViewLoadList.Rows[e.RowIndex].Cells["Distance"].Value;
                }
                changedByCode = false;
            }
        }

        /// <summary>
        /// Runs after a cell leaves edit mode. For the box columns it keeps at least one box of
        /// each pair checked: a box that ends unchecked checks its partner. For Distance it parses,
        /// range-checks and reformats the typed text. In every case the list is then rebuilt from
        /// the grid.
        /// </summary>
        private void dataGridViewLoadList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!changedByCode)
            {
                changedByCode = true;
                if (e.ColumnIndex == 0)
                {
                    if (!Convert.ToBoolean(dataGridViewLoadList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["FromRight"].Value = true;
                }
                else if (e.ColumnIndex == 1)
                {
                    if (!Convert.ToBoolean(dataGridViewLoadList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["FromLeft"].Value = true;
                }
                else if (e.ColumnIndex == 3)
                {
                    if (!Convert.ToBoolean(dataGridViewLoadList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["AlongBC"].Value = true;
                }
                else if (e.ColumnIndex == 4)
                {
                    if (!Convert.ToBoolean(dataGridViewLoadList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                        dataGridViewLoadList.Rows[e.RowIndex].Cells["AlongTC"].Value = true;
                }
                else if (e.ColumnIndex == 2)
                {
                    // An unset Data is created here, since the span limits and
                    // AllowMessages are read from it.
                    if (_manLoadList == null)
                        _manLoadList = new ManualManLoadList();
                    float newLoad = 0;
                    int newLoadInt = 0;

                    // Without Along T.C the limits are 0 to SpanLimit; a checked Along T.C
                    // switches to the top chord limits.
                    float spanLimitMin = 0;
                    float spanLimitMax = Data.SpanLimit;

                    if (dataGridViewLoadList.Rows[e.RowIndex].Cells["AlongTC"].Value != null &&
                        Convert.ToBoolean(dataGridViewLoadList.Rows[e.RowIndex].Cells["AlongTC"].Value))
                    {
                        spanLimitMin = Data.TCSpanLimitMin;
                        spanLimitMax = Data.TCSpanLimitMax;
                    }

                    if (dataGridViewLoadList.Rows[e.RowIndex].Cells["Distance"].Value != null)
                    {
                        // Typed text is sorted by how it parses. A whole number below 100 is taken
                        // as an internal value as it is, so "40" checks 40. A whole number of 100
                        // or more, such as "150", goes through the display-string parser. A
                        // non-integer number is multiplied by 12 first, so "2.5" checks 30. Any
                        // other non-blank text goes to the parser, and blank text is left as it
                        // is.
                        if (int.TryParse(dataGridViewLoadList.Rows[e.RowIndex].Cells["Distance"].Value.ToString(), out newLoadInt))
                        {
                            if (newLoadInt < 100)
                                dataGridViewLoadList.Rows[e.RowIndex].Cells["Distance"].Value = GetDistanceDisplayString(_oldLoad, newLoadInt, spanLimitMin, spanLimitMax, Data.AllowMessages);
                            else
                                dataGridViewLoadList.Rows[e.RowIndex].Cells["Distance"].Value = GetDistanceDisplayString(_oldLoad, dataGridViewLoadList.Rows[e.RowIndex].Cells["Distance"].Value.ToString(), spanLimitMin, spanLimitMax, Data.AllowMessages);
                        }
                        else if (float.TryParse(dataGridViewLoadList.Rows[e.RowIndex].Cells["Distance"].Value.ToString(), out newLoad))
                        {
                            dataGridViewLoadList.Rows[e.RowIndex].Cells["Distance"].Value = GetDistanceDisplayString(_oldLoad, newLoad * 12, spanLimitMin, spanLimitMax, Data.AllowMessages);
                        }
                        else if (dataGridViewLoadList.Rows[e.RowIndex].Cells["Distance"].Value.ToString().Trim() != "")
                        {
                            dataGridViewLoadList.Rows[e.RowIndex].Cells["Distance"].Value = GetDistanceDisplayString(_oldLoad, dataGridViewLoadList.Rows[e.RowIndex].Cells["Distance"].Value.ToString(), spanLimitMin, spanLimitMax, Data.AllowMessages);
                        }
                    }
                }
                // Runs even after a conversion error, so a distance reset to blank drops that load
                // from the list.
                UpdateManLoadList();
                changedByCode = false;
            }
        }
        /// <summary>
        /// Treats the number as an internal distance. When messages are allowed and the number
        /// falls outside the limits, it shows the limits in display form and returns the prior
        /// text; otherwise it returns the number formatted for display. With messages off, no range
        /// check happens.
        /// </summary>
        private static string GetDistanceDisplayString(string oldLoad, float input, float spanLimitMin, float spanLimitMax, bool allowMessages)
        {
            Distance distance = new Distance(input, -1000, 10000);
            if (allowMessages)
            {
                if (input > spanLimitMax || input < spanLimitMin)
                {
                    MessageBox.Show(string.Format(DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.DISTANCE_MESSAGE_ID),
                        distance.ConvertFromInternalToDisplay(spanLimitMin), distance.ConvertFromInternalToDisplay(spanLimitMax)),
                        DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.DISTANCE_CAPTION_ID), MessageBoxButtons.OK);
                    return oldLoad;
                }
            }

            return distance.ConvertFromInternalToDisplay(input);

        }

        /// <summary>
        /// Parses display text into an internal distance, then applies the same range check as the
        /// numeric overload. If the parser throws, an error box appears and an empty string comes
        /// back, which clears the cell, so the next rebuild removes that load.
        /// </summary>
        private static string GetDistanceDisplayString(string oldLoad, string input, float spanLimitMin, float spanLimitMax, bool allowMessages)
        {
            try
            {
                Distance distance = new Distance(0, -1000, 10000);
                float distanceValue = distance.ConvertFromDisplayToInternal(input);

                if (allowMessages)
                {
                    if (distanceValue > spanLimitMax || distanceValue < spanLimitMin)
                    {

                        MessageBox.Show(string.Format(DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.DISTANCE_MESSAGE_ID),
                            distance.ConvertFromInternalToDisplay(spanLimitMin), distance.ConvertFromInternalToDisplay(spanLimitMax)),
                            DisplayNameStrings.Text(DisplayNameStrings.DisplayNameStringID.DISTANCE_CAPTION_ID), MessageBoxButtons.OK);
                        return oldLoad;
                    }
                }
                return distance.ConvertFromInternalToDisplay(distanceValue);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Wrong Distance Format!\n" + ex.Message, "Input Error", MessageBoxButtons.OK);
                return "";
            }
        }

        /// <summary>
        /// Rows are blanked, not removed. A null _manLoadList is left null.
        /// </summary>
        private void buttonClearAll_Click(object sender, EventArgs e)
        {
            changedByCode = true;
            if (MessageBox.Show("Do you want to remove all the manual loads?",
             "Message", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                for (int i = 0; i < dataGridViewLoadList.Rows.Count; i++)
                {
                    ResetARow(i);
                }
                // Clears the list directly instead of rebuilding it from the now blank rows.
                if (_manLoadList != null)
                    _manLoadList.Clear();
            }
            changedByCode = false;
        }

        /// <summary>
        /// Blanks each selected row, then rebuilds the list, which drops those rows. With full-row
        /// selection every cell of a row is in SelectedCells, so the same row is reset once per
        /// cell with the same result.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            changedByCode = true;
            for (int i = 0; i < dataGridViewLoadList.SelectedCells.Count; i++)
            {
                ResetARow(dataGridViewLoadList.SelectedCells[i].RowIndex);
            }
            UpdateManLoadList();
            changedByCode = false;
        }

        /// <summary>
        /// Leaves every box unchecked and the distance blank; the blank distance is what makes
        /// UpdateManLoadList skip the row.
        /// </summary>
        private void ResetARow(int rowIndex)
        {
            dataGridViewLoadList.Rows[rowIndex].Cells["FromLeft"].Value = false;
            dataGridViewLoadList.Rows[rowIndex].Cells["FromRight"].Value = false;
            dataGridViewLoadList.Rows[rowIndex].Cells["Distance"].Value = "";
            dataGridViewLoadList.Rows[rowIndex].Cells["AlongTC"].Value = false;
            dataGridViewLoadList.Rows[rowIndex].Cells["AlongBC"].Value = false;
        }

        #region Windows form control creator
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.buttonClearAll = new System.Windows.Forms.Button();
            this.dataGridViewLoadList = new System.Windows.Forms.DataGridView();
            this.FromLeft = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.FromRight = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Distance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AlongTC = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.AlongBC = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLoadList)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(214, 167);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(294, 167);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // buttonClearAll
            // 
            this.buttonClearAll.Location = new System.Drawing.Point(83, 167);
            this.buttonClearAll.Name = "buttonClearAll";
            this.buttonClearAll.Size = new System.Drawing.Size(75, 23);
            this.buttonClearAll.TabIndex = 22;
            this.buttonClearAll.Text = "&Clear All";
            this.buttonClearAll.UseVisualStyleBackColor = true;
            this.buttonClearAll.Click += new System.EventHandler(this.buttonClearAll_Click);
            // 
            // dataGridViewLoadList
            // 
            this.dataGridViewLoadList.AllowUserToDeleteRows = false;
            this.dataGridViewLoadList.AllowUserToResizeColumns = false;
            this.dataGridViewLoadList.AllowUserToResizeRows = false;
            this.dataGridViewLoadList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewLoadList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FromLeft,
            this.FromRight,
            this.Distance,
            this.AlongTC,
            this.AlongBC});
            this.dataGridViewLoadList.Location = new System.Drawing.Point(1, 1);
            this.dataGridViewLoadList.MultiSelect = false;
            this.dataGridViewLoadList.Name = "dataGridViewLoadList";
            this.dataGridViewLoadList.RowHeadersVisible = false;
            this.dataGridViewLoadList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewLoadList.Size = new System.Drawing.Size(369, 162);
            this.dataGridViewLoadList.TabIndex = 23;
            this.dataGridViewLoadList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadList_CellContentClick);
            this.dataGridViewLoadList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLoadList_CellEndEdit);
            // 
            // FromLeft
            // 
            this.FromLeft.HeaderText = "From Left";
            this.FromLeft.Name = "FromLeft";
            this.FromLeft.Width = 60;
            // 
            // FromRight
            // 
            this.FromRight.HeaderText = "From Right";
            this.FromRight.Name = "FromRight";
            this.FromRight.Width = 65;
            // 
            // Distance
            // 
            this.Distance.HeaderText = "Distance*";
            this.Distance.Name = "Distance";
            // 
            // AlongTC
            // 
            this.AlongTC.HeaderText = "Along T.C";
            this.AlongTC.Name = "AlongTC";
            this.AlongTC.Width = 60;
            // 
            // AlongBC
            // 
            this.AlongBC.HeaderText = "Along B.C";
            this.AlongBC.Name = "AlongBC";
            this.AlongBC.Width = 60;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(4, 166);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 23);
            this.buttonDelete.TabIndex = 24;
            this.buttonDelete.Text = "&Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 195);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(242, 13);
            this.label1.TabIndex = 25;
            this.label1.Text = "* Clear the Distance field to Delete the load entry ";
            // 
            // ManLoadEntriesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.dataGridViewLoadList);
            this.Controls.Add(this.buttonClearAll);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Name = "ManLoadEntriesControl";
            this.Size = new System.Drawing.Size(372, 216);
            this.Load += new System.EventHandler(this.ManLoadEntryControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLoadList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Gives the property grid a one-line summary of a manual load list, "Number of Loads: N", or
    /// "Empty" for a null value.
    /// </summary>
    internal class ManualLoadListConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(ManualManLoadList))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// The result is the summary string whatever destinationType asks for.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value is ManualManLoadList)
            {
                ManualManLoadList trimItStruct = (ManualManLoadList)value;
                return ConvertToString(trimItStruct);
            }
            else if (value != null)
            {
                // For any other object, reads a non-public instance field named descriptors from
                // the context's property descriptor and expects a PropertyDescriptor array. It
                // then reads the list through the array's first entry. If the array is null or
                // empty, the call falls through to the base converter.
                FieldInfo propertyDescriptorsField = context.PropertyDescriptor.GetType().GetField("descriptors", BindingFlags.NonPublic | BindingFlags.Instance);
                PropertyDescriptor[] propertyDescriptorsInstance = propertyDescriptorsField.GetValue(context.PropertyDescriptor) as PropertyDescriptor[];
                if (propertyDescriptorsInstance != null && propertyDescriptorsInstance.Length > 0)
                {
                    ManualManLoadList trimItStruct = propertyDescriptorsInstance[0].GetValue(value) as ManualManLoadList;
                    return ConvertToString(trimItStruct);
                }
            }
            else if (value == null)
                return "Empty";

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// A null list gives "Empty"; an empty list gives "Number of Loads: 0".
        /// </summary>
        private string ConvertToString(ManualManLoadList input)
        {

            string retVal = string.Empty;

            if (input != null)
            {
                retVal += "Number of Loads: " + input.Count.ToString();
            }

            if (retVal == string.Empty)
                retVal = "Empty";

            return retVal;
    }
}
}
