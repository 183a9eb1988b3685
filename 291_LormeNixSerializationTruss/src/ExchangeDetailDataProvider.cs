namespace LormeNix.Serialization.Truss
{

    /// <summary>
    /// Encapsulates the data needed to provide detail data to 
    /// the ExchangeFile "addtruss".
    /// </summary>
    public sealed class ExchangeDetailDataProvider 
    {
        /// <summary>
        /// Gets or sets the truss details to be sent to the ExchangeFile.
        /// </summary>
        /// <value>
        /// The truss details to be sent to the ExchangeFile.
        /// </value>
        public ITrussDetailData DetailData { get; set; }

        /// <summary>
        /// Gets or sets the type of the truss detail.
        /// </summary>
        /// <value>
        /// The type of the truss detail.
        /// </value>
        public TrussDetailType DetailType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeDetailDataProvider"/> class.
        /// </summary>
        public ExchangeDetailDataProvider()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeDetailDataProvider" /> class.
        /// </summary>
        /// <param name="detailData">The detail data.</param>
        /// <param name="detailType">Type of the detail.</param>
        public ExchangeDetailDataProvider(ITrussDetailData detailData, TrussDetailType detailType)
        {
            // The detail type is a non-nullable value that is expected to describe the runtime
            // type of the detail data, but the shown code does not enforce that pairing.
            this.DetailData = detailData;
            this.DetailType = detailType;
        }
    }

}
