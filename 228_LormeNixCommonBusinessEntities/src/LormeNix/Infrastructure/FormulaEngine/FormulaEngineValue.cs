using System;

namespace LormeNix.Infrastructure.FormulaEngine
{
    /// <summary>
    /// Boolean value that can be embedded into the EvaluationStack and ValueStack of the FormulaEngine. This value is encapsulated 
    /// within the element stacks and is also marked internal so that no .NET developer can add booleans into the stacks. 
    /// </summary>
    [Serializable]
    internal sealed class BooleanValue
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public BooleanValue()
        {
        }
    }

    /// <summary>
    /// Number value that can be embedded into the EvaluationStack and ValueStack of the FormulaEngine. This value is encapsulated 
    /// within the element stacks and is also marked internal so that no .NET developer can add doubles into the stacks. 
    /// </summary>
    [Serializable]
    internal sealed class NumberValue
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public NumberValue()
        {
        }
    }

    /// <summary>
    /// String value that can be embedded into the EvaluationStack and ValueStack of the FormulaEngine. This value is encapsulated 
    /// within the element stacks and is also marked internal so that no .NET developer can add strings into the stacks. 
    /// </summary>
    [Serializable]
    internal sealed class StringValue
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public StringValue()
        {
        }
    }
}
