namespace Daldaren.Materials
{
	/// <summary>
	/// Values are implicit and follow declaration order, so new shapes belong at the end.
	/// </summary>
	public enum SteelMaterialShape
	{
		/// <summary>
		/// Cold-formed steel unspecified shape.
		/// </summary>
		CShape,
		// Steel
		/// <summary>
		/// Hollow circular section type shape.
		/// </summary>
		CHSShape,
		/// <summary>
		/// Unequal angle (long leg factored).
		/// </summary>
		EAShape,
		/// <summary>
		/// Hollow rectangular section type shape.
		/// </summary>
		HSSShape,
		/// <summary>
		/// Unequal angle (short leg factored).
		/// </summary>
		LShape,
		/// <summary>
		/// Parallel flange channel shape.
		/// </summary>
		PFCShape,
		/// <summary>
		/// Rectangular hollow section.
		/// </summary>
		RHSShape,
		/// <summary>
		/// SHSShape and TwoLShape carry no summary of their own.
		/// </summary>
		SHSShape,
		/// <summary>
		/// Unequal parallel angle
		/// </summary>
		UAShape,
		/// <summary>
		/// Universal beam shape.
		/// </summary>
		UBShape,
		/// <summary>
		/// Universal column shape.
		/// </summary>
		UCShape,
		/// <summary>
		/// "W" shape
		/// </summary>
		WShape,
		TwoLShape,
		/// <summary>
		/// "HP" shape.
		/// </summary>
		HPShape,
		/// <summary>
		/// "M" shape.
		/// </summary>
		MShape,
		/// <summary>
		/// "MC" shape.
		/// </summary>
		MCShape,
		/// <summary>
		/// "MT" shape.
		/// </summary>
		MTShape,
		/// <summary>
		/// "Pipe" shape
		/// </summary>
		PipeShape,
		/// <summary>
		/// "S" shape.
		/// </summary>
		SShape,
		/// <summary>
		/// "ST" shape.
		/// </summary>
		STShape,
		WTShape,
		RoundShape
	}
}
