/*
 * Response model for a flush request: hanger outputs read from the JSON key LstHangerOutput, plus
 * error text and a status.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    public class DALTATOFlushResponse : IHangerResponse
    {
        [JsonProperty(PropertyName = "LstHangerOutput")]
        public List<DaltatoHgrOut6> OutputList { get; set; }


        public string Errors { get; set; }
        public DALTATOConnectorStatus Status { get; set; }

        public DALTATOFlushResponse()
        {
            OutputList = new List<DaltatoHgrOut6>();
        }

        /// <summary>
        /// The status is kept only in its string form in Errors; Status is not assigned here.
        /// </summary>
        public DALTATOFlushResponse(DALTATOConnectorStatus pErrors, List<DaltatoHgrOut6> pOutputList)
        {
            Errors = (string)pErrors;
            OutputList = pOutputList;
        }
    }
}
