namespace Daldaren.Entity 
{
	/// <summary>
	/// Enumeration containing keywords that map a specific line delivered from
	/// <see cref="ICADInterface"/>.
	/// </summary>
	public enum CADInterfaceLineID
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 names no line.
		/// </summary>
		LineTypeOne = 1,
		LineTypeTwo = 2
	}
}
