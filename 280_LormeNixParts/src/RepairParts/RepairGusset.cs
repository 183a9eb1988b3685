/*
 * Describes one gusset repair piece: its outline polygon and angle, size and placement settings,
 * load-sharing limits, the sheathing sheet it is made from, upgrade preferences, MaxCSI and
 * failure notes. It extends Piece. Initialize adds the gusset defaults on top of the base ones,
 * and both constructors run it, the SerializationInfo one before SerializationHelper fills in
 * stored fields. The sheathing field is marked NonSerialized, and its Id is kept in sheathingID so
 * the Material and Sheathing getters can fetch the sheet again when the reference is null. Clone
 * and Copy both leave the copy sharing lists and the polygon with its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Pieces;
using LormeNix.Utilities;

namespace LormeNix.Parts.RepairParts
{
    /// <summary>
    /// As a Piece, it overrides Label, Material and Initialize, and base.Initialize runs before the
    /// gusset defaults are applied.
    /// </summary>
    [Serializable]
    public class RepairGusset : Piece, IRepairGusset, ISerializable
    {
        private int repairID;
        private int damageGroupId;
        private List<Guid> damageIds;
        private Polygon2D polygon;
        private float angle;
        private String _externalLabel;
        private bool isStructural;
        private int allowedPartNumber;
        private bool singleLayer;
        private float width;
        private float length;
        private List<int> jointIDs;
        private Point2D refPoint1;
        private Point2D refPoint2;
        private Point2D origin;
        private float horizOffset;
        private float vertOffset;
        private bool useOrthogonalOffset;
        private RepairLateralJustification lateralJustification;
        private RepairMedialJustification medialJustification;
        private float percentSharedLoad;
        private float minPercentSharedLoad;
        private RepairLineType repairLineDefinition;
        private RepairApplicationFace applicationFace;
        /// <summary>
        /// Marked NonSerialized. sheathingID is kept in step with it by the Sheathing setter and
        /// lets the getters recover the sheet whenever this reference is null.
        /// </summary>
        [NonSerialized]
        private ISheet sheathing;
        private Guid sheathingID;
        private RepairSize sizeDetermination;
        private bool usePresetSizes;
        /// <summary>
        /// Initialize fills it in the order ChangeGrainDirection, DoubleLayer, IncrementMaterial.
        /// The three UpgradeOption flags are stored separately, and nothing here ties them to this
        /// list.
        /// </summary>
        private List<GussetUpgrade> upgradePriority;
        private bool upgradeOption_checkGrainDirection;
        private bool upgradeOption_incrementMaterial;
        private bool upgradeOption_doubleLayer;
        private float maxCSI;
        private int maxCSILC;
        private RepairStatus repairStatus;
        private List<string> failureNotes;
        /// <summary>
        /// Can stay null, because Initialize does not create it and ConnectionRegions hands out a
        /// temporary empty collection in its place.
        /// </summary>
        private EntityCollection<IRepairConnection> connections;
        /// <summary>
        /// Like connections, it is not created by Initialize, and AssociatedMembers returns a
        /// temporary empty list while it is null.
        /// </summary>
        private List<Member> associatedMembers;

        public RepairGusset() {
            Initialize();
        }

        /// <summary>
        /// Calls base.Initialize first, so these assignments come after the base ones. RepairID,
        /// UsePresetSizes, ExternalLabel, the connections and the associated members are not
        /// assigned here.
        /// </summary>
        public override void Initialize() {
            base.Initialize();
            this.DamageGroupId = 0;
            this.DamageIds = new List<Guid>();
            this.Polygon = new Polygon2D();
            this.Angle = 0;
            this.IsStructural = true;
            this.SingleLayer = true;
            this.AllowedPartNumber = 0;
            this.Width = 24;
            this.Length = 48;
            this.JointIDs = new List<int>();
            this.RefPoint1 = new Point2D();
            this.RefPoint2 = new Point2D();
            this.Origin = new Point2D();
            this.UseOrthogonalOffset = true;
            this.HorizOffset = 0;
            this.VertOffset = 0;
            this.GussetLateralJustification = RepairLateralJustification.UNDEFINED;
            this.GussetMedialJustification = RepairMedialJustification.UNDEFINED;
            this.RepairLineDefinition = RepairLineType.ReactingLineOfMember;
            this.PercentSharedLoad = 0;
            this.MinPercentSharedLoad = .25F;
            this.RepairSizeDetermination = RepairSize.ComputeSize;
            this.ApplicationFace = RepairApplicationFace.MemberA;
            this.UpgradeOption_CheckGrainDirection = true;
            this.UpgradeOption_IncrementMaterial = true;
            this.UpgradeOption_DoubleLayer = true;
            // Material = null goes through the Sheathing setter, so this line and the next both
            // leave sheathing null and sheathingID Guid.Empty.
            this.Material = null;
            this.Sheathing = null;
            this.RepairStatus = RepairStatus.NotMarked;
            this.MaxCSI = 0.0F;
            this.MaxCSILC = 0;
            this.FailureNotes = new List<string>();

            // A new list is built each time Initialize runs. A deserialized gusset therefore has
            // these three entries unless SetFields replaces the list.
            this.UpgradePriority = new List<GussetUpgrade>();
            UpgradePriority.Add(GussetUpgrade.ChangeGrainDirection);
            UpgradePriority.Add(GussetUpgrade.DoubleLayer);
            UpgradePriority.Add(GussetUpgrade.IncrementMaterial);
        }

        /// <summary>
        /// Initialize runs before SetFields, so any field SetFields does not assign keeps the
        /// defaults set above.
        /// </summary>
        public RepairGusset(SerializationInfo info, StreamingContext context) {
            Initialize();
            SerializationHelper.SetFields(this, info, context);
        }

        public int RepairID {
            get { return repairID; }
            set { repairID = value; }
        }

        public int DamageGroupId {
            get { return damageGroupId; }
            set { damageGroupId = value; }
        }

        public List<Guid> DamageIds {
            // Creates and stores an empty list on the first read if the field is null, so callers
            // can add to the result directly. Assigning null through the setter is undone on the
            // next read.
            get {
                if(this.damageIds == null)
                    this.damageIds = new List<Guid>();
                return this.damageIds;
            }
            set { damageIds = value; }
        }

        public Polygon2D Polygon {
            get { return polygon; }
            set { polygon = value; }
        }

        public float Angle {
            get { return angle; }
            set { angle = value; }
        }

        /// <summary>
        /// Read-only override backed by the same field as ExternalLabel; set ExternalLabel to
        /// change it. Initialize here does not assign that field.
        /// </summary>
        public override String Label {
            get { return _externalLabel; }
        }

        public String ExternalLabel {
            get { return _externalLabel; }
            set { _externalLabel = value; }
        }

        public bool IsStructural {
            get { return isStructural; }
            set { isStructural = value; }
        }

        public int AllowedPartNumber {
            get { return allowedPartNumber; }
            set { allowedPartNumber = value; }
        }

        public bool SingleLayer {
            get { return singleLayer; }
            set { singleLayer = value; }
        }

        public float Width {
            get { return width; }
            set { width = value; }
        }

        public float Length {
            get { return length; }
            set { length = value; }
        }
		
		public RepairSize RepairSizeDetermination {
            get { return sizeDetermination; }
            set { sizeDetermination = value; }
        }

        public bool UsePresetSizes {
            get { return usePresetSizes; }
            set { usePresetSizes = value; }
        }

        public List<GussetUpgrade> UpgradePriority {
            get { return upgradePriority; }
            set { upgradePriority = value; }
        }

        public bool UpgradeOption_CheckGrainDirection {
            get { return upgradeOption_checkGrainDirection; }
            set { upgradeOption_checkGrainDirection = value; }
        }

        public bool UpgradeOption_IncrementMaterial {
            get { return upgradeOption_incrementMaterial; }
            set { upgradeOption_incrementMaterial = value; }
        }

        public bool UpgradeOption_DoubleLayer {
            get { return upgradeOption_doubleLayer; }
            set { upgradeOption_doubleLayer = value; }
        }
		
        public RepairLineType RepairLineDefinition {
            get { return repairLineDefinition; }
            set { repairLineDefinition = value; }
        }

        public List<int> JointIDs {
            get { return jointIDs; }
            set { jointIDs = value; }
        }

        public Point2D RefPoint1 {
            get { return refPoint1; }
            set { refPoint1 = value; }
        }

        public Point2D RefPoint2 {
            get { return refPoint2; }
            set { refPoint2 = value; }
        }

        public Point2D Origin {
            get { return origin; }
            set { origin = value; }
        }

        public float HorizOffset {
            get { return horizOffset; }
            set { horizOffset = value; }
        }

        public float VertOffset {
            get { return vertOffset; }
            set { vertOffset = value; }
        }

        public bool UseOrthogonalOffset {
            get { return useOrthogonalOffset; }
            set { useOrthogonalOffset = value; }
        }

        public RepairLateralJustification GussetLateralJustification {
            get { return lateralJustification; }
            set { lateralJustification = value; }
        }

        public RepairMedialJustification GussetMedialJustification {
            get { return medialJustification; }
            set { medialJustification = value; }
        }

        public float MinPercentSharedLoad {
            get { return minPercentSharedLoad; }
            set { minPercentSharedLoad = value; }
        }

        public float PercentSharedLoad {
            get { return percentSharedLoad; }
            set { percentSharedLoad = value; }
        }

        public override IMaterial Material {
            get {
                // Both getters share this lazy lookup: when the reference is null but an Id is
                // stored, the sheet is fetched through MaterialDeserializeUtils, cast with as, and
                // cached. If the result is not an ISheet, the cast gives null, the field stays
                // null, and the lookup runs again on the next read.
                if(sheathing == null && sheathingID != Guid.Empty) {
                    sheathing = MaterialDeserializeUtils.GetSerializedMaterial(sheathing, sheathingID) as ISheet;
                }
                return sheathing;
            }
            // The explicit cast throws InvalidCastException for a material that is not an ISheet.
            // Null passes through and clears the stored Id.
            set { this.Sheathing = (ISheet)value; }
        }

        public RepairApplicationFace ApplicationFace {
            get { return applicationFace; }
            set { applicationFace = value; }
        }

        public ISheet Sheathing {
            get {
                if(sheathing == null && sheathingID != Guid.Empty) {
                    sheathing = MaterialDeserializeUtils.GetSerializedMaterial(sheathing, sheathingID) as ISheet;
                }
                return sheathing;
            }
            // Keeps sheathingID in step with the reference: the sheet's Id, or Guid.Empty for
            // null. After a null is assigned, the getters therefore do not fetch anything.
            set {
                sheathing = value;
                if(sheathing != null)
                    sheathingID = sheathing.Id;
                else
                    sheathingID = Guid.Empty;
            }
        }

        public EntityCollection<IRepairConnection> ConnectionRegions {
            // While the field is null, each read returns a new empty collection that is not
            // stored, so items added to it are dropped. Assign a collection through the setter to
            // keep additions.
            get {
                if(this.connections == null)
                    return new EntityCollection<IRepairConnection>();
                else
                    return this.connections;
            }
            set { connections = value; }
        }

        public List<Member> AssociatedMembers {
            // Same pattern as ConnectionRegions: a null field yields a new, unstored list on each
            // read.
            get {
                if(this.associatedMembers == null)
                    return new List<Member>();
                else
                    return this.associatedMembers;
            }
            set { associatedMembers = value; }
        }

        public RepairStatus RepairStatus {
            get { return repairStatus; }
            set { repairStatus = value; }
        }

        public float MaxCSI {
            get { return maxCSI; }
            set { maxCSI = value; }
        }

        public int MaxCSILC {
            get { return maxCSILC; }
            set { maxCSILC = value; }
        }

        public List<string> FailureNotes {
            get { return failureNotes; }
            set { failureNotes = value; }
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares Polygon, DamageIds, JointIDs,
        /// UpgradePriority, FailureNotes and the sheathing reference with the original.
        /// </summary>
        public virtual object Clone() {
            return base.MemberwiseClone();
        }

        /// <summary>
        /// Returns without change when from is null or is this object. Lists and the polygon are
        /// assigned by reference rather than duplicated, so both gussets then share them.
        /// ExternalLabel, RepairStatus, ConnectionRegions and AssociatedMembers are not
        /// transferred, and no base call is made, so any state held by Piece stays as it was.
        /// </summary>
        public virtual void Copy(RepairGusset from) {
            if(from == null || this == from)
                return;
            this.DamageGroupId = from.DamageGroupId;
            this.DamageIds = from.DamageIds;
            this.Polygon = from.Polygon;
            this.Angle = from.Angle;
            this.IsStructural = from.IsStructural;
            this.AllowedPartNumber = from.AllowedPartNumber;
            this.SingleLayer = from.SingleLayer;
            this.Width = from.Width;
            this.Length = from.Length;
            this.RefPoint1 = from.RefPoint1;
            this.RefPoint2 = from.RefPoint2;
            this.Origin = from.Origin;
            this.UseOrthogonalOffset = from.UseOrthogonalOffset;
            this.HorizOffset = from.HorizOffset;
            this.VertOffset = from.VertOffset;
            this.GussetLateralJustification = from.GussetLateralJustification;
            this.GussetMedialJustification = from.GussetMedialJustification;
            this.PercentSharedLoad = from.PercentSharedLoad;
            this.MinPercentSharedLoad = from.MinPercentSharedLoad;
            this.RepairSizeDetermination = from.RepairSizeDetermination;
            this.UsePresetSizes = from.UsePresetSizes;
            this.UpgradePriority = from.UpgradePriority;
            this.UpgradeOption_CheckGrainDirection = from.UpgradeOption_CheckGrainDirection;
            this.UpgradeOption_IncrementMaterial = from.UpgradeOption_IncrementMaterial;
            this.UpgradeOption_DoubleLayer = from.UpgradeOption_DoubleLayer;
            this.RepairLineDefinition = from.RepairLineDefinition;
            this.JointIDs = from.JointIDs;
            // Reading from.Material can trigger the source's lazy sheet lookup. The later
            // Sheathing assignment stores the same sheet again through the same setter.
            this.Material = from.Material;
            this.ApplicationFace = from.ApplicationFace;
            this.Sheathing = from.Sheathing;
            // RepairID is copied too, so both gussets end up with the same value.
            this.RepairID = from.RepairID;
            this.MaxCSI = from.MaxCSI;
            this.MaxCSILC = from.MaxCSILC;
            this.FailureNotes = from.FailureNotes;
        }

        /// <summary>
        /// Explicit interface member, so it can be called only through ISerializable. It pairs with
        /// the SerializationInfo constructor, which reads through SerializationHelper.SetFields.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
