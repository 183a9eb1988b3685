/*
 * Stores the list of user-defined commands and copies or serializes it as one unit. The copy
 * constructor copies each command through its own copy constructor, while Commands hands out the
 * live list, which the display layer edits directly. Serialization goes through SerializeHelper
 * both ways.
 */
namespace Daldaren.Shared.Properties.UserDefinedCommand
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using LormeNix.DisplayProperties;
    using Daldaren.Interfaces;
    using Daldaren.Serialization;

    /// <summary>
    /// Collection of user-defined commands
    /// </summary>
    [Serializable]
    public class UserDefinedCommandProperties : PropertiesBase, IPersist, ISerializable
    {
        /// <summary>
        /// Made in the constructors; Commands returns this same list, not a copy.
        /// </summary>
        private List<UserDefinedCommandInfo> _commands;

        public List<UserDefinedCommandInfo> Commands
        {
            get
            {
                return _commands;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedCommandProperties"/> class.
        /// </summary>
        public UserDefinedCommandProperties()
            : base()
        {
            _commands = new List<UserDefinedCommandInfo>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedCommandProperties"/> class.
        /// </summary>
        public UserDefinedCommandProperties(UserDefinedCommandProperties propsToCopy)
            : base()
        {
            _commands = new List<UserDefinedCommandInfo>();
            foreach (UserDefinedCommandInfo commandInfo in propsToCopy.Commands)
            {
                // Each entry is copied, so edits to the new collection leave the source's commands
                // untouched.
                _commands.Add(new UserDefinedCommandInfo(commandInfo));
            }
        }

        public UserDefinedCommandProperties(SerializationInfo info, StreamingContext context)
            : base()
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        public override void InitializeDefaultValues()
        {
            // Nothing to reset; the list comes from the constructors.
            return;
        }

        public void AddUserDefinedCommand(UserDefinedCommandInfo command)
        {
            // Adds the given object as is, with no copy and no check for a duplicate name.
            _commands.Add(command);
        }
    }
}
