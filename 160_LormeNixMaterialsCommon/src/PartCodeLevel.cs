namespace LormeNix.Materials.Common
{
	/// <summary>
	/// Describes what level the partcodes are in
	/// </summary>
	public enum PartCodeLevel
	{
		/// <summary>
		/// System is 0, so it is the default level.
		/// </summary>
		System,
		Facility
	}
}
