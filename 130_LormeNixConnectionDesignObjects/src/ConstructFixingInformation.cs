/*
 * Records where a construct is fixed: a 2D connection location plus an internal and an external
 * label for the connected member, each exposed as an XML element. Clone and both Copy overloads
 * duplicate all three values. Each passes the location through the Point2D copy constructor rather
 * than reusing the source's Point2D object.
 */
using System;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Geometry;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Objects
{
    [Serializable]
    [XmlRepresentable]
    public class ConstructFixingInformation : IConstructFixingInformation, ICloneable
    {
        /// <summary>
        /// Stays at the origin until a location is set.
        /// </summary>
        private Point2D _connectionLocation;
        private string _connectedMemberInternalLabel = string.Empty;
        private string _connectedMemberExternalLabel = string.Empty;

        public ConstructFixingInformation()
        {
        }

        public object Clone()
        {
            ConstructFixingInformation clone = new ConstructFixingInformation
            {
                ConnectionLocation = new Point2D(this.ConnectionLocation),
                ConnectedMemberInternalLabel = this.ConnectedMemberInternalLabel,
                ConnectedMemberExternalLabel = this.ConnectedMemberExternalLabel
            };

            return clone;
        }

        /// <summary>
        /// The as-cast yields null for any other IConstructFixingInformation implementation, so
        /// such a source makes this call a no-op.
        /// </summary>
        public void Copy(IConstructFixingInformation from)
        {
            Copy(from as ConstructFixingInformation);
        }

        public void Copy(ConstructFixingInformation from)
        {

            // Skips null sources and self-copy, leaving every field as it was.
            if (from == null || this == from)
            {
                return;
            }

            // A new Point2D is built from the source location, so this object does not hold the
            // source's Point2D instance.
            this.ConnectionLocation = new Point2D(from.ConnectionLocation);
            this.ConnectedMemberInternalLabel = from.ConnectedMemberInternalLabel;
            this.ConnectedMemberExternalLabel = from.ConnectedMemberExternalLabel;
        }

        [XmlElement]
        public Point2D ConnectionLocation
        {
            get { return _connectionLocation; }
            set { _connectionLocation = value; }
        }

        [XmlElement]
        public string ConnectedMemberInternalLabel
        {
            get { return _connectedMemberInternalLabel; }
            set { _connectedMemberInternalLabel = value; }
        }

        [XmlElement]
        public string ConnectedMemberExternalLabel
        {
            get { return _connectedMemberExternalLabel; }
            set { _connectedMemberExternalLabel = value; }
        }
    }
}
