using System;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    /// Base class for requirements read by display settings; CanOverride is settable only from
    /// inside this assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class |
        AttributeTargets.Struct | AttributeTargets.Property |
        AttributeTargets.Interface)]
    public abstract class RequirementAttribute : Attribute
    {
        /// <summary>
        /// Whether or not this requirement can be overridden by subclasses' or individual property requirements.
        /// </summary>
        public bool CanOverride { get; internal set; }
    }
}
