extern alias floorContainer;
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using LormeNix.TrussDesignEngine.Commands;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Geometry;
using Daldaren.Engineering;
using Daldaren.Materials;
using Daldaren.Material.ModelAccess;
using Daldaren.Material.Common;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.Shared.DesignInterface;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.LocalizedStrings;
using Daldaren.Woodwall.Utilities;
using Daldaren.ServiceInterfaces.UserLoad;
using Daldaren.Utilities;
using LormeNix.Utilities.XmlComparison;
using LormeNix.TrussDesignEngine.AutomationXML;
using LormeNix.DisplayProperties;
using Daldaren.Commonwall.Utilities;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces.Packages;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Accessory;
using Daldaren.ServiceInterfaces.SearchAndView;
using Distance = LormeNix.DisplayProperties.UnitDisplayTypes.Distance;
using Slope = LormeNix.DisplayProperties.UnitDisplayTypes.Slope;
using FloorZoneInfo = floorContainer::Daldaren.Entity.FloorZoneInfo;
using TempFloorZoneRegion = floorContainer::Daldaren.Entity.TempFloorZoneRegion;
using Daldaren.Shared.DisplayProperties.Truss;
using Daldaren.Shared.DisplayProperties.Grouping;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.EntityTypes;
using TrussBuildType = LormeNix.ModeledTruss.TrussBuildType;
using ChordTypes = Daldaren.Engineering.ChordTypes;
using GableType = Daldaren.Shared.DisplayProperties.Truss.GableType;
using TrussTopChordProfileSetting = LormeNix.Truss.StructureGeometry.TrussTopChordProfileSetting;
using DrawingFlags = Daldaren.ServiceInterfaces.DrawingBufferContextFlags;

