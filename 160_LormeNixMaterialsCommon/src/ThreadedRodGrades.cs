namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of threaded rod grades.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>
	public enum ThreadedRodGrades
	{
		/// <summary>
		/// Positional values with None 0 through A36 4; append only.
		/// </summary>
		None,
		Pound35,
		A193_B7,
		A354_BD,
		A36
	}
}
