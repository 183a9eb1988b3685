/*
 * Reads the attribute of type T placed on the enum field whose name matches a given value.
 */
using System;
using System.Linq;
using System.Reflection;

namespace LormeNix.Aegis.TransferCenterPlugin.Helpers
{
    internal static class ReflectionHelper
    {
        /// <summary>
        /// Gets the attribute of a type from an enumerable value
        /// </summary>
        public static T GetAttribute<T>(Enum value)
            where T : Attribute
        {
            Type type = value?.GetType() ?? throw new ArgumentNullException("value");
            string name = Enum.GetName(type, value);

            // SingleOrDefault yields null when the field has no T attribute, and throws when it
            // has several.
            return type?
                .GetField(name)?
                .GetCustomAttributes(false)?
                .OfType<T>()?
                .SingleOrDefault();
        }
    }
}
