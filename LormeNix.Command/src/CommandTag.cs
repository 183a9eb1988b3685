using System;
using Daldaren.Shared;

namespace LormeNix.Command
{
    /// <summary>
    /// A command as the ribbon customisation dialog lists it: its identity, the name and image it
    /// is listed with, and the command itself.
    /// </summary>
    public class CommandTag
    {
        public CommandTag(Guid id, string displayName, string imageName, Daldaren.Shared.Command command)
        {
            ID = id;
            DisplayName = displayName;
            ImageName = imageName;
            Command = command;
        }

        public Guid ID { get; }

        public string DisplayName { get; }

        public string ImageName { get; }

        public Daldaren.Shared.Command Command { get; }

        public override string ToString()
        {
            return DisplayName ?? string.Empty;
        }
    }
}
