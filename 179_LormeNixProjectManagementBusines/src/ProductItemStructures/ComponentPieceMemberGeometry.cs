/*
 * Holds the geometry of one member piece of a component as a serializable set of values: lengths,
 * widths and depths, bevel angles, offsets and types at each end, vertex counts, quantity, grade
 * and flags. Each setter stores its value as given, except PieceGrade, which turns null into an
 * empty string. Equality and hashing combine the base class's Plies comparison with a static
 * EqualityBuilder over every property declared here. The inherited Clone returns a
 * MemberwiseClone, so a copy carries all of these fields as well as Plies.
 */
using System;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// Component piece geometry information corresponding to <see cref="EntityTypeMember"/>
    /// </summary>
    [Serializable]
    public sealed class ComponentPieceMemberGeometry : ComponentPieceGeometry
    {
        /// <summary>
        /// Starts as an empty string and is assigned only through the PieceGrade setter, which maps
        /// null to empty, so the getter does not return null.
        /// </summary>
        private string _pieceGrade = string.Empty;
        private double _pieceWidth;
        /// <summary>
        /// The four bevel angles and four bevel offsets are named by end (1 or 2) and then by index
        /// (1 or 2); each end also has its own BevelType field below, and this class neither checks
        /// these values nor relates them to each other.
        /// </summary>
        private double _bevelEnd1Angle1;
        private double _bevelEnd1Angle2;
        private double _bevelEnd2Angle1;
        private double _bevelEnd2Angle2;
        private double _bevelEnd1Offset1;
        private double _bevelEnd1Offset2;
        private double _bevelEnd2Offset1;
        private double _bevelEnd2Offset2;
        private BevelType _bevelEnd1Type;
        private BevelType _bevelEnd2Type;
        /// <summary>
        /// Kept as float, unlike the double CenterLineLength beside it, so this property and its
        /// equality entry work on single-precision values.
        /// </summary>
        private float _overallLength;
        private double _centerLineLength;
        private byte _sequentialNumber;
        /// <summary>
        /// Holds the member type handed in by the caller; this class only stores it and compares it
        /// through the equality builder.
        /// </summary>
        private EntityTypeMember _memberType;
        /// <summary>
        /// A plain true or false flag here, not an enum like the orientation in the plate geometry.
        /// </summary>
        private bool _orientation;
        /// <summary>
        /// Vertex counts are bytes, so each is limited to 0 through 255; no check ties
        /// VerticesFirstEnd to VerticesTotalQty.
        /// </summary>
        private byte _verticesTotalQty;
        private byte _verticesFirstEnd;
        /// <summary>
        /// Quantity is a double here, not an integer count.
        /// </summary>
        private double _pieceQty;
        private bool _structural;
        private bool _existing;
        /// <summary>
        /// Stored as a short rather than a byte like the count fields, so it can hold negative
        /// values and values above 255.
        /// </summary>
        private short _scab;
        private bool _turboLeft;
        private bool _turboRight;
        private double _nominalPieceWidth;
        private double _nominalPieceDepth;
        private double _pieceDepth;
        private bool _hasReductions;
        /// <summary>
        /// Set only through IsManualMember; unlike the other properties, it has no cross reference
        /// to a source member in its documentation.
        /// </summary>
        private bool _isManualMember;
        
        /// <see cref="Piece.PieceGrade"/>
        public string PieceGrade
        {
            get
            {
                return _pieceGrade;
            }
            set
            {
                // Null becomes an empty string, so assigning null and assigning "" give instances
                // that are equal and hash alike, and PieceGrade can be read without a null check.
                _pieceGrade = value ?? string.Empty;
            }
        }

        /// <see cref="Piece.PieceWidth"/>
        public double PieceWidth
        {
            get
            {
                return _pieceWidth;
            }
            set
            {
                _pieceWidth = value;
            }
        }

        /// <see cref="Piece.BevelEnd1Angle1"/>
        public double BevelEnd1Angle1
        {
            get
            {
                return _bevelEnd1Angle1;
            }
            set
            {
                _bevelEnd1Angle1 = value;
            }
        }

        /// <see cref="Piece.BevelEnd1Angle2"/>
        public double BevelEnd1Angle2
        {
            get
            {
                return _bevelEnd1Angle2;
            }
            set
            {
                _bevelEnd1Angle2 = value;
            }
        }

        /// <see cref="Piece.BevelEnd2Angle1"/>
        public double BevelEnd2Angle1
        {
            get
            {
                return _bevelEnd2Angle1;
            }
            set
            {
                _bevelEnd2Angle1 = value;
            }
        }

        /// <see cref="Piece.BevelEnd2Angle2"/>
        public double BevelEnd2Angle2
        {
            get
            {
                return _bevelEnd2Angle2;
            }
            set
            {
                _bevelEnd2Angle2 = value;
            }
        }

        /// <see cref="Piece.BevelEnd1Offset1"/>
        public double BevelEnd1Offset1
        {
            get
            {
                return _bevelEnd1Offset1;
            }
            set
            {
                _bevelEnd1Offset1 = value;
            }
        }

        /// <see cref="Piece.BevelEnd1Offset2"/>
        public double BevelEnd1Offset2
        {
            get
            {
                return _bevelEnd1Offset2;
            }
            set
            {
                _bevelEnd1Offset2 = value;
            }
        }

        /// <see cref="Piece.BevelEnd2Offset1"/>
        public double BevelEnd2Offset1
        {
            get
            {
                return _bevelEnd2Offset1;
            }
            set
            {
                _bevelEnd2Offset1 = value;
            }
        }

        /// <see cref="Piece.BevelEnd2Offset2"/>
        public double BevelEnd2Offset2
        {
            get
            {
                return _bevelEnd2Offset2;
            }
            set
            {
                _bevelEnd2Offset2 = value;
            }
        }

        /// <see cref="Piece.BevelEnd1Type"/>
        public BevelType BevelEnd1Type
        {
            get
            {
                return _bevelEnd1Type;
            }
            set
            {
                _bevelEnd1Type = value;
            }
        }

        /// <see cref="Piece.BevelEnd2Type"/>
        public BevelType BevelEnd2Type
        {
            get
            {
                return _bevelEnd2Type;
            }
            set
            {
                _bevelEnd2Type = value;
            }
        }

        /// <see cref="EntityTypeMember.OverallLength"/>
        public float OverallLength
        {
            get
            {
                return _overallLength;
            }
            set
            {
                _overallLength = value;
            }
        }

        /// <see cref="EntityTypeMember.CenterLineLength"/>
        public double CenterLineLength
        {
            get
            {
                return _centerLineLength;
            }
            set
            {
                _centerLineLength = value;
            }
        }

        /// <see cref="Piece.SequentialNumber"/>
        public byte SequentialNumber
        {
            get
            {
                return _sequentialNumber;
            }
            set
            {
                _sequentialNumber = value;
            }
        }

        /// <summary>
        /// Member type of component member it inherits from
        /// </summary>
        public EntityTypeMember MemberType
        {
            get
            {
                return _memberType;
            }
            set
            {
                _memberType = value;
            }
        }

        /// <see cref="EntityTypeMember.Orientation"/>
        public bool Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                _orientation = value;
            }
        }

        /// <see cref="EntityTypeMember.VerticesTotalQty"/>
        public byte VerticesTotalQty
        {
            get
            {
                return _verticesTotalQty;
            }
            set
            {
                _verticesTotalQty = value;
            }
        }

        /// <see cref="EntityTypeMember.VerticesFirstEnd"/>
        public byte VerticesFirstEnd
        {
            get
            {
                return _verticesFirstEnd;
            }
            set
            {
                _verticesFirstEnd = value;
            }
        }

        /// <see cref="EntityTypeMember.PieceQty"/>
        public double PieceQty
        {
            get
            {
                return _pieceQty;
            }
            set
            {
                _pieceQty = value;
            }
        }

        /// <see cref="EntityTypeMember.Structural"/>
        public bool Structural
        {
            get
            {
                return _structural;
            }
            set
            {
                _structural = value;
            }
        }

        /// <see cref="EntityTypeMember.Existing"/>
        public bool Existing
        {
            get
            {
                return _existing;
            }
            set
            {
                _existing = value;
            }
        }

        /// <see cref="EntityTypeMember.Scab"/>
        public short Scab
        {
            get
            {
                return _scab;
            }
            set
            {
                _scab = value;
            }
        }

        /// <see cref="EntityTypeMember.TurboLeft"/>
        public bool TurboLeft
        {
            get
            {
                return _turboLeft;
            }
            set
            {
                _turboLeft = value;
            }
        }

        /// <see cref="EntityTypeMember.TurboRight"/>
        public bool TurboRight
        {
            get
            {
                return _turboRight;
            }
            set
            {
                _turboRight = value;
            }
        }

        /// <see cref="EntityTypeMember.NominalPieceWidth"/>
        public double NominalPieceWidth
        {
            get
            {
                return _nominalPieceWidth;
            }
            set
            {
                _nominalPieceWidth = value;
            }
        }

        /// <see cref="EntityTypeMember.NominalPieceDepth"/>
        public double NominalPieceDepth
        {
            get
            {
                return _nominalPieceDepth;
            }
            set
            {
                _nominalPieceDepth = value;
            }
        }

        /// <see cref="EntityTypeMember.PieceDepth"/>
        public double PieceDepth
        {
            get
            {
                return _pieceDepth;
            }
            set
            {
                _pieceDepth = value;
            }
        }

        /// <see cref="EntityTypeMember.HasReductions"/>
        public bool HasReductions
        {
            get
            {
                return _hasReductions;
            }
            set
            {
                _hasReductions = value;
            }
        }

        /// <summary>
        /// Like every other property here, this flag is listed in the equality builder, so two
        /// geometries that differ only in this flag are not equal.
        /// </summary>
        public bool IsManualMember
        {
            get
            {
                return _isManualMember;
            }
            set
            {
                _isManualMember = value;
            }
        }

        /// <summary>
        /// Checks the inherited Plies comparison first and only then the properties listed below;
        /// the &amp;&amp; stops once the base check fails, so for example plies "1,2" against
        /// "-1,2" are unequal without any member field being compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj) && _comparer.Equals(this, obj as ComponentPieceMemberGeometry);
        }

        /// <summary>
        /// Builds the hash in two stages so that it covers the same values Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            // The base hash covers Plies only and is built with a seed of 0.
            var baseHash = base.GetHashCode();
            // That base hash becomes the seed for this class's builder, so a change in Plies or in
            // any property listed below feeds into the final value.
            return _comparer.GetHashCode(this, baseHash);
        }
        
        /// <summary>
        /// One entry per property declared in this class; together with Plies from the base, these
        /// are the only values Equals and GetHashCode see, so a new field left out of this list has
        /// no effect on equality or hashing. Being static, the builder is created once for the type
        /// and shared by all instances.
        /// </summary>
        private static readonly EqualityBuilder<ComponentPieceMemberGeometry> _comparer =
            new EqualityBuilder<ComponentPieceMemberGeometry>()
                .With(p => p.PieceGrade)
                .With(p => p.PieceWidth)
                .With(p => p.BevelEnd1Angle1)
                .With(p => p.BevelEnd1Angle2)
                .With(p => p.BevelEnd2Angle1)
                .With(p => p.BevelEnd2Angle2)
                .With(p => p.BevelEnd1Offset1)
                .With(p => p.BevelEnd1Offset2)
                .With(p => p.BevelEnd2Offset1)
                .With(p => p.BevelEnd2Offset2)
                .With(p => p.BevelEnd1Type)
                .With(p => p.BevelEnd2Type)
                .With(p => p.OverallLength)
                .With(p => p.CenterLineLength)
                .With(p => p.SequentialNumber)
                .With(p => p.MemberType)
                .With(p => p.Orientation)
                .With(p => p.VerticesTotalQty)
                .With(p => p.VerticesFirstEnd)
                .With(p => p.PieceQty)
                .With(p => p.Structural)
                .With(p => p.Existing)
                .With(p => p.Scab)
                .With(p => p.TurboLeft)
                .With(p => p.TurboRight)
                .With(p => p.NominalPieceWidth)
                .With(p => p.NominalPieceDepth)
                .With(p => p.PieceDepth)
                .With(p => p.HasReductions)
                .With(p => p.IsManualMember);
    }
}
