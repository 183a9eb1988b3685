namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of fixing side types.</summary>

	public enum FixingSideType
	{
		/// <summary>Fixing side is undefined.</summary>
		None,
		/// <summary>Fixing side is left side.</summary>
		Left,
		/// <summary>Fixing side is right side.</summary>
		Right,
		/// <summary>Fixing side is top side.</summary>
		Top,
		/// <summary>Fixing side is bottom side.</summary>
		Bottom,
        /// <summary>Fixing on front of door core.</summary>
        Front
    }
}
