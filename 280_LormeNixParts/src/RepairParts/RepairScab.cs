/*
 * Models a scab repair piece as a TrussMember. It stores repair settings such as damage ids,
 * offsets, justification, load sharing, status and failure notes, and serializes them through
 * SerializationHelper. Every constructor calls Initialize first to reset defaults. The member
 * constructor then copies geometry from the damaged member, and the serialization constructor
 * restores saved fields. The material object is not serialized; it is rebuilt lazily from a stored
 * id. Many inherited TrussMember properties are overridden with fixed values and setters that
 * discard their input, so assigning them has no effect on this class.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.Serialization;
using LormeNix.EntityTypes;
using LormeNix.Geometry;
using LormeNix.Infrastructure.Entity;
using LormeNix.AnalysisObject.TrussMembers;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Objects;
using LormeNix.Objects.Entity;
using LormeNix.ObjectsTruss;
using LormeNix.ObjectsTruss.Damage;
using LormeNix.ObjectsTruss.Repair;
using LormeNix.Pieces;
using LormeNix.Pieces.Objects;
using LormeNix.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Parts.RepairParts
{
    /// <summary>
    /// Serializable is paired with ISerializable, so saving goes through GetObjectData and loading
    /// goes through the SerializationInfo constructor, both of which hand the work to
    /// SerializationHelper.
    /// </summary>
    [Serializable()]
    public class RepairScab : TrussMember, IRepairScab, ISerializable
    {
        #region fields

        private int repairID = 0;
        private int damageGroupId = 0;
        private List<Guid> damageIds = new List<Guid>();

        private Polygon2D polygon = null;
        private string label;

        /// <summary>
        /// Only the resolved material object is excluded from serialization; after loading, the
        /// Material getter rebuilds it from materialID.
        /// </summary>
        [NonSerialized()]
        private IMaterial material = null;
        /// <summary>
        /// Persisted key for the material, kept in step with the material field by the Material
        /// setter.
        /// </summary>
        private Guid materialID = Guid.Empty;

        /// <summary>
        /// Passed to the material lookup when Material has to be rebuilt, so changing it before
        /// that first read affects which material is resolved.
        /// </summary>
        private IConsiderList considerList = null;
        private bool isStructural;
        private bool isOnFlat = false;
        private int allowedPartNumber = 0;
        private float length;

        private RepairApplicationFace applicationFace = RepairApplicationFace.Front;
        private RepairSize sizeDetermination = RepairSize.UserDefined;
        private RepairLineType repairLineDefinition = RepairLineType.Surrounds;
        private Point2D refPoint1;
        private Point2D origin;
        private bool isOnBottomChord;

        private float parallelOffset = 0.0f;
        private float perpendicularOffset = 0.0f;
        private bool useOrthogonalOffset;

        private RepairLateralJustification lateralPosition;
        private RepairMedialJustification medialPosition;

        private float percentSharedLoad;
        /// <summary>
        /// The initializer value is always overwritten, because every constructor calls Initialize,
        /// which sets this to .25.
        /// </summary>
        private float minPercentSharedLoad = 0.0f;
        private float maxCSI;
        private int maxCSILC;
        private RepairStatus repairStatus;

        private List<string> failureNotes = null;
        private EntityCollection<IRepairConnection> connections;

        private int layer;
        /// <summary>
        /// Created once in Initialize; the Copy methods copy entries into this instance rather than
        /// replacing it, and EndCuts exposes it read-only.
        /// </summary>
        private EndCutCollection _endCutCollection;
        private List<MLinePoint> memberPolygonLines;
        /// <summary>
        /// Not set by Initialize; it changes only through the ID setter or the Copy methods, each
        /// of which assigns a fresh Guid.
        /// </summary>
        private Guid _id;
        /// <summary>
        /// Set by Copy(TrussMember) to the member the scab was made from, and returned by Parent.
        /// </summary>
        private Member parent;
        #endregion

        #region constructors

        public RepairScab()
        {
            Initialize();
        }

        /// <summary>
        /// Builds a scab from an existing member: Initialize resets defaults, then the
        /// Copy(TrussMember) overload is chosen because the argument's static type is TrussMember.
        /// </summary>
        public RepairScab(TrussMember member)
        {
            Initialize();
            Copy(member);

            // copy over bevels
            Bevels = member.Bevels;

            // Copy has just pointed MLine at the source member's collection, so it is replaced
            // here with a new collection filled entry by entry, giving the scab its own line
            // objects.
            this.MLine = new MLineCollection(member.MLine.Count);

            int i = 0;
            // The loop writes this.MLine[i] for i from 0 to member.MLine.Count - 1, so it relies
            // on the new collection holding an entry at each of those indexes. Each source entry
            // must be of type MLine, or the cast throws InvalidCastException.
            foreach (IMLine mLinePoint in member.MLine)
            {
                MLine mlp = (MLine)mLinePoint;
                this.MLine[i].Copy(mlp);

                i++;
            }
        }

        #endregion
        #region public properties

        /// <summary>
        /// Resets every repair setting to its default after the base reset. It runs first in every
        /// constructor, so anything assigned before it would be lost.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            DamageGroupId = 0;
            DamageIds = new List<Guid>();
            Polygon = null;
            Angle = 0;
            IsStructural = true;
            IsOnFlat = false;
            AllowedPartNumber = 0;
            // New scabs start with a length of 48 and layer 1 until a Copy or a caller changes
            // them.
            Length = 48;
            Layer = 1;
            EntityMemberType = default(EntityTypeMember);
            RefPoint1 = new Point2D();
            Origin = new Point2D();
            UseOrthogonalOffset = true;
            ParallelOffset = 0.0f;
            PerpendicularOffset = 0.0f;

            RepairLineDefinition = RepairLineType.Surrounds;
            PercentSharedLoad = 0.0f;
            MinPercentSharedLoad = .25f;
            RepairSizeDetermination = RepairSize.UserDefined;
            ApplicationFace = RepairApplicationFace.Front;
            // Assigning null through the property also sets materialID to Guid.Empty, so no
            // earlier material id remains to be resolved.
            Material = null;
            Notches = new NotchCollection();
            ConsiderList = new ConsiderList();

            _endCutCollection = new EndCutCollection();
            SetMemberLabel("Repair Scab");
            // The cached label is taken from ExternalLabel right after SetMemberLabel, and Label
            // returns that cached value.
            label = ExternalLabel;
            ConnectionRegions = new EntityCollection<IRepairConnection>();

            IsScabRepair = true;
            RepairStatus = default(RepairStatus);
            MaxCSI = 0.0f;
            MaxCSILC = 0;
            FailureNotes = new List<string>();
        }
        #endregion

          #region constructors
         /// <summary>
         /// Deserialization constructor. Initialize runs first, so any field not restored by
         /// SetFields keeps its default. The material object stays null until the Material getter
         /// resolves it from the restored materialID.
         /// </summary>
         public RepairScab(SerializationInfo info, StreamingContext context)
         {
             Initialize();
             SerializationHelper.SetFields(this, info, context);
         }
         #endregion

        #region public properties

        public int RepairID
        {
            get { return repairID; }
            set { repairID = value; }
        }

        public int DamageGroupId
        {
            get { return damageGroupId; }
            set { damageGroupId = value; }
        }

        /// <summary>
        /// The getter never returns null: if the list was set to null, the next read replaces it
        /// with a new empty list.
        /// </summary>
        public List<Guid> DamageIds
        {
            get
            {
                if (damageIds == null)
                {
                    damageIds = new List<Guid>();
                }
                return damageIds;
            }
            set { damageIds = value; }
        }

        public override Polygon2D Polygon
        {
            get { return polygon; }
            set { polygon = value; }
        }


        /// <summary>
        /// Returns the cached label field, which is assigned only in Initialize and SetScabLabel.
        /// The SetMemberLabel calls in the Copy methods do not write this field.
        /// </summary>
        public override string Label
        {
            get { return label; }
        }

        /// <summary>
        /// Lazy material: when the field is null, the getter asks MaterialDeserializeUtils for the
        /// material matching materialID and considerList, then stores the result. If the lookup
        /// returns null, the next read tries again.
        /// </summary>
        public override IMaterial Material
        {
            get
            {
                if (material == null)
                {
                    material = MaterialDeserializeUtils.GetSerializedMaterial(material, materialID, considerList, null, null);
                }
                return material;
            }

            // Keeps materialID in step with the assigned object: a material stores its Id, and
            // null stores Guid.Empty.
            set
            {
                material = value;

                if (material != null)
                {
                    materialID = material.Id;
                }
                else
                {
                    materialID = Guid.Empty;
                }
            }
        }

        public override bool IsStructural
        {
            get { return isStructural; }
            set { isStructural = value; }
        }

        public int AllowedPartNumber
        {
            get { return allowedPartNumber; }
            set { allowedPartNumber = value; }
        }

        public float Length
        {
            get { return length; }
            set { length = value; }
        }

        /// <summary>
        /// Fixed value; it does not depend on the EntityMemberType set in Initialize or copied in
        /// Copy.
        /// </summary>
        public override EntityTypeMember DefaultEntityTypeMember
        {
            get { return EntityTypeMember.TrussSlackVertical; }
        }

        public RepairApplicationFace ApplicationFace
        {
            get { return applicationFace; }
            set { applicationFace = value; }
        }

        public RepairLineType RepairLineDefinition
        {
            get { return repairLineDefinition; }
            set { repairLineDefinition = value; }
        }

        public RepairSize RepairSizeDetermination
        {
            get { return sizeDetermination; }
            set { sizeDetermination = value; }
        }

        public Point2D RefPoint1
        {
            get { return refPoint1; }
            set { refPoint1 = value; }
        }

        public Point2D Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        public float ParallelOffset
        {
            get { return parallelOffset; }
            set { parallelOffset = value; }
        }

        public float PerpendicularOffset
        {
            get { return perpendicularOffset; }
            set { perpendicularOffset = value; }
        }

        public bool UseOrthogonalOffset
        {
            get { return useOrthogonalOffset; }
            set { useOrthogonalOffset = value; }
        }

        public RepairLateralJustification ScabLateralPosition
        {
            get { return lateralPosition; }
            set { lateralPosition = value; }
        }

        public RepairMedialJustification ScabMedialPosition
        {
            get { return medialPosition; }
            set { medialPosition = value; }
        }

        public float PercentSharedLoad
        {
            get { return percentSharedLoad; }
            set { percentSharedLoad = value; }
        }

        public float MinPercentSharedLoad
        {
            get { return minPercentSharedLoad; }
            set { minPercentSharedLoad = value; }
        }

        /// <summary>
        /// Lazily creates an empty collection, so reads never return null even after a null
        /// assignment.
        /// </summary>
        public EntityCollection<IRepairConnection> ConnectionRegions
        {
            get
            {
                if (connections == null)
                {
                    connections = new EntityCollection<IRepairConnection>();
                }
                return connections;
            }
            set { connections = value; }
        }

        #region IDesignComponent Members

        public RepairStatus RepairStatus
        {
            get { return repairStatus; }
            set { repairStatus = value; }
        }

        public float MaxCSI
        {
            get { return maxCSI; }
            set { maxCSI = value; }
        }

        public int MaxCSILC
        {
            get { return maxCSILC; }
            set { maxCSILC = value; }
        }

        public bool IsOnBottomChord
        {
            get { return isOnBottomChord; }
            set { isOnBottomChord = value; }
        }

        /// <summary>
        /// Unlike DamageIds, this getter does not recreate the list, so it returns null if null was
        /// assigned.
        /// </summary>
        public List<string> FailureNotes
        {
            get { return failureNotes; }
            set { failureNotes = value; }
        }

        #endregion

        #endregion
        #region implementation of ICloneable

        /// <summary>
        /// MemberwiseClone is shallow: the clone keeps the same ID and shares the same lists,
        /// collections and polygon references as this instance.
        /// </summary>
        public override object Clone()
        {
            return base.MemberwiseClone();
        }

        #endregion

        /// <summary>
        /// Sets ExternalLabel and the cached label field together, so Label returns the new text at
        /// once.
        /// </summary>
        public void SetScabLabel(string szLabel)
        {
            this.ExternalLabel = szLabel;
            label = szLabel;
        }

        #region IMemberPiece Members


        /// <summary>
        /// A get-only auto-property can be assigned only in a constructor; in this class only the
        /// member-copying constructor assigns it.
        /// </summary>
        public override IEnumerable<IBevel> Bevels
        {
            get;
        }

        public IEnumerable<IThinningCut> ThinningCutList
        {
            get;
            set;
        }

        public override IConsiderList ConsiderList
        {
            get
            {
                return considerList;
            }
            set
            {
                considerList = value;
            }
        }

        public override bool IsOnFlat
        {
            get
            {
                return isOnFlat;
            }
            set
            {
                isOnFlat = value;
            }
        }

        public override int Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        public override NotchCollection Notches
        {
            get;
            set;
        }

        public override int PointsOnEnd0
        {
            get;
            set;
        }

        /// <summary>
        /// Reads and writes the same polygon field as Polygon, so a change through either property
        /// is seen by both.
        /// </summary>
        public Polygon2D LocalPlanPolygon
        {
            get
            {
                return polygon;
            }

            set
            {
                polygon = value;
            }
        }

        public override IEndCutCollection EndCuts
        {
            get
            {
                return _endCutCollection;
            }
        }
        
        /// <summary>
        /// Lazily creates an empty list so callers can add points without a null check; the Copy
        /// methods replace it with the source's list.
        /// </summary>
        public override List<MLinePoint> PolygonLines
        {
            get
            {
                if (memberPolygonLines == null)
                {
                    memberPolygonLines=new List<MLinePoint>();
                }
                return memberPolygonLines;
            }
            set
            {
                memberPolygonLines = value;
            }
        }

        /// <summary>
        /// Always reports the current Polygon; assignments are discarded.
        /// </summary>
        public override Polygon2D ModifiedPolygon
        {
            get
            {
                return this.Polygon;
            }
            set
            { }
        }

        public int DefaultFabItemMember
        {
            get
            {
                return 0;
            }
            set { }
        }
        /// <summary>
        /// OriginalMaterial, OldMaterial and TempMaterial all return the lazily resolved Material,
        /// and their setters discard input, so material changes must go through Material.
        /// </summary>
        public override IMaterial OriginalMaterial
        {
            get
            {
                return this.Material;
            }
            set
            { }
        }
        public override IMaterial OldMaterial
        {
            get
            {
                return this.Material;
            }
            set { }
        }
        public override IMaterial TempMaterial
        {
            get
            {
                return this.Material;
            }
            set { }
        }
        public Guid ID
        {
            get { return this._id; }
            set { _id = value; }
        }
        
        /// <summary>
        /// Fixed geometry values: one ply and constant depth and thickness, whatever Material or
        /// Length hold.
        /// </summary>
        public override int Plies
        {
            get
            { return 1; }
            set
            { }
        }

        public override float MemberDepth
        {
            get { return 90.0f; }
        }

        public override float MemberThickness
        {
            get { return 35.0f; }
        }

        public override bool IsTurbowebCut
        {
            get { return false; }
        }

        public override LineType LineType
        {
            get
            {
                return LineType.DEFAULT;
            }
        }

        /// <summary>
        /// Always reports ScabOnBottom; it does not follow IsOnBottomChord, and assignments are
        /// discarded.
        /// </summary>
        public override LineLocn LineLocation
        {
            get
            { return LineLocn.ScabOnBottom; }

            set { }
        }

        public override LineParameter LineParams
        {
            get
            {
                return null;
            }
            set { }
        }

        public override bool IsApplyOffsetTimesSize
        {
            get { return false; }
        }

        public override bool AreLinesSolved
        {
            get { return true; }
            set { }
        }


        public override MemberEnds InfiniteEnd
        {
            get
            { return MemberEnds.None; }
            set { }
        }

        /// <summary>
        /// Always reports four points.
        /// </summary>
        public override int Points
        {
            get { return 4; }

        }

        public override bool IsPosiMember
        {
            get { return false; }
        }

        public override bool IsSolidMember
        {
            get { return true; }
        }


        public override bool IsLineMember
        {
            get { return false; }
        }
        public override bool IsUltraSpan
        {
            get { return false; }
        }

        public override bool IsWoodMember
        {
            get { return true; }
        }

        public override Fixity MaterialFixity
        {
            get
            {
                return Fixity.Empty;
            }
            set { }
        }
        public override int Continuity
        {
            get
            {
                return 0; //0 => No continuity    1 => Continuous    2 => Cantilevered
            }
            set { }
        }

        public override bool IsMaterialUpdated
        {
            get { return false; }
            set { }
        }

        public override PosiStyle PosiStyle
        {
            get
            {
                return PosiStyle.Y6;
            }
            set { }
        }

        public override WebOptimized IsWebOptimized
        {
            get
            {
                return WebOptimized.None;
            }
            set
            { }
        }

        public override ITurboWeb[] TurboWeb
        {
            get
            {
                return null;
            }
            set
            {
                
            }
        }

        public override bool IsVerticalCuttingCorrectedForTurboWeb
        {
            get
            { return false; }
            set
            { 
                
            }
        }

        public override bool IsTurboWebApexVertical
        {
            get
            { return false; }
            set
            { 
                
            }        
        }

        public override InputGroupType InputGroup
        {
            get
            { return InputGroupType.NormalInput; }
            set
            {
                
            }
        }
        
        public override SquareCut SqCutStatus
        {
            get
            { return SquareCut.Unknown; }
            set
            {
                
            }
        }
        #endregion
        #region ICommonInterface Members

        /// <summary>
        /// These flags are constant, and their setters discard input.
        /// </summary>
        public override bool IsHeelMbr
        {
            get { return true; }
            set { }
        }
        public override bool IsOriginalSpliceMember
        {
            get { return true; }
            set { }
        }

        public override Member Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        }

        public override bool IsStackMember
        {
            get { return false; }
            set { }
        }
        #endregion

        #region ITrussMember members

        /// <summary>
        /// Fixed member type for every scab, regardless of the member it was copied from.
        /// </summary>
        public override MemberType MemberType
        {
            get { return MemberType.TrussScabVMbr; }
        }
        public override bool HasLongEdgeBevel
        {
            get { return false; }
        }
        public override bool IsSquareCutMember
        {
            get { return false; }
            set { }
        }

        public override bool ShowStatus
        {
            get { return true; }
            set { }
        }
        #endregion
     
        #region publlic methods

        /// <summary>
        /// Copies repair settings from another scab. DamageIds and FailureNotes are assigned by
        /// reference, so both scabs share the same list objects. End cuts are copied into this
        /// scab's own collection; the cast throws InvalidCastException if the source's EndCuts is
        /// not an EndCutCollection.
        /// </summary>
        public virtual void Copy(RepairScab from)
        {
            this.IsScabRepair = true;
            // RepairID, Layer, RepairStatus, ConnectionRegions, Parent and the lateral and medial
            // positions are not copied, so they keep the values this instance already holds.
            this.DamageGroupId = from.DamageGroupId;
            this.DamageIds = from.DamageIds;

            this.Polygon = from.Polygon;
            this.Angle = from.Angle;
            this.Material = from.Material;
            this.IsStructural = from.IsStructural;
            this.IsOnFlat = from.IsOnFlat;
            this.AllowedPartNumber = from.AllowedPartNumber;
            this.Length = from.Length;
            this.EntityMemberType = from.EntityMemberType;
            this.RefPoint1 = from.RefPoint1;
            this.Origin = from.Origin;
            this.UseOrthogonalOffset = from.UseOrthogonalOffset;
            this.ParallelOffset = from.ParallelOffset;
            // Reads the private field rather than the property; both give the same value.
            this.PerpendicularOffset = from.perpendicularOffset;

            this.RepairLineDefinition = from.RepairLineDefinition;
            this.PercentSharedLoad = from.PercentSharedLoad;
            this.MinPercentSharedLoad = from.MinPercentSharedLoad;
            this.RepairSizeDetermination = from.RepairSizeDetermination;
            this.ApplicationFace = from.ApplicationFace;
            this.Material = from.Material;

            this.Line = from.Line;
            this.MLine = from.MLine;
            this.MaterialFixity = from.MaterialFixity;
            this.ID = Guid.NewGuid(); // each copy gets its own ID
            this.Polygon = from.Polygon;
            this.PolygonLines = from.PolygonLines;
            // Copying into the existing collection keeps the end-cut instance created in
            // Initialize, so it is not shared with the source.
            this._endCutCollection.Copy((EndCutCollection)from.EndCuts);

            this.MaxCSI = from.MaxCSI;
            this.MaxCSILC = from.MaxCSILC;
            this.FailureNotes = from.FailureNotes;

            this.IsOnBottomChord = from.IsOnBottomChord;

            this.LineParams = from.LineParams;
            this.ConsiderList = from.ConsiderList;
            //Set Label
            SetMemberLabel(from.Label + " Repair Scab");
        }

        #endregion

        /// <summary>
        /// Copies geometry and material from the damaged member and links back to it through
        /// Parent. The source must be a Piece, because Material and Label are read through that
        /// cast, which throws InvalidCastException otherwise. Repair-specific settings such as
        /// damage ids, offsets and load sharing are not touched, so they keep the values set by
        /// Initialize.
        /// </summary>
        public void Copy(TrussMember from)
        {
            this.IsScabRepair = true;

            this.Polygon = from.Polygon;
            this.Angle = from.Angle;
            // Material is assigned twice from the same source, once here and again below; the
            // later assignment is the one that remains.
            this.Material = ((Piece)from).Material;
            this.IsStructural = from.IsStructural;
            this.IsOnFlat = from.IsOnFlat;
            this.EntityMemberType = from.EntityMemberType;
            this.Material = ((Piece)from).Material;

            this.Line = from.Line;
            // This points MLine at the source's collection; the member constructor then replaces
            // it with its own copy.
            this.MLine = from.MLine;
            this.MaterialFixity = from.MaterialFixity;
            this.ID = Guid.NewGuid(); // each copy gets its own ID
            this.Polygon = from.Polygon;
            this.PolygonLines = from.PolygonLines;
            // Same end-cut rule as Copy(RepairScab): entries are copied into the
            // Initialize-created collection, and the source's EndCuts must be an EndCutCollection.
            this._endCutCollection.Copy((EndCutCollection)from.EndCuts);
            this.Layer = from.Layer;

            this.LineParams = from.LineParams;
            this.ConsiderList = from.ConsiderList;
            //Set Label
            SetMemberLabel(((Piece)from).Label + " Repair Scab");
            this.Parent = from;
            this.IsOnBottomChord = false; // in the future we may handle repairing the web members
            // Status is reset so a scab made from a member starts with the default repair status.
            this.RepairStatus = default(RepairStatus);
        }
        #region ISerializable Members

        /// <summary>
        /// Explicit interface implementation, so it is reached only through ISerializable. It
        /// writes fields through the same helper that the serialization constructor reads from.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    }
}
