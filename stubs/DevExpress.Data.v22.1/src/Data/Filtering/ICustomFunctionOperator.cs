// Stand-in for DevExpress.Data's custom function contracts: a function that filter criteria can
// call by name (its result type and its evaluation), and the kind that an expression editor lists
// (operand counts and types, a description and a category).
using System;

namespace DevExpress.Data.Filtering
{
    public interface ICustomFunctionOperator
    {
        string Name { get; }

        object Evaluate(params object[] operands);

        Type ResultType(params Type[] operands);
    }

    public interface ICustomFunctionOperatorBrowsable : ICustomFunctionOperator
    {
        int MinOperandCount { get; }

        int MaxOperandCount { get; }

        string Description { get; }

        FunctionCategory Category { get; }

        bool IsValidOperandCount(int count);

        bool IsValidOperandType(int operandIndex, int operandCount, Type type);
    }

    /// <summary>The group an expression editor lists a function under.</summary>
    public enum FunctionCategory
    {
        DateTime
    }
}
