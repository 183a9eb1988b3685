/*
 * Connects a settings view to a settings model that it builds from a data context. Start fills the
 * view with maximum name lengths and current model values, registers itself as the view's
 * presenter, and then calls Begin. After that, the view reports edits through the ValueChanged
 * methods, which write straight into the model. Validation questions and their reason texts are
 * answered by the model. Save and cancel decide whether the view may Finish, based on the model's
 * save result or its dirty flag.
 */
namespace LormeNix.EntityTypes.Editors
{
    /// <summary>
    /// Concrete class to implement entity type editor settings model
    /// </summary>
    internal class EntityTypeEditorSettingsSetupPresenter : IEntityTypeEditorSettingsSetupPresenter
    {
        #region Member Variables
        /// <summary>
        /// Entity type settings view
        /// </summary>
        private readonly IEntityTypeEditorSettingsSetupView _settingsView;

        /// <summary>
        /// Entity type settings model
        /// </summary>
        private readonly EntityTypeEditorSettingsSetupModel _model;
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="settingsSetupView">
        /// View implementation object
        /// </param>
        /// <param name="context">
        /// The data context for the entity type editor settings
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when the view or the data context is null.
        /// </exception>
        internal EntityTypeEditorSettingsSetupPresenter(IEntityTypeEditorSettingsSetupView settingsSetupView,
            Infrastructure.Entity.IDataContext context)
        {
            /// <summary>
            /// The EntityTypeEditorSettingsSetupPresenter's constructor takes the passed argument(s) and sets up the class's 
            /// internal, readonly fields so that they can be referenced later.
            /// It also creates the default EntityTypeEditorSettingsSetupModel that will be referenced by the class.
            /// 
            /// It throws an exception when any of the arguments are null.
            /// </summary>

            if (settingsSetupView == null)
                throw new System.ArgumentNullException("settingsSetupView");

            if (context == null)
                throw new System.ArgumentNullException("context", "The Data Context cannot be null."
                    + "  Use DataContextBuilder.DefaultContext if the context is not known.");

            this._settingsView = settingsSetupView;
            // The presenter creates and owns this one model. The values shown to the user in
            // Start, the edits written later and the settings saved all go through this same
            // instance, so no other object sees these changes until OnSaveCommand asks the model
            // to save.
            this._model = new EntityTypeEditorSettingsSetupModel(context);
        }
        #endregion

        #region IEntityTypeSetupPresenterBase Interface
        /// <summary>
        /// SetupEditorSettingsView has to run before Begin. Until it runs, the view's Presenter
        /// property is not set to this presenter and its fields hold no model values, so any user
        /// action or display during Begin would have nothing to call back into or show.
        /// </summary>
        public void Start()
        {
            /// <remarks>
            /// The Start method doesn't really do anything per se, other than to setup the incoming
            /// view, with the necessary wiring (and registration, etc.).
            /// 
            /// Once the wiring is setup, the view's Begin method is called.
            /// </remarks>
            
            this.SetupEditorSettingsView();
            this._settingsView.Begin();
        }
        #endregion

        #region IEntityTypeEditorSettingsSetupPresenter Interface
        /// <summary>
        /// These setters do no checking of their own and store whatever the view reports. The
        /// matching Is...SettingValid methods below are the only validation this presenter offers,
        /// so invalid input reaches the model unless the view checks it first.
        /// </summary>
        public void EntityTypeNameLimitValueChanged(int newLength)
        {
            this._model.EntityTypeNameLengthLimit = newLength;
        }

        public void GroupNameLimitValueChanged(int newLength)
        {
            this._model.GroupNameLengthLimit = newLength;
        }

        public void SubGroupNameLimitValueChanged(int newLength)
        {
            this._model.SubGroupNameLengthLimit = newLength;
        }

        public void MemberTypeNameLimitValueChanged(int newLength)
        {
            this._model.MemberTypeNameLengthLimit = newLength;
        }

        /// <summary>
        /// The pitch is passed as a float, but the step heights, segment lengths and intersection
        /// distance that follow are passed to the model as the raw text from the view.
        /// </summary>
        public void LowPitchTCProfileMaxPitchValueChanged(float newPitch)
        {
            this._model.LowPitchTCProfileMaxPitch = newPitch;
        }

        public void SteppedBCProfileMaxStepHeightValueChanged(string newStepHeight)
        {
            this._model.SteppedBCProfileMaxStepHeight = newStepHeight;
        }

