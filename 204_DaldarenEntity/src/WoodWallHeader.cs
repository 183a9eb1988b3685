using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

using Lormenix.Design;
using LormeNix.Geometry;
using LormeNix.LoadingDefinitions;
using Daldaren.Materials;
using LormeNix.Support;

using Daldaren.Commonwall.Utilities;
using Daldaren.Woodwall.Utilities;

using Daldaren.Engineering;
using Daldaren.EntityManager;
using Daldaren.Geometry;

using LormeNix.Settings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Estimation.LinearEntity;
using Daldaren.ServiceInterfaces.Messages;

using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Interfaces;
using Daldaren.Interfaces.Extensions;
using Daldaren.Utilities;
using Daldaren.SuiteHelpers;


using ICommonWallMemberProperties = Daldaren.Shared.DisplayProperties.ICommonWallMemberProperties;
using WallMemberProperties = Daldaren.Shared.DisplayProperties.WallMemberProperties;
using ISupport = LormeNix.Support.ISupport;
using LineSeg3D = Daldaren.Geometry.LineSeg3D;
using Point3D = Daldaren.Geometry.Point3D;
using AutoDimension = Daldaren.ServiceInterfaces.AutoDimension;

namespace Daldaren.Entity
{
    using Configuration = LormeNix.Settings.Configuration;
    using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;
    [Serializable]
    public partial class WoodWallHeader : HeaderBase, ISolidHeader, IHeader, IWallSubComponent, IBelongInSimpleWall, ServiceInterfaces.IEntity, ICloneable, LormeNix.Settings.ISupportedModes,
        Interfaces.IEntityID, ServiceInterfaces.IEntityContainer, ServiceInterfaces.IEntityParent, ServiceInterfaces.IWallEntityLabel, ServiceInterfaces.IEntityLabel, ServiceInterfaces.ILoadedComponent,
        ServiceInterfaces.IExposesMemberProblem, ServiceInterfaces.IDesignTag, ServiceInterfaces.IDesignStatus, ServiceInterfaces.IEngErrorsAndWarnings, ServiceInterfaces.IParticipateInEngineering,
        ServiceInterfaces.IOptionsEntity, ServiceInterfaces.IEngineeringTraceOutputEntity, Shared.IReportable, ServiceInterfaces.IMemberReportable, ServiceInterfaces.IMemberReportableBase,
        ServiceInterfaces.IMaterialEntity, ServiceInterfaces.IDraw, ServiceInterfaces.IContainsMultipleLabels, ServiceInterfaces.SearchAndView.IModelDataProvider,
        ServiceInterfaces.IExposesMemberProblemHorizontalSolid, ServiceInterfaces.IExposesMemberProblemSolid, ServiceInterfaces.IAttachToLayer, Interfaces.ISearchAndReplaceEntity,
        ServiceInterfaces.ISelectable, ServiceInterfaces.ISimpleModify, ServiceInterfaces.IGeometricModifyBase, ServiceInterfaces.ILinearModify, ServiceInterfaces.IModify, ServiceInterfaces.ISelectableEnd,
        IShiftInSimpleWall, INeedWallBoundaryValidation, ServiceInterfaces.IMaterialLabelToken, Interfaces.IPersist, ISerializable, IDeserializationCallback,
        LormeNix.Engineering.BuildingCode.IAllowSMDEDeflections, ServiceInterfaces.Estimation.LinearEntity.ILinearEntityEstimate, ServiceInterfaces.ICustomMemberBracing,
        ServiceInterfaces.IExposePlyToPlyLaminationProperties, ServiceInterfaces.IStructural, IElevationViewDisplayer, ServiceInterfaces.IElevationViewEntity,
        ServiceInterfaces.IAllowLoadInElevation, ServiceInterfaces.IAllowLoad, ServiceInterfaces.IAutoDimensionable, ServiceInterfaces.IBearingUpdateEntity
    {
        // Engineering elevation entities (unlinked supports, design entities) shown while the
        // elevation view is open for a designable header. It is created in ElevationViewOpening
        // and dropped in ElevationViewClosing, and the Entities enumeration includes its contents,
        // so loops over Entities see these entities while the view is open. Null means the view is
        // closed or the header is not designable.
        [NonSerialized]
        private SolidElevationEntityContainer solidElevationEntityContainer;
        // Backing store for LintelStartCutToSegs; it stays null until a caller assigns it through
        // the IHeader property.
        private Daldaren.Geometry.LineSeg[] _lintelStartCutToSegs = null;
        private Daldaren.Geometry.LineSeg[] _lintelEndCutToSegs = null;
        // Backing stores for ExtraSillMembers and ExtraCapMembers; both start null and change only
        // through their property setters.
        private IWoodWallMember[] extraSillMembers = null;
        private IWoodWallMember[] extraCapMembers = null;
        #region BuilderMethods

        public WoodWallHeader()
            : base()
        {
        }

        // Copies child entities only when the source's wall is unlocked and its parent component
        // has not been user-modified; otherwise the copy keeps whatever the base copy constructor
        // produced. This requires the source to have a ParentWall and a Parent of type
        // WoodWallComponentEntity, because both are dereferenced directly.
        protected WoodWallHeader(WoodWallHeader headerToCopy)
            : base(headerToCopy)
        {
            // Leaves the copy without a member problem, so its first MPHorizontal access builds a
            // new problem for the copy.
            this.memberProb = null;
            if (headerToCopy.ParentWall.IsLocked == false && (headerToCopy.Parent as WoodWallComponentEntity).UserModified == false)
            {
                // Create new copies of all wall and openings in the simple wall
                // With the references get copied over with the right part of entity tree
                foreach (Object o in headerToCopy.InternalEntities)
                {
                    // Only children that implement IModify are copied; every other child is
                    // skipped.
                    IModify me = (o as IModify);
                    if (me != null)
                    {
                        // Copy can return null, for example when a child declines to copy, and
                        // such a child is left out of the new header.
                        IEntity newMe = me.Copy();
                        if (newMe != null)
                        {
                            this.AddEntity(newMe);
                        }
                    }
                }
            }
        }

        #endregion BuilderMethods

        #region Helpers

        // Global top height: the top of AssociatedEntityPolygon plus the parent CommonWall's
        // LevelHeight. For example, a polygon top of 96 on a wall at level height 1200 gives 1296;
        // with any other parent wall type the offset is 0.
        public float TopHeight { get { return GetTopHeight(true); } }

        #endregion Helpers

        #region IHeader Members

        // Plain accessors for the lintel cut segments; this class only stores the values and
        // returns them.
        public Daldaren.Geometry.LineSeg[] LintelStartCutToSegs 
        {
            get { return _lintelStartCutToSegs; }
            set { _lintelStartCutToSegs = value; }
        }
        public Daldaren.Geometry.LineSeg[] LintelEndCutToSegs
        {
            get { return _lintelEndCutToSegs; }
            set { _lintelEndCutToSegs = value; }
        }

        #endregion IHeader Members
        #region ISubassemblyTemplateHeaderAssembly

        // Builds a template header assembly from the header's geometry. The top line is the
        // trim-member long side with the highest Y intercept, and the left and right lines run
        // across that member's two ends. The lines are mirrored for walls drawn from the right
        // end, ordered so the left line meets the top at the smaller X, and the top is rebuilt
        // between those two meeting points. The method returns null when the header holds no wood
        // wall member or when no trim member is found.
        public ISubassemblyTemplateHeaderAssembly CreateSubassemblyTemplateHeaderAssembly(SubassemblyTemplateProperties templateProps)
        {
            if(Entities.Contains(typeof(IWoodWallMember), true) == false)
            {
                return null;
            }
            SubassemblyTemplateHeaderAssemblyProperties props = new SubassemblyTemplateHeaderAssemblyProperties();
            // Without HeaderInformation the assembly is marked as starting on the primary side.
            props.StartsOnPrimary = (HeaderInformation == null) || HeaderInformation.BuildOnPrimary;
            props.HeaderMaterialPicker = this.DesignMaterial;
            // The reference side is fixed at the wall center line, whatever the header's own
            // setting.
            props.ReferenceSide = CommonWallProperties.WallReferenceLine.AtCenterLine;
            props.HeaderStyleProps = GetDisplayProperties().HeaderStyleProps.CreateCopy(true);

            LineEq top = null;
            LineEq left = null;
            LineEq right = null;
            foreach(IWoodWallMember wallmemb in Entities.Filter(false, typeof(IWoodWallMember)))
            {
                if(wallmemb.Type == Member.MemberType.Trim)
                {
                    for(int side = 0;side<2;side++)
                    {
                        // Both long sides of every trim member compete for the top. When the
                        // current top has a nonzero B, lines are compared by Y intercept -C/B; for
                        // example, y=91.25 (A=0, B=1, C=-91.25) beats y=80. When B is zero the top
                        // is vertical and the X intercepts are compared instead, with the smaller
                        // one winning.
                        LineEq line = side == 0 ? wallmemb.LeftLine : wallmemb.RightLine;
                        // This test is the reverse of the intercept comparison in
                        // GetBottomSegment: the higher Y intercept wins.
                        if( top == null || 
                            (Math.Abs(top.B) > 0 ? (-line.C/line.B > -top.C/top.B) : (-line.C/line.A < -top.C/top.A))) //seeking highest Y intercept
                        {
                            // The left and right lines are rebuilt together with each new top.
                            // Each joins the matching endpoints of the member's two long sides, so
                            // it runs across the member's thickness at one end, and all three
                            // lines come from the same member.
                            top = line;

                            // Assume parallel lines
                            left = new LineEq(wallmemb.LeftSegment[0],wallmemb.RightSegment[0]);
                            right = new LineEq(wallmemb.LeftSegment[1],wallmemb.RightSegment[1]);
                        }
                    }

                }
            }

            if(top != null)
            {
                // If your mirrored because we start at the right end of the wall, reverse the lines.
                if(((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
                {
                    Daldaren.Geometry.PolygonN wpoly = ParentWall.GetWallElevPolygon(0);
                    wpoly.Left();
                    // The mirror axis is the wall polygon's mid X. Reflecting x to 2m - x turns
                    // Ax+By+C=0 into -Ax+By+(2Am+C)=0. With m=60, the line x-10=0 becomes
                    // -x+110=0, that is x=110, which is 2*60-10.
                    float middle = 0.5f * (wpoly.Right() + wpoly.Left());
                    top = new LineEq(-top.A, top.B, 2 * top.A * middle + top.C);
                    left = new LineEq(-left.A, left.B, 2 * left.A * middle + left.C);
                    right = new LineEq(-right.A, right.B, 2 * right.A * middle + right.C);
                }

                // Right and left should be (parallel) with the left one having the smaller X intercept 
                if(left.Intersect(top).X > right.Intersect(top).X)
                {
                    // Swaps left and right when the left line meets the top at a larger X than the
                    // right line. This can happen after mirroring or when the member's segment
                    // ends are stored right to left.
                    LineEq temp = left;
                    left = right;
                    right = temp;
                }

                // trim top to fit inbetween
                top = new LineEq(top.Intersect(left), top.Intersect(right));

                // The top passed here was rebuilt through its intersections with the left and
                // right lines, so it is defined by those two points. The facility comes from
                // FacilityAccessor when the header is in a job and from the root organization
                // otherwise.
                return SubassemblyTemplateEntityFactory.NewHeaderAssemblyInstance(
                    props, 
                    top, 
                    left, 
                    right,
                    (ContainingJob != null) ? FacilityAccessor.FacilityID : Daldaren.SuiteHelpers.Facilities.RootOrganization.Id);
            }
            return null;
        }
        // Stored member arrays with no logic of their own; they are null until assigned.
        public IWoodWallMember[] ExtraSillMembers
        {
            get { return extraSillMembers; }
            set { extraSillMembers = value; }            
        }
        public IWoodWallMember[] ExtraCapMembers
        {
            get { return extraCapMembers; }
            set { extraCapMembers = value; }
        }
        #endregion ISubassemblyTemplateHeaderAssembly

        #region IClonable Members

        // Same path as Copy: the copy constructor decides whether child members are copied.
        public override ServiceInterfaces.IEntity CreateCopy()
        {
            WoodWallHeader copy = new WoodWallHeader(this);
            return copy;
        }

        #endregion IClonable Members

        #region ISerializable Members

        // Deserialization constructor that passes the concrete type on to the base. Subclasses
        // call it with their own type, and the private overload below supplies
        // typeof(WoodWallHeader).
        protected WoodWallHeader(SerializationInfo info, StreamingContext context, Type type)
            : base(info, context, type)
        {
        }

        private WoodWallHeader(SerializationInfo info, StreamingContext context) : this(info, context, typeof(WoodWallHeader))
        {
        }
        #region IDeserializationCallback Members

        // Runs after deserialization and takes the elevation label out of InternalEntities when it
        // was stored there, so the label is not held as a child entity after a load.
        public virtual void OnDeserialization(object sender)
        {
            if (HeaderElevationLabel != null && InternalEntities.Contains(HeaderElevationLabel))
            {
                InternalEntities.Remove(HeaderElevationLabel);
            }
        }

        #endregion IDeserializationCallback Members
        #endregion ISerializable Members

        #region IEntity Members

        // Shows the label text, or an empty string when the header has no label.
        public override string EntityName
        {
            get
            {
                if (Label != null)
                {
                    return Label.Text;
                }
                else
                {
                    return "";
                }
            }
        }

        public override string EntityTypeName
        {
            get
            {
                return "Header";
            }
        }

        public override bool RegisterLocalMaskEnums()
        {
            return false;
        }

        // Name, Properties and ShortInfo are always reset. The deflection pop-up is added only in
        // an unselected elevation view when a solution exists and a specific program configuration
        // is active. Reading MPHorizontal in the condition creates the member problem if needed,
        // so memberProb is already set when it is read below.
        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            entityInfo.Name = EntityName;
            entityInfo.Properties = String.Empty;
            entityInfo.ShortInfo = String.Empty;
            if (entityInfo.CurrentView == ViewType.Elevation && entityInfo.Selected == false && MPHorizontal.Solution != null && 
                ProgramConfiguration.IsCurrentConfiguration(Configuration.DordatixCascadeMaterials))
            {
                //Show the maximum deflections
                Daldaren.Engineering.WallDesignGrouping grouping = memberProb.Solution as Daldaren.Engineering.WallDesignGrouping;
                // Shows no pop-up when the solution is not a WallDesignGrouping or holds no design
                // results.
                if(grouping == null || grouping.DoDesignResultsExist() == false)
                {
                    return;
                }

                string toolTipText = ProgramSettings.ViewProperties.WallLintelHoverOverTemplate;
                // The hover template comes from program settings; a template with no tokens
                // produces no pop-up.
                List<string> tokens = InternalTokenHelper.GetNewInternalTokensInString(toolTipText);
                if (tokens.Count == 0)
                {
                    return;
                }
                // Only the dead-load deflection token is filled in, converted to display distance
                // units. Any other token in the template stays in the text as written.
                foreach (string newToken in tokens)
                {
                    if(newToken == HoverTokens.InternalConstant(HoverTokens.Token.DeadLoadDeflection))
                    {
                        string displayValue = UnitsFactory.DefaultInstance.InternalToDisplayString(grouping.DesignGroupingSolution.DeadLoadDeflection, Units.Type.Distance, true);
                        toolTipText = HoverTokens.ParseLabelText(toolTipText, newToken, displayValue);
                    }
                }
                // The pop-up is offset from its default spot to the right and below, and the
                // PlaceAbove flag is added to its layout flags afterwards.
                EntityInfo.EntityInfoPopUp popup = new EntityInfo.EntityInfoPopUp(toolTipText, PointF.Empty, EntityInfo.PopUpAlignment.OffsetFromDefaultLocation | EntityInfo.PopUpAlignment.Right | EntityInfo.PopUpAlignment.Below);
                popup.LayoutFlags |= EntityInfo.PopUpLayoutFlags.PlaceAbove;
                entityInfo.PopUps.Add(popup);
            }
        }
        #endregion IEntity Members

        #region ILabel Members

        public override ConsolidationGroupEnum LabelConsolidationGroup
        {
            get { return ConsolidationGroupEnum.HeaderPart; }
        }
        // The consolidation code is the material's sort ID for the rounded label length with the
        // ply count appended as text. Two headers with the same material and length but 2 and 3
        // plies therefore get different codes and are not consolidated.
        public override string LabelConsolidationCode(IConsolidationCodeSettings settings)
        {
            float width = LabelLength(settings);
            Daldaren.Materials.IMaterial theMaterial = MaterialSelection.SelectedInstanceMaterial;
            return theMaterial.GenerateSortID(UnitsFactory.DefaultInstance, width) + Ply;
        }

        public override int LabelPly
        {
            get { return Ply; }
        }

        // Starts from LongestLength and rounds it only when the settings are
        // DisplayLengthRoundingSettings; any other settings type gets the raw length.
        public override float LabelLength(IConsolidationCodeSettings settings)
        {
            float length = LongestLength;
            Daldaren.Materials.IMaterial theMaterial = MaterialSelection.SelectedInstanceMaterial;
            if (settings is DisplayLengthRoundingSettings)
            {
                length = (settings as DisplayLengthRoundingSettings).GetLabellingConsolidationLength(MaterialSelection, theMaterial, DisplayLengthRoundingSettings.RoundingApplication.Full, length, false, MaterialData.GetEntityTypeID(this), MaterialData.GetEntityTypeMember(this));
            }
            return length;
        }

        public override MidfixGroupEnum LabelMidfixGroup
        {
            get { return MidfixGroupEnum.Default; }
        }

        // With no HeaderInformation, the product is null and the product name below is an empty
        // string; otherwise both come from MaterialSelection.
        public override Daldaren.Materials.IMaterial LabelProduct
        {
            get
            {
                if (HeaderInformation == null)
                {
                    return null;
                }
                else
                {
                    return MaterialSelection.SelectedInstanceMaterial;
                }
            }
        }

        public override string LabelProductName
        {
            get
            {

                if(HeaderInformation == null)
                {
                    return String.Empty;
                }
                return MaterialSelection.SelectedMaterialName;
            }
        }
        public override Type LabelSettingsType
        {
            get { return typeof(DisplayHeaderLabelSettings); }
        }


        #endregion

        #region IWallSubComponent

        // Counts trim members among the header's entities. Because Entities also includes the
        // elevation container, the count includes any trim-typed entities held there while the
        // view is open.
        private int HeaderMemberCount()
        {
            int headerMembers = 0;
            foreach(IWallMember memb in Entities.Filter(false, typeof(IWallMember)))
            {
                if(memb.Type == Member.MemberType.Trim)
                {
                    headerMembers++;
                }
            }
            return headerMembers;
        }
        #endregion IWallSubComponent

        #region IAutoDimensionEntity

        public ServiceInterfaces.AutoDimension.AutoDimensionEntityType AutoDimensionEntityType
        {
            get { return ServiceInterfaces.AutoDimension.AutoDimensionEntityType.Header; }
        }

        // Views other than elevation get an empty profile with all four values at zero. In
        // elevation the profile gets the overall length and height from ElevationPoly.
        public ServiceInterfaces.AutoDimension.AutoDimensionProfile GetAutoDimensionProfile(ViewType viewType, IDimensionProperties dimensionProperties)
        {
            if (viewType != ViewType.Elevation)
                return new ServiceInterfaces.AutoDimension.AutoDimensionProfile(dimensionProperties, 0, 0, 0, 0);

            return GetElevAutoDimensionProfile(dimensionProperties);
        }
        // Identical to GetAutoDimensionProfile; the header adds nothing extra to a complete
        // profile.
        public ServiceInterfaces.AutoDimension.AutoDimensionProfile GetCompleteAutoDimensionProfile(ViewType viewType, IDimensionProperties dimensionProperties)
        {
            return GetAutoDimensionProfile(viewType, dimensionProperties);
        }

        // With no elevation polygon the profile is returned empty.
        private ServiceInterfaces.AutoDimension.AutoDimensionProfile GetElevAutoDimensionProfile(IDimensionProperties dimensionProperties)
        {
            ServiceInterfaces.AutoDimension.AutoDimensionProfile autoDimensionProfile = new ServiceInterfaces.AutoDimension.AutoDimensionProfile(dimensionProperties, 0, 0, 0, 0);

            PolygonN polygon = this.ElevationPoly;
            if (polygon != null)
            {
                AddOverallLengthDimension(autoDimensionProfile, polygon);
                AddOverallHeightDimension(autoDimensionProfile, polygon);
            }

            return autoDimensionProfile;
        }

        // The start point is the lowest point among those at the minimum X (within tolerance), and
        // the end point is the lowest at the maximum X. For the rectangle
        // (0,80),(48,80),(48,92),(0,92) this gives (0,80) to (48,80). A location of -1 is the
        // default.
        private void AddOverallLengthDimension(ServiceInterfaces.AutoDimension.AutoDimensionProfile autoDimensionProfile, PolygonN polygon, int location = -1)
        {
            float min = polygon.Points.Min(p => p.X);
            float max = polygon.Points.Max(p => p.X);

            FPoint start = polygon.Points.Where(p => Math.Abs(p.X - min) < Units.ToleranceDistance).OrderBy(p => p.Y).First();
            FPoint end = polygon.Points.Where(p => Math.Abs(p.X - max) < Units.ToleranceDistance).OrderBy(p => p.Y).First();

            ServiceInterfaces.AutoDimension.AutoDimensionSegment sidesDimSegment = new ServiceInterfaces.AutoDimension.AutoDimensionSegment(start, end, ServiceInterfaces.AutoDimension.AutoDimensionOrientation.Horizontal, location);
            autoDimensionProfile.Add(sidesDimSegment);
        }

        // The same selection turned on its side: the leftmost point at the minimum Y and the
        // leftmost at the maximum Y. The same rectangle gives (0,80) to (0,92) as a vertical
        // dimension.
        private void AddOverallHeightDimension(ServiceInterfaces.AutoDimension.AutoDimensionProfile autoDimensionProfile, PolygonN polygon, int location = -1)
        {
            float min = polygon.Points.Min(p => p.Y);
            float max = polygon.Points.Max(p => p.Y);

            FPoint start = polygon.Points.Where(p => Math.Abs(p.Y - min) < Units.ToleranceDistance).OrderBy(p => p.X).First();
            FPoint end = polygon.Points.Where(p => Math.Abs(p.Y - max) < Units.ToleranceDistance).OrderBy(p => p.X).First();

            ServiceInterfaces.AutoDimension.AutoDimensionSegment sidesDimSegment = new ServiceInterfaces.AutoDimension.AutoDimensionSegment(start, end, ServiceInterfaces.AutoDimension.AutoDimensionOrientation.Vertical, location);
            autoDimensionProfile.Add(sidesDimSegment);
        }

        public float DimensionLineOffset
        {
            get { return 0; }
        }

        #endregion

        #region IEntityContainer
        // Enumerated lazily, base entities first and then the elevation container's entities, so
        // each enumeration reflects the container as it is at that moment.
        public override IEnumerable<IEntity> Entities
        {
            get
            {
                // Return entities in the base container
                foreach (IEntity entity in base.Entities)
                    yield return entity;

                // Return entities in the elevation view container
                if (solidElevationEntityContainer != null)
                    foreach (IEntity entity in solidElevationEntityContainer.AllEntities)
                        yield return entity;
            }
        }
        #endregion


        #region IStructural

        bool IStructural.CanProvideExternalCeilingSupport
        {
            get { return false; }
        }

        #region PlanPolygon

        /// <summary>
        /// Property PlanPolygon returns the plan polygon of the header with respect to global job coordinates.
        /// </summary>
        public Daldaren.Geometry.PolygonN PlanPolygon
        {
            // Returns the cached plan polygon, which is built on first use and reset by
            // ClearCachedPolygons.
            get
            {
                return PlanPoly;
            }
        }
        #endregion

        public string GetEntityLabelText()
        {
            return this.EntityName;
        }

        // Returns null when there is no material selection or no inventory consider list;
        // otherwise returns the selected instance material.
        Daldaren.Materials.IMaterial IStructural.GetMaterial()
        {
            return this.MaterialSelection != null && this.MaterialSelection.SelectedInventoryConsiderList != null ? this.MaterialSelection.SelectedInstanceMaterial : null;
        }

        // The header reports the Rotator personality, and it reports the same one whatever the
        // other entity is.
        Personality IStructural.GetMyPersonality
        {
            get { return Personality.Rotator; }
        }

        Personality IStructural.GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
        {
            return ((IStructural)this).GetMyPersonality;
        }

        // Relies on && short-circuiting: HeaderProperties reads
        // HeaderInformation.HeaderProperties, so HeaderInformation is checked first. The header
        // counts as structural only when its style ID is a solid header style.
        bool IStructural.IsStructural
        {
            get { return this.HeaderInformation != null && this.HeaderProperties != null && HeaderStyleLibraryAccessor.IsSolidHeaderStyle(this.HeaderInformation.HeaderProperties.HeaderStyleProps.ID); }
        }

        int IStructural.Weight()
        {
            return 0;
        }

        StructuralType IStructural.StructureType
        {
            get { return StructuralType.Header; }
        }

        public StructuralSubTypeFlag StructureSubTypeFlags
        {
            get { return StructuralSubTypeFlag.SolidHeader; }
        }

        public string GetLabel()
        {
            return this.EntityName;
        }

        // The reference edge is DefiningSegment, the bottom segment placed at the entity's bottom
        // elevation.
        LineSeg3D IStructural.ReferenceEdge
        {
            get
            {
                return DefiningSegment;
            }
        }

        /// <summary>
        /// Bottom Height of IStructural Object
        /// </summary>
        public float BottomHeight
        {
            // Subtracts the selected material's ActualWidth from the global TopHeight. For
            // example, a top of 1296 and a width of 11.25 give 1284.75, so TopHeight -
            // BottomHeight equals that width.
            get
            {
                return TopHeight - MaterialSelection.SelectedInstanceMaterial.ActualWidth;
            }
        }
        bool IStructural.Earthed { get { return false; } }


        // The bottom elevation counts as an offset only when the header is in a level; otherwise
        // the offset is 0.
        protected float GetLevelOffset()
        {
            if (ContainingLevel != null)
            {
                return this.EntityBottomElevation;
            }
            return 0;
        }

        public ContactSurfaceCollection ContactSurfaces
        {
            get { return null; }
        }

        IAllowTrussInput IStructural.AutoEndTrussInputEntity
        {
            get { return this as IAllowTrussInput; }
        }
        // The header never splits connections into islands: islands is set to null and the method
        // reports false.
        public bool BreakConnIntoIslands(Point3D[] poly, ContactSurface breakingFace, IStructural otherStructural, ContactSurface otherFace, out List<IslandData> islands)
        {
            islands = null;
            return false;
        }

        // Yields one new HeaderLoadSupport for this header on each enumeration.
        public IEnumerable<ILoadSupport> LoadSupportingObjects
        {
            get
            {
                yield return new HeaderLoadSupport(this);
            }
        }

        void IAllowLoadInElevation.UpdateLoadsInView()
        {
        }

        // The loading segment is a new LineSeg built from ReferenceSegment, which is in the wall
        // elevation frame.
        LineSeg IAllowLoadInElevation.PlanViewLoadingSegment
        {
            get
            {
                return new LineSeg(this.ReferenceSegment);
            }
        }
        // Places a line load in the header's elevation frame. The load is drawn above when this
        // header supports it at the top chord, and loads listed earlier that overlap it are
        // stacked in steps of 8 inches.
        LineSeg IAllowLoadInElevation.GetElevationViewLocation(ILineLoadEx lineLoad, out bool above)
        {
            ILineLoadSupport selfSupport = lineLoad.LoadSupports.FirstOrDefault(spt => spt.SupportingEntity == this);
            // Without a support entry for this header, or with a support applied at any chord
            // other than the top, the load is drawn below.
            above = selfSupport != null && selfSupport.ApplicationLocation == ChordTypes.top;

            // Maps the load segment into a frame with its origin at the reference segment start
            // and its X axis along the segment; only the X values are used.
            LineSeg ls = PlanViewTransformer.Reverse(lineLoad.LineLoadLineSeg);
            float height;
            if (above)
            {
                // Above: the header depth plus six inches. Below: six inches under zero. With a
                // depth of 11.25 an above load sits at 17.25.
                height = TopHeight - BottomHeight + Units.TolSixInchToInternal;  // Add a little extra to the height so that the line hues that we display on top are not obstructed by the header
            }
            else
            {
                height = -Units.TolSixInchToInternal;
            }


            if (solidElevationEntityContainer != null)
            {
                foreach (var loadViewEntity in solidElevationEntityContainer.ElevationViewEntities)
                {
                    if (loadViewEntity is ElevationViewUserLoad && ((ElevationViewUserLoad)loadViewEntity).ProjectedLoads != null)
                    {
                        foreach (ILineLoadEx line in ((ElevationViewUserLoad)loadViewEntity).ProjectedLoads.Filter<ILineLoadEx>(false))
                        {
                            // Stops at the load's own entry, so only loads that come before it in
                            // the projected list raise it. The break leaves only the inner loop,
                            // so other user-load views are still scanned.
                            if (line.ID == lineLoad.ID)
                                break;

                            if (line.LineLoadLineSeg.Overlap(lineLoad.LineLoadLineSeg, Units.ToleranceDistance))
                            {
                                // Each earlier overlapping load raises this one by 8 inches, and
                                // the raise is upward for above and below loads alike. A below
                                // load with one earlier overlap ends at +2 inches (-6 + 8).
                                height += UnitsFactory.DefaultInstance.DistanceToInternal(8, Units.LengthUnits.Inches);
                            }
                        }
                    }
                }
            }

            return new LineSeg(ls[0].X, height, ls[1].X, height, Units.ToleranceDistance);
        }
        FPoint IAllowLoadInElevation.GetElevationViewLocation(IPointLoadEx pointLoad, out bool above, out LineEq supportLineEq)
        {
            // Point-load version of the same placement. Above puts the load at the header depth
            // with no extra gap, and below puts it at 0.
            IPointLoadSupport selfSupport = pointLoad.LoadSupports.FirstOrDefault(spt => spt.SupportingEntity == this);
            above = selfSupport != null && selfSupport.ApplicationLocation == ChordTypes.top;

            FPoint pt = (FPoint)PlanViewTransformer.Reverse(pointLoad.Location.Point2D());

            float height;
            if (above)
                height = (TopHeight - BottomHeight);
            else
                height = 0;

            if (solidElevationEntityContainer != null)
            {
                foreach (var loadViewEntity in solidElevationEntityContainer.ElevationViewEntities)
                {
                    if (loadViewEntity is ElevationViewUserLoad && ((ElevationViewUserLoad)loadViewEntity).ProjectedLoads != null)
                    {
                        foreach (IUserLoad load in ((ElevationViewUserLoad)loadViewEntity).ProjectedLoads)
                        {
                            if (load is IPointLoadEx)
                            {
                                if (load.ID == pointLoad.ID)
                                    break;

                                // Earlier point loads within tolerance of the same location raise
                                // this one by 8 inches each. Only pt.X and the accumulated height
                                // go into the returned point.
                                if (pointLoad.Location.SqDistance(((IPointLoadEx)load).Location) < Units.ToleranceDistance * Units.ToleranceDistance)
                                {
                                    pt = new FPoint(pt.X, pt.Y + UnitsFactory.DefaultInstance.DistanceToInternal(8, Units.LengthUnits.Inches));
                                    height += UnitsFactory.DefaultInstance.DistanceToInternal(8, Units.LengthUnits.Inches);
                                }
                            }
                        }
                    }
                }
            }

            // The support line comes from the header's reference edge projected to 2D.
            supportLineEq = new LineEq(((IStructural)this).ReferenceEdge.LineSeg2D());

            return new FPoint(pt.X, height);
        }
        void IAllowLoadInElevation.GetLoadingScaleInformation(out float span)
        {
            span = 0f;
        }

        #endregion IStructural

        #region Design

        // Built anew on each access from the reference segment's start point and direction, so it
        // follows any change to the header's geometry.
        private PlanViewTransformer PlanViewTransformer
        {
            get
            {
                LineSeg referenceSeg = ReferenceSegment;
                FPoint dir = referenceSeg.LineDirection;
                return new PlanViewTransformer(referenceSeg[0].X, referenceSeg[0].Y, dir.X, dir.Y);
            }
        }

        // An absolute elevation Y (the polygon top), not a height difference.
        public float MemberHeight
        {
            get
            {
                return this.ElevationPoly.Top();
            }
        }

        // Horizontal extent of the elevation polygon; for a header spanning X 120 to 168 this is
        // 48.
        public float MemberLength
        {
            get 
            {
                PolygonN poly = this.ElevationPoly;
                return poly.Right() - poly.Left();
            }
        }

        // A level segment at the polygon top from its leftmost to its rightmost X, even when the
        // polygon's actual top is sloped.
        public LormeNix.Geometry.LineSeg2D MemberTopExtent
        {
            get
            {
                PolygonN poly = this.ElevationPoly;
                Point2D start = new Point2D(poly.Left(), poly.Top());
                Point2D end = new Point2D(poly.Right(), poly.Top());

                return new LineSeg2D(start, end);
            }
        }

        // The polygon's first side (points 0 and 1), in whatever order HeaderInformation stores
        // the header polygon.
        public LormeNix.Geometry.LineSeg2D MemberEdgeExtent
        {
            get
            {
                PolygonN poly = this.ElevationPoly;
                Point2D start = new Point2D(poly[0].X, poly[0].Y);
                Point2D end = new Point2D(poly[1].X, poly[1].Y);

                return new LineSeg2D(start, end);
            }
        }

        public LormeNix.Geometry.Point2D BottomMemberPoint
        {
            get
            {
                // Picks the lowest point; among equal Y values OrderBy keeps the polygon order, so
                // the earliest such point wins. An empty polygon gives a default Point2D.
                FPoint firstPoint = ElevationPoly.Points.OrderBy(p => p.Y).FirstOrDefault();
                if (firstPoint != null)
                {
                    return new Point2D(firstPoint.X, firstPoint.Y);
                }
                else
                {
                    return new Point2D();
                }
            }
        }

        // A level segment at the polygon bottom spanning its full X range.
        public LormeNix.Geometry.LineSeg2D BottomMemberExtent
        {
            get
            {
                PolygonN poly = this.ElevationPoly;
                Point2D start = new Point2D(poly.Left(), poly.Bottom());
                Point2D end = new Point2D(poly.Right(), poly.Bottom());

                return new LineSeg2D(start, end);
            }
        }
        // Places both ends of the reference segment at the entity's bottom elevation as the Z
        // value.
        public Daldaren.Geometry.LineSeg3D DefiningSegment
        {
            get
            {
                LineSeg referenceSeg = this.ReferenceSegment;
                return new LineSeg3D(new Point3D(referenceSeg.StartPoint, this.EntityBottomElevation), new Point3D(referenceSeg.EndPoint, this.EntityBottomElevation));
            }
        }

        // Draws each elevation container entity and records its buffer as that entity's last drawn
        // elevation primitives, so those entities can be hit-tested separately. Each group gets
        // its mask before being merged into gp. The design overlays are added after these
        // entities.
        private void DrawElevationViewEntityPrimitives(GroupPrimitive gp, Daldaren.ServiceInterfaces.DrawingBufferArgs args)
        {
            if (solidElevationEntityContainer != null)
            {
                foreach (EntityBase entity in (solidElevationEntityContainer as EngineeringElevationEntityContainer).AllEntities)
                {
                    if (entity != null)
                    {
                        DrawingBuffer buffer = entity.GetDrawingBuffer(ViewType.Elevation, args);
                        entity.LastDrawnPrimitives.SetBuffer(ViewType.Elevation, buffer);
                        foreach (GroupPrimitive bufferPrimitive in buffer)
                        {
                            bufferPrimitive.SetMaskFromPrimitives();
                            gp.Primitives.Add(bufferPrimitive);
                        }
                    }
                }
            }
            SolidDesignEngineDrawingUtility.DrawElevationDesignOverlays(gp, this);
        }

        // True only between opening the elevation view for a designable header and closing it;
        // GetDrawingBuffer uses it to choose the engineering elevation drawing.
        [NonSerialized]
        private bool isHeaderInElevationEngineering = false;

        // Clears the container's entities, drops the container, and ends engineering drawing.
        void IElevationViewDisplayer.ElevationViewClosing()
        {
            RemoveElevationEntityContainer();
            isHeaderInElevationEngineering = false;
        }

        void IElevationViewDisplayer.ElevationViewOpening()
        {
            // Non-designable headers get no container; an existing one is dropped without clearing
            // its entities.
            if (!this.IsDesignableMember)
            {
                solidElevationEntityContainer = null;
                isHeaderInElevationEngineering = false;
                return;
            }
            // An existing container is kept and refilled by ResetElevationViewEntities.
            if (solidElevationEntityContainer == null)
            {
                solidElevationEntityContainer = new SolidElevationEntityContainer();
            }

            isHeaderInElevationEngineering = true;

            ResetElevationViewEntities();
        }

        public void RefreshElevationView()
        {
            ResetElevationViewEntities();
        }

        // Rebuilds the elevation entities. It does nothing when the view is closed or the header
        // is not in a job.
        private void ResetElevationViewEntities()
        {
            if (solidElevationEntityContainer == null || !ContainedInJob)
                return;

            // Checked before clearing, so the parent is still notified when supports that were
            // shown are now gone.
            bool keepUnlinkedSupports = solidElevationEntityContainer.HasNonContainerTypeEntities();
            solidElevationEntityContainer.ClearEntities((IEntityParent)this);
            solidElevationEntityContainer.AddElevationEntities(this);


            // Unlinked supports are added only when the member problem is a horizontal solid
            // problem that has at least one support.
            if (this.MemberProblem is IMemberProblemHorizontalSolid && ((IMemberProblemHorizontalSolid)this.MemberProblem).GetSupportCount() > 0)
            {
                //get the model transformer
                PolygonN supportFlattenedIn2D = ElevationPoly;

                // Shifts the elevation polygon so its lowest point sits at X=0; a lowest point at
                // X=120 moves every point 120 to the left.
                Transform transformToZero = new Transform();
                transformToZero.Translate(new FPoint(-1 * BottomMemberPoint.X,0));
                supportFlattenedIn2D = transformToZero.TransformPolygon(supportFlattenedIn2D);

                //  this needs to be CCW for connection bent support display to be correct
                if (supportFlattenedIn2D.IsClockwise() == false)
                    supportFlattenedIn2D.Reverse();

                //shift previous support starting point to start at the top left corner
                supportFlattenedIn2D.ShiftIndexToZero(supportFlattenedIn2D.IndexOfClosestPoint(new FPoint(supportFlattenedIn2D.Left(), supportFlattenedIn2D.Bottom())));

                // Support labels start at "1" and advance only for supports that are
                // IMemberConnection, so the numbering skips other connection kinds.
                int supportIndex = 1;
                foreach (IMemberConnectionBase supportBase in ((IMemberProblemHorizontalSolid)this.MemberProblem).GetSupports())
                {
                    IMemberConnection support = supportBase as IMemberConnection;
                    if (support != null)
                    {
                        // Builds an analysis support from the connection using the job's building
                        // code; ContainingJob must be set, which the ContainedInJob check above
                        // requires.
                        ISupport ss = ((IMemberProblemHorizontalSolid)this.MemberProblem).CreateSupportWithAnalysisNodesFromMemberConnection(support, this.ContainingJob.EngineeringSetup.BuildingCode, Guid.Empty, false);
                        Dictionary<LoadCombinationIdentifier, LoadingDesignResults> results = null;
                        // The per-load-combination results come from the selected product's
                        // horizontal spanning solution; without one, each support is added with no
                        // solution.
                        HorizontalSpanningSolution horizontalSolution = ((IMemberProblemSolid)this.MemberProblem).FindSelectedProductDesignSolution() as HorizontalSpanningSolution;
                        if (horizontalSolution != null)
                        {
                            results = horizontalSolution.DesignResultsPerLoadCombination;
                        }
                        if (results != null)
                        {
                            // A support solution matches when both its start and its end lie
                            // within a sixteenth inch of the analysis support, compared in feet.
                            // Each match in each load combination adds its own entry, and a
                            // support with no match in any combination adds none.
                            foreach (LoadingDesignResults result in results.Values)
                            {
                                foreach (SupportSolution solution in result.SupportSolutions)
                                {
                                    if (solution.Support.Start(LormeNix.Foundation.Units.LengthMeasurementUnit.Feet).IsEqual(ss.Start(LormeNix.Foundation.Units.LengthMeasurementUnit.Feet), Units.TolSixteenthInchToInternal) &&
                                        solution.Support.End(LormeNix.Foundation.Units.LengthMeasurementUnit.Feet).IsEqual(ss.End(LormeNix.Foundation.Units.LengthMeasurementUnit.Feet), Units.TolSixteenthInchToInternal))
                                        {
                                            solidElevationEntityContainer.AddSolidDesignEntity(this, new UnlinkedSolidSupport(support, ss, supportFlattenedIn2D, supportIndex.ToString(), solution));
                                        }
                                }
                            }
                        }
                        else
                        {
                            solidElevationEntityContainer.AddSolidDesignEntity(this, new UnlinkedSolidSupport(support, ss, supportFlattenedIn2D, supportIndex.ToString(), null));
                        }
                        supportIndex++;

                    }
                }
            }
            // The parent is notified when unlinked supports existed before the rebuild or exist
            // after it.
            keepUnlinkedSupports |= solidElevationEntityContainer.HasNonContainerTypeEntities();
            if (keepUnlinkedSupports && this.Parent != null)
            {
                Parent.EntityChanged(this, EntityChangeType.DependantEntityChanged);
            }
        }

        // Clears the container's entities before dropping it; does nothing when there is no
        // container.
        private void RemoveElevationEntityContainer()
        {
            if (solidElevationEntityContainer != null)
            {
                solidElevationEntityContainer.ClearEntities(this);
                solidElevationEntityContainer = null;
            }
        }

        // Returns null while the elevation view is closed.
        public ICollection<IEntity> AdditionalElevationViewEntities
        {
            get
            {
                return solidElevationEntityContainer;
            }
        }

        // The class itself implements IExposesMemberProblemSolid, so the check passes and
        // SetupMemberProblem2DInfo runs.
        void Daldaren.ServiceInterfaces.IBearingUpdateEntity.UpdateLocalFrameOfReference()
        {
            if ((this as IExposesMemberProblemSolid) != null)
                ((IExposesMemberProblemSolid)this).SetupMemberProblem2DInfo();
        }

        // The bearings are updated with the material's actual depth times the ply count as the
        // member thickness (1.75 x 3 plies = 5.25). The supports are then sorted before fixities
        // are set, and that order is kept.
        public void UpdateMemberBearings(IEnumerable<IBearing> bearings)
        {
            // For MemberProblem, update our bearings
            MemberProblemFactory.UpdateMemberBearings(MemberProblem, bearings, this.MaterialSelection.SelectedInstanceMaterial.ActualDepth * Ply);
            MemberProblem.SortAndSetSupports();
            MemberProblem.SetBearingFixities();
        }

        // The search view gets two groups for a header: Material and GeometricProperties.
        public override System.Collections.Generic.IEnumerable<ModelDataGroup> GetSupportedGroups(Shared.ViewType viewType, Guid viewedEntityID)
        {
            yield return ModelDataGroup.Material;
            yield return ModelDataGroup.GeometricProperties; // Length
        }

        /// <summary>
        /// The search view fills a header's material and length rows from its material selection and
        /// extents; the header adds nothing of its own to them.
        /// </summary>
        public void UpdateData(ModelDataGroup groupType, IEnumerable<Daldaren.ServiceInterfaces.SearchAndView.ModelData> data)
        {
        }

        // A header without HeaderInformation counts as one ply.
        public override int Ply
        {
            get
            {
                if (HeaderInformation == null)
                    return 1;
                return MaterialSelection.SelectedMaterialPly;
            }
        }

        #region Member Connection Solid Handling

        // Called after each geometric modification. Marking the component user-modified stops
        // later copies from duplicating child members. Two change events follow: one for this
        // header and one for the component itself. ParentWallComponent must be set.
        protected virtual void HandleUserModification()
        {
            this.ParentWallComponent.UserModified = true;
            this.ParentWallComponent.EntityChanged(this, EntityChangeType.DependantEntityChanged);
            this.ParentWallComponent.EntityChanged(this.ParentWallComponent, EntityChangeType.DependantEntityChanged);
        }

        /// <summary>
        /// Computes the thickness of the header. The value could be different than the parent wall's
        /// thickness.
        /// </summary>
        protected float HeaderThickness
        {
            get
            {
                // With a header material the thickness is its ply count times the material width,
                // for example 3 x 1.5 = 4.5; otherwise the parent wall's thickness is used.
                if (HeaderInformation != null)
                {
                    DesignMaterialSelection headerMaterial = HeaderInformation.DesignMaterialForHeader;
                    if (headerMaterial != null)
                    {
                        return (int) headerMaterial.SelectedMaterialPly*CommonWallUtilities.GetMaterialWidth(headerMaterial.SelectedInstanceMaterial);
                    }
                }
                return this.ParentWall.Thickness;
            }
        }

        public override void EstablishMemberConnections(IEnumerable<IBearing> wallBearings, bool advanceStatus)
        {
            // Clearing first makes each call replace the supports rather than add to them. If the
            // header polygon is not four points, the method returns here with no supports and no
            // fixity or status update.
            MemberProblem.ClearSupports();

            // Accumulate a list of supports and then transfer them into the header member problem all at once
            List<IMemberConnection> supports = new List<IMemberConnection>();
            Daldaren.Geometry.FPoint[] headerpoly = HeaderPoly;
            if (headerpoly == null || headerpoly.Length != 4)
                return;

            // Support points are stored relative to the header's bottom-left corner. A corner at
            // (120,80) turns a wall point at (121.5,80) into (1.5,0).
            Polygon4 headerPoly = new Polygon4(headerpoly);
            FPoint headerOrigin = headerPoly.BottomLeft();
            float left = headerPoly.Left();
            float right = headerPoly.Right();
            float top = headerPoly.Top();
            float bottom = headerPoly.Bottom();

            // Save members for later examination
            EntityCollection horizontalMembers = new EntityCollection();
            // Members are gathered from the whole parent wall. A member is kept when its X range
            // overlaps the header's X range widened by an inch on each side and its bottom lies
            // below the header top.
            EntityCollection verticalMembers = new EntityCollection();

            // look for members with a potential connection to the header.
            foreach (IWoodWallMember member in ParentWall.Entities.Filter(true, typeof(IWoodWallMember)))
            {
                // Potential connection only when member within header bounds
                if (((IWallMember)member).SmallestX < right + Units.TolInchToInternal && ((IWallMember)member).GreatestX > left - Units.TolInchToInternal
                    && ((IWallMember)member).BottomHeight < top - Units.ToleranceDistance)
                {
                    // This is a bit more general for something like a garage wall with a header opening and a solid header
                    if (((IWallMember)member).IsVertical)
                    {
                        // Among vertical members only king, stud, jack, cripple strongback and
                        // notched opening stud types are kept; other vertical types are ignored.
                        if (((IWallMember)member).Type == Member.MemberType.King || ((IWallMember)member).Type == Member.MemberType.Stud ||
                            ((IWallMember)member).Type == Member.MemberType.Jack || ((IWallMember)member).Type == Member.MemberType.CrippleStrongBack ||
                            ((IWallMember)member).Type == Member.MemberType.NotchedOpeningStud)
                        {
                            verticalMembers.Add(member);
                        }
                    }
                    else if (member.Type != Member.MemberType.AngledTrim)
                    {
                        // The header's own trim members can land here too;
                        // ObtainHorizontalSupportSegments skips trims when it grows the support
                        // lines.
                        horizontalMembers.Add(member); // May support the header
                    }
                }
            }

            // Create a reference segment for the bottom of the header.
            LineSeg headerBottomSeg = GetBottomSegment(true);
            // Falls back to a level segment along the header polygon bottom when no trim member
            // provides one.
            if (headerBottomSeg == null)
                headerBottomSeg = new LineSeg(left, bottom, right, bottom);

            // Figure out the features of horizontal members that could support the header
            LineSegArray headerSupportSegs = ObtainHorizontalSupportSegments(headerBottomSeg, horizontalMembers);

            // Add trimmer supports along the headerBottomSeg
            CollectTrimmerSupports(supports, headerSupportSegs, verticalMembers, horizontalMembers, headerOrigin);

            //Add cripple/shear members along the headerBottomSeg
            CollectShearMemberSupports(supports, headerSupportSegs, horizontalMembers, headerOrigin);


            //Add wall bearing contributions (pretty much for dordatix). this way we do not have to overlap header and bearing priority
            CollectExternalSupports(supports, wallBearings, headerOrigin);


            // Besides sorting and merging, this reports whether either end of the header is left
            // without a support within an inch.
            SortAndCombineHeaderSupports(supports, right - left, out bool considerKingAtStart, out bool considerKingAtEnd);

            // King studs are looked for only at an end that is still unsupported; the start king
            // is inserted at the front of the list.
            if (considerKingAtStart)
            {
                // Add king studs on from corners or combined openings
                CollectKingStudSupport(supports, true, left, bottom, top, verticalMembers, horizontalMembers, headerOrigin);
            }
            if (considerKingAtEnd)
            {
                CollectKingStudSupport(supports, false, right, bottom, top, verticalMembers, horizontalMembers, headerOrigin);
            }

            // Applies only in one narrow case checked by
            // CanAddSupportToHeaderFromNotchedOpeningStud.
            if (CanAddSupportToHeaderFromNotchedOpeningStud(supports, headerSupportSegs))
            {
                AddSupportFromNotchedOpeningStud(supports, headerBottomSeg, verticalMembers, horizontalMembers, headerOrigin);
            }

            // Transfer over the supports that are found
            foreach (IMemberConnection support in supports)
            {
                // All supports reach the problem together, after sorting, merging and king
                // insertion.
                MemberProblem.AddSupport(support);
            }

            MemberProblem.SetBearingFixities();

            // The problem status moves to Supports only when the caller asks for it.
            if (advanceStatus)
                MemberProblem.SetStatus(ProblemStatus.Supports);
        }

        // Grows the set of lines that can carry support, starting from the header bottom. A
        // non-trim horizontal member whose long side overlaps any current line has that overlap
        // projected onto its other long side, and the result is added as a new line. The member is
        // removed from the caller's collection, so later steps see only the members that were not
        // used.
        private LineSegArray ObtainHorizontalSupportSegments(LineSeg headerSeg, EntityCollection horizontalMembers)
        {
            LineSegArray supportsegs = new LineSegArray();
            supportsegs.Add(headerSeg);

            // Expand the collection with rungs (strongbacks and nogging) found within the list, with multiple refinements possible
            bool somethingChanged = true;
            // After each addition the scan restarts from the first member. The loop ends when a
            // full pass finds no overlap, and since each member is consumed at most once, the loop
            // terminates.
            while (somethingChanged)
            {
                somethingChanged = false;
                for (int j = 0; j < horizontalMembers.Count && !somethingChanged; j++)
                {
                    IWoodWallMember horzMemb = (IWoodWallMember)horizontalMembers[j];
                    if (horzMemb.Type != Member.MemberType.Trim)
                    {
                        for (int i = 0; i < supportsegs.Count && !somethingChanged; i++)
                        {
                            LineSeg memb = horzMemb.LeftSegment;
                            LineSeg memb2 = horzMemb.RightSegment;
                            LineSeg overlap;
                            // Example: the header bottom runs at y=80 from X 120 to 168. A nogging
                            // whose upper side is y=80 from 130 to 150 and whose lower side is
                            // y=78.5 adds the line y=78.5 from 130 to 150, which a strongback
                            // below it can then overlap on the next pass.
                            if (memb.Overlap(supportsegs[i], Units.ToleranceDistance, out overlap))
                            {
                                overlap[0] = memb2.PerpPoint(overlap[0]);
                                overlap[1] = memb2.PerpPoint(overlap[1]);
                                somethingChanged = true;
                            }
                            else if (memb2.Overlap(supportsegs[i], Units.ToleranceDistance, out overlap))
                            {
                                overlap[0] = memb.PerpPoint(overlap[0]);
                                overlap[1] = memb.PerpPoint(overlap[1]);
                                somethingChanged = true;
                            }

                            if (somethingChanged)
                            {
                                supportsegs.Add(overlap);
                                // Removing the member here ends both inner loops for this pass,
                                // because somethingChanged is now true.
                                horizontalMembers.RemoveAt(j);
                            }
                        }
                    }
                }
            }
            return supportsegs;
        }

        // For each kept vertical, a support spans its top corners when both corners lie on one
        // support line and its bottom is carried below. Only the first matching line is used per
        // vertical.
        private void CollectTrimmerSupports(List<IMemberConnection> supports, LineSegArray headerSupportSegs, EntityCollection verticals, EntityCollection horizontals, FPoint origin)
        {
            foreach (IWoodWallMember verticalMember in verticals)
            {
                LineSeg left;
                LineSeg right;

                // Get line segments on the left and right side of the vertical, in order from low X to high X
                LineSeg verticalLeftSeg = verticalMember.LeftSegment;
                LineSeg verticalRightSeg = verticalMember.RightSegment;
                // The segment with the smaller X at index 0 becomes the left side.
                if (verticalLeftSeg[0].X < verticalRightSeg[0].X)
                {
                    left = verticalLeftSeg;
                    right = verticalRightSeg;
                }
                else
                {
                    // When the sides are stored right to left, both are reversed together and
                    // their roles swapped, so a given index on left and right still refers to the
                    // same end.
                    verticalLeftSeg.SwapEnds();
                    verticalRightSeg.SwapEnds();
                    left = verticalRightSeg;
                    right = verticalLeftSeg;
                }

                // The top end is chosen from the left side's Y values, and the right side's same
                // index is taken as the matching corner.
                int lowElement = (left[0].Y < left[1].Y) ? 0 : 1;
                int highElement = 1 - lowElement;

                // A stud whose top corners are not on any support line (for example, one under a
                // rung that was not reached) contributes no trimmer support.
                foreach (LineSeg supportSeg in headerSupportSegs)
                {
                    if (supportSeg.PointOn(left[highElement]) && supportSeg.PointOn(right[highElement]) && PotentialHeaderSupportIsSupportedBelow(new LineSeg(left[lowElement], right[lowElement]), horizontals))
                    {

                        // Get the endpoints of the support connection, but don't let them stick below the header bottom
                        FPoint trimStart = left[highElement] - origin;
                        // The area is the smaller of the header thickness and the member's
                        // fabrication depth, times the support width. For example, 3.5 x 1.5 gives
                        // 5.25.
                        FPoint trimEnd = right[highElement] - origin;

                        // support from header member must have the area of the header
                        float thickness = Mathf.Minimum(HeaderThickness, verticalMember.FabricationDepth);
                        IMemberConnection trimSupport = MemberConnectionFactory.CreateNoBearingMemberConnection(trimStart, trimEnd, thickness * (float)(trimEnd.X - trimStart.X), Engineering.MemberRole.Supporting, Engineering.MemberProblemType.HeaderToHeader);
                        trimSupport.ConnectingEntityName = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Header);
                        supports.Add(trimSupport);

                        break;
                    }
                }
            }
        }

        // Adds a support for each shear member in the wall whose top overlaps a support line by
        // more than tolerance; the first overlapping line ends the search for that member.
        private void CollectShearMemberSupports(List<IMemberConnection> supports, LineSegArray headerSupportSegs, EntityCollection horizontals, FPoint origin)
        {

            foreach (IShearMember shearMember in ((IEntityParent)ParentWall).GetAllEntitiesOfType(typeof(IShearMember), true))
            {
                // The member must also implement IPortalChildMember, which supplies the top
                // height.
                float memberHeight = ((IPortalChildMember)shearMember).GetTopHeightOfMember();
                LineSeg lineSeg = new LineSeg(new FPoint(shearMember.GetStartOfMember(), memberHeight), new FPoint(shearMember.GetEndOfMember(), memberHeight));

                foreach (LineSeg supportSeg in headerSupportSegs)
                {
                    LineSeg overlap;

                    if (supportSeg.Overlap(lineSeg, Units.ToleranceDistance, out overlap) && overlap.Length() > Units.ToleranceDistance)
                    {
                        // The support is clamped to the header's local X range, from 0 to the
                        // right edge of the member problem's center polygon. A member spanning 100
                        // to 200 under a header at X 120 with a right edge of 48 gives 0 to 48.
                        FPoint memberStart = new FPoint(Mathf.Maximum(lineSeg.StartPoint.X - origin.X, 0), memberHeight - origin.Y);
                        FPoint memberEnd = new FPoint(Mathf.Minimum(lineSeg.EndPoint.X - origin.X, MemberProblem.Center2DPoly.Right()), memberHeight - origin.Y);
                        float width = Mathf.Minimum(this.ParentWall.Thickness, HeaderThickness);
                        IMemberConnection memberConnection = MemberConnectionFactory.CreateNoBearingMemberConnection(memberStart, memberEnd, width * (float)(memberEnd.X - memberStart.X), Engineering.MemberRole.Supporting, Engineering.MemberProblemType.HeaderToHeader);

                        if (shearMember is IShearPanelMember)
                        {
                            memberConnection.ConnectingEntityName = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ShearPanelMember);
                        }
                        else
                        {
                            memberConnection.ConnectingEntityName = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ShearMember);
                        }

                        supports.Add(memberConnection);
                        break;
                    }
                }
            }
        }

