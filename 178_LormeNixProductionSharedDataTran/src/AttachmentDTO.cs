/*
 * Extends the member record for a part that joins two entities, kept as matched Supported and
 * Supporting pairs of entity names, labels, faces and 2D points.
 */
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class AttachmentDTO : MemberDTO
    {
        public string AttachmentType { get; set; }
        public bool IsFactoryFitted { get; set; }
        public bool IsNailed { get; set; }
        public string MaterialClassType { get; set; }

        /// <summary>
        /// Each side is named by strings rather than object links, so a reader finds both entities
        /// and members by lookup.
        /// </summary>
        public string SupportedEntity { get; set; }
        public string SupportingEntity { get; set; }

        public string SupportedMemberInternalLabel { get; set; }
        public string SupportingMemberInternalLabel { get; set; }

        public string SupportedMemberExternalLabel { get; set; }
        public string SupportingMemberExternalLabel { get; set; }

        public string SupportedConnectionFace { get; set; }
        public string SupportingConnectionFace { get; set; }

        public PointF SupportingConnectionLocation { get; set; }
        public PointF SupportedConnectionLocation { get; set; }
    }
}
