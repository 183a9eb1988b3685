using System;

namespace Daldaren.Interfaces.Commands
{
    public partial class SchemedCommand
    {
        /// <summary>
        /// What identifies the command's scheme (part 088 keeps the id of a dynamic roofscape's
        /// template from it).
        /// </summary>
        public SchemedCommandProperties Properties
        {
            get { return new SchemedCommandProperties(PropertiesID); }
        }
    }

    /// <summary>
    /// The identity of a schemed command: the id of the scheme (saved properties) it applies.
    /// </summary>
    public class SchemedCommandProperties
    {
        public SchemedCommandProperties(Guid commandId)
        {
            CommandId = commandId;
        }

        public Guid CommandId { get; }
    }
}
