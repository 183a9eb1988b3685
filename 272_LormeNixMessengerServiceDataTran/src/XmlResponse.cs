/*
 * Concrete reply that adds a string Data member to the base error list.
 */
using System.Runtime.Serialization;

namespace LormeNix.MessengerService.DataTransferObjects
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/LormeNix.DataTransferObjects")]
    public sealed class XmlResponse : Response
    {
        [DataMember]
        public string Data { get; set; }
    }
}
