using System;
using System.Runtime.Serialization;

using LormeNix.Defaults;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Analogs
{
	/// <summary>
	/// PB_Brace_Info: Holds brace information for a panel.
    /// Represents the largest shear of the two Analogs in the panel.
    /// This structure is stored as part of MemberPanel.
    /// This structure is an endpoint of a linked list of structure (see BP_BRACE_INFO)
    /// with attributes that are applied to a panel or the diagonals
    /// of a panel. The previous structure defines the attributes of the
    /// chords; (brace size), and the data for the diagonals is stored
    /// in this strucure.
    /// NOTE: The terms "diag" and "horiz" are related to the coordinate system not the orientation of the piece it's wrong to switch them.
	/// </summary>
    [Serializable]
    public class PanelBracing : ICloneable, ISerializable
    {
        #region Member Fields

        /// <summary>
        /// type of lateral diagonal brace
        /// </summary>
        private BracingTypeFlag _brType;
        /// <summary>
        /// type of lateral diagonal brace
        /// </summary>
        private BracingTypeFlag _brTypeManuallySelectedByUser;
        /// <summary>
        /// represents the number of braces used to brace the panel.
        /// </summary>
        private int _nBracesUsed;
        /// <summary>
        /// Length of longest diagonal eliminator (out of the two diagonals)
        /// </summary>
        private float _eliminatorLength;
        /// <summary>
        /// diag brace top chord connection material type
        /// This member is included in case the brace is a T_I type bracing.
        /// </summary>
        [NonSerialized]
        private IMaterial _t_I_Material;
        /// <summary>
        /// Only the id is serialized; T_I_Material is resolved from it lazily.
        /// </summary>
        private Guid _t_I_MaterialID;
        /// <summary>
        /// Longest unbraced length in a panel.  This is provided to the user for use in custom lateral bracing calculations,
        /// meaningful also as an indicator of the severity of the diaphram effect.
        /// </summary>
        private float _maxUnbrLen;
        /// <summary>
        /// Brace spacing for diagonal brace
        /// </summary>
        private float _diagonalBraceSpacing;
         /// <summary>
        /// True if diagonal bracing is failed
        /// </summary>
        private bool _isDiagonalBracingFailed;
        /// <summary>
        /// Cumulative force
        /// </summary>
        private float _cumulativeForce;
        /// <summary>
        /// Lateral brace material
        /// </summary>
        [NonSerialized]
        private IMaterial _latBrcMat;
        private Guid _latBrcMatID;

        #endregion Member Fields

        #region Properties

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
        /// True if diagonal bracing is failed
        /// </summary>
        public bool IsDiagonalBracingFailed
        {
            get
            {
                return _isDiagonalBracingFailed;
            }
            set
            {
                _isDiagonalBracingFailed = value;
            }
        }

        public float CumulativeForce
        {
            get { return _cumulativeForce; }
            set { _cumulativeForce = value; }
        }

        /// <summary>
        /// Lateral brace material
        /// </summary>
        public IMaterial LatBrcMat
        {
            get
            {
                if (_latBrcMat == null)
                {
                    // This lookup runs even when the id is Guid.Empty, unlike T_I_Material, which
                    // skips it.
                    _latBrcMat = MaterialDeserializeUtils.GetSerializedMaterial(_latBrcMat, _latBrcMatID);
                }
                return _latBrcMat;
            }
            set
            {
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
        /// Type of lateral diagonal bracing.
        /// </summary>
        public BracingTypeFlag BrType
        {
            get { return _brType; }
            set { _brType = value; }
        }

        public BracingTypeFlag BrTypeManuallySelectedByUser
        {
            get { return _brTypeManuallySelectedByUser; }
            set { _brTypeManuallySelectedByUser = value; }
        }

        /// <summary>
        /// If 0 no braces are needed. If the MIN(both diagonals) >=0 nBracesUsed= 1
        /// else nBracesUsed set to whichever diagonal has the most braces, except
        /// ELIMINATOR brace is not counted. Only if both diags requre 0 braces is 
        /// nBracesUsed set to 0.
        /// </summary>
        public int NumberOfBracesUsed
        {
            get { return _nBracesUsed; }
            set { _nBracesUsed = value; }
        }

        /// <summary>
        /// Length of longest diagonal eliminator (out of the two diagonals).
        /// </summary>
        public float EliminatorLength
        {
            get { return _eliminatorLength; }
            set { _eliminatorLength = value; }
        }

        /// <summary>
        /// Brace member material type. This property is included in case the brace is a T_I type bracing.
        /// </summary>
        public IMaterial T_I_Material
        {
            get 
            {
                // The lookup is skipped for an empty id, and a result that is not an
                // IMemberMaterial is stored as null.
                if (_t_I_Material == null && _t_I_MaterialID != Guid.Empty)
                {
                    _t_I_Material = MaterialDeserializeUtils.GetSerializedMaterial(_t_I_Material, _t_I_MaterialID) as IMemberMaterial;
                }
                return _t_I_Material;
            }
            set 
            {
                _t_I_Material = value;
                if (_t_I_Material != null)
                {
                    _t_I_MaterialID = _t_I_Material.Id;
                }
                else
                {
                    _t_I_MaterialID = Guid.Empty;
                }
            }
        }

        public Guid T_I_MaterialID
        {
            get
            {
                return _t_I_MaterialID;
            }
        }

        /// <summary>
        /// Longest unbraced length in a panel. Only valid for red diagonal (non lateral fully braced).
        /// </summary>
        public float MaxUnbrLen
        {
            get { return _maxUnbrLen; }
            set { _maxUnbrLen = value; }
        }

        #endregion Properties

        #region Constructor

        public PanelBracing()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            BrType = BracingTypeFlag.BT_NONE;
            BrTypeManuallySelectedByUser = BracingTypeFlag.BT_NONE;
            NumberOfBracesUsed = 0;
            EliminatorLength = 0.0f;
            T_I_Material = null;
            MaxUnbrLen = 0.0f;
            DiagonalBraceSpacing = 0.0f;
            IsDiagonalBracingFailed = false;
            // Writes the field directly; CumulativeForce has no side effects, so the result is the
            // same.
            _cumulativeForce = 0.0f;
            LatBrcMat = null;
        }

        public PanelBracing(SerializationInfo info, StreamingContext context)
        {
            // Defaults first, then any serialized fields on top of them.
            Initialize();
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Clone
        /// </summary>
        public virtual object Clone()
        {
            // Shallow copy: resolved material references are shared with the clone.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="from"></param>
        public virtual void Copy(PanelBracing from)
        {
            if (from == null || this == from)
                return;

            this.BrType = from.BrType;
            this.BrTypeManuallySelectedByUser = from.BrTypeManuallySelectedByUser;
            this.NumberOfBracesUsed = from.NumberOfBracesUsed;
            this.EliminatorLength = from.EliminatorLength;
            // Material setters also copy the matching ids.
            this.T_I_Material = from.T_I_Material;
            this.MaxUnbrLen = from.MaxUnbrLen;
            this.DiagonalBraceSpacing = from.DiagonalBraceSpacing;
            this.IsDiagonalBracingFailed = from.IsDiagonalBracingFailed;
            this._cumulativeForce = from._cumulativeForce;
            this.LatBrcMat = from.LatBrcMat;
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Serializable
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    }
}
