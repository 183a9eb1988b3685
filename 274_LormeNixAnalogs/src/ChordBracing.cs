using System;
using System.Runtime.Serialization;

using LormeNix.Defaults;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Analogs
{
    /// <summary>
    /// Chord bracing contains the bracing information for the member.
    /// </summary>
    [Serializable]
    public class ChordBracingInfo : ICloneable, ISerializable
    {

        #region Member Fields

        /// <summary>
        /// Type of bracing.
        /// </summary>
        private BracingTypeFlag _braceType;
        /// <summary>
        /// Number of braced locations along the member. Note that this does not specify the 
        /// number of braces, since each location can have more than one brace attached.
        /// </summary>
        private int _nLocations;
        /// <summary>
        /// Number of braces per location.
        /// </summary>
        private int _nBracesPerLocation;
        /// <summary>
        /// Maximum unbraced length in this chord section. Only valid for chord sections not fully lateral braced.
        /// </summary>
        private float _maxUnbrLen;
        /// <summary>
        /// Brace spacing for diagonal brace
        /// </summary>
        private float _diagonalBraceSpacing;
        /// <summary>
        /// Lateral brace material
        /// </summary>
        [NonSerialized]
        private IMaterial _latBrcMat;
        /// <summary>
        /// Only this id is written out for the material; the material itself is marked
        /// NonSerialized and is looked up again when LatBrcMat is read.
        /// </summary>
        private System.Guid _latBrcMatID;
        /// <summary>
        /// True if diagonal bracing is failed
        /// </summary>
        private bool _diagonalBracingFailed;

        #endregion Member Fields

        #region Properties

        /// <summary>
        /// Type of bracing.
        /// </summary>
        public BracingTypeFlag BraceType
        {
            get
            {
                return _braceType;
            }
            set
            {
                _braceType = value;
            }

        }

        /// <summary>
        /// Number of braced locations along the member. Note that this does not specify the 
        /// number of braces, since each location can have more than one brace attached.
        /// </summary>
        public int LocationCount
        {
            get
            {
                return _nLocations;
            }
            set
            {
                _nLocations = value;
            }
        }
        /// <summary>
        /// Number of braces per location.
        /// </summary>
        public int BracesPerLocation
        {
            get
            {
                return _nBracesPerLocation;
            }
            set
            {
                _nBracesPerLocation = value;
            }
        }

        /// <summary>
        /// Maximum unbraced length in this chord section. Only valid for chord sections not fully lateral braced.
        /// </summary>
        public float MaxUnbrLen
        {
            get
            {
                return _maxUnbrLen;
            }
            set
            {
                _maxUnbrLen = value;
            }
        }

        /// <summary>
        /// Brace spacing for diagonal brace
        /// </summary>
        public float DiagonalBraceSpacing
        {
            get
            {
                return _diagonalBraceSpacing;
            }
            set
            {
                _diagonalBraceSpacing = value;
            }
        }

        /// <summary>
        /// Lat brace material
        /// </summary>
        public IMaterial LatBrcMat
        {
            get
            {
                if (_latBrcMat == null)
                {
                    // Resolves the material lazily from the stored id after deserialization; the
                    // lookup runs again on every read while the result is null.
                    _latBrcMat = MaterialDeserializeUtils.GetSerializedMaterial(_latBrcMat, _latBrcMatID);
                }
                return _latBrcMat;
            }
            set
            {
                // Keeps the id in step with the material, so null stores Guid.Empty.
                _latBrcMat = value;
                if (_latBrcMat != null)
                {
                    _latBrcMatID = _latBrcMat.Id;
                }
                else
                {
                    _latBrcMatID = Guid.Empty;
                }
            }
        }

        public Guid LatBrcMatID
        {
            get
            {
                return _latBrcMatID;
            }
        }
        /// <summary>
        /// True if diagonal bracing is failed
        /// </summary>
        public bool IsDiagonalBracingFailed
        {
            get
            {
                return _diagonalBracingFailed;
            }
            set
            {
                _diagonalBracingFailed = value;
            }
        }
        #endregion

        #region Constructor

        public ChordBracingInfo()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            BraceType = BracingTypeFlag.BT_NONE;
            LocationCount = 0;
            BracesPerLocation = 0;
            MaxUnbrLen = 0f;
            DiagonalBraceSpacing = 0f;

            LatBrcMat = null;
            IsDiagonalBracingFailed = false;
        }

        public ChordBracingInfo(SerializationInfo info, StreamingContext context)
        {
            // Defaults are set first, so fields missing from the stream keep initialized values
            // instead of type defaults.
            Initialize();

            SerializationHelper.SetFields(this, info, context);
        }


        public virtual object Clone()
        {
            // Shallow copy: a resolved material reference is shared with the clone.
            return MemberwiseClone();
        }

        /// <summary>
        /// Copy values from another ChordBraceInfo
        /// </summary>
        /// <param name="from"></param>
        public virtual void Copy(ChordBracingInfo from)
        {
            if (from == null || this == from)
                return;

            this.BraceType = from.BraceType;
            this.LocationCount = from.LocationCount;
            this.BracesPerLocation = from.BracesPerLocation;
            this.MaxUnbrLen = from.MaxUnbrLen;
            this.DiagonalBraceSpacing = from.DiagonalBraceSpacing;

            // Goes through the setter so the material id is copied along with the material.
            this.LatBrcMat = from.LatBrcMat;
            this.IsDiagonalBracingFailed = from.IsDiagonalBracingFailed;
        }

        #endregion

        #region ISerializable

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion
    }

    /// <summary>
	/// PT_Brace_Info contains the bracing information for the member.<br/>
	/// It is used by: Properties.doc and wcjnt.cpp(CheckShearBothNetAndAdjusted)
    /// </summary>
    [Serializable]
    public class ChordBracing : ICloneable, ISerializable
    {
        #region Member Fields

        private ChordBracingInfo _braceInfoPermanent;
        private ChordBracingInfo _braceInfoTemporary;
        private bool _braceAtEnd1;
        private bool _braceAtEnd2;
        private float _offsetEnd1;
        private float _offsetEnd2;

        #endregion Member Fields

        #region Properties

        /// <summary>
        /// Lazily creates an empty info, because serialization may have left this null.
        /// </summary>
        public ChordBracingInfo BraceInfoPermanent
        {
            get
            {
                if (_braceInfoPermanent == null)
                    _braceInfoPermanent = new ChordBracingInfo();
                return _braceInfoPermanent;
            }
            set
            {
                _braceInfoPermanent = value;
            }
        }

        public ChordBracingInfo BraceInfoTemporary
        {
            get
            {
                if (_braceInfoTemporary == null)
                    _braceInfoTemporary = new ChordBracingInfo();
                return _braceInfoTemporary;
            }
            set
            {
                _braceInfoTemporary = value;
            }
        }

        /// <summary>
        /// If true, this member has a brace at its end1.
        /// </summary>
        public bool BraceAtEnd1
        {
            get
            {
                return _braceAtEnd1;
            }
            set
            {
                _braceAtEnd1 = value;
            }
        }

        /// <summary>
        /// If true, this member has a brace at its end2.
        /// </summary>
        public bool BraceAtEnd2
        {
            get
            {
                return _braceAtEnd2;
            }
            set
            {
                _braceAtEnd2 = value;
            }
        }

        /// <summary>
        /// If != 0.0f then there is an offset to the end1 location of the brace
        /// </summary>
        public float OffsetEnd1
        {
            get
            {
                return _offsetEnd1;
            }
            set
            {
                _offsetEnd1 = value;
            }
        }
        /// <summary>
        /// If != 0.0f then there is an offset to the end2 location of the brace
        /// </summary>
        public float OffsetEnd2
        {
            get
            {
                return _offsetEnd2;
            }
            set
            {
                _offsetEnd2 = value;
            }
        }
        #endregion Properties

        #region Constructors

        public ChordBracing()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            BraceInfoPermanent = new ChordBracingInfo();
            BraceInfoTemporary = new ChordBracingInfo();
            BraceAtEnd1 = false;
            BraceAtEnd2 = false;
            OffsetEnd1 = 0.0f;
            OffsetEnd2 = 0.0f;
        }

        /// <summary>
        /// Deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public ChordBracing(SerializationInfo info, StreamingContext context)
        {
            // No Initialize call, so bracing infos left out of the stream stay null until a getter
            // creates them.
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Clone
        /// </summary>
        public virtual object Clone()
        {
            ChordBracing clone = (ChordBracing)this.MemberwiseClone();
            // Gives the clone its own bracing infos, so editing them does not affect the original.
            clone.BraceInfoPermanent = (ChordBracingInfo)this.BraceInfoPermanent.Clone();
            clone.BraceInfoTemporary = (ChordBracingInfo)this.BraceInfoTemporary.Clone();
            return clone;
        }

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="from"></param>
        public virtual void Copy(ChordBracing from)
        {
            if (from == null || this == from)
                return;

            this.BraceAtEnd1 = from.BraceAtEnd1;
            this.BraceAtEnd2 = from.BraceAtEnd2;
            this.OffsetEnd1 = from.OffsetEnd1;
            this.OffsetEnd2 = from.OffsetEnd2;
            // Copies into the existing infos instead of sharing the source objects.
            this.BraceInfoPermanent.Copy(from.BraceInfoPermanent);
            this.BraceInfoTemporary.Copy(from.BraceInfoTemporary);
        }


        /// <summary>
        /// Serializable
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //this optimization reduces output of 0 valued objects
            if (_braceInfoPermanent != null && _braceInfoPermanent.BraceType == BracingTypeFlag.BT_NONE)
                _braceInfoPermanent = null;

            //this optimization reduces output of 0 valued objects
            if (_braceInfoTemporary != null && _braceInfoTemporary.BraceType == BracingTypeFlag.BT_NONE)
                _braceInfoTemporary = null;

            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    }
}
