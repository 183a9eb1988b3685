using System;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Encapsulates the data needed to describe the custom truss detail data 
    /// for the purpose of adding it to a ExchangeFile.  Implements the <see cref="ITrussDetailData" />.
    /// </summary>
    /// <seealso cref="ITrussDetailData" />
    public sealed class ExchangeCustomTrussDetailData : ITrussDetailData
    {
        /// <summary>
        /// Gets or sets the custom detail information.
        /// </summary>
        public CustomDetailInformation CustomDetailInformation { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the detail.
        /// </summary>
        public String DetailName { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeCustomTrussDetailData" /> class.
        /// </summary>
        public ExchangeCustomTrussDetailData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeCustomTrussDetailData" /> class.
        /// </summary>
        /// <param name="customDetailInformation">The custom detail information.</param>
        /// <param name="detailName">Name of the detail.</param>
        public ExchangeCustomTrussDetailData(CustomDetailInformation customDetailInformation, string detailName)
        {
            // The detail information object is stored by reference; the name is kept separately
            // and can be null.
            this.CustomDetailInformation = customDetailInformation;
            this.DetailName = detailName;
        }
    }
}
