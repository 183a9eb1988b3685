/*
 * Holds the hanger-series list and the error text read from the JSON of the series catalogue
 * response.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    /// <summary>
    /// Contains the deserialized json response from the DALTATO API
    /// </summary>
    public class DALTATOHangerSeriesResponse : IHangerSeriesResponse
    {
        /// <summary>
        /// The list binds to the JSON key "series". Errors has no attribute, so it binds by its own
        /// property name.
        /// </summary>
        [JsonProperty(PropertyName = "series")]
        public List<HangerSeriesRequestOutput> OutputList { get; set; }

        public string Errors { get; set; }

        /// <summary>
        /// Starting with an empty list means that JSON without a "series" key leaves OutputList
        /// empty rather than null.
        /// </summary>
        public DALTATOHangerSeriesResponse ()
        {
            OutputList = new List<HangerSeriesRequestOutput>();
        }

        public DALTATOHangerSeriesResponse (string pErrors, List<HangerSeriesRequestOutput> pOutputList)
        {
            Errors = pErrors;
            OutputList = pOutputList;
        }
    }
}
