/*
 * Abstract base for the action-specific part of a command. Each subclass says whether its data is
 * valid, copies itself and builds its own grid view; DataMoverCommandSpecifics is the one shown.
 * Serialization here hands the instance to SerializeHelper.
 */
namespace Daldaren.Shared.Properties.UserDefinedCommand
{
    using System;
    using System.Runtime.Serialization;
    using LormeNix.DisplayProperties;
    using Daldaren.Interfaces;
    using Daldaren.Serialization;

    [Serializable]
    public abstract class UserDefinedCommandSpecifics : PropertiesBase, IPersist, ISerializable
    {
        public abstract bool IsValid
        {
            get;
        }

        public abstract UserDefinedCommandSpecifics Copy();
        public abstract DisplayUserDefinedCommandSpecifics DisplayProperties(String category, int categorySort, int memberSort, DisplayPropertiesBase.DisplayPropertiesChangedCallback changedNotification);

        public UserDefinedCommandSpecifics()
        {
        }

        /// <summary>
        /// Copies nothing, as this base holds no fields.
        /// </summary>
        public UserDefinedCommandSpecifics(UserDefinedCommandSpecifics propsToCopy)
        {
        }

        protected UserDefinedCommandSpecifics(SerializationInfo info, StreamingContext context)
            : base()
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Not virtual; DataMoverCommandSpecifics hides it with new and relists ISerializable, so
        /// its own method serves the interface.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}
