namespace Daldaren.Materials
{
	/// <summary>
	/// Plain sequence, not the bit values of UDMShape; None is 4, so casting between the two enums
	/// does not map shapes.
	/// </summary>
	public enum UserDefinedMaterialShape
	{
		Rectangle,
		IShape,
		Flat,
		Trapezoid,
		None,
		CShape,
		/// <summary>
		/// Used in the Auto Bid Dialog when filtering user defined materials. These would never go into the model stream.
		/// </summary>
		Fastener,
		/// <summary>
		/// A round receptacle (the model's circular receptacle shape).
		/// </summary>
		Circular
	}
}
