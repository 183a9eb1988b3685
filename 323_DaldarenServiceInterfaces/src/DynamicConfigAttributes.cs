using System;

namespace Daldaren.ServiceInterfaces
{
    using Configuration = LormeNix.Settings.Configuration;

    /// <summary>
    /// A line that has no display switch in the given program configurations (NoSwitch there).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DynamicConfigNoSwitchAttribute : Attribute
    {
        public DynamicConfigNoSwitchAttribute(Configuration configurations)
        {
            Configurations = configurations;
        }

        public Configuration Configurations { get; }
    }

    /// <summary>
    /// A line that has no colour of its own in the given program configurations (NoColor there).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DynamicConfigNoColorAttribute : Attribute
    {
        public DynamicConfigNoColorAttribute(Configuration configurations)
        {
            Configurations = configurations;
        }

        public Configuration Configurations { get; }
    }
}
