namespace LormeNix.Foundation.Utilities
{
    public sealed partial class CommandLineParser
    {
        /// <summary>
        /// Reads options written "/name:value" or "/name=value", their names in any case.
        /// </summary>
        public CommandLineParser(string[] args)
            : this(args, new CommandLineParserArguments(new[] { '/' }, new[] { ':', '=' }, true))
        {
        }

        /// <summary>
        /// Whether the command line gives the option, with or without a value.
        /// </summary>
        public bool IsOptionDefined(string optionName)
        {
            return _options.ContainsKey(optionName);
        }
    }
}
