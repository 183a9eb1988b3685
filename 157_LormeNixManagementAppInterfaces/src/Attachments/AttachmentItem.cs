/*
 * Data-contract description of a file or directory; a directory can carry its own entries in
 * Children as nested items of the same type, forming a tree.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Attachments
{
    [DataContract]
    public class AttachmentItem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string FullPath { get; set; }

        [DataMember]
        public string TypeDescription { get; set; }

        [DataMember]
        public long Size { get; set; }

        [DataMember]
        public bool IsDirectory { get; set; }

        [DataMember]
        public AttachmentItem[] Children { get; set; }
    }
}
