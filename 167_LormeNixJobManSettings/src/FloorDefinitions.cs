/*
 * Keeps floor truss settings: web lengths, gaps, block and strongback sizes, chord hold-backs,
 * trim and cut options, and the material used for blocks. It implements ISerializable with a
 * field-based pair: GetObjectData writes through SerializationHelper.GetFieldData, and the (info,
 * context) constructor runs Initialize and then SerializationHelper.SetFields. The block material
 * is held as an object reference plus its Guid, and the getter looks the object up again from the
 * Guid when the reference is null. Clone gives the copy its own alternate web length array, and
 * Copy overwrites every setting, setting name and flags included.
 */
namespace LormeNix.JobManSettings
{
    using System;
    using System.Runtime.Serialization;
    using LormeNix.DisplayProperties;
    using LormeNix.Foundation.Utilities.Serialization;
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using LormeNix.Modifications;
    using LormeNix.Orders;
    using LormeNix.Utilities;

    [Serializable]
    public class FloorDefinitions : ISettingsPluginProperties, IPersistedProperties, ICloneable, ISerializable
    {
        /// <summary>
        /// Fixed size of the alternate web length array; Initialize, Clone and Copy each loop
        /// exactly this many times.
        /// </summary>
        public const int FloorAltWebLengthsCount = 4;

        private float _floorWebLength;
        private float _strongbackDist;
        private float _strongbackBlockSize;
        private bool _sBVertFromBC;
        private float _gapDistance;
        private int _blockTopOrBot;
        private float _bCHoldBack;
        /// <summary>
        /// Marked NonSerialized; _blockMaterialID identifies the material, and BlockMaterial
        /// reloads this reference from that id when it is null.
        /// </summary>
        [NonSerialized]
        private IMaterial _blockMaterial;
        private Guid _blockMaterialID;
        private ThreeWebJointLocation _3WebJoint;
        private bool _fieldCut;
        private float _fieldCutGap;
        private bool _contBC;
        private bool _cutTC;
        private int _trimEndLength;
        private TrimEndType _trimEndType;
        private bool _cutChordToFirstWeb;
        private bool _webToBearing;
        private float _lowerBottomChordHoldBack;
        private float _shortBottomChordLength;
        /// <summary>
        /// Setting flags and name are marked NonSerialized, yet Initialize and Copy both assign
        /// them.
        /// </summary>
        [NonSerialized]
        private PersistedPropertiesFlags _settingFlags;
        [NonSerialized]
        private string _settingName;
        /// <summary>
        /// Field initializers run before every constructor body, so this array exists when
        /// Initialize writes its four entries.
        /// </summary>
        private float[] _floorAltWebLengths = new float[FloorAltWebLengthsCount];

        #region FloorDefinitions Implementation

        public float FloorWebLength
        {
            get { return _floorWebLength; }
            set { _floorWebLength = value; }
        }

        public float GapDistance
        {
            get { return _gapDistance; }
            set { _gapDistance = value; }
        }

        public int BlockTopOrBot
        {
            get { return _blockTopOrBot; }
            set { _blockTopOrBot = value; }
        }

        public float BCHoldBack        
        {
            get { return _bCHoldBack; }
            set { _bCHoldBack = value; }
        }

