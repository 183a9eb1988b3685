/*
 * Holds the truss hanger output rows, the error text and the connector status read from a JSON
 * response.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using System.Collections.Generic;
using System.Linq;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    /// <summary>
    /// Contains the deserialized json response from the DALTATO API
    /// </summary>
    public class DALTATOTrussResponse : IHangerResponse
    {
        /// <summary>
        /// The list binds to the JSON key "LstTrussOutput". The parameterless constructor starts it
        /// empty, so a missing key leaves an empty list.
        /// </summary>
        [JsonProperty(PropertyName = "LstTrussOutput")]
        public List<DaltatoHgrOut6> OutputList { get; set; }

        public string Errors { get; set; }

        public DALTATOConnectorStatus Status { get; set; }

        public DALTATOTrussResponse ()
        {
            OutputList = new List<DaltatoHgrOut6>();
        }

        public DALTATOTrussResponse (DALTATOConnectorStatus pErrors, List<DaltatoHgrOut6> pOutputList)
        {
            // This constructor stores the status only in Errors, through DALTATOConnectorStatus's
            // conversion to string.
            Errors = (string)pErrors;
            OutputList = pOutputList;
        }
    }
}
