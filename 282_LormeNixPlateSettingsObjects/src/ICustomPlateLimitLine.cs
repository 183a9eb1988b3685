using System;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// Custom plate limit line interface.
    /// </summary>
    public interface ICustomPlateLimitLine : ICloneable
    {
        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <returns></returns>
        string GetID();

        /// <summary>
        /// Gets as a string.
        /// </summary>
        /// <returns></returns>
        string GetAsString();
    }
}
