/*
 * A design note with a message and flags for overriding its failure.
 */
namespace LormeNix.ModeledTruss
{	
	public interface INoteDesignResultItem : IDesignResultItem
	{
		string Message { get; }
		bool IsFailureOverridable { get;}
		bool IsFailureOverridden { get; }
	}
}