namespace Daldaren.Entity
{
    /// <summary>
    /// Represents the concrete Entity implementation of the Wood Header Truss.
    /// The model of the Header Truss is held in its MemberProblem.
    /// </summary>
    [Serializable()]
    public class WoodWallTrussHeader : HeaderBase, ITrussHeader, IContainsMultipleLabels, Daldaren.ServiceInterfaces.SearchAndView.IModelDataProvider,
        IExposesMemberProblemTruss, ITrussProfile, ISelectableTruss, IConditionTag, LormeNix.ModeledTruss.Details.ITrussDetailCollection, ITrussHeaderTruss,
        LormeNix.ModeledTruss.IWallOpeningData, LormeNix.ModeledTruss.IModeledFloorData, Daldaren.ServiceInterfaces.Truss.IBasicTruss, IStructural,
        Daldaren.ServiceInterfaces.Truss.IGroupedTruss, IAllowLoadInElevation, IElevationViewDisplayer, IExposesMemberProblemDesignSettable,
        IDynamicTypedEntity, IConditionalModify, Daldaren.ServiceInterfaces.AutoDimension.IAutoDimensionableTruss, IAutomationXmlTrussOutput
    {
        /// <summary>
        /// Settings of this header: ply, spacing, truss depth, materials, type description and
        /// labeling flags. A header built by the copy constructor holds the same instance as its
        /// source, so a change made through either one is seen by both.
        /// </summary>
        private WoodWallTrussHeaderProperties _properties;
        /// <summary>
        /// Truss member problem holding the TC/BC points, supports and loads. It is serialized with
        /// the entity, left null by the copy constructor, and created on first access through
        /// MPTruss.
        /// </summary>
        private IMemberProblemTrussEx _memberProb;
        /// <summary>
        /// Cache of truss design entities and change notifications. It is not serialized and is
        /// rebuilt on demand by DesignDataCache.
        /// </summary>
        [NonSerialized]
        private TrussDesignDataCache _designDataCache;
        /// <summary>
        /// Exists only between ElevationViewOpening, for a header with an engineering truss, and
        /// ElevationViewClosing or RefreshElevationView. Drawing, ShouldElevationSupportsBeDrawn,
        /// AdditionalElevationViewEntities and Entities all test whether it is null.
        /// </summary>
        [NonSerialized]
        private TrussElevationEntityContainer trussElevationEntityContainer;
        /// <summary>
        /// Centerlines and plating groups of the opening or component members captured by
        /// GetOpeningMembersToAddToHeaderComponent. It stays null until that method first runs, and
        /// CalculateMemberBearings adds bearings from it only when it is non-null.
        /// </summary>
        private List<IPointToPointMemberInputParameters> _openingMembers;
        /// <summary>
        /// True only when the most recent GetOpeningMembersToAddToHeaderComponent call captured at
        /// least one member.
        /// </summary>
        private bool _includeOpeningMembers;
        /// <summary>
        /// Value stored and returned by CachedSupportedUserLoadsForLabelling; this class never
        /// fills it itself.
        /// </summary>
        [NonSerialized]
        private IEnumerable<IUserLoad> _cachedSupportedUserLoadsForLabelling;
        private bool trussNeedsRebuild;
        /// <summary>
        /// Backing list for UniqueTrussGroup, created on first read. Writes to that property are
        /// discarded, so callers can only change the list's contents.
        /// </summary>
        [NonSerialized]
        private List<Daldaren.ServiceInterfaces.Truss.IBasicTruss> _uniqueTrussGroup;
        private LabelLocation preferredLabelLocation;
        [NonSerialized]
        private IPackageEntity _selectedPackage;
        [NonSerialized]
        private ITrussGroupEntity _parentProductionTrussGroup;
        [NonSerialized]
        private ITrussGroupEntity _parentDeliveryTrussGroup;

        /// <summary>
        /// Gives direct access to the settings object; setting it replaces the instance that every
        /// other member of this class reads.
        /// </summary>
        public WoodWallTrussHeaderProperties Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
        /// <summary>
        /// Wall entities drawn faded behind the header in the elevation view. SetupFadedEntities
        /// fills the list on demand, and it is cleared when the elevation view closes and whenever
        /// the profile or bearings change, so the next elevation draw rebuilds it from the current
        /// wall.
        /// </summary>
        [NonSerialized]
        private List<Daldaren.ServiceInterfaces.IEntity> fadedEntities = new List<Daldaren.ServiceInterfaces.IEntity>();
        /// <summary>
        /// Option truss groups this header belongs to, read and replaced through the IGroupedTruss
        /// interface.
        /// </summary>
        [NonSerialized]
        private IList<IOptionTrussGroup> _parentOptionTrussGroups = new List<IOptionTrussGroup>();

        /// <summary>
        /// Constructor 
        /// </summary>
        public WoodWallTrussHeader()
        {
            // Only the settings are created here; the member problem is built on first MPTruss
            // access, which needs the parent opening or component wall to be in place.
            _properties = new WoodWallTrussHeaderProperties();
        }
        /// <summary>
        /// Implementation of IEntity.
        /// </summary>
        /// <returns>Return a copy of a WoodWallTrussHeader.</returns>
        public override Daldaren.ServiceInterfaces.IEntity CreateCopy()
        {
            // The copy shares the settings instance with this header and starts without a member
            // problem, so its geometry is rebuilt when its MPTruss is first read.
            return new WoodWallTrussHeader( this );
        }
        /// <summary>
        /// Copy Constructor 
        /// </summary>
        /// <param name="headerToCopy">WoodWallTrussHeader to copy.</param>
        public WoodWallTrussHeader(WoodWallTrussHeader headerToCopy)
        {
            // Only the settings reference is taken; parents, label, member problem and caches are
            // not carried over.
            _properties = headerToCopy.Properties;
        }
        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        protected WoodWallTrussHeader(SerializationInfo info, StreamingContext context)
            : base(info, context, typeof(WoodWallTrussHeader))
        {}

        /// <summary>
        /// This will return an array of geometry points associated with the footprint of the Header Truss.  
        /// These points are used for display/drawing and snapping purposes.  
        /// In the case of a header truss, the reported array will be in the form of the computation <br></br> 
        /// of the TC and BU polylines 2D point collections offset by the header placement origin.  The following is a graphic 
        /// representation of those points:<br></br>
        /// <code>
        ///   --------------------------------------------    --- Top Height (TH)
        ///   |                                          /
        ///   |                                       /
        ///   |                                   /
        ///   |                                  /)   <-------- Bottom Height (BH)
        ///   |_________________________________/ 
        /// </code>
        /// </summary>
        public override Daldaren.Geometry.FPoint[] HeaderPoly
        {
            // Corners go in the order BC start, BC end, TC end, TC start, each offset by
            // OriginInWallCoordinates, which is not mirrored for walls that start at the right
            // end. For example, a 36 by 12 profile with an origin of (100, 80) gives (100, 80),
            // (136, 80), (136, 92) and (100, 92).
            get
            {
                // Put the four corners in an array.
                return new FPointArray()
                {
                    MPTruss.BCPointsCollection[0] + OriginInWallCoordinates,
                    MPTruss.BCPointsCollection[1] + OriginInWallCoordinates,
                    MPTruss.TCPointsCollection[1] + OriginInWallCoordinates,
                    MPTruss.TCPointsCollection[0] + OriginInWallCoordinates
                }.ToFPointArray();
            }                
	    }

        /// <summary>
        /// Same corner order as HeaderPoly, but offset by Origin, which is measured from the
        /// fabricated start of the wall and mirrored when the wall starts at the right end, so the
        /// two polygons differ in X for such walls.
        /// </summary>
        protected override Daldaren.Geometry.Polygon4 AssociatedEntityPolygon
        {
            get { return new Daldaren.Geometry.Polygon4(MPTruss.BCPointsCollection[0] + Origin, MPTruss.BCPointsCollection[1] + Origin, 
                                               MPTruss.TCPointsCollection[1] + Origin, MPTruss.TCPointsCollection[0] + Origin); }
        }

        public override ILabel HeaderElevationLabel
        {
            get
            {
                // Each read copies the main label's text onto the elevation label, writing only
                // when the texts differ. Nothing is synced when either label is missing, and the
                // base label is returned either way.
                if (base.HeaderElevationLabel != null && this.Label != null)
                {
                    if(base.HeaderElevationLabel.Text != Label.Text)
                    {
                        base.HeaderElevationLabel.Text = Label.Text;
                    }
                }
                return base.HeaderElevationLabel;
            }
            set
            {
                base.HeaderElevationLabel = value;
            }
        }

        /// <summary>
        /// Headers carry no condition tag: reads return an empty string and writes are discarded.
        /// </summary>
        string IConditionTag.ConditionTag
        {
            get { return string.Empty; }
            set { }
        }

	    /// <summary>
        /// Gets the ply of the Wood Header Truss.
        /// </summary>
        public override int Ply
        {
            get { return Properties.Ply; }
        }

        /// <summary>
        /// Gets the Design tag from the ILabel object.
        /// </summary>
        public override string DesignTag
        {
            get
            {
                string tag = string.Empty;
                // Returns an empty tag when there is no label; otherwise the label is read through
                // IDesignTag.
                if (this.Label != null)
                    tag = (Label as IDesignTag).DesignTag;

                return tag;
            }
            set
            {
                // A write with no label is ignored. The parent is told about the label only when
                // the tag actually changes, which avoids a rebuild for an unchanged value.
                if (this.Label != null)
                {
                    if (Label.DesignTag != value)
                    {
                        Label.DesignTag = value;

                        // Build/update action
                        Parent.EntityChanged((Daldaren.ServiceInterfaces.IEntity)Label, EntityChangeType.LabelMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the text of the label associated with this WoodWallTruss.
        /// This method is a replacement of the use of a public property for the requested value to ensure
        /// it is not added to generated documents.
        /// </summary>
        /// <returns></returns>
        public string GetLabel()
        {
            // Reads the label text directly, so a label must exist.
            return Label.Text;
        }
                
        /// <summary>
        /// Gets the text to be used as a label for the MemberProblem of the WoodWallTruss.
        /// </summary>
        public override string MemberProblemLabel
        {
            // Resolves through EntityName: the label text, or the entity type name when there is
            // no label.
            get {  return EntityName; }
        }

        /// <summary>
        /// Returns the truss MemberProblem of the WoodWallTrussHeader.
        /// </summary>
        public override Daldaren.ServiceInterfaces.IMemberProblem MemberProblem
        {
            get { return MPTruss as Daldaren.ServiceInterfaces.IMemberProblem; }
        }
		
        public IMemberProblemTrussEx MPTruss
        {
            get
            {
                // Lazy creation. CreateMemberProblem assigns the field before it initializes the
                // geometry, so the nested MPTruss read inside InitializeMemberProblem finds the
                // new instance instead of creating another.
                if (_memberProb == null) CreateMemberProblem();

                return _memberProb;
            }
        }

        private void CreateMemberProblem()
        {
            // Assigning before InitializeMemberProblem matters, because UpdateTrussGeometry reads
            // MPTruss and MemberProblem throughout.
            _memberProb = MemberProblemFactory.CreateMemberProblemInstance(this) as IMemberProblemTrussEx;
            InitializeMemberProblem();
        }

        private void InitializeMemberProblem()
        {
            // Geometry is filled in only when a member problem of the expected interface was
            // obtained.
            if (MPTruss != null)
            {
                UpdateTrussGeometry();
            }
        }

        private void UpdateMemberProblem2DPoints(FPointArray tcPoints, FPointArray bcPoints)
        {
            // Replaces the point collections in place, clearing them and then adding the new
            // points, so the member problem keeps the same collection objects. It uses the field
            // directly because it runs only after the member problem exists.
            IMemberProblemTrussEx mp = _memberProb;
            mp.TCPointsCollection.Clear();
            mp.BCPointsCollection.Clear();
            mp.TCPointsCollection.AddRange(tcPoints);
            mp.BCPointsCollection.AddRange(bcPoints);
        }

        /// <summary>
        /// Sets the member problem's conversion point and rotation, which map the local elevation
        /// profile into plan coordinates. The out flag is true only when the new conversion point
        /// lies more than ToleranceDistance from the old one; without a wood wall parent nothing is
        /// set and the flag is false.
        /// </summary>
        private void UpdateLocalFrameOfReference(FPointArray bcPoints, out bool hasConversionPointChanged)
        {
            if (ParentWoodWall != null)
            {
                PlanViewTransformer converter = ((IElevationViewCommonWall)ParentWall).PlanViewTransformer;

                // Points are placed half the wall thickness across the wall from its reference
                // line before the transformer moves them into plan.
                float verticalOffset = 0.5f * ParentWall.Thickness;

                FPoint offset = Origin;

                // Check the ParentWall's StartsAtRightEnd status to see if it needs to be in the reversed direction
                float startX = ((IElevationViewCommonWall)ParentWall).StartsAtRightEnd ? ParentWall.MirrorElevation(bcPoints[1].X + offset.X) : (bcPoints[0].X + offset.X);
                float endX = ((IElevationViewCommonWall)ParentWall).StartsAtRightEnd ? ParentWall.MirrorElevation(bcPoints[0].X + offset.X) : (bcPoints[1].X + offset.X);
                Point3D pStartPlan = converter.Move(new Point3D(startX, verticalOffset, (bcPoints[0].Y + offset.Y)));
                Point3D pEndPlan = converter.Move(new Point3D(endX, verticalOffset, (bcPoints[1].Y + offset.Y)));
                // The rotation is the negated plan angle from the start point to the end point.
                float rotationAngle = -1.0f * (float)(pStartPlan.Point2D().Angle(pEndPlan.Point2D()));

                // The Z of the conversion point adds the wood wall's BottomHeight to the header's
                // bottom height within the wall; BottomHeight and TopHeight of this header are
                // read back from this value.
                Point3D conversionPoint = new Point3D(pStartPlan.X, pStartPlan.Y, pStartPlan.Z + ParentWoodWall.BottomHeight);
                // Compared before SetConversionInfo, while the member problem still holds the
                // previous conversion point.
                hasConversionPointChanged = MPTruss.ConversionPoint.Distance(conversionPoint) > Units.ToleranceDistance;
                MPTruss.SetConversionInfo(conversionPoint, rotationAngle);
            }
            else
            {
                // No wood wall parent means no frame is computed, and the existing conversion
                // point is kept.
                hasConversionPointChanged = false;
            }
        }

        /// <summary>
        /// Produces a rectangle in local coordinates: BC from (0, 0) to (length, 0) and TC from (0,
        /// height) to (length, height). Depth, HeaderPoly and the bearing code rely on index 0
        /// being the left end and index 1 the right end.
        /// </summary>
        private void CalculateProfilePoints(out FPointArray tcPts, out FPointArray bcPts)
        {
            tcPts = new FPointArray();
            bcPts = new FPointArray();

            float length;
            float height;

            // The component wall supplies the length and height directly.
            if (IsComponentCase)
            {
                // Translate the stud length into the header length.
                ((ComponentOpeningWall)ParentWall).GetHeaderParameters(out length, out height);
            }
            else
            {
                OpeningAssembly opening = (OpeningAssembly)Parent;

                float bottomOfOpening;
                float topOfOpening;
                float bottomOfHeader;
                float topOfHeader;
                float minX;
                float maxX;

                // Length comes from the third and fourth outputs of the extents call, which Origin
                // reads as the header start and end X.
                if(opening.ShareHeader)
                {
                    opening.GetSharedOpeningAndHeaderExtents(out minX, out maxX, out bottomOfHeader, out topOfHeader);
                }
                else
                {
                    opening.GetOpeningAndHeaderExtents(out maxX, out minX, out bottomOfHeader, out topOfHeader);
                }
                // The min and max X written here replace those from the call above, so the wall
                // region query below spans this call's extents, and the top of the opening also
                // comes from this call.
                opening.GetOpeningExtents(out minX, out maxX, out bottomOfOpening, out topOfOpening);
                // When the opening includes a header sill, the header sits above it, so the sill
                // material width is taken off the height.
                float sillHeight = 0.0f;
                if (((OpeningAssembly)Parent).Properties.IncludeHeaderSill)
                    sillHeight = CommonWallUtilities.GetMaterialWidth(((OpeningAssembly)Parent).Properties.HeaderSillMaterial.SelectedInstanceMaterial);

                // Find the top most point of the adjacent region on the left, right, above opening.
                float topOfRegion = ParentWall.GetWallRegionsMinusPlates().GetEverythingBetween(minX, maxX).TopMostY;
                // Absolute difference so the order of the two extents does not matter; for
                // example, 40 and 76 give a length of 36.
                length = System.Math.Abs(bottomOfHeader - topOfHeader);
                // For example, a region top of 120 over an opening top of 80 with a 1.5 sill
                // gives a height of 38.5.
                height = (topOfRegion - (topOfOpening + sillHeight));
            }


            // TC is added before BC and left before right; DoProfilePointsDiffer compares point by
            // point in this order.
            tcPts.Add(new FPoint(0, height));
            tcPts.Add(new FPoint(length, height));
            bcPts.Add(new FPoint(0, 0));
            bcPts.Add(new FPoint(length, 0));
        }

        /// <summary>
        /// Provides the Depth of the Wood Header Truss, which is the height of the rectangular frame.
        /// </summary>
        public override float Depth
        {
            get
            {
                
                // With the rectangular profile this is the height from CalculateProfilePoints; the
                // base value is used only before the point collections are filled.
                if (MPTruss.TCPointsCollection.Count > 0 && MPTruss.BCPointsCollection.Count > 0)
                    return MPTruss.TCPointsCollection[0].Y - MPTruss.BCPointsCollection[0].Y;

                // Reached only when either point collection is empty.
                return base.Depth;
            }
        }

        public override MemberProblemType MemberProblemType
        {
            get
            {
                // Reported as a truss member problem in both the component and the opening case.
                return MemberProblemType.TRUSS;
            }
        }

        /// <summary>
        /// Calculates the profile of the header truss and replaces the MemberProblem's supports with the
        /// bearings calculated from the trimmers, posts and columns below the bottom chord.
        /// </summary>
        /// <param name="wallBearings">Not used.</param>
        /// <param name="advanceStatus">Not used.</param>
        public override void EstablishMemberConnections(IEnumerable<IBearing> wallBearings, bool advanceStatus)
        {
            // Both arguments are ignored. Only the BC points are used, to rebuild the bearings;
            // the TC/BC points and the conversion point of the member problem are not touched
            // here.
            FPointArray tcPts;
            FPointArray bcPts;
            CalculateProfilePoints(out tcPts, out bcPts);

            // Supports are replaced unconditionally here, unlike UpdateTrussGeometry, which
            // replaces them only when they differ.
            List<IMemberConnection> bearings = CalculateMemberBearings(bcPts);
            UpdateMemberBearings(bearings);
        }


        /// <summary>
        /// Returns the set of groups that are valid for this Entity based on the current mode. If null is returned this implies
        /// all groups in the datamodel are valid.
        /// </summary>
        /// <param name="viewType">The view type where the entity will take part.</param>
        /// <param name="viewedEntityID">The entity current being viewed where applicable.</param>
        /// <returns></returns>
        public override IEnumerable<ModelDataGroup> GetSupportedGroups(ViewType viewType, Guid viewedEntityID)
        {
            // Only the floor truss group is offered whatever the view, and UpdateData fills data
            // only for that group.
            yield return ModelDataGroup.FloorTruss;
        }

        public override void HandleMemberProblemReset()
        {
            // Reruns UpdateTrussGeometry against the existing member problem, which MPTruss
            // creates first if needed.
            InitializeMemberProblem();
        }

        #region IContainsMultipleLabels implementation

        Type IContainsMultipleLabels.LabelSettingsTypeForLabel(ILabel label)
        {
            // The main label uses this header's label settings type, and any other label, such as
            // the header elevation label, uses the header elevation label settings.
            if (label == this.Label)
                return LabelSettingsType;

            return typeof(DisplayHeaderElevationLabelSettings);
        }

        public override Type LabelSettingsType
        {
            // The runtime type of the settings found by LabelSettings.
            get { return LabelSettings.GetType(); }
        }

        #endregion

        #region ITrussHeader::PDS Support

        /// <summary>
        /// No structure checks are run for this header.
        /// </summary>
        public override void RunPDSChecks(IStructureCheckSettings structureSettings)
        {
        }
        #endregion

        #region Truss Interface Implementations
        /// <summary>
        /// Gets the ProductionTruss entity id of the ProductionTruss frame object.
        /// </summary>
        /// 
        public System.Guid ProductionTrussID { get { return this as Daldaren.ServiceInterfaces.IEntity == null ? ID : (this as Daldaren.ServiceInterfaces.IEntity).ID; } }

        /// <summary>
        /// Gets the distance from the engineering truss point to the production truss
        /// </summary>
        /// <remarks></remarks>
        /// Headers don't have overhangs.
        public float DistanceToOverhang { get { return 0.0f; } }

        /// <summary>
        /// Gets the production truss set number.
        /// </summary>
        public int TrussSetNumber
        {
            // Headers report no truss set: set number 0, set type None, no defining truss, and a
            // profile that is never reversed.
            get { return 0; }
        }

        /// <summary>
        /// Gets the production truss set type: hip, gable, etc.
        /// </summary>
        public LormeNix.EntityTypes.EntitySetType TrussSetType
        {
            get
            {
                return LormeNix.EntityTypes.EntitySetType.None;
            }
        }

        /// <summary>
        /// Gets the Guid to the next pitch changing point inward from the gable end.
        /// </summary>
        public Guid? DefiningTrussID
        {
            get
            {
                return new Guid?();
            }
        }

        /// <summary>
        /// Gets the production truss reverse profile bool.
        /// </summary>
        public bool IsProfileReversedProduction
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the user defined distance to engineering overhang.
        /// </summary>
        /// <remarks>Headers don't have overhangs.</remarks>
        public float UserDefinedDistanceToOverhang
        {
            // The overhang values are fixed at zero and writes are discarded.
            get { return 0.0f; }
            set { }
        }

        /// <summary>
        /// Gets or sets the system calculated distance to engineering overhang.
        /// </summary>
        /// <remarks>Headers don't have overhangs.</remarks>          
        public float SystemCalculatedDistanceToOverhang
        {
            get { return 0.0f; }
            set { }
        }

        /// <summary>
        /// Gets the truss is Stacked Rafter property.
        /// </summary>
        bool IExposesMemberProblemTruss.IsStackedRafter
        {
            // The IExposesMemberProblemTruss type values that follow are fixed: not a stacked
            // rafter or valley, jack and truss type 0.
            get { return false; }
        }

        /// <summary>
        /// Gets the truss is Valley property.
        /// </summary>
        bool IExposesMemberProblemTruss.IsValley
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the truss jack type property.
        /// </summary>
        int IExposesMemberProblemTruss.JackType
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the engineering truss type property.
        /// </summary>
        int IExposesMemberProblemTruss.TrussType
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the engineering truss left heel type property.
        /// </summary>
        int IExposesMemberProblemTruss.LeftHeelType
        {
            // Both heel types report 1 and both heel heights report 0, whatever the geometry.
            get { return 1; }
        }

        /// <summary>
        /// Gets the engineering truss right heel type property.
        /// </summary>
        int IExposesMemberProblemTruss.RightHeelType
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets the engineering truss left heel height property.
        /// </summary>
        float IExposesMemberProblemTruss.LeftHeelHeight
        {
            get { return 0.0f; }
        }

        /// <summary>
        /// Gets the engineering truss right heel height property.
        /// </summary>
        float IExposesMemberProblemTruss.RightHeelHeight
        {
            get { return 0.0f; }
        }

        /// <summary>
        /// Gets the LeftOverHang distance.
        /// </summary>
        public float LeftOverHang { get { return 0.0f; } }

        /// <summary>
        /// Gets the RightOverHang distance.
        /// </summary>
        public float RightOverHang { get { return 0.0f; } }

        /// <summary>
        /// Gets the LeftExportBearingHeight.
        /// </summary>
        public float LeftExportBearingHeight { get { return 0.0f; } }

        /// <summary>
        /// Gets the engineering truss MitreLines property.
        /// </summary>
        public ArrayList MitreLines
        {
            // A new empty list is returned on each read, so anything a caller adds is not kept.
            get { return new ArrayList(); }
        }

        private float Span()
        {
            // The component wall's header width is used as the span.
            if (IsComponentCase)
            {
                // Get stud length.
                return ((ComponentOpeningWall)ParentWall).HeaderWidth;
            }
            else
            {
                // Only the first header region counts, and the span is the horizontal length of
                // its top edge; for example, top X values 12 and 48 give 36.
                Region2DCollection headerRegions = ((OpeningAssembly)Parent).HeaderRegions;
                if (headerRegions.Any())
                {
                    Region2D r = headerRegions.First();
                    return System.Math.Abs(r.TopStartPt.X - r.TopEndPt.X);
                }
                // An opening without header regions reports a span of zero, which also reaches
                // BaseSpan, the grouped span and the profile comparisons.
                return 0.0f;
            }
        }

        /// <summary>
        /// Gets the Total Span of the truss as project to the base plane.
        /// </summary>
        public float BaseSpan
        {
            get
            {
                return Span();
            }
        }

        /// <summary>
        /// Get or Set the Spacing for the truss.
        /// </summary>
        public float Spacing
        {
            get
            {
                // Spacing comes from the settings and can be changed only inside this class.
                return Properties.Spacing;
            }
            private set
            {
                Properties.Spacing = value;
            }
        }

        /// <summary>
        /// Gets the engineering truss width property.
        /// </summary>
        float IExposesMemberProblemTruss.TrussWidth
        {
            // The width is the fixed Units.TolThreeHalfInchToInternal value that TcMaterialsWidth
            // returns, not the selected material; SupportingMemberThickness and
            // EstablishMemberBearings use the same value.
            get { return TcMaterialsWidth; }
        }

        /// <summary>
        /// Gets the tributary width of the bottom chord.
        /// </summary>
        public float BottomChordTributaryWidth { get { return Properties.Spacing; } }

        /// <summary>
        /// Gets the TC materials depth in the Truss.
        /// </summary>
        public float TcMaterialsDepth { get { return Units.TolThreeHalfInchToInternal; } }

        /// <summary>
        /// Gets the TC materials width in the Truss.
        /// </summary>
        public float TcMaterialsWidth { get { return Units.TolThreeHalfInchToInternal; } }

        /// <summary>
        /// Gets the BC materials depth in the Truss.
        /// </summary>
        public float BcMaterialsDepth { get { return Units.TolThreeHalfInchToInternal; } }

        /// <summary>
        /// Gets the BC materials width in the Truss.
        /// </summary>
        public float BcMaterialsWidth { get { return Units.TolThreeHalfInchToInternal; } }

        /// <summary>
        /// Gets the list of non-exterior polygons on the Truss.
        /// </summary>
        public IDesignMaterialDefaultsCollection MaterialList
        {
            get
            {
                // Builds a new collection on each read, with one entry per member material in the
                // settings.
                DesignMaterialDefaultsCollection def = new DesignMaterialDefaultsCollection();

                foreach (IEntityTypeMemberMaterial entityTypeMemberMaterial in Properties.MaterialProperties.EntityTypeMemberMaterials)
                {
                    EntityTypeMember memberType = entityTypeMemberMaterial.EntityMember;
                    MaterialSelectionBase materialSelection = entityTypeMemberMaterial.MemberMaterial;
                    string id = materialSelection.SelectedInstanceMaterial.AlternateID;
                    Guid materialGuid = materialSelection.SelectedInstanceMaterial.ID;
                    Guid consideretList = materialSelection.SelectedInventoryConsiderList.ID;

                    // Each entry carries the member type, the consider list ID, the selected
                    // material ID and alternate ID, and the analysis info.
                    def.Add(new DesignMaterialDefaults(memberType, consideretList, materialGuid, id, entityTypeMemberMaterial.AnalysisInfo));
                }
                return def;
            }
        }

        /// <summary>
        /// Get the entity type for this truss.
        /// </summary>
        public Guid EntityTypeID
        {
            // Entity type from the settings; it keys the color, switch and label masks and the
            // labeling subgroup.
            get { return Properties.EntityTypeID; }
        }

        /// <summary>
        /// Gets the build type for the truss.
        /// </summary>
        public TrussBuildType BuildType
        {
            // Both BuildType members report a production header.
            get { return TrussBuildType.ProductionHeader; }
        }

        Daldaren.Shared.DisplayProperties.Truss.TrussBuildType IExposesMemberProblemTruss.BuildType => Daldaren.Shared.DisplayProperties.Truss.TrussBuildType.ProductionHeader;

        /// <summary>
        /// Gets the build type modifier for the truss.
        /// </summary>
        public TrussBuildTypeModifier BuildTypeModifier
        {
            get { return TrussBuildTypeModifier.None; }
        }

        /// <summary>
        /// Is truss set to be manufactured.
        /// </summary>
        public bool IsManufactured
        {
            // Manufactured status follows the fabrication setting, while FabricationType always
            // reports Manufactured.
            get { return Properties.TrussFabrication == FabricatedType.Manufactured; }
        }

        /// <summary>
        /// Gets the production truss roll angle.
        /// </summary>
        public float RollAngle
        {
            get { return 0.0f; }
        }

        /// <summary>
        /// Gets whether the parent truss is in a truss set.
        /// </summary>
        public bool IsParentTrussInSet
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the production truss bottom chord bevel angle with the greatest magnitude.
        /// </summary>
        public float BottomChordBevelAngle
        {
            get { return 0.0f; }
        }

        /// <summary>
        /// Gets the production truss top chord bevel angle with the greatest magnitude.
        /// </summary>
        public float TopChordBevelAngle
        {
            get { return 0.0f; }
        }

        public bool LeftEndVerticalExposed
        {
            // The end, cantilever and porch exposure flags and the valley values below are fixed:
            // no exposure and no valley profile.
            get { return false; }
        }

        public bool RightEndVerticalExposed
        {
            get { return false; }
        }

        public bool LeftCantileverExposed
        {
            get { return false; }
        }

        public bool RightCantileverExposed
        {
            get { return false; }
        }

        public bool LeftPorchExposed
        {
            get { return false; }
        }

        public bool RightPorchExposed
        {
            get { return false; }
        }

        public ValleyProfileMethods ValleyProfileMethod
        {
            get { return ValleyProfileMethods.None; }
        }

        public float ValleyBevelOffset
        {
            get { return 0.0f; }
        }

        public float ValleyButtCutDistance
        {
            get { return 0.0f; }
        }

        bool IExposesMemberProblemTruss.ShouldElevationSupportsBeDrawn
        {
            // True only while the elevation entity container exists, that is, while the elevation
            // view is open for a header with an engineering truss.
            get { return trussElevationEntityContainer != null; }
        }

        public Enum RoofCeilingSupportType
        {
            // Headers carry no roof or ceiling support type.
            get { return null; }
        }

        bool IExposesMemberProblemTruss.GetColorMask(ViewType viewType, out Mask colorMask)
        {
            // Color mask from the cache for the truss header family and this entity type; always
            // reports success.
            colorMask = EntityTypeColorMask();
            return true;
        }

        bool IExposesMemberProblemTruss.GetSwitchMask(ViewType viewType, out Mask switchMask)
        {
            // Switch mask from the same cache family and type ID as the color mask; always reports
            // success.
            switchMask = EntityTypeMasksCache.SwitchMasks.GetMask(FamilyType.TrussHeader, EntityTypeID, true);
            return true;
        }

        public PossibleWebbingOptions ConcentratedLoadWebbing
        {
            get { return PossibleWebbingOptions.None; }
        }

        public float ConcentratedLoadMinMagnitude
        {
            // With no webbing option and a threshold of float.MaxValue, no concentrated load
            // reaches the minimum magnitude.
            get { return float.MaxValue; }
        }

        public int ElevationViewLoadCaseSelection
        {
            // Load case and reaction direction selections are fixed at -1 and writes are
            // discarded.
            get { return -1; }
            set { }
        }

        public int ElevationViewReactionDirectionSelection
        {
            get { return -1; }
            set { }
        }

        public FPoint CapOriginOffset
        {
            // The mirrored elevation origin; DrawZonesInElevation draws floor zones relative to
            // it.
            get { return Origin; }
        }

        private FPoint Origin
        {
            get
            {
                // A component wall supplies its own header origin, which then serves as both
                // Origin and OriginInWallCoordinates.
                if (IsComponentCase)
                {
                    return ((ComponentOpeningWall)ParentWall).HeaderOrigin;
                }

                // Opening case: X is the header start measured from the fabricated start of the
                // wall, and Y is the top of the rough opening plus any header sill.
                OpeningAssembly opening = (OpeningAssembly)Parent;
                float headerStartX;
                float headerEndX;
                float topOfRoughOpening;
                float sillHeight;
                float unusedExtentA;
                float unusedExtentB;
                if (opening.ShareHeader)
                {
                    // Only the third and fourth outputs, the header start and end X, are used; the
                    // first two are discarded.
                    opening.GetSharedOpeningAndHeaderExtents(out unusedExtentA, out unusedExtentB, out headerStartX, out headerEndX);
                }
                else
                {
                    // Same outputs as the shared-header call, the header start and end X in the
                    // third and fourth places.
                    opening.GetOpeningAndHeaderExtents(out unusedExtentB, out unusedExtentA, out headerStartX, out headerEndX);
                }
                // The header's bottom sits at the top of the rough opening of the parent wall.
                topOfRoughOpening = opening.GetTopOfRoughOpening(opening.ParentWall as CommonWall);
                sillHeight = 0.0f;
                // Adds the sill material width when the opening includes a header sill, so the
                // header starts above the sill.
                if (((OpeningAssembly)Parent).Properties.IncludeHeaderSill)
                    sillHeight = CommonWallUtilities.GetMaterialWidth(((OpeningAssembly)Parent).Properties.HeaderSillMaterial.SelectedInstanceMaterial);

                // For example, with a fabricated start of 0, a fabricated end of 240 and a header
                // from 100 to 136: a wall that starts at the right end gives 240 - 136 + 0 = 104,
                // otherwise 100 - 0 = 100.
                headerStartX = ((IElevationViewCommonWall)ParentWall).StartsAtRightEnd
                    ? SimpleWallExtensions.FabricatedEndMostX(ParentWall) - headerEndX + SimpleWallExtensions.FabricatedStartMostX(ParentWall)
                    : headerStartX - SimpleWallExtensions.FabricatedStartMostX(ParentWall);
                // The same Y as OriginInWallCoordinates; only X is shifted and possibly mirrored.
                return new FPoint(headerStartX, topOfRoughOpening + sillHeight);
            }
        }

        private FPoint OriginInWallCoordinates
        {
            get
            {
                // Component walls use the same header origin as Origin.
                if (IsComponentCase)
                {
                    return ((ComponentOpeningWall)ParentWall).HeaderOrigin;
                }

                OpeningAssembly opening = (OpeningAssembly)Parent;
                float headerStartX;
                // Unlike Origin, X here is the raw header start in wall coordinates, with no
                // fabricated-start shift and no mirroring.
                float topOfRoughOpening = opening.GetTopOfRoughOpening(opening.ParentWall as CommonWall);
                float sillHeight;
                float unusedExtentA;
                float unusedExtentB;
                float unusedExtentC;
                if (opening.ShareHeader)
                {
                    // Only the third output, the header start X, is kept.
                    opening.GetSharedOpeningAndHeaderExtents(out unusedExtentA, out unusedExtentB, out headerStartX, out unusedExtentC);
                }
                else
                {
                    opening.GetOpeningAndHeaderExtents(out unusedExtentC, out unusedExtentB, out headerStartX, out unusedExtentA);
                }
                sillHeight = 0.0f;
                if (((OpeningAssembly)Parent).Properties.IncludeHeaderSill)
                    sillHeight = CommonWallUtilities.GetMaterialWidth(((OpeningAssembly)Parent).Properties.HeaderSillMaterial.SelectedInstanceMaterial);

                // HeaderPoly, the member centerlines in GetOpeningMembersToAddToHeaderComponent,
                // and the bearing points in CalculateMemberBearings are all offset by this point.
                return new FPoint(headerStartX, topOfRoughOpening + sillHeight);
            }
        }

        public FPoint MessyOffset
        {
            // No extra offset is applied to headers.
            get { return new FPoint(0.0f, 0.0f); }
        }

        public FRect ProfileExtents
        {
            get
            {
                // The rectangle runs from the leftmost extended TC point to the rightmost extended
                // BC point. It reads the field directly, so the member problem must already exist.
                return new FRect(((IMemberProblemTruss)_memberProb).ExtendedTCProfile.OrderBy(point => point.X).First(),
                                 ((IMemberProblemTruss)_memberProb).ExtendedBCProfile.OrderByDescending(point => point.X).First());
            }
        }

        public IEnumerable<Daldaren.ServiceInterfaces.IEntity> TrussDesignEntities
        {
            // Design entities come from the lazily created data cache.
            get { return DesignDataCache.DesignEntities; }
        }

        public ITrussDesignDataCache DesignDataCache
        {
            get
            {
                // The cache is not serialized, so it is recreated empty after loading and on first
                // use.
                if (_designDataCache == null)
                    _designDataCache = new TrussDesignDataCache();

                return _designDataCache;
            }
        }

        public LormeNix.ModeledTruss.IModeledTruss GetProductionTruss()
        {
            // Null when the member problem is not a modeled truss.
            return MemberProblem as LormeNix.ModeledTruss.IModeledTruss;
        }

        public void PreTrussDesign()
        {
        }

        public void ImportPly(int ply)
        {
        }

        public void UpdateModeledProperties(LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
            // Plies flow from the truss design into the settings; nothing changes when there is no
            // modeled truss or no design.
            LormeNix.ModeledTruss.IModeledTruss modeledTruss = MemberProblem as LormeNix.ModeledTruss.IModeledTruss;
            if (modeledTruss == null)
                return;

            LormeNix.TrussBase.ITruss designTruss = modeledTruss.TrussDesign;
            if (designTruss == null)
                return;

            LormeNix.Defaults.IBasics basics = designTruss.Defaults.Basics;
            // Each value is written only when it differs from the design's value.
            if (Properties.Ply != basics.Plies)
                Properties.Ply = basics.Plies;

            // TC and BC ply changes go through UpdateMemberMaterialPly with the job facility's ID.
            if (Properties.TopChordSelection.SelectedMaterialPly != basics.DetailBasics.NumberOfTopChords)
                Properties.UpdateMemberMaterialPly(EntityTypeMember.TopChord, basics.DetailBasics.NumberOfTopChords, facilityAccessor.FacilityID);

            if (Properties.BottomChordSelection.SelectedMaterialPly != basics.DetailBasics.NumberOfBottomChords)
                Properties.UpdateMemberMaterialPly(EntityTypeMember.BottomChord, basics.DetailBasics.NumberOfBottomChords, facilityAccessor.FacilityID);
        }

        public void RebuildAfterDesignImport()
        {
            // ReBuildTruss does no work and reports success, so import leaves the geometry as it
            // was.
            ReBuildTruss();
        }

        public bool ReBuildTruss()
        {
            // Nothing is rebuilt here; geometry updates happen in UpdateTrussGeometry.
            return true;
        }

        public void GetDrawingPrimitives(ref GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args)
        {
            // Same drawing path as the base drawing hook.
            AddMemberPrimitives(ref gp, viewType, args);
        }

        protected override void AddMemberPrimitives(ref GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args)
        {
            // Nothing is drawn until the header has a parent wall or parent wall component.
            if (ParentWallComponent == null && ParentWall == null)
                return;

            switch (viewType)
            {
                // Plan view draws the base primitives plus the labels, marked with the header draw
                // order.
                case ViewType.Plan:
                    base.AddMemberPrimitives(ref gp, viewType, args);
                    EntityLabelExtensions.AddLabelPrimitives(this, gp, viewType, args);
                    gp.DrawOrderHint = Primitive.DrawingOrderHint.Header;
                    break;
                case ViewType.Elevation:
                    // The full elevation drawing runs only while the elevation container exists
                    // and the buffer is not a thumbnail; the break inside the if skips the simple
                    // path below.
                    if (trussElevationEntityContainer != null && (args.DrawingFlags & DrawingFlags.Thumbnail) == 0)
                    {
                        // Appended in this order: faded background entities, design entities and
                        // info, elevation view entities, floor zones, then design overlays.
                        AddFadedEntityPrimitives(args, gp.Primitives);
                        MPTruss.DrawDesignEntitiesAndInfo(gp, ViewType.Elevation, args, true, true);
                        DrawElevationViewEntityPrimitives(gp, args);
                        DrawZonesInElevation(gp);
                        TrussDesignDrawingUtility.DrawElevationDesignOverlays(gp, this, this.ModeledTrussFrame().TrussDesign);
                        gp.DrawOrderHint = Primitive.DrawingOrderHint.TrussElevation;
                        break;
                    }

                    // Simple elevation path, used when the view is not open for editing or a
                    // thumbnail is drawn: only the design entities that can draw themselves are
                    // collected, minus the symmetry line.
                    DrawingBuffer buffer = new DrawingBuffer();
                    foreach (IDraw drawEntity in TrussDesignEntities.OfType<IDraw>())
                    {
                        if (drawEntity is TrussDesignSymmetryLine)
                            continue;

                        DrawingBuffer entityBuffer = drawEntity.GetDrawingBuffer(viewType, args);
                        if (entityBuffer.Count > 0)
                            buffer.AddRange(entityBuffer);
                    }
                    // The nested buffers are flattened into one primitive list before they are
                    // added.
                    gp.Primitives.AddRange(PrimitiveBuffer.FlattenPrimitives(buffer, false));
                    gp.DrawOrderHint = Primitive.DrawingOrderHint.Header;
                    break;
                case ViewType.ThreeD:
                    // In 3D the fourth argument is true only while no elevation container exists.
                    MPTruss.DrawDesignEntitiesAndInfo(gp, ViewType.ThreeD, args, trussElevationEntityContainer == null, true);
                    break;
            }
        }

        private void DrawZonesInElevation(GroupPrimitive gp)
        {
            // One zone per Floor detail, as built by GetFloorZones.
            IEnumerable<LormeNix.ModeledTruss.IFloorZone> floorZones = GetFloorZones;
            // Zones are placed from the mirrored origin with the negated truss depth.
            TrussDesignDrawingUtility.DrawZonesInElevation(gp, floorZones, CapOriginOffset, -Properties.TrussDepth);
        }

        private void DrawElevationViewEntityPrimitives(GroupPrimitive gp, DrawingBufferArgs args)
        {
            // Only while the elevation container exists; otherwise just the group mask is
            // refreshed.
            if (trussElevationEntityContainer != null)
            {
                foreach (EntityBase elevationEntity in trussElevationEntityContainer.AllEntities)
                {
                    // Null entries in the elevation container are skipped, while internal entities
                    // are used as they are.
                    if (elevationEntity == null)
                        continue;

                    DrawingBuffer buffer = ((IDraw)elevationEntity).GetDrawingBuffer(ViewType.Elevation, args);
                    // The buffer is stored as each entity's last drawn primitives for the
                    // elevation view, which the hit tests of those entities use.
                    elevationEntity.LastDrawnPrimitives.SetBuffer(ViewType.Elevation, buffer);
                    foreach (GroupPrimitive primitive in buffer)
                    {
                        // Each child group takes its mask from its own primitives before it is
                        // added, and the outer group does the same after all children are in.
                        primitive.SetMaskFromPrimitives();
                        gp.Primitives.Add(primitive);
                    }
                }

                // Internal entities, such as the truss details, are drawn the same way as the
                // elevation entities.
                foreach (EntityBase internalEntity in InternalEntities)
                {
                    DrawingBuffer buffer = ((IDraw)internalEntity).GetDrawingBuffer(ViewType.Elevation, args);
                    internalEntity.LastDrawnPrimitives.SetBuffer(ViewType.Elevation, buffer);
                    foreach (GroupPrimitive primitive in buffer)
                    {
                        primitive.SetMaskFromPrimitives();
                        gp.Primitives.Add(primitive);
                    }
                }
            }
            // Runs even when the container is null, so the group mask always reflects what was
            // added.
            gp.SetMaskFromPrimitives();
        }

        private IEnumerable<Type> BackgroundDrawingPrimitiveTypes
        {
            // Only wall component entities and wall members are drawn as faded background; a new
            // array is built on each read.
            get { return new Type[] { typeof(WoodWallComponentEntity), typeof(WoodWallMember) }; }
        }

        private void AddFadedEntityPrimitives(DrawingBufferArgs args, PrimitiveBuffer outputPrimitives)
        {
            // An empty list triggers setup, so a wall with nothing to fade runs the setup again on
            // each draw.
            if (!fadedEntities.Any())
                SetupFadedEntities();

            foreach (IDraw drawEntity in fadedEntities.OfType<IDraw>())
            {
                // Entities of other types in the faded list are not drawn.
                if (BackgroundDrawingPrimitiveTypes.Any(type => type.IsInstanceOfType(drawEntity)))
                {
                    foreach (Primitive primitive in drawEntity.GetDrawingBuffer(ViewType.Elevation, args))
                    {
                        // Each primitive is marked faded before it is appended to the output.
                        primitive.Faded = true;
                        outputPrimitives.Add(primitive);
                    }
                }
            }
        }

        /// <summary>
        /// Whether the header is an engineering truss: its truss member problem holds design
        /// entities (the elevation view shows and edits those).
        /// </summary>
        public bool HasEngineeringTruss()
        {
            return MPTruss is IContainTrussDesignEntities;
        }

        void IElevationViewDisplayer.ElevationViewClosing()
        {
            // The faded list is cleared for any header.
            fadedEntities.Clear();
            if (this.HasEngineeringTruss())
            {
                // For an engineering truss, the analog member collections of the design entities
                // are cleared and the elevation container is dropped, which returns drawing to the
                // simple elevation path.
                TrussDesignEntityCreator.ClearAnalogMemberCollections(((IContainTrussDesignEntities)MPTruss).TrussDesignEntities.ToList());
                RemoveElevationEntityContainer();
            }
        }

        public void ResetBackgroundDrawingEntities()
        {
            // Forces the next full elevation draw to rebuild the faded list.
            fadedEntities.Clear();
        }

        private void SetupFadedEntities()
        {
            // Cleared first so a repeated setup does not add entities twice.
            fadedEntities.Clear();
            // Only the opening case fades anything; a component wall leaves the list empty.
            if (ParentWall != null && !ParentWall.IsComponentCase)
            {
                foreach (Daldaren.ServiceInterfaces.IEntity wallEntity in FindParent(typeof(WoodWall)).Entities)
                {
                    if (wallEntity is OpeningAssembly)
                    {
                        // The header's own opening is not faded as a whole, because that would
                        // include this header.
                        OpeningAssembly opening = ParentWallComponent as OpeningAssembly;
                        if (wallEntity == opening)
                        {
                            // Fade everything in the header's own opening except the header itself.
                            foreach (Daldaren.ServiceInterfaces.IEntity openingEntity in opening.Entities)
                            {
                                if (openingEntity != this)
                                    fadedEntities.Add(openingEntity);
                            }
                            // The continue keeps the opening itself out of the list once its
                            // entities have been added.
                            continue;
                        }
                    }
                    // Every other entity of the wood wall, openings included, is faded as a whole.
                    fadedEntities.Add(wallEntity);
                }
            }
        }

        void IElevationViewDisplayer.ElevationViewOpening()
        {
            // Faded entities are set up for any header, even one without an engineering truss.
            SetupFadedEntities();
            if (this.HasEngineeringTruss() && Parent != null)
            {
                // The container is created once and kept across refreshes until the view closes.
                if (trussElevationEntityContainer == null)
                    trussElevationEntityContainer = new TrussElevationEntityContainer();

                // Fills the container with user load and design entities.
                ResetElevationViewEntities();
            }
        }

        void IElevationViewDisplayer.RefreshElevationView()
        {
            // A header that still has an engineering truss rebuilds its elevation entities.
            if (this.HasEngineeringTruss())
            {
                ResetElevationViewEntities();
                return;
            }
            // Otherwise the container is dropped, which ends the full elevation drawing.
            RemoveElevationEntityContainer();
        }

        private void ResetElevationViewEntities()
        {
            // Does nothing without a container or when the header is not contained in a job,
            // because user loads are gathered from the job.
            if (trussElevationEntityContainer == null || !ContainedInJob)
                return;

            // Recorded before clearing so the parent is also told when the last entities
            // disappear.
            bool hadEntities = trussElevationEntityContainer.HasNonContainerTypeEntities();
            // Rebuilt as clear, add user load entities, update design entities; the update runs
            // last against the fresh container.
            trussElevationEntityContainer.ClearElevationViewEntities(this);
            trussElevationEntityContainer.AddUserLoadElevationEntities(this, ContainingJob);
            trussElevationEntityContainer.UpdateTrussDesignEntitiesForElevation(this);

            // The parent is notified when entities existed before or exist now; for example, none
            // before and none after sends nothing.
            if ((hadEntities | trussElevationEntityContainer.HasNonContainerTypeEntities()) && Parent != null)
                Parent.EntityChanged(this, EntityChangeType.LabelMessage);
        }

        private void RemoveElevationEntityContainer()
        {
            if (trussElevationEntityContainer != null)
            {
                // Entities are cleared from the container before it is released.
                trussElevationEntityContainer.ClearEntities(this);
                trussElevationEntityContainer = null;
            }
        }

        public ICollection<Daldaren.ServiceInterfaces.IEntity> AdditionalElevationViewEntities
        {
            // The container itself, or null while the elevation view is closed.
            get { return trussElevationEntityContainer; }
        }

        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            // The name has the form "type - name", with the label text or the type name after the
            // dash.
            entityInfo.Name = EntityTypeName + " - " + EntityName;
        }

        public bool IsPointNearToOpenTrussEnd(Point3D point)
        {
            return false;
        }

        public void ApplySystemCeilingLoads(LormeNix.Engineering.BuildingCode.IBuildingCode b)
        {
        }

        public void ApplyAtticLoads()
        {
        }

        public List<AtticInfo> GetAtticsInfo()
        {
            return new List<AtticInfo>();
        }

        public virtual float LabelingVariantOffset(IExposesMemberProblemTruss masterTruss)
        {
            return 0.0f;
        }

        public virtual List<string> GetAnalyzerLumberStrings()
        {
            return new List<string>();
        }

        public virtual List<string> GetTRSLumberStrings()
        {
            return new List<string>();
        }

        public Dictionary<int, FPoint> AdjustExtensionBevelLength(FPoint[] tcProfile)
        {
            return null;
        }

        public bool IsTrussType(LormeNix.ModeledTruss.TrussType type)
        {
            // Headers match only the floor truss type.
            return type == LormeNix.ModeledTruss.TrussType.FloorTruss;
        }

        public bool UseCustomizedTCProfile(out FPointArray customizedTCProfilePoints, out ITrussPlaneCollection customizedTCPlanes)
        {
            // No customized TC profile: both outputs are null and the method reports false.
            customizedTCProfilePoints = null;
            customizedTCPlanes = null;
            return false;
        }

        public virtual DisplayAnalysisMaterialSelection AnalysisMaterialSelection(EntityTypeMember memberType, IJobPortalEx jobPortal)
        {
            // Material selection and analysis info for the member type come from the settings.
            MaterialSelectionBase materialSelection = Properties.GetMaterialSelectionForMemberType(memberType);
            MaterialAnalysisInfo analysisInfo = Properties.GetAnalaysisInfoForMemberType(memberType);
            // Null unless both exist; the job's facility accessor is passed in.
            if (materialSelection != null && analysisInfo != null)
            {
                return new DisplayAnalysisMaterialSelection(UnitsFactory.DefaultInstance, analysisInfo, materialSelection, jobPortal.Job.FacilityAccessor);
            }
            return null;
        }

        public void UpdateMemberConnectionsTrussDetails()
        {
        }

        public void UpdateHeelDetailProperties(HeelMemberDeletionStatus heelMemberDeletionStatus)
        {
        }

        public void ResetMaterials()
        {
        }

        public override void SetLabelMasks()
        {
            if (this.Label != null)
            {
                // All three label masks come from caches keyed by the truss header family and this
                // entity type.
                Label.Mask = EntityTypeMasksCache.LabelSwitchMasks.GetMask(FamilyType.TrussHeader, EntityTypeID, true);
                Label.ColorMask = EntityTypeMasksCache.LabelColorMasks.GetMask(FamilyType.TrussHeader, EntityTypeID, true);
                Label.DesignTagMask = EntityTypeMasksCache.DesignTagSwitchMasks.GetMask(FamilyType.TrussHeader, EntityTypeID, true);
                // The label change is raised through this entity, not through Parent as in the
                // DesignTag setter.
                EntityChanged((Daldaren.ServiceInterfaces.IEntity)Label, EntityChangeType.LabelMessage);
            }
        }

        public Mask EntityTypeColorMask()
        {
            Guid entityTypeID = EntityTypeID;
            // Same cache key as the color mask of the truss itself.
            return EntityTypeMasksCache.ColorMasks.GetMask(FamilyType.TrussHeader, entityTypeID, true);
        }

        public float HitTest(ref HitTestDetail detail)
        {
            // The previous closest distance is kept so the closest end is set only when this
            // header is nearer than earlier hits.
            float closestDistance = detail.ClosestDistance;
            float distance = HitTestLastDrawnPrimitiveBuffer(ref detail);
            // GetClosestEnd always answers Start, so a closer hit always sets Start.
            if (distance < closestDistance)
                detail.ClosestEnd = GetClosestEnd(detail.RequestedSelectionPoint);

            return distance;
        }

        public HitTestDetail.End GetClosestEnd(FPoint pnt)
        {
            // Headers have no distinct ends for selection; every point maps to Start.
            return HitTestDetail.End.Start;
        }

        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            bool hit = false;
            // Hits test against the last drawn primitives, so a header not yet drawn cannot be
            // hit.
            if (LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
            {
                hit = true;
                detail.ClosestEnd = GetClosestEnd(detail.ClosestSelectedPoint);
            }
            return hit;
        }

        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            bool hit = false;
            if (RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
            {
                detail.ClosestEnd = GetClosestEnd(detail.RequestedSelectionPoint);
                hit = true;
            }
            return hit;
        }

        public LineSeg3D LineSegment(EntitySegment detail)
        {
            return null;
        }

        public override IEnumerable<Daldaren.ServiceInterfaces.IEntity> Entities
        {
            get
            {
                // Base entities come first, then, only while the elevation container exists, its
                // entities and then the design entities.
                foreach (Daldaren.ServiceInterfaces.IEntity entity in base.Entities)
                    yield return entity;

                // Callers that enumerate Entities, such as TrussDetails and MemberTypes, see the
                // elevation and design entities only while the view is open.
                if (trussElevationEntityContainer != null)
                {
                    foreach (Daldaren.ServiceInterfaces.IEntity elevationEntity in trussElevationEntityContainer.AllEntities)
                        yield return elevationEntity;

                    foreach (Daldaren.ServiceInterfaces.IEntity designEntity in TrussDesignEntities)
                        yield return designEntity;
                }
            }
        }

        public override ViewType ViewsNotValidForDrawing
        {
            // Schedule views are the views this header does not draw in.
            get { return ViewType.Schedule; }
        }

        float IExposesMemberProblemTruss.Span
        {
            get { return Span(); }
        }

        IEnumerable<ITrussDetail> ITrussDetailCollection.IntermediateDetails
        {
            get
            {
                // Every internal truss detail other than the Start and Floor details; with only
                // the three details that UpdateDetailGeometry creates, this is empty.
                return InternalEntities.Filter<WallTrussDetail>(false, d => d.DetailType != TrussDetailType.Start && d.DetailType != TrussDetailType.Floor).Cast<ITrussDetail>();
            }
        }

        IEnumerable<ITrussDetail> ITrussDetailCollection.LeftDetails
        {
            get
            {
                // Details ordered by location X, so the first Start detail is the leftmost one.
                IEnumerable<WallTrussDetail> orderedDetails = InternalEntities.OfType<WallTrussDetail>().OrderBy(d => d.Location.X);
                // Yields exactly one element, which is null when there is no Start detail.
                yield return orderedDetails.FirstOrDefault(d => d.DetailType == TrussDetailType.Start);
            }
        }

        IEnumerable<ITrussDetail> ITrussDetailCollection.RightDetails
        {
            get
            {
                IEnumerable<WallTrussDetail> orderedDetails = InternalEntities.OfType<WallTrussDetail>().OrderBy(d => d.Location.X);
                // The last Start detail by X is the right end, and the element is null when none
                // exists.
                yield return orderedDetails.LastOrDefault(d => d.DetailType == TrussDetailType.Start);
            }
        }

        private List<ITrussDetail> TrussDetails
        {
            // Built from Entities, so which details appear can depend on whether the elevation
            // view is open.
            get { return Entities.OfType<ITrussDetail>().ToList(); }
        }

        public override string EntityName
        {
            get
            {
                // Without a label the entity type name is shown instead.
                if (this.Label == null)
                    return EntityTypeName;

                return Label.Text;
            }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.TrussHeader); }
        }

        public bool SnapFullLengthTCtoLowestStep
        {
            get { return false; }
        }

        public int StackedTopChordCount
        {
            // Stacked chord counts are the plies of the selected TC and BC materials.
            get { return Properties.TopChordSelection.SelectedMaterialPly; }
        }

        public int StackedBottomChordCount
        {
            get { return Properties.BottomChordSelection.SelectedMaterialPly; }
        }

        public IEnumerable<LormeNix.ModeledTruss.IFloorZone> GetFloorZones
        {
            get
            {
                // Builds a new list on each read.
                List<LormeNix.ModeledTruss.IFloorZone> floorZones = new List<LormeNix.ModeledTruss.IFloorZone>();
                foreach (WallTrussDetail detail in InternalEntities.Filter<WallTrussDetail>(false, det => det.DetailType == TrussDetailType.Floor))
                {
                    FPoint[] zonePolygon;
                    // A Floor detail yields a zone only when all four corners of the zone polygon
                    // exist.
                    if (detail != null && GetZonePolygon(out zonePolygon))
                    {
                        TempFloorZoneRegion zoneRegion = new TempFloorZoneRegion((WebbingDetailProperties)detail.Properties);
                        // The zone is centred on the detail location and spans its width; for
                        // example, location (18, 6) and width 36 give a line from (0, 6) to (36,
                        // 6).
                        FPoint zoneStart = detail.Location.Translation(-detail.Width * 0.5f, 0.0f);
                        FPoint zoneEnd = detail.Location.Translation(detail.Width * 0.5f, 0.0f);
                        // Each zone gets the detail's webbing properties, its line and the shared
                        // polygon.
                        FloorZoneInfo zoneInfo = new FloorZoneInfo(new LineSeg(zoneStart, zoneEnd), zoneRegion, zonePolygon);
                        floorZones.Add(zoneInfo);
                    }
                }
                return floorZones;
            }
        }

        private bool GetZonePolygon(out FPoint[] poly)
        {
            // Corners are TC start, BC start, BC end and TC end from the extended profiles, so
            // both profiles need at least two points.
            poly = new FPoint[4];
            poly[0] = ((IMemberProblemTruss)MPTruss).ExtendedTCProfile[0];
            poly[1] = ((IMemberProblemTruss)MPTruss).ExtendedBCProfile[0];
            poly[2] = ((IMemberProblemTruss)MPTruss).ExtendedBCProfile[1];
            poly[3] = ((IMemberProblemTruss)MPTruss).ExtendedTCProfile[1];
            // False when any corner is null, which drops the zone in GetFloorZones.
            return poly.All(pt => pt != null);
        }

        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial StrongbackMaterialDefault
        {
            get { return null; }
        }

        public StrongbackVerticalsHorizontalPlacement PlacementOfVerticalsAtStrongbackDetail
        {
            get { return StrongbackVerticalsHorizontalPlacement.Centered; }
        }

        public IEnumerable<LormeNix.ModeledTruss.IParallelTrussData> RelatedParallelAdjacentTrusses
        {
            get { yield break; }
        }

        public LormeNix.ModeledTruss.IFloorLoadingData FloorLoadingData
        {
            get { return null; }
        }

        LormeNix.ModeledTruss.IFloorDesignParameters LormeNix.ModeledTruss.IModeledFloorData.FloorDesignParameters
        {
            get { return null; }
        }

        IEnumerable<LormeNix.Geometry.Polygon2D> LormeNix.ModeledTruss.IModeledFloorData.GetRibbonPolygons()
        {
            return null;
        }

        public override BribeLio ContainingLevel
        {
            get
            {
                // A component header reports no containing level.
                if (IsComponentCase)
                    return null;

                return base.ContainingLevel;
            }
        }

        public void UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
        {
            // Other groups are ignored, matching GetSupportedGroups.
            if (groupType == ModelDataGroup.FloorTruss)
            {
                // Single expects exactly one floor truss data item and throws on none or several.
                ModelDataFloorTruss floorTrussData = data.Cast<ModelDataFloorTruss>().Single();
                floorTrussData.Type = Properties.DynamicEntityTypeName;
                // Span prefers the design's span and falls back to the header width; see GetSpan.
                floorTrussData.Span = (Distance)GetSpan();
                floorTrussData.Height = (Distance)Properties.TrussDepth;
                // Pitch and cantilevers are fixed at zero and gable is always false for headers.
                floorTrussData.Pitch = (Slope)0.0f;
                floorTrussData.LeftCantilever = (Distance)0.0f;
                floorTrussData.RightCantilever = (Distance)0.0f;
                floorTrussData.SingleLineMessages = TrussDesignEngineUtility.TrussSingleLineDesignNotes(((LormeNix.ModeledTruss.IModeledTrussFrame)MemberProblem).TrussDesign);
                floorTrussData.TopChordMaterial = Properties.TopChordSelection.BuildDisplayName();
                floorTrussData.BottomChordMaterial = Properties.BottomChordSelection.BuildDisplayName();
                floorTrussData.WebMaterial = Properties.WebSelection.BuildDisplayName();
                floorTrussData.Ply = Ply;
                floorTrussData.Girder = IsGirder;
                floorTrussData.Gable = false;
                // Quantity comes from the member problem, not from the grouped quantity of 1.
                floorTrussData.ModelQuantity = ((IMemberProblemTruss)MPTruss).TrussQuantity;
                // Repetitive stress is filled only when the provider reports it available.
                if (RepetitiveStressInfoProvider.IsRepetitiveStressAvailable)
                {
                    floorTrussData.RepetitiveStress = RepetitiveStressInfoProvider.GetRepetitiveStress((LormeNix.ModeledTruss.IModeledTrussFrame)MPTruss);
                }
            }
        }

        private float GetSpan()
        {
            // With a design present, its span is converted from suite units; otherwise the header
            // width is used.
            LormeNix.ModeledTruss.IModeledTruss modeledTruss = MemberProblem as LormeNix.ModeledTruss.IModeledTruss;
            if (modeledTruss == null || modeledTruss.TrussDesign == null)
            {
                // The component wall supplies the width; otherwise the header information does.
                if (IsComponentCase)
                    return ((ComponentOpeningWall)ParentWall).HeaderWidth;

                return HeaderInformation.HeaderWidth;
            }
            // DistanceFromSuite converts the design's span into internal distance units.
            return UnitsFactory.DefaultInstance.DistanceFromSuite(modeledTruss.TrussDesign.Span);
        }

        bool LormeNix.ModeledTruss.IWallOpeningData.IsComponentWallOpening
        {
            // The opening data tells the truss engine whether the header sits in a component wall.
            get { return IsComponentCase; }
        }

        bool LormeNix.ModeledTruss.IWallOpeningData.IncludeAdditionalOpeningMembers
        {
            get { return _includeOpeningMembers; }
        }

        List<IPointToPointMemberInputParameters> LormeNix.ModeledTruss.IWallOpeningData.OpeningMembers
        {
            get { return _openingMembers; }
        }

        private int PlatingGroupOfMember(SimpleWallMember member, HeaderComponentFabricationType headerComponentType)
        {
            // Plating groups: 0 unless both header and opening members are fabricated together,
            // and then 1 for header members and 2 for every other member.
            if (headerComponentType == HeaderComponentFabricationType.HeaderAndOpeningMembers)
            {
                if (member.MemberType != EntityTypeMember.Header)
                    return 2;

                return 1;
            }
            return 0;
        }

        private int PlatingGroupOfMember(WoodWallMember member, HeaderComponentFabricationType headerComponentType)
        {
            // Same rule as the other overload, for wood wall members, which report their type
            // through the member type enum.
            if (headerComponentType == HeaderComponentFabricationType.HeaderAndOpeningMembers)
            {
                if (member.Type != Daldaren.Member.MemberType.Header)
                    return 2;

                return 1;
            }
            return 0;
        }

        public void GetOpeningMembersToAddToHeaderComponent()
        {
            // Starts a new list on each call, so earlier captures are discarded.
            _openingMembers = new List<IPointToPointMemberInputParameters>();
            OpeningAssembly opening = Parent as OpeningAssembly;
            // The component wall or the opening setting decides which members join the header
            // component; the opening is null in the component case and is used only in the opening
            // branch.
            HeaderComponentFabricationType membersToInclude = IsComponentCase ? ((ComponentOpeningWall)ParentWall).MembersToInclude : opening.Properties.HeaderComponentType;
            // With None the list stays empty and the include flag ends false.
            if (membersToInclude != HeaderComponentFabricationType.None)
            {
                bool conversionHasChanged;
                FPointArray tcPts;
                FPointArray bcPts;
                // The profile is recomputed so the mirror width and frame match the current
                // geometry.
                CalculateProfilePoints(out tcPts, out bcPts);
                // Also updates the member problem's conversion point and rotation as a side
                // effect.
                UpdateLocalFrameOfReference(bcPts, out conversionHasChanged);
                // Member centerlines are expressed relative to the unmirrored header start in wall
                // coordinates.
                FPoint origin = OriginInWallCoordinates;
                // With BC at X 0 and 36 this is 36, so a point at X 10 mirrors to 26.
                float mirrorX = bcPts[0].X + bcPts[1].X;

                if (IsComponentCase)
                {
                    // Component case: every wall member is captured, with no mirroring and no
                    // deletion.
                    foreach (SimpleWallMember member in ((ComponentOpeningWall)ParentWall).WallMembers())
                    {
                        // Start and end are shifted into header-local coordinates before
                        // conversion to suite points.
                        FPoint start = new FPoint(member.Centerline.StartPoint.X - origin.X, member.Centerline.StartPoint.Y - origin.Y);
                        FPoint end = new FPoint(member.Centerline.EndPoint.X - origin.X, member.Centerline.EndPoint.Y - origin.Y);
                        // Centerlines are converted to LormeNix points for the truss engine.
                        LormeNix.Geometry.LineSeg2D centerline = new LormeNix.Geometry.LineSeg2D(
                            ElevationTransformUtility.ToSuitePoint<LormeNix.Geometry.Point2D>(start, (x, y) => new LormeNix.Geometry.Point2D(x, y)),
                            ElevationTransformUtility.ToSuitePoint<LormeNix.Geometry.Point2D>(end, (x, y) => new LormeNix.Geometry.Point2D(x, y)));
                        // Each captured member records its plating group under the chosen
                        // fabrication type.
                        PointToPointMemberParameters memberParameters = new PointToPointMemberParameters(member, centerline, PlatingGroupOfMember(member, membersToInclude));
                        _openingMembers.Add(memberParameters);
                    }
                }
                else
                {
                    // ToList takes a snapshot first, so the loop is not enumerating the opening's
                    // entities while Delete is called on members.
                    foreach (WoodWallMember member in opening.Entities.Filter(true, typeof(WoodWallMember)).ToList())
                    {
                        LineSeg centerSegment = member.CenterSegment;
                        FPoint start = new FPoint(centerSegment.StartPoint.X - origin.X, centerSegment.StartPoint.Y - origin.Y);
                        FPoint end = new FPoint(centerSegment.EndPoint.X - origin.X, centerSegment.EndPoint.Y - origin.Y);
                        // For walls that start at the right end, X is mirrored across the header
                        // width so the members line up with the mirrored profile.
                        if (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
                        {
                            start = new FPoint(mirrorX - start.X, start.Y);
                            end = new FPoint(mirrorX - end.X, end.Y);
                        }
                        LormeNix.Geometry.LineSeg2D centerline = new LormeNix.Geometry.LineSeg2D(
                            ElevationTransformUtility.ToSuitePoint<LormeNix.Geometry.Point2D>(start, (x, y) => new LormeNix.Geometry.Point2D(x, y)),
                            ElevationTransformUtility.ToSuitePoint<LormeNix.Geometry.Point2D>(end, (x, y) => new LormeNix.Geometry.Point2D(x, y)));
                        PointToPointMemberParameters memberParameters = new PointToPointMemberParameters(member, centerline, PlatingGroupOfMember(member, membersToInclude));
                        _openingMembers.Add(memberParameters);
                        // Each captured opening member has Delete called after its parameters are
                        // stored.
                        member.Delete();
                    }
                }
            }
            // The flag follows the final list, so capturing nothing reports false.
            _includeOpeningMembers = _openingMembers.Any();
        }

        public DesignableEntityStatus SetForDesignState
        {
            get { return _properties.SetForDesignState; }
            set { _properties.SetForDesignState = value; }
        }

        public bool IsSetForDesign
        {
            // The design-set state is resolved through the shared utility with this header's
            // stored state.
            get { return MemberProblemUtility.GetSetForDesign(this, _properties.SetForDesignState); }
        }

        bool IStructural.CanProvideExternalCeilingSupport
        {
            get { return false; }
        }

        public Daldaren.Materials.IMaterial GetMaterial()
        {
            return Properties.BottomChordSelection.SelectedInstanceMaterial;
        }

        public int Weight()
        {
            // Structural weight is fixed at 3.
            return 3;
        }

        public bool BreakConnIntoIslands(Point3D[] poly, ContactSurface breakingFace, IStructural otherStructural, ContactSurface otherFace, out List<IslandData> islands)
        {
            islands = null;
            return false;
        }

        private LineSeg RefSegment
        {
            // Reference edge of the parent wall as a 2D segment; the private PlanViewTransformer
            // is built from it.
            get { return SimpleWallExtensions.ReferenceEdge(ParentWall).LineSeg2D(); }
        }

        private PlanViewTransformer PlanViewTransformer
        {
            get
            {
                // Built from the reference edge start and direction; it is used only to map loads
                // back from plan into elevation. UpdateLocalFrameOfReference and PlanPolygon use
                // the parent wall's own transformer instead.
                LineSeg refSegment = RefSegment;
                FPoint direction = refSegment.LineDirection;
                return new PlanViewTransformer(refSegment[0].X, refSegment[0].Y, direction.X, direction.Y);
            }
        }

        public Personality GetMyPersonality
        {
            // The same null personality is reported whatever the other entity.
            get { return Personality.Null; }
        }

        Personality IStructural.GetMyPersonalityWithRefernceToEntity(Daldaren.ServiceInterfaces.IEntity otherEntity)
        {
            return GetMyPersonality;
        }

        public float TopHeight
        {
            // For example, a bottom height of 96 and a truss depth of 12 give a top height of 108.
            get { return BottomHeight + Properties.TrussDepth; }
        }

        public float BottomHeight
        {
            // The conversion point's Z, which UpdateLocalFrameOfReference sets to the wall bottom
            // height plus the header's bottom within the wall.
            get { return MPTruss.ConversionPoint.Z; }
        }

        public bool Earthed
        {
            get { return false; }
        }

        public ContactSurfaceCollection ContactSurfaces
        {
            get { return new ContactSurfaceCollection(); }
        }

        public LineSeg3D ReferenceEdge
        {
            get { return SimpleWallExtensions.ReferenceEdge(ParentWall); }
        }

        public StructuralType StructureType
        {
            get { return StructuralType.TrussHeader; }
        }

        public virtual StructuralSubTypeFlag StructureSubTypeFlags
        {
            get
            {
                // Girder takes precedence, so at most one of the girder and gable flags is set.
                StructuralSubTypeFlag subTypeFlags = StructuralSubTypeFlag.None;
                if (Properties.Girder)
                    subTypeFlags |= StructuralSubTypeFlag.Girder;
                else if (Properties.Gable)
                    subTypeFlags |= StructuralSubTypeFlag.Gable;

                return subTypeFlags;
            }
        }

        public PolygonN PlanPolygon
        {
            get
            {
                PolygonN polygon = new PolygonN();
                // An empty polygon is returned when there is no parent wall.
                if (ParentWall != null)
                {
                    FPointArray bcPoints = MPTruss.BCPointsCollection;
                    PlanViewTransformer converter = ((IElevationViewCommonWall)ParentWall).PlanViewTransformer;
                    // The plan footprint spans the full wall thickness, half on each side of the
                    // reference line.
                    float halfThickness = 0.5f * ParentWall.Thickness;
                    FPoint offset = Origin;
                    // Start and end X are mirrored for walls starting at the right end, the same
                    // way as in UpdateLocalFrameOfReference.
                    float startX = ((IElevationViewCommonWall)ParentWall).StartsAtRightEnd ? ParentWall.MirrorElevation(bcPoints[1].X + offset.X) : (bcPoints[0].X + offset.X);
                    float endX = ((IElevationViewCommonWall)ParentWall).StartsAtRightEnd ? ParentWall.MirrorElevation(bcPoints[0].X + offset.X) : (bcPoints[1].X + offset.X);
                    // Plan points are taken at Z zero; only their X and Y are used.
                    Point3D frontStart = converter.Move(new Point3D(startX, halfThickness, 0.0f));
                    Point3D frontEnd = converter.Move(new Point3D(endX, halfThickness, 0.0f));
                    Point3D backStart = converter.Move(new Point3D(startX, -halfThickness, 0.0f));
                    Point3D backEnd = converter.Move(new Point3D(endX, -halfThickness, 0.0f));

                    // Corners run front start, front end, back end, back start, so the outline
                    // goes around the footprint without crossing.
                    FPointArray corners = new FPointArray();
                    corners.Add(new FPoint(frontStart.X, frontStart.Y));
                    corners.Add(new FPoint(frontEnd.X, frontEnd.Y));
                    corners.Add(new FPoint(backEnd.X, backEnd.Y));
                    corners.Add(new FPoint(backStart.X, backStart.Y));
                    for (int i = 0; i < corners.Count; i++)
                    {
                        polygon.AddPoint(corners[i]);
                    }
                }
                return polygon;
            }
        }

        public IAllowTrussInput AutoEndTrussInputEntity
        {
            get { return null; }
        }

        public bool IsStructural
        {
            get { return true; }
        }

        public void UpdateEntityType(Guid newTypeID, EntityTypeResults results)
        {
            // The type ID, its saved name and the evaluation results are stored together.
            Properties.TypeDescription.EntityTypeID = newTypeID;
            Properties.TypeDescription.SavedEntityTypeName = EntityTypingUtility.GetEntityTypeName(newTypeID);
            Properties.TypeDescription.EntityTypeEvaluationResults = results;
            // Masks are recomputed because they are keyed by the entity type.
            SetLabelMasks();
        }

        public virtual void SetModelClass(ITrussTypeClassData modelClass)
        {
            // Marks the model class as both a truss and a header.
            modelClass.IsTruss = true;
            modelClass.IsHeader = true;
        }

        public string SavedEntityTypeName
        {
            get { return Properties.TypeDescription.SavedEntityTypeName; }
        }

        public EntityTypeResults EntityTypeEvaluationResults
        {
            get { return Properties.TypeDescription.EntityTypeEvaluationResults; }
        }

        public bool IsEntityTypeUserModified
        {
            get { return Properties.IsTrussTypeUserModified; }
            set { Properties.IsTrussTypeUserModified = value; }
        }

        public EntityTypeUsageCategory ApplicationUsageCategory
        {
            // Headers count as floor entity types.
            get { return EntityTypeUsageCategory.Floor; }
        }

        int Daldaren.ServiceInterfaces.Truss.IBasicTruss.CompareMechanicalZones(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            // Headers have no mechanical or hoist zones, so zone comparisons are always equal.
            return 0;
        }

        int Daldaren.ServiceInterfaces.Truss.IBasicTruss.CompareHoistZones(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            return 0;
        }

        public void DrawUnlinkedProfile(GroupPrimitive gp)
        {
        }

        public bool IsGirder
        {
            get { return Properties.Girder; }
            set { Properties.Girder = value; }
        }

        public float Span(bool doTop)
        {
            // The doTop argument is ignored, since TC and BC have the same length.
            return Span();
        }

        public bool IsEligibleForLabeling
        {
            // Component headers are excluded from labeling.
            get { return !IsComponentCase; }
        }

        public bool MayConsolidateWith(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss, out ProfileComparisonResult comparisonResult)
        {
            // Checks run in a fixed order and the first one that fails decides the result; later
            // checks then do not run.
            bool mayConsolidate = true;
            comparisonResult = ProfileComparisonResult.Same;
            bool reversed = false;
            bool symmetric = false;
            // Anything other than a wood wall truss header cannot consolidate with this one.
            WoodWallTrussHeader otherHeader = otherTruss as WoodWallTrussHeader;
            if (otherHeader == null)
                mayConsolidate = false;
            else if (!SameTrussTypes(otherHeader))
                mayConsolidate = false;
            else if (Properties.Ply != otherHeader.Properties.Ply)
                mayConsolidate = false;
            else if (!SameTrussSpacing(otherHeader))
                mayConsolidate = false;
            else if (!SameSizeTCBCMaterial(otherHeader))
                mayConsolidate = false;
            else if (!HaveSameProfile(otherHeader, out reversed, out symmetric))
                mayConsolidate = false;
            else if (!HaveSameBearingLocations(otherHeader, reversed))
                mayConsolidate = false;
            else if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.WallPanelDesign) && !HaveSameDetails(otherHeader, out reversed))
                mayConsolidate = false;
            else
            {
                // Reached only after every other check passed; the building code display
                // properties of both modeled truss frames must also match.
                LormeNix.TrussHelper.ITrussHelper trussHelper = LormeNix.TrussHelper.TrussHelperFactory.CreateTrussHelper(true);
                LormeNix.ModeledTruss.IModeledTrussFrame trussFrame = this.ModeledTrussFrame();
                LormeNix.ModeledTruss.IModeledTrussFrame otherTrussFrame = otherHeader?.ModeledTrussFrame();
                // An inequality here is the last way the result can become false.
                if (!trussHelper.BuildingCodeDisplayPropertiesEqual(trussFrame, otherTrussFrame))
                    mayConsolidate = false;
            }

            // Only the detail comparison can set reversed, since the private profile comparison
            // always reports not reversed.
            if (reversed)
                comparisonResult = ProfileComparisonResult.Reversed;

            return mayConsolidate;
        }

        private bool HaveSameDetails(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss, out bool reversed)
        {
            // Two details match only when they share the very same properties object; equal values
            // in separate objects do not count.
            bool IsSameDetail(WallTrussDetail detail1, WallTrussDetail detail2)
            {
                return ReferenceEquals(detail1.Properties, detail2.Properties);
            }

            // Details are ordered by X, then Y, so the pairwise comparison follows the header from
            // left to right.
            List<WallTrussDetail> GetDetails(IEnumerable<Daldaren.ServiceInterfaces.IEntity> entities)
            {
                return entities.Filter<WallTrussDetail>(false)
                    .OrderBy(detail => ((ITrussDetail)detail).Location.X)
                    .ThenBy(detail => ((ITrussDetail)detail).Location.Y)
                    .ToList();
            }

            // Entities is used, so the details seen depend on what that property lists at the
            // time.
            List<WallTrussDetail> details = GetDetails(Entities);
            // The other truss is read through IEntityParent, so it has to implement that
            // interface.
            List<WallTrussDetail> otherDetails = GetDetails(((IEntityParent)otherTruss).Entities);
            bool sameDetails = false;
            reversed = false;
            // Different detail counts mean different details; two empty lists count as the same,
            // and not reversed.
            if (details.Count == otherDetails.Count)
            {
                sameDetails = true;
                // First pass compares in the same order.
                for (int i = 0; i < details.Count; i++)
                {
                    if (!IsSameDetail(details[i], otherDetails[i]))
                    {
                        sameDetails = false;
                        break;
                    }
                }

                // Second pass compares against the other list reversed; for example, [A, B, C]
                // against [C, B, A] matches with reversed set to true.
                if (!sameDetails)
                {
                    // Try the other truss in the reversed direction.
                    sameDetails = true;
                    for (int i = 0; i < details.Count; i++)
                    {
                        if (!IsSameDetail(details[i], otherDetails[details.Count - 1 - i]))
                        {
                            sameDetails = false;
                            break;
                        }
                    }
                    if (sameDetails)
                        reversed = true;
                }
            }
            return sameDetails;
        }

        public bool SatisfiesVariantPreconditions(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            WoodWallTrussHeader otherHeader = otherTruss as WoodWallTrussHeader;
            // Variant preconditions need only a header with equal ply and equal TC/BC sizes.
            if (otherHeader == null || Properties.Ply != otherHeader.Properties.Ply || !SameSizeTCBCMaterial(otherHeader))
                return false;

            return true;
        }

        private bool SameTrussTypes(WoodWallTrussHeader trussToCompare)
        {
            bool same = false;
            // Types match only when the entity type IDs are equal.
            if (EntityTypeID == trussToCompare.EntityTypeID)
                same = true;

            return same;
        }

        private bool SameTrussSpacing(WoodWallTrussHeader trussToCompare)
        {
            bool same = true;
            // Spacings within ToleranceDistance of each other count as equal.
            if (System.Math.Abs(Spacing - trussToCompare.Spacing) > Units.ToleranceDistance)
                same = false;

            return same;
        }

        private bool SameSizeTCBCMaterial(WoodWallTrussHeader trussToCompare)
        {
            // Actual depth and width of the selected TC and BC materials must be exactly equal,
            // with no tolerance.
            if (Properties.TopChordSelection.SelectedInstanceMaterial.ActualDepth == trussToCompare.Properties.TopChordSelection.SelectedInstanceMaterial.ActualDepth &&
                Properties.TopChordSelection.SelectedInstanceMaterial.ActualWidth == trussToCompare.Properties.TopChordSelection.SelectedInstanceMaterial.ActualWidth &&
                Properties.BottomChordSelection.SelectedInstanceMaterial.ActualDepth == trussToCompare.Properties.BottomChordSelection.SelectedInstanceMaterial.ActualDepth &&
                Properties.BottomChordSelection.SelectedInstanceMaterial.ActualWidth == trussToCompare.Properties.BottomChordSelection.SelectedInstanceMaterial.ActualWidth)
            {
                return true;
            }
            return false;
        }

        public bool TrussSetLabelingCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, TrussLabelSettingsGroupInfo trussLabelingSettings)
        {
            // The other truss is ignored: any non-component header passes the set comparison.
            return !IsComponentCase;
        }

        public int LevelLabelingCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, TrussLabelSettingsGroupInfo trussLabelingSettings)
        {
            int result = 0;
            // Non-header trusses are ordered by entity ID instead, which keeps the ordering
            // stable.
            if (trussToCompare is WoodWallTrussHeader)
            {
                // Levels are compared only when the consolidation settings require it for these
                // two entity types.
                if (trussLabelingSettings.ConsolidationSettings.NeedLevelComparison(EntityTypeID, ((Daldaren.ServiceInterfaces.Truss.IGroupedTruss)trussToCompare).EntityTypeID))
                {
                    // Levels are read in a way that is safe for option entities.
                    BribeLio level = OptionSafeContainingLevel;
                    BribeLio otherLevel = ((EntityBase)trussToCompare).OptionSafeContainingLevel;
                    // Equal levels, or no level for this header, give 0.
                    if (level != null && level != otherLevel)
                        result = ((IComparable)level).CompareTo(otherLevel);
                }
            }
            else
            {
                // Mixed kinds are ordered by ID.
                result = ID.CompareTo(((IEntityID)trussToCompare).ID);
            }
            return result;
        }