        // Accepts a bearing when either contact surface is a bottom face. It also accepts one
        // whose supporter contacts through a top, common-wall-bottom or common-wall-middle face,
        // provided the supporter is a common wall, a floor or of unset type.
        private bool IsValidExternalWallBearingCondition(IBearing b)
        {
            //We are looking for a bearing on the face of this header and a wall contributor.  
            if (b.SupportedSurface != null && b.SupportedSurface.Face == ContactFaceType.Bottom)
            {
                return true;
            }
            if (b.SupporterSurface != null && b.SupporterSurface.Face == ContactFaceType.Bottom)
            {
                return true;
            }
            if (b.SupporterSurface != null)
            {
                if (b.SupporterSurface.Face == ContactFaceType.Top || b.SupporterSurface.Face == ContactFaceType.CommonWallBottom || b.SupporterSurface.Face == ContactFaceType.CommonWallMiddle)
                {
                    return b.SupporterEntity.StructureType == StructuralType.CommonWall ||  // From a bearing below on a wall
                           b.SupporterEntity.StructureType == StructuralType.Floor || 
                           b.SupporterEntity.StructureType == StructuralType.NotSet;
                }
            }
            return false;
        }

        // Turns each accepted wall bearing into a header support that spans the lowest to highest
        // X of its qualifying contact points. Points are taken only at the header surface height
        // and expressed in header-local X with Y set to 0.
        private void CollectExternalSupports(List<IMemberConnection> supports, IEnumerable<IBearing> wallBearings, FPoint origin)
        {
            PlanViewTransformer transformer = ((IElevationViewCommonWall)ParentWall).PlanViewTransformer;
            // Bearing heights are global, so the parent wood wall's bottom height is subtracted to
            // reach the wall elevation frame.
            float levelOffset = (ParentWoodWall != null) ? ((IStructural)ParentWoodWall).BottomHeight : 0;

            IEnumerable<IBearing> potentialSupportBearings = from b in wallBearings where IsValidExternalWallBearingCondition(b) select b;
            foreach (IBearing bearing in potentialSupportBearings)
            {
                FPoint left = null;
                FPoint right = null;

                LineSeg bottomSegOfCommonWall = GetBottomSegment(true);
                float memberSurfaceHeight = GetHeaderSurfaceHeight(bearing);

                foreach (Point3D p in bearing.Contact)
                {
                    // Only contact points within tolerance of the surface height from
                    // GetHeaderSurfaceHeight count.
                    if (Math.Abs(p.Z - memberSurfaceHeight) < Units.ToleranceDistance)
                    {
                        Point3D p3 = transformer.Reverse(p);
                        FPoint point3 = new FPoint(p3.X, p3.Z - levelOffset);
                        // Setting Y to 0 places every support point on the header bottom line of
                        // the header-local frame.
                        FPoint newPoint = new FPoint(point3.X - origin.X, 0);
                        bool addedPoint = false;
                        // A point on the header's bottom segment is always accepted; otherwise the
                        // supporter type and the header's bounding region decide.
                        if (bottomSegOfCommonWall.PointOn(point3))
                        {
                            addedPoint = true;
                        }else if (bearing.SupporterEntity != null)
                        {   
                            if (bearing.SupporterEntity.StructureType == StructuralType.CommonWall ||  // From a bearing below on a wall
                                bearing.SupporterEntity.StructureType == StructuralType.Floor ||
                                bearing.SupporterEntity.StructureType == StructuralType.NotSet)
                            {
                                if (Regions.BoundingRegion.RegionPolygon.IsPointOnOrInside(point3, false))
                                {
                                    addedPoint = true;
                                }
                                else
                                {
                                    // Outside the region, a floor or common wall supporter still
                                    // counts when the supported entity is a wall touching through
                                    // a bottom face.
                                    if (bearing.SupporterEntity.StructureType == StructuralType.Floor || bearing.SupporterEntity.StructureType == StructuralType.CommonWall) // must support a header
                                    {
                                        if (bearing.SupportedEntity.StructureType == StructuralType.Wall)
                                        //We only care about common wall bearing vertices wholly on the belly of the header.
                                        {
                                            if (bearing.SupportedSurface != null)
                                            {
                                                if (bearing.SupportedSurface.Face == ContactFaceType.Bottom || bearing.SupportedSurface.Face == ContactFaceType.Bottom)
                                                    addedPoint = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // left and right track the smallest and largest accepted X values.
                        if (addedPoint)
                        {
                            if (right == null || right.X < newPoint.X)
                                right = newPoint;
                            if (left == null || left.X > newPoint.X)
                                left = newPoint;
                        }
                    }
                }

                if ((left != null) && (right != null))
                {
                    // Every point here has Y=0, so this case is decided by the contact having
                    // exactly two points.
                    if (bearing.Contact.Count == 2 && left.Y.IsEqual(right.Y, Units.ToleranceDistance))
                    { //special case for bearing offset by some amount from the belly of a header (dordatix open web joist hangers)
                        
                        
                        if (bearing.SupportedSurface != null && bearing.SupporterSurface != null && bearing.SupportedSurface.Face ==ContactFaceType.Bottom)
                        {
                            if(bearing.SupporterSurface.Face == ContactFaceType.Top || 
                               bearing.SupporterSurface.Face == ContactFaceType.CommonWallBottom || bearing.SupporterSurface.Face == ContactFaceType.CommonWallMiddle)
                            {
                                // With left.Y at 0, the trim is the smaller of the header depth
                                // and the supporter surface's highest Z. A depth of 11.875 and a
                                // supporter top of 5 give a vertical support at the midpoint X
                                // from Y=5 down to 0, with a connection area of 0.
                                float cornerAdjustedYTrim = Mathf.Minimum(left.Y + Depth, bearing.SupporterSurface.Vertices.MaxZ()) - left.Y;
                                if(cornerAdjustedYTrim.IsGreaterThan(left.Y, Units.ToleranceDistance))
                                {
                                    float xLoc = 0.5f*(left.X+right.X);
                                    left = new FPoint(xLoc, cornerAdjustedYTrim);
                                    right = new FPoint(xLoc, right.Y);
                                }
                            }
                        }
                    }

                    // The area is the smaller of the wall and header thicknesses times the
                    // support's X span; the support is named after the bearing's supporter.
                    float thickness = Mathf.Minimum(this.ParentWall.Thickness, HeaderThickness);
                    IMemberConnection newSupport = MemberConnectionFactory.CreateNoBearingMemberConnection(left, right, thickness * (float)(right.X - left.X), Engineering.MemberRole.Supporting, Engineering.MemberProblemType.HeaderToHeader);
                    newSupport.ConnectingEntityName = bearing.SupporterName;
                    supports.Add(newSupport);
                }
            }
        }

        // Takes the first vertex Z of a supported bottom face when there is one; otherwise it uses
        // the highest vertex Z of the supporter surface.
        private float GetHeaderSurfaceHeight(IBearing bearing)
        {
            float result = 0;
            if (bearing.SupportedSurface != null && bearing.SupportedSurface.Face == ContactFaceType.Bottom)
            {
                result =  bearing.SupportedSurface.Vertices[0].Z;
            }
            else if(bearing.SupporterEntity != null && bearing.SupporterEntity.StructureType == StructuralType.Floor && (bearing.SupportedSurface != null && (bearing.SupportedSurface.Face ==  ContactFaceType.Bottom || bearing.SupportedSurface.Face == ContactFaceType.Bottom)))
            {
                result = bearing.SupportedSurface.Vertices.MaxZ();
            }else
            {
                result = bearing.SupporterSurface.Vertices.MaxZ();
            }
            return result;
        }
        // Looks for king studs butting the header end at x. At the start that is a stud whose
        // greatest X equals x, and at the end one whose smallest X equals x. Each matching stud
        // carried below adds a hanger support.
        private void CollectKingStudSupport(List<IMemberConnection> supports, bool atStart, float x, float hdrBtm, float hdrTop, EntityCollection verticals, EntityCollection horizontals, FPoint origin)
        {
            foreach (IWoodWallMember verticalMember in verticals)
            {
                // Make sure the top is a bit higher than the header bottom, to avoid roundoff error
                if (verticalMember.TopHeight > hdrBtm + Units.ToleranceDistance)
                {
                    // Tolerance-based match: a king from 118.5 to 120 butts a header starting at X
                    // 120.
                    if (Math.Abs((atStart ? verticalMember.GreatestX : verticalMember.SmallestX) - x) < Units.ToleranceDistance)
                    {
                        LineSeg left;
                        LineSeg right;

                        // Get line segments on the left and right side of the vertical, in order from low X to high X
                        LineSeg verticalLeftSeg = verticalMember.LeftSegment;
                        LineSeg verticalRightSeg = verticalMember.RightSegment;
                        if (verticalLeftSeg[0].X < verticalRightSeg[0].X)
                        {
                            left = verticalLeftSeg;
                            right = verticalRightSeg;
                        }
                        else
                        {
                            verticalLeftSeg.SwapEnds();
                            verticalRightSeg.SwapEnds();
                            left = verticalRightSeg;
                            right = verticalLeftSeg;
                        }

                        // Choose highest element, Check if the lowest element has a trimmer attached below, if so assume hanger option
                        int lowElement = (left[0].Y < left[1].Y) ? 0 : 1;
                        int highElement = 1 - lowElement;
                        // Only a king stud that is carried below at its bottom end adds a support.
                        if (PotentialHeaderSupportIsSupportedBelow(new LineSeg(left[lowElement], right[lowElement]), horizontals))
                        {
                            // Get the endpoints of the support connection, but don't let them stick below the header bottom
                            FPoint supportStart = new FPoint(x - origin.X, Math.Max(hdrBtm, right[lowElement].Y) - origin.Y);
                            FPoint supportEnd = new FPoint(x - origin.X, Math.Min(hdrTop, right[highElement].Y) - origin.Y);

                            // A connection area of 0 keeps king supports out of the merge in
                            // SortAndCombineHeaderSupports, which requires a positive area.
                            IMemberConnection kingSupport = MemberConnectionFactory.CreateNoBearingMemberConnection(supportStart, supportEnd, 0, Engineering.MemberRole.Supporting, Engineering.MemberProblemType.HeaderToHeader);
                            kingSupport.ConnectingEntityName = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.KingStud);
                            kingSupport.HangerCondition = true;
                            if (atStart)
                            {
                                // The list is already sorted, so the start king goes first and the
                                // end king goes last.
                                supports.Insert(0, kingSupport); // Keep it in increasing X location order
                            }
                            else
                            {
                                supports.Add(kingSupport);
                            }
                        }
                    }
                }
            }
        }

        // Sorts the supports, then merges neighbours that share a connecting name, start within an
        // inch plus tolerance of the previous end, and both have a positive area. It then reports
        // which ends of the header still lack a support.
        private void SortAndCombineHeaderSupports(List<IMemberConnection> supports, float width, out bool considerKingAtStart, out bool considerKingAtEnd)
        {
            // Sort supports from left to right
            supports.Sort(new HeaderSupportSorter());

            // Consolidate any connections that share a point on the header
            for (int i = 0; i < supports.Count - 1; i++)
            {
                IMemberConnection brace1 = supports[i];
                IMemberConnection brace2 = supports[i + 1];
                FPoint endpt1 = brace1.GetEndPoint();
                FPoint stpt2 = brace2.GetBegPoint();

                // Example: two "Header" trimmer supports at 0 to 1.5 and 1.5 to 3, each with area
                // 5.25, become one support from 0 to 3 with area 10.5.
                if (brace1.ConnectingEntityName == brace2.ConnectingEntityName && stpt2.X < endpt1.X + Units.TolInchToInternal + Units.ToleranceDistance
                    && brace1.ConnectionArea > 0 && brace2.ConnectionArea > 0)
                {
                    FPoint endpt2 = brace2.GetEndPoint();

                    // When the second support ends inside the first, it is removed and its area is
                    // not added.
                    supports.RemoveAt(i + 1);
                    if (endpt2.X > endpt1.X)
                    {
                        brace1.SetEndPoint(endpt2);
                        brace1.ConnectionArea += brace2.ConnectionArea; // connection area is provided by the connection from above
                    }
                    // Steps back so the merged support is compared with the next one as well; at
                    // i=0 this goes to -1 and the loop's increment brings it back to 0.
                    i--;
                }
            }

            if (supports.Count > 0)
            {
                // Check for supports at edges
                float firstCenter = supports[0].GetBegPoint().X;
                // The first support's begin X and the last one's end X are measured from the
                // header's left edge.
                float lastCenter = supports[supports.Count - 1].GetEndPoint().X;
    
                // A gap of more than an inch at either end makes that end a king stud candidate.
                // With a width of 48 and supports at 0 to 3 and 45 to 48, neither end qualifies;
                // with no supports, both do.
                considerKingAtStart = firstCenter > Units.TolInchToInternal;
                considerKingAtEnd = (width - lastCenter) > Units.TolInchToInternal;
            }
            else
            {
                considerKingAtStart = true;
                considerKingAtEnd = true;
            }
        }

        // These member end should either be on the header bottom, or above a header below,
        // or half-stick or hanger on the end of a top-plate piece below the header
        private bool PotentialHeaderSupportIsSupportedBelow(LineSeg potentialSupportBtmSeg, EntityCollection horizontalMembers)
        {
            // Check for member below
            foreach (IWoodWallMember nmemb in horizontalMembers)
            {
                // A member counts as carried when the midpoint of its bottom edge lies inside a
                // remaining horizontal member's polygon, tolerance included.
                if (nmemb.Poly.IsPointInside(potentialSupportBtmSeg.MidPoint, true, Units.ToleranceDistance))
                {
                    return true;
                }
            }
            // Otherwise it counts as carried when the wall height reported by HeightAtLoc over its
            // X span reaches the average Y of its bottom edge within tolerance.
            IWoodWall wall = ParentWall as IWoodWall;
            if (wall != null)
            {
                // Check to see if there is a half stick or hanger on top of wall bottom
                float wallHeight = wall.HeightAtLoc(false, potentialSupportBtmSeg.StartPoint.X, potentialSupportBtmSeg.EndPoint.X);
                float supportHeight = (potentialSupportBtmSeg.StartPoint.Y + potentialSupportBtmSeg.EndPoint.Y) / 2;
                if (wallHeight > supportHeight - Units.ToleranceDistance)
                {
                    return true;
                }
            }

            return false;
        }

        private void AddSupportFromNotchedOpeningStud(List<IMemberConnection> supports, LineSeg headerSeg, EntityCollection verticals, EntityCollection horizontals, FPoint headerOrigin)
        {
            float hdrBtm = headerSeg.StartPoint.Y;
            // The header X range is widened by tolerance on both sides; the header bottom Y comes
            // from the segment's start point.
            float headerMinX = Math.Min(headerSeg[0].X, headerSeg[1].X) - Units.ToleranceDistance;
            float headerMaxX = Math.Max(headerSeg[0].X, headerSeg[1].X) + Units.ToleranceDistance;

            // Look for eligible notched opening studs in wall
            foreach (IWoodWallMember verticalMember in verticals)
            {
                // Only notched opening studs and cripple strongbacks that belong to an opening
                // assembly and rise above the header bottom are considered.
                if (verticalMember.Type == Member.MemberType.NotchedOpeningStud ||
                    verticalMember.Type == Member.MemberType.CrippleStrongBack)
                {
                    // Make sure the top is a bit higher than the header bottom, to avoid roundoff error
                    if (verticalMember.ParentComponent is IOpeningAssembly && verticalMember.TopHeight > hdrBtm + Units.ToleranceDistance)
                    {
                        // Get line segments on the left and right side of the vertical, in order from low X to high X
                        LineSeg verticalLeftSeg = verticalMember.LeftSegment;
                        LineSeg verticalRightSeg = verticalMember.RightSegment;
                        // The sides are swapped only when the left one lies at a larger X; unlike
                        // the trimmer code, their ends are not reversed.
                        if (verticalLeftSeg[0].X > verticalMember.RightSegment[0].X)
                        {
                            verticalLeftSeg = verticalMember.RightSegment;
                            verticalRightSeg = verticalMember.LeftSegment;
                        }

                        // Choose lowest elements
                        FPoint leftEnd = (verticalLeftSeg[0].Y < verticalLeftSeg[1].Y) ? verticalLeftSeg[0] : verticalLeftSeg[1];
                        // The lowest end of each side gives the support's X range, and both X
                        // values must lie inside the widened header range.
                        FPoint rightEnd = (verticalRightSeg[0].Y < verticalRightSeg[1].Y) ? verticalRightSeg[0] : verticalRightSeg[1];

                        float gpStart = leftEnd.X;
                        float gpEnd = rightEnd.X;

                        if ((gpStart > headerMinX && gpStart < headerMaxX) && (gpEnd > headerMinX && gpEnd < headerMaxX) && PotentialHeaderSupportIsSupportedBelow(new LineSeg(leftEnd, rightEnd), horizontals))
                        {
                            // Get the endpoints of the support connection, but don't let them stick below the header bottom
                            FPoint supportStart = new FPoint(leftEnd.X, hdrBtm) - headerOrigin;
                            FPoint supportEnd = new FPoint(rightEnd.X, hdrBtm) - headerOrigin;

                            HeaderPolygonHelper header = new HeaderPolygonHelper(this);

                            PolygonN headerPoly = header.PlanPoly;
                            PolygonN memberPoly = verticalMember.LocalPlanPolygon;
                            // The width is the overlap of the header and member plan polygons
                            // across the wall. A header spanning 0 to 5.25 and a member spanning 0
                            // to 3.5 give 3.5, and the area is that width times the stud's X span.
                            float width = Math.Min(headerPoly.Top(), memberPoly.Top()) - Math.Max(headerPoly.Bottom(), memberPoly.Bottom());

                            // No support is added when the plan polygons do not overlap by more
                            // than tolerance.
                            if (width > Units.ToleranceDistance)
                            {
                                // support from header member must have the area of the header
                                IMemberConnection notchedOpeningStudSupport = MemberConnectionFactory.CreateNoBearingMemberConnection(supportStart, supportEnd, width * (gpEnd - gpStart), Engineering.MemberRole.Supporting, Engineering.MemberProblemType.HeaderToHeader);
                                notchedOpeningStudSupport.ConnectingEntityName = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Header);
                                supports.Add(notchedOpeningStudSupport);
                            }
                        }    
                    }
                }
            }
        }

        private bool CanAddSupportToHeaderFromNotchedOpeningStud(List<IMemberConnection> supports, LineSegArray headerSupportSegments)
        {
            // must meet these criteria
            if (Enumerable.Count(supports) == 1 &&
                WallDesignEngineUtility.EngineExists && headerSupportSegments.Count == 1 && ParentWoodWall.ContainsExtendedHeaderSurface)
            {
                // Applies only when there is exactly one support, a design engine exists, no rungs
                // were found (one support line), and the wall has an extended header surface.
                IWall wall = (IWall)ParentWoodWall;
                float wallStartX = wall.LocalStartX - Units.ToleranceDistance;
                float wallEndX = wall.LocalEndX + Units.ToleranceDistance;

                float headerSupportSegStartX = headerSupportSegments[0].StartPoint.X;
                float headerSupportSegEndX = headerSupportSegments[0].EndPoint.X;

                float headerSupportStartX = supports[0].GetBegPoint().X;
                float headerSupportEndX = supports[0].GetEndPoint().X;

                // The single support must be a point (begin X equals end X, as with a king stud)
                // strictly inside the wall's X range, while the header's support line runs past
                // the wall start or the wall end.
                return headerSupportStartX.IsEqual(headerSupportEndX, Units.ToleranceDistance) &&
                       headerSupportStartX > wallStartX && headerSupportStartX < wallEndX &&
                       (headerSupportSegStartX < wallStartX || headerSupportSegEndX > wallEndX);
            }

            return false;
        }

        internal class HeaderSupportSorter : IComparer<IMemberConnection>
        {
            #region IComparer<IMemberConnection> Members

            /// <summary>
            /// Compares by begin X and breaks ties by midpoint X. For two supports both starting at
            /// 0 and ending at 0 and 3, the zero-length one sorts first. A null on either side
            /// compares as equal.
            /// </summary>
            public int Compare(IMemberConnection obj1, IMemberConnection obj2)
            {
                int compare = 0;
                if ((null != obj1) && (null != obj2))
                {
                    compare = obj1.GetBegPoint().X.CompareTo(obj2.GetBegPoint().X);
                    if (compare == 0)
                    {
                        float obja = (obj1.GetBegPoint().X + obj1.GetEndPoint().X) * 0.5f;
                        float objb = (obj2.GetBegPoint().X + obj2.GetEndPoint().X) * 0.5f;
                        compare = obja.CompareTo(objb);
                    }
                }
                return compare;
            }

            #endregion
        }

        #endregion Member Connection Solids
        // Created on first access through MPHorizontal and reset to null by the copy constructor.
        private IMemberProblemHorizontalSolid memberProb = null;

        public override IMemberProblem MemberProblem
        {
            get
            {
                return (IMemberProblem) MPHorizontal;

            }
        }

        public IMemberProblemHorizontalSolid MPHorizontal
        {
            get
            {
                // The factory result is cast with as; if it is not a horizontal solid problem, the
                // field stays null and the next access tries again.
                if (memberProb == null)
                {
                    memberProb = CreateMemberProblem();
                }
                return memberProb;
            }
        }

        private IMemberProblemHorizontalSolid CreateMemberProblem()
        {
            IMemberProblemHorizontalSolid mph = MemberProblemFactory.CreateMemberProblemInstance(this) as IMemberProblemHorizontalSolid;
            InitializeMemberProblem(mph);

            return mph;
        }

        public override void HandleMemberProblemReset()
        {
            // InitializeMemberProblem does no work, so this call only makes sure the problem
            // exists.
            InitializeMemberProblem(MPHorizontal);
        }

        private void InitializeMemberProblem(IMemberProblemHorizontalSolid memberProblem)
        {
        }

        // Another name for DesignMaterial; reads and writes go straight through.
        public DesignMaterialSelection SolidDesignMaterial
        {
            get
            {
                return DesignMaterial;
            }
            set
            {
                DesignMaterial = value;
            }
        }

        // Without HeaderInformation the problem type is NotSet.
        public override MemberProblemType MemberProblemType
        {
            get
            {
                if (this.HeaderInformation != null)
                {
                    return this.HeaderInformation.HeaderProblemType;
                }
                return MemberProblemType.NotSet;
              }
        }

        // Sets the member problem's 2D polygon and the point and angle that convert its local
        // frame to global coordinates.
        public void SetupMemberProblem2DInfo()
        {
            if (this.HeaderInformation != null)
                MPHorizontal.Center2DPoly = HeaderInformation.HeaderCenter2DPoly;

            PolygonN headerPoly = PlanPolygon;
            if (headerPoly != null && headerPoly.Points.Count() == 4)
            {
                IStructural str = ParentWall as IStructural;
                if (str != null)
                {
                    LineSeg3D refSegment = str.ReferenceEdge;
                    // The angle of the parent wall's reference edge gives the header's direction
                    // in plan.
                    float angle = (float)refSegment.StartPoint.Point2D().Angle(refSegment.EndPoint.Point2D());
                    // Half the header's longest plan side, used to step from the plan centre back
                    // to the header's start end.
                    float amt = (float)headerPoly.Side(headerPoly.iIndexStartOfLongestSide()).Length() / 2f;
                    float diffX = -1f * amt * (float)Math.Cos(angle);
                    float diffY = -1f * amt * (float)Math.Sin(angle);

                    // Example: centre (100,50), longest side 48 and angle 0 give the point
                    // (76,50). That point is placed at TopHeight and paired with the negated wall
                    // angle.
                    FPoint converted = headerPoly.Centre();;

                    float topHeight = TopHeight;
                        MPHorizontal.SetConversionInfo(new Point3D(converted.X + diffX, converted.Y + diffY, topHeight) /* "Global Bottom"*/, -1.0f * angle);
                }
            }
        }


        private float GetTopHeight(bool globalHeight)
        {
            // The top comes from the associated polygon; only a CommonWall parent adds its level
            // height, and only when the global height is asked for.
            float height = this.AssociatedEntityPolygon.Top();
            float offset = ((ParentWall as CommonWall != null) ? ((CommonWall)ParentWall).LevelHeight : 0.0f);

            return globalHeight ? height + offset : height;
        }

        public HorizontalSolidInformation HorizontalSolidInfo
        {
            get
            {
                // since we may not have any real info there, return a default instance...to avoid possibly null exceptions. . .
                return HorizontalSolidInformation.DefaultInstance;
            }
        }

        public bool HasTaperedEnd
        {
            get { return false; }
        }

        public EndCutCondition StartEndCutCondition
        {
            get { return EndCutCondition.None; }
        }
        public EndCutCondition EndEndCutCondition
        {
            get { return EndCutCondition.None; }
        }
        public EndCutDetail StartEndCutDetail
        {
            get
            {
                // Both end cut details are built fresh on each access with zero angle, preload and
                // custom cut length, matching the None end cut conditions above.
                float preload = 0.0f;
                float angle = 0.0f;
                float customCutLength = 0.0f;
                return StructureMemberDesignExtensions.New_EndCutDetail(this, angle, preload, customCutLength);
            }
        }
        public EndCutDetail EndEndCutDetail
        {
            get
            {
                float preload = 0.0f;
                float angle = 0.0f;
                float customCutLength = 0.0f;
                return StructureMemberDesignExtensions.New_EndCutDetail(this, angle, preload, customCutLength);
            }
        }
        public List<EndCutDetail> StartEndCutDetails
        {
            // Each list holds a single detail for its end.
            get { return new List<EndCutDetail> { StartEndCutDetail }; }
        }
        public List<EndCutDetail> EndEndCutDetails
        {
            get { return new List<EndCutDetail> { EndEndCutDetail }; }
        }

        DesignEngineMemberType IExposesMemberProblemSolid.DesignEngineMemberType
        {
            get { return Lormenix.Design.DesignEngineMemberType.WallHeader; }
        }

        // The fastener, fastener manufacturer and usage category are read from HeaderInformation,
        // which must be set.
        public PreferredFastener PreferredFastener
        {
            get { return HeaderInformation.Fastener; }
        }

        public PreferredManufacturer PreferredFastenerManufacturer
        {
            get { return HeaderInformation.FastenerManufacturer; }
        }

        // The service level is fixed at dry use.
        public ServiceLevel ServiceLevel
        {
            get { return ServiceLevel.DryUse; }
        }

        public UsageCategory UsageCategory
        {
            get { return HeaderInformation.UsageCategory; }
        }

        #region bearing stackability

        // The header gives no stacking heights in plan: z stays 0 and both methods report false.
        public bool TopHeightPlanPoint(FPoint pt, bool useAlternateContactSurface, out float z)
        {
            z = 0;
            return false;
        }

        public bool BottomHeightPlanPoint(FPoint pt, bool useAlternateContactSurface, out float z)
        {
            z = 0;
            return false;
        }

        #endregion bearing stackability
        public bool OverrideDesign
        {
            get
            {
                return DesignMaterial.OverrideDesign;
            }
        }

        // Needs HeaderInformation to be set; the bracing properties below read through it.
        private Daldaren.Shared.DisplayProperties.HeaderProperties HeaderProperties
        {
            get
            {
                return HeaderInformation.HeaderProperties;
            }
        }
        public bool UseCustomMemberBracing
        {
            get
            {
                return HeaderProperties.CustomMemberBracingProperties.UseCustomBracing;
            }
        }

        // The top and bottom unbraced lengths use the stored value when the selection is
        // SpecifyInInches; otherwise CustomMemberBracingUtilities computes the length for the
        // chosen option.
        public float UnbracedTopLength { get { return HeaderProperties.CustomMemberBracingProperties.TopBracingSelection == CustomBracingOptions.SpecifyInInches ? HeaderProperties.CustomMemberBracingProperties.TopUnbracedLength : CustomMemberBracingUtilities.GetUnbracedLength(this, HeaderProperties.CustomMemberBracingProperties.TopBracingSelection); } }
        public float UnbracedBottomLength { get { return HeaderProperties.CustomMemberBracingProperties.BottomBracingSelection == CustomBracingOptions.SpecifyInInches ? HeaderProperties.CustomMemberBracingProperties.BottomUnbracedLength : CustomMemberBracingUtilities.GetUnbracedLength(this, HeaderProperties.CustomMemberBracingProperties.BottomBracingSelection); } }

        public override void RunPDSChecks(IStructureCheckSettings structureSettings)
        {
            // A header that is not fully supported gets a check requiring two bearings of at least
            // the minimum full-support length.
            if (!MPHorizontal.MemberFullySupported())
            {
                MemberProblem.BearingCountCheck(2, DefaultConstants.StructureChecks.MinimumBearingLengthForFullSupport);
            }

            // A header whose top corners leave the wall elevation cannot sit below this kind of outer plate
            if (!ApplicationConfiguration.IsCurrentConfiguration(Configuration.Estimating) &&
                ((PlateProperties)ParentWoodWall.Properties.TopPlateProps).OuterPlateProps.Type == OuterPlateProperties.OPType.Attached)
            {
                // The header's top corners are clipped to the wall's X range, so overhangs past
                // the wall ends are not tested.
                PolygonN wallPoly = ((ISimpleWall)ParentWoodWall).GetWallElevPolygon(0);
                PolygonN headerPoly = ElevationPoly;
                float left = Math.Max(headerPoly.Left(), wallPoly.Left());
                float right = Math.Min(headerPoly.Right(), wallPoly.Right());
                float top = headerPoly.Top();
                // Example: with a wall top at 96 and a header top at 97, the corners fall outside
                // the wall polygon and the message is added.
                if (!wallPoly.IsPointInside(new FPoint(left, top)) || !wallPoly.IsPointInside(new FPoint(right, top)))
                {
                    AddMessage(MessageFactory.CreateMessage((MessageType)InternalMessageType.Create(MessageTypeID.HeaderAboveTopPlate)));
                }
            }
        }

        #region Line Segments

        /// <summary>
        /// Property ReferenceSegment supports the defining line segment of this entity
        /// </summary>
        protected virtual LineSeg ReferenceSegment
        {
            get
            {
                // Uses the long sides of all wood wall members, not just trims, and returns the
                // lowest side with X increasing; it is null when the header has no members.
                return GetBottomSegment(false);
            }
        }

        protected LineSeg PlanReferenceSegment
        {
            get
            {
                // Without a parent wall, the elevation segment is returned unchanged.
                LineSeg segment = ReferenceSegment;
                if (ParentWall != null && segment != null)
                {
                    float level = 0;
                    // trans: transform from wall elevation to the wall
                    // Use the movement portion of the transformer to avoid flip of the perpendicular direction
                    LineSeg3D refRef = new LineSeg3D(new Point3D(segment[0].X, level, segment[0].Y), new Point3D(segment[1].X, level, segment[1].Y));
                    // Each elevation point (x, y) becomes (x, 0, y) before the move, so the
                    // elevation height sits in Z and is dropped by Point2D. For example, (24, 80)
                    // maps to a plan point from x=24 along the wall.
                    segment = new LineSeg(((IElevationViewCommonWall)ParentWall).PlanViewTransformer.Move(refRef[0]).Point2D(), ((IElevationViewCommonWall)ParentWall).PlanViewTransformer.Move(refRef[1]).Point2D());
                }
                return segment;
            }
        }

        #endregion Line Segments
        
        #region Local Polygons
        /// <summary>
        /// Method ClearCachedPolygons clears out cached polygon data
        /// to force a recalculation of the polygon data
        /// </summary>
        public void ClearCachedPolygons()
        {
            // Only the plan polygon is cached; ElevationPoly is rebuilt on every access anyway.
            planPoly = null;
        }
        #endregion Local Polygons

        #region Polygons

        // Not serialized, so it is rebuilt after loading on the first PlanPoly access.
        [NonSerialized]
        private PolygonN planPoly = null;
        
        protected PolygonN PlanPoly
        {
            get 
            {
                if (planPoly == null)
                {
                    // The polygon is built in the header's local frame by HeaderPolygonHelper and
                    // moved into the wall's plan position when a wall exists.
                    HeaderPolygonHelper liteHeader = new HeaderPolygonHelper(this);
                    planPoly = liteHeader.PlanPoly;
                    if (ParentWall != null)
                    {
                        planPoly = ((IElevationViewCommonWall)ParentWall).PlanViewTransformer.Move(planPoly);  // we don't want to invert for degenerate situations
                    }
                }
                
                    
                return planPoly;
            }
        }

        public PolygonN ElevationPoly
        {
            get
            {
                // A new polygon is built from HeaderInformation.HeaderPoly on each access, so
                // HeaderInformation must be set.
                PolygonN poly =new PolygonN(this.HeaderInformation.HeaderPoly);

                if(this.ParentWall != null)
                {
                    // For walls drawn from the right end the polygon is mirrored, matching how the
                    // wall appears in elevation.
                    if (((IElevationViewCommonWall)this.ParentWall).StartsAtRightEnd)
                    {
                        // Mirror the polygon in global coordinates (not local)
                        poly = ((IElevationViewCommonWall)this.ParentWall).MirrorElevation(poly);
                    }
                }

                return poly;
            }
        }

        #endregion Polygons

        #region Participant

        private LineSeg GetBottomSegment(bool limitToHeaderMembers)
        {
            // Use segments that aren't already along the bottom, to be more precise and robust
            LineEq bottomLeft = null;
            LineSeg bottom = null;
            foreach (IWoodWallMember memb in Entities.Filter(false, typeof(IWoodWallMember)))
            {
                // When limitToHeaderMembers is set, only trim members compete for the bottom.
                if (!limitToHeaderMembers || memb.Type == Member.MemberType.Trim)
                {
                    for (int side = 0; side < 2; side++)
                    {
                        LineEq line = (side == 0) ? memb.LeftLine : memb.RightLine;
                        // Mirror image of the top search in
                        // CreateSubassemblyTemplateHeaderAssembly: the smallest Y intercept wins,
                        // and for a vertical current line the larger X intercept wins. Sides at
                        // y=80 and y=91.25 give the y=80 side.
                        if ((null == bottomLeft) || (Math.Abs(bottomLeft.B) > 0 ? (-line.C / line.B < -bottomLeft.C / bottomLeft.B) : (-line.C / line.A > -bottomLeft.C / bottomLeft.A))) //seeking lowest Y intercept
                        {
                            bottom = new LineSeg((side == 0) ? memb.LeftSegment : memb.RightSegment);
                            bottomLeft = line;
                        }
                    }
                }
            }
            // The result runs from lower X to higher X, which EndPoint and HitTest rely on.
            if ((bottom != null) && bottom[0].X > bottom[1].X)
                bottom.SwapEnds();
            return bottom;
        }

        #region HitTesting

        public virtual float HitTest(ref HitTestDetail detail)
        {
            // assume no hit until found
            float rc = float.MaxValue;

            // If the point is inside the polygon(s), this is a hit
            if (detail.ViewType == ViewType.Elevation || detail.ViewType == ViewType.Plan)
            {
                // Only a hit closer than the best one so far updates the segment and end details.
                float oldbest = detail.ClosestDistance;
                // The hit distance comes from the primitives last drawn for this header.
                rc = base.HitTestLastDrawnPrimitiveBuffer(ref detail);
                if (rc < oldbest)
                {
                    // Determine which end was closest
                    FPoint pt = detail.RequestedSelectionPoint;    // representation of cursor
                    LineSeg lineRef;                           // model form of the cursor
                    if (detail.ViewType == ViewType.Elevation)
                    {
                        // ReferenceSegment is in unmirrored model coordinates, so for right-start
                        // walls the cursor is mirrored before the ends are compared.
                        lineRef = ReferenceSegment;
                        if (ParentWall != null && ((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
                        {
                            pt = ((IElevationViewCommonWall)ParentWall).MirrorElevation(pt);
                        }
                        // Create the entity segment reference, since the segments exist in the true geometry
                        int pathSide;
                        // The side index comes from the displayed elevation polygon, using the
                        // midpoint of the selected segment.
                        ElevationPoly.ClosestSideToPoint(detail.ClosestSelectedSegment.MidPoint.Point2D(), out pathSide);
                        detail.ClosestEntitySegment = new EntitySegment(this, detail.ClosestTypeMask.LocalMask(), pathSide, detail.ViewType);
                    }
                    else  // Plan
                    {
                        // In plan view the ends are compared against the plan reference segment,
                        // and the closest segment is set up from PlanPoly.
                        lineRef = PlanReferenceSegment;
                        // Create the entity segment reference, since the segments exist in true geometry
                        detail.SetUpClosestSegment(this, this.GetMemberSwitchMask(detail.ViewType), PlanPoly);

                    }
                    // On a tie the end point wins.
                    if (lineRef[0].DistanceSq(pt) < lineRef[1].DistanceSq(pt))
                        detail.ClosestEnd = HitTestDetail.End.Start;
                    else
                        detail.ClosestEnd = HitTestDetail.End.End;
                }
            }
            return rc;
        }

        public virtual LineSeg3D LineSegment(EntitySegment entitySegment)
        {
            Daldaren.Geometry.PolygonN poly;
            // An elevation segment reference resolves against ElevationPoly; any other view
            // resolves against PlanPoly.
            if (entitySegment.ViewType == ViewType.Elevation)
            {
                poly = this.ElevationPoly;
            }
            else
            {
                poly = this.PlanPoly;
            }
            // Return its proxy representative line segment
            return entitySegment.LineSegment(poly);
        }
        public virtual bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            return false;
        }

        public virtual bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return false;
        }
        #endregion

        #region Selectable

        public override Daldaren.Shared.DisplayProperties.SelectionFilter SelectionCategory
        {
            get
            {
                return SelectionFilter.Header;
            }
        }

        #endregion

        #region Takeoff

        public string GetMaterialTypeName()
        {
            return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.Material) + ": " + EntityTypeName;
        }

        // Children whose type name is also "Header" take the new material first; then the header's
        // design material is rebuilt under the wall-header category using the replacement's
        // instance material. Without HeaderInformation only the children change.
        public void ReplaceMaterial(Daldaren.Materials.MaterialSelectionBase replacementMaterial)
        {
            foreach (ISearchAndReplaceEntity entity in Entities.Filter(false, typeof(ISearchAndReplaceEntity)))
            {
                if (entity.EntityTypeName == this.EntityTypeName)
                {
                    entity.ReplaceMaterial(replacementMaterial);
                }
            }

            if(HeaderInformation != null)
            {
                HeaderInformation.DesignMaterialForHeader = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers_Header, HeaderInformation.DesignMaterialForHeader, replacementMaterial.SelectedInstanceMaterial);
            }
        }

        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, Daldaren.ServiceInterfaces.DrawingBufferArgs args)
        {
            DrawingBuffer buffer = new DrawingBuffer();
            // The engineering elevation drawing is used only while the elevation view is open for
            // a designable header; every other case uses the base drawing.
            if (isHeaderInElevationEngineering && viewType == ViewType.Elevation)
            {
                DrawingBuffer memberBuffer = new DrawingBuffer();
                GroupPrimitive gp = new GroupPrimitive(this.EntityName, this.ID);

                // All members were drawn up for the simple wall
                if (viewType == ViewType.Elevation)
                    gp.VisibilityType |= Primitive.VisibilityCheckType.SelectabilityLimited;

                // The members are drawn in wall elevation coordinates and grouped before being
                // moved.
                AddMemberPrimitives(ref gp, viewType, args);

                memberBuffer.Add(gp);

                Transform translateMembersForAssemblyLocation = new Transform();
                // Shifts the members so the header's left edge sits at X=0; a left edge at 120
                // moves everything 120 to the left.
                translateMembersForAssemblyLocation.Translate(new FPoint(-ElevationPoly.Left(), 0));
                gp.GeometricTransform(translateMembersForAssemblyLocation);

                // The elevation entities are added after the shift, so they are drawn in their own
                // header-local coordinates and are not moved again.
                DrawElevationViewEntityPrimitives(gp, args);

                gp.SetMaskFromPrimitives();
                buffer.Add(gp);
            }
            else
            {
                buffer = base.GetDrawingBuffer(viewType, args);
            }

            return buffer;
        }

        protected override void AddMemberPrimitives(ref GroupPrimitive gp, ViewType viewType, Daldaren.ServiceInterfaces.DrawingBufferArgs args)
        {
            // Plan, elevation and other non-model views use the base drawing, and so do headers
            // without a wall or component and the plate editor mode. Because this branch returns,
            // the loop at the end runs only for model and render views.
            if (!(viewType == ViewType.Model || viewType == ViewType.RenderModel) || this.ParentWallComponent == null || this.ParentWall == null || ApplicationModeSettings.IsInputModeValid(StructureInputMode.PlateEditor))
            {
                base.AddMemberPrimitives(ref gp, viewType, args);
                if (viewType == ViewType.Plan)
                {
                    gp.DrawOrderHint = Primitive.DrawingOrderHint.OnWallImmediatelyAfterWall;
                    // An analysis issue icon is placed at the plan centre when the header holds
                    // any CommonWallMember.
                    if (ProgramSettings.ViewProperties.DrawAnalysisIssueIcon && this.InternalEntities.GetAllEntitiesOfType(typeof(CommonWallMember), false).Count > 0)
                    {
                        Daldaren.Shared.Mask swMask = ((IWallComponent)(this.ParentWallComponent)).GetSwitchMask(viewType);
                        gp.Primitives.Add(AnalysisIssueIcon.Draw(swMask, this.PlanPolygon.Centre(), this));
                    }
                }
                return;
            }
            else
            {
                // 3D render models or models
                ((IWallComponent)(this.ParentWallComponent)).GetColorMask(viewType);
                // In model views each WoodWallMember adds its own 3D primitives.
                foreach (IEntity entity in Entities.Filter(false, typeof(WoodWallMember)))
                {
                    ((WoodWallMember)entity).Add3DDrawingPrimitives(ref gp);
                }

                //combine masks
                if (gp.Primitives.Count > 0)
                {
                    // The group mask is the union of its primitives' masks; the wall then
                    // transforms the member primitives.
                    foreach (Primitive p in gp.Primitives)
                        gp.Mask |= p.Mask;
                    ParentWall.TransformMemberPrimitives(viewType, gp);
                }
            }

            //add anything that does not derive from wood wall member..such as char art wall member
            foreach (var item in InternalEntities.Filter<ServiceInterfaces.IDraw>(false, typeof(ServiceInterfaces.IDraw)))
            {
                // Other drawable children, labels excepted, are added after the wall transform has
                // run on the group. Each one records its buffer only when that buffer is not
                // empty.
                if (!(item is WoodWallMember) && !(item is ILabel))
                {
                    DrawingBuffer b = item.GetDrawingBuffer(viewType, args);
                    if (b.Count > 0)
                    {
                        gp.Primitives.AddRange(b);
                        item.LastDrawnPrimitives.SetBuffer(viewType, b);
                    }
                }
            }
        }

        public override ViewType ViewsNotValidForDrawing
        {
            get
            {
                // Load view is never drawn, and elevation is skipped for headers that cannot be
                // designed.
                if (this.IsDesignableMember)
                    return ViewType.Load;
                return ViewType.Load | ViewType.Elevation;
            }
        }

        #endregion Takeoff

        #region IRemovable

        // A header inside a shear component takes its parent with it on delete.
        public override bool RequiresDeletionOfParent()
        {
            return ParentWallComponent is IShearComponent;
        }
        // Removes the label first, then clears the contents, and reports whether removal from the
        // parent container succeeded.
        public bool Delete()
        {
            if (this.Label != null)
            {
                this.EntityRemoved(this.Label);
            }
            Clear();
            bool returnValue = RemoveFromParentContainer();
            return returnValue;
        }

        #endregion IRemovable

        #region IAllowPlacement

        public bool AssignToLevel(BribeLio level)
        {
            // Left here for flexibility
            return false;  // Cannot be assigned a level
        }

        public bool Elevate(float distance)
        {
            // Left here for flexibility
            return false;  // Cannot be elevated
        }

        #endregion IAllowPlacement

        #region Modify handling

        #region ISimpleModify

        // Child members are copied only when the wall is unlocked and the parent component has not
        // been user-modified.
        public IModify Copy()
        {
            return new WoodWallHeader(this);
        }

        #endregion ISimpleModify

        #region IGeometricModifyBase Members

        public bool Cut()
        {
            return false;
        }

        // Applies the transform to each wood wall member and then marks the component
        // user-modified. The result is true whatever the members do.
        public override bool GeometricTransform(Daldaren.Geometry.ITransform transform)
        {
            foreach (IEntity entity in Entities.Filter(false, typeof(IWoodWallMember)))
            {
                ((IWoodWallMember)entity).GeometricTransform(transform);
            }

            HandleUserModification();

            return true;
        }

        #endregion IGeometricModifyBase Members

        #region ILinearModify Members

        // Returns a point only in elevation views; other views get null.
        public FPoint EndPoint(HitTestDetail detail)
        {
            FPoint pt = null;

            LineSeg lineSeg = null;
            if (detail.ViewType == ViewType.Elevation)
            {
                lineSeg = ReferenceSegment; // This line segment must end with highest point being the second point
            }

            if (lineSeg != null)
            {
                if (detail.ClosestEnd == HitTestDetail.End.Start)
                {
                    pt = lineSeg[0];
                }
                else
                {
                    pt = lineSeg[1];
                }

                // The point comes from the unmirrored reference segment and is mirrored for
                // right-start walls to match the displayed header.
                if (detail.ViewType == ViewType.Elevation)
                {
                    if (ParentWall != null && ((IElevationViewCommonWall)ParentWall).StartsAtRightEnd == true)
                    {
                        // The wall as drawing in elevation is mirrored.. hence the headers are mirrored
                        pt = ((IElevationViewCommonWall)ParentWall).MirrorElevation(pt);
                    }
                }
            }
            return pt;
        }

        /// <summary>
        /// This method extends the header. This is only applicable to angled headers. For solid headers this is about the only feasible option for extension.
        /// It doesn't really work unless we have a common header that allows each member projecting to the end to be disconnected.
        /// </summary>
        /// <param name="detail">End of object to be moved</param>
        /// <param name="distance">Distance by which the end is to be moved or extended</param>
        /// <returns></returns>
        public virtual bool ExtendByLength(HitTestDetail detail, float distance)
        {
            // Every wood wall member is extended by the same end and distance; their results are
            // not checked, and the header reports true.
            foreach (IEntity entity in Entities.Filter(false, typeof(IWoodWallMember)))
            {
                ((IWoodWallMember)entity).ExtendByLength(detail, distance);
            }
            HandleUserModification();
            return true;
        }
        public virtual bool ExtendToLine(HitTestDetail detail, HitTestDetail detailToExtendTo)
        {
            // Same pattern as ExtendByLength, extending every member to the target line.
            foreach (IEntity entity in Entities.Filter(false, typeof(IWoodWallMember)))
            {
                ((IWoodWallMember)entity).ExtendToLine(detail, detailToExtendTo);
            }

            HandleUserModification();

            return true;
        }
        // Two-line extension, point moves, splits and edge switches are refused for headers.
        bool ILinearModify.ExtendToTwoLines(HitTestDetail detail, HitTestDetail detailToExtendTo1, HitTestDetail detailToExtendTo2)
        {
            return false;
        }
        bool ILinearModify.GetSideLines(out LineEq side1, out LineEq side2)
        {
            // Not used for 3D work.
            side1 = null;
            side2 = null;
            return false;
        }
        bool ILinearModify.MovePoint(HitTestDetail detail, Daldaren.Geometry.ITransform transform)
        {
            // On simple walls we don't want to move pointes, proud of member for example.
            return false;
        }
        bool ILinearModify.FlipSecondaryEdge()
        {
            return false;
        }
        bool ILinearModify.Split(HitTestDetail detail, float distance)
        {
            return false;
        }
        bool ILinearModify.SwitchEdges()
        {
            return false;
        }
        bool ILinearModify.SplitEqually(int numSegs)
        {
            return false;
        }
        // The linear segment is the elevation bottom segment, with X increasing.
        LineSeg ILinearModify.LinearSegment
        {
            get
            {
                return ReferenceSegment;
            }
        }

        /// <summary>
        /// This options shift the entire header - for solid header this is quite practical.
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="wallStart"></param>
        /// <param name="wallEnd"></param>
        /// <returns></returns>
        public virtual bool Shift(float distance, float wallStart, float wallEnd)
        {
            // The current header X range is the start-most and end-most X of the header's regions.
            Extents(out float shiftStart, out float shiftEnd);
            
            float newShiftStart = shiftStart + distance;
            float newShiftEnd = shiftEnd + distance;

            // A shift that puts the header fully before the wall start or fully past the wall end,
            // or within a sixteenth inch of either, snaps it to the nearer wall end instead.
            // Example: wall 0 to 144, header 10 to 58, distance -60 gives a new end of -2, so it
            // snaps to the start by moving -10 to 0 to 48.
            if (newShiftEnd < wallStart || Math.Abs(newShiftEnd - wallStart) < (Units.TolSixteenthInchToInternal - Units.ToleranceDistance) || 
                newShiftStart > wallEnd || Math.Abs(newShiftStart - wallEnd) < (Units.TolSixteenthInchToInternal - Units.ToleranceDistance))
            {
                // Snapping to the start is chosen when the shifted start falls before the wall
                // start; otherwise the header snaps to the end.
                WallInputEnd gotoEnd = newShiftStart < wallStart ? WallInputEnd.StartSide : WallInputEnd.EndSide;
                UpdateLocationToEndOfWall(gotoEnd, wallStart, wallEnd);
                return true;
            }

            // Only children that implement IShiftInWall move; the component is then marked
            // user-modified.
            foreach (IEntity entity in Entities.Filter(false, typeof(IShiftInWall)))
            {
                ((IShiftInWall)entity).Shift(distance, wallStart, wallEnd);
            }
            HandleUserModification();
            return true;
        }

        // Shifting is allowed in every view except elevation.
        bool IShiftInSimpleWall.ShiftEnabled(ViewType viewType)
        {
            return viewType != ViewType.Elevation; // One can't move a header in elevation - silly
        }


        // value added methods
        public void Extents(out float start, out float end)
        {
            // The X range comes from the header's local regions.
            Daldaren.Woodwall.Utilities.Region2DCollection headerLocalRegion = Regions;
            start = headerLocalRegion.StartMostX;
            end = headerLocalRegion.EndMostX;
        }

        #endregion ILinearModify  Members

        #region is partially behiond support IsPartiallyOutsideWall
        // Headers may be moved partly outside the wall.
        public bool CanBePartiallyMovedOutsideWall()
        {
            return true;
        }
        #endregion

        #region NEW Shift to wall end for shift tool
        // Headers always ask for wall boundary validation.
        public bool NeedsValidation
        {
            get { return true; }
        }


        public void UpdateLocationToEndOfWall(WallInputEnd gotoEnd, float wallStartX, float wallEndX)
        {
            float moveDistance = 0;

            float start, end;
            Extents(out start, out end);

            // Works out the distance that aligns the header start with the wall start or its end
            // with the wall end. Any other enum value leaves the distance at 0, but Shift still
            // marks the component modified.
            switch (gotoEnd)
            {
                case WallInputEnd.StartSide:
                    moveDistance = wallStartX - start;
                    break;
                case WallInputEnd.EndSide:
                    moveDistance = wallEndX - end;
                    break;
            }
            // Unbounded wall limits keep the inner Shift from snapping again, so this never loops
            // back.
            this.Shift(moveDistance, float.MinValue, float.MaxValue);
        }

        #endregion NEW Shift to wall end for shift tool

        #endregion Modify handling
        public MaterialLabelTokenTemplateData PopulateMaterialLabelTokenData()
        {
            MaterialLabelTokenTemplateData data = new MaterialLabelTokenTemplateData();

            data.LabelTokenMaterialName = this.DesignMaterial.SelectedMaterialName;

            Daldaren.Shared.DisplayProperties.IDisplayHeaderProperties headerProps = GetDisplayProperties();
            HeaderStylePropertiesBase headerStyle = headerProps.HeaderStyleProps;

            int ply = 0;

            // A "Solid" style uses the header's ply count. A HeaderStyleProperties style sums the
            // plies of its main members, so two main members of 2 plies give "4"; any other style
            // leaves 0.
            if (headerStyle.SettingName == "Solid")
            {
                ply = this.Ply;
            }
            else if (headerStyle is HeaderStyleProperties)
            {
                foreach (HeaderStyleMemberProperties props in (headerStyle as HeaderStyleProperties).GetMemberCrossSections(this.ParentWall.Thickness, headerProps.HeaderMaterial, headerProps.HeaderFillerMaterial, headerProps.HeaderFillerMaterial, headerProps.HeaderCapMaterial, headerProps.HeaderSillMaterial, FacilityAccessor.FacilityID).Keys)
                {
                    if (props.Type == HeaderStyleMemberType.Main)
                    {
                        ply += props.Material.SelectedMaterialPly;
                    }
                }
            }

            data.LabelTokenPly = ply.ToString();

            // Flat design materials get a " Plank" suffix token.
            if (this.DesignMaterial.SelectedDesignMaterial.IsFlat)
            {
                data.LabelTokenPlank = " Plank";
            }

            data.LabelTokenDepthValue = this.Depth;
            data.LabelTokenExactLengthValue = CutLength;
            data.LabelTokenWidthValue = this.DesignMaterial.SelectedDesignMaterial.ContainedMaterial.ActualWidth;

            Daldaren.Materials.IMaterial selectedInstanceMaterial = this.DesignMaterial.SelectedDesignMaterial.ContainedMaterial;

            ProductLabelSettings prodSettings = new ProductLabelSettings();
            data.LabelTokeniLevelProductLabel = prodSettings.ProductPrefix(selectedInstanceMaterial);

            // The length token is the cut length rounded by the job's length rounding settings
            // with a factor of 1.0.
            float selectedInstanceMaterialWidth = ParentWall.ContainingJob.CreatePropertiesType<DisplayLengthRoundingSettings>().Round(this.DesignMaterial, selectedInstanceMaterial, this.CutLength, 1.0f, MaterialData.GetEntityTypeID(this), MaterialData.GetEntityTypeMember(this));
            data.LabelTokenLengthValue = selectedInstanceMaterialWidth;


            // Condition, grade, species and treatment are filled according to the inventory type.
            // For user-defined materials the grade is always set, and the condition only for the
            // rectangle and trapezoid kinds.
            Daldaren.Materials.IInventoryMaterial inventoryMaterial = this.DesignMaterial.SelectedInventoryMaterial;

            if (inventoryMaterial != null)
            {
                if (inventoryMaterial is Daldaren.Materials.IInventoryDimensionLumber)
                {
                    Daldaren.Materials.IInventoryDimensionLumber dim = inventoryMaterial as Daldaren.Materials.IInventoryDimensionLumber;
                    data.LabelTokenCondition = dim.Condition;
                    data.LabelTokenGrade = dim.Grade;
                    data.LabelTokenSpecies = dim.SpeciesShort;
                    data.LabelTokenTreatment = dim.Treatment;
                }
                else if (inventoryMaterial is Daldaren.Materials.IInventoryOddSizeMaterial)
                {
                    Daldaren.Materials.IInventoryOddSizeMaterial odd = inventoryMaterial as Daldaren.Materials.IInventoryOddSizeMaterial;
                    data.LabelTokenCondition = odd.Condition;
                    data.LabelTokenGrade = odd.Grade;
                    data.LabelTokenSpecies = odd.Species;
                    data.LabelTokenTreatment = odd.Treatment;
                }
                else if (inventoryMaterial is Daldaren.Materials.IInventoryUserDefinedMaterial)
                {
                    data.LabelTokenGrade = (inventoryMaterial as Daldaren.Materials.IInventoryUserDefinedMaterial).Grade;
                    if (inventoryMaterial is Daldaren.Materials.IInventoryUserDefinedRectangleMaterial)
                    {
                        Daldaren.Materials.IInventoryUserDefinedRectangleMaterial rec = inventoryMaterial as Daldaren.Materials.IInventoryUserDefinedRectangleMaterial;
                        data.LabelTokenCondition = rec.Condition.ToString();
                    }
                    else if (inventoryMaterial is Daldaren.Materials.IInventoryUserDefinedTrapezoidMaterial)
                    {
                        Daldaren.Materials.IInventoryUserDefinedTrapezoidMaterial trap = inventoryMaterial as Daldaren.Materials.IInventoryUserDefinedTrapezoidMaterial;
                        data.LabelTokenCondition = trap.Condition.ToString();
                    }
                }
            }

            // The series token is set only for rectangular engineered products and is empty
            // otherwise.
            Daldaren.Materials.IRectangularEWP ewp = this.DesignMaterial.SelectedDesignMaterial.ContainedMaterial as Daldaren.Materials.IRectangularEWP;
            if (ewp != null)
            {
                data.LabelTokenMaterialSeries = ewp.Series;
            }
            else
            {
                data.LabelTokenMaterialSeries = string.Empty;
            }

            return data;
        }

        #endregion
        #region certifyMyDesign
        #region SMDE
        public bool ValidData
        {
            get 
            {
                // False when the header's display properties are missing or report invalid data.
                Daldaren.Shared.DisplayProperties.IDisplayHeaderProperties displayProperties = this.HeaderInformation.Header.GetDisplayProperties();
                if (displayProperties != null && displayProperties.ValidData) 
                    return true;
                return false;
            }
        }
        // The deflection limits and ratios below are read straight from the header's display
        // properties on each access.
        public float SpanTotalLoadLimit 
        {
            get { return HeaderInformation.Header.GetDisplayProperties().SpanTotalLoadLimit; }
        }

        public float SpanLiveLoadLOverRatio 
        {
            get { return HeaderInformation.Header.GetDisplayProperties().SpanLiveLoadLOverRatio; }
        }

        public float SpanLiveLoadLimit 
        {
            get { return HeaderInformation.Header.GetDisplayProperties().SpanLiveLoadLimit; }
        }

        public float SpanTotalLoadLOverRatio 
        {
            get { return HeaderInformation.Header.GetDisplayProperties().SpanTotalLoadLOverRatio; }
        }

        public float CantLiveLoadLOverRatio 
        {
            get { return HeaderInformation.Header.GetDisplayProperties().CantLiveLoadLOverRatio; }
        }

        public float CantTotalLoadLOverRatio 
        {
            get { return HeaderInformation.Header.GetDisplayProperties().CantTotalLoadLOverRatio; }
        }

        public LormeNix.Engineering.BuildingCode.ISolidDeflectionProperties ContainedDeflections 
        {
            get { return HeaderInformation.Header.GetDisplayProperties().ContainedDeflections; }
        }

        // The setter ignores its value; the state comes only from the display properties.
        public bool UserAltered
        {
            get { return HeaderInformation.Header.GetDisplayProperties().UserAltered; }
            set { }
        }

        public void RefreshUserAlteredState(LormeNix.Engineering.BuildingCode.ISolidDeflectionProvider provider)
        {
            //nothing here
        }
        #endregion
        #endregion certifyMyDesign
        #endregion Participant

        #region IPlanShiftProvider

        // Eight masks: load-bearing and non-load-bearing, header and wood wall, panel and field.
        System.Collections.Generic.IEnumerable<Daldaren.Shared.Mask> Daldaren.ServiceInterfaces.Estimation.LinearEntity.ILinearEntityEstimate.PossibleEntityMasks
        {
            get
            {
                yield return DrawingMaskCache.loadBearingHeader_Panel;
                yield return DrawingMaskCache.nonLoadBearingHeader_Panel;
                yield return DrawingMaskCache.loadBearingHeader_Field;
                yield return DrawingMaskCache.nonLoadBearingHeader_Field;
                yield return DrawingMaskCache.loadBearingWoodWall_Panel;
                yield return DrawingMaskCache.nonLoadBearingWoodWall_Panel;
                yield return DrawingMaskCache.loadBearingWoodWall_Field;
                yield return DrawingMaskCache.nonLoadBearingWoodWall_Field;
            }
        }

        // Always valid for estimating, with the cut length as its length.
        bool Daldaren.ServiceInterfaces.Estimation.LinearEntity.ILinearEntityEstimate.IsValid
        {
            get { return true; }
        }

        float Daldaren.ServiceInterfaces.Estimation.LinearEntity.ILinearEntityEstimate.Length
        {
            get { return CutLength; }
        }
        #endregion IPlanShiftProvider

        #region UpdateHeaderForFabricationAtNewDepth
        // Does nothing unless the parent is a user-modified OpeningAssembly.
        public void UpdateUserModifiedHeaderMaterial(DesignMaterialSelection newHeaderMaterial)
        {
            if (((this.Parent as OpeningAssembly) != null) && ((OpeningAssembly)this.Parent).UserModified)
            {
                // For each trim member, new properties with the new material are applied, the
                // member is refabricated, and the parent is notified for that member.
                var newMembers = this.Entities.Where(o=> (o as IWoodWallMember) != null && ((o as IWoodWallMember).Type == Member.MemberType.Trim));
                foreach(IWoodWallMember trimmer in newMembers)
                {
                    ((IWallMember)trimmer).Properties = WallMemberProperties.NewInstance(((IWallMember)trimmer).Properties, newHeaderMaterial);
                    ((IWallMember)trimmer).Refabricate();
                    ((OpeningAssembly)this.Parent).EntityChanged(trimmer);
                }
            }
        }
        #endregion
        #region Ply to ply properties (MUST MATCH IMPLEMENTATION IN LINEARWALLCOMPONENTSOLID)

        // Each ply-to-ply value is read from a fresh GetDisplayProperties call, so changes to the
        // display properties show up at once.
        public bool UseJobProperties
        {
            get { return this.GetDisplayProperties().IsDordatixMaterial; }
        }

        public bool ArePlyToPlyPropsUnique
        {
            get { return this.GetDisplayProperties().HeaderPlyToPlyLaminationProperties.IsUnique; }
        }

        public bool DesignPlyToPlyConnections
        {
            get { return this.GetDisplayProperties().HeaderPlyToPlyLaminationProperties.DesignPlyToPlyConnections; }
        }

        public int MaxUniqueSolutions
        {
            get { return this.GetDisplayProperties().HeaderPlyToPlyLaminationProperties.MaxUniqueSolutions; }
        }

        public bool AvoidLaminationAtHangerLocation
        {
            get { return this.GetDisplayProperties().HeaderPlyToPlyLaminationProperties.AvoidLaminationAtHangerLocation; }
        }

        public int MinLaminationLength
        {
            get { return this.GetDisplayProperties().HeaderPlyToPlyLaminationProperties.MinimumLaminationLength; }
        }

        public float UseSameSolutionForLoadsWithin
        {
            get { return this.GetDisplayProperties().HeaderPlyToPlyLaminationProperties.UseSameSolutionForLoadsWithin; }
        }

        public bool AutomaticallyUseScrewsForLargerLoads
        {
            get { return this.GetDisplayProperties().HeaderPlyToPlyLaminationProperties.AutomaticallyUseScrewsForLargeLoad; }
        }

        public bool AutomaticallyUseScrewsForThreeOrMore
        {
            get { return this.GetDisplayProperties().HeaderPlyToPlyLaminationProperties.AutomaticallyUseScrewsForThreeOrMore; }
        }

        public float ForLoadsGreaterThan
        {
            get { return this.GetDisplayProperties().HeaderPlyToPlyLaminationProperties.ForLoadsGreaterThan; }
        }


        // Stores the fastener name taken from this header's design results into the display
        // properties' lamination settings.
        public void SetPlyToPlyFastenerProperty()
        {
            this.GetDisplayProperties().HeaderPlyToPlyLaminationProperties.FastenerName = SolidDesignEngineUtility.GetPlyToPlyFastenerNameFromResults(this);
        }
        #endregion
    }
}
