namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of joist types.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>

	public enum JoistType
	{
		/// <summary>
		/// Starts at 1 with no zero member, so default(JoistType) is not a named value.
		/// </summary>
		Timber = 1,
        IShape = 2,
    }
}
