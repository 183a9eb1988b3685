/*
 * Gives both sides of an attachment's connection as pairs of supported and supporting values: the
 * entity, the internal and external member labels, the connection face and a 2D connection
 * location.
 */
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    public interface IAttachmentDetails
    {
        string SupportedEntity { get; }
        string SupportingEntity { get; }
        string SupportedMemberInternalLabel { get; }
        string SupportingMemberInternalLabel { get; }
        string SupportedMemberExternalLabel { get; }
        string SupportingMemberExternalLabel { get; }
        string SupportedConnectionFace { get; }
        string SupportingConnectionFace { get; }
        /// <summary>
        /// The supporting location comes before the supported one here, which is the reverse of the
        /// string pairs above.
        /// </summary>
        Point2D SupportingConnectionLocation { get; }
        Point2D SupportedConnectionLocation { get; }
    }
}
