using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What an object of a type the program no longer has is read as (part 328's
    /// UnknownAssemblyBinder binds an unknown type to it): it takes the object's saved data and
    /// drops it, so the rest of the job still loads.
    /// </summary>
    [Serializable]
    public sealed class UnknownEntityProxy : ISerializable
    {
        private UnknownEntityProxy(SerializationInfo info, StreamingContext context)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }

    /// <summary>
    /// What a setting of a removed type is read as (the binder's unknown "Properties" and
    /// "Settings" types, and the removed settings part 328's TypeNameSubstitutions names): a
    /// setting without values, its saved data dropped.
    /// </summary>
    [Serializable]
    public sealed class UnknownPropertiesProxy : PropertiesBase, ISerializable
    {
        private UnknownPropertiesProxy(SerializationInfo info, StreamingContext context)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        public override void InitializeDefaultValues()
        {
        }
    }
}
