using System;
using System.Collections.Generic;
using LormeNix.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.DisplayProperties;

namespace LormeNix.Parts
{
    /// <summary>
    /// Hanger to attach one or more webs to the side of a girder.
    /// </summary>
    [Serializable]
    public class HangerPart : ExternalConnectionInfo, ICloneable, ISettingsPluginProperties, IPersistedProperties
    {
        #region Variables & Constants
        private Girder girder;
        private HngConnectionTypeEnum connectionType;
        private Fixing fixing;
        private bool failedHFIC;

        #endregion // Variables

        #region Initialize

        /// <summary>
        /// This constructor is called by Renumbering when the hanger is attached to the 
        /// girder.
        /// </summary>
        public HangerPart()
        { }


        /// <summary>
        /// Create a HangerPart and initialize the relevant properties. Should only be called from
        /// TakeOffHangersTool when the Hanger is first created. Otherwise use the 
        /// empty constructor and initialize the data manually.
        /// </summary>
        /// <param name="cTruss"></param>
        /// <param name="connType"></param>
        public HangerPart(CarriedTruss cTruss, int connType)
        {
            Initialize();
            ConnectionType = (HngConnectionTypeEnum)connType;
            // ConnectionType is a flag set, so a truss-to-wall hanger can also be a bearing
            // enhancer; each flag is checked on its own.
            if (ConnectionType.HasFlag(HngConnectionTypeEnum.TrussToWall))
            {
                Used = ExternalConnectorUsage.DOYourOwnDarnWork;
            }
            if (ConnectionType.HasFlag(HngConnectionTypeEnum.BearingEnhancer))
            {
                IsBearingEnhancer = true;
            }
            Fixing = null;
            if (cTruss != null)
            {
                FramingTrusses.Add(cTruss);
                FramingTrussDepth = cTruss.Depth;
            }
            // Runs after the carried truss is added; with no trusses SetLocPoint leaves the
            // location range unchanged.
            SetLocPoint();
        }

        /// <summary>
        /// Restore a given instance from a given serialization info.  Used for CCSA-6.13
        /// </summary>
        /// <param name="info"> serialziation info from which to restore from</param>
        /// <param name="context"> streaming context we are restoring from</param>
        public HangerPart(SerializationInfo info, StreamingContext context):base()
        {
            // Initialize runs first so fields missing from older serialized data keep their
            // defaults.
            Initialize();
            SerializationHelper.SetFields(this, info, context);
        }


        /// <summary>
        /// Create a HangerPart for use with Truss to Truss connections
        /// </summary>
        /// <param name="cTruss"></param>
        public HangerPart(CarriedTruss cTruss)
        {
            Initialize();
            ConnectionType = HngConnectionTypeEnum.TrussToTruss;
            Fixing = null;
            if (cTruss != null)
            {
                FramingTrusses.Add(cTruss);
                FramingTrussDepth = cTruss.Depth;
            }
            SetLocPoint();
        }

        /// <summary>
        /// Initialize this object instance
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Girder = new Girder();
            ConnectionType = HngConnectionTypeEnum.TrussToTruss;
            Fixing = null;
            FailedHFIC = false;
        }
        #endregion // Initialize

        #region Public Properties

        /// <summary>
        /// An array of the ID's of the webs attached to this 
        /// Hanger.
        /// </summary>
        public override List<Guid> SupportedIDs
        {
            get
            {
                List<Guid> lst = new List<Guid>();

                foreach (FramingTruss t in FramingTrusses)
                {
                    lst.Add(t.ID);
                }
                // The list is rebuilt from the framing trusses on every read and pushed to the
                // base, so any value set earlier is overwritten by the current trusses.
                base.SupportedIDs = lst;
                return lst;
            }
            set
            {
                base.SupportedIDs = value;
            }
        }

        /// <summary>
        /// An array of the ID's of the webs attached to this 
        /// Hanger.
        /// </summary>
        public List<Guid> SupportedModeledIDs
        {
            get
            {
                List<Guid> lst = new List<Guid>();

                foreach (FramingTruss t in FramingTrusses)
                {
                    lst.Add(t.ModeledTrussID);
                }
                return lst;
            }
        }

