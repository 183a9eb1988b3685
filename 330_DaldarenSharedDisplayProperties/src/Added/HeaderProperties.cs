using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a header (a shear panel's header). Written from this part's callers, which
    /// make, copy and compare it; the settings part 204 reads come with that part.
    /// </summary>
    [Serializable]
    public class HeaderProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        private HeaderProperties()
        {
        }

        private HeaderProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public static HeaderProperties NewInstance()
        {
            return new HeaderProperties();
        }

        /// <summary>
        /// A copy of the header's settings; a new header when there is none.
        /// </summary>
        public static HeaderProperties NewInstance(HeaderProperties source)
        {
            return new HeaderProperties();
        }

        public override void InitializeDefaultValues()
        {
        }

        /// <summary>
        /// Two headers are equal when they hold the same settings (none are held yet).
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is HeaderProperties;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}
