/*
 * Extends a member record with attachment details: type, fitting and nailing flags, and the
 * labels, entities, faces and 2D locations of the supported and supporting members. The copy
 * constructor first copies the base member fields, then these, and Clone returns such a copy.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputAttachmentMemberRecord : OutputMemberRecord, IOutputAttachmentMemberRecord
    {
        public OutputAttachmentMemberRecord()
        { }
        /// <summary>
        /// base(attachmentMemberRecord) copies the inherited member fields before the attachment
        /// fields below.
        /// </summary>
        public OutputAttachmentMemberRecord(OutputAttachmentMemberRecord attachmentMemberRecord)
            : base(attachmentMemberRecord)
        {
            AttachmentType = attachmentMemberRecord.AttachmentType;
            IsFactoryFitted = attachmentMemberRecord.IsFactoryFitted;
            IsNailed = attachmentMemberRecord.IsNailed;
            MaterialClassType = attachmentMemberRecord.MaterialClassType;
            SupportedEntity = attachmentMemberRecord.SupportedEntity;
            SupportingEntity = attachmentMemberRecord.SupportingEntity;
            SupportedMemberInternalLabel = attachmentMemberRecord.SupportedMemberInternalLabel;
            SupportingMemberInternalLabel = attachmentMemberRecord.SupportingMemberInternalLabel;
            SupportedMemberExternalLabel = attachmentMemberRecord.SupportedMemberExternalLabel;
            SupportingMemberExternalLabel = attachmentMemberRecord.SupportingMemberExternalLabel;
            SupportedConnectionFace = attachmentMemberRecord.SupportedConnectionFace;
            SupportingConnectionFace = attachmentMemberRecord.SupportingConnectionFace;
            // Each location is copied with the Point2 copy constructor, so the clone gets its own
            // point; a null location stays null instead of throwing.
            SupportingConnectionLocation = attachmentMemberRecord.SupportingConnectionLocation == null ? null : new Point2(attachmentMemberRecord.SupportingConnectionLocation);
            SupportedConnectionLocation = attachmentMemberRecord.SupportedConnectionLocation == null ? null : new Point2(attachmentMemberRecord.SupportedConnectionLocation);
        }

        public string AttachmentType { get; set; }
        public bool IsFactoryFitted { get; set; }
        public bool IsNailed { get; set; }
        public string MaterialClassType { get; set; }
        public string SupportedEntity { get; set; }
        public string SupportingEntity { get; set; }
        public string SupportedMemberInternalLabel { get; set; }
        public string SupportingMemberInternalLabel { get; set; }
        public string SupportedMemberExternalLabel { get; set; }
        public string SupportingMemberExternalLabel { get; set; }
        public string SupportedConnectionFace { get; set; }
        public string SupportingConnectionFace { get; set; }
        public Point2 SupportingConnectionLocation { get; set; }
        public Point2 SupportedConnectionLocation { get; set; }
        /// <summary>
        /// Copies through the attachment copy constructor, so both the inherited fields and the
        /// attachment fields carry over into the returned record.
        /// </summary>
        public IOutputMemberRecord Clone()
        {
            return new OutputAttachmentMemberRecord(this);
        }
    }
}
