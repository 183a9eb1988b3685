using LormeNix.Foundation.PluginsAPI;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LormeNix.MessengerService.DataTransferObjects
{
    /// <summary>
    /// Central registry of types the serializer must know so derived messages and responses can
    /// cross the wire as their base types.
    /// </summary>
    public static class ConfigureMessengerServiceTypes
    {
        public static void AddKnownTypes(TypeSearcher typeSearcher)
        {
            if (typeSearcher == null)
            {
                throw new ArgumentNullException(nameof(typeSearcher));
            }

            // Discovers every subclass of Message and of Response; the HashSet ignores duplicates,
            // including the built-in XML pair.
            AddKnownTypes(typeSearcher.GetTypes(new[] { typeof(Message) }));
            AddKnownTypes(typeSearcher.GetTypes(new[] { typeof(Response) }));
        }

        public static void AddKnownTypes(IEnumerable<Type> types)
        {
            if (types == null)
            {
                throw new ArgumentNullException(nameof(types));
            }

            foreach (var type in types)
            {
                AddKnownType(type);
            }
        }

        /// <summary>
        /// Registration mutates a shared static set without locking, so register types before any
        /// proxy or host starts serializing.
        /// </summary>
        public static void AddKnownType(Type t)
        {
            if (t == null)
            {
                throw new ArgumentNullException(nameof(t));
            }

            _knownTypes.Add(t);
        }

        //This method is registered in the respective service interfaces via the ServiceKnownType attribute.
        //It should return a set of types that need to be known prior to serialization and deserialization of known message
        //types that appear as expected method parameters or return response types
        public static IEnumerable<Type> GetKnownTypes(ICustomAttributeProvider provider)
        {
            // Returns the live set, so types added later are seen by serializers built afterwards.
            return _knownTypes;
        }

        private static HashSet<Type> _knownTypes = new HashSet<Type>()
        {
            typeof(XmlMessage),
            typeof(XmlResponse)
        };
    }
}