        public void VaultedSteppedBCProfileMinHorizSegmentLengthValueChanged(string newSegmentLength)
		{
            this._model.VaultedSteppedBCProfileMinHorizSegmentLength = newSegmentLength;
        }

        public void WallPlateTouchingMaxEndIntersectionDistanceValueChanged(string newIntersectionDistance)
		{
			this._model.WallPlateTouchingMaxEndIntersectionDistance = newIntersectionDistance;
		}

		public void SteppedTCProfileMaxStepHeightValueChanged(string newStepHeight)
		{
			this._model.SteppedTCProfileMaxStepHeight = newStepHeight;
		}

		public void SteppedTCProfileMinHorizSegmentLengthValueChanged(string newSegmentLength)
		{
			this._model.SteppedTCProfileMinHorizSegmentLength = newSegmentLength;
		}
		/// <summary>
		/// Each setting has a pair of members: a validity test that takes a candidate value, and a
		/// reason accessor with no arguments. Both forward to the model unchanged.
		/// </summary>
		public bool IsEntityTypeNameLengthSettingValid(int newLength)
        {
            return this._model.IsEntityTypeNameLengthSettingValid(newLength);
        }

        /// <summary>
        /// The reason is read from the model's property at the moment of the call rather than being
        /// computed here, so its text is whatever the model holds then.
        /// </summary>
        public string InvalidEntityTypeNameLengthReason()
        {
            return this._model.InvalidEntityTypeNameLengthReason;
        }

        public bool IsGroupNameLengthSettingValid(int newLength)
        {
            return this._model.IsGroupNameLengthSettingValid(newLength);
        }

        public string InvalidGroupNameLengthReason()
        {
            return this._model.InvalidGroupNameLengthReason;
        }

        public bool IsSubGroupNameLengthSettingValid(int newLength)
        {
            return this._model.IsSubGroupNameLengthSettingValid(newLength);
        }

        public string InvalidSubGroupNameLengthReason()
        {
            return this._model.InvalidSubGroupNameLengthReason;
        }

        public bool IsMemberTypeNameLengthSettingValid(int newLength)
        {
            return this._model.IsMemberTypeNameLengthSettingValid(newLength);
        }

        public string InvalidMemberTypeNameLengthReason()
        {
            return this._model.InvalidMemberTypeNameLengthReason;
        }

        public bool IsLowPitchTCProfileMaxPitchSettingValid(float newPitch)
        {
            return this._model.IsLowPitchTCProfileMaxPitchSettingValid(newPitch);
        }

        public string InvalidLowPitchTCProfileMaxPitchReason()
        {
            return this._model.InvalidLowPitchTCProfileMaxPitchReason;
        }

        public bool IsSteppedBCProfileMaxStepHeightSettingValid(string newStepHeight)
        {
            return this._model.IsSteppedBCProfileMaxStepHeightSettingValid(newStepHeight);
        }
        
        public string InvalidSteppedBCProfileMaxStepHeightReason()
        {
            return this._model.InvalidSteppedBCProfileMaxStepHeightReason;
        }

        public bool IsVaultedSteppedBCProfileMinHorizSegmentLengthSettingValid(string newSegmentLength)
		{
			return this._model.IsVaultedSteppedBCProfileMinHorizSegmentLengthSettingValid(newSegmentLength);
		}

		public string InvalidVaultedSteppedBCProfileMinHorizSegmentLengthReason()
		{
			return this._model.InvalidVaultedSteppedBCProfileMinHorizSegmentLengthReason;
		}

        public bool IsWallPlateTouchingMaxEndIntersectionDistanceSettingValid(string newIntersectionDistance)
		{
			return this._model.IsWallPlateTouchingMaxEndIntersectionDistanceSettingValid(newIntersectionDistance);
		}

		public string InvalidWallPlateTouchingMaxEndIntersectionDistanceReason()
		{
			return this._model.InvalidWallPlateTouchingMaxEndIntersectionDistanceReason;
		}

		public bool IsSteppedTCProfileMaxStepHeightSettingValid(string newStepHeight)
		{
			return this._model.IsSteppedTCProfileMaxStepHeightSettingValid(newStepHeight);
		}

		public string InvalidSteppedTCProfileMaxStepHeightReason()
		{
			return this._model.InvalidSteppedTCProfileMaxStepHeightReason;
		}

