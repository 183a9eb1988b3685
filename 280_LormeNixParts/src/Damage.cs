/*
 * Describes one damage on a part: its kind, a bounding polygon of up to 12 points, whether it is
 * repairable, and the scab and gusset materials and fasteners used to repair it. Each material is
 * held twice: as an object reference, which is not serialized, and as its Guid, which is. The
 * property getters reload a missing reference from the Guid on first read, and the setters keep
 * the two in step. Both Damage constructors call Initialize, which resets every field, before any
 * argument is applied. DamageBreak adds a location point and a length and keeps the type set to a
 * break.
 */
using System;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;
using MD = LormeNix.FabricatedItems.Interfaces;

namespace LormeNix.Parts
{
    [Serializable]
    public class Damage : MD.IDamage, ICloneable
    {
        #region Enums
        /// <summary>
        /// The explicit IDamage.DamageType getter converts this enum by its integer value, BREAK =
        /// 0 through PLATE = 4, so reordering these members changes what the interface reports.
        /// </summary>
        public enum DAMAGE_TYPE
        {
            DAMAGE_BREAK = 0,
            DAMAGE_SECTION,
            DAMAGE_HOLE,
            DAMAGE_NOTCH,
            DAMAGE_PLATE,
        }

        /// <summary>
        /// These are plain counted values, not bit flags: TOP (4) | BOTTOM (5) is 5, while
        /// DAMAGE_TOP_BOTTOM is 6.
        /// </summary>
        public enum DAMAGE_LOCATION
        {
            DAMAGE_NONE = 0,
            DAMAGE_FRONT,
            DAMAGE_BACK,
            DAMAGE_FRONT_BACK,
            DAMAGE_TOP,
            DAMAGE_BOTTOM,
            DAMAGE_TOP_BOTTOM,
            DAMAGE_FRONT_BACK_TOP_BOTTOM
        }

        public enum PLATEDAMAGE_TYPE
        {
            PLATE_NOT_DAMAGED = 0,
            PLATE_MISSING,
            PLATE_IMPROPERLYEMBEDDED,
            PLATE_DAMAGED
        }

        #endregion

        #region DataMembers

        /// <summary>
        /// Sets the length of the polygon array. Initialize allocates exactly this many points,
        /// while NumOfPtsInPolygon records how many are in use and starts at 0.
        /// </summary>
        const int MAX_POLYGON_PTS = 12;

        /// <summary>
        /// Protected so subclasses can assign it, because the public DamageType has no setter;
        /// DamageBreak.Initialize writes it directly.
        /// </summary>
        protected DAMAGE_TYPE damageType;
        private int numOfPtsInPolygon;

        /// <summary>
        /// Flag designating if this damage is Repairable
        /// </summary>
        private bool _bRepair = true;

        /// <summary>
        /// Flag designating if this damage is made up using Custom Repair Instructions
        /// </summary>
        private bool _bCustomRepair = false;

        /// <summary>
        /// Material Reference - Scab material
        /// </summary>
        [NonSerialized]
        private IMaterial scabMaterial;
        /// <summary>
        /// Serialized Guid of scabMaterial; Guid.Empty means none is set. The getter uses it to
        /// restore the reference after deserialization has left scabMaterial null.
        /// </summary>
        private Guid scabMaterialID = Guid.Empty;

        /// <summary>
        /// Material Reference - Fastener in the Scab material
        /// </summary>
        [NonSerialized]
        private IMaterial scabFastener;
        /// <summary>
        /// Kept in step with scabFastener in the same way that scabMaterialID follows scabMaterial.
        /// </summary>
        private Guid scabFastenerID = Guid.Empty;

        /// <summary>
        /// Material Reference - Gusset material
        /// </summary>
        [NonSerialized]
        private IMaterial gussetMaterial;
        /// <summary>
        /// Kept in step with gussetMaterial by its setter.
        /// </summary>
        private Guid gussetMaterialID = Guid.Empty;

        /// <summary>
        /// Material Reference - Gusset Fastener
        /// </summary>
        [NonSerialized]
        private IMaterial gussetFastener;
        /// <summary>
        /// Kept in step with gussetFastener by its setter.
        /// </summary>
        private Guid gussetFastenerID = Guid.Empty;

        /// <summary>
        /// Bounding Polygon 
        /// </summary>
        private Point2D[] polygon = new Point2D[MAX_POLYGON_PTS];
        #endregion


        #region Properties

        public DAMAGE_TYPE DamageType
        {
            get { return damageType; }
        }

        /// <summary>
        /// Returns and replaces the array itself, not a copy, so callers that write into it change
        /// this damage directly.
        /// </summary>
        public Point2D[] Polygon
        {
            get { return polygon; }
            set { polygon = value; }
        }

        public int NumOfPtsInPolygon
        {
            get { return numOfPtsInPolygon; }
            set { numOfPtsInPolygon = value; }
        }

