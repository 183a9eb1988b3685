/*
 * Extension methods that read attributes on enum members, such as turning WUPVersion.V34 into its
 * description text "3.4".
 */
using System;
using System.ComponentModel;

namespace LormeNix.Production.Output.WUP.Enums
{
    public static class EnumExtensions
    {
        public static T GetAttribute<T>(this Enum value)
            where T : Attribute
        {
            var type = value.GetType();
            // The member is found by its name, so a value with no named member leaves memInfo
            // empty and indexing it throws.
            var memInfo = type.GetMember(value.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            return attributes.Length > 0
                ? (T)attributes[0]
                : null;
        }

        public static string GetDescriptionAttribute(this Enum value)
        {
            var attribute = value.GetAttribute<DescriptionAttribute>();
            return attribute != null ? attribute.Description : String.Empty;
        }
    }
}