        /// <summary>
        /// The Manufacturer of the Hanger.
        /// </summary>
        public string MaterialManufacturer
        {
            get
            {
                string manName = string.Empty;
                // A material with no manufacturer attached but with a real id looks the
                // manufacturer up through the material API; otherwise the attached manufacturer is
                // used, and the result is empty when neither is present.
                if (HangerMaterial != null && HangerMaterial.Manufacturer == null && HangerMaterial.Id != Guid.Empty)
                {
                    IManufacturer manufacturer = MaterialApi.Instance.GetManufacturer(HangerMaterial.Id);
                    if (manufacturer != null)
                    {
                        manName = manufacturer.Name;
                    }
                }
                else if (HangerMaterial != null && HangerMaterial.Manufacturer != null)
                {
                    manName = HangerMaterial.Manufacturer.Name;
                }
                return manName;
            }
        }
        /// <summary>
        /// Get the Material as an IConnectorMaterial.
        /// </summary>
        private IConnectorMaterial HangerMaterial
        {
            get
            {
                return Material as IConnectorMaterial;
            }
        }

        /// <summary>
        /// The material associated with this connector
        /// </summary>
        public override IMaterial Material
        {
            get
            {
                // The material is loaded by id only when it is missing and an id is known, then
                // cached in the base so the lookup happens once.
                if ((base.Material == null) && (base.MaterialID != Guid.Empty))
                {
                    base.Material = MaterialDeserializeUtils.GetSerializedMaterial(base.Material, base.MaterialID, base.ConsiderList);
                }
                return base.Material;
            }
            set
            {
                base.Material = value;
            }
        }

        /// <summary>
        /// Gets or sets the girder.
        /// The device that actually transfers the loads from
        /// the Hanger(s) to the Girder.  Normally contains an
        /// ISubstrate1 as it's base.Material.
        /// 
        /// </summary>
        /// <value>The girder.</value>
        public Girder Girder
        {
            get { return girder; }
            set { girder = value; }
        }

