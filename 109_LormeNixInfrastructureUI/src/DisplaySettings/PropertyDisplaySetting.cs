/*
 * Describes a property whose attributes are fixed once it is built. The constructor takes the
 * property's own attributes and adds refresh, display-name and description defaults where they are
 * missing. Every attribute lookup then searches only that array. It can also build a configurable
 * counterpart for the same PropertyInfo.
 */
using System;
using System.Reflection;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    public class PropertyDisplaySetting<TComponent, TProperty>
        : PropertyDisplaySettingBase<TComponent, TProperty>, IStaticPropertyDisplaySetting<TComponent>
    {
        internal PropertyDisplaySetting(PropertyInfo propertyInfo)
            : base(propertyInfo, null)
        {
            AttributeArray = GetDefaultAttributes();
        }

        #region IStaticPropertyDisplaySetting<TComponent>

        public override PropertyDisplaySettingType DisplaySettingType
        {
            get { return PropertyDisplaySettingType.Static; }
        }

        public override Attribute GetAttribute(Type attributeType)
        {
            foreach (Attribute attribute in AttributeArray)
            {
                // Matches the exact type only, so an attribute derived from the requested type is
                // not returned; the first match in the array wins and null means none.
                if (attribute.GetType().Equals(attributeType))
                {
                    return attribute;
                }
            }
            return null;
        }

        IConfigurablePropertyDisplaySetting<TComponent> IStaticPropertyDisplaySetting<TComponent>.CreateConfigurableVersion()
        {
            return new ConfigurablePropertyDisplaySetting<TComponent, TProperty>(PropertyInfo);
        }

        #endregion
    }
}
