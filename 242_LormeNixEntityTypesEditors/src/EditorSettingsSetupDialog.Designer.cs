namespace LormeNix.EntityTypes.Editors
{
	partial class EditorSettingsSetupDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code." )]
		private void InitializeComponent()
		{
            this._nameLengthLimitsGroupControl = new DevExpress.XtraEditors.GroupControl();
            this._entityTypeNameLimitLabel = new DevExpress.XtraEditors.LabelControl();
            this._entityTypeNameLimitUpDown = new DevExpress.XtraEditors.SpinEdit();
            this._groupNameLimitUpDown = new DevExpress.XtraEditors.SpinEdit();
            this._groupNameLimitLabel = new DevExpress.XtraEditors.LabelControl();
            this._subGroupNameLimitUpDown = new DevExpress.XtraEditors.SpinEdit();
            this._subGroupNameLimitLabel = new DevExpress.XtraEditors.LabelControl();
            this._memberTypeNameLimitLabel = new DevExpress.XtraEditors.LabelControl();
            this._memberTypeNameLimitUpDown = new DevExpress.XtraEditors.SpinEdit();
            this._okButton = new DevExpress.XtraEditors.SimpleButton();
            this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this._propertyEvaluationLimitsGroupControl = new DevExpress.XtraEditors.GroupControl();
            this._lowPitchTCProfilePropertyNameLabel = new DevExpress.XtraEditors.LabelControl();
            this._lowPitchTCProfileMaxPitchLabel = new DevExpress.XtraEditors.LabelControl();
            this._lowPitchTCProfileMaxPitchUpDown = new DevExpress.XtraEditors.SpinEdit();
            this._lowPitchTCProfilePropertyUnitsLabel = new DevExpress.XtraEditors.LabelControl();
            this._steppedBCProfilePropertyNameLabel = new DevExpress.XtraEditors.LabelControl();
            this._steppedBCProfileMaxStepHeightLabel = new DevExpress.XtraEditors.LabelControl();
            this._steppedBCProfileMaxStepHeightTextBox = new DevExpress.XtraEditors.TextEdit();
            this._vaultedSteppedBCProfilePropertyNameLabel = new DevExpress.XtraEditors.LabelControl();
            this._vaultedSteppedBCProfileMinHorizSegmentLengthLabel = new DevExpress.XtraEditors.LabelControl();
            this._vaultedSteppedBCProfileMinHorizSegmentLengthTextBox = new DevExpress.XtraEditors.TextEdit();
            this._steppedTCProfilePropertyNameLabel = new DevExpress.XtraEditors.LabelControl();
            this._steppedTCProfileMaxStepHeightLabel = new DevExpress.XtraEditors.LabelControl();
            this._steppedTCProfileMaxStepHeightTextBox = new DevExpress.XtraEditors.TextEdit();
            this._steppedTCProfileMinHorizSegmentLengthLabel = new DevExpress.XtraEditors.LabelControl();
            this._steppedTCProfileMinHorizSegmentLengthTextBox = new DevExpress.XtraEditors.TextEdit();
            this._wallPlateTouchingPropertyNameLabel = new DevExpress.XtraEditors.LabelControl();
            this._wallPlateTouchingMaxEndIntersectionDistanceLabel = new DevExpress.XtraEditors.LabelControl();
            this._wallPlateTouchingMaxEndIntersectionDistanceTextBox = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this._nameLengthLimitsGroupControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._propertyEvaluationLimitsGroupControl)).BeginInit();
            this._nameLengthLimitsGroupControl.SuspendLayout();
            this._propertyEvaluationLimitsGroupControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // _nameLengthLimitsGroupControl
            // 
            this._nameLengthLimitsGroupControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._nameLengthLimitsGroupControl.Controls.Add(this._memberTypeNameLimitUpDown);
            this._nameLengthLimitsGroupControl.Controls.Add(this._memberTypeNameLimitLabel);
            this._nameLengthLimitsGroupControl.Controls.Add(this._subGroupNameLimitUpDown);
            this._nameLengthLimitsGroupControl.Controls.Add(this._subGroupNameLimitLabel);
            this._nameLengthLimitsGroupControl.Controls.Add(this._groupNameLimitUpDown);
            this._nameLengthLimitsGroupControl.Controls.Add(this._groupNameLimitLabel);
            this._nameLengthLimitsGroupControl.Controls.Add(this._entityTypeNameLimitUpDown);
            this._nameLengthLimitsGroupControl.Controls.Add(this._entityTypeNameLimitLabel);
            this._nameLengthLimitsGroupControl.Location = new System.Drawing.Point( 12, 12 );
            this._nameLengthLimitsGroupControl.Name = "nameLengthLimitsGroupControl";
            this._nameLengthLimitsGroupControl.Size = new System.Drawing.Size( 260, 130 );
            this._nameLengthLimitsGroupControl.TabIndex = 0;
            this._nameLengthLimitsGroupControl.TabStop = false;
            this._nameLengthLimitsGroupControl.Text = "Name Length Limits";
            // 
            // _entityTypeNameLimitLabel
            // 
            this._entityTypeNameLimitLabel.AutoSize = true;
            this._entityTypeNameLimitLabel.Location = new System.Drawing.Point( 12, 28 );
            this._entityTypeNameLimitLabel.Name = "TypeNameLimitlabel";
            this._entityTypeNameLimitLabel.Size = new System.Drawing.Size( 154, 13 );
            this._entityTypeNameLimitLabel.TabIndex = 0;
            this._entityTypeNameLimitLabel.Text = "Entity Type Name Length Limit:";
            // 
            // _entityTypeNameLimitUpDown
            // 
            this._entityTypeNameLimitUpDown.Location = new System.Drawing.Point( 184, 26 );
            this._entityTypeNameLimitUpDown.Name = "TypeNameLimitUpDown";
            this._entityTypeNameLimitUpDown.Properties.Increment = new decimal( new int[] {
            1,
            0,
            0,
            0});
            this._entityTypeNameLimitUpDown.Properties.IsFloatValue = false;
            this._entityTypeNameLimitUpDown.Size = new System.Drawing.Size( 47, 20 );
            this._entityTypeNameLimitUpDown.TabIndex = 1;
            this._entityTypeNameLimitUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.EntityTypeNameLimitUpDown_Validating);
            this._entityTypeNameLimitUpDown.ValueChanged += new System.EventHandler(this.EntityTypeNameLimitUpDown_ValueChanged);
            // 
            // _groupNameLimitLabel
            // 
            this._groupNameLimitLabel.AutoSize = true;
            this._groupNameLimitLabel.Location = new System.Drawing.Point( 12, 53 );
            this._groupNameLimitLabel.Name = "GroupNameLimitLabel";
            this._groupNameLimitLabel.Size = new System.Drawing.Size( 130, 13 );
            this._groupNameLimitLabel.TabIndex = 2;
            this._groupNameLimitLabel.Text = "Group Name Length Limit:";
            // 
            // _groupNameLimitUpDown
            // 
            this._groupNameLimitUpDown.Location = new System.Drawing.Point( 184, 51 );
            this._groupNameLimitUpDown.Name = "GroupNameLimitUpDown";
            this._groupNameLimitUpDown.Size = new System.Drawing.Size( 47, 20 );
            this._groupNameLimitUpDown.TabIndex = 3;
            this._groupNameLimitUpDown.Properties.Increment = new decimal( new int[] {
            1,
            0,
            0,
            0});
            this._groupNameLimitUpDown.Properties.IsFloatValue = false;
            this._groupNameLimitUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.GroupNameLimitUpDown_Validating);
            this._groupNameLimitUpDown.ValueChanged += new System.EventHandler(this.GroupNameLimitUpDown_ValueChanged);
            // 
            // _subGroupNameLimitLabel
            // 
            this._subGroupNameLimitLabel.AutoSize = true;
            this._subGroupNameLimitLabel.Location = new System.Drawing.Point( 12, 78 );
            this._subGroupNameLimitLabel.Name = "SubGroupNameLimitLabel";
            this._subGroupNameLimitLabel.Size = new System.Drawing.Size( 149, 13 );
            this._subGroupNameLimitLabel.TabIndex = 4;
            this._subGroupNameLimitLabel.Text = "SubGroup Name Length Limit:";
            // 
            // _subGroupNameLimitUpDown
            // 
            this._subGroupNameLimitUpDown.Location = new System.Drawing.Point( 184, 76 );
            this._subGroupNameLimitUpDown.Name = "SubGroupNameLimitUpDown";
            this._subGroupNameLimitUpDown.Size = new System.Drawing.Size( 47, 20 );
            this._subGroupNameLimitUpDown.TabIndex = 5;
            this._subGroupNameLimitUpDown.Properties.Increment = new decimal( new int[] {
            1,
            0,
            0,
            0});
            this._subGroupNameLimitUpDown.Properties.IsFloatValue = false;
            this._subGroupNameLimitUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.SubGroupNameLimitUpDown_Validating);
            this._subGroupNameLimitUpDown.ValueChanged += new System.EventHandler(this.SubGroupNameLimitUpDown_ValueChanged);
            // 
            // _memberTypeNameLimitLabel
            // 
            this._memberTypeNameLimitLabel.AutoSize = true;
            this._memberTypeNameLimitLabel.Location = new System.Drawing.Point( 12, 103 );
            this._memberTypeNameLimitLabel.Name = "MemberTypeNameLimitLabel";
            this._memberTypeNameLimitLabel.Size = new System.Drawing.Size( 149, 13 );
            this._memberTypeNameLimitLabel.TabIndex = 6;
            this._memberTypeNameLimitLabel.Text = "Member Type Name Length Limit:";
            // 
            // _memberTypeNameLimitUpDown
            // 
            this._memberTypeNameLimitUpDown.Location = new System.Drawing.Point( 184, 101 );
            this._memberTypeNameLimitUpDown.Name = "MemberTypeNameLimitUpDown";
            this._memberTypeNameLimitUpDown.Properties.Increment = new decimal( new int[] {
            1,
            0,
            0,
            0});
            this._memberTypeNameLimitUpDown.Properties.IsFloatValue = false;
            this._memberTypeNameLimitUpDown.Size = new System.Drawing.Size( 47, 20 );
            this._memberTypeNameLimitUpDown.TabIndex = 7;
            this._memberTypeNameLimitUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.MemberTypeNameLimitUpDown_Validating);
            this._memberTypeNameLimitUpDown.ValueChanged += new System.EventHandler(this.MemberTypeNameLimitUpDown_ValueChanged);
            // 
            // _okButton
            // 
            this._okButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._okButton.Location = new System.Drawing.Point( 206, 445 );
            this._okButton.Name = "oKButton";
            this._okButton.Size = new System.Drawing.Size( 75, 23 );
            this._okButton.TabIndex = 2;
            this._okButton.Text = "OK";
            this._okButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._cancelButton.Location = new System.Drawing.Point( 287, 445 );
            this._cancelButton.Name = "cancelButton";
            this._cancelButton.Size = new System.Drawing.Size( 75, 23 );
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _propertyEvaluationLimitsGroupControl
            // 
            this._propertyEvaluationLimitsGroupControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._wallPlateTouchingMaxEndIntersectionDistanceTextBox);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._wallPlateTouchingMaxEndIntersectionDistanceLabel);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._wallPlateTouchingPropertyNameLabel);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._vaultedSteppedBCProfileMinHorizSegmentLengthTextBox);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._vaultedSteppedBCProfileMinHorizSegmentLengthLabel);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._vaultedSteppedBCProfilePropertyNameLabel);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._steppedBCProfileMaxStepHeightTextBox);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._steppedBCProfileMaxStepHeightLabel);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._steppedBCProfilePropertyNameLabel);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._steppedTCProfileMinHorizSegmentLengthTextBox);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._steppedTCProfileMinHorizSegmentLengthLabel);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._steppedTCProfileMaxStepHeightTextBox);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._steppedTCProfileMaxStepHeightLabel);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._steppedTCProfilePropertyNameLabel);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._lowPitchTCProfilePropertyUnitsLabel);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._lowPitchTCProfileMaxPitchUpDown);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._lowPitchTCProfileMaxPitchLabel);
            this._propertyEvaluationLimitsGroupControl.Controls.Add(this._lowPitchTCProfilePropertyNameLabel);
            this._propertyEvaluationLimitsGroupControl.Location = new System.Drawing.Point( 12, 158 );
            this._propertyEvaluationLimitsGroupControl.Name = "_propertyEvaluationLimitsGroupControl";
            this._propertyEvaluationLimitsGroupControl.Size = new System.Drawing.Size( 349, 280 );
            this._propertyEvaluationLimitsGroupControl.TabIndex = 1;
            this._propertyEvaluationLimitsGroupControl.TabStop = false;
            this._propertyEvaluationLimitsGroupControl.Text = "Property Evaluation Limits";
            // 
            // _wallPlateTouchingMaxEndIntersectionDistanceTextBox
            // 
            this._wallPlateTouchingMaxEndIntersectionDistanceTextBox.Location = new System.Drawing.Point(210, 247);
            this._wallPlateTouchingMaxEndIntersectionDistanceTextBox.Name = "_wallPlateTouchingMaxEndIntersectionDistanceTextBox";
            this._wallPlateTouchingMaxEndIntersectionDistanceTextBox.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._wallPlateTouchingMaxEndIntersectionDistanceTextBox.Properties.Appearance.Options.UseTextOptions = true;
            this._wallPlateTouchingMaxEndIntersectionDistanceTextBox.Properties.MaxLength = 20;
            this._wallPlateTouchingMaxEndIntersectionDistanceTextBox.Size = new System.Drawing.Size(60, 21);
            this._wallPlateTouchingMaxEndIntersectionDistanceTextBox.TabIndex = 17;
            this._wallPlateTouchingMaxEndIntersectionDistanceTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.WallPlateTouchingMaxEndIntersectionDistanceTextBox_Validating);
            this._wallPlateTouchingMaxEndIntersectionDistanceTextBox.LostFocus += new System.EventHandler(this.WallPlateTouchingMaxEndIntersectionDistanceTextBox_LostFocus);
            // 
            // _wallPlateTouchingMaxEndIntersectionDistanceLabel
            // 
            this._wallPlateTouchingMaxEndIntersectionDistanceLabel.Location = new System.Drawing.Point(31, 250);
            this._wallPlateTouchingMaxEndIntersectionDistanceLabel.Name = "_wallPlateTouchingMaxEndIntersectionDistanceLabel";
            this._wallPlateTouchingMaxEndIntersectionDistanceLabel.Size = new System.Drawing.Size(181, 13);
            this._wallPlateTouchingMaxEndIntersectionDistanceLabel.TabIndex = 16;
            this._wallPlateTouchingMaxEndIntersectionDistanceLabel.Text = "Maximum End Intersection Distance:";
            this._wallPlateTouchingMaxEndIntersectionDistanceLabel.ToolTip = "The maximum distance from the end of the top/bottom wall plate to the intersection point of the sloping wall plate for the plates to be considered as intersecting.";
            // 
            // _wallPlateTouchingPropertyNameLabel
            // 
            this._wallPlateTouchingPropertyNameLabel.Location = new System.Drawing.Point( 12, 232 );
            this._wallPlateTouchingPropertyNameLabel.Name = "_wallPlateTouchingPropertyNameLabel";
            this._wallPlateTouchingPropertyNameLabel.Size = new System.Drawing.Size( 275, 13 );
            this._wallPlateTouchingPropertyNameLabel.TabIndex = 15;
            this._wallPlateTouchingPropertyNameLabel.Text = "Plates Touch on Left End and Plates Touch on Right End";
            // 
            // _vaultedSteppedBCProfileMinHorizSegmentLengthTextBox
            // 
            this._vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.Location = new System.Drawing.Point(210, 201);
            this._vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.Name = "_vaultedSteppedBCProfileMinHorizSegmentLengthTextBox";
            this._vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.Properties.Appearance.Options.UseTextOptions = true;
            this._vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.Properties.MaxLength = 10;
            this._vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.Size = new System.Drawing.Size(60, 21);
            this._vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.TabIndex = 14;
            this._vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.VaultedSteppedBCProfileMinHorizSegmentLengthTextBox_Validating);
            this._vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.LostFocus += new System.EventHandler(this.VaultedSteppedBCProfileMinHorizSegmentLengthTextBox_LostFocus);
            // 
            // _vaultedSteppedBCProfileMinHorizSegmentLengthLabel
            // 
            this._vaultedSteppedBCProfileMinHorizSegmentLengthLabel.Location = new System.Drawing.Point(31, 204);
            this._vaultedSteppedBCProfileMinHorizSegmentLengthLabel.Name = "_vaultedSteppedBCProfileMinHorizSegmentLengthLabel";
            this._vaultedSteppedBCProfileMinHorizSegmentLengthLabel.Size = new System.Drawing.Size(183, 13);
            this._vaultedSteppedBCProfileMinHorizSegmentLengthLabel.TabIndex = 13;
            this._vaultedSteppedBCProfileMinHorizSegmentLengthLabel.Text = "Minimum Horizontal Segment Length:";
            this._vaultedSteppedBCProfileMinHorizSegmentLengthLabel.ToolTip = "The minimum BC segment length for the segment to be considered when evaluating these properties.";
            // 
            // _vaultedSteppedBCProfilePropertyNameLabel
            // 
            this._vaultedSteppedBCProfilePropertyNameLabel.Location = new System.Drawing.Point( 12, 186 );
            this._vaultedSteppedBCProfilePropertyNameLabel.Name = "_vaultedSteppedBCProfilePropertyNameLabel";
            this._vaultedSteppedBCProfilePropertyNameLabel.Size = new System.Drawing.Size( 311, 13 );
            this._vaultedSteppedBCProfilePropertyNameLabel.TabIndex = 12;
            this._vaultedSteppedBCProfilePropertyNameLabel.Text = "Stepped Bottom Chord Profile and Vaulted Bottom Chord Profile";
            // 
            // _steppedBCProfileMaxStepHeightTextBox
            // 
            this._steppedBCProfileMaxStepHeightTextBox.Location = new System.Drawing.Point(210, 155);
            this._steppedBCProfileMaxStepHeightTextBox.Name = "_steppedBCProfileMaxStepHeightTextBox";
            this._steppedBCProfileMaxStepHeightTextBox.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._steppedBCProfileMaxStepHeightTextBox.Properties.Appearance.Options.UseTextOptions = true;
            this._steppedBCProfileMaxStepHeightTextBox.Properties.MaxLength = 20;
            this._steppedBCProfileMaxStepHeightTextBox.Size = new System.Drawing.Size(60, 21);
            this._steppedBCProfileMaxStepHeightTextBox.TabIndex = 11;
            this._steppedBCProfileMaxStepHeightTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.SteppedBCProfileMaxStepHeightTextBox_Validating);
            this._steppedBCProfileMaxStepHeightTextBox.LostFocus += new System.EventHandler(this.SteppedBCProfileMaxStepHeightTextBox_LostFocus);
            // 
            // _steppedBCProfileMaxStepHeightLabel
            // 
            this._steppedBCProfileMaxStepHeightLabel.Location = new System.Drawing.Point(31, 158);
            this._steppedBCProfileMaxStepHeightLabel.Name = "_steppedBCProfileMaxStepHeightLabel";
            this._steppedBCProfileMaxStepHeightLabel.Size = new System.Drawing.Size(114, 13);
            this._steppedBCProfileMaxStepHeightLabel.TabIndex = 10;
            this._steppedBCProfileMaxStepHeightLabel.Text = "Maximum Step Height:";
            this._steppedBCProfileMaxStepHeightLabel.ToolTip = "The maximum height difference between BC segments to qualify as a \'step\' when evalu" +
                "ating this property.";
            // 
            // _steppedBCProfilePropertyNameLabel
            // 
            this._steppedBCProfilePropertyNameLabel.Location = new System.Drawing.Point(12, 140);
            this._steppedBCProfilePropertyNameLabel.Name = "_steppedBCProfilePropertyNameLabel";
            this._steppedBCProfilePropertyNameLabel.Size = new System.Drawing.Size(149, 13);
            this._steppedBCProfilePropertyNameLabel.TabIndex = 9;
            this._steppedBCProfilePropertyNameLabel.Text = "Stepped Bottom Chord Profile";
            // 
            // _steppedTCProfileMinHorizSegmentLengthTextBox
            // 
            this._steppedTCProfileMinHorizSegmentLengthTextBox.Location = new System.Drawing.Point(210, 109);
            this._steppedTCProfileMinHorizSegmentLengthTextBox.Name = "_steppedTCProfileMinHorizSegmentLengthTextBox";
            this._steppedTCProfileMinHorizSegmentLengthTextBox.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._steppedTCProfileMinHorizSegmentLengthTextBox.Properties.Appearance.Options.UseTextOptions = true;
            this._steppedTCProfileMinHorizSegmentLengthTextBox.Properties.MaxLength = 10;
            this._steppedTCProfileMinHorizSegmentLengthTextBox.Size = new System.Drawing.Size(60, 21);
            this._steppedTCProfileMinHorizSegmentLengthTextBox.TabIndex = 8;
            this._steppedTCProfileMinHorizSegmentLengthTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.SteppedTCProfileMinHorizSegmentLengthTextBox_Validating);
            this._steppedTCProfileMinHorizSegmentLengthTextBox.LostFocus += new System.EventHandler(this.SteppedTCProfileMinHorizSegmentLengthTextBox_LostFocus);
            // 
            // _steppedTCProfileMinHorizSegmentLengthLabel
            // 
            this._steppedTCProfileMinHorizSegmentLengthLabel.Location = new System.Drawing.Point(31, 112);
            this._steppedTCProfileMinHorizSegmentLengthLabel.Name = "_steppedTCProfileMinHorizSegmentLengthLabel";
            this._steppedTCProfileMinHorizSegmentLengthLabel.Size = new System.Drawing.Size(183, 13);
            this._steppedTCProfileMinHorizSegmentLengthLabel.TabIndex = 7;
            this._steppedTCProfileMinHorizSegmentLengthLabel.Text = "Minimum Horizontal Segment Length:";
            this._steppedTCProfileMinHorizSegmentLengthLabel.ToolTip = "The minimum TC segment length for the segment to be considered when evaluating th" +
                "is property.";
            // 
            // _steppedTCProfileMaxStepHeightTextBox
            // 
            this._steppedTCProfileMaxStepHeightTextBox.Location = new System.Drawing.Point(210, 86);
            this._steppedTCProfileMaxStepHeightTextBox.Name = "_steppedTCProfileMaxStepHeightTextBox";
            this._steppedTCProfileMaxStepHeightTextBox.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._steppedTCProfileMaxStepHeightTextBox.Properties.Appearance.Options.UseTextOptions = true;
            this._steppedTCProfileMaxStepHeightTextBox.Properties.MaxLength = 20;
            this._steppedTCProfileMaxStepHeightTextBox.Size = new System.Drawing.Size(60, 21);
            this._steppedTCProfileMaxStepHeightTextBox.TabIndex = 6;
            this._steppedTCProfileMaxStepHeightTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.SteppedTCProfileMaxStepHeightTextBox_Validating);
            this._steppedTCProfileMaxStepHeightTextBox.LostFocus += new System.EventHandler(this.SteppedTCProfileMaxStepHeightTextBox_LostFocus);
            // 
            // _steppedTCProfileMaxStepHeightLabel
            // 
            this._steppedTCProfileMaxStepHeightLabel.Location = new System.Drawing.Point(31, 89);
            this._steppedTCProfileMaxStepHeightLabel.Name = "_steppedTCProfileMaxStepHeightLabel";
            this._steppedTCProfileMaxStepHeightLabel.Size = new System.Drawing.Size(114, 13);
            this._steppedTCProfileMaxStepHeightLabel.TabIndex = 5;
            this._steppedTCProfileMaxStepHeightLabel.Text = "Maximum Step Height:";
            this._steppedTCProfileMaxStepHeightLabel.ToolTip = "The maximum height difference between TC segments to qualify as a \'step\' when evalu" +
                "ating this property.";
            // 
            // _steppedTCProfilePropertyNameLabel
            // 
            this._steppedTCProfilePropertyNameLabel.Location = new System.Drawing.Point(12, 71);
            this._steppedTCProfilePropertyNameLabel.Name = "_steppedTCProfilePropertyNameLabel";
            this._steppedTCProfilePropertyNameLabel.Size = new System.Drawing.Size(149, 13);
            this._steppedTCProfilePropertyNameLabel.TabIndex = 4;
            this._steppedTCProfilePropertyNameLabel.Text = "Stepped Top Chord Profile";
            // 
            // _lowPitchTCProfilePropertyUnitsLabel
            // 
            this._lowPitchTCProfilePropertyUnitsLabel.Location = new System.Drawing.Point( 275, 43 );
            this._lowPitchTCProfilePropertyUnitsLabel.Name = "_lowPitchTCProfilePropertyUnitsLabel";
            this._lowPitchTCProfilePropertyUnitsLabel.Size = new System.Drawing.Size( 46, 13 );
            this._lowPitchTCProfilePropertyUnitsLabel.TabIndex = 3;
            this._lowPitchTCProfilePropertyUnitsLabel.Text = "degrees";
            // 
            // _lowPitchTCProfileMaxPitchUpDown
            // 
            this._lowPitchTCProfileMaxPitchUpDown.Location = new System.Drawing.Point( 210, 41 );
            this._lowPitchTCProfileMaxPitchUpDown.Name = "_lowPitchTCProfileMaxPitchUpDown";
            this._lowPitchTCProfileMaxPitchUpDown.Properties.Mask.EditMask = "##.00";
            this._lowPitchTCProfileMaxPitchUpDown.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this._lowPitchTCProfileMaxPitchUpDown.Properties.Mask.UseMaskAsDisplayFormat = true;
            this._lowPitchTCProfileMaxPitchUpDown.Properties.Increment = new decimal( new int[] {
            5,
            0,
            0,
            131072});
            this._lowPitchTCProfileMaxPitchUpDown.Properties.IsFloatValue = true;
            this._lowPitchTCProfileMaxPitchUpDown.Size = new System.Drawing.Size( 60, 21 );
            this._lowPitchTCProfileMaxPitchUpDown.TabIndex = 2;
            this._lowPitchTCProfileMaxPitchUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.LowPitchTCProfileMaxPitchUpDown_Validating);
            this._lowPitchTCProfileMaxPitchUpDown.ValueChanged += new System.EventHandler(this.LowPitchTCProfileMaxPitchUpDown_ValueChanged);
            // 
            // _lowPitchTCProfileMaxPitchLabel
            // 
            this._lowPitchTCProfileMaxPitchLabel.Location = new System.Drawing.Point( 31, 43 );
            this._lowPitchTCProfileMaxPitchLabel.Name = "_lowPitchTCProfileMaxPitchLabel";
            this._lowPitchTCProfileMaxPitchLabel.Size = new System.Drawing.Size( 81, 13 );
            this._lowPitchTCProfileMaxPitchLabel.TabIndex = 1;
            this._lowPitchTCProfileMaxPitchLabel.Text = "Maximum Pitch:";
            this._lowPitchTCProfileMaxPitchLabel.ToolTip = "All Top Chord pitches must be less than this value for the property to be set.";
            // 
            // _lowPitchTCProfilePropertyNameLabel
            // 
            this._lowPitchTCProfilePropertyNameLabel.Location = new System.Drawing.Point( 12, 25 );
            this._lowPitchTCProfilePropertyNameLabel.Name = "_lowPitchTCProfilePropertyNameLabel";
            this._lowPitchTCProfilePropertyNameLabel.Size = new System.Drawing.Size( 138, 13 );
            this._lowPitchTCProfilePropertyNameLabel.TabIndex = 0;
            this._lowPitchTCProfilePropertyNameLabel.Text = "Low Pitch Top Chord Profile";
            // 
            // EditorSettingsSetupDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 375, 475 );
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._propertyEvaluationLimitsGroupControl);
            this.Controls.Add(this._nameLengthLimitsGroupControl);
            this.LookAndFeel.SkinName = "Office 2010 Blue";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditorSettingsSetupDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Entity Type Editor Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditorSettingsSetupDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._nameLengthLimitsGroupControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._propertyEvaluationLimitsGroupControl)).EndInit();
            this._nameLengthLimitsGroupControl.ResumeLayout(false);
            this._nameLengthLimitsGroupControl.PerformLayout();
            this._propertyEvaluationLimitsGroupControl.ResumeLayout(false);
            this._propertyEvaluationLimitsGroupControl.PerformLayout();
            this.ResumeLayout(false);

		}

		private DevExpress.XtraEditors.GroupControl _nameLengthLimitsGroupControl;
		private DevExpress.XtraEditors.SpinEdit _memberTypeNameLimitUpDown;
		private DevExpress.XtraEditors.LabelControl _memberTypeNameLimitLabel;
		private DevExpress.XtraEditors.SpinEdit _subGroupNameLimitUpDown;
		private DevExpress.XtraEditors.LabelControl _subGroupNameLimitLabel;
		private DevExpress.XtraEditors.SpinEdit _groupNameLimitUpDown;
		private DevExpress.XtraEditors.LabelControl _groupNameLimitLabel;
		private DevExpress.XtraEditors.SpinEdit _entityTypeNameLimitUpDown;
		private DevExpress.XtraEditors.LabelControl _entityTypeNameLimitLabel;
		private DevExpress.XtraEditors.SimpleButton _okButton;
		private DevExpress.XtraEditors.SimpleButton _cancelButton;
		private DevExpress.XtraEditors.GroupControl _propertyEvaluationLimitsGroupControl;
		private DevExpress.XtraEditors.TextEdit _wallPlateTouchingMaxEndIntersectionDistanceTextBox;
		private DevExpress.XtraEditors.LabelControl _wallPlateTouchingMaxEndIntersectionDistanceLabel;
		private DevExpress.XtraEditors.TextEdit _steppedBCProfileMaxStepHeightTextBox;
		private DevExpress.XtraEditors.LabelControl _steppedBCProfileMaxStepHeightLabel;
		private DevExpress.XtraEditors.TextEdit _vaultedSteppedBCProfileMinHorizSegmentLengthTextBox;
		private DevExpress.XtraEditors.LabelControl _vaultedSteppedBCProfileMinHorizSegmentLengthLabel;
		private DevExpress.XtraEditors.TextEdit _steppedTCProfileMaxStepHeightTextBox;
		private DevExpress.XtraEditors.LabelControl _steppedTCProfileMaxStepHeightLabel;
		private DevExpress.XtraEditors.TextEdit _steppedTCProfileMinHorizSegmentLengthTextBox;
		private DevExpress.XtraEditors.LabelControl _steppedTCProfileMinHorizSegmentLengthLabel;
		private DevExpress.XtraEditors.SpinEdit _lowPitchTCProfileMaxPitchUpDown;
		private DevExpress.XtraEditors.LabelControl _lowPitchTCProfileMaxPitchLabel;
		private DevExpress.XtraEditors.LabelControl _lowPitchTCProfilePropertyUnitsLabel;
		private DevExpress.XtraEditors.LabelControl _wallPlateTouchingPropertyNameLabel;
		private DevExpress.XtraEditors.LabelControl _vaultedSteppedBCProfilePropertyNameLabel;
		private DevExpress.XtraEditors.LabelControl _steppedBCProfilePropertyNameLabel;
		private DevExpress.XtraEditors.LabelControl _steppedTCProfilePropertyNameLabel;
		private DevExpress.XtraEditors.LabelControl _lowPitchTCProfilePropertyNameLabel;
	}
}
