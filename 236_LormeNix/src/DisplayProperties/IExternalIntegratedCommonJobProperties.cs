/*
 * Defines how outside code reads and writes job-wide properties as a single batch.
 * ExternalGetProperties returns a snapshot as an ExternalIntegratedJobPropertiesData value, and
 * ExternalSetProperties takes such a value and reports the outcome in an
 * ExternalIntegratedPropertiesAssignmentResultCollection. Implementers must also satisfy the
 * inherited settings, display-property and storage-identification contracts.
 */
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Utilities;

namespace LormeNix.DisplayProperties {
    public interface IExternalIntegratedCommonJobProperties : LormeNix.Settings.ICommonJobSettings, LormeNix.Settings.IModelInstantiatedSettings, IDisplayPropertiesCategorized, IDisplayProperties, LormeNix.Settings.ISettingStorageIdentification {

        /// <summary>
        /// The returned collection holds one assignment result per reported property, and each
        /// entry's Success is true only when its Error is null. Callers can therefore check
        /// individual properties rather than treating the batch as all-or-nothing.
        /// </summary>
        ExternalIntegratedPropertiesAssignmentResultCollection ExternalSetProperties(ExternalIntegratedJobPropertiesData externalJobProperties);
        ExternalIntegratedJobPropertiesData ExternalGetProperties();

    }

    /// <summary>
    /// Because this is a struct, the value from ExternalGetProperties is a copy. Editing it changes
    /// nothing until it is passed back to ExternalSetProperties, and in a default instance every
    /// string property is null.
    /// </summary>
    public struct ExternalIntegratedJobPropertiesData {

        public string BuildingCode { get; set; }
        public string FloorFramingType { get; set; }
        public string JobDescription { get; set; }
        public string JobSiteAddress { get; set; }
        public string BuilderName { get; set; }
        public UnitDisplayTypes.Distance FloorMemberDepth { get; set; }
        public UnitDisplayTypes.Distance FloorDeckingDepth { get; set; }
        public UnitDisplayTypes.Distance FloorFramingSpacing { get; set; }
        public UnitDisplayTypes.Distance RoofFramingSpacing { get; set; }
        public UnitDisplayTypes.Slope RoofPlanePitch { get; set; }
        public UnitDisplayTypes.Distance RoofHeelHeight { get; set; }
        public UnitDisplayTypes.Distance RoofOverhang { get; set; }
        public UnitDisplayTypes.Distance WallTopHeight { get; set; }
        public UnitDisplayTypes.Distance WindowHeaderHeight { get; set; }
        public UnitDisplayTypes.AreaLoad RoofTopChordDeadLoad { get; set; }
        public UnitDisplayTypes.AreaLoad RoofBottomChordDeadLoad { get; set; }
        public UnitDisplayTypes.AreaLoad RoofTopChordLiveLoad { get; set; }
        public UnitDisplayTypes.AreaLoad RoofBottomChordLiveLoad { get; set; }
        public UnitDisplayTypes.AreaLoad FloorTopChordDeadLoad { get; set; }
        public UnitDisplayTypes.AreaLoad FloorBottomChordDeadLoad { get; set; }
        public UnitDisplayTypes.AreaLoad FloorTopChordLiveLoad { get; set; }
        public UnitDisplayTypes.AreaLoad FloorBottomChordLiveLoad { get; set; }
        public UnitDisplayTypes.Speed WindSpeed { get; set; }
        public UnitDisplayTypes.AreaLoad GroundSnowLoad { get; set; }
        public UnitDisplayTypes.AreaLoad RoofSnowLoad { get; set; }

    }

}
