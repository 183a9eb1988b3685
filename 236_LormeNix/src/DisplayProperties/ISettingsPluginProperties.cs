using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The settings entity of a display settings plug-in; the plug-in persists a clone of it.
    /// </summary>
    public interface ISettingsPluginProperties : ICloneable
    {
    }
}
