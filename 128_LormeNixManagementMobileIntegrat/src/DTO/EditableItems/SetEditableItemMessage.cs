/*
 * Defines the data contracts for a request that writes a new value into one editable field of an
 * owned row, with an optional recost flag, and for its boolean reply.
 */
using System;

using LormeNix.ManagementApp.Interfaces;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO.EditableItems
{
    /// <summary>
    /// The message that is being sent by SendMessage to our message acceptor.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class SetEditableItemMessage : Message
    {
        /// <summary>
        /// Without a Name argument, each member is serialized under its property name, so renaming
        /// a property changes the wire contract.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid UserId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SearchDataRowOwner Owner { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SearchDataField Item { get; set; }
        
        /// <summary>
        /// Because NewValue is typed as object, the serializer can only carry runtime types it
        /// already knows, such as primitives or types registered as known types.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object NewValue { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Recost { get; set; }
    }

    /// <summary>
    /// The response from the service. 
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class SetEditableItemResponse : Response
    {
        /// <summary>
        /// Result is the only outcome field the reply adds beyond its Response base.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Result { get; set; }
    }
}
