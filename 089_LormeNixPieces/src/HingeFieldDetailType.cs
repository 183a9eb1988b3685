namespace LormeNix.Pieces
{
	/// <summary>
	/// The kind of a hinge detail, as IHingeDetailInfo hands it on; numbered as the truss's hinge field
	/// details (part 280's HingeFieldDetail), from which part 168 casts it.
	/// </summary>
	public enum HingeFieldDetailType
	{
	}

	/// <summary>
	/// How a hinge detail's position is measured, as IHingeDetailInfo hands it on; numbered as the
	/// truss's hinge input methods, from which part 168 casts it.
	/// </summary>
	public enum HingeFieldDetailMeasureUsing
	{
	}
}
