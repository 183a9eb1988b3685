using System;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.Loading;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The loads on a floor (a step floor's or a floor container's): the live load category, the
    /// live, concentrated live, top and bottom chord dead, partition, storage and mass dead loads,
    /// the usage of the area, and the floor's and its ceiling's loading materials. Never changed
    /// once made: each change is a new instance (the New methods).
    /// </summary>
    [Serializable]
    public sealed class FloorLoadingProperties : PropertiesBase
    {
        private readonly LoadingCategoryProperties liveLoadCategory;
        private readonly float liveLoadMag;
        private readonly float concentratedLiveLoad;
        private readonly float deadLoadTopChrdMag;
        private readonly float deadLoadBtmChrdMag;
        private readonly float partitionLoadMag;
        private readonly float storageLoadMag;
        private readonly AreaUsageCategory floorUsageCategory;
        private readonly MaterialLoadingProperties floorPlaneMaterial;
        private readonly MaterialTypeFilter floorCeilingMaterialType;
        private readonly MaterialLoadingProperties floorCeilingPlaneMaterial;
        private readonly float massDeadLoad;

        private FloorLoadingProperties()
        {
            floorUsageCategory = AreaUsageCategory.None;
            floorCeilingMaterialType = MaterialTypeFilter.None;
        }

        private FloorLoadingProperties(LoadingCategoryProperties liveLoadCategory, float liveLoadMag, float concentratedLiveLoad, float deadLoadTopChrdMag,
            float deadLoadBtmChrdMag, float partitionLoadMag, float storageLoadMag, AreaUsageCategory floorUsageCategory,
            MaterialLoadingProperties floorPlaneMaterial, MaterialTypeFilter floorCeilingMaterialType, MaterialLoadingProperties floorCeilingPlaneMaterial, float massDeadLoad)
        {
            this.liveLoadCategory = liveLoadCategory;
            this.liveLoadMag = liveLoadMag;
            this.concentratedLiveLoad = concentratedLiveLoad;
            this.deadLoadTopChrdMag = deadLoadTopChrdMag;
            this.deadLoadBtmChrdMag = deadLoadBtmChrdMag;
            this.partitionLoadMag = partitionLoadMag;
            this.storageLoadMag = storageLoadMag;
            this.floorUsageCategory = floorUsageCategory;
            this.floorPlaneMaterial = floorPlaneMaterial;
            this.floorCeilingMaterialType = floorCeilingMaterialType;
            this.floorCeilingPlaneMaterial = floorCeilingPlaneMaterial;
            this.massDeadLoad = massDeadLoad;
        }

        public LoadingCategoryProperties LiveLoadCategory => liveLoadCategory;

        public float LiveLoadMag => liveLoadMag;

        public float ConcentratedLiveLoad => concentratedLiveLoad;

        public float DeadLoadTopChrdMag => deadLoadTopChrdMag;

        public float DeadLoadBtmChrdMag => deadLoadBtmChrdMag;

        public float PartitionLoadMag => partitionLoadMag;

        public float StorageLoadMag => storageLoadMag;

        public AreaUsageCategory FloorUsageCategory => floorUsageCategory;

        public MaterialLoadingProperties FloorPlaneMaterial => floorPlaneMaterial;

        public MaterialTypeFilter FloorCeilingMaterialType => floorCeilingMaterialType;

        public MaterialLoadingProperties FloorCeilingPlaneMaterial => floorCeilingPlaneMaterial;

        public float MassDeadLoad => massDeadLoad;

        public static FloorLoadingProperties New()
        {
            return new FloorLoadingProperties();
        }

        /// <summary>A copy of <paramref name="source"/> (the defaults for none).</summary>
        public static FloorLoadingProperties New(FloorLoadingProperties source)
        {
            if (source == null)
                return New();
            return New(source.LiveLoadCategory, source.LiveLoadMag, source.ConcentratedLiveLoad, source.DeadLoadTopChrdMag, source.DeadLoadBtmChrdMag,
                source.PartitionLoadMag, source.StorageLoadMag, source.FloorUsageCategory, source.FloorPlaneMaterial, source.FloorCeilingMaterialType,
                source.FloorCeilingPlaneMaterial, source.MassDeadLoad);
        }

        public static FloorLoadingProperties New(LoadingCategoryProperties liveLoadCategory, float liveLoadMag, float concentratedLiveLoad, float deadLoadTopChrdMag,
            float deadLoadBtmChrdMag, float partitionLoadMag, float storageLoadMag, AreaUsageCategory floorUsageCategory,
            MaterialLoadingProperties floorPlaneMaterial, MaterialTypeFilter floorCeilingMaterialType, MaterialLoadingProperties floorCeilingPlaneMaterial, float massDeadLoad)
        {
            return new FloorLoadingProperties(liveLoadCategory, liveLoadMag, concentratedLiveLoad, deadLoadTopChrdMag, deadLoadBtmChrdMag, partitionLoadMag,
                storageLoadMag, floorUsageCategory, floorPlaneMaterial, floorCeilingMaterialType, floorCeilingPlaneMaterial, massDeadLoad);
        }

        public override void InitializeDefaultValues()
        {
        }
    }
}
