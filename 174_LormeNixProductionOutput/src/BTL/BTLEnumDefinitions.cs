namespace LormeNix.Production.Output.BTL
{
	/// <summary>
	/// Describes a rotation around the EZS local coordinate system
	/// when transforming from piece to local coordinates
	///
	/// EZS calls it XY orientation in their documentation
	/// </summary>
	public enum BTLDirectionVector
	{
		/// <summary>
		/// Each group of three names one column of the rotation; the numeric values run 0 to 8 in
		/// this order.
		/// </summary>
		OX = 0, OY, OZ,               //1st column
		XX, XY, XZ,                   //2nd column
		YX, YY, YZ,                   //3rd column
	}

	/// <summary>
	/// Describes the reference position of a feature on a timber
	/// EZS call it WA
	/// </summary>
	public enum BTLReferenceSide
	{
		/// <summary>
		/// RS0 is the zero default, so an unset side reads as unknown.
		/// </summary>
		RS0 = 0, // unknown   
		RS1, // Horizontal -> Vertical  
		RS2, // Horizontal -> Top       
		RS3, // Horizontal -> Bottom    
		RS4, // Vertical  -> Edge
	}

	/// <summary>
	/// Automatic is the zero default for an unset value.
	/// </summary>
	public enum BtlProcessingQuality
	{
		Automatic, Visible, Fast
	}
}