        /// <summary>
        /// Accessor for the Flag designating if this damage is repairable.
        /// </summary>
        public bool IsRepair 
        {
            get { return _bRepair; }
            set { _bRepair = value; }
        }

        /// <summary>
        /// Accessor for the Flag designating if this damage uses Custom Repair materials.
        /// </summary>
        public bool IsCustomRepair 
        {
            get { return _bCustomRepair; }
            set { _bCustomRepair = value; }
        }

        /// <summary>
        /// Accessor for the damage's Scab Material.
        /// </summary>
        public IMaterial ScabMaterial
        {
            get
            {
                // A null reference means it was never set or was not serialized. The current field
                // and the stored ID go to the helper, and a non-null result is kept, so later
                // reads skip the lookup.
                if (scabMaterial == null)
                {
                    scabMaterial = LormeNix.Utilities.MaterialDeserializeUtils.GetSerializedMaterial(scabMaterial, scabMaterialID);
                }
                return scabMaterial;
            }
            set
            {
                scabMaterial = value;
                // Keeps the ID matching the reference; assigning null resets the ID to Guid.Empty
                // so the old material's ID is not kept.
                if (scabMaterial != null) scabMaterialID = scabMaterial.Id; else scabMaterialID = Guid.Empty;
            }
        }
        
        /// <summary>
        /// Accessor for the damage's Scab Fastener.
        /// </summary>
        public IMaterial ScabFastener
        {
            get
            {
                // Uses the same lazy reload as ScabMaterial, keyed by scabFastenerID.
                if (scabFastener == null)
                {
                    scabFastener = MaterialDeserializeUtils.GetSerializedMaterial(scabFastener, scabFastenerID);
                }
                return scabFastener;
            }
            set 
            {
                scabFastener = value;
                if (scabFastener != null) scabFastenerID = scabFastener.Id; else scabFastenerID = Guid.Empty;
            }
        }

        /// <summary>
        /// Accessor for the damage's Gusset Material.
        /// </summary>
        public IMaterial GussetMaterial
        {
            get
            {
                if (gussetMaterial == null)
                {
                    gussetMaterial = MaterialDeserializeUtils.GetSerializedMaterial(gussetMaterial, gussetMaterialID);
                }
                return gussetMaterial;
            }
            set
            {
                gussetMaterial = value;
                if (gussetMaterial != null) gussetMaterialID = gussetMaterial.Id; else gussetMaterialID = Guid.Empty;
            }
        }

        /// <summary>
        /// Accessor for the damage's Gusset Fastener.
        /// </summary>
        public IMaterial GussetFastener
        {
            get
            {
                if (gussetFastener == null)
                {
                    gussetFastener = MaterialDeserializeUtils.GetSerializedMaterial(gussetFastener, gussetFastenerID);
                }
                return gussetFastener;
            }
            set
            {
                gussetFastener = value;
                if (gussetFastener != null) gussetFastenerID = gussetFastener.Id; else gussetFastenerID = Guid.Empty;
            }
        }

        #endregion

        #region IDamage implementation
        
        /// <summary>
        /// The interface sees read-only members. The flags come straight from the fields, while the
        /// material members go through the public getters so they also trigger the lazy reload.
        /// </summary>
        bool MD.IDamage.IsRepair
        {
            get { return _bRepair; }
        }
        bool MD.IDamage.IsCustomRepair
        {
            get { return _bCustomRepair; }
        }
        IMaterial MD.IDamage.ScabMaterial
        {
            get { return ScabMaterial; }
        }
        IMaterial MD.IDamage.ScabFastener
        {
            get { return ScabFastener; }
        }
        IMaterial MD.IDamage.GussetMaterial 
        {
            get { return GussetMaterial; }
        }
        IMaterial MD.IDamage.GussetFastener
        {
            get { return GussetFastener; }
        }
        MD.DamageType MD.IDamage.DamageType 
        {
            get { return (MD.DamageType)DamageType;  }
        }
        #endregion
        #region Constructors
        public Damage()
        {
            this.Initialize();
            return;
        }

