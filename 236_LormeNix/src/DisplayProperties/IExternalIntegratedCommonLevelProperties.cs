/*
 * Declares the level-scoped counterpart of the job property contract. ExternalGetProperties
 * returns a copied ExternalIntegratedLevelPropertiesData snapshot, and ExternalSetProperties
 * applies one and returns a result collection covering its properties.
 */
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Utilities;

namespace LormeNix.DisplayProperties {
    public interface IExternalIntegratedCommonLevelProperties : LormeNix.Settings.ICommonLevelSettings, LormeNix.Settings.IModelInstantiatedSettings, IDisplayPropertiesCategorized, IDisplayProperties, LormeNix.Settings.ISettingStorageIdentification {

        /// <summary>
        /// Results come back as a collection of per-property outcomes, so a failure on one field
        /// can be reported without hiding the others.
        /// </summary>
        ExternalIntegratedPropertiesAssignmentResultCollection ExternalSetProperties(ExternalIntegratedLevelPropertiesData externalLevelProperties);
        ExternalIntegratedLevelPropertiesData ExternalGetProperties();

    }

    /// <summary>
    /// This is a value type, so edits to a fetched copy reach the level only through
    /// ExternalSetProperties.
    /// </summary>
    public struct ExternalIntegratedLevelPropertiesData {

        public string LevelName { get; set; }
        public UnitDisplayTypes.Distance FloorContainerElevation { get; set; }
        public UnitDisplayTypes.Distance WallTopHeight { get; set; }
        public UnitDisplayTypes.Distance WindowHeaderHeight { get; set; }
        public string FloorType { get; set; }
        public UnitDisplayTypes.Distance FloorSpacing { get; set; }
        public UnitDisplayTypes.Distance FloorDeckingThickness { get; set; }
        public UnitDisplayTypes.Distance FloorMemberDepth { get; set; }
        public UnitDisplayTypes.AreaLoad SnowLoad { get; set; }
        public UnitDisplayTypes.AreaLoad FloorBottomChordDeadLoad { get; set; }
        public UnitDisplayTypes.AreaLoad FloorBottomChordLiveLoad { get; set; }
        public UnitDisplayTypes.AreaLoad FloorTopChordDeadLoad { get; set; }
        public UnitDisplayTypes.AreaLoad FloorTopChordLiveLoad { get; set; }
        /// <summary>
        /// FloorDeadLoad and FloorLiveLoad are separate properties from the top- and bottom-chord
        /// loads; nothing in this struct derives one from the others.
        /// </summary>
        public UnitDisplayTypes.AreaLoad FloorDeadLoad { get; set; }
        public UnitDisplayTypes.AreaLoad FloorLiveLoad { get; set; }

    }
    
}