        public IMaterial BlockMaterial
        {
            get
            {
                // While the cached material is null, each read calls
                // MaterialDeserializeUtils.GetSerializedMaterial with the stored id; if that
                // returns null, the next read tries again.
                if (this._blockMaterial == null) 
                {
                    this._blockMaterial = MaterialDeserializeUtils.GetSerializedMaterial(this._blockMaterial, this._blockMaterialID);
                }
                return this._blockMaterial;
            }
            set
            {
                this._blockMaterial = value;
                // Keeps the id in step with the object: assigning a material stores its Id, and
                // assigning null stores Guid.Empty.
                if (this._blockMaterial != null)
                {
                    this._blockMaterialID = this._blockMaterial.Id;
                }
                else
                {
                    this._blockMaterialID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Read-only; within this class the id is written only by the BlockMaterial setter.
        /// </summary>
        public Guid BlockMaterialID
        {
            get { return this._blockMaterialID; }
        }

        public ThreeWebJointLocation ThreeWebJoint
        {
            get { return _3WebJoint; }
            set { _3WebJoint = value; }
        }

        public float StrongbackDist
        {
            get { return _strongbackDist; }
            set { _strongbackDist = value; }
        }

        public bool FieldCut
        {
            get { return _fieldCut; }
            set { _fieldCut = value; }
        }

        public float FieldCutGap
        {
            get { return _fieldCutGap; }
            set { _fieldCutGap = value; }
        }

        public bool ContBC
        {
            get { return _contBC; }
            set { _contBC = value; }
        }

        public bool CutTC
        {
            get { return _cutTC; }
            set { _cutTC = value; }
        }

        public float StrongbackBlockSize
        {
            get { return _strongbackBlockSize; }
            set { _strongbackBlockSize = value; }
        }

        public bool SBVertFromBC
        {
            get { return this._sBVertFromBC; }
            set { this._sBVertFromBC = value; }
        }

        public int TrimEndLength
        {
            get { return _trimEndLength; }
            set { _trimEndLength = value; }
        }

        public TrimEndType TrimEndType
        {
            get { return _trimEndType; }
            set { _trimEndType = value; }
        }

        public bool CutChordToFirstWeb
        {
            get { return _cutChordToFirstWeb; }
            set { _cutChordToFirstWeb = value; }
        }

        public bool WebToBearing
        {
            get { return this._webToBearing; }
            set { this._webToBearing = value; }
        }

        public float LowerBottomChordHoldBack
        {
            get
            { 
                return this._lowerBottomChordHoldBack;
            }
            set
            {
                this._lowerBottomChordHoldBack = value;
            }
        }

        public float ShortBottomChordLength
        {
            get
            { 
                return this._shortBottomChordLength;
            }
            set
            {
                this._shortBottomChordLength = value;
            }
        }

        #endregion
        /// <summary>
        /// Initialize and Copy use indexes 0 to 3, so an array assigned here needs at least
        /// FloorAltWebLengthsCount entries or those loops throw IndexOutOfRangeException.
        /// </summary>
        public float[] FloorAltWebLengths
        {
            get { return this._floorAltWebLengths; }
            set { this._floorAltWebLengths = value; }
        }

        #region ISerializable Members

        public FloorDefinitions()
        {
            this.Initialize();
        }

        /// <summary>
        /// Resets every setting, mostly to zero or false, with these exceptions: ThreeWebJoint is
        /// Top, TrimEndType is None, LowerBottomChordHoldBack is 6 and ShortBottomChordLength is
        /// 16.
        /// </summary>
        public virtual void Initialize()
        {
            FloorWebLength = 0.0f;
            for (int i = 0; i < FloorAltWebLengthsCount; ++i)
            {
                FloorAltWebLengths[i] = 0.0f;
            }
            GapDistance = 0.0f;
            BlockTopOrBot = 0;
            BCHoldBack = 0.0f;
            // Goes through the setter, so the stored id is cleared to Guid.Empty as well.
            BlockMaterial = null;
            ThreeWebJoint = ThreeWebJointLocation.Top;
            StrongbackDist = 0.0f;
            FieldCut = false;
            FieldCutGap = 0.0f;
            ContBC = false;
            CutTC = false;
            StrongbackBlockSize = 0.0f;
            this.SBVertFromBC = false;
            TrimEndLength = 0;
            TrimEndType = TrimEndType.None;
            CutChordToFirstWeb = false;
            WebToBearing = false;
            SettingFlags = PersistedPropertiesFlags.None;
            SettingName = string.Empty;
            LowerBottomChordHoldBack = 6.0f;
            ShortBottomChordLength = 16.0f;
        }

        public FloorDefinitions(SerializationInfo info, StreamingContext context)
        {
            // Defaults are in place before SerializationHelper.SetFields runs, and Initialize has
            // cleared the cached material, so BlockMaterial later resolves from whatever id is
            // then stored.
            this.Initialize();
            SerializationHelper.SetFields(this, info, context);
        }
        #endregion //ISerializable Members

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone copies every value and shares the block material reference; only the
        /// alternate web length array is replaced with a separate copy of its four values.
        /// </summary>
        public virtual object Clone()
        {
            FloorDefinitions inst = (FloorDefinitions)this.MemberwiseClone();
            inst._floorAltWebLengths = new float[FloorAltWebLengthsCount];
            for (int i = 0; i < FloorAltWebLengthsCount; ++i)
            {
                inst.FloorAltWebLengths[i] = this._floorAltWebLengths[i];
            }
            return inst;
        }

        /// <summary>
        /// Copies the four alternate lengths into this object's existing array rather than taking
        /// the source's array, so the two objects keep separate arrays; a null source or self-copy
        /// returns at once.
        /// </summary>
        public virtual void Copy(FloorDefinitions from)
        {
            if (from == null || (object)this == (object)from)
            {
                return;
            }

            FloorWebLength = from.FloorWebLength;
            for (int i = 0; i < FloorAltWebLengthsCount; ++i)
            {
                FloorAltWebLengths[i] = from.FloorAltWebLengths[i];
            }
            GapDistance = from.GapDistance;
            BlockTopOrBot = from.BlockTopOrBot;
            BCHoldBack = from.BCHoldBack;
            // Reading from.BlockMaterial can trigger the source's lazy lookup, and the setter here
            // then stores the matching id.
            BlockMaterial = from.BlockMaterial;
            ThreeWebJoint = from.ThreeWebJoint;
            StrongbackDist = from.StrongbackDist;
            FieldCut = from.FieldCut;
            FieldCutGap = from.FieldCutGap;
            ContBC = from.ContBC;
            CutTC = from.CutTC;
            StrongbackBlockSize = from.StrongbackBlockSize;
            this.SBVertFromBC = from.SBVertFromBC;
            TrimEndLength = from.TrimEndLength;
            TrimEndType = from.TrimEndType;
            CutChordToFirstWeb = from.CutChordToFirstWeb;
            SettingFlags = from.SettingFlags;
            SettingName = from.SettingName;
            WebToBearing = from.WebToBearing;
            LowerBottomChordHoldBack = from.LowerBottomChordHoldBack;
            ShortBottomChordLength = from.ShortBottomChordLength;
    }

        #endregion //ICloneable Members

        #region IPersistedProperties Members

        public PersistedPropertiesFlags SettingFlags
        {
            get { return this._settingFlags; }
            set { this._settingFlags = value; }
        }

        public string SettingName
        {
            get { return this._settingName; }
            set { this._settingName = value; }
        }

        #endregion //IPersistedProperties Members

        /// <summary>
        /// The explicit interface member forwards to the protected virtual method so derived
        /// classes can override what is written.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
           GetObjectData(info, context);
        }

        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
              SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
