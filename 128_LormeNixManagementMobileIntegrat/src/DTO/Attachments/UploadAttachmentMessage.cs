using System;

using LormeNix.ManagementApp.Interfaces;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.Management.MobileIntegration.DTO.Attachments
{
    /// <summary>
    /// The message that is being sent by SendMessage to our message acceptor.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class UploadAttachmentMessage : Message
    {
        #region Properties
        /// <summary>
        /// The user id.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid UserId { get; set; }

        /// <summary>
        /// The owner of the attachment.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SearchDataRowOwner Owner { get; set; }

        /// <summary>
        /// The path to add the file at
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Path { get; set; }

        /// <summary>
        /// The content of the file to store.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Content { get; set; }
        #endregion
    }

    /// <summary>
    /// The message that is being sent by SendMessage to our message acceptor.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class GetAttachmentMessage : Message
    {
        #region Properties
        /// <summary>
        /// The user id.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid UserId { get; set; }

        /// <summary>
        /// The owner of the attachment.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SearchDataRowOwner Owner { get; set; }

        /// <summary>
        /// The path to the attachment to retrieve.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Path { get; set; }
        #endregion
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class GetAttachmentsMessage : Message
    {
        #region Members
        /// <summary>
        /// The user id.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid UserId { get; set; }

        /// <summary>
        /// The owner of the attachments.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SearchDataRowOwner Owner { get; set; }

        /// <summary>
        /// The unique id of the parent BOM.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid ParentBOMDId { get; set; }
        #endregion
    }

    /// <summary>
    /// The response for the get attachment message.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class GetAttachmentResponse : Response
    {
        #region Properties
        /// <summary>
        /// The binary contents of the file.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Content { get; set; }
        #endregion
    }

    /// <summary>
    /// The response for the get attachments message.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class GetAttachmentsResponse : Response
    {
        #region Properties
        /// <summary>
        /// The attachments
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementApp.Interfaces.Attachments.AttachmentItem[] Attachments { get; set; }

        /// <summary>
        /// The True path to the root attachment folder.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RootFolderPath { get; set; }
        #endregion
    }
}
