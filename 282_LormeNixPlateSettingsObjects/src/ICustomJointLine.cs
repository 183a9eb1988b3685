using System;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// Custom joint line interface.
    /// </summary>
    public interface ICustomJointLine : ICloneable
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
