/*
 * Holds a private copy of the entity type editor settings for a settings screen: it checks and
 * applies edits, and writes the copy back through EntityTypeManager only when something has
 * changed. The constructor loads the copy, captures the "Small" external length unit and fills
 * every reason string with its "_Passed" text. Setter properties check input and throw
 * ArgumentOutOfRangeException on bad values, and set the dirty flag only when a stored value
 * really changes. The Is...SettingValid methods apply the same bounds without throwing and store a
 * readable reason in the matching field. SaveEditorSettings persists the copy and clears the flag
 * on success.
 */
using System;

using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// The view model of the entity type editor settings that takes into account the use of external units.
	/// This is a view model because it is not the actual structure of the data (EntityTypeEditorSettings).
	/// </summary>
	internal class EntityTypeEditorSettingsSetupModel
	{
		/// <summary>
		/// Kept so that SaveEditorSettings can get the EntityTypeManager for the same context as
		/// the constructor used.
		/// </summary>
		private readonly IDataContext		_context;
		private readonly EntityTypeEditorSettings _editorSettings;  // Don't update this directly - use the properties below.
		/// <summary>
		/// Read once in the constructor, so a later change to the current unit scheme has no effect
		/// on an existing instance. Every string-valued length property and validity method
		/// converts through this unit.
		/// </summary>
		private readonly ExternalUnit<LengthMeasurementUnit> _externalLengthUnits;
		/// <summary>
		/// Set by a setter only when a stored value actually changes. Cleared only by the
		/// constructor and by a successful save. SaveEditorSettings skips the write while this is
		/// false.
		/// </summary>
		private          bool                               _areSettingsDirty;

		#region Static Data

		/// <summary>
		/// Upper bounds shared by the name-length setters and their validity methods. The lower
		/// bound is 1, so each limit accepts 1 to 100 inclusive.
		/// </summary>
		internal static readonly int MaxEntityTypeNameLength	= 100;
		internal static readonly int MaxGroupNameLength			= 100;
		internal static readonly int MaxSubGroupNameLength		= 100;
		internal static readonly int MaxMemberTypeNameLength	= 100;

		#endregion

		#region Members

		/// <summary>
		/// Messages shown to the user, one per editable setting. Each starts as the "_Passed"
		/// resource text and is replaced only when its Is...SettingValid method runs. The setters
		/// never touch them, so they describe the last check made, not the current stored value.
		/// </summary>
		private string _invalidEntityTypeNameLengthReason;
		private string _invalidGroupNameLengthReason;
		private string _invalidSubGroupNameLengthReason;
		private string _invalidMemberTypeNameLengthReason;

		private string _invalidLowPitchTCProfileMaxPitchReason;

		private string _invalidSteppedBCProfileMaxStepHeightReason;
		private string _invalidVaultedSteppedBCProfileMinHorizSegmentLengthReason;

		private string _invalidWallPlateTouchingMaxEndIntersectionDistanceReason;

		private string _invalidSteppedTCProfileMaxStepHeightReason;
		private string _invalidSteppedTCProfileMinHorizSegmentLengthReason;

		#endregion

		#region Properties

		/// <summary>
		/// True while the copy holds changes that SaveEditorSettings has not yet written
		/// successfully.
		/// </summary>
		internal bool AreSettingsDirty
		{
			get { return _areSettingsDirty; }
		}

		/// <summary>
		/// Reflects the last call to IsEntityTypeNameLengthSettingValid, or the "_Passed" text if
		/// that method has not been called.
		/// </summary>
		internal string InvalidEntityTypeNameLengthReason
		{
			get { return _invalidEntityTypeNameLengthReason; }
		}

		internal string InvalidGroupNameLengthReason
		{
			get { return _invalidGroupNameLengthReason; }
		}
		
		internal string InvalidSubGroupNameLengthReason
		{
			get { return _invalidSubGroupNameLengthReason; }
		}

		internal string InvalidMemberTypeNameLengthReason
		{
			get { return _invalidMemberTypeNameLengthReason; }
		}

#region TC

		/// <summary>
		/// Public, unlike the name-length reason properties; like them, it only returns the stored
		/// field.
		/// </summary>
		public string InvalidLowPitchTCProfileMaxPitchReason
		{
			get { return _invalidLowPitchTCProfileMaxPitchReason; }
		}

#endregion

#region BC

		public string InvalidSteppedBCProfileMaxStepHeightReason
		{
			get { return _invalidSteppedBCProfileMaxStepHeightReason; }
		}
	
		public string InvalidVaultedSteppedBCProfileMinHorizSegmentLengthReason
		{
			get { return _invalidVaultedSteppedBCProfileMinHorizSegmentLengthReason; }
		}

#endregion

#region End

	
		public string InvalidWallPlateTouchingMaxEndIntersectionDistanceReason
		{
			get { return _invalidWallPlateTouchingMaxEndIntersectionDistanceReason; }
		}

#endregion

#region Stepped

		public string InvalidSteppedTCProfileMaxStepHeightReason
		{
			get { return _invalidSteppedTCProfileMaxStepHeightReason; }
		}

		public string InvalidSteppedTCProfileMinHorizSegmentLengthReason
		{
			get { return _invalidSteppedTCProfileMinHorizSegmentLengthReason; }
		}

#endregion


		#endregion

		#region Setter Properties

		#region Name

		/// <summary>
		/// Reads and writes the copied settings directly. Values of 0 or less, or above
		/// MaxEntityTypeNameLength, throw before anything is stored. For example, 0 and 101 throw,
		/// while 1 and 100 are accepted.
		/// </summary>
		internal Int32 EntityTypeNameLengthLimit
		{
			get { return _editorSettings.EntityTypeNameLengthLimit; }
			set
			{
				if (value <= 0 || value > MaxEntityTypeNameLength)
				{
					throw new ArgumentOutOfRangeException("EntityTypeNameLengthLimit", value, String.Format("The Entity Type Name Length Limit value is not valid.  It must be between 1 and {0}.", MaxEntityTypeNameLength));
				}
				// Assigning the value already stored leaves the dirty flag as it was, so
				// re-entering an unchanged number does not make a save necessary.
				if (_editorSettings.EntityTypeNameLengthLimit != value)
				{
					_editorSettings.EntityTypeNameLengthLimit = value;
					_areSettingsDirty = true;
				}
			}
		}


		/// <summary>
		/// Same rules as EntityTypeNameLengthLimit, bounded by MaxGroupNameLength.
		/// </summary>
		internal Int32 GroupNameLengthLimit
		{
			get { return _editorSettings.GroupNameLengthLimit; }
			set
			{
				if (value <= 0 || value > MaxGroupNameLength)
				{
					throw new ArgumentOutOfRangeException("GroupNameLengthLimit", value, String.Format("The Group Name Length Limit value is not valid.  It must be between 1 and {0}.", MaxGroupNameLength));
				}
				if (_editorSettings.GroupNameLengthLimit != value)
				{
					_editorSettings.GroupNameLengthLimit = value;
					_areSettingsDirty = true;
				}
			}
		}


		/// <summary>
		/// Same rules as EntityTypeNameLengthLimit, bounded by MaxSubGroupNameLength.
		/// </summary>
		internal Int32 SubGroupNameLengthLimit
		{
			get { return _editorSettings.SubGroupNameLengthLimit; }
			set
			{
				if (value <= 0 || value > MaxSubGroupNameLength)
				{
					throw new ArgumentOutOfRangeException("SubGroupNameLengthLimit", value, String.Format("The Subgroup Name Length Limit value is not valid.  It must be between 1 and {0}.", MaxSubGroupNameLength));
				}
				if (_editorSettings.SubGroupNameLengthLimit != value)
				{
					_editorSettings.SubGroupNameLengthLimit = value;
					_areSettingsDirty = true;
				}
			}
		}

		
		/// <summary>
		/// Same rules as EntityTypeNameLengthLimit, bounded by MaxMemberTypeNameLength.
		/// </summary>
		internal Int32 MemberTypeNameLengthLimit
		{
			get { return _editorSettings.MemberTypeNameLengthLimit; }
			set
			{
				if (value <= 0 || value > MaxMemberTypeNameLength)
				{
					throw new ArgumentOutOfRangeException("MemberTypeNameLengthLimit", value, String.Format("The Member Type Name Length Limit value is not valid.  It must be between 1 and {0}.", MaxMemberTypeNameLength));
				}
				if (_editorSettings.MemberTypeNameLengthLimit != value)
				{
					_editorSettings.MemberTypeNameLengthLimit = value;
					_areSettingsDirty = true;
				}
			}
		}

		#endregion
		
		#region TC


		/// <summary>
		/// A plain number with no unit conversion, unlike the length settings below it.
		/// </summary>
		internal Single LowPitchTCProfileMaxPitch
		{
			get { return _editorSettings.LowPitchTCProfileMaxPitch; }
			set
			{
				// The setter rejects anything below 0.1 or above 45 by throwing.
				// IsLowPitchTCProfileMaxPitchSettingValid applies the same bounds and reports the
				// reason instead of throwing.
				if (value < 0.1 || value > 45)
				{
					throw new ArgumentOutOfRangeException("LowPitchTCProfileMaxPitch", value, "The Low Pitch TC Profile Max Pitch value is not valid.  It must be between 0.1 and 45.0.");
				}
				// Changes of 0.01 or less are treated as no change. For example, with 10.0 stored,
				// setting 10.005 gives a difference of 0.005, so the stored value stays 10.0 and
				// the flag is not set. Setting 10.02 is stored and marks the settings dirty.
				if (Math.Abs(_editorSettings.LowPitchTCProfileMaxPitch - value) > 0.01f)
				{
					_editorSettings.LowPitchTCProfileMaxPitch = value;
					_areSettingsDirty = true;
				}
			}
		}

		#endregion

		#region BC
		
		
		/// <summary>
		/// The value crosses this boundary as text in the external "Small" length unit, while the
		/// settings store it as a Single in internal units. The getter formats the stored value,
		/// and the setter parses, checks and stores it.
		/// </summary>
		internal String SteppedBCProfileMaxStepHeight
		{
			get { return _editorSettings.SteppedBCProfileMaxStepHeight.ConvertToExternal(_externalLengthUnits); }
			set
			{
				Single newStepHeight;
				// The null or whitespace test comes first, so such input throws without ever
				// reaching ConvertToInternal. A string the unit cannot parse throws the same
				// exception with the same message.
				if (String.IsNullOrWhiteSpace(value) || !value.ConvertToInternal(_externalLengthUnits, out newStepHeight))
				{
					throw new ArgumentOutOfRangeException("SteppedBCProfileMaxStepHeight", value, "The Stepped BC Profile Max Step Height value is not valid and cannot be converted to a valid length.");
				}
				// Only negative results are rejected, so zero is a valid step height. There is no
				// upper bound.
				if (newStepHeight < 0)
				{
					throw new ArgumentOutOfRangeException("SteppedBCProfileMaxStepHeight", value, "The Stepped BC Profile Max Step Height value cannot be negative.");
				}
				// Stores the value and marks the settings dirty only when Tolerance.Compare
				// reports the new value as different from the current one. Re-entering a value
				// that reads the same therefore does not set the flag.
				if (Tolerance.Compare(_editorSettings.SteppedBCProfileMaxStepHeight, newStepHeight) != 0)
				{
					_editorSettings.SteppedBCProfileMaxStepHeight = newStepHeight;
					_areSettingsDirty = true;
				}
			}
		}


		/// <summary>
		/// Same parse, non-negative and tolerance-compare rules as SteppedBCProfileMaxStepHeight,
		/// applied to the vaulted and stepped BC minimum horizontal segment length.
		/// </summary>
		internal String VaultedSteppedBCProfileMinHorizSegmentLength
		{
			get { return _editorSettings.VaultedSteppedBCProfileMinHorizSegmentLength.ConvertToExternal(_externalLengthUnits); }
			set
			{
				Single newMinHorizSegmentLength;
				if (String.IsNullOrWhiteSpace(value) || !value.ConvertToInternal(_externalLengthUnits, out newMinHorizSegmentLength))
				{
					throw new ArgumentOutOfRangeException("VaultedSteppedBCProfileMinHorizSegmentLength", value, "The Vaulted and Stepped BC Profile Min Horizontal Segment Length value is not valid and cannot be converted to a valid length.");
				}
				if (newMinHorizSegmentLength < 0)
				{
					throw new ArgumentOutOfRangeException("VaultedSteppedBCProfileMinHorizSegmentLength", value, "The Vaulted and Stepped BC Profile Min Horizontal Segment Length value cannot be negative.");
				}
				if (Tolerance.Compare(_editorSettings.VaultedSteppedBCProfileMinHorizSegmentLength, newMinHorizSegmentLength) != 0)
				{
					_editorSettings.VaultedSteppedBCProfileMinHorizSegmentLength = newMinHorizSegmentLength;
					_areSettingsDirty = true;
				}
			}
		}


		#endregion

		#region End


		/// <summary>
		/// Same parse, non-negative and tolerance-compare rules as SteppedBCProfileMaxStepHeight,
		/// applied to the wall plate touching maximum end intersection distance.
		/// </summary>
		internal String WallPlateTouchingMaxEndIntersectionDistance
		{
			get { return _editorSettings.WallPlateTouchingMaxEndIntersectionDistance.ConvertToExternal(_externalLengthUnits); }
			set
			{
				Single newIntersectionDistance;
				if (String.IsNullOrWhiteSpace(value) || !value.ConvertToInternal(_externalLengthUnits, out newIntersectionDistance))
				{
					throw new ArgumentOutOfRangeException("WallPlateTouchingMaxEndIntersectionDistance", value, "The Wall Plate Touching Max End Intersection Distance value is not valid and cannot be converted to a valid length.");
				}
				if (newIntersectionDistance < 0)
				{
					throw new ArgumentOutOfRangeException("WallPlateTouchingMaxEndIntersectionDistance", value, "The Wall Plate Touching Max End Intersection Distance value cannot be negative.");
				}
				if (Tolerance.Compare(_editorSettings.WallPlateTouchingMaxEndIntersectionDistance, newIntersectionDistance) != 0)
				{
					_editorSettings.WallPlateTouchingMaxEndIntersectionDistance = newIntersectionDistance;
					_areSettingsDirty = true;
				}
			}
		}


		#endregion

		#region Stepped


		/// <summary>
		/// Same parse, non-negative and tolerance-compare rules as SteppedBCProfileMaxStepHeight,
		/// but for the TC profile value.
		/// </summary>
		internal String SteppedTCProfileMaxStepHeight
		{
			get { return _editorSettings.SteppedTCProfileMaxStepHeight.ConvertToExternal(_externalLengthUnits); }
			set
			{
				Single newStepHeight;
				if (String.IsNullOrWhiteSpace(value) || !value.ConvertToInternal(_externalLengthUnits, out newStepHeight))
				{
					throw new ArgumentOutOfRangeException("SteppedTCProfileMaxStepHeight", value, "The Stepped TC Profile Max Step Height value is not valid and cannot be converted to a valid length.");
				}
				if (newStepHeight < 0)
				{
					throw new ArgumentOutOfRangeException("SteppedTCProfileMaxStepHeight", value, "The Stepped TC Profile Max Step Height value cannot be negative.");
				}
				if (Tolerance.Compare(_editorSettings.SteppedTCProfileMaxStepHeight, newStepHeight) != 0)
				{
					_editorSettings.SteppedTCProfileMaxStepHeight = newStepHeight;
					_areSettingsDirty = true;
				}
			}
		}

	
		
		
		/// <summary>
		/// Same parse, non-negative and tolerance-compare rules as SteppedBCProfileMaxStepHeight,
		/// applied to the stepped TC minimum horizontal segment length.
		/// </summary>
		internal String SteppedTCProfileMinHorizSegmentLength
		{
			get { return _editorSettings.SteppedTCProfileMinHorizSegmentLength.ConvertToExternal(_externalLengthUnits); }
			set
			{
				Single newMinHorizSegmentLength;
				if (String.IsNullOrWhiteSpace(value) || !value.ConvertToInternal(_externalLengthUnits, out newMinHorizSegmentLength))
				{
					throw new ArgumentOutOfRangeException("SteppedTCProfileMinHorizSegmentLength", value, "The Stepped TC Profile Min Horizontal Segment Length value is not valid and cannot be converted to a valid length.");
				}
				if (newMinHorizSegmentLength < 0)
				{
					throw new ArgumentOutOfRangeException("SteppedTCProfileMinHorizSegmentLength", value, "The Stepped TC Profile Min Horizontal Segment Length value cannot be negative.");
				}
				if (Tolerance.Compare(_editorSettings.SteppedTCProfileMinHorizSegmentLength, newMinHorizSegmentLength) != 0)
				{
					_editorSettings.SteppedTCProfileMinHorizSegmentLength = newMinHorizSegmentLength;
					_areSettingsDirty = true;
				}
			}
		}

	#endregion


		#endregion

		#region Methods
		#region Constructor and Helper Methods

		/// <summary>
		/// Needs a non-null context. The settings, the unit and the default reasons are all
		/// resolved here, so every property is usable as soon as construction ends.
		/// </summary>
		internal EntityTypeEditorSettingsSetupModel(IDataContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context", "The Data Context cannot be null.  Use DataContextBuilder.DefaultContext if the context is not known.");
			}

			_context                                            = context;
			EntityTypeManager entityTypeManager                 = EntityTypeManager.GetInstance(_context);
			// Edits go to the object that Copy() returns, not to the one GetEditorSettings
			// returned. The manager sees them only when SaveEditorSettings passes this object
			// back.
			_editorSettings                                     = entityTypeManager.GetEditorSettings().Copy();
			// Fetches the external length unit named "Small" from the current unit scheme. Every
			// string-valued length property and validity method converts through it.
			_externalLengthUnits                                = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>("Small");
			// Each reason starts with its "_Passed" text, so a screen that reads a reason before
			// any check runs gets the passed message.
			_invalidEntityTypeNameLengthReason                  = Utility.ResourceHelper.GetString("UI_InvalidSettingsEntityTypeNameLengthReason_Passed");
			_invalidGroupNameLengthReason                       = Utility.ResourceHelper.GetString("UI_InvalidSettingsGroupNameLengthReason_Passed");
			_invalidSubGroupNameLengthReason                    = Utility.ResourceHelper.GetString("UI_InvalidSettingsSubGroupNameLengthReason_Passed");
			_invalidMemberTypeNameLengthReason                  = Utility.ResourceHelper.GetString("UI_InvalidSettingsMemberTypeNameLengthReason_Passed");
			_invalidLowPitchTCProfileMaxPitchReason             = Utility.ResourceHelper.GetString("UI_InvalidSettingsLowPitchTCProfileMaxPitchReason_Passed");
			_invalidSteppedBCProfileMaxStepHeightReason         = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedBCProfileMaxStepHeightReason_Passed");
			_invalidVaultedSteppedBCProfileMinHorizSegmentLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsVaultedSteppedBCProfileMinHorizSegmentLengthReason_Passed");
			_invalidWallPlateTouchingMaxEndIntersectionDistanceReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsWallPlateTouchingMaxEndIntersectionDistanceReason_Passed");
			_invalidSteppedTCProfileMaxStepHeightReason         = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedTCProfileMaxStepHeightReason_Passed");
			_invalidSteppedTCProfileMinHorizSegmentLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedTCProfileMinHorizSegmentLengthReason_Passed");
			// A freshly loaded copy has no pending changes, so saving right after construction
			// writes nothing.
			_areSettingsDirty                                   = false;
		}

		#endregion

		#region Save Method

		/// <summary>
		/// Returns true when there is nothing to save, and also when the manager accepts the
		/// settings. Returns false only when a save was attempted and
		/// EntityTypeManager.SaveEditorSettings reported failure.
		/// </summary>
		internal bool SaveEditorSettings()
		{
			Boolean isSuccessful = true;

			if (_areSettingsDirty)
			{
				// Gets the manager again from the context kept at construction.
				EntityTypeManager entityTypeManager = EntityTypeManager.GetInstance(_context);
				if (entityTypeManager.SaveEditorSettings(_editorSettings))
				{
					// The flag is cleared only after a successful write.
					_areSettingsDirty = false;
					isSuccessful      = true;
				}
				else
				{
					// The flag stays set after a failure, so a later call tries the save again.
					isSuccessful = false;
				}
			}
			return isSuccessful;
		}

		#endregion

		#region Validity Methods


		/// <summary>
		/// Checks the same 1 to MaxEntityTypeNameLength range as the setter, but reports instead of
		/// throwing. It stores the matching reason and never changes the setting itself.
		/// </summary>
		internal bool IsEntityTypeNameLengthSettingValid(Int32 newLength)
		{
			Boolean isValid = (newLength > 0 && newLength <= MaxEntityTypeNameLength);

			if (!isValid)
			{
				// The "_OutsideLimits" text is formatted with the maximum, so the message can
				// quote the upper bound of 100.
				_invalidEntityTypeNameLengthReason = String.Format(Utility.ResourceHelper.GetString("UI_InvalidSettingsEntityTypeNameLengthReason_OutsideLimits"), MaxEntityTypeNameLength);
			}
			else
			{
				_invalidEntityTypeNameLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsEntityTypeNameLengthReason_Passed");
			}
			return isValid;
		}


		/// <summary>
		/// Same range check and reason handling as IsEntityTypeNameLengthSettingValid, bounded by
		/// MaxGroupNameLength.
		/// </summary>
		internal bool IsGroupNameLengthSettingValid(Int32 newLength)
		{
			Boolean isValid = (newLength > 0 && newLength <= MaxGroupNameLength);

			if (!isValid)
			{
				_invalidGroupNameLengthReason = String.Format(Utility.ResourceHelper.GetString("UI_InvalidSettingsGroupNameLengthReason_OutsideLimits"), MaxGroupNameLength);
			}
			else
			{
				_invalidGroupNameLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsGroupNameLengthReason_Passed");
			}
			return isValid;
		}

		
		/// <summary>
		/// Same range check and reason handling as IsEntityTypeNameLengthSettingValid, bounded by
		/// MaxSubGroupNameLength.
		/// </summary>
		internal bool IsSubGroupNameLengthSettingValid(Int32 newLength)
		{
			Boolean isValid = (newLength > 0 && newLength <= MaxSubGroupNameLength);

			if (!isValid)
			{
				_invalidSubGroupNameLengthReason = String.Format(Utility.ResourceHelper.GetString("UI_InvalidSettingsSubGroupNameLengthReason_OutsideLimits"), MaxSubGroupNameLength);
			}
			else
			{
				_invalidSubGroupNameLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsSubGroupNameLengthReason_Passed");
			}
			return isValid;
		}


		/// <summary>
		/// Same range check and reason handling as IsEntityTypeNameLengthSettingValid, bounded by
		/// MaxMemberTypeNameLength.
		/// </summary>
		internal bool IsMemberTypeNameLengthSettingValid(Int32 newLength)
		{
			Boolean isValid = (newLength > 0) && (newLength <= MaxMemberTypeNameLength);

			if (!isValid)
			{
				_invalidMemberTypeNameLengthReason = String.Format(Utility.ResourceHelper.GetString("UI_InvalidSettingsMemberTypeNameLengthReason_OutsideLimits"), MaxMemberTypeNameLength);
			}
			else
			{
				_invalidMemberTypeNameLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsMemberTypeNameLengthReason_Passed");
			}
			return isValid;
		}


