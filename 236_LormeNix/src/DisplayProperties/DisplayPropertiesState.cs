namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// No explicit values; New is 0, so an unset state reads as New.
	/// </summary>
	public enum DisplayPropertiesState
	{
		New,
		Modified,
		Deleted,
		UpToDate,
		CopyAndPasted

	}
}
