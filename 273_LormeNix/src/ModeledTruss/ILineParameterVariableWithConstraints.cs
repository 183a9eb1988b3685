namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Adds an upper limit; read MaxValue only when HasValidMaxValue is true.
	/// </summary>
	public interface ILineParameterVariableWithConstraints<TValue> : ILineParameterVariable<TValue>, ILineParameterVariable
	{
		bool HasValidMaxValue { get; }

		//only makes sense for numeric types
		TValue MaxValue { get; }
	}
}
