using System;
using LormeNix.Geometry;
using LormeNix.Persistence.Utilities;

namespace LormeNix.DesignData
{
    /// <summary>
    /// Connection between two Members.
    /// </summary>
    [Serializable]
    public sealed class ConnectMember : ICloneable, ISpecializedUndoRedoMementoSkip
    {
        #region Constructors
        /// <summary>
        /// Make a new one and take specified values.
        /// </summary>
        /// <param name="compressionCapacity">Compresssion capacity.</param>
        /// <param name="angle">Angle in direction of resultant.</param>
        /// <param name="connectPoint0">Connect point on this member to the first joint.</param>
        /// <param name="connectPoint1">Connect point on this member to the second joint.</param>
        /// <param name="singleContact">Indicates if this member makes single point contact with the other. </param>
        /// <param name="valid">Indicates if this member has  a valid connection to the other. </param>
        /// <param name="length">The member length that participates in the compression
        /// capacity calulation. This may be the effective length or if no unbraced length 
        /// is present, it should be the length of the member.</param>
        /// <param name="membersMeetAtCommonVertex">If the two connected members touch at the joint.</param>
        private ConnectMember(float compressionCapacity, float angle, Point2D connectPoint0, Point2D connectPoint1, bool singleContact, bool valid, float length, bool membersMeetAtCommonVertex)
        {
            // All fields are readonly, and the only way to build an instance is through the static
            // factories.
            this._compr_capacity = compressionCapacity;
            this._angle = angle;
            this._fpConnect0 = connectPoint0;
            this._fpConnect1 = connectPoint1;
            this._singlePointOfContact = singleContact;
            this._valid = valid;
            this._length = length;
            this._membersMeetAtCommonVertex = membersMeetAtCommonVertex;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Compression capacity.
        /// </summary>
        public float CompressionCapacity
        {
            get
            {
                return _compr_capacity;
            }
        }

        /// <summary>
        /// The connect point on this member to the first joint.
        /// </summary>
        public Point2D ConnectPoint0
        {
            get
            {
                return _fpConnect0;
            }
        }

        /// <summary>
        /// The connect point on this member to the second joint.
        /// </summary>
        public Point2D ConnectPoint1
        {
            get
            {
                return _fpConnect1;
            }
        }

        /// <summary>
        /// Angle between the two members.
        /// </summary>
        public float ContactAngle
        {
            get
            {
                return _angle;
            }
        }

        /// <summary>
        /// Indicates if the members make single point contact.
        /// </summary>
        public bool SinglePtOfContact
        {
            get
            {
                return _singlePointOfContact;
            }
        }

        /// <summary>
        /// Indicates if the members make meet at a common vertex.
        /// </summary>
        public bool MembersMeetAtCommonVertex
        {
            get
            {
                return _membersMeetAtCommonVertex;
            }
        }


        /// <summary>
        /// Gets the member length that is participating in the compression capacity.
        /// This may be the effective length or if no unbraced length 
        /// is present,  this is the length of the member.
        /// </summary>
        /// <sketch>
        ///         |\        
        ///        1| \c      
        ///  - a2 - |a/\     - 
        ///         |/__\     
        ///            2
        ///  
        /// Consider 'a' above (the shorter compression member)
        /// This property gets set to the series of lines labeled a2. That is the part of member 'a'
        /// that contributed to the compression calculation.
        /// 
        /// Consider 'c' above (the longer compression member)
        /// This property gets set to the series of lines labeled c. An effective length does not exist
        /// for c.
        /// </sketch>
        public float Length
        {
            get { return _length; }
        }
        
        /// <summary>
        /// Indicates if this member has  a valid connection to the other.
        /// It will be false when one of these conditions happens:
        /// No joint is present at either or both ends of this member.
        /// </summary>
        public bool Valid
        {
            get
            {
                return _valid;
            }
        }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Returns this connect member, which is immutable.
        /// </summary>
        public ConnectMember Copy()
        {
            // It is safe to return this because the object is immutable, so a copy would add
            // nothing.
            return this;
        }

        /// <summary>
        /// The clone object is the same as this.
        /// </summary>
        public object Clone()
        {
            // Same reasoning as Copy: the clone is this same instance.
            return this;
        }

        /// <summary>
        /// The only public way to create an instance, apart from the shared default.
        /// </summary>
        public static ConnectMember NewInstance(float compressionCapacity, float angle, Point2D connectPoint0, Point2D connectPoint1, bool singleContact, bool valid, float length, bool membersMeetAtCommonVertex)
        {
            return new ConnectMember(compressionCapacity, angle, connectPoint0, connectPoint1, singleContact, valid, length, membersMeetAtCommonVertex);
        }

        /// <summary>
        /// Lazy initialization without a lock, so two threads racing here can each build one, and a
        /// caller may get a different instance. The default is an invalid connection: all values
        /// are zero or false.
        /// </summary>
        public static ConnectMember DefaultInstance()
        {
            if (defaultInstance == null)
            {
                defaultInstance =  new ConnectMember(0, 0, new Point2D(), new Point2D(), false, false, 0, false);
            }

            return defaultInstance;
        }

        #endregion Methods

        #region Private Area
        private readonly float _compr_capacity;
        private readonly Point2D _fpConnect0;
        private readonly Point2D _fpConnect1;
        private readonly float _angle;
        private readonly bool _singlePointOfContact;
        private readonly bool _membersMeetAtCommonVertex;
        private readonly bool _valid;
        private readonly float _length;
        /// <summary>
        /// Static, so it is shared across the whole AppDomain and is not serialized with any
        /// instance.
        /// </summary>
        private static ConnectMember defaultInstance = null;

        #endregion Private Area
    }
}
