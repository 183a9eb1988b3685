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

        /// <summary>
        /// The value as a T: as it is when it is one, else converted from its text (e.g. "true"
        /// for a bool); false when it can't be.
        /// </summary>
        public bool TryGetValue<T>(out T value)
        {
            value = default(T);
            if (Value is T typed)
            {
                value = typed;
                return true;
            }
            try
            {
                value = (T)Convert.ChangeType(Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                return false;
            }
        }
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

        public int Count => parameters.Count;

        /// <summary>
        /// Takes every parameter, in the order they were given.
        /// </summary>
        public List<UserCommandParameter> PopAll()
        {
            var all = new List<UserCommandParameter>(parameters);
            parameters.Clear();
            return all;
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

        public ParameterValueType ValueType { get; set; }

        public ParameterUsageFlags Usage { get; set; }
    }

    /// <summary>
    /// The kind of value a command parameter takes.
    /// </summary>
    public enum ParameterValueType
    {
        String,
        Boolean
    }

    /// <summary>
    /// How a command parameter is used: changed by the user as the command runs, or stored with
    /// the command's definition (its settings).
    /// </summary>
    [Flags]
    public enum ParameterUsageFlags
    {
        None = 0,
        InteractivelyChanged = 1,
        IsDefinitionData = 2,
        // Part 020's new job from a template: a parameter the command must be given.
        Mandatory = 4
    }

    public static class CommandParameterDefinitions
    {
        public static void Add(this Dictionary<string, CommandParameterDefinition> definitions, string name, ParameterValueType valueType, ParameterUsageFlags usage)
        {
            definitions[name] = new CommandParameterDefinition(name) { ValueType = valueType, Usage = usage };
        }

        /// <summary>
        /// The parameters under the names their definitions give them, whatever the case they were
        /// given in ("filename" is FileName); a parameter that no definition names keeps its name.
        /// </summary>
        public static IEnumerable<UserCommandParameter> NormalizeParameters(this Dictionary<string, CommandParameterDefinition> definitions, IEnumerable<UserCommandParameter> parameters)
        {
            foreach (UserCommandParameter parameter in parameters)
            {
                string name = parameter.Name;
                foreach (string definedName in definitions.Keys)
                {
                    if (string.Equals(definedName, name, StringComparison.OrdinalIgnoreCase))
                        name = definedName;
                }
                yield return name == parameter.Name ? parameter : new UserCommandParameter(name, parameter.Value);
            }
        }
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

        public bool HasParameters => Parameters.Count > 0;
    }
}
