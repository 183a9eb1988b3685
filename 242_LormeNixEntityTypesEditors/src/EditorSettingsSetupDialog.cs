/*
 * Acts as the view for a settings presenter that is set through the Presenter property and reached
 * as BasePresenter. The presenter first pushes limits and current values through set-only
 * properties into private fields, and FinishInitialization then copies them into the editors. User
 * edits flow back by two routes: spin editors report every ValueChanged, while text editors report
 * only on LostFocus and only if the presenter accepts the text. Validating handlers ask the same
 * presenter checks, cancel leaving the editor on failure and show the presenter's reason. OK and
 * Cancel pass through the base class's ShouldNextCommandBePrevented check before the presenter's
 * save or cancel command.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LormeNix.EntityTypes.UI.Interfaces;
using LormeNix.EntityTypes.UI.Presenters;
using LormeNix.EntityTypes.UI.Properties;

namespace LormeNix.EntityTypes.Editors
{
	///	<summary>
	/// The settings setup dialog of the Entity Type Editor.
	///	</summary>
	public partial class EditorSettingsSetupDialog : EntityTypeSetupDialogBase,
		IEntityTypeEditorSettingsSetupView
	{
		/// <summary>
		/// Upper bound supplied by the presenter. FinishInitialization uses it as the entity type
		/// spin editor's MaxValue; the other three max fields do the same for their editors.
		/// </summary>
		private int _maxEntityTypeNameLengthLimit;
		
		private int _maxGroupNameLengthLimit;
		
		private int _maxSubGroupNameLengthLimit;
		
		private int _maxMemberTypeNameLengthLimit;

		/// <summary>
		/// Current limit supplied by the presenter and shown as the spin editor's starting value.
		/// It is not updated by later user edits, which go straight to the presenter.
		/// </summary>
		private int _entityTypeNameLengthLimit;
		
		private int _groupNameLengthLimit;
		
		private int _subGroupNameLengthLimit;
		
		private int _memberTypeNameLengthLimit;

		/// <summary>
		/// Starting pitch, in degrees, for the low pitch spin editor.
		/// </summary>
		private float _lowPitchTCProfileMaxPitch;
		
		/// <summary>
		/// Measurement settings are kept as raw strings and shown verbatim. Parsing and validity
		/// are left entirely to the presenter's checks.
		/// </summary>
		private string _steppedBCProfileMaxStepHeight;

		private string _vaultedSteppedBCProfileMinHorizSegmentLength;

		private string _wallPlateTouchingMaxEndIntersectionDistance;

		private string _steppedTCProfileMaxStepHeight;

		private string _steppedTCProfileMinHorizSegmentLength;

		///	<summary>
		/// Creates a new <see cref="EditorSettingsSetupDialog"/>.
		///	</summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors" )]
		public EditorSettingsSetupDialog()
		{
			// Builds the controls and wires every handler. No values are loaded here; that waits
			// for FinishInitialization.
			InitializeComponent();
		}

		private void EntityTypeNameLimitUpDown_Validating( object sender, CancelEventArgs e )
		{
			// While IsInInitialization is true, the handler neither checks nor flags anything, so
			// the loading of values during setup raises no errors.
			if( IsInInitialization )
			{
				return;
			}

			// The spin editor's decimal Value is cast to int. The designer gives these editors an
			// increment of 1 with IsFloatValue off, so only whole numbers are expected.
			if( !Presenter.IsEntityTypeNameLengthSettingValid( (int)_entityTypeNameLimitUpDown.Value ) )
			{
				// Cancelling keeps focus in the editor until the value passes, and the presenter's
				// reason is shown as the editor's error text.
				e.Cancel = true;
				_entityTypeNameLimitUpDown.ErrorText = Presenter.InvalidEntityTypeNameLengthReason();
			}
			else
			{
				// Clears any error left by an earlier failed check once the value is accepted.
				_entityTypeNameLimitUpDown.ErrorText = string.Empty;
			}
		}

		private void GroupNameLimitUpDown_Validating( object sender, CancelEventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			if( !Presenter.IsGroupNameLengthSettingValid( (int)_groupNameLimitUpDown.Value ) )
			{
				e.Cancel = true;
				_groupNameLimitUpDown.ErrorText = Presenter.InvalidGroupNameLengthReason();
			}
			else
			{
				_groupNameLimitUpDown.ErrorText = string.Empty;
			}
		}

		private void SubGroupNameLimitUpDown_Validating( object sender, CancelEventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			if( !Presenter.IsSubGroupNameLengthSettingValid( (int)_subGroupNameLimitUpDown.Value ) )
			{
				e.Cancel = true;
				_subGroupNameLimitUpDown.ErrorText = Presenter.InvalidSubGroupNameLengthReason();
			}
			else
			{
				_subGroupNameLimitUpDown.ErrorText = string.Empty;
			}
		}

		private void MemberTypeNameLimitUpDown_Validating( object sender, CancelEventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			if( !Presenter.IsMemberTypeNameLengthSettingValid( (int)_memberTypeNameLimitUpDown.Value ) )
			{
				e.Cancel = true;
				_memberTypeNameLimitUpDown.ErrorText = Presenter.InvalidMemberTypeNameLengthReason();
			}
			else
			{
				_memberTypeNameLimitUpDown.ErrorText = string.Empty;
			}
		}

		private void LowPitchTCProfileMaxPitchUpDown_Validating( object sender, CancelEventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			// Pitch is checked as a float. The designer's increment is 0.05 (5 at decimal scale 2)
			// with a "##.00" mask, so up to two decimal places are in play.
			if( !Presenter.IsLowPitchTCProfileMaxPitchSettingValid( (float)_lowPitchTCProfileMaxPitchUpDown.Value ) )
			{
				e.Cancel = true;
				_lowPitchTCProfileMaxPitchUpDown.ErrorText = Presenter.InvalidLowPitchTCProfileMaxPitchReason();
			}
			else
			{
				_lowPitchTCProfileMaxPitchUpDown.ErrorText = string.Empty;
			}
		}

		private void SteppedBCProfileMaxStepHeightTextBox_Validating( object sender, CancelEventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			// The raw text is passed unparsed, so empty or non-numeric text is judged by the
			// presenter alone.
			if( !Presenter.IsSteppedBCProfileMaxStepHeightSettingValid( _steppedBCProfileMaxStepHeightTextBox.Text ) )
			{
				e.Cancel = true;
				_steppedBCProfileMaxStepHeightTextBox.ErrorText = Presenter.InvalidSteppedBCProfileMaxStepHeightReason();
			}
			else
			{
				_steppedBCProfileMaxStepHeightTextBox.ErrorText = string.Empty;
			}
		}

		private void VaultedSteppedBCProfileMinHorizSegmentLengthTextBox_Validating( object sender, CancelEventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			if( !Presenter.IsVaultedSteppedBCProfileMinHorizSegmentLengthSettingValid( _vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.Text ) )
			{
				e.Cancel = true;
				_vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.ErrorText = Presenter.InvalidVaultedSteppedBCProfileMinHorizSegmentLengthReason();
			}
			else
			{
				_vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.ErrorText = string.Empty;
			}
		}

		private void WallPlateTouchingMaxEndIntersectionDistanceTextBox_Validating( object sender, CancelEventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			if( !Presenter.IsWallPlateTouchingMaxEndIntersectionDistanceSettingValid( _wallPlateTouchingMaxEndIntersectionDistanceTextBox.Text ) )
			{
				e.Cancel = true;
				_wallPlateTouchingMaxEndIntersectionDistanceTextBox.ErrorText = Presenter.InvalidWallPlateTouchingMaxEndIntersectionDistanceReason();
			}
			else
			{
				_wallPlateTouchingMaxEndIntersectionDistanceTextBox.ErrorText = string.Empty;
			}
		}

		private void SteppedTCProfileMaxStepHeightTextBox_Validating( object sender, CancelEventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			if( !Presenter.IsSteppedTCProfileMaxStepHeightSettingValid( _steppedTCProfileMaxStepHeightTextBox.Text ) )
			{
				e.Cancel = true;
				_steppedTCProfileMaxStepHeightTextBox.ErrorText = Presenter.InvalidSteppedTCProfileMaxStepHeightReason();
			}
			else
			{
				_steppedTCProfileMaxStepHeightTextBox.ErrorText = string.Empty;
			}
		}
		
		private void SteppedTCProfileMinHorizSegmentLengthTextBox_Validating( object sender, System.ComponentModel.CancelEventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			if( !Presenter.IsSteppedTCProfileMinHorizSegmentLengthSettingValid( _steppedTCProfileMinHorizSegmentLengthTextBox.Text ) )
			{
				e.Cancel = true;
				_steppedTCProfileMinHorizSegmentLengthTextBox.ErrorText = Presenter.InvalidSteppedTCProfileMinHorizSegmentLengthReason();
			}
			else
			{
				_steppedTCProfileMinHorizSegmentLengthTextBox.ErrorText = string.Empty;
			}
		}

		private void EntityTypeNameLimitUpDown_ValueChanged( object sender, EventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			// Spin editor changes reach the presenter on every step, unlike text editors, which
			// report only when focus leaves.
			Presenter.EntityTypeNameLimitValueChanged( (int)_entityTypeNameLimitUpDown.Value );
		}

		private void GroupNameLimitUpDown_ValueChanged( object sender, EventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			Presenter.GroupNameLimitValueChanged( (int)_groupNameLimitUpDown.Value );
		}

		private void SubGroupNameLimitUpDown_ValueChanged( object sender, EventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			Presenter.SubGroupNameLimitValueChanged( (int)_subGroupNameLimitUpDown.Value );
		}

		private void MemberTypeNameLimitUpDown_ValueChanged( object sender, EventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			Presenter.MemberTypeNameLimitValueChanged( (int)_memberTypeNameLimitUpDown.Value );
		}

		private void LowPitchTCProfileMaxPitchUpDown_ValueChanged( object sender, EventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			Presenter.LowPitchTCProfileMaxPitchValueChanged( (float)_lowPitchTCProfileMaxPitchUpDown.Value );
		}

		private void SteppedBCProfileMaxStepHeightTextBox_LostFocus( object sender, EventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			// LostFocus does not reliably follow a passed Validating; with mouse focus changes it
			// can fire first. The validity check is therefore repeated here, so text the presenter
			// rejects is never sent as a new value.
			if( Presenter.IsSteppedBCProfileMaxStepHeightSettingValid( _steppedBCProfileMaxStepHeightTextBox.Text ) )
			{
				Presenter.SteppedBCProfileMaxStepHeightValueChanged( _steppedBCProfileMaxStepHeightTextBox.Text );
			}
		}

		private void VaultedSteppedBCProfileMinHorizSegmentLengthTextBox_LostFocus( object sender, EventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			if( Presenter.IsVaultedSteppedBCProfileMinHorizSegmentLengthSettingValid( _vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.Text ) )
			{
				Presenter.VaultedSteppedBCProfileMinHorizSegmentLengthValueChanged( _vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.Text );
			}
		}

		private void WallPlateTouchingMaxEndIntersectionDistanceTextBox_LostFocus( object sender, EventArgs e )
		{
			if( IsInInitialization )
			{
				return;
			}

			if( Presenter.IsWallPlateTouchingMaxEndIntersectionDistanceSettingValid( _wallPlateTouchingMaxEndIntersectionDistanceTextBox.Text ) )
			{
				Presenter.WallPlateTouchingMaxEndIntersectionDistanceValueChanged( _wallPlateTouchingMaxEndIntersectionDistanceTextBox.Text );
			}
		}

		private void SteppedTCProfileMaxStepHeightTextBox_LostFocus(object sender, EventArgs e)
		{
			if( IsInInitialization )
			{
				return;
			}

			if (Presenter.IsSteppedTCProfileMaxStepHeightSettingValid( _steppedTCProfileMaxStepHeightTextBox.Text ) )
			{
				Presenter.SteppedTCProfileMaxStepHeightValueChanged( _steppedTCProfileMaxStepHeightTextBox.Text );
			}
		}
		
		private void SteppedTCProfileMinHorizSegmentLengthTextBox_LostFocus(object sender, EventArgs e)
		{
			if( IsInInitialization )
			{
				return;
			}

			if (Presenter.IsSteppedTCProfileMinHorizSegmentLengthSettingValid( _steppedTCProfileMinHorizSegmentLengthTextBox.Text ) )
			{
				Presenter.SteppedTCProfileMinHorizSegmentLengthValueChanged( _steppedTCProfileMinHorizSegmentLengthTextBox.Text );
			}
		}

		private void OKButton_Click(object sender, EventArgs e)
		{
			// The base class's check can stop the save, and when it does the presenter is not
			// called.
			if( ShouldNextCommandBePrevented() )
			{
				return;
			}

			Presenter.OnSaveCommand();
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			// Unlike OK, the check here is told to force cancellation of editing, so an editor
			// holding invalid input need not block Cancel.
			if (ShouldNextCommandBePrevented(forceCancelEditing: true))
			{
				return;
			}

			Presenter.OnCancelCommand();
		}

		private void EditorSettingsSetupDialog_FormClosing( object sender, FormClosingEventArgs e )
		{
			// Lets the base class decide, from the closing event args, whether the form may close.
			CheckIfFormCanClose( e );
		}

		/// <inheritdoc />
		public IEntityTypeEditorSettingsSetupPresenter Presenter
		{
			private get
			{
				// The cast assumes the assigned presenter implements
				// IEntityTypeEditorSettingsSetupPresenter. Any other type throws
				// InvalidCastException on the first read.
				return (IEntityTypeEditorSettingsSetupPresenter)BasePresenter;
			}
			set
			{
				BasePresenter = value;
			}
		}

		/// <inheritdoc />
		public int MaxEntityTypeNameLengthLimit
		{
			set
			{
				// Each value setter only stores its value. Nothing reaches an editor until
				// FinishInitialization runs, so a value set after that run is not shown unless the
				// method runs again.
				_maxEntityTypeNameLengthLimit = value;
			}
		}

		/// <inheritdoc />
		public int MaxGroupNameLengthLimit
		{
			set
			{
				_maxGroupNameLengthLimit = value;
			}
		}

		/// <inheritdoc />
		public int MaxSubGroupNameLengthLimit
		{
			set
			{
				_maxSubGroupNameLengthLimit = value;
			}
		}

		/// <inheritdoc />
		public int MaxMemberTypeNameLengthLimit
		{
			set
			{
				_maxMemberTypeNameLengthLimit = value;
			}
		}

		/// <inheritdoc />
		public int EntityTypeNameLengthLimit
		{
			set
			{
				_entityTypeNameLengthLimit = value;
			}
		}

		/// <inheritdoc />
		public int GroupNameLengthLimit
		{
			set
			{
				_groupNameLengthLimit = value;
			}
		}

		/// <inheritdoc />
		public int SubGroupNameLengthLimit
		{
			set
			{
				_subGroupNameLengthLimit = value;
			}
		}

		/// <inheritdoc />
		public int MemberTypeNameLengthLimit
		{
			set
			{
				_memberTypeNameLengthLimit = value;
			}
		}

		/// <inheritdoc />
		public float LowPitchTCProfileMaxPitch
		{
			set
			{
				_lowPitchTCProfileMaxPitch = value;
			}
		}

		/// <inheritdoc />
		public string SteppedBCProfileMaxStepHeight
		{
			set
			{
				_steppedBCProfileMaxStepHeight = value;
			}
		}

		/// <inheritdoc />
		public string VaultedSteppedBCProfileMinHorizSegmentLength
		{
			set
			{
				_vaultedSteppedBCProfileMinHorizSegmentLength = value;
			}
		}

		/// <inheritdoc />
		public string WallPlateTouchingMaxEndIntersectionDistance
		{
			set
			{
				_wallPlateTouchingMaxEndIntersectionDistance = value;
			}
		}

		/// <inheritdoc />
		public string SteppedTCProfileMaxStepHeight
		{
			set
			{
				_steppedTCProfileMaxStepHeight = value;
			}
		}

		/// <inheritdoc />
		public string SteppedTCProfileMinHorizSegmentLength
		{
			set
			{
				_steppedTCProfileMinHorizSegmentLength = value;
			}
		}

		/// <inheritdoc />
		public override void FinishInitialization()
		{
			// Without a presenter, no editor is filled and base.FinishInitialization is skipped as
			// well.
			if( !HasPresenterBeenAssigned())
			{
				return;
			}

			// Each name limit spin editor gets a range of 1 up to the presenter's maximum and
			// starts at the presenter's current value. For example, a maximum of 50 with a current
			// value of 30 shows 30 and allows 1 through 50.
			_entityTypeNameLimitUpDown.Properties.MinValue = 1;
			_entityTypeNameLimitUpDown.Properties.MaxValue = _maxEntityTypeNameLengthLimit;
			_entityTypeNameLimitUpDown.EditValue = _entityTypeNameLengthLimit;

			_groupNameLimitUpDown.Properties.MinValue = 1;
			_groupNameLimitUpDown.Properties.MaxValue = _maxGroupNameLengthLimit;
			_groupNameLimitUpDown.EditValue = _groupNameLengthLimit;

			_subGroupNameLimitUpDown.Properties.MinValue = 1;
			_subGroupNameLimitUpDown.Properties.MaxValue = _maxSubGroupNameLengthLimit;
			_subGroupNameLimitUpDown.EditValue = _subGroupNameLengthLimit;

			_memberTypeNameLimitUpDown.Properties.MinValue = 1;
			_memberTypeNameLimitUpDown.Properties.MaxValue = _maxMemberTypeNameLengthLimit;
			_memberTypeNameLimitUpDown.EditValue = _memberTypeNameLengthLimit;

			// The pitch range is fixed at 0.1 to 45.0 degrees whatever the presenter supplies,
			// unlike the name limit ranges.
			_lowPitchTCProfileMaxPitchUpDown.Properties.MinValue = 0.1m;
			_lowPitchTCProfileMaxPitchUpDown.Properties.MaxValue = 45.0m;
			_lowPitchTCProfileMaxPitchUpDown.EditValue = _lowPitchTCProfileMaxPitch;

			// Text editors receive the stored strings unchanged. The designer caps typed length at
			// 20 characters for the step height and end distance boxes and 10 for the segment
			// length boxes.
			_steppedBCProfileMaxStepHeightTextBox.Text = _steppedBCProfileMaxStepHeight;

			_vaultedSteppedBCProfileMinHorizSegmentLengthTextBox.Text = _vaultedSteppedBCProfileMinHorizSegmentLength;

			_wallPlateTouchingMaxEndIntersectionDistanceTextBox.Text = _wallPlateTouchingMaxEndIntersectionDistance;

			_steppedTCProfileMaxStepHeightTextBox.Text = _steppedTCProfileMaxStepHeight;

			_steppedTCProfileMinHorizSegmentLengthTextBox.Text = _steppedTCProfileMinHorizSegmentLength;

			// The base step runs only after every editor has been filled.
			base.FinishInitialization();
		}

		/// <inheritdoc />
		public void IndicateProblemSavingSettings()
		{
			// Shows a modal warning with resource text and an OK button. It returns once the user
			// closes it, leaving the dialog open.
			DevExpress.XtraEditors.XtraMessageBox.Show(
				Resources.ETSettingsSetup_ErrorSavingData_Message,
				Resources.ETSettingsSetup_ErrorSavingData_Caption,
				MessageBoxButtons.OK,
				MessageBoxIcon.Exclamation );
		}
	}
}
