using System;
using LormeNix.DisplayProperties;

namespace LormeNix.Information
{
	/// <summary>
	/// This class will contain the definition for the notes that will be defined in the ALMEDEX
    /// </summary>
    [Serializable]
    public class NotesList : ISettingsPluginProperties, IPersistedProperties, ICloneable
	{
		#region Properties

        /// <summary>
        /// Note strings never hold null, because their setters turn null into an empty string.
        /// </summary>
        private string shopNotes;
        private string engineerNotes;
        private bool showEngrUpliftNote;
        private PiggyBackNoteSetting piggyBackNoteSetting;
        private PersistedPropertiesFlags settingFlags;
        private string settingName;
		
        #endregion
		
		/// <summary>
		/// Constructor (default)
		/// </summary>
		public NotesList()
		{
			// Initialize is virtual and called from the constructor, so a subclass override runs
			// before the subclass constructor body.
			this.Initialize();
		}

		/// <summary>
		/// Initializes the class variables
		/// </summary>
		public virtual void Initialize()
		{
			this.ShopNotes = string.Empty;
			this.EngineerNotes = string.Empty;
			this.ShowEngrUpliftNote = false;
			// Piggyback notes default to Automatic, and no setting flags are set.
			this.PiggyBackNoteSetting = PiggyBackNoteSetting.Automatic;
			this.SettingFlags = PersistedPropertiesFlags.None;
			this.SettingName = string.Empty;
		}

		///<summary>
		///Gets or sets the notes field
		///</summary>
		public string ShopNotes
		{
			get { return this.shopNotes; }
			// Null and empty both store String.Empty, so readers never see a null shop note.
			set { this.shopNotes = (String.IsNullOrEmpty(value)) ? String.Empty : value; }
		}

        /// <summary>
        /// Gets or sets the PiggyBackNote field
        /// </summary>
        public PiggyBackNoteSetting PiggyBackNoteSetting
        {
            get { return this.piggyBackNoteSetting; }
            set { this.piggyBackNoteSetting = value; }
        }

        ///<summary>
        /// Gets or sets the notes field.
        ///</summary>
        public string EngineerNotes
        {
            get { return this.engineerNotes; }
            // Normalized the same way as ShopNotes.
            set { this.engineerNotes = (String.IsNullOrEmpty(value)) ? String.Empty : value; }
        }

        ///<summary>
        ///Gets or sets whether the engineer uplift note is shown
        ///</summary>
        public bool ShowEngrUpliftNote
        {
            get { return this.showEngrUpliftNote; }
            set { this.showEngrUpliftNote = value; }
        }

		/// <summary>
		/// Define the SettingFlags
		/// </summary>
        public PersistedPropertiesFlags SettingFlags
		{
            get { return this.settingFlags; }
            set { this.settingFlags = value; }
		}

		/// <summary>
		/// Define the SettingName
		/// </summary>
		public string SettingName
		{
            get { return this.settingName; }
            // Unlike the note strings, SettingName is stored as given and can become null.
            set { this.settingName = value; }
		}

		/// <summary>
		/// Create a copy of a NotesList object.
		/// </summary>
		/// <param name="from">Object from which data is copied.</param>
        public virtual void Copy(NotesList from)
		{
            // A null or self source is a no-op.
            if (null == from || ReferenceEquals(this, from))
            {
                return;
            }

            this.ShopNotes = from.ShopNotes;
            this.EngineerNotes = from.EngineerNotes;
            this.ShowEngrUpliftNote = from.ShowEngrUpliftNote;
            this.PiggyBackNoteSetting = from.PiggyBackNoteSetting;
            this.SettingFlags = from.SettingFlags;
            this.SettingName = from.SettingName;
		}

        /// <summary>
        /// The clone method
        /// </summary>
        public virtual object Clone()
        {
            // A shallow clone is enough because every field is a string, a bool or an enum.
            return this.MemberwiseClone();
        }
    }
}
