using LormeNix.MessengerService.DataTransferObjects;

using System.Runtime.Serialization;

namespace LormeNix.Management.MobileIntegration.DTO.Attachments
{
    /// <summary>
    /// The response for upload
    /// </summary>
    [DataContractAttribute]
    public class UploadAttachmentResponse : Response
    {
        #region Properties
        /// <summary>
        /// Whether or not the upload was successful.
        /// </summary>
        [DataMemberAttribute()]
        public bool Success { get; set; }
        #endregion
    }
}
