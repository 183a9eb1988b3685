using System;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// Custom joint point interface.
    /// </summary>
    public interface ICustomJointPoint : ICloneable
    {
        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <returns></returns>
        string GetID();

        /// <summary>
        /// Gets as string.
        /// </summary>
        /// <returns></returns>
        string GetAsString();
    }
}
