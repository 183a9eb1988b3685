/*
 * Holds shop and engineer note text, a flag for the engineer uplift note, a PiggyBackNoteSetting,
 * and SettingFlags with a SettingName.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class NotesList
	{
		public NotesList()
		{
		}

		/// <summary>
		/// Assigns all six arguments directly; strings may be null or empty and are stored as
		/// given.
		/// </summary>
		public NotesList(string shopNotes, string engineerNotes, System.Nullable<bool> showEngrUpliftNote, PiggyBackNoteSetting piggyBackNoteSetting, PersistedPropertiesFlags settingFlags, string settingName)
		{
			this.ShopNotes = shopNotes;
			this.EngineerNotes = engineerNotes;
			this.ShowEngrUpliftNote = showEngrUpliftNote;
			this.PiggyBackNoteSetting = piggyBackNoteSetting;
			this.SettingFlags = settingFlags;
			this.SettingName = settingName;
		}

		public string ShopNotes
		{
			get;
			set;
		}

		public string EngineerNotes
		{
			get;
			set;
		}

		public System.Nullable<bool> ShowEngrUpliftNote
		{
			get;
			set;
		}

		public PiggyBackNoteSetting PiggyBackNoteSetting
		{
			get;
			set;
		}

		public PersistedPropertiesFlags SettingFlags
		{
			get;
			set;
		}

		public string SettingName
		{
			get;
			set;
		}
	}
}
