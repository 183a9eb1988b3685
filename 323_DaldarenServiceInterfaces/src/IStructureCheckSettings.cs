namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The job's structure check settings: the load transfer checks run after design (part 134)
    /// and the entities' checks (parts 087, 204).
    /// </summary>
    public partial interface IStructureCheckSettings
    {
        /// <summary>
        /// Whether the load of each element is checked against what it passes on.
        /// </summary>
        bool LoadTransferCheckByElementEnabled { get; set; }

        /// <summary>
        /// The fraction below 1 under which an element's ratio of load out to in is reported.
        /// </summary>
        float LoadTransferCheckByElementUnderloadLimit { get; set; }

        /// <summary>
        /// The fraction above 1 over which an element's ratio of load out to in is reported.
        /// </summary>
        float LoadTransferCheckByElementOverloadLimit { get; set; }

        /// <summary>
        /// The difference of load in and out (internal units) under which an element is not reported.
        /// </summary>
        float LoadTransferCheckByElementMinDifference { get; set; }

        /// <summary>
        /// Whether the test load put on roofs and floors is checked against what reaches the supports.
        /// </summary>
        bool LoadTransferCheckByTestLoadEnabled { get; set; }

        float LoadTransferCheckByTestLoadUnderloadLimitRatio { get; set; }

        float LoadTransferCheckByTestLoadOverloadLimitRatio { get; set; }

        /// <summary>
        /// The difference (internal force units) over which the test load result is always reported.
        /// </summary>
        double LoadTransferCheckByTestLoadMaxDifferenceAbsolute { get; set; }

        /// <summary>
        /// How far an outlooker may run past its last bearing (0 or less: not checked; part 004).
        /// </summary>
        float OutlookersCantilever { get; set; }
    }

    public partial interface IEngineeringSetup
    {
        IStructureCheckSettings StructureCheckSettings { get; }
    }

    public partial interface IJob
    {
        /// <summary>
        /// Keeps the given display properties' settings as the job's.
        /// </summary>
        void SavePropertiesType(LormeNix.DisplayProperties.DisplayPropertiesBase properties);
    }
}
