/*
 * Drop-down editor control that lets a user pick dead load items from a list and shows their sum
 * as the new dead load value. The host sets Data to the current value, then calls Initialize,
 * which fills the list from the top chord, bottom chord or attic item set chosen by the edited
 * property's name. Each selection change recomputes the sum, and Cancel restores the starting
 * value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.Engineering.DisplayProperties
{
    internal class DeadLoadsControl : System.Windows.Forms.UserControl, IEngineeringUserControl<double>
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        //Data members have been set as protected so that derived classes have access to them:
        private System.Windows.Forms.ListBox listBoxDeadLoads;
        private System.Windows.Forms.Label labelSum;
        private System.Windows.Forms.TextBox textBoxSum;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// _deadLoadInitial keeps the value given through Data for Cancel to restore;
        /// _deadLoadItems matches the list box entries index by index.
        /// </summary>
        protected double _deadLoadInitial;
        protected double _deadLoad;
        protected LormeNix.BuildingCode.NorthAmerica.LoadingItem<double>[] _deadLoadItems;

        public virtual double Data
        {
            get { return _deadLoad; }
            // Setting Data also resets the value Cancel returns to.
            set { _deadLoad = value; _deadLoadInitial = _deadLoad; }
        }

        public void Initialize(ITypeDescriptorContext context)
        {
            // Picks the item set by property name; if none matches, the item array stays as it was
            // (null after construction) and the list stays empty.
            if (LoadGeneralUtils.isTopChordDeadLoad(context.PropertyDescriptor.Name))
            {
                _deadLoadItems = LormeNix.BuildingCode.NorthAmerica.LoadingIniUtilsNA.GetAvailableTopChodDeadLoads();
            }
            else if (LoadGeneralUtils.isBottomChordDeadLoad(context.PropertyDescriptor.Name))
            {
                _deadLoadItems = LormeNix.BuildingCode.NorthAmerica.LoadingIniUtilsNA.GetAvailableBottomChordDeadLoads();
            }
            else if (LoadGeneralUtils.isAtticDeadLoad(context.PropertyDescriptor.Name))
            {
                _deadLoadItems = LormeNix.BuildingCode.NorthAmerica.LoadingIniUtilsNA.GetAvailableAtticDeadLoads();
            }

            if (_deadLoadItems != null)
            {
                for (int count = 0; count < _deadLoadItems.Length; count++)
                {
                    // Items are appended, so list index equals array index only when Initialize
                    // runs once on a fresh control.
                    this.listBoxDeadLoads.Items.Add(_deadLoadItems[count].Description);
                }
            }

            // Shows the value from Data, so Data must be set before this call.
            textBoxSum.Text = _deadLoadInitial.ToString();
        }

        public DeadLoadsControl()
            : base()
        {
            _deadLoad = 0.0d;
            _deadLoadInitial = 0.0d;
            _deadLoadItems = null;
            InitializeComponent();
        }

        #region Methods
        /// <summary> 
        /// Here we read the selection indices made by the user in the ListBox and add its corresponding value to the Sum. 
        /// </summary>
        private void listBoxDeadLoads_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The sum starts from zero, not from the initial value: items of 10 and 5 give 15, and
            // deselecting every item gives 0.
            _deadLoad = 0.0;

            System.Windows.Forms.ListBox.SelectedIndexCollection sic = listBoxDeadLoads.SelectedIndices;

            for (int i = 0; i < sic.Count; i++)
            {
                _deadLoad += _deadLoadItems[sic[i]].Value;
            }

            textBoxSum.Text = _deadLoad.ToString();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            listBoxDeadLoads.ClearSelected();
            // The restore follows ClearSelected, so whatever selection handling the clearing
            // triggers is overwritten with the starting value.
            _deadLoad = _deadLoadInitial;
            textBoxSum.Text = _deadLoad.ToString();
        }

        #endregion Methods

        #region IEngineeringUserControl_Members

        public System.Windows.Forms.Design.IWindowsFormsEditorService EditorService
        {
            //Nobody cares what they service is...we just want to shut off UITypeEditor's 
            // assertion of its value having been set during FormatValue...
            get { return null; }
            // The service is ignored; the getter returns null.
            set { }
        }

        public void SetOnLeaveFlags()
        {
            // nothing to do...
        }

        public object OldValue
        {
            get { return null; }
            set { return; }
        }

        #endregion IEngineeringUserControl_Members

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.listBoxDeadLoads = new System.Windows.Forms.ListBox();
            this.labelSum = new System.Windows.Forms.Label();
            this.textBoxSum = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxDeadLoads
            // 
            this.listBoxDeadLoads.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxDeadLoads.FormattingEnabled = true;
            this.listBoxDeadLoads.Location = new System.Drawing.Point(8, 12);
            this.listBoxDeadLoads.Name = "listBoxDeadLoads";
            this.listBoxDeadLoads.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBoxDeadLoads.Size = new System.Drawing.Size(261, 160);
            this.listBoxDeadLoads.TabIndex = 0;
            this.listBoxDeadLoads.SelectedIndexChanged += new System.EventHandler(this.listBoxDeadLoads_SelectedIndexChanged);
            // 
            // labelSum
            // 
            this.labelSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelSum.AutoSize = true;
            this.labelSum.Location = new System.Drawing.Point(30, 193);
            this.labelSum.Name = "labelSum";
            this.labelSum.Size = new System.Drawing.Size(104, 13);
            this.labelSum.TabIndex = 1;
            this.labelSum.Text = "Sum of Dead Loads:";
            // 
            // textBoxSum
            // 
            this.textBoxSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSum.Enabled = false;
            this.textBoxSum.Location = new System.Drawing.Point(150, 190);
            this.textBoxSum.Name = "textBoxSum";
            this.textBoxSum.Size = new System.Drawing.Size(103, 20);
            this.textBoxSum.TabIndex = 2;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(97, 222);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(74, 22);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // DeadLoadsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.textBoxSum);
            this.Controls.Add(this.labelSum);
            this.Controls.Add(this.listBoxDeadLoads);
            this.Name = "DeadLoadsControl";
            this.Size = new System.Drawing.Size(279, 256);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
