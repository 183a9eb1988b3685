/*
 * Abstract base data contract for messages sent to the service; its extension data slot keeps
 * members this type does not know, so they survive a deserialize-serialize round trip.
 */
using System.Runtime.Serialization;

namespace LormeNix.MessengerService.DataTransferObjects
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/LormeNix.DataTransferObjects")]
    public abstract partial class Message : IExtensibleDataObject
    {
        ExtensionDataObject IExtensibleDataObject.ExtensionData
        {
            get => _extensionData;
            set => _extensionData = value;
        }

        private ExtensionDataObject _extensionData;
    }
}
