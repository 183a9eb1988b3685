/*
 * Provides a drop-down editor for topographic factor wind settings, shown through a Windows Forms
 * editor service as a hill or escarpment picture beside a property grid and OK/Cancel buttons. The
 * caller sets Data, EditorService and OldValue, then calls Initialize. Initialize binds the grid
 * to Data through pseudo properties whose setters write straight into that object. OK or Cancel
 * records whether the edit was accepted and closes the drop-down. SetOnLeaveFlags then calls
 * SaveData on Data only if OK was the last button pressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using static LormeNix.BuildingCode.NorthAmerica.DisplayBuildingCodeSettingsCA;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// The interface ties this control to TopographicFactorWindProperties, which is the type its
    /// grid edits and its old value snapshots.
    /// </summary>
    public class TopographicFactorWindControlCA : UserControl, LormeNix.Engineering.DisplayProperties.IEngineeringUserControl<DisplayBuildingCodeSettingsCA.TopographicFactorWindProperties>
    {
        #region Fields
        /// <summary>
        /// A flag indicating that the new value is accepted.
        /// </summary>
        private bool _newValAccepted = false;

        /// <summary>
        /// TopographicFactorWindProperties data.
        /// </summary>
        private TopographicFactorWindProperties _data;

        /// <summary>
        /// The editor service.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService _edSrv;

        /// <summary>
        /// The old value.
        /// </summary>
        private object _oldValue;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TopographicFactorWindControlCA"/> class.
        /// </summary>
        public TopographicFactorWindControlCA()
        {
            // This only builds the child controls; the grid has no object or display settings
            // until Initialize runs.
            this.InitializeComponent();
        }
        #endregion

        #region IEngineeringUserControl members...
        /// <summary>
        /// Gets or sets the TopographicFactorWindProperties property.
        /// </summary>
        public TopographicFactorWindProperties Data
        {
            get { return this._data; }
            // The object is kept by reference, so grid edits change the caller's instance
            // directly, whether or not OK is pressed later.
            set { this._data = value; }
        }

        /// <summary>
        /// Gets or sets the IWindowsFormsEditorService.
        /// </summary>
        public System.Windows.Forms.Design.IWindowsFormsEditorService EditorService
        {
            get { return this._edSrv; }
            // This must be set before OK or Cancel is clicked, because both handlers call
            // CloseDropDown on it without a null check.
            set { this._edSrv = value; }
        }

        /// <summary>
        /// Sets the flags for click event
        /// </summary>
        public void SetOnLeaveFlags()
        {
            // The flag starts false and is changed only by the buttons, so closing without
            // pressing OK never saves; it is not cleared after saving, so a second call after OK
            // saves again.
            if (_newValAccepted)
            {
                _data.SaveData();
            }
        }

        /// <summary>
        /// Setting and getting the old value
        /// </summary>
        public object OldValue
        {
            get
            {
                return _oldValue;
            }

            set
            {
                // A value of any other type, or null, is ignored and the previous snapshot stays;
                // a matching value is stored as the result of Clone, not as the passed reference.
                TopographicFactorWindProperties KD = value as TopographicFactorWindProperties;
                if (KD != null)
                {
                    _oldValue = KD.Clone();
                }
            }
        }

        /// <summary>
        /// Initializes the control with its data.
        /// </summary>
        /// <param name="context">The ITypeDescriptorContext that provides the context information for the value.</param>
        public void Initialize(ITypeDescriptorContext context)
        {
            //// Load topographic factor picture
            pictureBox1.Image = Foundation.ResourceManagement.GlobalResources.GetObject("HillEscarpmentImage") as Bitmap;

            // Data must be set before this call; a null Data would also fail further down, where
            // AllowedHillShapeTypes is read from it.
            this.TopographicFactorWindItems.SelectedObject = this.Data;

            // Each pseudo property pairs a getter, which wraps a Data value in a display type,
            // with a setter that writes the edited value back into Data.
            var configurableDisplaySettings = LormeNix.Infrastructure.UI.DisplaySettings.DefaultDisplaySettings.Create<TopographicFactorWindProperties>(true);
            var category = new LormeNix.Engineering.DisplayProperties.DisplayCategory( "Topographic Factor Wind Properties" ); 
            
            // This Yes/No switch drives the rules below: the factor is editable only when it is
            // on, and the hill geometry is shown only when it is off.
            var pseudoConfigProp = configurableDisplaySettings.RegisterPseudoProperty<DisplayProperties.YesNo>(
                "TopographicFactorWindUserDefined",
                c => new DisplayProperties.YesNo(c.IsTopographicFactorWindUserDefined),
                ( c, value ) => c.IsTopographicFactorWindUserDefined = value.Value);
            category.AddAndUpdateProperty(pseudoConfigProp);
            
            // The factor's range is TopographicFactorWindMinVal up to float.MaxValue; the value is
            // cast to float for display.
            var topoWindPseudoConfigProp = configurableDisplaySettings.RegisterPseudoProperty<DisplayProperties.DecimalQuantity>(
                "TopographicFactor"
                , c => new DisplayProperties.DecimalQuantity((float)c.TopographicFactorWind, c.TopographicFactorWindMinVal, float.MaxValue)
                , (c, value) => c.TopographicFactorWind = value.Value);
            topoWindPseudoConfigProp.ReadOnlyIf(c => !c.IsTopographicFactorWindUserDefined);
            category.AddAndUpdateProperty(topoWindPseudoConfigProp);
            
            // The hill shape is offered as an enum list.
            var shapePseudoConfigProp = configurableDisplaySettings.RegisterPseudoProperty<TopologyShapeType>(
                "Shape",
                c => c.TopologyShapeType,
                (c, value) => c.TopologyShapeType = value);
            shapePseudoConfigProp.BrowsableIf(c => !c.IsTopographicFactorWindUserDefined);
            // The Include filter, together with the enum converter on the next line, limits the
            // shape choices to Data.AllowedHillShapeTypes, read once here when Initialize runs.
            shapePseudoConfigProp.SetAttribute(new LormeNix.Infrastructure.UI.DisplaySettings.EnumToDisplayFilterAttribute(LormeNix.Infrastructure.UI.DisplaySettings.EnumToDisplayFilterType.Include, this.Data.AllowedHillShapeTypes));
            shapePseudoConfigProp.TypeConverter(typeof(LormeNix.Infrastructure.UI.DisplaySettings.EnumToDisplayTypeConverter<TopologyShapeType>));
            category.AddAndUpdateProperty(shapePseudoConfigProp);
            
            // Height, width and height above ground have a lower bound of zero, while the distance
            // from the peak below is the only one that accepts negative values, down to
            // float.MinValue.
            var hillHeightPseudoConfigProp = configurableDisplaySettings.RegisterPseudoProperty<DisplayProperties.UnitDisplayTypes.Distance>(
                "HillHeight",
                c => new DisplayProperties.UnitDisplayTypes.Distance((float)c.HeightOfHillOrEscarpment, 0f, float.MaxValue),
                (c, value) => c.HeightOfHillOrEscarpment = value.Value);
            hillHeightPseudoConfigProp.BrowsableIf(c => !c.IsTopographicFactorWindUserDefined);
            category.AddAndUpdateProperty(hillHeightPseudoConfigProp);
            
            var hillWidthPseudoConfigProp = configurableDisplaySettings.RegisterPseudoProperty<DisplayProperties.UnitDisplayTypes.Distance>(
                "HillWidth",
                c => new DisplayProperties.UnitDisplayTypes.Distance((float)c.HillWidth, 0f, float.MaxValue),
                (c, value) => c.HillWidth = value.Value);
            hillWidthPseudoConfigProp.BrowsableIf(c => !c.IsTopographicFactorWindUserDefined);
            category.AddAndUpdateProperty(hillWidthPseudoConfigProp);
            
            var horizChaingeDistFromHillPeakPseudoConfigProp = configurableDisplaySettings.RegisterPseudoProperty<DisplayProperties.UnitDisplayTypes.Distance>(
                "DistanceFromHillPeak",
                c => new DisplayProperties.UnitDisplayTypes.Distance((float)c.VectorFromHillPeak, float.MinValue, float.MaxValue),
                (c, value) => c.VectorFromHillPeak = value.Value);
            horizChaingeDistFromHillPeakPseudoConfigProp.BrowsableIf(c => !c.IsTopographicFactorWindUserDefined);
            category.AddAndUpdateProperty(horizChaingeDistFromHillPeakPseudoConfigProp);
            
            var heightAboveGroundPseudoConfigProp = configurableDisplaySettings.RegisterPseudoProperty<DisplayProperties.UnitDisplayTypes.Distance>(
                "HeightAboveGround",
                c => new DisplayProperties.UnitDisplayTypes.Distance((float)c.HeightAboveGround, 0f, float.MaxValue),
                (c, value) => c.HeightAboveGround = value.Value);
            heightAboveGroundPseudoConfigProp.BrowsableIf(c => !c.IsTopographicFactorWindUserDefined);
            category.AddAndUpdateProperty(heightAboveGroundPseudoConfigProp);
            
            // The grid receives the settings only after all pseudo properties have been registered
            // on them.
            this.TopographicFactorWindItems.DisplaySettings = configurableDisplaySettings;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// The click event handler of the OK button.
        /// </summary>
        /// <param name="sender">The object which triggers the event.</param>
        /// <param name="e">The EventArgs.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Marking the value as accepted before closing lets a later SetOnLeaveFlags call
            // SaveData.
            _newValAccepted = true;
            EditorService.CloseDropDown();
        }

        /// <summary>
        /// The click event handler of the Cancel button.
        /// </summary>
        /// <param name="sender">The object which triggers the event.</param>
        /// <param name="e">The EventArgs.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Clearing the flag also cancels an earlier OK in the same session, so nothing is
            // saved.
            _newValAccepted = false;
            EditorService.CloseDropDown();
        }
        #endregion

        #region Override methods
        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates the components container, so it can be null here
            // and the check prevents a NullReferenceException.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Initializes the components.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopographicFactorWindControlCA));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.TopographicFactorWindItems = new LormeNix.Infrastructure.UI.CustomControls.WinForms.DynamicPropertyGrid();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            //// pictureBox1
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(339, 354);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            //// TopographicFactorWindItems
            this.TopographicFactorWindItems.DisplaySettings = null;
            this.TopographicFactorWindItems.DisplaySettingsType = null;
            this.TopographicFactorWindItems.Location = new System.Drawing.Point(348, 3);
            this.TopographicFactorWindItems.Name = "TopographicFactorWindItems";
            this.TopographicFactorWindItems.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.TopographicFactorWindItems.SearchBackColor = System.Drawing.SystemColors.Window;
            this.TopographicFactorWindItems.SearchForeColor = System.Drawing.SystemColors.WindowText;
            this.TopographicFactorWindItems.SearchString = "";
            this.TopographicFactorWindItems.Size = new System.Drawing.Size(396, 325);
            this.TopographicFactorWindItems.TabIndex = 17;
            this.TopographicFactorWindItems.ToolbarVisible = false;
            //// btnOK
            this.btnOK.Location = new System.Drawing.Point(587, 334);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 30;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //// btnCancel
            this.btnCancel.CausesValidation = false;
            this.btnCancel.Location = new System.Drawing.Point(668, 334);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 31;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //// TopographicFactorWindControlCA
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.TopographicFactorWindItems);
            this.Controls.Add(this.pictureBox1);
            this.Name = "TopographicFactorWindControlCA";
            this.Size = new System.Drawing.Size(747, 360);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// This grid shows and edits Data through the pseudo properties registered in Initialize.
        /// </summary>
        private LormeNix.Infrastructure.UI.CustomControls.WinForms.DynamicPropertyGrid TopographicFactorWindItems;

        private System.Windows.Forms.Button btnOK;

        private System.Windows.Forms.Button btnCancel;
        #endregion
    }
}
