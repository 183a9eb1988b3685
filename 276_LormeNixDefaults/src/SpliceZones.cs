/*
 * Holds splice settings as plain mutable objects: AreaZone keeps two integers, PanelZone groups
 * three AreaZones with a flag, SpliceZones groups three PanelZones with four flags and a float
 * tolerance, and Algorithm keeps two enum choices and five flags. Each class resets itself in
 * Initialize from its default constructor. Clone gives an independent copy, and Copy overwrites an
 * existing instance in place, copying nested objects member by member so references held elsewhere
 * still see the new values. Of these classes only PanelZone implements ISerializable: it hands
 * zones whose two values are both zero to the helper as null and rebuilds missing zones when they
 * are read.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Every field is a value type, so MemberwiseClone in Clone yields a fully independent copy.
    /// </summary>
    [Serializable]
    public class AreaZone : System.ICloneable
    {
        private int _area1, _area2;
        		
        #region Properties
        public int Area1
        {
            get { return _area1; }
            set { _area1 = value; }
        }
        public int Area2
        {
            get { return _area2; }
            set { _area2 = value; }
        }
        /// <summary>
        /// True only when both values are 0; 0 and 5, or 3 and 3, count as set.
        /// </summary>
        public bool NotSet
        {
            get
            {
                if (_area1 == _area2 && _area1 == 0)
                    return true;
                return false;
            }
        }
        #endregion

        public AreaZone()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            _area1 = 0;
            _area2 = 0;
        }

        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Null or self is ignored; otherwise both values are overwritten.
        /// </summary>
        public virtual void Copy(AreaZone from)
        {
            if (from == null || this == from)
                return;

            Area1 = from.Area1;
            Area2 = from.Area2;
        }

    }
    /// <summary>
    /// The zone getters create a zero AreaZone on demand, because GetObjectData and the
    /// serialization constructor can leave a zone field null.
    /// </summary>
    [Serializable]
    public class PanelZone : System.ICloneable, ISerializable
    {
        private bool _splZones;
        private AreaZone _zone1;
        private AreaZone _zone2;
        private AreaZone _zone3;

        #region Properties
        public bool SplZones
        {
            get { return _splZones; }
            set { _splZones = value; }
        }
        public AreaZone Zone1
        {
            get 
            {
                if (_zone1 == null)
                    _zone1 = new AreaZone();
                return _zone1;
            }
            set { _zone1 = value; }
        
        }
        public AreaZone Zone2
        {
            get
            {
                if (_zone2 == null)
                    _zone2 = new AreaZone();
                return _zone2;
            }
            set { _zone2 = value; }

        }
        public AreaZone Zone3
        {
            get
            {
                if (_zone3 == null)
                    _zone3 = new AreaZone();
                return _zone3;
            }
            set { _zone3 = value; }

        }
        #endregion
        public PanelZone()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            _splZones = false;
            _zone1 = new AreaZone();
            _zone2 = new AreaZone();
            _zone3 = new AreaZone();
        }

        /// <summary>
        /// Unlike the default constructor this skips Initialize, so a zone not restored by
        /// SetFields stays null until its getter creates a zero zone.
        /// </summary>
        public PanelZone(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Reads zones through their getters, so a null zone on this object is created here before
        /// cloning; the copy then gets its own AreaZone instances instead of the references
        /// MemberwiseClone shares.
        /// </summary>
        public virtual object Clone()
        {
            PanelZone _zobj= (PanelZone)this.MemberwiseClone();
            _zobj.Zone1 = (AreaZone)Zone1.Clone();
            _zobj.Zone2 = (AreaZone)Zone2.Clone();
            _zobj.Zone3 = (AreaZone)Zone3.Clone();
            return _zobj;
        }

        /// <summary>
        /// Also uses the getters on both sides, so null zones on either object become zero zones,
        /// and values land in this object's existing instances.
        /// </summary>
        public virtual void Copy(PanelZone from)
        {
            if (from == null || this == from)
                return;

            SplZones = from.SplZones;
            Zone1.Copy(from.Zone1);
            Zone2.Copy(from.Zone2);
            Zone3.Copy(from.Zone3);
        }

        /// <summary>
        /// Sets unset zones to null on the live object before fields are written, so a zone with
        /// both values 0 reaches SerializationHelper as null. Later reads through Zone1 to Zone3
        /// return a new zero zone, but a reference taken before saving no longer belongs to this
        /// object.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (_zone1 != null && _zone1.NotSet)
                _zone1 = null;
            if (_zone2 != null && _zone2.NotSet)
                _zone2 = null;
            if (_zone3 != null && _zone3.NotSet)
                _zone3 = null;

            SerializationHelper.GetFieldData(this, info, context);
        }
    }
    /// <summary>
    /// Tolerance starts at 1.0 and all four flags start false.
    /// </summary>
    [Serializable]
    public class SpliceZones : System.ICloneable
    {
        private float _jntSnalTolerance;
        private bool _splHeelPnl;
        private bool _oneSplLmt;
        private bool _splJnt;
        private bool _splAdjJnt;
        private PanelZone _pnlUpr;
        private PanelZone _pnlInt;
        private PanelZone _pnlLwr;

        #region Properties
        public float JntSnalTolerance
        {
            get { return _jntSnalTolerance; }
            set { _jntSnalTolerance = value; }
        }
        public bool SplHeelPnl
        {
            get { return _splHeelPnl; }
            set { _splHeelPnl = value; }
        }
        public bool OneSplLmt
        {
            get { return _oneSplLmt; }
            set { _oneSplLmt = value; }
        }
        public bool SplJnt
        {
            get { return _splJnt; }
            set { _splJnt = value; }
        }
        public bool SplAdjJnt
        {
            get { return _splAdjJnt; }
            set { _splAdjJnt = value; }
        }
        public PanelZone PnlUpr
        {
            get { return _pnlUpr; }
            set { _pnlUpr = value; }
        }
        public PanelZone PnlInt
        {
            get { return _pnlInt; }
            set { _pnlInt = value; }
        }
        public PanelZone PnlLwr
        {
            get { return _pnlLwr; }
            set { _pnlLwr = value; }
        }
        #endregion
        public SpliceZones()
        {
            Initialize();
        }

        /// <summary>
        /// Creates new panels, so panels obtained before a reset are no longer attached to this
        /// object.
        /// </summary>
        public virtual void Initialize()
        {
            _jntSnalTolerance = 1.0F;
            _splHeelPnl = false;
            _oneSplLmt = false;
            _splJnt = false;
            _splAdjJnt = false;
            _pnlUpr = new PanelZone();
            _pnlInt = new PanelZone();
            _pnlLwr = new PanelZone();
        }

        /// <summary>
        /// MemberwiseClone copies the flags and tolerance; each panel is then replaced by its own
        /// Clone, so the copy shares no PanelZone and, through PanelZone.Clone, no AreaZone.
        /// </summary>
        public virtual object Clone()
        {
            SpliceZones _zobj = (SpliceZones)this.MemberwiseClone();
            _zobj.PnlUpr = (PanelZone)_pnlUpr.Clone();
            _zobj.PnlInt = (PanelZone)_pnlInt.Clone();
            _zobj.PnlLwr = (PanelZone)_pnlLwr.Clone();
            return _zobj;
        }

        /// <summary>
        /// Writes into the existing panels through PanelZone.Copy instead of replacing them, so
        /// anyone holding PnlUpr, PnlInt or PnlLwr sees the new values.
        /// </summary>
        public virtual void Copy(SpliceZones from)
        {
            if (from == null || this == from)
                return;
            
            _jntSnalTolerance = from.JntSnalTolerance;
            _splHeelPnl = from.SplHeelPnl;
            _oneSplLmt = from.OneSplLmt;
            _splJnt = from.SplJnt;
            _splAdjJnt = from.SplAdjJnt;
            _pnlUpr.Copy(from.PnlUpr);
            _pnlInt.Copy(from.PnlInt);
            _pnlLwr.Copy(from.PnlLwr);
        }
    }

    /// <summary>
    /// Every field is an enum or bool, so MemberwiseClone in Clone gives a complete independent
    /// copy.
    /// </summary>
    [Serializable]
    public class Algorithm : System.ICloneable
    {
        private SpliceAlgorithmEnum _splAlg;
        private SpliceStartEndEnum _strEnd;
        private bool _avLbr;
        private bool _lngPiece;
        private bool _lngAvl;
        private bool _cntJnt;
        private bool _jntSplOnly;

        #region Properties
        public SpliceAlgorithmEnum SplAlg
        {
            get{ return _splAlg;}
            set{ _splAlg = value;}
        }
        public SpliceStartEndEnum StrEnd
        {
            get{ return _strEnd;}
            set{ _strEnd = value;}
        }
        public bool AvLbr
        {
            get{ return _avLbr;}
            set{ _avLbr = value;}
        }
        public bool LngPiece
        {
            get{ return _lngPiece;}
            set{ _lngPiece = value;}
        }
        public bool LngAvl
        {
            get{ return _lngAvl;}
            set{ _lngAvl = value;}
        }
        public bool CntJnt
        {
            get{ return _cntJnt;}
            set{ _cntJnt = value;}
        }
        public bool JntSplOnly
        {
            get{ return _jntSplOnly;}
            set{ _jntSplOnly = value;}
        }
        #endregion
        public Algorithm()
        {
            Initialize();
        }


        /// <summary>
        /// Defaults are ENDTOEND and RIGHTEND with every flag false.
        /// </summary>
        public virtual void Initialize()
        {
            _splAlg = SpliceAlgorithmEnum.ENDTOEND;
            _strEnd = SpliceStartEndEnum.RIGHTEND;
            _avLbr = false;
            _lngPiece = false;
            _lngAvl = false;
            _cntJnt = false;
            _jntSplOnly = false;
        }

        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Null or self is ignored; otherwise all seven fields are overwritten.
        /// </summary>
        public virtual void Copy(Algorithm from)
        {
            if (from == null || this == from)
                return;

            _splAlg = from.SplAlg;
            _strEnd = from.StrEnd;
            _avLbr = from.AvLbr;
            _lngPiece = from.LngPiece;
            _lngAvl = from.LngAvl;
            _cntJnt = from.CntJnt;
            _jntSplOnly = from.JntSplOnly;
        }
    }
}
