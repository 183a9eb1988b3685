/*
 * Holds the per-end data of a detail record: bearing, ribbon and seat-cut values, a file name and
 * an owned Overhang. The constructor calls the virtual Initialize to set defaults, which always
 * creates a fresh Overhang. Copy overwrites this instance in place and copies into the existing
 * Overhang. Clone duplicates the object with MemberwiseClone and then gives the copy its own
 * Overhang, so editing one end never changes the other's overhang.
 */
using System;
using LormeNix.Defaults.Interfaces;
using LormeNix.Persistence.Utilities;


namespace LormeNix.Defaults
{
    #region DetailInfo object
    /// <summary>
    /// This class is the ability information model object.
    /// This object IS serializeable!
    /// </summary>
    [Serializable]  // IMPORTANT
    public class DetailInfo : IDetailInfo, ICloneable
    {
        #region Private members

        /// <summary>
        /// Owned by this end. Copy and Clone both call into it, so it must stay non-null.
        /// </summary>
        private Overhang _overhang;
        private float _bearingSize;
        private float _topRibbon;
        private float _botRibbon;
        private float _seatCut;
        private string _modFileName;
        private float _innerRibbon;
        private float _outerRibbon;
        private bool _dualRibbon;
        private bool _ribbonNotch;
        private float _ribbonNotchDepth;
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor.
        /// Sets all of the object's properties (including the sub-properties) to their default values.
        /// </summary>
        public DetailInfo()
        {
            // Initialize is virtual, so a derived override runs here before the derived
            // constructor body.
            Initialize();
        }

        /// <summary>
        /// Initializes all of the object's properties (including the sub-properties) to their
        /// default values.
        /// </summary>
        public virtual void Initialize()
        {
            // Always a new instance, even on repeated calls, so a reference to the old Overhang no
            // longer belongs to this end.
            Overhang = new Overhang();
            BearingSize = 0;
            TopRibbon = 0.0f;
            BottomRibbon = 0.0f;
            SeatCut = 0.0f;
            ModFileName = string.Empty;
            DualRibbon = false;
            InnerRibbon = 0.0f;
            OuterRibbon = 9.25f;
            RibbonNotch = false;
            RibbonNotchDepth = 3.5f;
        }

        #endregion

        //--------------------------------------------------------------------------
        #region Public properties

        public Overhang Overhang
        {
            get { return _overhang; }
            // Accepts null, but Copy and Clone then fail when they use the Overhang.
            set { _overhang = value; }
        }

        public float BearingSize
        {
            get { return _bearingSize; }
            set { _bearingSize = value; }
        }

        public float TopRibbon
        {
            get { return _topRibbon; }
            set { _topRibbon = value; }
        }

        public float BottomRibbon
        {
            get { return _botRibbon; }
            set { _botRibbon = value; }
        }

        public float SeatCut
        {
            get { return _seatCut; }
            set { _seatCut = value; }
        }

        public string ModFileName
        {
            get { return _modFileName; }
            set { _modFileName = value; }
        }

        public bool DualRibbon
        {
            get { return _dualRibbon; }
            set { _dualRibbon = value; }
        }

        public float InnerRibbon
        {
            get { return _innerRibbon; }
            set { _innerRibbon = value; }
        }

        public float OuterRibbon
        {
            get { return _outerRibbon; }
            set { _outerRibbon = value; }
        }

        public bool RibbonNotch
        {
            get { return _ribbonNotch; }
            set { _ribbonNotch = value; }
        }

        public float RibbonNotchDepth
        {
            get { return _ribbonNotchDepth; }
            set { _ribbonNotchDepth = value; }
        }
        #endregion

        //--------------------------------------------------------------------------
        #region IDetailInfo Members

        IOverhang IDetailInfo.Overhang
        {
            get { return Overhang; }
        }
        #endregion
        //--------------------------------------------------------------------------
        #region Methods

        public virtual void Copy(DetailInfo from)
        {
            // A null source or a copy onto itself leaves this object unchanged.
            if (from == null || this == from)
                return;

            BearingSize = from.BearingSize;
            TopRibbon = from.TopRibbon;
            BottomRibbon = from.BottomRibbon;
            // Reads the source's field directly; the SeatCut property adds no logic, so the value
            // matches from.SeatCut.
            SeatCut = from._seatCut;
            // Only the string reference is copied; strings cannot be changed, so sharing it is
            // harmless.
            ModFileName = from.ModFileName;
            DualRibbon = from.DualRibbon;
            InnerRibbon = from.InnerRibbon;
            OuterRibbon = from.OuterRibbon;
            RibbonNotch = from.RibbonNotch;
            RibbonNotchDepth = from.RibbonNotchDepth;

            // Copies into this end's existing Overhang instead of taking the source's, so the two
            // ends never share one.
            this.Overhang.Copy(from.Overhang);
        }
        #endregion

        //--------------------------------------------------------------------------
        #region ICloneable Members
        /// <summary>
        /// Used to get a copy of this object's information.
        /// </summary>
        /// <returns>A copy of this object</returns>
        public object Clone()
        {
            // Clone is not virtual, so a derived class cannot override it. MemberwiseClone still
            // creates the derived runtime type, which lets callers cast the result back.
            DetailInfo clonedObject = (DetailInfo)this.MemberwiseClone();
            // Uses the field directly, so a null Overhang throws here.
            clonedObject.Overhang = (Overhang)this._overhang.Clone();
            return clonedObject;
        }
        #endregion
    }

    #endregion
}
