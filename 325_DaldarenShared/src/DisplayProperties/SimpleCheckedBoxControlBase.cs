/*
 * Provides a property-grid drop-down for picking several values from a fixed list.
 * SimpleCheckedBoxControlEditor opens a SimpleCheckedBoxControl over a
 * SimpleCheckedBoxControlBase, which owns the allowed values and the current selection. Each
 * check, Select All or Clear changes that object at once, and Cancel restores the snapshot taken
 * when the control was built. When the drop-down closes, the editor returns a fresh copy, so the
 * grid sees a new value. SimpleCheckedBoxControlConverter shows the selection as a comma-separated
 * string and offers the allowed values, and ListControlItem lets rows carry a title and tooltip
 * while comparing by their underlying value.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel.Design;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /*
     * SimpleCheckedBoxControl class.
    */
    public class SimpleCheckedBoxControl : System.Windows.Forms.UserControl
    {
        private CheckedListBox checkedListBox1;
        private Button btnOK;
        private Button btnCancel;
        private Container components;

        /// <summary>
        /// Set by the editor before the control is shown; while it is unset, OK and Cancel do
        /// nothing.
        /// </summary>
        private IWindowsFormsEditorService edSrv;
        public IWindowsFormsEditorService EditorService
        {
            get { return edSrv; }
            set { edSrv = value; }

        }

        /*
         * SimpleCheckedBoxControl constructor.
        */
        public SimpleCheckedBoxControl(SimpleCheckedBoxControlBase controlBase, ArrayList values, ArrayList defaultValues)
        {
            InitializeComponent();
            this.BackColor = System.Drawing.SystemColors.Control;
            btnOK.BackColor = System.Drawing.SystemColors.Control;
            btnCancel.BackColor = System.Drawing.SystemColors.Control;

            this.simpleCheckedBoxControl = controlBase;

            // SelectedStrings returns a new list, so later edits leave this snapshot unchanged and
            // Cancel can restore it.
            originalSelectedValues = simpleCheckedBoxControl.SelectedStrings;

            // One click both selects and toggles a row, which the ItemCheck handler relies on
            // because it reads SelectedItem rather than the row at e.Index.
            checkedListBox1.CheckOnClick = true;

            checkedListBox1.MouseHover += new EventHandler(checkedListBox1_MouseHover);
            checkedListBox1.MouseMove += new MouseEventHandler(checkedListBox1_MouseMove);

            // A row is checked when defaultValues contains it; Contains uses Equals, so
            // ListControlItem rows match by their underlying value.
            foreach (object o in values)
            {
                if (defaultValues.Contains(o))
                {
                    checkedListBox1.Items.Add(o, CheckState.Checked);
                }
                else
                {
                    checkedListBox1.Items.Add(o);
                }

            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListBox1.Location = new System.Drawing.Point(3, 33);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(282, 214);
            this.checkedListBox1.TabIndex = 0;
            this.checkedListBox1.ThreeDCheckBoxes = true;
            this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(151, 266);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(64, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(221, 266);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Location = new System.Drawing.Point(14, 3);
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new System.Drawing.Size(85, 26);
            this.buttonSelectAll.TabIndex = 3;
            this.buttonSelectAll.Text = "Select All";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(187, 4);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(88, 24);
            this.buttonClear.TabIndex = 4;
            this.buttonClear.Text = "Clear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // SimpleCheckedBoxControl
            // 
            this.Controls.Add(buttonClear);
            this.Controls.Add(buttonSelectAll);
            this.Controls.Add(this.checkedListBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "SimpleCheckedBoxControl";
            this.Size = new System.Drawing.Size(288, 293);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// ItemCheck is raised before the check state changes, so the handler goes by e.NewValue.
        /// It passes the selected row to the bound object, which assumes the row being toggled is
        /// also the selected one. A null selection is skipped, and a NullReferenceException is
        /// swallowed.
        /// </summary>
        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                if (e.NewValue == CheckState.Checked)
                {
                    if(checkedListBox1.SelectedItem != null)
                        this.simpleCheckedBoxControl.AddSelectedValue(checkedListBox1.SelectedItem);
                }
                else
                {
                    if (checkedListBox1.SelectedItem != null)
                        this.simpleCheckedBoxControl.RemoveSelectedValue(checkedListBox1.SelectedItem);
                }
            }
            catch (NullReferenceException) { }
        }

        /// <summary>
        /// Restores the snapshot before closing, so edits made while the drop-down was open are
        /// undone; EditValue still returns a copy afterward.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (edSrv != null)
            {
                simpleCheckedBoxControl.SetSelectedValues(originalSelectedValues);
                edSrv.CloseDropDown();
            }
        }

        /// <summary>
        /// Edits are already applied to the bound object, so OK only closes the drop-down.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (edSrv != null)
            {
                edSrv.CloseDropDown();
            }
        }
        
        private SimpleCheckedBoxControlBase simpleCheckedBoxControl;
        private ToolTip toolTip1;
        private ArrayList originalSelectedValues;

        /// <summary>
        /// -1 means no row; IndexFromPoint also returns -1 when the pointer is not over a row.
        /// </summary>
        private int hoverOverIndex=-1;

        /// <summary>
        /// The tooltip is refreshed only when the pointer moves onto a different row, so moving
        /// within one row does not reset it.
        /// </summary>
        private void checkedListBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (checkedListBox1.Items.Count > 0)
            {
                int index = this.checkedListBox1.IndexFromPoint(e.Location);
                if (hoverOverIndex != index)
                {
                    hoverOverIndex = index;
                    ShowToolTip();
                }
            }
        }

        private void checkedListBox1_MouseHover(object sender, EventArgs e)
        {
             ShowToolTip();               
        }

        /// <summary>
        /// Only ListControlItem rows have tooltip text; for any other item, whatever tooltip was
        /// set last stays.
        /// </summary>
        private void ShowToolTip()
        {
            if (hoverOverIndex > -1)
            {
                Object obj = checkedListBox1.Items[hoverOverIndex];
                ListControlItem displayObject = obj as ListControlItem;
                if (displayObject != null)
                {
                    this.toolTip1.ToolTipTitle = displayObject.ToolTipTitle;
                    toolTip1.SetToolTip(checkedListBox1, displayObject.ToolTipText);
                }
            }
        }

        private Button buttonSelectAll;
        private Button buttonClear;

        /// <summary>
        /// Checking a row also raises ItemCheck, which may add the selected row again;
        /// AddSelectedValue ignores the duplicate, so each value is added once.
        /// </summary>
        private void buttonSelectAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                checkedListBox1.SetItemChecked(i, true);
                simpleCheckedBoxControl.AddSelectedValue(checkedListBox1.Items[i]);
            }
        }

        /// <summary>
        /// RemoveSelectedValue on a value not in the selection does nothing, so rows that were
        /// already unchecked cause no change.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                checkedListBox1.SetItemChecked(i, false);
                simpleCheckedBoxControl.RemoveSelectedValue(checkedListBox1.Items[i]);
            }
        }
    }

    /*
     * ListControlItem class.
    */
    public class ListControlItem
    {
        private object value;
        /*
		* Value returns type is Object
		*/
        public object Value
        {
            get { return value; }
        }

        private string title;
        /*
		* Title returns type is String
		*/
        public string Title
        {
            get { return title; }
        }

        private string toolTipTitle;
        /*
		* ToolTipTitle returns type is String
		*/
        public string ToolTipTitle
        {
            get { return toolTipTitle; }
        }

        private string toolTipText;
        /*
		* ToolTipText returns type is String
		*/
        public string ToolTipText
        {
            get { return toolTipText; }
        }

        /*
		 * ListControlItem constructor.
		*/
        public ListControlItem(object itemValue, string itemTitle, string itemToolTipTitle, string itemToolTipText)
        {
            value = itemValue;
            title = itemTitle;
            // A null or blank title falls back to the value's text, so a blank title needs a
            // non-null value.
            if (title == null || title.Trim() == string.Empty)
            {
                title = value.ToString();
            }
            toolTipTitle = itemToolTipTitle;
            toolTipText = itemToolTipText;
        }

        /*
		* Method ToString. 
		* Parameters:  None
		*/
        public override string ToString()
        {
            // CheckedListBox displays items by ToString, so the row text is the title.
            return Title;
        }

        /*
		* Method Equals. 
		* Parameters:  Object
		*/
        public override bool Equals(Object obj)
        {
            // Equality goes by value alone: title and tooltips are ignored, and a null value
            // equals only the same instance.
            if (this == obj)
            {
                return true;
            }

            if (value == null)
            {
                return false;
            }

            ListControlItem item = obj as ListControlItem;

            return (item != null) && value.Equals(item.value);
        }

        /*
		* Method GetHashCode. 
		* Parameters:  None
		*/
        public override int GetHashCode()
        {
            // Matches Equals by hashing only the value; a null value hashes to 0.
            return (value != null) ? value.GetHashCode() : 0;
        }

    }

    /*
     * SimpleCheckedBoxControlConverter class.
    */
    public class SimpleCheckedBoxControlConverter : TypeConverter
    {
        /*
		 * Method CanConvertTo. 
		 * Parameters:  ITypeDescriptorContext, Type
		*/
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destType);
        }

        /*
		 * Method ConvertTo. 
		 * Parameters:  ITypeDescriptorContext, CultureInfo, Object, Type
		*/
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            // The string form is the selection summary from SimpleCheckedBoxControlBase.ToString,
            // such as "A, C" or the no-selection text.
            if (destType == typeof(string) && value is SimpleCheckedBoxControlBase)
            {
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        /*
		 * Method GetStandardValuesSupported. 
		 * Parameters:  ITypeDescriptorContext
		*/
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Standard values are offered only when the edited value is a
            // SimpleCheckedBoxControlBase, and GetStandardValues relies on that to cast and list
            // its allowed values.
            object valueFromContext = DisplayTypeConverter.GetValueFromContext(context);
            return valueFromContext is SimpleCheckedBoxControlBase;
        }

        /*
		 * Method GetStandardValues. 
		 * Parameters:  ITypeDescriptorContext
		*/
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            object valueFromContext = DisplayTypeConverter.GetValueFromContext(context);
            return new TypeConverter.StandardValuesCollection((valueFromContext as SimpleCheckedBoxControlBase).AllDefaultStrings);
        }

    }

    /*
     * SimpleCheckedBoxControlEditor class.
    */
    public class SimpleCheckedBoxControlEditor : UITypeEditor
    {
        private SimpleCheckedBoxControl control;

        /*
		 * Method EditValue. 
		 * Parameters:  ITypeDescriptorContext, IServiceProvider, Object
		*/
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value)
        {
            // Access the Property Browser's UI display service
            IWindowsFormsEditorService edSrv = (IWindowsFormsEditorService)
            sp.GetService(typeof(IWindowsFormsEditorService));

            // If the service is null, return the passed-in value
            if (edSrv == null) return value;

            // An existing value is edited in place. When there is none, a new instance of the
            // property's declared type is created, which needs that type to have a public
            // parameterless constructor.
            SimpleCheckedBoxControlBase simpleBoxBase = null;
            if (value != null)
            {
                simpleBoxBase = (value as SimpleCheckedBoxControlBase);
                control = new SimpleCheckedBoxControl(simpleBoxBase, simpleBoxBase.AllDefaultStrings, simpleBoxBase.SelectedStrings);
            }
            else
            {
                simpleBoxBase = (SimpleCheckedBoxControlBase)Activator.CreateInstance(context.PropertyDescriptor.PropertyType);
                control = new SimpleCheckedBoxControl(simpleBoxBase, simpleBoxBase.AllDefaultStrings, simpleBoxBase.SelectedStrings);
            }


            control.EditorService = edSrv;
            // DropDownControl returns only once the drop-down has closed, so the control can be
            // disposed right after.
            edSrv.DropDownControl(control);
            control.Dispose();

            // Returns a new object rather than the edited one, so the grid registers a change.
            // Copy is virtual so that subclasses return their own type, which matters because
            // Equals compares runtime types.
            SimpleCheckedBoxControlBase returnValue = simpleBoxBase.Copy();
            returnValue.SetSelectedValues(simpleBoxBase.SelectedStrings);

            return (returnValue);
        }

        /*
		 * Method GetEditStyle. 
		 * Parameters:  ITypeDescriptorContext
		*/
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
    /*
     * SimpleCheckedBoxControlBase class.
    */
    [Serializable]
    [TypeConverter(typeof(SimpleCheckedBoxControlConverter))]
    [Editor(typeof(SimpleCheckedBoxControlEditor),
    typeof(UITypeEditor))]
    [UIAutoTypeEditor(true)]
    public class SimpleCheckedBoxControlBase
    {
        /// <summary>
        /// The order of allDefaultValues sets the order of selectedValues: every add or set
        /// re-sorts by position in this list.
        /// </summary>
        ArrayList allDefaultValues = new ArrayList();
        ArrayList selectedValues = new ArrayList();

        /// <summary>
        /// The allowed values are copied in first because SetSelectedValues sorts against them.
        /// </summary>
        public SimpleCheckedBoxControlBase(ICollection selectedValues, ICollection allowedValues)
        {
            allDefaultValues.AddRange(allowedValues);
            
            SetSelectedValues(selectedValues);
        }

        /*
		 * Method Equals. 
		 * Parameters:  Object
		*/
        public override bool Equals(object obj)
        {
            // Equal means the exact same runtime type and both lists matching element by element,
            // in order. Selections are kept sorted by allowed order, so the same set of picks
            // gives the same order.
            if (obj == this)
                return true;
            if (obj == null)
                return false;
            if (GetType().Equals(obj.GetType()) == false)
                return false;
            SimpleCheckedBoxControlBase ids = (SimpleCheckedBoxControlBase)obj;

            if (AreContentsEqual(this.selectedValues, ids.selectedValues) == false)
                return false;
            if (AreContentsEqual(this.allDefaultValues, ids.allDefaultValues) == false)
                return false;
            return true;
        }

        /*
		* Method GetHashCode. 
		* Parameters:  None
		*/
        public override int GetHashCode()
        {
            // Hashes the display string, which depends only on the selection; objects equal under
            // Equals have equal selections and so equal hashes.
            return this.ToString().GetHashCode();
        }

        /*
		* Method ToString. 
		* Parameters:  None
		*/
        public override string ToString()
        {
            if (selectedValues.Count == 0)
                return "No current selections";

            StringBuilder sb = new StringBuilder();

            foreach (object val in selectedValues)
            {
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(val.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Drops selections that are no longer allowed in two passes: nonmatching entries are
        /// nulled, then the survivors are copied into a new list in their order. With allowed [A,
        /// B] and selection [A, C], the result is [A]. The list is replaced only when something was
        /// removed.
        /// </summary>
        public void RemoveInvalidSelections()
        {
            ArrayList currentSelections = SelectedStrings;
            bool somethingRemoved = false;
            for (int i = currentSelections.Count - 1; i >= 0; i--)
            {
                if (!AllDefaultStrings.Contains(currentSelections[i]))
                {
                    currentSelections[i] = null;
                    somethingRemoved = true;
                }
            }

            if (somethingRemoved)
            {
                ArrayList newSelectedValues = new ArrayList();
                for (int i = 0; i < currentSelections.Count; i++)
                {
                    if (currentSelections[i] != null)
                    {
                        newSelectedValues.Add(currentSelections[i]);
                    }
                }
                selectedValues = newSelectedValues;
            }
        }

        /* 
		 * Private class used to compare items in the selected items list
		 */
        private class ValueComparer : IComparer
        {
            private ArrayList sortedValues;

            public ValueComparer(ArrayList sortedVals)
            {
                this.sortedValues = sortedVals;
            }

            int IComparer.Compare(object x, object y)
            {
                return Compare(x, y);
            }

            /// <summary>
            /// Orders values by their index in the allowed list, and a value not in it gets -1 and
            /// sorts before all allowed ones. With allowed [A, B, C], the selection C, A sorts to
            /// A, C.
            /// </summary>
            private int Compare(object x, object y)
            {
                return sortedValues.IndexOf(x).CompareTo(sortedValues.IndexOf(y));
            }
        }

        /*
		* AllDefaultStrings returns type is ArrayList
		*/
        public ArrayList AllDefaultStrings
        {
            // Both getters return copies, so callers can change the returned list without touching
            // this object.
            get { return new ArrayList(allDefaultValues); }
        }

        /*
		* SelectedStrings returns type is ArrayList
		*/
        public ArrayList SelectedStrings
        {
            get { return new ArrayList(selectedValues); }
        }

        /*
		 * Method Copy. 
		 * Parameters:  None
		*/
        public virtual SimpleCheckedBoxControlBase Copy()
        {
            // The constructor copies the elements into new lists, so the copy shares no list with
            // this object.
            return new SimpleCheckedBoxControlBase(this.selectedValues, this.allDefaultValues);
        }

        /*
		 * Method SetSelectedValues. 
		 * Parameters:  ICollection
		*/
        internal void SetSelectedValues(ICollection selectedValues)
        {
            this.selectedValues.Clear();
            this.selectedValues.AddRange(selectedValues);
            SortSelectedValues();
        }

        /*
		 * Method AddSelectedValue. 
		 * Parameters:  ( Object
		*/
        internal void AddSelectedValue(object selectedValue)
        {
            // Null and duplicate values are ignored; Contains compares with Equals.
            if (selectedValue == null)
            {
                return;
            }

            if (selectedValues.Contains(selectedValue))
            {
                return;
            }

            selectedValues.Add(selectedValue);
            SortSelectedValues();
        }

        /*
		 * Method RemoveSelectedValue. 
		 * Parameters:  ( Object
		 */
        internal void RemoveSelectedValue(object selectedValue)
        {
            // Removal keeps the others in order, so no re-sort is needed, and removing an absent
            // value does nothing.
            selectedValues.Remove(selectedValue);
        }

        /*
		 * Method SortSelectedValues. 
		 * Parameters:  None
		*/
        private void SortSelectedValues()
        {
            selectedValues.Sort(new ValueComparer(allDefaultValues));
        }

        /*
		 * Method AreContentsEqual. 
		 * Parameters:  IList, IList
		*/
        private bool AreContentsEqual(IList list1, IList list2)
        {
            // Order-sensitive comparison that uses object.Equals for each pair, which treats two
            // nulls as equal.
            if (list1 == list2)
            {
                return true;
            }

            if ((list1 == null) || (list2 == null))
            {
                return ((list1 == null) && (list2 == null));
            }

            if (list1.Count != list2.Count)
            {
                return false;
            }

            for (int index = 0; index < list1.Count; index++)
            {
                if (object.Equals(list1[index], list2[index]) == false)
                    return false;
            }
            
            return true;
        }
    }
}
