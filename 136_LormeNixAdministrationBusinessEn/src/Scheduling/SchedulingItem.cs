namespace LormeNix.Administration.BusinessEntities.Scheduling
{
	/// <summary>
	/// The type of item that is used to calcuate the unit size of a fabrication item.
	/// </summary>
	public enum SchedulingItem
	{
		/// <summary>
		/// To calculate the unit size off all structure items.
		/// </summary>
		All,
		/// <summary>
		/// To calculate the unit size off the roof structure items.
		/// </summary>
		Roof,
		/// <summary>
		/// To calculate the unit size off the floor structure items.
		/// </summary>
		Floor,
		/// <summary>
		/// To calculate the unit size off the wall structure items.
		/// </summary>
		Wall,
		// No scheduling item, as a new calendar (part 137) starts; appended.
		None
	}
}