#region TC


		/// <summary>
		/// Uses the setter's bounds, 0.1 to 45 inclusive. Unlike the name-length checks, the
		/// "_OutsideLimits" text is used as it is, with no bound formatted into it.
		/// </summary>
		public bool IsLowPitchTCProfileMaxPitchSettingValid(Single newPitch)
		{
			Boolean isValid = (newPitch >= 0.1 && newPitch <= 45);
			if (!isValid)
			{
				_invalidLowPitchTCProfileMaxPitchReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsLowPitchTCProfileMaxPitchReason_OutsideLimits");
			}
			else
			{
				_invalidLowPitchTCProfileMaxPitchReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsLowPitchTCProfileMaxPitchReason_Passed");
			}
			return isValid;
		}


#endregion

#region BC
		
	
		/// <summary>
		/// Makes the same two checks as the SteppedBCProfileMaxStepHeight setter, in the same
		/// order. Text that cannot be parsed gets the "_CannotConvertToLength" reason, and a
		/// negative result gets "_OutsideLimits". Input that passes therefore gets past those
		/// checks in the setter too.
		/// </summary>
		public bool IsSteppedBCProfileMaxStepHeightSettingValid(String newStepHeight)
		{
			// Starts at zero so the variable has a value even when the null or whitespace test
			// skips the conversion. It holds the converted value when conversion succeeds.
			Single externalValue = 0;

			Boolean isValid = (!String.IsNullOrWhiteSpace(newStepHeight) && newStepHeight.ConvertToInternal(_externalLengthUnits, out externalValue));

			if (!isValid)
			{
				_invalidSteppedBCProfileMaxStepHeightReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedBCProfileMaxStepHeightReason_CannotConvertToLength");
			}
			else if (externalValue < 0)
			{
				// Conversion succeeded but the length is negative, so the result is turned to
				// false here. Zero reaches the "_Passed" branch.
				isValid = false;
				_invalidSteppedBCProfileMaxStepHeightReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedBCProfileMaxStepHeightReason_OutsideLimits");
			}
			else
			{
				_invalidSteppedBCProfileMaxStepHeightReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedBCProfileMaxStepHeightReason_Passed");
			}
			return isValid;
		}

	
		/// <summary>
		/// Same two-stage check and reasons as IsSteppedBCProfileMaxStepHeightSettingValid, for the
		/// vaulted and stepped BC minimum horizontal segment length.
		/// </summary>
		public bool IsVaultedSteppedBCProfileMinHorizSegmentLengthSettingValid(String newSegmentLength)
		{
			Single externalValue = 0;

			Boolean isValid = (!String.IsNullOrWhiteSpace(newSegmentLength) && newSegmentLength.ConvertToInternal(_externalLengthUnits, out externalValue));
			if (!isValid)
			{
				_invalidVaultedSteppedBCProfileMinHorizSegmentLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsVaultedSteppedBCProfileMinHorizSegmentLengthReason_CannotConvertToLength");
			}
			else if (externalValue < 0)
			{
				isValid = false;
				_invalidVaultedSteppedBCProfileMinHorizSegmentLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsVaultedSteppedBCProfileMinHorizSegmentLengthReason_OutsideLimits");
			}
			else
			{
				_invalidVaultedSteppedBCProfileMinHorizSegmentLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsVaultedSteppedBCProfileMinHorizSegmentLengthReason_Passed");
			}
			return isValid;
		}
