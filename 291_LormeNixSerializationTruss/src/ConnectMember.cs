namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Holds the contact geometry between two connected members, and every value is nullable so
    /// that a missing result can be told apart from zero or false.
    /// </summary>
    public sealed class ConnectMember
    {
        /// <summary>
        /// A member built this way starts with every property null.
        /// </summary>
        public ConnectMember() { }

        /// <summary>
        /// Copies each argument straight into its property and does not check that the values agree
        /// with each other, for example ContactAngle against MembersMeetAtCommonVertex, or
        /// SinglePtOfContact against the two connect points.
        /// </summary>
        public ConnectMember(System.Nullable<float> compressionCapacity, Point2D connectPoint0, Point2D connectPoint1, System.Nullable<float> contactAngle, System.Nullable<bool> singlePtOfContact, System.Nullable<bool> membersMeetAtCommonVertex, System.Nullable<float> length, System.Nullable<bool> valid)
        {
            this.CompressionCapacity = compressionCapacity;
            // ConnectPoint0 and ConnectPoint1 are stored as given, with no check that they match
            // Length or SinglePtOfContact.
            this.ConnectPoint0 = connectPoint0;
            this.ConnectPoint1 = connectPoint1;
            this.ContactAngle = contactAngle;
            this.SinglePtOfContact = singlePtOfContact;
            this.MembersMeetAtCommonVertex = membersMeetAtCommonVertex;
            this.Length = length;
            // Valid is stored as given, so the values above are not guaranteed to be usable when
            // it is false or null.
            this.Valid = valid;
        }

        /// <summary>
        /// This field is for output only.
        /// </summary>
        public System.Nullable<float> CompressionCapacity { get; set; }

        /// <summary>
        /// This field is for output only.
        /// </summary>
        public Point2D ConnectPoint0 { get; set; }

        /// <summary>
        /// This field is for output only.
        /// </summary>
        public Point2D ConnectPoint1 { get; set; }

        /// <summary>
        /// Angle at the intersection of line1 and line2.  This field is for output only.
        /// </summary>
        public System.Nullable<float> ContactAngle { get; set; }

        /// <summary>
        /// This field is for output only.
        /// </summary>
        public System.Nullable<bool> SinglePtOfContact { get; set; }

        /// <summary>
        /// True if contactAngle is effectively 0.0 or 180.0.  This field is for output only.
        /// </summary>
        public System.Nullable<bool> MembersMeetAtCommonVertex { get; set; }

        /// <summary>
        /// This field is for output only.
        /// </summary>
        public System.Nullable<float> Length { get; set; }

        /// <summary>
        /// This field is for output only.
        /// </summary>
        public System.Nullable<bool> Valid { get; set; }
    }
}
