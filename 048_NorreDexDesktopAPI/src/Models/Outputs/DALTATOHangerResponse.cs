/*
 * Response model for a single hanger request, read from the JSON key LstHgrOutput, which differs
 * from the flush response's LstHangerOutput.
 */
using Newtonsoft.Json;
using NorreDex.Core;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    public class DALTATOHangerResponse : IHangerResponse
    {
        [JsonProperty(PropertyName = "LstHgrOutput")]
        public List<DaltatoHgrOut6> OutputList { get; set; }
        public string Errors { get; set; }
        public DALTATOConnectorStatus Status { get; set; }

        public DALTATOHangerResponse()
        {
            OutputList = new List<DaltatoHgrOut6>();
        }

        /// <summary>
        /// The status is kept only as text in Errors; Status is not assigned here.
        /// </summary>
        public DALTATOHangerResponse(DALTATOConnectorStatus pErrors, List<DaltatoHgrOut6> pOutputList)
        {
            Errors = (string)pErrors;
            OutputList = pOutputList;
        }
    }
}
