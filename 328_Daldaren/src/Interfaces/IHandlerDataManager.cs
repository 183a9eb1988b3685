namespace Daldaren.Interfaces
{
	using LormeNix.DisplayProperties;

	using Daldaren.LocalizedStrings;

	
	/// <summary>
	/// The mode used for where to load data from.
	/// </summary>
	public enum DataSource
	{
		/// <summary>
		/// Each member's display name comes from its localized string ID, not from the member name.
		/// </summary>
		[LocDisplayName(Strings.ID.DataSource_Local)]
		Local,
		[LocDisplayName(Strings.ID.DataSource_Network)]
		Network,
		[LocDisplayName(Strings.ID.DataSource_Individual)]
		Individual
	}

	/// <summary>
	/// The enum for what kind of data is loaded.
	/// </summary>
	public enum DataCategory
	{
		[LocDisplayName(Strings.ID.DataCategory_Schemes)]
		Schemes,
		[LocDisplayName(Strings.ID.DataCategory_BuildingStyles)]
		BuildingStyles,
		[LocDisplayName(Strings.ID.DataCategory_Templates)]
		Templates,
		[LocDisplayName(Strings.ID.DataCategory_ProgramSettings)]
		ProgramSettings,
		[LocDisplayName(Strings.ID.DataCategory_Libraries)]
		Libraries,
		/// <summary>
		/// Values are implicit by position, so inserting or reordering members changes the numbers
		/// of every later member.
		/// </summary>
		[LocDisplayName(Strings.ID.DataCategory_LevelStyles)]
		LevelStyles,
		[LocDisplayName(Strings.ID.DataCategory_JobStyles)]
		JobStyles,
		// Part 185: the management program's settings.
		ManagerProgramSettings
	}
}
