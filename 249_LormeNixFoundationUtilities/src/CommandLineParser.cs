using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// How a command line marks its options: the characters that start an option, the characters
    /// that part its name from its value, and whether option names ignore case.
    /// </summary>
    public sealed class CommandLineParserArguments
    {
        public CommandLineParserArguments(char[] optionPrefixes, char[] valueSeparators, bool ignoreCase)
        {
            OptionPrefixes = optionPrefixes ?? throw new ArgumentNullException(nameof(optionPrefixes));
            ValueSeparators = valueSeparators ?? throw new ArgumentNullException(nameof(valueSeparators));
            IgnoreCase = ignoreCase;
        }

        public char[] OptionPrefixes { get; }
        public char[] ValueSeparators { get; }
        public bool IgnoreCase { get; }
    }

    /// <summary>
    /// Reads options such as "/name=value" from command-line arguments; an argument that does not
    /// start with an option prefix is not an option.
    /// </summary>
    public sealed partial class CommandLineParser
    {
        private readonly Dictionary<string, string> _options;

        public CommandLineParser(string[] args, CommandLineParserArguments arguments)
        {
            if (args == null)
                throw new ArgumentNullException(nameof(args));
            if (arguments == null)
                throw new ArgumentNullException(nameof(arguments));

            _options = new Dictionary<string, string>(arguments.IgnoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
            foreach (string arg in args)
            {
                if (string.IsNullOrEmpty(arg) || Array.IndexOf(arguments.OptionPrefixes, arg[0]) < 0)
                    continue;

                // An option without a separator has an empty value; a repeated option keeps its last value.
                int separator = arg.IndexOfAny(arguments.ValueSeparators, 1);
                string name = separator < 0 ? arg.Substring(1) : arg.Substring(1, separator - 1);
                _options[name] = separator < 0 ? string.Empty : arg.Substring(separator + 1);
            }
        }

        /// <summary>
        /// The value of the named option, or null when the command line does not give it.
        /// </summary>
        public string GetOptionValue(string optionName)
        {
            return _options.TryGetValue(optionName, out string value) ? value : null;
        }
    }
}
