namespace LormeNix.Management.Common.UI
{
	/// <summary>
	/// Chooses between the primary and secondary design program path.
	/// </summary>
	public enum DesignProgramPath
	{
		Primary,
		Secondary,
		// The primary path, beside the program, as the Transfer Center wrapper reads it.
		Default = Primary,
		Alternate
	}
}