		public bool IsSteppedTCProfileMinHorizSegmentLengthSettingValid(string newSegmentLength)
		{
			return this._model.IsSteppedTCProfileMinHorizSegmentLengthSettingValid(newSegmentLength);
		}

		public string InvalidSteppedTCProfileMinHorizSegmentLengthReason()
		{
			return this._model.InvalidSteppedTCProfileMinHorizSegmentLengthReason;
		}

		/// <summary>
		/// If SaveEditorSettings returns false, the view is told about the problem and Finish is
		/// skipped. The view then stays open with the user's edits intact, so they can retry or
		/// cancel.
		/// </summary>
		public void OnSaveCommand()
        {
            if (!this._model.SaveEditorSettings())
            {
                this._settingsView.IndicateProblemSavingSettings();
                return;
            }

            this._settingsView.Finish();
        }

        /// <summary>
        /// If the settings are not dirty, the view finishes without a prompt. If they are dirty, it
        /// finishes only when the user confirms that the changes may be dropped. A declined
        /// confirmation leaves the view open and the model unchanged.
        /// </summary>
        public void OnCancelCommand()
        {
            bool okayToClose = true;
            if (this._model.AreSettingsDirty)
            {
                okayToClose = this._settingsView.ConfirmOKToCancelChanges();
            }

            if (okayToClose)
            {
                this._settingsView.Finish();
            }
        }

        /// <summary>
        /// Uses the same dirty check and confirmation as OnCancelCommand, but returns the answer
        /// instead of calling Finish, so the caller decides whether to close. For example, dirty
        /// settings with a declined prompt return false, and clean settings return true without any
        /// prompt.
        /// </summary>
        public bool CanUserCloseForm()
        {
            bool okayToClose = true;

            if (this._model.AreSettingsDirty)
            {
                okayToClose = this._settingsView.ConfirmOKToCancelChanges();
            }

            return okayToClose;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// All view updates happen between BeginInitialization and FinishInitialization. Presenter
        /// is assigned before any values are set, so the view can reach this presenter while it is
        /// being filled.
        /// </summary>
        private void SetupEditorSettingsView()
        {
            this._settingsView.BeginInitialization();

            this._settingsView.Presenter = this;

            // Populate the view with max values so that they can be used as hints for the user
            this._settingsView.MaxEntityTypeNameLengthLimit = EntityTypeEditorSettingsSetupModel.MaxEntityTypeNameLength;

            // Only the four name-length settings are given maximum hints, taken from static limits
            // on the model class. The pitch and the text-based distance settings get no maximum.
            this._settingsView.MaxGroupNameLengthLimit = EntityTypeEditorSettingsSetupModel.MaxGroupNameLength;
            this._settingsView.MaxSubGroupNameLengthLimit = EntityTypeEditorSettingsSetupModel.MaxSubGroupNameLength;

            this._settingsView.MaxMemberTypeNameLengthLimit = EntityTypeEditorSettingsSetupModel.MaxMemberTypeNameLength;

            // Populate the view with data from the model
            this._settingsView.EntityTypeNameLengthLimit = this._model.EntityTypeNameLengthLimit;
            this._settingsView.GroupNameLengthLimit = this._model.GroupNameLengthLimit;
            this._settingsView.SubGroupNameLengthLimit = this._model.SubGroupNameLengthLimit;
            this._settingsView.MemberTypeNameLengthLimit = this._model.MemberTypeNameLengthLimit;
            this._settingsView.LowPitchTCProfileMaxPitch = this._model.LowPitchTCProfileMaxPitch;
            this._settingsView.SteppedBCProfileMaxStepHeight = this._model.SteppedBCProfileMaxStepHeight;
            this._settingsView.VaultedSteppedBCProfileMinHorizSegmentLength = this._model.VaultedSteppedBCProfileMinHorizSegmentLength;
			this._settingsView.WallPlateTouchingMaxEndIntersectionDistance = this._model.WallPlateTouchingMaxEndIntersectionDistance;
            this._settingsView.SteppedTCProfileMaxStepHeight = this._model.SteppedTCProfileMaxStepHeight;
            this._settingsView.SteppedTCProfileMinHorizSegmentLength = this._model.SteppedTCProfileMinHorizSegmentLength;

            // FinishInitialization comes last, after every model value has been copied into the
            // view.
            this._settingsView.FinishInitialization();
        }
        #endregion
    }
}
