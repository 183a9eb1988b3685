/*
 * Concrete message carrying an XML payload as a string; ToString prints the runtime type name
 * followed by the raw Xml text.
 */
using System.Runtime.Serialization;

namespace LormeNix.MessengerService.DataTransferObjects
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/LormeNix.DataTransferObjects")]
    public sealed class XmlMessage : Message
    {
        [DataMember]
        public string Xml { get; set; }

        public override string ToString()
        {
            return GetType() + "[Xml=" + Xml + "]";
        }
    }
}
