/*
 * Makes Json.NET type names point to the assembly a type was forwarded from. The default binder
 * supplies the assembly and type names. When the type itself carries TypeForwardedFromAttribute,
 * that attribute's AssemblyFullName replaces the assembly name, so names written on .NET Core can
 * resolve on .NET Framework. Type lookup on reading is inherited unchanged.
 */
using System;
using Newtonsoft.Json.Serialization;
using System.Runtime.CompilerServices;

namespace LormeNix.IntegrationMessaging.Messages
{
    public class NetCoreToNetFrameworkBinder : DefaultSerializationBinder
    {
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            base.BindToName(serializedType, out assemblyName, out typeName);
            var typeForwardedFromAttribute = Attribute.GetCustomAttribute(serializedType, typeof(TypeForwardedFromAttribute), false) as TypeForwardedFromAttribute;

            if (typeForwardedFromAttribute != null)
                assemblyName = typeForwardedFromAttribute.AssemblyFullName;
        }
    }
}
