namespace LormeNix.Serialization.Truss
{
    public enum TrussApplicationType
    {
        Undefined = -1,
        Roof = 0,
        Attic = 1,
        Floor = 2, // 10/06/2022 MDLMain for mid-floor bearings: Floor now is used to include all four floor types: FlooA to FlooB and FlooP to FlooQ.
        WindBeam = 3,
        Panel = 4,
        /// <summary>
        /// NumApps counts the real application types and is not itself one.
        /// </summary>
        NumApps = 5
    }
}