        public int BearingHeightLabelingCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, TrussLabelSettingsGroupInfo trussLabelingSettings)
        {
            int result = 0;
            WoodWallTrussHeader otherHeader = trussToCompare as WoodWallTrussHeader;
            if (otherHeader != null)
            {
                // Without the bearing height setting, the default tolerance applies.
                float tolerance = Units.ToleranceDistance;
                // With the setting on, the tolerance comes from the allowed difference and the
                // excluded types of both trusses.
                if (trussLabelingSettings.ConsolidationSettings.UseBearingHeight)
                {
                    tolerance = TrussLabelConsolidationSettings.GetToleranceToUse(trussLabelingSettings.ConsolidationSettings.BearingHeightDifferenceLessThan,
                        trussLabelingSettings.ConsolidationSettings.ExcludeTrussTypeBearingHeight, EntityTypeID, ((Daldaren.ServiceInterfaces.Truss.IGroupedTruss)trussToCompare).EntityTypeID);
                }
                // Bearing height is the BC start Y plus the mirrored origin Y, in wall
                // coordinates.
                float bearingHeight = MPTruss.BCPointsCollection[0].Y + Origin.Y;
                float otherBearingHeight = otherHeader.MPTruss.BCPointsCollection[0].Y + otherHeader.Origin.Y;
                // Heights within tolerance give 0.
                if (!(System.Math.Abs(bearingHeight - otherBearingHeight) < tolerance))
                {
                    result = bearingHeight.CompareTo(otherBearingHeight);
                    // Negated, so the higher bearing sorts first; for example, 96 against 80 gives
                    // -1.
                    result = -result;
                }
            }
            else
            {
                result = ID.CompareTo(((IEntityID)trussToCompare).ID);
            }
            return result;
        }

        public int BearingSizeLabelingCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, TrussLabelSettingsGroupInfo trussLabelingSettings, ref ProfileComparisonResult comparisonResult)
        {
            // Non-headers are ordered by ID.
            if (!(trussToCompare is WoodWallTrussHeader))
                return ID.CompareTo(((IEntityID)trussToCompare).ID);

            IMemberProblemTrussEx memberProblem = MemberProblem as IMemberProblemTrussEx;
            IMemberProblemTrussEx otherMemberProblem = ((IExposesMemberProblem)trussToCompare).MemberProblem as IMemberProblemTrussEx;
            // Without a member problem of the extended interface, ordering falls back to ID.
            if (memberProblem == null)
                return ID.CompareTo(((IEntityID)trussToCompare).ID);

            // A combined support is measured over its combined span; otherwise its own begin and
            // end points are used.
            Func<IMemberConnection, float> bearingLength = memberConnection =>
            {
                FPoint begin;
                FPoint end;
                // Combined points are used only when the combined support list is non-empty.
                if (memberConnection.CombinedSupports != null && memberConnection.CombinedSupports.Count > 0)
                {
                    begin = memberConnection.CombinedBegPoint;
                    end = memberConnection.CombinedEndPoint;
                }
                else
                {
                    begin = memberConnection.GetBegPoint();
                    end = memberConnection.GetEndPoint();
                }
                return begin.Distance(end);
            };

            float bearingSize = 0.0f;
            // GableStatus always returns None here, so this minimum is always computed for both
            // headers.
            if (GableStatus == GableType.None)
            {
                // Starts at float.MaxValue, so a header with no unique supports reports that
                // value.
                bearingSize = float.MaxValue;
                foreach (IMemberConnection connection in GetUniqueSupportConnections(memberProblem))
                {
                    float length = bearingLength(connection);
                    if (length < bearingSize)
                        bearingSize = length;
                }
            }

            float otherBearingSize = 0.0f;
            // The other header's minimum is taken the same way.
            if (((WoodWallTrussHeader)trussToCompare).GableStatus == GableType.None)
            {
                otherBearingSize = float.MaxValue;
                foreach (IMemberConnection connection in GetUniqueSupportConnections(otherMemberProblem))
                {
                    float length = bearingLength(connection);
                    if (length < otherBearingSize)
                        otherBearingSize = length;
                }
            }

            float tolerance = Units.ToleranceDistance;
            // With the bearing size setting on, the tolerance comes from the allowed difference
            // and the excluded types.
            if (trussLabelingSettings.ConsolidationSettings.UseBearingSize)
            {
                float sizeDifference = trussLabelingSettings.ConsolidationSettings.BearingSizeDifferenceLessThan;
                ArrayList excludedTrussTypes = trussLabelingSettings.ConsolidationSettings.ExcludeTrussTypeBearingSize;
                tolerance = TrussLabelConsolidationSettings.GetToleranceToUse(sizeDifference, excludedTrussTypes, EntityTypeID, ((Daldaren.ServiceInterfaces.Truss.IGroupedTruss)trussToCompare).EntityTypeID);
            }

            int result = 0;
            // Sizes within tolerance give 0; otherwise the smaller bearing sorts first.
            if (!(System.Math.Abs(bearingSize - otherBearingSize) < tolerance))
                result = bearingSize.CompareTo(otherBearingSize);

            return result;
        }

        private List<IMemberConnection> GetUniqueSupportConnections(IMemberProblemTrussEx trussMP)
        {
            // Each key is a kept support; the value is null for a plain support and a list of
            // merged supports for a combined one.
            Dictionary<IMemberConnection, List<IMemberConnectionBase>> uniqueSupports = new Dictionary<IMemberConnection, List<IMemberConnectionBase>>();
            // Only the actual supports are considered.
            IMemberConnectionBase[] supports = trussMP.GetActualSupports();
            for (int i = 0; i < supports.Length; i++)
            {
                IMemberConnection support = (IMemberConnection)supports[i];
                // A support without combined supports is kept on its own; the same object listed
                // twice makes Dictionary.Add throw.
                if (support.CombinedSupports == null || support.CombinedSupports.Count == 0)
                {
                    // A null value marks a plain support, which never takes in later supports.
                    uniqueSupports.Add(support, null);
                }
                else
                {
                    bool merged = false;
                    foreach (IMemberConnection existingSupport in uniqueSupports.Keys)
                    {
                        // A combined support merges into an earlier combined entry whose supporter
                        // is listed among its own combined supports.
                        if (uniqueSupports[existingSupport] != null && support.CombinedSupports.Contains((Daldaren.ServiceInterfaces.IEntity)existingSupport.Supporter))
                        {
                            // Every combined support of the earlier entry must also be in this
                            // support's set, or be this support's supporter.
                            if (existingSupport.CombinedSupports.All(s => support.CombinedSupports.Contains(s) || s == support.Supporter))
                            {
                                uniqueSupports[existingSupport].Add(support);
                                merged = true;
                                break;
                            }
                        }
                    }
                    // No merge means this combined support starts a new entry with an empty list.
                    if (!merged)
                        uniqueSupports.Add(support, new List<IMemberConnectionBase>());
                }
            }
            // Only the keys are returned, so each merged group counts once in bearing size and
            // bearing count.
            return uniqueSupports.Select(s => s.Key).ToList();
        }

        public int OverhangSizeLabelingCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, TrussLabelSettingsGroupInfo trussLabelingSettings, ref ProfileComparisonResult comparisonResult)
        {
            // Overhang, end cut, webbing, bevel and TMod comparisons below always report equal for
            // headers.
            return 0;
        }

        public int EndCutAngleLabelingCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, TrussLabelSettingsGroupInfo trussLabelingSettings, ref ProfileComparisonResult comparisonResult)
        {
            return 0;
        }

        public int DetailWebbingLabelingCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, TrussLabelSettingsGroupInfo trussLabelingSettings)
        {
            return 0;
        }

        public int BottomChordBevelLabelingCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, TrussLabelSettingsGroupInfo trussLabelingSettings, ref ProfileComparisonResult comparisonResult)
        {
            return 0;
        }

        public bool CompareLoading(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare)
        {
            bool sameLoading = true;
            // Loading is only ever the same between two wood wall truss headers.
            if (trussToCompare is WoodWallTrussHeader)
            {
                IMemberProblemTruss memberProblem = MemberProblem as IMemberProblemTruss;
                IMemberProblemTruss otherMemberProblem = (trussToCompare as IExposesMemberProblemTruss).MemberProblem as IMemberProblemTruss;
                // Loads are checked only when the spans match within tolerance; when the spans
                // differ, the result stays true.
                if (System.Math.Abs(Span() - ((WoodWallTrussHeader)trussToCompare).Span()) < Units.ToleranceDistance &&
                    !memberProblem.CheckLoadsForEquality(otherMemberProblem, 0.0f, 0.0f, 0.0f, Span(), false))
                {
                    sameLoading = false;
                }
            }
            else
            {
                // Any other kind of truss reports different loading.
                sameLoading = false;
            }
            return sameLoading;
        }

        public int TrussHeightVariantCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, SortingOrder sortOrder)
        {
            int result = 0;
            if (trussToCompare is WoodWallTrussHeader)
            {
                // Top minus bottom height equals the truss depth from the settings.
                float height = TopHeight - BottomHeight;
                float otherHeight = ((IStructural)trussToCompare).TopHeight - ((IStructural)trussToCompare).BottomHeight;
                // Heights within tolerance give 0.
                if (!(System.Math.Abs(height - otherHeight) < Units.ToleranceDistance))
                {
                    result = height.CompareTo(otherHeight);
                    // Descending order flips the result so taller headers sort first.
                    if (sortOrder == SortingOrder.Descending)
                        result = -result;
                }
            }
            else
            {
                // Non-headers are ordered by ID.
                result = ID.CompareTo(((IEntityID)trussToCompare).ID);
            }
            return result;
        }

        public int BearingCountVariantCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare)
        {
            if (!(trussToCompare is WoodWallTrussHeader))
                return ID.CompareTo(((IEntityID)trussToCompare).ID);

            IMemberProblemTrussEx memberProblem = MemberProblem as IMemberProblemTrussEx;
            IMemberProblemTrussEx otherMemberProblem = ((IExposesMemberProblem)trussToCompare).MemberProblem as IMemberProblemTrussEx;
            if (memberProblem == null)
                return ID.CompareTo(((IEntityID)trussToCompare).ID);

            // GableStatus is always None here, so the unique support count is used for both
            // headers.
            int bearingCount = GableStatus == GableType.None ? GetUniqueSupportConnections(memberProblem).Count() : 1;
            int otherBearingCount = ((WoodWallTrussHeader)trussToCompare).GableStatus == GableType.None ? GetUniqueSupportConnections(otherMemberProblem).Count() : 1;
            // Fewer bearings sort first.
            return bearingCount.CompareTo(otherBearingCount);
        }

        public void GetBearingHeights(out float leftBearingHeight, out float rightBearingHeight)
        {
            // Both bearing heights equal BottomHeight, since the BC is flat.
            leftBearingHeight = rightBearingHeight = BottomHeight;
        }

        public bool HaveSameEndCuts(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            // End cuts always match for headers.
            return true;
        }

        public bool HaveSameProfile(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            bool reversed;
            // The reversed flag is discarded; all public overloads end in the private comparison.
            return HaveSameProfile(otherTruss, out reversed);
        }

        public bool HaveSameProfile(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss, out bool reversed)
        {
            bool sameProfile = false;
            bool symmetric = false;
            reversed = false;
            // Non-headers never have the same profile.
            if (otherTruss is WoodWallTrussHeader)
                sameProfile = HaveSameProfile((WoodWallTrussHeader)otherTruss, out reversed, out symmetric);

            return sameProfile;
        }

        public bool HaveSameProfile(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss, out bool reversed, out bool profileSymmetric)
        {
            bool sameProfile = false;
            reversed = false;
            profileSymmetric = false;
            if (otherTruss is WoodWallTrussHeader)
                sameProfile = HaveSameProfile((WoodWallTrussHeader)otherTruss, out reversed, out profileSymmetric);

            return sameProfile;
        }

        private bool HaveSameProfile(WoodWallTrussHeader trussToCompare, out bool profileReversed, out bool profileSymmetric)
        {
            profileReversed = false;
            profileSymmetric = false;
            OpeningAssembly opening = Parent as OpeningAssembly;
            OpeningAssembly otherOpening = trussToCompare.Parent as OpeningAssembly;
            // Both headers need OpeningAssembly parents with the same header component type, so
            // any other parent gives false.
            if (opening == null || otherOpening == null || opening.Properties.HeaderComponentType != otherOpening.Properties.HeaderComponentType)
                return false;

            bool sameProfile = false;
            float tolerance = Units.ToleranceDistance;
            float depth = Properties.TrussDepth;
            float otherDepth = trussToCompare.Properties.TrussDepth;
            float span = Span();
            float otherSpan = trussToCompare.Span();
            // Depth and span must both be within ToleranceDistance; reversed and symmetric are
            // always reported false.
            if (System.Math.Abs(depth - otherDepth) < tolerance && System.Math.Abs(span - otherSpan) < tolerance)
                sameProfile = true;

            return sameProfile;
        }

        public bool HaveSameBearingLocations(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss, ref bool profileReversed)
        {
            WoodWallTrussHeader otherHeader = otherTruss as WoodWallTrussHeader;
            if (otherHeader != null)
            {
                bool symmetric;
                // The profile result is ignored; the call only resets the reversed flag, always to
                // false, before the bearing check.
                HaveSameProfile(otherHeader, out profileReversed, out symmetric);
                return HaveSameBearingLocations(otherHeader, profileReversed);
            }
            return false;
        }

        private bool HaveSameBearingLocations(WoodWallTrussHeader otherTruss, bool reversed)
        {
            bool sameLocations = false;
            IMemberProblemTrussEx memberProblem = MemberProblem as IMemberProblemTrussEx;
            IMemberProblemTrussEx otherMemberProblem = otherTruss.MemberProblem as IMemberProblemTrussEx;
            // Interior bearing locations are checked with zero offsets and this header's span, and
            // false is returned when there is no member problem.
            if (memberProblem != null && memberProblem.CheckInteriorBearingLocationForTrussLabelConsolidation(otherMemberProblem, 0.0f, 0.0f, 0.0f, Span(), reversed))
                sameLocations = true;

            return sameLocations;
        }

        public bool HaveProfileVariance(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, bool allowEndStubs, bool allowTopStubs, out int result)
        {
            // The stub allowances are ignored: any profile difference is a variance.
            bool sameProfile = HaveSameProfile(trussToCompare);
            // 0 for the same profile, -1 otherwise.
            result = sameProfile ? 0 : -1;
            return sameProfile;
        }

        public bool HaveProfileVariance(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, bool allowEndStubs, bool allowTopStubs, bool allowBtmProfileVariance, out int result)
        {
            return HaveProfileVariance(trussToCompare, allowEndStubs, allowTopStubs, out result);
        }

        public bool HaveProfileVariance(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, bool allowEndStubs, bool allowTopStubs, bool allowBtmProfileVariance,
            TrussTopChordProfileSetting topChordProfileSetting, out int result, out bool reversed, out int stubbedEnds)
        {
            // Reversed and stubbed ends are always reported as false and 0.
            reversed = false;
            stubbedEnds = 0;
            return HaveProfileVariance(trussToCompare, allowEndStubs, allowTopStubs, out result);
        }

        public bool HasSameTopAndBottomChordBearingLocations(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            IMemberProblemTrussEx memberProblem = MemberProblem as IMemberProblemTrussEx;
            IMemberProblemTrussEx otherMemberProblem = (otherTruss as IExposesMemberProblemTruss).MemberProblem as IMemberProblemTrussEx;
            // False when this header has no member problem of the extended interface.
            return memberProblem != null && memberProblem.CheckTopAndBottomChordBearingLocationForTrussLabelConsolidation(otherMemberProblem);
        }

        public bool IsParallel(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            // A null truss is never parallel.
            if (otherTruss == null)
                return false;

            // Parallelism is decided by the reference edges of the two walls.
            return ReferenceEdge.IsParallelTo(((IStructural)otherTruss).ReferenceEdge);
        }

        public int EngineeringSpacingVariantCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            WoodWallTrussHeader otherHeader = otherTruss as WoodWallTrussHeader;
            if (otherHeader == null)
                return 1;

            int result = 1;
            // Spacing within tolerance gives 0, smaller gives -1 and larger gives 1; for example,
            // 24 against 16 gives 1.
            if (System.Math.Abs(Spacing - otherHeader.Spacing) < Units.ToleranceDistance)
                result = 0;
            else if (Spacing < otherHeader.Spacing)
                result = -1;

            return result;
        }

        public MaterialSelectionBase GetDefaultMaterialSelection(EntityTypeMember trussMemberType)
        {
            // The member type is ignored; the TC selection is always returned.
            return Properties.TopChordSelection;
        }

        public void UpdateTrussDetails(IConnectionList connections, IChangedEntitiesArray changedEntities, IJobPortalEx jobPortal)
        {
        }

        public string GetMaterialSchemeName()
        {
            return "";
        }

        public IEnumerable<IUserLoad> GetSupportedUserLoads(IEnumerable<IUserLoad> allUserLoads)
        {
            // Supported loads are chosen by the shared basic truss utility.
            return Daldaren.ServiceManager.BasicTrussUtilities.GetSupportedUserLoads(this, allUserLoads);
        }

        public IEnumerable<IUserLoad> CachedSupportedUserLoadsForLabelling
        {
            // Set by callers and cleared only by them.
            get { return _cachedSupportedUserLoadsForLabelling; }
            set { _cachedSupportedUserLoadsForLabelling = value; }
        }

        LineSegArray Daldaren.ServiceInterfaces.Truss.IBasicTruss.TopChordProfileSegments
        {
            // Segments come from the member problem's TC and BC points, not from the settings.
            get { return GetNonCoincidentSegments(MPTruss.TCPointsCollection); }
        }

        LineSegArray Daldaren.ServiceInterfaces.Truss.IBasicTruss.BottomChordProfileSegments
        {
            get { return GetNonCoincidentSegments(MPTruss.BCPointsCollection); }
        }

        private static LineSegArray GetNonCoincidentSegments(FPointArray points)
        {
            LineSegArray segments = new LineSegArray();
            LineSeg previousSegment = null;
            // One candidate segment per pair of consecutive points.
            for (int i = 0; i < points.Count - 1; i++)
            {
                LineSeg segment = new LineSeg(points[i], points[i + 1]);
                // Points within 0.001 of each other produce no segment.
                if (points[i].Equal(points[i + 1], 0.001f))
                    continue;

                // When UnionLine reports true against the last kept segment, that segment is
                // removed before the current one is considered.
                if (previousSegment != null && segment.UnionLine(previousSegment))
                    segments.RemoveAt(segments.Count - 1);

                // Vertical segments are dropped, and only kept segments become the previous
                // segment; the two-point flat profile gives one segment.
                if (!segment.IsVertical(Units.ToleranceDistance))
                {
                    segments.Add(segment);
                    previousSegment = segment;
                }
            }
            return segments;
        }

        FPointArray Daldaren.ServiceInterfaces.Truss.IBasicTruss.TopProfilePoints
        {
            get
            {
                // Rebuilt from the stored truss depth and the current span rather than from the
                // member problem points.
                return new FPointArray()
                {
                    new FPoint(0.0f, Properties.TrussDepth),
                    new FPoint(Span(), Properties.TrussDepth)
                };
            }
        }

        FPointArray Daldaren.ServiceInterfaces.Truss.IBasicTruss.BottomProfilePoints
        {
            get
            {
                return new FPointArray()
                {
                    new FPoint(0.0f, 0.0f),
                    new FPoint(Span(), 0.0f)
                };
            }
        }

        public bool TrussNeedsRebuild
        {
            get { return trussNeedsRebuild; }
            set { trussNeedsRebuild = value; }
        }

        public bool IsGirderStatusUserModified
        {
            get { return false; }
            set { }
        }

        public bool UserJustChangedGirderStatus
        {
            get { return false; }
            set { }
        }

        public Daldaren.ServiceInterfaces.Truss.IBasicTruss MasterTruss
        {
            get { return null; }
            set { }
        }

        public bool IsUniqueTruss
        {
            get { return false; }
        }

        public bool IsMatchedTruss
        {
            get { return false; }
        }

        public List<Daldaren.ServiceInterfaces.Truss.IBasicTruss> UniqueTrussGroup
        {
            get
            {
                // Created on first read and kept for the life of the entity, but not serialized.
                if (_uniqueTrussGroup == null)
                    _uniqueTrussGroup = new List<Daldaren.ServiceInterfaces.Truss.IBasicTruss>();

                return _uniqueTrussGroup;
            }
            // Writes are discarded; the list can only be changed in place.
            set { }
        }

        public bool IsGableStatusUserModified
        {
            get { return false; }
            set { }
        }

        public bool UserJustChangedGableStatus
        {
            get { return false; }
            set { }
        }

        public bool IsTrussTypeUserModified
        {
            get { return Properties.IsTrussTypeUserModified; }
            set { Properties.IsTrussTypeUserModified = value; }
        }

        public IConnectionList BearingConnectionObjects
        {
            get { return Daldaren.ServiceManager.BasicTrussUtilities.BearingConnectionObjects(this); }
        }

        public bool LabelConsolidated
        {
            get { return Properties.LabelConsolidated; }
            set
            {
                // Label masks are recomputed after the flag changes.
                Properties.LabelConsolidated = value;
                SetLabelMasks();
            }
        }

        public GableType GableStatus
        {
            // Headers never have a gable status, and writes are discarded.
            get { return GableType.None; }
            set { }
        }

        public LabelLocation PreferredLabelLocation
        {
            get { return preferredLabelLocation; }
            set { preferredLabelLocation = value; }
        }

        public ReviewTrussLabel ReviewTrussLabel
        {
            get { return new ReviewTrussLabel(); }
            set { }
        }

        public DisplayTrussLabelSettingsBase LabelSettings
        {
            get
            {
                // Null means no settings could be found.
                DisplayTrussLabelSettingsBase labelSettings = null;
                Guid entityTypeID = EntityTypeID;
                DisplayLabelManagerProperties labelManagerProperties;
                // Job settings come from the containing job or, for an entity held only in
                // options, from the parent's job.
                if (ContainedInJob)
                {
                    labelManagerProperties = ((IPropertiesContainer<LormeNix.Settings.ICommonJobSettings>)ContainingJob).CreatePropertiesType<DisplayLabelManagerProperties>();
                }
                else if (ContainedInOptions)
                {
                    // The parent is used as an IEntity to reach its job.
                    labelManagerProperties = ((IPropertiesContainer<LormeNix.Settings.ICommonJobSettings>)(Parent as Daldaren.ServiceInterfaces.IEntity).ContainingJob).CreatePropertiesType<DisplayLabelManagerProperties>();
                }
                else
                {
                    // Outside both a job and options there are no label settings.
                    return null;
                }

                // Finds the labeling subgroup that holds this entity type.
                EntityTypeGroup labelingGroup = EntityTypeManager.GetInstance(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext).GetLabelingGroup();
                Guid subGroupID = EntityTypingUtility.FindSubGroupID(labelingGroup.ID, entityTypeID);
                // Types outside any subgroup fall back to the subgroup of the special floor entity
                // type.
                if (subGroupID == Guid.Empty)
                    subGroupID = EntityTypingUtility.FindSubGroupID(labelingGroup.ID, EntityTypingUtility.GetSpecialFloorEntityTypeID());

                // The first container whose type ID matches supplies the display settings; when
                // none matches, null is returned.
                foreach (EntityTypeSubGroupLabelSettings subGroupSettings in labelManagerProperties.ContainedProperties.LabelingContainers)
                {
                    if (subGroupID == subGroupSettings.TypeIdentifier.EntityTypeID)
                    {
                        labelSettings = ((TrussLabelSettingsBase)subGroupSettings).CreateDisplayProps();
                        break;
                    }
                }
                return labelSettings;
            }
        }

        public bool ForceTrussTypeUpdate
        {
            get { return false; }
            set { }
        }

        public LabellingTrussType TypeOfTrussForLabelling
        {
            get { return LabellingTrussType.Standard; }
        }

        public FPoint PlanViewDirectionVector
        {
            get
            {
                // Without a wood wall, the direction defaults to positive X.
                if (ParentWoodWall == null)
                    return new FPoint(1.0f, 0.0f);

                return ((IWall)ParentWoodWall).RefSegment.LineDirection;
            }
        }

        public float MaterialWidthForLabelling
        {
            // Labeling uses the BC material's actual width and depth.
            get { return Properties.BottomChordSelection.SelectedInstanceMaterial.ActualWidth; }
        }

        public float MaterialDepthForLabelling
        {
            get { return Properties.BottomChordSelection.SelectedInstanceMaterial.ActualDepth; }
        }

        public List<EntityTypeMember> MemberTypes
        {
            get
            {
                List<EntityTypeMember> memberTypes = new List<EntityTypeMember>();
                memberTypes.Add(EntityTypeMember.TopChord);
                memberTypes.Add(EntityTypeMember.BottomChord);
                memberTypes.Add(EntityTypeMember.Web);
                // Ledger is listed only when some entity implements ILedgerEx.
                if (!Entities.Filter<ILedgerEx>(false).IsEmpty())
                    memberTypes.Add(EntityTypeMember.Ledger);

                return memberTypes;
            }
        }

        Guid Daldaren.ServiceInterfaces.Truss.IGroupedTruss.GroupedTrussID
        {
            // The grouped truss ID is the entity ID.
            get { return ID; }
        }

        IPackageEntity Daldaren.ServiceInterfaces.Truss.IGroupedTruss.SelectedPackage
        {
            get { return _selectedPackage; }
            set { _selectedPackage = value; }
        }

        ITrussGroupEntity Daldaren.ServiceInterfaces.Truss.IGroupedTruss.ParentProductionTrussGroup
        {
            get { return _parentProductionTrussGroup; }
            set { _parentProductionTrussGroup = value; }
        }

        ITrussGroupEntity Daldaren.ServiceInterfaces.Truss.IGroupedTruss.ParentDeliveryTrussGroup
        {
            get { return _parentDeliveryTrussGroup; }
            set { _parentDeliveryTrussGroup = value; }
        }

        IList<IOptionTrussGroup> Daldaren.ServiceInterfaces.Truss.IGroupedTruss.ParentOptionTrussGroups
        {
            get { return _parentOptionTrussGroups; }
            set { _parentOptionTrussGroups = value; }
        }

        public DisplayGroupedEntityProperties GroupedDisplayProperties
        {
            get
            {
                // A new snapshot is built on each read.
                GroupedTrussProperties groupedProperties = new GroupedTrussProperties();
                groupedProperties.Name = EntityName;
                groupedProperties.EntID = ID;
                groupedProperties.EntityReference = this;
                // Quantity is always 1 and the profile is an empty group primitive.
                groupedProperties.Quantity = 1;
                groupedProperties.Span = Span();
                groupedProperties.Pitch = Pitch;
                // Reads the member problem's production truss flag.
                groupedProperties.IsProductionTruss = MPTruss != null ? ((ITrussDesignData)MPTruss).IsProductionTruss : false;
                groupedProperties.Profile = new GroupPrimitive(ID, Primitive.VisibilityCheckType.DoNotCheckVisibility);
                return new DisplayGroupedTrussProperties(groupedProperties);
            }
            set
            {
                GroupedEntityProperties containedProperties = value.ContainedEntityProps;
                // A name that differs from the label text, ignoring case, renames the label.
                if (string.Compare(containedProperties.Name, Label.Text, true) != 0)
                {
                    Label.Text = containedProperties.Name;
                    Parent.EntityChanged(this, EntityChangeType.Properties);
                    Parent.EntityChanged((Daldaren.ServiceInterfaces.IEntity)Label, EntityChangeType.LabelMessage);
                    // The LabelConsolidated setter also refreshes the masks, which raises another
                    // label message.
                    LabelConsolidated = true;
                    // The rename counts as system made, so the edited flag is cleared last.
                    Label.EditedByUser = false;
                }
            }
        }

        public int TrussDetailsLabelingCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare)
        {
            WoodWallTrussHeader otherHeader = trussToCompare as WoodWallTrussHeader;
            bool reversed;
            // Same details in either direction give 0.
            if (otherHeader != null && HaveSameDetails(otherHeader, out reversed))
                return 0;

            // Different details, or a non-header truss, are ordered by ID.
            return ID.CompareTo(((IEntityID)trussToCompare).ID);
        }

        public void UpdateDragLoadLabel()
        {
        }

        public float Pitch
        {
            get { return 0.0f; }
        }

        public bool IsEligibleForGableConsideration
        {
            get { return false; }
        }

        public bool IsPossibleDutchHipGable
        {
            get { return false; }
        }

        public TrussSetData TrussSet
        {
            get { return new TrussSetData(); }
            set { }
        }

        public bool IsInTrussSet
        {
            get { return false; }
        }

        public FabricatedType FabricationType
        {
            // Always manufactured, independent of the fabrication setting that IsManufactured
            // reads.
            get { return FabricatedType.Manufactured; }
        }

        public bool IsAppropriateTrussTypeForGirderAutoDimensioning
        {
            get { return true; }
        }

        bool Daldaren.ServiceInterfaces.Truss.IBasicTruss.HasHoles
        {
            // Headers have no holes and no hole mesh material.
            get { return false; }
        }

        float Daldaren.ServiceInterfaces.Truss.IBasicTruss.HoleSize
        {
            get { return 0; }
        }

        int Daldaren.ServiceInterfaces.Truss.IBasicTruss.NumberOfHoles
        {
            get { return 0; }
        }

        MeshLocation Daldaren.ServiceInterfaces.Truss.IBasicTruss.MeshLocation
        {
            get { return MeshLocation.Exterior; }
        }

        MaterialSelectionBase Daldaren.ServiceInterfaces.Truss.IBasicTruss.HoleMeshMaterial
        {
            get { return null; }
        }

        public bool InFramingSet()
        {
            // Headers belong to no framing, hip, gable, valley, ridge or corner set, so every set
            // membership and sameness test below is false.
            return false;
        }

        public bool SameFramingSet(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            return false;
        }

        public bool InHipSet()
        {
            return false;
        }

        public bool SameHipSet(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            return false;
        }

        public bool InGableSet()
        {
            return false;
        }

        public bool SameGableSet(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            return false;
        }

        public bool InValleySet()
        {
            return false;
        }

        public bool SameValleySet(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            return false;
        }

        public bool UnderRidgeLine()
        {
            return false;
        }

        public bool SameRidgeLine(Daldaren.ServiceInterfaces.Truss.IBasicTruss otherTruss)
        {
            return false;
        }

        public bool InCornerSet()
        {
            return false;
        }

        public bool SameCornerSet(EntityCollection otherTrusses)
        {
            return false;
        }

        public bool AreOverhangLengthsReversed(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare)
        {
            return false;
        }

        public int TModLabelingCompare(Daldaren.ServiceInterfaces.Truss.IBasicTruss trussToCompare, Daldaren.Shared.DisplayProperties.TrussLabelSettingsGroupInfo trussLabelingSettings,
            ref Daldaren.ServiceInterfaces.Truss.ProfileComparisonResult comparisonResult)
        {
            // TMod comparison always reports equal.
            return 0;
        }
        /// <summary>
        /// Gets the production truss profile variance.
        /// </summary>
        public string MVGroupingLabelText
        {
            get 
            {
                // Empty text without a label; writes are ignored.
                if (Label == null)
                {
                    return String.Empty;
                }
                else
                {
                    return Label.Text;
                }
            }
            set
            {
                //do nothing
            }
        }

        public override void OutputToTrace()
        {
            // Writes the member problem's XML document.
            MPTruss.CreateXmlDocument();
        }

        LineSeg IAllowLoadInElevation.PlanViewLoadingSegment
	    {
		    get 
		    { 
                // Loads are laid out along the reference edge of the wall.
                return new LineSeg(SimpleWallExtensions.ReferenceEdge(ParentWall).LineSeg2D()); 
            }
	    }

	    /// <summary>
	    /// This property identifies objects which can be supports for loads and defines the loads
	    /// </summary>
	    public IEnumerable<ILoadSupport> LoadSupportingObjects
	    {
		    get 
		    { 
                // The BC support comes first, then the TC support; both are created anew on each
                // enumeration.
                yield return new DetailTrussBottomChordLoadSupport(this); 
                yield return new DetailTrussTopChordLoadSupport(this); 
            }
	    }

	    public void UpdateLoadsInView()
        {
		    // Does nothing while the elevation view is closed, since the reset needs the
		    // container.
		    ResetElevationViewEntities();
        }

	    LineSeg IAllowLoadInElevation.GetElevationViewLocation(ILineLoadEx lineLoad, out bool above)
	    {
		    // Finds the support that ties the load to this header, if any.
		    var support = lineLoad.LoadSupports.FirstOrDefault(spt => spt.SupportingEntity == this);
		    // Above only when this header supports the load on its top chord.
		    above = support != null && support.ApplicationLocation == Daldaren.Engineering.ChordTypes.TopChord;

		    // The plan segment is mapped back into elevation X with the transformer built from the
		    // wall's reference edge.
		    LineSeg plnLoadingSegment = PlanViewTransformer.Reverse(lineLoad.LineLoadLineSeg);
		    // The load line sits Units.TolSixInchToInternal above the top of the header, or the
		    // same amount below its bottom.
		    float heightOfLoad = above ? TopHeight - BottomHeight + Units.TolSixInchToInternal : 0 - Units.TolSixInchToInternal;

		    // Drawn as a horizontal segment at that height across the load's X range.
		    return new LineSeg(plnLoadingSegment[0].X, heightOfLoad, plnLoadingSegment[1].X, heightOfLoad, Units.ToleranceDistance);
	    }

	    FPoint IAllowLoadInElevation.GetElevationViewLocation(IPointLoadEx pointLoad, out bool above, out LineEq supportLineEq)
	    {
		    // Same support lookup and above rule as for line loads.
		    var support = pointLoad.LoadSupports.FirstOrDefault(spt => spt.SupportingEntity == this);
		    above = support != null && support.ApplicationLocation == Daldaren.Engineering.ChordTypes.TopChord;

		    // Elevation X comes from reverse mapping the plan location.
		    FPoint plnLoadingLocation = (FPoint)PlanViewTransformer.Reverse(pointLoad.Location.Point2D());

		    float heightOfLoad = 0;

		    LineSeg supportingSegment = null;
		    // A top chord load sits on the top at the truss depth; bottom chord loads and loads
		    // without a support stay at height 0.
		    if (above)
		    {
			    heightOfLoad = TopHeight - BottomHeight;
		    }
		    else if (support != null)
		    {
                // Parallel chord loads attach to the web that crosses the load's X at the height
                // closest to the load's Z.
                if (support.ApplicationLocation == Daldaren.Engineering.ChordTypes.ParallelChord)
                {
				    float minDiff = float.MaxValue;
				    LineEq verticalLineThruLocation = new LineEq(1, 0, -plnLoadingLocation.X);
				    // The load's Z is compared with the web intersection heights.
				    float loadHeight = pointLoad.Location.Z;
                    foreach (LineSeg lineSeg in GetWebSegments())
                    {
                        // Vertical webs are skipped, though GetWebSegments already leaves them
                        // out.
                        if (lineSeg.IsVertical(Units.ToleranceDistance)) continue;
					    FPoint pnt;
					    // Look for the web segment closest to the load's z location at the intersection
                        if(!lineSeg.Intersect(verticalLineThruLocation, out pnt)) continue;
					    // The nearest crossing wins; for example, crossings at 4 and 10 for a load
					    // at 9 pick 10.
					    if (System.Math.Abs(pnt.Y - loadHeight) < minDiff)
					    {
						    heightOfLoad = pnt.Y;
						    minDiff = System.Math.Abs(pnt.Y - loadHeight);
						    supportingSegment = lineSeg;
                        }
				    }
                }
            }

		    // Without a supporting web, the support line is horizontal through the location;
		    // otherwise it follows the web.
		    if (supportingSegment == null)
			    supportLineEq = plnLoadingLocation.HorizontalLine();
		    else
			    supportLineEq = new LineEq(supportingSegment);

		    // The returned point keeps the elevation X with the chosen height.
		    return new FPoint(plnLoadingLocation.X, heightOfLoad);
	    }

	    void IAllowLoadInElevation.GetLoadingScaleInformation(out float span)
	    {
            // The span comes from the truss design, so a design must exist.
            span = this.ModeledTrussFrame().TrussDesign.Span;
        }

	    private IEnumerable<LineSeg> GetWebSegments()
	    {
		    // Only web members among the design entities are considered.
		    foreach (TrussDesignWoodMember tdWoodMember in TrussDesignEntities.Filter<TrussDesignWoodMember>(true).Where(m => (m as TrussDesignMember).Member.EntityMemberType == EntityTypeMember.Web))
		    {
			    LineSeg ls = (tdWoodMember as TrussDesignMember).ReferenceSegment;
			    // Vertical webs are skipped because only sloped webs are used to find load
			    // heights.
			    if(ls.IsVertical(Units.ToleranceDistance))
			    {
				    // skip this. its not interseting to my purpose here.
				    continue;
			    }
			    // Ends are swapped so every segment runs from left to right.
			    if(ls.StartPoint.X > ls.EndPoint.X)
			    {
				    ls.SwapEnds();
			    }
			    yield return ls;
		    }
        }

	    public void UpdateMemberMaterials(EntityTypeMaterialProperties materials)
	    {
		    // Materials are stored in the settings, then the parent is told of a material change.
		    Properties.UpdateMemberMaterials(materials);
		    Parent.EntityChanged(this, EntityChangeType.Material);
	    }
	    #endregion Header Interface Implementations

		#region Truss Geometry Definition
        public void UpdateTrussGeometry()
        {
            // Check to see if profile points changed.
            bool conversionHasChanged;
            // Sequence: compute the profile, update the frame, replace points and details if the
            // profile moved, replace bearings if they moved, reset the symmetry line, then notify
            // the parent.
            FPointArray newTcPts, newBcPts;
            // The profile is recomputed from the current opening or component geometry.
            CalculateProfilePoints(out newTcPts, out newBcPts);
            // The frame is updated before the comparisons, and its flag records whether the
            // conversion point moved.
            UpdateLocalFrameOfReference(newBcPts, out conversionHasChanged);

            // Nothing below this check runs when every point is within tolerance of the stored
            // points.
            if (DoProfilePointsDiffer(newTcPts, newBcPts))
            {
                // A changed profile is treated as a conversion change so the symmetry line is
                // reset as well.
                conversionHasChanged = true;
                UpdateMemberProblem2DPoints(newTcPts, newBcPts);
                UpdateDetailGeometry(newTcPts, newBcPts);

                // Depth is measured from the member problem's centre polygon after the new points
                // are in.
                Properties.TrussDepth = this.MemberProblem.Center2DPoly.Top() - this.MemberProblem.Center2DPoly.Bottom();
                // The design cache is told about the profile change, and the faded list is cleared
                // so it is rebuilt on the next draw.
                DesignDataCache.AddUpdateNotification(this, ModeledTrussChangeType.TrussProfile);
                // Clearing forces the background entities to be collected again.
                fadedEntities.Clear();
            }

            // Bottom Height may have changed since last update.
            List<IMemberConnection> bearings = CalculateMemberBearings(newBcPts);
            // Bearings are checked even when the profile is unchanged, because the origin and the
            // framing members below can move them.
            if (DoMemberBearingsDiffer(bearings))
            {
                UpdateMemberBearings(bearings);
                DesignDataCache.AddUpdateNotification(this, ModeledTrussChangeType.MemberBearings);
                fadedEntities.Clear();
            }

            // The symmetry line is placed again only when the conversion point or the profile
            // changed.
            if(conversionHasChanged)
            {
                // This is to make the symmetry line appear correct.
                TrussDesignSymmetryLine symmetryLine = DesignDataCache.DesignEntities.OfType<TrussDesignSymmetryLine>().FirstOrDefault();
                if(symmetryLine != null)
                    symmetryLine.ResetSymmetryLineLocation();
            }

            // The parent is notified on every call, whether or not anything changed.
            Parent.EntityChanged(this, EntityChangeType.UPDATE);   // Update the Tools Window in the UI
        }

        private void UpdateDetailGeometry(FPointArray tcPts, FPointArray bcPts)
        {
            // Detail location is the midpoint of the distance between the two support regions.  It 
            // acts as the "zero load" reference point.
            FPoint start = new FPoint(Math.Min(tcPts[0].X, tcPts[tcPts.Count - 1].X), 
                                      (tcPts[0].Y + bcPts[0].Y) / 2.0f);
            // For example, TC (0, 12), (36, 12) and BC (0, 0), (36, 0) give start (0, 6), end (36,
            // 6), mid (18, 6) and width 36.
            FPoint end = new FPoint(Math.Max(tcPts[0].X, tcPts[tcPts.Count - 1].X),
                                    (tcPts[tcPts.Count - 1].Y + bcPts[bcPts.Count - 1].Y) / 2.0f);
            // The Floor detail sits midway between the two ends.
            FPoint mid = start.Average(end);
            // The Floor detail spans the full distance between the ends.
            float width = end.X - start.X;

            // Update the detail entities
            if (!InternalEntities.Any(e => e is WallTrussDetail))
            {
                // On the first update two Start details and one Floor detail are created, at the
                // left end, the right end and the midpoint.
                WallTrussDetail d1 = new WallTrussDetail(TrussDetailType.Start, 0.0f, start);
                AddEntity(d1);

                WallTrussDetail d2 = new WallTrussDetail(TrussDetailType.Start, 0.0f, end);
                AddEntity(d2);

                // The Floor detail gets the full width, and GetFloorZones turns it into a zone.
                WallTrussDetail d3 = new WallTrussDetail(TrussDetailType.Floor, width, mid);
                AddEntity(d3);
            }
            else
            {
                // Later updates move the existing details instead of creating new ones.
                List<WallTrussDetail> orderedDetails = InternalEntities.OfType<WallTrussDetail>().OrderBy(d => d.Location.X).ToList();
                // The leftmost Start detail takes the start point.
                WallTrussDetail firstStart = orderedDetails.FirstOrDefault(d => d.DetailType == TrussDetailType.Start);
                if (firstStart != null)
                    firstStart.Location = start;

                // The rightmost Start detail takes the end point; a single Start detail is both
                // first and last, so it ends up at the end point.
                WallTrussDetail lastStart = orderedDetails.LastOrDefault(d => d.DetailType == TrussDetailType.Start);
                if (lastStart != null)
                    lastStart.Location = end;

                // Only the first Floor detail is moved and resized.
                WallTrussDetail floorDetail = orderedDetails.FirstOrDefault(d => d.DetailType == TrussDetailType.Floor);
                if (floorDetail != null)
                {
                    floorDetail.Location = mid;
                    floorDetail.Width = width;
                }

                // A change is raised for every detail, moved or not.
                foreach (WallTrussDetail det in orderedDetails)
                {
                    EntityChanged(det);
                }
            }
        }

        private bool DoProfilePointsDiffer(FPointArray updatedTcPts, FPointArray updatedBcPts)
        {
            // Existing points come from the member problem, which is created here if needed.
            FPointArray existingTCPoints = MPTruss.TCPointsCollection;
            FPointArray existingBCPoints = MPTruss.BCPointsCollection;

            // A missing collection or a different count counts as changed; a new member problem's
            // empty collections against two new points take this path.
            if (existingTCPoints == null || existingTCPoints.Count != updatedTcPts.Count) return true;
            if (existingBCPoints == null || existingBCPoints.Count != updatedBcPts.Count) return true;

            // Points are compared index by index within ToleranceDistance, TC first, then BC.
            for (int i = 0; i < updatedTcPts.Count; i++)
            {
                if (!updatedTcPts[i].Equal(existingTCPoints[i], Units.ToleranceDistance)) return true;
            }

            for (int i = 0; i < updatedBcPts.Count; i++)
            {
                if (!updatedBcPts[i].Equal(existingBCPoints[i], Units.ToleranceDistance)) return true;
            }

            return false;
        }

        private bool DoMemberBearingsDiffer(List<IMemberConnection> bearings)
        {
            List<LormeNix.ModeledTruss.IMemberBearing> currentBearings = ((LormeNix.ModeledTruss.IModeledTruss)this.MemberProblem).GetMemberBearings().ToList();
            // A different number of bearings counts as changed.
            if (currentBearings.Count != bearings.Count) return true;

            // Every current bearing needs some new bearing with matching start and end, in any
            // order.
            for (int i = 0; i < currentBearings.Count; i++)
            {
                LormeNix.ModeledTruss.IMemberBearing currentBearing = currentBearings[i];
                bool foundMatch = false;
                // Matching may reuse a new bearing, so current [A, A] against new [A, B] counts as
                // unchanged.
                for (int j = 0; j < bearings.Count; j++)
                {
                    LormeNix.ModeledTruss.IMemberBearing newBearing = (LormeNix.ModeledTruss.IMemberBearing)bearings[j];
                    // The new connection is cast to a member bearing for its start and end points.
                    if (ToleranceEquals(currentBearing.Start, newBearing.Start) && ToleranceEquals(currentBearing.End, newBearing.End))
                    {
                        foundMatch = true;
                        break;
                    }
                }
                // A current bearing with no match means the bearings differ.
                if (!foundMatch) return true;
            }
            return false;
        }

        private bool ToleranceEquals(LormeNix.Geometry.Point2D pt1, LormeNix.Geometry.Point2D pt2)
        {
            // The tolerance is converted with DistanceToSuite before the LormeNix bearing points
            // are compared.
            float tol = UnitsFactory.DefaultInstance.DistanceToSuite(Units.ToleranceDistance);
            // Both X and Y must be strictly within the tolerance.
            if(System.Math.Abs(pt1.X - pt2.X) < tol )
                if(System.Math.Abs(pt1.Y - pt2.Y) < tol)
                    return true;

            return false;
        }

        private void UpdateMemberBearings(List<IMemberConnection> supports)
        {
            // Update the MemberBearings in ModeledTruss.
            MemberProblem.ClearSupports();
            // Supports are cleared first, then added in list order.
            foreach (IMemberConnection support in supports)
            {
                MemberProblem.AddSupport(support);
            }
            // Fixities are set once, after every support is in place.
            MemberProblem.SetBearingFixities();
        }
        #endregion

        public List<IMemberConnection> CalculateMemberBearings(FPointArray bcPts)
        {
            // Bearings come from the component's trimmer segments, or from the framing members
            // under the header in an opening.
            List<IMemberConnection> bearings = new List<IMemberConnection>();

            // Support depth taken from bottom chord.
            float bcDepth = Properties.BottomChordSelection.MaterialSelection.SelectedMaterial.ActualDepth;

            // Framing members are in wall coordinates, so bearings are measured from the
            // unmirrored header origin.
            FPoint originCapOffset = OriginInWallCoordinates;

            // We need to re-center on the overall of the truss body.
            if (IsComponentCase)
            {
                // Build support connections for the studs/short studs/headers.
                foreach (LineSeg l in ((ComponentOpeningWall)ParentWall).GetTrimmerBearingSegments())
                {
                    // Support magnitude is the BC depth times the segment length.
                    IMemberConnection support = MemberConnectionFactory.CreateStudTrussSupportConnection(l.StartPoint, l.EndPoint, bcDepth * l.Length(), "TrussConn");
                    bearings.Add(support);
                }
            }
            else
            {
                // Local coordinates.
                float bottomLeft = bcPts[0].X + originCapOffset.X;
                // The BC's left and right ends in wall coordinates.
                float bottomRight = bcPts[1].X + originCapOffset.X;
                // Top of the header in wall coordinates; for example, origin Y 80 and depth 12
                // give 92, and members must start below that.
                float heightOfStudAtMaxHeight = bcPts[0].Y + Depth + originCapOffset.Y;

                // Candidate supports, one per qualifying member, collected before sorting and
                // merging.
                List<SupportInfo> tmpSupportInfo = new List<SupportInfo>();

                // Only vertical members of the trimmer, post or column type among the opening's
                // entities qualify.
                IEnumerable<Daldaren.ServiceInterfaces.IEntity> framingMembers = Parent.Entities.Filter(true, typeof(IWoodWallMember)).Where(mem => ((IWallMember)mem).IsVertical && ((IWallMember)mem).Type == Daldaren.Member.MemberType.Header_TrimmerOrPostOrColumn);
                // A member qualifies when it overlaps the BC's X range widened by
                // Units.TolInchToInternal on each side and its bottom lies below the header top.
                foreach (IWoodWallMember member in framingMembers)
                {
                    // Take the left and right sides that are not belonging to filled frame deduction members and makeup
                    // support based on overlap with the header's bottom chord?
                    if(((IWallMember)member).SmallestX < bottomRight + Units.TolInchToInternal && ((IWallMember)member).GreatestX > bottomLeft - Units.TolInchToInternal &&
                        ((IWallMember)member).BottomHeight < heightOfStudAtMaxHeight - Units.ToleranceDistance)
                        tmpSupportInfo.Add(new SupportInfo(member, bcDepth));
                }
                // Trimmer-type members captured for the header component also become supports.
                if (_openingMembers != null)
                {
                    // Those members would otherwise be missed, since the opening case calls Delete
                    // on them once captured.
                    tmpSupportInfo.AddRange(GetNonOpeningMemberSupports(_openingMembers.Cast<PointToPointMemberParameters>(), bcDepth));
                }

                // Sort the support members so that they are drawn from left to right
                List<SupportInfo> sortedSupports;
                // Supports are ordered so the merge below walks from the truss start to its end;
                // right-start walls take descending X.
                if (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
                {
                    // Descending by the first side's start X.
                    sortedSupports = tmpSupportInfo.OrderByDescending(supInfo => supInfo.SideA.StartPoint.X).ToList();
                }
                else
                {
                    sortedSupports = tmpSupportInfo.OrderBy(supInfo => supInfo.SideA.StartPoint.X).ToList();
                }

                // Now merge the IWallMember into one IMemberConnection per 
                // side of IWallMember
                List<IMemberConnection> supports = new List<IMemberConnection>();
                // One connection per member, merged with the previous one when they touch.
                foreach (SupportInfo supInfo in sortedSupports)
                {
                    // Sort the sides, so that the side with the start point closest
                    // to the left end of the truss is sideA
                    LineSeg sideA;
                    // The side whose start point is further left becomes side A.
                    LineSeg sideB;
                    // When side A already starts left of side B the sides are used as they are.
                    if (supInfo.SideA.StartPoint.X < supInfo.SideB.StartPoint.X)
                    {
                        sideA = supInfo.SideA;
                        sideB = supInfo.SideB;
                    }
                    else
                    {
                        // SwapEnds changes the segment objects themselves before the sides
                        // exchange roles.
                        supInfo.SideA.SwapEnds();
                        supInfo.SideB.SwapEnds();
                        sideA = supInfo.SideB;
                        sideB = supInfo.SideA;
                    }

                    // The support points are taken at the upper ends of the member's sides.
                    int startIdx = (sideA.StartPoint.Y < sideA.EndPoint.Y) ? 0 : 1;
                    // The end index selects the upper end of each side; for example, a side from
                    // (100, 0) to (100, 80) gives index 1, the point (100, 80).
                    int endIdx = 1 - startIdx;

                    // Depth per unit length for this member, capped by the BC depth.
                    float supportDepth = supInfo.SupportDepth;

                    // Upper ends are converted into header-local coordinates.
                    FPoint support1 = sideA[endIdx] - originCapOffset;
                    FPoint support2 = sideB[endIdx] - originCapOffset;

                    // On right-start walls the points are mirrored about the BC end and swapped so
                    // support1 stays left; for example, with BC end X 36, sides at 0 and 3.5
                    // become 32.5 and 36.
                    if (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
                    {
                        FPoint temp = support2;
                        // X becomes the BC end X minus the old X, and Y the BC end Y minus the old
                        // Y.
                        support2 = bcPts[1] - support1;
                        support1 = bcPts[1] - temp;
                    }

                    // Create new IMemberConnection.
                    IMemberConnection newSupport = MemberConnectionFactory.CreateStudTrussSupportConnection(support1, support2, supportDepth * (support2.X - support1.X), "TrussConn");
                    // The last support added, used for the adjacency check.
                    IMemberConnection lastSupport = supports.LastOrDefault();

                    // If the current support is adjacent to the last support, then
                    // replace the last support with the extention of the current support.
                    if (lastSupport != null && System.Math.Abs(lastSupport.GetEndPoint().X - newSupport.GetBegPoint().X) < Units.ToleranceDistance)
                    {
                        // A support that starts within tolerance of the previous one's end
                        // replaces it with one combined support.
                        supports.Remove(lastSupport);
                        // For example, 0 to 1.5 followed by 1.5 to 3 becomes one support from 0 to
                        // 3 with magnitude depth times 3, using the current member's depth.
                        supports.Add(MemberConnectionFactory.CreateStudTrussSupportConnection(lastSupport.GetBegPoint(), support2, supportDepth * (support2.X - lastSupport.GetBegPoint().X), "TrussConn"));
                    }
                    // Otherwise simply add this new member connection.
                    else
                    {
                        // Supports that do not touch stay separate.
                        supports.Add(newSupport);
                    }
                }
                // Merged supports become the bearings.
                foreach (IMemberConnection support in supports)
                {
                    bearings.Add(support);
                }
            }
            return bearings;
        }

        /// <summary>
        /// Left and right faces of one supporting member with its support depth and width.
        /// </summary>
        private class SupportInfo
        {
            /// <summary>
            /// Side segments are held by reference, so SwapEnds in CalculateMemberBearings changes
            /// them.
            /// </summary>
            private readonly LineSeg _sideA;
            private readonly LineSeg _sideB;
            private readonly float _supportWidth;
            private readonly float _supportDepth;

            public LineSeg SideA
            {
                get { return _sideA; }
            }

            public LineSeg SideB
            {
                get { return _sideB; }
            }

            public float SupportWidth
            {
                get { return _supportWidth; }
            }

            public float SupportDepth
            {
                get { return _supportDepth; }
            }

            /// <summary>
            /// Sides come from the wood wall member's left and right segments.
            /// </summary>
            public SupportInfo(IWoodWallMember mem, float bottomChordDepth)
            {
                _sideA = mem.LeftSegment;
                _sideB = mem.RightSegment;
                // Support depth is the smaller of the BC depth and the member's fabrication depth.
                _supportDepth = System.Math.Min(bottomChordDepth, mem.FabricationDepth);
                _supportWidth = mem.FabricationDepth;
            }
            /// <summary>
            /// Same rule for a member captured as truss member material.
            /// </summary>
            public SupportInfo(TrussMemberMaterial memberParemters, float bottomChordDepth)
            {
                _sideA = memberParemters.LeftSegment;
                _sideB = memberParemters.RightSegment;
                _supportDepth = System.Math.Min(bottomChordDepth, memberParemters.FabricationDepth);
                _supportWidth = memberParemters.FabricationDepth;
            }
        }
        /// <summary>
        /// Only captured members of the trimmer, post or column type become supports.
        /// </summary>
        private List<SupportInfo> GetNonOpeningMemberSupports(IEnumerable<PointToPointMemberParameters> trussMembers, float bcDepth)
        {
            List<SupportInfo> tmpSupportInfo = new List<SupportInfo>();
            // The captured material of each parameter set is filtered by member type.
            foreach (var mem in trussMembers.Select(parameters => parameters.TrussMemberMaterial).Where(material => material.Type == Daldaren.Member.MemberType.Header_TrimmerOrPostOrColumn))
            {
                tmpSupportInfo.Add(new SupportInfo(mem, bcDepth));
            }
            return tmpSupportInfo;
        }

        public LormeNix.TrussHelper.ITrussHelper GetTrussHelper(out LormeNix.TrussBase.ITruss designTruss)
        {
            // Null helper and null design when no design exists.
            designTruss = null;
            LormeNix.ModeledTruss.IModeledTruss mt = MemberProblem as LormeNix.ModeledTruss.IModeledTruss;
            // A helper is created only when the member problem is a modeled truss with a design.
            if (mt != null && mt.TrussDesign != null)
            {
                designTruss = mt.TrussDesign;
                return LormeNix.TrussHelper.TrussHelperFactory.CreateTrussHelper(designTruss);
            }
            return null;
        }

        /// <summary>
        /// Gets whether or not the truss can be deleted.
        /// </summary>
        /// <summary>Whether the header stands in a header component's own wall.</summary>
        private bool IsComponentCase
        {
            // True when the parent wall is a component opening wall; every
            // component-versus-opening branch in this class uses it.
            get { return ParentWall is ComponentOpeningWall; }
        }

        /// <summary>
        /// Only component headers report that they can be deleted.
        /// </summary>
        public bool CanDelete
        {
            get
            {
                // Only component case can be deleted
                return ParentWall is ComponentOpeningWall;
            }
        }

        /// <summary>
        /// Returns false in every case and deletes nothing.
        /// </summary>
        public bool Delete()
        {
            // This truss is embedded in its header and cannot be deleted on its own.
            return false;
        }

        /// <summary>
        /// Deleting this header requires deleting its parent.
        /// </summary>
        public override bool RequiresDeletionOfParent()
        {
            return true;
        }

	    #region IAutoDimensionable Members

	    /// <summary>
	    /// Auto dimensioning treats the header as a floor truss.
	    /// </summary>
	    public AutoDimensionEntityType AutoDimensionEntityType
	    {
		    get { return AutoDimensionEntityType.FloorTruss; }
	    }

	    /// <summary>
	    /// Offset in display unit.
	    /// </summary>
	    public float DimensionLineOffset
	    {
		    // Converts 0.65 inches into internal distance units.
		    get { return UnitsFactory.DefaultInstance.DistanceToInternal(0.65f, Units.LengthUnits.Inches); }
        }

	    public void GetDimensioningProfilePoints(out LormeNix.Geometry.Point2D[] tcPoints, out LormeNix.Geometry.Point2D[] bcPoints)
	    {
		    // Both profiles come from the extended TC and BC profiles of the modeled truss frame.
		    tcPoints = ((LormeNix.ModeledTruss.IModeledTruss)this.ModeledTrussFrame()).ExtendedTCProfile;
		    bcPoints = ((LormeNix.ModeledTruss.IModeledTruss)this.ModeledTrussFrame()).ExtendedBCProfile;
	    }

	    public AutoDimensionProfile GetAutoDimensionProfile(ViewType viewType, IDimensionProperties dimensionProperties)
	    {
            // Only elevation views get a profile; other views get null.
            if(viewType == ViewType.Elevation)
                return GetElevAutoDimensionProfile(dimensionProperties);
            return null;
        }

        private AutoDimensionProfile GetElevAutoDimensionProfile(IDimensionProperties dimensionProperties)
        {
            // Don't try to create dimensions if we don't have a design.
		    if(Daldaren.Member.TrussDimensionUtility.ShouldUseTrussDesignDimensions(this))
		    { 
                // A profile is created only when the utility decides that design dimensions should
                // be used.
                return Daldaren.Member.TrussDimensionUtility.CreateDetailTrussAutoDimensionProfile(this, dimensionProperties);
		    }
            return null;
        }

	    public AutoDimensionProfile GetCompleteAutoDimensionProfile(ViewType viewType, IDimensionProperties dimensionProperties)
	    {
		    // The complete profile is the same as the elevation profile.
		    return GetAutoDimensionProfile(viewType, dimensionProperties);
	    }

	    /// <summary>
	    /// Returns an Analyzer instance.
	    /// </summary>
	    public IAnalyzer Analyzer { get { return AnalyzerFactory.GetSystemAnalyzer(MemberProblem); } }

	    /// <summary>
	    /// Moves the load onto the chord it targets and then adds it to the member problem; a
	    /// parallel chord load is added only when it could be placed on a web.
	    /// </summary>
	    public void ApplyLoads(IDistLoad load)
	    {
		    // Chord types not listed below reach AdjustAndAddLoad unchanged.
		    switch(load.ChordType)
            {
                // Bottom chord loads are moved in Z so their end sits at the bottom height plus
                // the BC material depth.
                case ChordTypes.BottomChord:
                    // We want to translate the load in the z direction to turn it into a 2d wall load (since the studs
                    // are defined in a clockwise manner for this header), up to the TC of the bottom chord
				    float dx = 0;
				    float dy = 0;
                    // For example, an end Z of 100 with a bottom height of 96 and a chord depth of
                    // 1.5 gives dz = -2.5.
                    float dz = (this.BottomHeight + this.BcMaterialsDepth) - load.EndLocation.Z;
                    // Only Z changes; X and Y are kept.
                    load.Translate(dx, dy, dz);
                    break;
                // Only point loads are moved to the TC; other TC loads are added where they are.
                case ChordTypes.TopChord:
                    // We want to translate up to the top of the top chord.
                    IMemberProblemTrussEx mp = MemberProblem as IMemberProblemTrussEx;
                    // Needs a member problem of the extended interface.
                    if (load.IsPointLoad && mp != null)
                    {
                        // TC points of the member problem.
                        FPointArray tcPoints = mp.TCPointsCollection;

                        // A vertical line through the load finds the height of the top chord at the load.
                        LineEq vLine = load.StartLocation.Point2D().VerticalLine();

                        FPoint ptOut;
                        FPoint tcHeight = null;
                        // Walks each TC segment and keeps the highest crossing with the load's
                        // vertical line.
                        for (int i = 1; i < tcPoints.Count; i++)
                        {
                            LineSeg ls = new LineSeg(tcPoints[i - 1], tcPoints[i]);
                            // Vertical segments cannot be crossed by a vertical line at a single
                            // height, so they are skipped.
                            if (ls.IsVertical(Units.ToleranceDistance)) continue;
                            if (!ls.Intersect(vLine, out ptOut))
                            {
                                continue;
                            }

                            // A crossing replaces the kept one only when it is higher by more than
                            // ToleranceDistance.
                            if(tcHeight == null || ptOut.Y.IsGreaterThan(tcHeight.Y, Units.ToleranceDistance))
                            {
                                tcHeight = ptOut;
                            }
                        }

                        // Without a crossing the load is added unshifted.
                        if (tcHeight != null)
                        {
                            // The load is shifted in Y so its start lies on the TC.
                            float shift = tcHeight.Y - load.StartLocation.Y;
	                        load.Translate(0f, shift, 0f);
                        }
                    }
                    break;
                // Parallel chord point loads move to the nearest web crossing.
                case ChordTypes.ParallelChord:
				    IMemberProblemTrussEx memberProblem = MemberProblem as IMemberProblemTrussEx;
                    // Non-point loads, or a missing member problem, leave the case through the
                    // return below.
                    if (load.IsPointLoad && memberProblem != null)
                    {
					    LineEq loadLine = load.StartLocation.Point2D().VerticalLine();

                        // The nearest crossing is tracked by its height difference from the load
                        // start.
                        float leastHeightDiff = float.MaxValue;
					    FPoint pnt;
                        FPoint webVertex = null;
                        // we have to deal with the truss design here because the parallel chord does not contain
                        // all the necessary members.
                        foreach (LineSeg tDesignLineSeg in GetWebSegments())
                        {
                            // Vertical webs are skipped.
                            if (tDesignLineSeg.IsVertical(Units.ToleranceDistance)) continue;
                            if(!tDesignLineSeg.Intersect(loadLine, out pnt))
                            {
                                continue;
                            }

                            float heightDiff = System.Math.Abs(load.StartLocation.Y - pnt.Y);
                            // The first crossing is always taken, and a later one replaces it only
                            // when it is nearer.
                            if(webVertex == null || heightDiff < leastHeightDiff)
                            {
                                leastHeightDiff = heightDiff;
							    webVertex = pnt;
                            }
                        }

                        if(webVertex != null)
                        {
                            // The load is shifted in Y onto the web crossing.
                            float shift = webVertex.Y - load.StartLocation.Y;
	                        load.Translate(0f, shift, 0f);
                            // This break leaves the switch, so only a load placed on a web reaches
                            // AdjustAndAddLoad.
                            break;
                        }
                    }
                    // The load could not be placed on a web, so it is not applied.
                    return;
            }
            // Every path that reaches this call has already moved the load onto its chord.
            MemberProblem.AdjustAndAddLoad(load);
	    }

	    /// <summary>
	    /// Establish the memberbearings for a truss from a list of bearings.
	    /// </summary>
	    /// <param name="bearings"></param>
	    /// <returns></returns>
	    public bool EstablishMemberBearings(IEnumerable<IBearing> bearings)
	    {
		    // Bearings are built with the fixed truss width; nothing further runs when that fails.
		    if (MemberProblemFactory.EstablishMemberBearings(MemberProblem, bearings, ((IExposesMemberProblemTruss)this).TrussWidth))
		    {
			    IMemberProblemTruss mp = MemberProblem as IMemberProblemTruss;
			    //these two are required to setup the MP for truss labeling purpose: "4A".
			    MemberProblem.SortAndSetSupports();
			    // Supports are sorted and set, then fixities are set on them.
			    MemberProblem.SetBearingFixities();

			    // A header whose supports include a supporting connection is marked as a girder.
			    if (SupportsOthers())
			    {
				    mp.IsGirder = 1;
			    }
			    return true;
		    }
		    return false;
	    }

	    public bool SupportsOthers()
	    {
		    bool flag = false;

		    // Scans the member problem's supports until the first match.
		    IMemberConnectionBase[] arr = MemberProblem.GetSupports();
		    for (int i = 0; i < arr.GetLength(0); i++)
		    {
			    IMemberConnection conn = (IMemberConnection)arr[i];
			    // A connection counts when its role is Supporting and its connecting entity is not
			    // a roof jack.
			    if (conn.Role == MemberRole.Supporting && conn.ConnectingEntityType != MemberProblemType.RoofJack)  // only need to check jacks...cant truly design flushframes anyway
			    {
				    flag = true;
				    break;
			    }
		    }
		    return flag;
	    }

	    public float SupportingMemberThickness()
	    {
		    // Same fixed value as TrussWidth.
		    return ((IExposesMemberProblemTruss)this).TrussWidth;
	    }

	    #region IAutomationXmlTrussOutput Members

	    LormeNix.Utilities.XmlComparison.XmlComparableBase IAutomationXmlTrussOutput.GetXmlTrussOuput(XmlTrussOuputTypes outputValueTypes)
	    {
            // Starts from the label text, so a label must exist.
            string headerText = Label.Text;
            Guid newConditionID = Guid.Empty;

		    // The design may be null when there is no modeled truss frame.
		    LormeNix.ModeledTruss.IDesignTruss designTruss = this.ModeledTrussFrame()?.TrussDesign;
		    LormeNix.TrussHelper.ITrussHelper trussHelper = LormeNix.TrussHelper.TrussHelperFactory.CreateTrussHelper(designTruss);
            string newCondition = null;
            // When a new design condition applies, its text is appended to the header text.
            if (trussHelper != null && trussHelper.ApplyNewDesignCondition(designTruss, ID, out newConditionID, out newCondition))
            {
                headerText += newCondition;
            }

		    // The root node is named by the header text.
		    LormeNix.Utilities.XmlComparison.XmlComparableCollection tns =
			    new LormeNix.Utilities.XmlComparison.XmlComparableCollection(headerText);

		    // Children are added in a fixed order: profile, pieces, typing results, design.
		    if (outputValueTypes.HasFlag(XmlTrussOuputTypes.GenerericData))
		    {
			    tns.Children.Add(GetXmlTrussProfile());
		    }
		    // Piece output is added when the factory recognizes a piece flag in the requested
		    // types.
		    if (global::MemberProblem.TrussDesignEngine.AutomationXML.TrussXmlOuputFactory.Instance.HasPieceFlag(outputValueTypes))
		    {
			    tns.Children.Add(global::MemberProblem.TrussDesignEngine.AutomationXML.TrussXmlOuputFactory.Instance.GetXmlTrussPieceOuput(this, outputValueTypes));
		    }
		    // The Details flag adds the entity typing results.
		    if (outputValueTypes.HasFlag(XmlTrussOuputTypes.Details))
		    {
			    tns.Children.Add(GetXmlTrussEntityTypingResults());
		    }
		    // Design output is added when the factory recognizes a design flag.
		    if (global::MemberProblem.TrussDesignEngine.AutomationXML.TrussXmlOuputFactory.Instance.HasDesignFlag(outputValueTypes))
		    {
			    tns.Children.Add(global::MemberProblem.TrussDesignEngine.AutomationXML.TrussXmlOuputFactory.Instance.GetXmlTrussDesignOuput(this, outputValueTypes));
		    }

            Guid removedConditionID = Guid.Empty;
            string removedCondition = null;
            // When the first call produced a condition ID, ApplyNewDesignCondition is called again
            // with that ID after the output is built; its outputs are not used.
            if (newConditionID != Guid.Empty)
            {
                trussHelper.ApplyNewDesignCondition(designTruss, newConditionID, out removedConditionID, out removedCondition);
            }

		    return tns;
	    }

	    private XmlComparableCollection GetXmlTrussProfile()
	    {
		    // The profile node lists type, modifier, girder, gable, ply, span, width, heights,
		    // depth and details in that order.
		    return new XmlComparableCollection("Profile")
		    {
			    Children = 
				    { 
					    new XmlComparableString("Entity Type", string.Format("{0}", this.EntityTypeName)),
					    new XmlComparableString("Build Type Modifier", string.Format("{0}", BuildTypeModifier)),
					    new XmlComparableString("Is Girder", string.Format("{0}", this.IsGirder)),
					    new XmlComparableString("Is Gable", string.Format("{0}", Properties.Gable)),
					    new XmlComparableString("Ply", string.Format("{0}", this.Ply)),
					    StructureXmlComparableFactory.Instance.CreateDistanceNode("Span", BaseSpan),
					    StructureXmlComparableFactory.Instance.CreateDistanceNode("Width", TcMaterialsWidth),
					    StructureXmlComparableFactory.Instance.CreateDistanceNode("Bottom Height", BottomHeight),
					    StructureXmlComparableFactory.Instance.CreateDistanceNode("Top Height", TopHeight),
					    StructureXmlComparableFactory.Instance.CreateDistanceNode("Truss Depth", Properties.TrussDepth),
					    GetXmlTrussDetails(),
				    },
		    };
	    }

	    private XmlComparableCollection GetXmlTrussDetails()
	    {
		    // One child node per wall truss detail.
		    XmlComparableCollection top = new XmlComparableCollection("Truss Details");
		    // TrussDetails is built from Entities.
		    foreach (ITrussDetail entity in TrussDetails)
		    {
			    if (entity is WallTrussDetail)
			    {
				    WallTrussDetail wallEntity = (WallTrussDetail)entity;
				    // Display properties need the job's facility accessor, which is null outside a
				    // job.
				    LormeNix.DisplayProperties.DisplayPropertiesBase dp = wallEntity.GetDisplayProperties();
				    dp.RecursivelySetFacilityAccessor(ContainingJob?.FacilityAccessor);

				    // Each detail node is named after its entity and starts with its location.
				    XmlComparableCollection detailNode = new XmlComparableCollection(wallEntity.EntityName);
				    detailNode.Children.Add(StructureXmlComparableFactory.Instance.CreateFPointNode("Location", wallEntity.Location));
				    // Each browsable property becomes a child node.
				    foreach (PropertyDescriptor pd in dp.GetProperties())
				    {
					    if (pd.IsBrowsable == false)
						    continue;

					    // Values are first read as display strings.
					    string strValue = pd.GetValue(dp).ToString();

					    // Distance properties are recognized by the full name of their type.
					    if ((pd as LormeNix.DisplayProperties.LocPropertyDescriptor).PropertyType.FullName == "Daldaren.Shared.DisplayProperties.Distance")
					    {
						    // Distance strings are parsed back into internal distances so the
						    // output does not depend on display units.
						    detailNode.Children.Add(StructureXmlComparableFactory.Instance.CreateDistanceNode(pd.DisplayName, UnitsFactory.DefaultInstance.DisplayStringToInternal(strValue, Units.Type.Distance)));
					    }
					    else
					    {
						    // Any other property is kept as its display string.
						    detailNode.Children.Add(new XmlComparableString(pd.DisplayName, string.Format("{0}", strValue)));
					    }
				    }
				    top.Children.Add(detailNode);
			    }
		    }
		    return top;
	    }

	    private XmlComparableCollection GetXmlTrussEntityTypingResults()
	    {
		    // Empty when no evaluation results are stored.
		    XmlComparableCollection top = new XmlComparableCollection("Entity Typing Results");
		    if (EntityTypeEvaluationResults != null)
		    {
			    foreach (KeyValuePair<LormeNix.EntityTypes.EntityTypeProperty, int> result in EntityTypeEvaluationResults.Results)
			    {
				    // A value above zero is written as "True", and zero or less as "False".
				    top.Children.Add(new XmlComparableString(result.Key.ToString(), result.Value > 0 ? "True" : "False"));
			    }
		    }
		    return top;
	    }

	    #endregion
	    #endregion
    } //eof Class WoodWallTrussHeader
} //eof namespace Daldaren.Entity