        /// <summary>
        /// Gets or sets the type of the connection.
        /// </summary>
        /// <value>The type of the connection.</value>
        public HngConnectionTypeEnum ConnectionType
        {
            get { return connectionType; }
            set { connectionType = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is truss to wall.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is truss to wall; otherwise, <c>false</c>.
        /// </value>
        public bool IsTrussToWall
        {
            get
            {
                return (ConnectionType & HngConnectionTypeEnum.TrussToWall) != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is tie down.
        /// </summary>
        /// <value><c>true</c> if this instance is tie down; otherwise, <c>false</c>.</value>
        public bool IsTieDown
        {
            get
            {
                // Unlike IsTrussToWall, this needs the truss-to-wall flag alone; truss-to-wall
                // combined with bearing enhancer is not a tie down.
                return ConnectionType == HngConnectionTypeEnum.TrussToWall;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is BRG enhancer.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is BRG enhancer; otherwise, <c>false</c>.
        /// </value>
        public bool IsBrgEnhancer
        {
            get
            {
                return (ConnectionType & HngConnectionTypeEnum.BearingEnhancer) != 0;
            }
        }

        /// <summary>
        /// Gets or sets the fixing.
        /// 
        /// </summary>
        /// <value>The fixing.</value>
        public Fixing Fixing
        {
            get { return fixing; }
            set { fixing = value; }
        }

        /// <summary>
        /// Gets or sets the GirderFixCondition.
        /// 
        /// </summary>
        public string GirderFixCondition
        {
            get
            {
                if (Fixing != null)
                {
                    return Fixing.GirderFix.Condition;
                }
                else
                {
                    return "????";
                }
            }
        }

        /// <summary>
        /// Gets the location relative to corner of truss first web passes thru. 
        /// TrussHorzDir = {Left, Right}.
        /// </summary>
        /// <value></value>
        public TrussHorzDir GetConnLocation
        {
            get
            {

                if ((FramingTrusses != null) && (FramingTrusses.Count > 0))
                {
                    // Only the first carried truss decides the side; with no trusses the side is
                    // Left.
                    return ((CarriedTruss)FramingTrusses[0]).HorzDir;
                }
                return TrussHorzDir.Left;
            }
        }

        /// <summary>
        /// Does the hanger attach to to a chord
        /// </summary>
        /// <value></value>
        public override Boolean IsOnTopChord
        {
            get
            {
                // A truss-to-wall hanger with no other flag is never on the top chord, whatever
                // chord type the carried truss reports.
                return GetChordType != LormeNix.Defaults.ChordType.CT_BOT_CHORD && ConnectionType != HngConnectionTypeEnum.TrussToWall;
            }
        }

        /// <summary>
        /// Gets GetChordType.
        /// </summary>
        /// <returns></returns>
        public LormeNix.Defaults.ChordType GetChordType
        {
            get
            {
                if ((FramingTrusses != null) && (FramingTrusses.Count > 0))
                {
                    return ((CarriedTruss)FramingTrusses[0]).GirderChordType;
                        
                }
                return LormeNix.Defaults.ChordType.CT_TOP_CHORD;
            }
        }

        /// <summary>
        /// Gets the use flag from the actual material.
        /// </summary>
        public int GetUseFlag
        {
            get
            {
                LormeNix.MaterialManagement.BusinessInterfaces.IConnectorMaterial cMat = this.Material != null ? this.Material as LormeNix.MaterialManagement.BusinessInterfaces.IConnectorMaterial : null;
                if (cMat == null)
                {
                    return (int)LormeNix.MaterialManagement.BusinessInterfaces.ApplicationEnum.Hanger;
                }
                return (int)cMat.Application;
            }
        }

        /// <summary>
        /// Gets the name of the hanger.
        /// </summary>
        /// <value>The name of the Web's Hanger.</value>
        public string GetHangerName
        {
            get
            {
                if (Material == null)
                {
                    // A missing material is reported as a special hanger rather than as an error.
                    return "Special";  //hanger was deleted from database
                }
                else
                {
                    // Jack-blocking materials are reported as nailed rather than by product name.
                    if (Material.MaterialClassType == LormeNix.MaterialManagement.BusinessInterfaces.MaterialClassType.JackBlocking)
                    { return "NAILED"; } //only used for Nail-On HGT's
                    // Any other material is cast directly to IMaterialProduct, so a material that
                    // is not a product throws InvalidCastException.
                    return ((LormeNix.MaterialManagement.BusinessInterfaces.IMaterialProduct)Material).Name;
                }
            }
        }

        /// <summary>
        /// Gets the id of the hanger or "????" if it is null.
        /// </summary>
        /// <value>The name of the Web's Hanger.</value>
        public string GetHangerID
        {
            get
            {
                if (Material == null)
                {
                    return "????";
                }
                else
                {
                    return Material.Id.ToString();
                }
            }
        }

        /// <summary>
        /// Gets the id of the fixing or "????" if it is null.
        /// </summary>
        /// <value>The ID of the Hanger's Fixing.</value>
        public string GetFixingID
        {
            get
            {
                if (fixing == null)
                {
                    return "????";
                }
                else
                {
                    return fixing.ID;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [failed HFIC].
        /// </summary>
        /// <value><c>true</c> if [failed HFIC]; otherwise, <c>false</c>.</value>
        public bool FailedHFIC
        {
            get
            {
                return failedHFIC;
            }
            set
            {
                failedHFIC = value;
            }
        }


        #endregion // Properties

        /// <summary>
        /// Sets the location range and its center from the carried trusses.
        /// </summary> 
        public void SetLocPoint()
        {
            int webCnt = FramingTrusses.Count;

            if (webCnt < 1) { return; }
            CarriedTruss ct = (CarriedTruss)FramingTrusses[0];

            // The Y range collapses to the first truss's Y, so min and max share one Y and the
            // range is a horizontal span.
            LocationMin = new Point2D(Location.X, ct.TrussLoc.Y);
            LocationMax = new Point2D(Location.X, ct.TrussLoc.Y);

            // Each truss covers its centre X plus and minus half its thickness; for example a
            // truss at X = 10 with thickness 1.5 covers 9.25 to 10.75.
            LocationMin = new Point2D(ct.TrussLoc.X - (ct.Thickness / 2), LocationMin.Y);
            LocationMax = new Point2D(ct.TrussLoc.X + (ct.Thickness / 2), LocationMax.Y);

            for (int i = 1; i < webCnt; i++)
            {
                ct = (CarriedTruss)FramingTrusses[i];
                if (ct.TrussLoc.X - (ct.Thickness / 2) < LocationMin.X)
                {
                    LocationMin = new Point2D(ct.TrussLoc.X - (ct.Thickness / 2), LocationMin.Y);
                }

                if (ct.TrussLoc.X + (ct.Thickness / 2) > LocationMax.X)
                {
                    LocationMax = new Point2D(ct.TrussLoc.X + (ct.Thickness / 2), LocationMax.Y);
                }
            }

            // The location is the middle of the span; for trusses covering 9.25 to 10.75 and 20.25
            // to 21.75 the span is 9.25 to 21.75 and the centre X is 15.5.
            Location = new Point2D((LocationMin.X + LocationMax.X) / 2, (LocationMin.Y + LocationMax.Y) / 2);
        }


        /// <summary>
        /// Is the truss location within the location range of the connector.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public bool IsPointInLocationRange(Point2D pt)
        {
            // Uses a sixteenth-inch tolerance; the test is strict, so a point exactly on a widened
            // edge is outside.
            return IsPointInLocationRange(pt, Tolerance.SixteenthInch);
        }

        /// <summary>
        /// Is the truss location within the location range of the connector.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public bool IsPointInLocationRange(Point2D pt, float tolerance)
        {
            if (pt.X > LocationMin.X - tolerance)
            {
                if (pt.X < LocationMax.X + tolerance)
                {
                    if (pt.Y > LocationMin.Y - tolerance)
                    {
                        if (pt.Y < LocationMax.Y + tolerance)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public bool LoadDataIsCorrupt()
        {
            bool returnValue = false;
            int cnt = this.FramingTrusses.Count;

            // The loop stops at the first truss reporting corrupt loading.
            for (int i = 0; i < cnt && returnValue == false; i++)
            {
                if (((CarriedTruss)this.FramingTrusses[i]).LoadingIsCorrupt == true)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        #region Cloning and Copying

        /// <summary>
        /// Clone this HangerPart instance from the source instance provided
        /// </summary>
        /// <returns>The new Cloned instance</returns>
        public override object Clone()
        {
            HangerPart clone = (HangerPart)base.Clone();
            // Girder is cloned on its own so the clone's girder can change without affecting this
            // hanger.
            clone.Girder = (this.girder == null ? null : (Girder)Girder.Clone());

            return clone;
        }

        /// <summary>
        /// Copy the provided ExternalConnectionInfo instance (presumably a HangerPart instance) values into this object
        /// </summary>
        /// <param name="from"> - ExternalConnectionInfo the name of the instance to copy, presumably a HangerPart</param>
        public override void Copy(ExternalConnectionInfo from)
        {
            if ((from == null) || (this == from))
            {
                return;
            }
            base.Copy(from);
            HangerPart hangerFrom = from as HangerPart;
            // The cast result is used without a null check, so copying from an
            // ExternalConnectionInfo that is not a HangerPart throws NullReferenceException after
            // the base fields are already copied.
            this.ConnectionType = hangerFrom.ConnectionType;
            this.IsBearingEnhancer = hangerFrom.IsBearingEnhancer;
            // this is a fixing and we don't want to clone it since other items may point to the same fixing
            this.Fixing = hangerFrom.Fixing;
            // The existing Girder is reused and filled in place, and set to null only when the
            // source has none.
            this.Girder = (hangerFrom.Girder == null ? null : (Girder == null ? new Girder() : Girder));
            if (this.Girder != null)
            {
                this.Girder.Copy(hangerFrom.Girder);
            }
            FailedHFIC = hangerFrom.FailedHFIC;
        }

        #endregion // Cloning and Copying
        #region ISettingsPluginProperties Members

        private PersistedPropertiesFlags _settingFlags;
        private string _settingName;

        public PersistedPropertiesFlags SettingFlags
        {
            get
            {
                return _settingFlags;
            }
            set
            {
                _settingFlags = value;
            }
        }

        public string SettingName
        {
            get
            {
                return _settingName;
            }
            set
            {
                _settingName = value;
            }
        }

        public override ConnectionFace ConnectionFace
        {
            get
            {
                ConnectionFace connFace = base.ConnectionFace;
                // A face set on the base wins; only when it is None is the face worked out from
                // the side of the first carried truss, opposite to it.
                if (connFace != ConnectionFace.Undefined)    // Truss To Truss - use longer truss
                {
                    return connFace;
                }
                switch (GetConnLocation)
                {
                    case TrussHorzDir.Left:
                        connFace = ConnectionFace.Right;
                        break;
                    case TrussHorzDir.Right:
                        connFace = ConnectionFace.Left;
                        break;
                }
                return connFace;
            }

            set
            {
                base.ConnectionFace = value;
            }
        }
        #endregion
    }
}
