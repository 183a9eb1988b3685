/*
 * Data-contract description of a link entry, carrying its own name and path plus the path and size
 * of the target it points to.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Attachments
{
    [DataContract]
    public class AttachmentLinkItem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string FullPath { get; set; }

        [DataMember]
        public string TypeDescription { get; set; }

        [DataMember]
        public long TargetSize { get; set; }

        [DataMember]
        public string TargetPath { get; set; }
    }
}
