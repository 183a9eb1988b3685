/*
 * Carries the measurements for one hanger member as an XmlDatabaseObject. These are an index, a
 * metal thickness, minimum and maximum values for thickness, depth, slope and skew, a bearing area
 * and the Guid of a condition expression. The properties store and return values with no checks,
 * and DataEquals compares two members field by field.
 */
namespace LormeNix.ConnectionDesign.Data {
    using System;
    using LormeNix.ConnectionDesign.XmlDatabase;
    using LormeNix.Geometry.Utilities;

    public class HangerMember : XmlDatabaseObject {

        #region Constants and Fields

        private int _memberIndex;

        private float _metalThickness;
        /// <summary>
        /// Each Min/Max pair is stored independently; nothing here keeps a Min value at or below
        /// its Max.
        /// </summary>
        private float _minThickness;
        private float _maxThickness;
        private float _minDepth;
        private float _maxDepth;
        private float _minSlope;
        private float _maxSlope;
        private float _minSkew;
        private float _maxSkew;
        private float _bearingArea;

        /// <summary>
        /// Holds Guid.Empty until a condition expression id is assigned.
        /// </summary>
        private Guid _conditionExpressionId = Guid.Empty;

        #endregion Constants and Fields

        #region Public Properties

        /// <summary>
        /// Stored as given. DataEquals includes it, so two members with identical measurements but
        /// different indexes are not data-equal.
        /// </summary>
        public int MemberIndex {
            get {
                return this._memberIndex;
            }
            set {
                this._memberIndex = value;
            }
        }

        public float MetalThickness {
            get {
                return this._metalThickness;
            }
            set {
                this._metalThickness = value;
            }
        }

        public float MinThickness {
            get {
                return this._minThickness;
            }
            set {
                this._minThickness = value;
            }
        }

        public float MaxThickness {
            get {
                return this._maxThickness;
            }
            set {
                this._maxThickness = value;
            }
        }

        public float MinDepth {
            get {
                return this._minDepth;
            }
            set {
                this._minDepth = value;
            }
        }

        public float MaxDepth {
            get {
                return this._maxDepth;
            }
            set {
                this._maxDepth = value;
            }
        }

        public float MinSlope {
            get {
                return this._minSlope;
            }
            set {
                this._minSlope = value;
            }
        }

        public float MaxSlope {
            get {
                return this._maxSlope;
            }
            set {
                this._maxSlope = value;
            }
        }

        public float MinSkew {
            get {
                return this._minSkew;
            }
            set {
                this._minSkew = value;
            }
        }

        public float MaxSkew {
            get {
                return this._maxSkew;
            }
            set {
                this._maxSkew = value;
            }
        }

        public float BearingArea {
            get {
                return this._bearingArea;
            }
            set {
                this._bearingArea = value;
            }
        }

        public Guid ConditionExpressionId {
            get {
                return this._conditionExpressionId;
            }
            set {
                this._conditionExpressionId = value;
            }
        }

        #endregion Public Properties
        #region Public Methods

        #region HangerMember Methods

        /// <summary>
        /// Returns true only when obj has exactly this runtime type and all twelve fields match.
        /// Floats go through float.Equals with no tolerance, so 0.1f and 0.1000001f differ, while
        /// two NaN values count as equal, unlike with ==.
        /// </summary>
        public override bool DataEquals(Object obj)
        {
            if((object) this == null || obj == null) {
                return false;
            }

            // An exact type check, so an instance of a class derived from HangerMember never
            // equals a plain HangerMember, in either direction.
            if(this.GetType() != obj.GetType()) {
                return false;
            }

            HangerMember member = (HangerMember) obj;
            // Every nested test must pass to reach the true return; the first mismatch falls
            // through to the false at the end.
            if(this.MemberIndex.Equals(member.MemberIndex)) {
                if(this.MetalThickness.Equals(member.MetalThickness)) {
                    if(this.MinThickness.Equals(member.MinThickness)) {
                        if(this.MaxThickness.Equals(member.MaxThickness)) {
                            if(this.MinDepth.Equals(member.MinDepth)) {
                                if(this.MaxDepth.Equals(member.MaxDepth)) {
                                    if(this.MinSlope.Equals(member.MinSlope)) {
                                        if(this.MaxSlope.Equals(member.MaxSlope)) {
                                            if(this.MinSkew.Equals(member.MinSkew)) {
                                                if(this.MaxSkew.Equals(member.MaxSkew)) {
                                                    if(this.BearingArea.Equals(member.BearingArea)) {
                                                        // Compared by value, so two separately created Guids
                                                        // holding the same value match.
                                                        if(ConditionExpressionId.Equals(member.ConditionExpressionId))
                                                        {
                                                            return true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        #endregion HangerMember Methods

        #endregion Public Methods
    }
}
