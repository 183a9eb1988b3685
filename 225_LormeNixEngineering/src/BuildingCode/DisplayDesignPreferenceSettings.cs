namespace LormeNix.Engineering.BuildingCode
{
    using System;
    using System.ComponentModel;
    using LormeNix.Settings;
    using LormeNix.DisplayProperties;
    
    /// <summary>
    /// This class contains the base properties for viewing the design preference settings
    /// in display properties form.
    /// </summary>
    [Serializable]
    public abstract class DisplayDesignPreferenceSettings : DisplayPropertiesBase, ICommonJobSettings, IModelInstantiatedSettings, IDisplayPropertiesCategorized, IDisplayProperties, ISettingStorageIdentification
    {
        public abstract bool ProjectDeadLoad { get; }
        public abstract TrussDesignMethodEnum TrussLoadingDesignMethod { get; }
        public abstract bool AutoStubLogic { get; }

        /// <summary>
        /// The design method reported by TrussLoadingDesignMethod. None is the first member and so
        /// the default value.
        /// </summary>
        public enum TrussDesignMethodEnum
        {
            None,
            EngineeringLoadedTrussDesign,
            LayoutLoadedTrussDesign,
            FullIntegratedTrussDesign,
            // Read by part 077's job defaults under these names.
            Chord,
            MemberSize,
            Matrix
        }

        /// <summary>
        /// Identifies the stored settings. It is hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public abstract System.Guid SettingsID { get; }
    }
}
