namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Information about an Engineered Connection
    /// </summary>
    public sealed class EngineeredConnectionData
    {
        /// <summary>
        /// gets or sets whether the detailed information (<see cref="SupportedConstructsCount"/> or larger) 
        /// about the engineered connection is present.
        /// </summary>
        public bool? IncludesDetailedInfo { get; set; }

        /// <summary>
        /// gets or sets the count of how many trusses are supported by the connection.
        /// </summary>
        public int? SupportedConstructsCount { get; set; }

        /// <summary>
        /// gets or sets the center point of the connection.
        /// </summary>
        public Point2D Center { get; set; }

        /// <summary>
        /// gets or sets the connection type.
        /// </summary>
        public ConnectionType? ConnectionType { get; set; }

        /// <summary>
        /// gets or sets whether or not the connection is a "bearing enhancer".
        /// </summary>
        public bool? IsBearingEnhancer { get; set; }

        /// <summary>
        /// gets or sets whether or not the connection is a "supporter".
        /// </summary>
        public bool? IsSupporter { get; set; }

        /// <summary>
        /// gets or sets whether or not the connection is a "top mount".
        /// </summary>
        public bool? TopMount { get; set; }

        /// <summary>
        /// default constructor for EngineeredConnectionData
        /// </summary>
        public EngineeredConnectionData() { }

        /// <summary>
        /// constructor for EngineeredConnectionData.
        /// </summary>
        /// <param name="includesDetailedInfo">whether the detailed information about the engineered connection is present.</param>
        /// <param name="supportedConstructsCount">the count of how many trusses are supported by the connection.</param>
        /// <param name="center">the center point of the connection.</param>
        /// <param name="connectionType">the connection type .</param>
        /// <param name="isBearingEnhancer">whether or not the connection is a "bearing enhancer"..</param>
        /// <param name="isSupporter">thewhether or not the connection is a "supporter".</param>
        /// <param name="topMount">whether or not the connection is a "top mount".</param>
        public EngineeredConnectionData(bool? includesDetailedInfo, int? supportedConstructsCount, Point2D center, 
                                                    ConnectionType? connectionType, bool? isBearingEnhancer,
                                                    bool? isSupporter, bool? topMount )
        {
            // When detailed information is not included, the supported count and the fields after
            // it may be absent or null and should not be relied on.
            this.IncludesDetailedInfo = includesDetailedInfo;
            this.SupportedConstructsCount = supportedConstructsCount;
            // The center point is stored by reference, so the same point object may be shared with
            // the caller.
            this.Center = center;
            // The bearing enhancer, supporter and top mount flags are separate booleans, so the
            // shown code does not make them mutually exclusive.
            this.ConnectionType = connectionType;
            this.IsBearingEnhancer = isBearingEnhancer;
            this.IsSupporter = isSupporter;
            this.TopMount = topMount;
        }
    }
}
