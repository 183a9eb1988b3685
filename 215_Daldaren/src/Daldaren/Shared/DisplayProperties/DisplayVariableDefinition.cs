using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The variables a custom detail's rows hand back to the design engine.
    /// </summary>
    public static class DisplayVariableDefinition
    {
        /// <summary>
        /// A user-defined variable of a detail: its name, description, kind, value and order, and
        /// the largest value it may take when one is set.
        /// </summary>
        public sealed class UserDefinedLineParameterVariable : ILineParameterVariableWithConstraints<float>
        {
            private UserDefinedLineParameterVariable(string name, string description, LineParameterVariableType type, float value, int order, float? maxValue)
            {
                Name = name;
                Description = description;
                Type = type;
                Value = value;
                Order = order;
                HasValidMaxValue = maxValue.HasValue;
                MaxValue = maxValue ?? 0f;
            }

            public string Name { get; }

            public string Description { get; }

            public int Order { get; }

            public LineParameterVariableType Type { get; }

            public bool IsUserDefined => true;

            public float Value { get; }

            public bool HasValidMaxValue { get; }

            public float MaxValue { get; }

            public static UserDefinedLineParameterVariable NewVariable(string name, string description, LineParameterVariableType type, float value, int order, float? maxValue)
            {
                return new UserDefinedLineParameterVariable(name, description, type, value, order, maxValue);
            }

            /// <summary>A copy of the variable (its value read as a float, its limit kept).</summary>
            public static UserDefinedLineParameterVariable NewVariable(ILineParameterVariable variable)
            {
                var constrained = variable as ILineParameterVariableWithConstraints<float>;
                return new UserDefinedLineParameterVariable(variable.Name, variable.Description, variable.Type,
                    (variable as ILineParameterVariable<float>)?.Value ?? 0f, variable.Order,
                    constrained != null && constrained.HasValidMaxValue ? constrained.MaxValue : (float?)null);
            }
        }
    }
}