#endregion

#region End

	
		/// <summary>
		/// Same two-stage check and reasons as IsSteppedBCProfileMaxStepHeightSettingValid, for the
		/// wall plate touching maximum end intersection distance.
		/// </summary>
		public bool IsWallPlateTouchingMaxEndIntersectionDistanceSettingValid(String newIntersectionDistance)
		{
			Single externalValue = 0;

			Boolean isValid = (!String.IsNullOrWhiteSpace(newIntersectionDistance) && newIntersectionDistance.ConvertToInternal(_externalLengthUnits, out externalValue));

			if (!isValid)
			{
				_invalidWallPlateTouchingMaxEndIntersectionDistanceReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsWallPlateTouchingMaxEndIntersectionDistanceReason_CannotConvertToLength");
			}
			else if (externalValue < 0)
			{
				isValid = false;
				_invalidWallPlateTouchingMaxEndIntersectionDistanceReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsWallPlateTouchingMaxEndIntersectionDistanceReason_OutsideLimits");
			}
			else
			{
				_invalidWallPlateTouchingMaxEndIntersectionDistanceReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsWallPlateTouchingMaxEndIntersectionDistanceReason_Passed");
			}
			return isValid;
		}
#endregion

#region Stepped

	
		
		/// <summary>
		/// Same two-stage check and reasons as IsSteppedBCProfileMaxStepHeightSettingValid, for the
		/// stepped TC maximum step height.
		/// </summary>
		public bool IsSteppedTCProfileMaxStepHeightSettingValid(String newStepHeight)
		{
			Single externalValue = 0;

			Boolean isValid = (!String.IsNullOrWhiteSpace(newStepHeight) && newStepHeight.ConvertToInternal(_externalLengthUnits, out externalValue));

			if (!isValid)
			{
				_invalidSteppedTCProfileMaxStepHeightReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedTCProfileMaxStepHeightReason_CannotConvertToLength");
			}
			else if (externalValue < 0)
			{
				isValid = false;
				_invalidSteppedTCProfileMaxStepHeightReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedTCProfileMaxStepHeightReason_OutsideLimits");
			}
			else
			{
				_invalidSteppedTCProfileMaxStepHeightReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedTCProfileMaxStepHeightReason_Passed");
			}
			return isValid;
		}
		

		
		/// <summary>
		/// Same two-stage check and reasons as IsSteppedBCProfileMaxStepHeightSettingValid, for the
		/// stepped TC minimum horizontal segment length.
		/// </summary>
		public bool IsSteppedTCProfileMinHorizSegmentLengthSettingValid(String newSegmentLength)
		{
			Single externalValue = 0;
		
			Boolean isValid = (!String.IsNullOrWhiteSpace(newSegmentLength) && newSegmentLength.ConvertToInternal(_externalLengthUnits, out externalValue));
			if (!isValid)
			{
				_invalidSteppedTCProfileMinHorizSegmentLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedTCProfileMinHorizSegmentLengthReason_CannotConvertToLength");
			}
			else if (externalValue < 0)
			{
				isValid = false;
				_invalidSteppedTCProfileMinHorizSegmentLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedTCProfileMinHorizSegmentLengthReason_OutsideLimits");
			}
			else
			{
				_invalidSteppedTCProfileMinHorizSegmentLengthReason = Utility.ResourceHelper.GetString("UI_InvalidSettingsSteppedTCProfileMinHorizSegmentLengthReason_Passed");
			}
			return isValid;
		}
		
	#endregion
#endregion


		#endregion
	}
}
