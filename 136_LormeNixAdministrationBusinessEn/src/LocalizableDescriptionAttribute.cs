/*
 * Supplies a Description that is looked up at read time from a resources class instead of being
 * fixed text. The constructor keeps the description string both as the resource key and as the
 * fallback, and the Description getter reads the type's static ResourceManager and Culture
 * properties by reflection, then asks for that key in that culture.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace LormeNix.Administration.BusinessEntities
{
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        private readonly Type _resourcesType;
        private string _resourceKey;

        public LocalizableDescriptionAttribute(string description, Type resourcesType) : base(description)
        {
            _resourcesType = resourcesType;
            _resourceKey = description;
        }

        public override string Description
        {
            get
            {
                var propInfo = _resourcesType.InvokeMember(
                    "ResourceManager",
                    BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty,
                    null, null, new object[] { }) as ResourceManager;

                var ci = _resourcesType.InvokeMember(
                    "Culture",
                    BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty,
                    null, null, new object[] { }) as System.Globalization.CultureInfo;
                // When no ResourceManager comes back, the constructor's text is returned; a key
                // with no resource makes GetString give null, which then becomes the result.
                if (propInfo != null)
                    DescriptionValue = propInfo.GetString(_resourceKey, ci);

                return DescriptionValue;
            }
        }
    }
}
