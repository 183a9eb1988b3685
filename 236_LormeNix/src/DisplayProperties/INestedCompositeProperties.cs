namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Implementers must return a collection, never null.
	/// </summary>
	public interface INestedCompositeProperties
	{
		/// <summary>
		/// Composite proprties nested within. Null never expected
		/// </summary>
		CompositePropertyCollection NestedCompositeProperties { get; }
	}
}
