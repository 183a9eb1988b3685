/*
 * Describes a line parameter variable by name, description, order, type and user-defined flag.
 */
namespace LormeNix.ModeledTruss
{
	public interface ILineParameterVariable
	{
		string Name { get; }

		string Description { get; }

		int Order { get; }

		LineParameterVariableType Type { get; }

		bool IsUserDefined { get; }
	}
}
