/*
 * Base reply data contract carrying an error list, with an extension data slot that keeps members
 * this type does not know.
 */
using System.Runtime.Serialization;

namespace LormeNix.MessengerService.DataTransferObjects
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/LormeNix.DataTransferObjects")]
    public class Response : IExtensibleDataObject
    {
        [DataMember]
        public string[] Errors
        {
            // The getter also covers deserialization, which skips field initializers and can leave
            // the field null, so Errors is never null.
            get => _errors ?? (_errors = new string[0]);
            set => _errors = value ?? new string[0];
        }

        ExtensionDataObject IExtensibleDataObject.ExtensionData
        {
            get => _extensionData;
            set => _extensionData = value;
        }

        private string[] _errors = new string[0];

        private ExtensionDataObject _extensionData;
    }
}
