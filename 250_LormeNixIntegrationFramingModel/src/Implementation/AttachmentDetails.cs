/*
 * Holds the description of one attachment between two framing entities as mutable data, with each
 * fact given as a pair: one value for the supported side and one for the supporting side. Every
 * property reads and writes its own backing field directly, with no checks, conversions or links
 * between the pairs. A caller may therefore fill the values in any order and may leave any of them
 * unset.
 */
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel.Implementation
{
    public class AttachmentDetails : IAttachmentDetails
    {
        /// <summary>
        /// Entity names, internal and external member labels and connection faces are all stored as
        /// plain strings. They are null until set, and no member here compares or validates them.
        /// </summary>
        private string _supportedEntity;
        private string _supportingEntity;
        private string _supportedMemberInternalLabel;
        private string _supportingMemberInternalLabel;
        private string _supportedMemberExternalLabel;
        private string _supportingMemberExternalLabel;
        private string _supportedConnectionFace;
        private string _supportingConnectionFace;
        /// <summary>
        /// The two connection locations use two-dimensional points, unlike the three-dimensional
        /// points in the other framing types. Nothing here ties them to each other or to the
        /// connection faces.
        /// </summary>
        private Point2D _supportingConnectionLocation;
        private Point2D _supportedConnectionLocation;

        #region IAttachmentDetails Members

        public string SupportedEntity
        {
            get { return _supportedEntity; }
            set { _supportedEntity = value; }
        }

        public string SupportingEntity
        {
            get { return _supportingEntity; }
            set { _supportingEntity = value; }
        }

        public string SupportedMemberInternalLabel
        {
            get { return _supportedMemberInternalLabel; }
            set { _supportedMemberInternalLabel = value; }
        }

        public string SupportingMemberInternalLabel
        {
            get { return _supportingMemberInternalLabel; }
            set { _supportingMemberInternalLabel = value; }
        }

        public string SupportedMemberExternalLabel
        {
            get { return _supportedMemberExternalLabel; }
            set { _supportedMemberExternalLabel = value; }
        }

        public string SupportingMemberExternalLabel
        {
            get { return _supportingMemberExternalLabel; }
            set { _supportingMemberExternalLabel = value; }
        }

        /// <summary>
        /// Returns the location of the face of the supporting member that the supported member is attached to
        /// </summary>
        public string SupportedConnectionFace
        {
            get { return _supportedConnectionFace; }
            set { _supportedConnectionFace = value; }
        }

        /// <summary>
        /// Returns the location of the face of the supporting member that the supported member is attached to
        /// </summary>
        public string SupportingConnectionFace
        {
            get { return _supportingConnectionFace; }
            set { _supportingConnectionFace = value; }
        }

        public Point2D SupportingConnectionLocation
        {
            get { return _supportingConnectionLocation; }
            set { _supportingConnectionLocation = value; }
        }

        public Point2D SupportedConnectionLocation
        {
            get { return _supportedConnectionLocation; }
            set { _supportedConnectionLocation = value; }
        }

        #endregion
    }
}
