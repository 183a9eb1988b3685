using System;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// Reads an enumeration value as its underlying number, as a command parameter binds it.
    /// </summary>
    public static class EnumExtensions
    {
        public static T GetValue<T>(this Enum value)
        {
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
