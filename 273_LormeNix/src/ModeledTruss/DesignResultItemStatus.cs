using LormeNix.Pieces;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Listed from best to worst. OK is 0 and is the default.
	/// </summary>
	public enum DesignResultItemStatus
	{
		OK,
		Warning,
		Failure
	}
}
