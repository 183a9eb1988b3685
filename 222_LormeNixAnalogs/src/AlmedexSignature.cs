/*
 * Holds a fixed set of truss values (name, int counts, long values, girder method and float
 * dimensions) compared field by field to decide whether two states of a truss differ. Equals
 * treats signatures as equal only when their runtime types match and all sixteen fields match
 * exactly, and the == operator builds on it with null handling. Copy updates an existing signature
 * in place, which the analog model relies on to keep its signature object, while Clone is a
 * MemberwiseClone of these fields.
 */
using System;
using LormeNix.Defaults;

namespace LormeNix.Analogs
{
    /// <summary>
    /// Signatures identify changes to a truss that mandate re-running of analysis and design.
    /// Any change in a signature member will be reflected in the signature. THis class is
    /// provided as an interim measure to facilitate the migration from the existing system
    /// to a more modern architecture.
    /// </summary>
    [Serializable]
    public abstract class AlmedexSignature : ICloneable
    {
        #region Constructor(s)
        public AlmedexSignature()
        {
            Initialize();
        }

        #endregion

        #region Initializers

        public virtual void Initialize()
        {
            // Sets an empty name, zero for every number and None for girder; Clear simply reruns
            // this, so a cleared signature equals a newly constructed one of the same type.
            trussName = "";
            woodMembers = 0;
            structurals = 0;
            facets = 0;
            bearing = 0;
            memberTypes = 0;
            memberEndCuts = 0;
            memberPointPositions = 0;
            platingWedges = 0;
            girder = GirderLoadingMethod.None;
            overallLength = 0;
            spacing = 0;
            leftOverhang = 0;
            rightOverhang = 0;
            topPitch = 0;
            botPitch = 0;
        }
        #endregion

        #region Private Fields

        private string _trussName;
        private int _woodMembers;
        private int _structurals;
        private long _facets;
        private long _bearing;
        private long _memberTypes;
        private long _memberEndCuts;
        private long _memberPointPositions;
        private long _platingWedges;
        private GirderLoadingMethod _girder;
        private float _overallLength;
        private float _spacing;
        private float _leftOverhang;
        private float _rightOverhang;
        private float _topPitch;
        private float _botPitch;
        #endregion

        #region Properties
        public string trussName
        {
            get { return _trussName; }
            set { _trussName = value; }
        }

        public int woodMembers
        {
            get { return _woodMembers; }
            set { _woodMembers = value; }
        }

        public int structurals
        {
            get { return _structurals; }
            set { _structurals = value; }
        }

        public long facets
        {
            get { return _facets; }
            set { _facets = value; }
        }

        public long bearing
        {
            get { return _bearing; }
            set { _bearing = value; }
        }

        public long memberTypes
        {
            get { return _memberTypes; }
            set { _memberTypes = value; }
        }

        public long memberEndCuts
        {
            get { return _memberEndCuts; }
            set { _memberEndCuts = value; }
        }

        public long memberPointPositions
        {
            get { return _memberPointPositions; }
            set { _memberPointPositions = value; }
        }

        public long platingWedges
        {
            get { return _platingWedges; }
            set { _platingWedges = value; }
        }

        public GirderLoadingMethod girder
        {
            get { return _girder; }
            set { _girder = value; }
        }

        public float overallLength
        {
            get { return _overallLength; }
            set { _overallLength = value; }
        }

        public float spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        public float leftOverhang
        {
            get { return _leftOverhang; }
            set { _leftOverhang = value; }
        }

        public float rightOverhang
        {
            get { return _rightOverhang; }
            set { _rightOverhang = value; }
        }

        public float topPitch
        {
            get { return _topPitch; }
            set { _topPitch = value; }
        }

        public float botPitch
        {
            get { return _botPitch; }
            set { _botPitch = value; }
        }
        #endregion

        #region Public Operators

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Comparing runtime types means two different derived signature classes are never
            // equal, even with identical field values.
            if (obj == null || GetType() != obj.GetType())
                return (false);

            AlmedexSignature sig = (AlmedexSignature)obj;

            // String comparison is ordinal and case-sensitive, and float comparison is exact: an
            // overallLength of 120 versus 120.0001 counts as a change, and a NaN in any float
            // field makes the signature unequal even to itself.
            if ((this.trussName != sig.trussName) ||
                (this.woodMembers != sig.woodMembers) ||
                (this.structurals != sig.structurals) ||
                (this.facets != sig.facets) ||
                (this.bearing != sig.bearing) ||
                (this.memberTypes != sig.memberTypes) ||
                (this.memberEndCuts != sig.memberEndCuts) ||
                (this.memberPointPositions != sig.memberPointPositions) ||
                (this.platingWedges != sig.platingWedges) ||
                (this.girder != sig.girder) ||
                (this.overallLength != sig.overallLength) ||
                (this.spacing != sig.spacing) ||
                (this.leftOverhang != sig.leftOverhang) ||
                (this.rightOverhang != sig.rightOverhang) ||
                (this.topPitch != sig.topPitch) ||
                (this.botPitch != sig.botPitch))
                return (false);

            return (true);
        }

        public virtual void Clear()
        {
            // Same as Initialize; derived classes that override Initialize also change what Clear
            // resets.
            Initialize();
        }

        public static bool operator ==(AlmedexSignature signature1, AlmedexSignature signature2)
        {
            // Uses is null rather than == so the check does not recurse into this operator; two
            // nulls are equal, one null is not.
            if (signature1 is null && signature2 is null)
                return true;
            if (signature1 is null || signature2 is null)
                return false;
            return (signature1.Equals(signature2));
        }

        public static bool operator !=(AlmedexSignature signature1, AlmedexSignature signature2)
        {
            // Defined as the negation of == so the two operators always agree.
            return !(signature1 == signature2);
        }

        public virtual object Clone()
        {
            // MemberwiseClone returns a new object of the same runtime type with the same field
            // values, so the clone compares equal to this signature unless a float field is NaN.
            return MemberwiseClone();
        }

        public virtual void Copy(AlmedexSignature from)
        {
            // A null or self copy is ignored; otherwise all sixteen fields are overwritten while
            // this object keeps its identity, so other holders of it see the new values.
            if (from == null || this == from)
                return;

            this.trussName = from.trussName;
            this.woodMembers = from.woodMembers;
            this.structurals = from.structurals;
            this.facets = from.facets;
            this.bearing = from.bearing;
            this.memberTypes = from.memberTypes;
            this.memberEndCuts = from.memberEndCuts;
            this.memberPointPositions = from.memberPointPositions;
            this.platingWedges = from.platingWedges;
            this.girder = from.girder;
            this.overallLength = from.overallLength;
            this.spacing = from.spacing;
            this.leftOverhang = from.leftOverhang;
            this.rightOverhang = from.rightOverhang;
            this.topPitch = from.topPitch;
            this.botPitch = from.botPitch;
        }

        #endregion
    }
}