        public Damage(bool bRepair, bool bCustomRepair, IMaterial scabMaterial,
                          IMaterial scabFastener, IMaterial gussetMaterial, IMaterial gussetFastener)
        {
            // Initialize runs first so the arguments overwrite its defaults. In a subclass, the
            // overriding Initialize is the one that runs here, before the subclass constructor
            // body.
            this.Initialize();
            this.IsRepair = bRepair;
            this.IsCustomRepair = bCustomRepair;
            this.ScabMaterial = scabMaterial;
            this.ScabFastener = scabFastener;
            this.GussetMaterial = gussetMaterial;
            this.GussetFastener = gussetFastener;
            return;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Resets the damage to a repairable, non-custom break with no materials. Each of the 12
        /// polygon slots receives its own new Point2D, and the material setters also clear the
        /// Guids.
        /// </summary>
        public virtual void Initialize()
        {
            this.damageType = Damage.DAMAGE_TYPE.DAMAGE_BREAK;
            this.NumOfPtsInPolygon = 0;
            this.IsRepair = true;
            this.IsCustomRepair = false;
            this.Polygon = new Point2D[MAX_POLYGON_PTS];

            for (int i = 0; i < Polygon.Length; i++)
            {
                this.polygon[i] = new Point2D();
            }

            this.ScabMaterial = null;
            this.ScabFastener = null;
            this.GussetMaterial = null;
            this.GussetFastener = null;
        }

        public virtual object Clone()
        {
            // MemberwiseClone shares the flags, material references and Guids with the original.
            // Only the polygon array is duplicated, so assigning a slot in one copy leaves the
            // other's array unchanged.
            Damage dam = this.MemberwiseClone() as Damage;

            dam.polygon = this.polygon == null ? null : (Point2D[])this.polygon.Clone();

            return dam;
        }

        public virtual void Copy( Damage from )
        {
            // Nothing is done for a null source or for a copy onto itself.
            if (from == null || ReferenceEquals(this, from)) return;

            IsRepair = from.IsRepair;
            IsCustomRepair = from.IsCustomRepair;
            // Reading the source through its getters may first reload its materials from their
            // Guids. The references are shared, not cloned, and this damage's setters update its
            // own Guids.
            ScabMaterial = from.ScabMaterial;
            ScabFastener = from.ScabFastener;
            GussetMaterial = from.GussetMaterial;
            GussetFastener = from.GussetFastener;
    
            // DamageType has no setter, so the protected field is written directly.
            this.damageType = from.DamageType;
            this.NumOfPtsInPolygon = from.NumOfPtsInPolygon;
            // This damage gets its own array, as in Clone, rather than holding the source's.
            this.Polygon = from.Polygon == null ? null : (Point2D[])from.Polygon.Clone();
        }

        #endregion
    }
    
    /// <summary>
    /// Break damage: a location point and a length added to the shared damage data. The type is
    /// DAMAGE_BREAK because the overriding Initialize sets it.
    /// </summary>
    [Serializable]
    public class DamageBreak : Damage, FabricatedItems.Interfaces.IBreakDamage
    {
        #region Data Members

        Point2D damagePoint;        // Damage Location
        float damageLength;         // Damage Length
        
        #endregion


        #region Properties

        public Point2D DamagePoint
        {
            get { return damagePoint; }
            set { damagePoint = value; }
        }

        public float DamageLength
        {
            get { return damageLength; }
            set { damageLength = value; }
        }
        #endregion

        #region Constructors
        public DamageBreak()
            : base(true, false, null, null, null, null)
        {
            // Trace for new DamageBreak(): the Damage constructor calls Initialize, which
            // dispatches here and sets point (0,0), length 0 and type BREAK. The base then applies
            // true, false and four nulls, and this body sets the point and length again.
            DamagePoint = new Point2D(0.0F, 0.0F);
            DamageLength = 0.0F;
        }
        public DamageBreak(Point2D pntLoc, float fLen, bool bRepair, bool bCustomRepair, IWoodMaterial scabMaterial,
                           IFastener scabFastener, IWoodMaterial gussetMaterial, IFastener gussetFastener)
            : base(bRepair, bCustomRepair, scabMaterial, scabFastener, gussetMaterial, gussetFastener)
        {
            // A new Point2D built from pntLoc's x and y is stored, not pntLoc itself.
            this.DamagePoint = new Point2D(pntLoc.x, pntLoc.y);
            this.DamageLength = fLen;
        }
        public DamageBreak(Point2D pntLoc, float fLen, bool bRepair)
            : base(bRepair, false, null, null, null, null)
        {
            this.DamagePoint = new Point2D(pntLoc.x, pntLoc.y);
            this.DamageLength = fLen;
        }
        #endregion

        #region Methods
        /// <summary>
        /// This runs from the base constructor as well as on direct calls. base.Initialize goes
        /// first so the shared fields are reset before the break-specific ones.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.DamagePoint = new Point2D(0.0F, 0.0F);
            this.DamageLength = 0.0F;
            damageType = Damage.DAMAGE_TYPE.DAMAGE_BREAK;
        }

        public override void Copy(LormeNix.Parts.Damage from)
        {
            if (from == null || ReferenceEquals(this, from)) return;
            
            base.Copy(from);

            // When the source is a plain Damage or another subclass, only the shared fields are
            // copied, and this break keeps its own point and length.
            DamageBreak fromBreak = from as DamageBreak;

            if( fromBreak != null )
            {
                DamagePoint = fromBreak.DamagePoint;
                DamageLength = fromBreak.DamageLength;
            }
        }
        #endregion
    }
}
