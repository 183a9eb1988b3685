namespace Daldaren.Materials.DAL
{
	/// <summary>
	/// Materials source active flag.
	/// </summary>
	public enum MaterialSourceStatus
	{
		/// <summary>
		/// Inactive is 0, the default.
		/// </summary>
		Inactive,
		Active,
		Unlicensed
	}
}
