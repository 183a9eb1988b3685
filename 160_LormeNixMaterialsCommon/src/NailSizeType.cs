namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of nail sizes.</summary>
	public enum NailSizeType
	{
		/// <summary>
		/// Explicit values; Undefined is 0 and is the default.
		/// </summary>
		Undefined = 0,
		Nail6d = 1,
		Nail8d = 2,
		Nail10d = 3,
	}
}
