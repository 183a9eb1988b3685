/*
 * Serializable header style settings whose default constructor yields a deletable instance with a
 * new Guid, copying goes through the base copy constructors, and display conversion wraps the
 * instance in DisplayHeaderStylePropertiesTruss.
 */
using System;
using Daldaren.Serialization;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class HeaderStylePropertiesTruss : HeaderStylePropertiesBase
    {
        public HeaderStylePropertiesTruss()
        {
            IsDeletable = true;
            ID = Guid.NewGuid();
        }

        public HeaderStylePropertiesTruss(HeaderStylePropertiesTruss copy, bool copyID = false) : base(copy, copyID)
        {
        }

        public HeaderStylePropertiesTruss(HeaderStylePropertiesBase baseCopy) : base(baseCopy, false)
        {
        }

        /// <summary>
        /// Used when deserializing; fields are filled by SerializeHelper.DataIn instead of a base
        /// constructor.
        /// </summary>
        private HeaderStylePropertiesTruss(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override void OnDeserialization(Object sender)
        {
            // Non-solid styles are forced deletable, while solid styles keep the IsDeletable value
            // that was read in.
            if (!IsSolidHeaderStyle)
            {
                this.IsDeletable = true;
            }
        }

        /// <summary>
        /// Unlike the copy constructor, copyID defaults to true here, so CreateCopy() keeps the ID.
        /// </summary>
        public override HeaderStylePropertiesBase CreateCopy(bool copyID = true)
        {
            return new HeaderStylePropertiesTruss(this, copyID);
        }

        public override DisplayPropertiesBase GetDisplaySetting()
        {
            return new DisplayHeaderStylePropertiesTruss(this);
        }
    }
}
