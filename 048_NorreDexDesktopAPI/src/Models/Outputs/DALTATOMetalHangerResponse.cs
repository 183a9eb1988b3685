/*
 * Holds the metal hanger list and the error text read from the JSON of the metal hanger catalogue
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
    public class DALTATOMetalHangerResponse : IMetalHangerResponse
    {
        /// <summary>
        /// The list binds to the JSON key "hangers". Errors has no attribute, so it binds by its
        /// own property name.
        /// </summary>
        [JsonProperty(PropertyName = "hangers")]
        public List<MetalHangerRequestOutput> OutputList { get; set; }

        public string Errors { get; set; }

        /// <summary>
        /// Starting with an empty list means that JSON without a "hangers" key leaves OutputList
        /// empty rather than null.
        /// </summary>
        public DALTATOMetalHangerResponse ()
        {
            OutputList = new List<MetalHangerRequestOutput>();
        }

        public DALTATOMetalHangerResponse (string pErrors, List<MetalHangerRequestOutput> pOutputList)
        {
            Errors = pErrors;
            OutputList = pOutputList;
        }
    }
}
