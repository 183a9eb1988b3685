using System;
using System.Collections.Generic;

// The parameters of a command: those its definition offers (with the values the user can pick) and
// those the user gave when starting it (written from parts 212 and 020's calls; no part declares them).
namespace Daldaren.Shared
{
    /// <summary>
    /// A value the user gave a command, under the parameter's name.
    /// </summary>
    [Serializable]
    public class UserCommandParameter
    {
        public UserCommandParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }

    /// <summary>
    /// The values the user gave a command, taken by the command in the order given.
    /// </summary>
    [Serializable]
    public class UserCommandParameters
    {
        private readonly Queue<UserCommandParameter> parameters = new Queue<UserCommandParameter>();

        public void Push(UserCommandParameter parameter)
        {
            parameters.Enqueue(parameter);
        }

        /// <summary>
        /// Takes the first value given, or null when none is left.
        /// </summary>
        public UserCommandParameter PopOne()
        {
            return parameters.Count == 0 ? null : parameters.Dequeue();
        }
    }

    /// <summary>
    /// A parameter a command offers: the values shown to pick from, and those shown picked.
    /// </summary>
    [Serializable]
    public class CommandParameterDefinition
    {
        public CommandParameterDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public IEnumerable<string> StandardValues { get; set; } = new string[0];

        public IEnumerable<string> SelectedValues { get; set; } = new string[0];
    }

    public partial class CommandDefinition
    {
        /// <summary>
        /// The parameters the command offers, by name.
        /// </summary>
        public Dictionary<string, CommandParameterDefinition> Parameters { get; } = new Dictionary<string, CommandParameterDefinition>();
    }

    public partial class Command
    {
        /// <summary>
        /// The values the user gave this start of the command.
        /// </summary>
        public UserCommandParameters Parameters { get; } = new UserCommandParameters();
    }
}
