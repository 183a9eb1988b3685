/*
 * Adds a typed Value to the untyped line parameter variable.
 */
namespace LormeNix.ModeledTruss
{
	public interface ILineParameterVariable<TValue> : ILineParameterVariable
	{
		TValue Value { get; }
	}
}
