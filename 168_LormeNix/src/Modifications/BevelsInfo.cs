using System;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Parts;

namespace LormeNix.Modifications
{
    /// <summary>
    /// Bevel info
    /// </summary>
    [Serializable]
    public class BevelsInfo : ICloneable
    {
        /// <summary>
        /// Bevel settings for one chord end; angles of -1 mean not set.
        /// </summary>
        private MitreChordType _chordType;
        private BevelType _bevelType;
        private MitreFace2 _mitreFace;
        private int _whichEnd;
        private Point2D _locationPoint;
        private float _angle;
        private float _frontAngle;
        private float _backAngle;
        private bool _hasLongBevel;
        private Point2D _startPointLoc;
        private Point2D _endPointLoc;

        private MitreLong _longBevel;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BevelsInfo()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            _chordType = MitreChordType.Both;
            _bevelType = BevelType.Square;
            _mitreFace = MitreFace2.Back;
            _whichEnd = 0;
            _locationPoint = new Point2D(0, 0);
            // -1 marks the angle as not set.
            _angle = -1.0f;
            _frontAngle = -1.0f;
            _backAngle = -1.0f;
            _hasLongBevel = false;
            _startPointLoc = new Point2D(0, 0);
            _endPointLoc = new Point2D(0, 0);
            _longBevel = new MitreLong();
        }

        /// <summary>
        /// Gets or sets the chord type.
        /// </summary>
        public MitreChordType ChordType
        {
            set { _chordType = value; }
            get { return _chordType; }
        }
        /// <summary>
        /// Gets or sets the bevel type.
        /// </summary>
        public BevelType BevelType
        {
            set { _bevelType = value; }
            get { return _bevelType; }
        }

        /// <summary>
        /// Gets or sets the mitre face.
        /// </summary>
        public MitreFace2 MitreFace
        {
            set { _mitreFace = value; }
            get { return _mitreFace; }
        }
        /// <summary>
        /// Gets or sets which end.
        /// </summary>
        public int WhichEnd
        {
            set { _whichEnd = value; }
            get { return _whichEnd; }
        }
        /// <summary>
        /// Gets or sets the location point.
        /// </summary>
        public Point2D LocationPoint
        {
            set { _locationPoint = value; }
            get { return _locationPoint; }
        }
        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        public float Angle
        {
            set { _angle = value; }
            get { return _angle; }
        }
        /// <summary>
        /// Gets or sets the front angle.
        /// </summary>
        public float FrontAngle
        {
            set { _frontAngle = value; }
            get { return _frontAngle; }
        }
        /// <summary>
        /// Gets or sets the back angle.
        /// </summary>
        public float BackAngle
        {
            set { _backAngle = value; }
            get { return _backAngle; }
        }
     
        /// <summary>
        /// Gets or sets whether there is a long bevel.
        /// </summary>
        public bool HasLongBevel
        {
            set { _hasLongBevel = value; }
            get { return _hasLongBevel; }
        }
        /// <summary>
        /// Gets or sets the start point location.
        /// </summary>
        public Point2D StartPointLoc
        {
            set { _startPointLoc = value; }
            get { return _startPointLoc; }
        }
        /// <summary>
        /// Gets or sets the end point location.
        /// </summary>
        public Point2D EndPointLoc
        {
            set { _endPointLoc = value; }
            get { return _endPointLoc; }
        }
        /// <summary>
        /// Gets or sets the long bevel.
        /// </summary>
        public MitreLong LongBevel
        {
            set { _longBevel = value; }
            get { return _longBevel; }
        }

        /// <summary>
        /// This copy constructor effectively mimics a true value copy
        /// as compared to a shallow copy.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // Value fields are already copied by MemberwiseClone; only LongBevel needs its own
            // clone.
            BevelsInfo retObj = (BevelsInfo)this.MemberwiseClone();
            retObj.ChordType = this.ChordType;
            retObj.BevelType = this.BevelType;
            retObj.MitreFace = this.MitreFace;
            retObj.WhichEnd = this.WhichEnd;
            retObj.LocationPoint = this.LocationPoint;
            retObj.Angle = this.Angle;
            retObj.FrontAngle = this.FrontAngle;
            retObj.BackAngle = this.BackAngle;
            retObj.HasLongBevel = this.HasLongBevel;
            retObj.StartPointLoc = this.StartPointLoc;
            retObj.EndPointLoc = this.EndPointLoc;
            // Throws if LongBevel was set to null.
            retObj.LongBevel = (MitreLong)this.LongBevel.Clone();

            return retObj;
        }
        public virtual void Copy(BevelsInfo from)
        {
            if (from == null || this == from)
                return;

            ChordType = from.ChordType;
            BevelType = from.BevelType;
            MitreFace = from.MitreFace;
            WhichEnd = from.WhichEnd;
            LocationPoint = from.LocationPoint;
            Angle = from.Angle;
            FrontAngle = from.FrontAngle;
            BackAngle = from.BackAngle;
            HasLongBevel = from.HasLongBevel;
            StartPointLoc = from.StartPointLoc;
            EndPointLoc = from.EndPointLoc;
            // Clones the source long bevel so the two objects do not share it; throws if it is
            // null.
            LongBevel = (MitreLong)from.LongBevel.Clone();
        }
    }
}
