namespace LormeNix.Engineering.BuildingCode
{
    using System;

    /// <summary>
    /// Base class for the pressure mode held by LoadingStandardProperties. Copy must return an
    /// independent instance, because copies of the loading standard rely on it.
    /// </summary>
    [Serializable]
    public abstract class PressureModeConfiguration
    {
        #region Protected Constructors

        protected PressureModeConfiguration()
        {
        }
        #endregion
        /// <summary>
        /// Creates a copy of this pressure mode configuration.
        /// </summary>
        public abstract PressureModeConfiguration Copy();
    }
}
