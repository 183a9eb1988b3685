/*
 * Describes one chord or web as a named polygon with its chord type and material, and copies,
 * clones and serializes it. Every constructor gives the instance its own polygon through
 * Initialize. Copy writes into that existing polygon rather than taking the source's, while Clone
 * builds a fresh polygon for the clone; in both, the material reference is shared with the source.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Defaults;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Pieces
{
    [Serializable]
    public class MemberPoly : ICloneable, ISerializable
    {
        #region Class Member Variables

        private string _memberName;
        private bool _isNotch;
        private int _end0;
        private ChordType _chordType;
        private Polygon2D _polygon;
        private IMemberMaterial _material;

        #endregion Class Member Variables

        #region Construction

        /// <summary>
        /// Default initializer.
        /// </summary>
        public MemberPoly()
        {
            // The copy and three-argument constructors reach this through this(), so the polygon
            // exists before Copy or their assignments run.
            Initialize();
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="memberPoly"></param>
        public MemberPoly(MemberPoly memberPoly) : this()
        {
            Copy( memberPoly );
        }
        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        /// <param name="material"></param>
        /// <param name="chordType"></param>
        /// <param name="memberName"></param>
        public MemberPoly(IMemberMaterial material, ChordType chordType, string memberName) : this()
        {
            // These assignments follow this(), so they overwrite the defaults Initialize set; the
            // polygon stays the empty one it created.
            _material = material;
            _chordType = chordType;
            _memberName = memberName;
        }

        /// <summary> 
        /// Initializes an instance to a state which 
        /// can be considered tO be empty.
        /// </summary>
        private void Initialize()
        {
            // Called from each of the four constructors, so a new instance starts with an empty
            // name, CT_NULL_CHORD, no material and its own empty polygon.
            _memberName = string.Empty;
            _isNotch = false;
            _end0 = 0;
            _chordType = ChordType.CT_NULL_CHORD;
            if( _polygon == null )
            {
                _polygon = new Polygon2D();
            }
            else
            {
                _polygon.Initialize();
            }
            _material = null;
        }

        #region ISerializable Implementation

        /// <summary>
        /// Deserialization Constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected MemberPoly( SerializationInfo info, StreamingContext context )
        {
            // Defaults are set before the stored fields are applied, so any field SetFields does
            // not assign keeps its Initialize value.
            Initialize();
            SerializationHelper.SetFields( this, info, context );
        }

        #endregion ISerializable Implementation
        
        #endregion Construction

        #region Properties

        /// <summary>
        /// Sets or retrieves the member name.
        /// </summary>
        public string MemberName
        {
            get { return _memberName; }
            set { _memberName = value; }
        }
        public bool IsNotch
        {
            get { return _isNotch; }
            set { _isNotch = value; }
        }
        public int End0
        {
            get { return _end0; }
            set { _end0 = value; }
        }
        public ChordType ChordType
        {
            get { return _chordType; }
            set { _chordType = value; }
        }
        public Polygon2D Polygon
        {
            get { return _polygon; }
            set { _polygon = value; }
        }
        public IMemberMaterial MemberMaterial
        {
            get { return _material; }
            set { _material = value; }
        }

        #endregion Properties

        #region ICloneable implementation

        public virtual void Copy( MemberPoly from )
        {
            if ( from == null || this == from )
            {
                return;
            }

            _memberName = from.MemberName;
            _isNotch = from.IsNotch;
            _end0 = from.End0;
            _chordType = from.ChordType;
            // Copies the source polygon's contents into this instance's own polygon object instead
            // of taking the source's reference; this needs Polygon not to have been set to null.
            _polygon.Copy( from.Polygon );
            _material = from.MemberMaterial;
        }
        /// <summary>
        /// The clone receives its own copy of the polygon; the material reference is shared
        /// with the original.
        /// </summary>
        public virtual object Clone()
        {
            MemberPoly clone = (MemberPoly)MemberwiseClone();
            // MemberwiseClone leaves the clone pointing at the original polygon, so a new one
            // replaces it; a null polygon stays null in the clone.
            if( _polygon != null )
            {
                clone._polygon = new Polygon2D();
                clone._polygon.Copy( _polygon );
            }
            return( clone );
        }

        #endregion ICloneable implementation

        #region ISerializable Implementation

        /// <summary>
        /// Serialization Method.
        /// </summary>
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // Pairs with the deserialization constructor, which reads these fields back through
            // SetFields.
            SerializationHelper.GetFieldData( this, info, context );
        }

        #endregion ISerializable Implementation
    }
}
