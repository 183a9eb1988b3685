namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// What the analysis and the load combinations need to know of a load type.
    /// </summary>
    public static class LoadTypeUtilities
    {
        /// <summary>
        /// Live loads are applied span by span (pattern loading), so that each span's share can be
        /// left off where that is worse; dead, snow, wind and the stepped test loads are not.
        /// </summary>
        public static bool UsesPatternLoading(this LoadType loadType)
        {
            switch (loadType)
            {
                case LoadType.FloorLive:
                case LoadType.FloorLiveReducible:
                case LoadType.LiveLoadOnly:
                case LoadType.LiveLoadOnlyReducible:
                case LoadType.OfficeLive:
                case LoadType.RoofLive:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsSnowLoadType(LoadType loadType)
        {
            return loadType == LoadType.Snow;
        }

        /// <summary>The load case whose factor a load of this type takes in a combination.</summary>
        public static LoadCase GetLoadCase(this LoadType loadType)
        {
            switch (loadType)
            {
                case LoadType.Dead:
                    return LoadCase.Dead;
                case LoadType.RoofLive:
                case LoadType.MovingRoofLoad:
                    return LoadCase.LiveRoof;
                case LoadType.Snow:
                    return LoadCase.Snow;
                case LoadType.Wind:
                    return LoadCase.Wind;
                default:
                    return LoadCase.Live;
            }
        }
    }
}
