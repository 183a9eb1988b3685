/*
 * Models an outlooker infill member that the design and engineering code can treat as a roof
 * truss. It builds on OutlookerInfillBase and adds three things: a design data cache created on
 * first use, a child entity collection, and a large set of truss-profile members, most of which
 * return fixed values. Real geometry, supports, loads and bearings go through MemberProblem, which
 * several members cast to the truss member-problem interfaces. Label material is taken first from
 * the inventory material of the first chord design member and otherwise falls back to the base
 * material. Carbon mass is read from the design truss behind the production truss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Xml.XPath;

using Localization = Daldaren.LocalizedStrings;
using Daldaren.Entity.Properties;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.MemberProblem;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Stud;
using Daldaren.Truss;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;
using Daldaren.DesignInterface;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Entity.Pdf;
using Daldaren.Shared.DisplayProperties.Loads;
using Daldaren.EngineeringDatabase;
using Daldaren.ModeledTruss.Interface;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces.Truss;
using System.Runtime.Serialization;
using Daldaren.LocalizedStrings;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;
using System.Drawing.Drawing2D;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Loads;
using Daldaren.Shared.DisplayProperties.Truss;
using Daldaren.ServiceInterfaces.Trusses;

namespace Daldaren.Entity
{
    using Configuration = LormeNix.Settings.Configuration; // a namespace Configuration hides the enum here
    using Localization = Daldaren.LocalizedStrings; // a namespace Daldaren.Localization hides the alias here
    [Serializable]
    internal partial class OutlookerTruss : OutlookerInfillBase, 
        IEntityLabelOutlooker,
        ISupportedModes, ICloneable,
		IEntityID, IEntityParent, 
        IMaterialEntity,
        IRoofSupport,
		IExposesMemberProblemTruss,
        IDesignTag, IDesignStatus,
        IEngErrorsAndWarnings,IParticipateInEngineering,
        IOptionsEntity,
        ITrussProfile,
        ISelectableTruss,
        ISelectable,
        IConditionTag,
        IEntityContainer,
        IBearingUpdateEntity,
        IStructural,
        IModelDataProvider,
        IElevationViewEntityTypable,
        ISupportDrawingNoteVisibility,
        IManagementFieldFramed,
        IElevationProjectedUserLoad,
        IAllowLoad,
        ICarbonStoreMass
	{
        /// <summary>
        /// Marked NonSerialized, so after deserialization this is null and DesignDataCache builds a
        /// fresh, empty cache on first access.
        /// </summary>
        [NonSerialized]
        private TrussDesignDataCache _designDataCache;

        #region Construction, copying, etc.
		/// <summary>
		/// All geometry, supports, notch and heel settings go straight to the base constructor.
		/// Reading DesignDataCache here creates the cache, so every instance built through this
		/// constructor or the copy constructor has the flag set.
		/// </summary>
		public OutlookerTruss(OutlookerInfillEntityProperties props, OutlookerPlane plane, LineEq refLine,
            ILinearStructural startSupport, LineEq startLine, ILinearStructural endSupport, LineEq endLine,
			float notchDepth, float notchWidth, bool isHeelMember, bool isHeelBlock, LineEq overhangLine,
            FabricatedType fabricationType, bool isCantilever = false)
			: base(props, plane, refLine,
			startSupport, startLine, endSupport, endLine, notchDepth, notchWidth, isHeelMember, isHeelBlock, overhangLine,
			fabricationType, isCantilever)
		{
            // when loading jobs, we don't want to set that this truss has been created in the current command.
            DesignDataCache.CreatedInCurrentCommand = true;
        }

		/// <summary>
		/// The copy gets its own _designDataCache, because the field belongs to this class, starts
		/// out null and is filled lazily by the DesignDataCache getter below.
		/// </summary>
		public OutlookerTruss(OutlookerInfillBase src)
			: base(src)
		{
            // when loading jobs, we don't want to set that this truss has been created in the current command.
            DesignDataCache.CreatedInCurrentCommand = true;
        }

		/// <summary>
		/// Copies are made through the copy constructor, so a copy stays an OutlookerTruss and gets
		/// a newly flagged design cache.
		/// </summary>
		protected override OutlookerInfillBase CreateCopy()
		{
			return new OutlookerTruss(this);
		}

        /// <summary>
        /// The checks run in a fixed order and the first match decides. Ladder sets are never
        /// designable. Heel blocks are designable only under the TrussEngineering configuration and
        /// only when they are not blocking members, so they never reach the general blocking test.
        /// Other blocking members are excluded, and everything else is designable.
        /// </summary>
        public override bool IsDesignableMember
        {
            get
            {
                if (Properties.Type == OutlookerSetType.Ladder)
                {
                    return false;
                }

                if (IsHeelBlock)
                {
                    return ProgramConfiguration.IsCurrentConfiguration(Configuration.TrussEngineering) && !IsBlockingMember;
                }

                if (StructuralUtilities.IsBlocking(this))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The pending flag works as a one-shot: the first fabrication after a job load clears it
        /// and skips the TrussProfile update notification. Every later fabrication queues that
        /// notification on the design cache.
        /// </summary>
        protected override void CleanUpAfterFabricate()
        {
            if (PendingMemberRecreationAfterJobLoadad)
            {
                PendingMemberRecreationAfterJobLoadad = false;
            }
            else
            {
                DesignDataCache.AddUpdateNotification(this, LormeNix.ModeledTruss.ModeledTrussChangeType.TrussProfile);
            }

            // The 2D member-problem points are refreshed only when a member problem exists.
            // MemberProblemTruss is passed on as it is, so it is null when the member problem is
            // not an IMemberProblemTrussEx.
            if (HasMemberProblem)
            {
                UpdateMemberProblem2DPoints(MemberProblemTruss);
            }
        }
        
        /// <remarks>Outlookers that are Outlooker design infill for OHA trusses can be made up of one or more materials,
        /// in this case instances of TrussDesignFrameMember. To get the best approximation for the material used,
        /// we will return that of the first TrussDesignChordMember, since ideally all would be the same.</remarks>
        private IMaterial GetDesignMaterial()
        {
            // If any link in the chain is missing (no chord design member, no member, no material,
            // or no inventory entry for the material ID), the method returns null and LabelProduct
            // falls back to this.Material.
            TrussDesignChordMember tdm = this.DesignEntities<TrussDesignChordMember>(true).FirstOrDefault();
            if(tdm != null && tdm.Member != null && tdm.Member.Material != null)
            {
                IInventoryMaterial im = DataMap.GetInventoryMaterial(tdm.Member.Material.Id);
                if(im != null)
                {
                    return MaterialsFactory.CreateMaterialInstance(im, false);
                }
            }

            return null;
        }

        /// <summary>
        /// Follows the same lookup chain as GetDesignMaterial but returns the inventory name
        /// instead of a material instance. An empty string marks any missing link, and
        /// LabelProductName treats that the same as null.
        /// </summary>
        private string GetDesignMaterialName()
        {
            TrussDesignChordMember tdm = this.DesignEntities<TrussDesignChordMember>(true).FirstOrDefault();
            if (tdm != null && tdm.Member != null && tdm.Member.Material != null)
            {
                IInventoryMaterial im = DataMap.GetInventoryMaterial(tdm.Member.Material.Id);
                if (im != null)
                {
                    return im.Name;
                }
            }

            return "";
        }
        #endregion

        #region Serialize constructor
        /// <summary>
        /// Deserialization constructor. Unlike the other two constructors, it does not touch
        /// DesignDataCache, so a loaded truss is not marked as created in the current command.
        /// </summary>
        private OutlookerTruss(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
#endregion

        #region Entity container interface
        /// <summary>
        /// Lazy iterator, re-evaluated on each enumeration. It yields base entities first, then the
        /// cached design entities only while a MemberProblem exists, then every entity of the
        /// elevation container if there is one.
        /// </summary>
        public override IEnumerable<IEntity> Entities
        {
            get
            {
                foreach (IEntity entity in base.Entities)
                {
                    yield return entity;
                }

                if (MemberProblem != null)
                {
                    foreach (IEntity item in TrussDesignEntities)
                    {
                        yield return item;
                    }
                }

                if (trussElevationEntityContainer != null)
                {
                    foreach (IEntity item in trussElevationEntityContainer.AllEntities)
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Reading through DesignDataCache means that an instance with no cache yet gets an empty
        /// one created here.
        /// </summary>
        public IEnumerable<IEntity> TrussDesignEntities
        {
            get
            {
                return DesignDataCache.DesignEntities;
            }
        }
        #endregion

        /// <summary>
        /// A bitwise complement: every view flag is set except truck drawing, production and
        /// analysis. The member is therefore drawable only in those three views.
        /// </summary>
        public override ViewType ViewsNotValidForDrawing
        {
            get { return ~(ViewType.TruckDrawingView
                           | ViewType.ProductionView
                           | ViewType.AnalysisView); }
        }

        #region private data
        /// <summary>
        /// Child collection managed by AddEntity and RemoveEntity. It is separate from the Entities
        /// sequence that FindClosestOfType searches.
        /// </summary>
        EntityCollection entities = new EntityCollection();
        public EntityCollection InternalEntities
        {
            get { return entities; }
            protected set { entities = value; }
        }

        /// <summary>
        /// Duplicates are rejected through the Contains check. On a duplicate, Parent is left
        /// unchanged and EntityAdded is not raised. On success, Parent is set before EntityAdded
        /// fires, so handlers already see this container as the parent.
        /// </summary>
        public bool AddEntity(IEntity e)
        {
            if (AddEntityWithoutSettingParentContainer(e))
            {
                e.Parent = this;
                EntityAdded(e);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the entity without setting its parent and without raising EntityAdded. Returns
        /// false if the entity is already present.
        /// </summary>
        public bool AddEntityWithoutSettingParentContainer(IEntity e)
        {
            if (!InternalEntities.Contains(e))
            {
                InternalEntities.Add(e);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Searches the combined Entities sequence (base, design and elevation entities), not
        /// InternalEntities.
        /// </summary>
        public IEntity FindClosestOfType(ref HitTestDetail detail)
        {
            return EntityEnumerableUtilities.FindClosestOfType(this.Entities, ref detail); ;
        }

        /// <summary>
        /// EntityRemoved fires before Parent is cleared, so handlers can still reach this container
        /// through the entity. An entity that is not present returns false with no side effects.
        /// </summary>
        public bool RemoveEntity(IEntity e)
        {
            if (InternalEntities.Contains(e))
            {
                InternalEntities.Remove(e);
                EntityRemoved(e);
                e.Parent = null;
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion
        #region IMaterialEntity Members
        /// <summary>
        /// Returns null when the properties exclude materials. Otherwise it returns one material
        /// record that uses the longest length and the entity name as its label.
        /// </summary>
        public MemberMaterialData GetMaterialData(IPropertiesContainer<LormeNix.Settings.ICommonJobSettings> propertiesAccessor)
        {
            SingleMemberMaterialData data = null;
            if (Properties.IncludeMaterials)
            {
                data = new SingleMemberMaterialData();
                data.memberCategory = Daldaren.ServiceInterfaces.MaterialMemberCategory.OutLooker;
                data.materialListType = Daldaren.ServiceInterfaces.MaterialEntityType.OutlookerMaterial;
                data.materialSelection = Properties.Material;
                data.labelText = EntityName;
                data.length = LongestLength;
                data.skewedEnds = HasSkewedEnds;
                // Infill memberType has for years be hardcoded to Unspecified.  It seems to
                // have less to do with lumber, and more to do with what bucket it
                // gets put in for reporting.  Preserve this functionality for now.
                data.memberType = Daldaren.Member.MemberType.Unspecified;
                // Example: FabricatedType.Cut maps to the CutList fabrication type. Every other
                // FabricatedType value maps to WorkOrder.
                data.fabricationType = (FabricationType == FabricatedType.Cut) ? Daldaren.ServiceInterfaces.FabricationType.CutList : Daldaren.ServiceInterfaces.FabricationType.WorkOrder;
            }
            return data;
        }                
        /// <summary>
        /// This is the "fabircated type" used by the center list, not the 
        /// fabrication type used by the lumber cutter lists!!!
        /// </summary>
        public FabricatedType FabricatedType
        {
            get
            {
                return FabricationType;
            }
        }

		#endregion

        #region IRoofSupport
        /// <summary>
        /// The explicit roof-support top chord depth is simply this member's own Depth.
        /// </summary>
        float IRoofSupport.TopChordDepth
        {
            get
            {
                return Depth;
            }
        }
        #endregion
        #region IStructural
        /// <summary>
        /// Cantilever battens and heel blocks skip all checks, and the EngineeringSetup
        /// configuration runs none. Every other case passes a count of 2 and the default
        /// full-support minimum bearing length to the bearing count check.
        /// </summary>
        public override void RunPDSChecks(IStructureCheckSettings structureSettings)
        {
            if (this.IsCantileverBatten || this.IsHeelBlock)
                return;

            if (!ProgramConfiguration.IsCurrentConfiguration(Configuration.EngineeringSetup))
            {
                // all other attached locations require NDs
                MemberProblem.BearingCountCheck(2, Daldaren.Shared.DefaultConstants.StructureChecks.MinimumBearingLengthForFullSupport);
            }
        }

        /// <summary>
        /// Both load ends are re-based to the outlooker height at their locations. An end whose
        /// height lookup returns null keeps its current height, and the load is added to the member
        /// problem in every case.
        /// </summary>
        public override void ApplyLoads(IDistLoad load)
        {
            FPoint start = OutlookerUtil.OutlookerHeight(MemberProblem, load.StartLocation);
            FPoint end = OutlookerUtil.OutlookerHeight(MemberProblem, load.EndLocation);

            if (start != null)
                load.LocalStartHeightReset(start.Y);
            if (end != null)
                load.LocalEndHeightReset(end.Y);
            MemberProblem.AdjustAndAddLoad(load);
        }
        #endregion

        #region IExposesMemberProblemTrussn

        /// <summary>
        /// The color mask always comes from GetMaskDetail, and the method always reports success.
        /// </summary>
        bool IExposesMemberProblemTruss.GetColorMask(ViewType viewType, out Mask colorMask)
        {
            colorMask = GetMaskDetail();
            return true;
        }

        /// <summary>
        /// Just use the engineering mask to color the lines.
        /// </summary>
        bool IExposesMemberProblemTruss.GetSwitchMask(ViewType viewType, out Mask switchMask)
        {
            // With alternate settings the mask is the fixed outlooker infill detail mask.
            // Otherwise the engineering switch mask is used. Both paths return true.
            if (UseAlternateSettings)
            {
                // For example, alternate truss view OHA settings.
                switchMask = Types.MaskDetail(FamilyType.OutlookerInfill, OutlookerInfillLineID.OutlookerInfill);
                return true;
            }
            else
            {
                switchMask = EngineeringSwitchMask;
                return true;
            }
        }

        protected Mask EngineeringSwitchMask
        {                                                
            get
        {                                                
            // The guide family depends on the configuration: the erection guide under
            // EngineeringSetup, the truss guide otherwise.
            FamilyType typeFamily = ProgramConfiguration.IsCurrentConfiguration(Configuration.EngineeringSetup)
                                    ? FamilyType.ErectionEngineeringAnalyzerGuide
                                    : FamilyType.TrussEngineeringAnalyzerGuide;

            Mask mask = EntityTypeMasksCache.EngineeringSwitchMasks.GetMask(typeFamily, this.EntityTypeID, true);
            // A zero mask is treated as no entry for this entity type, and the lookup is retried
            // with the special roof entity type ID.
            if (mask == 0)
            {
                mask = EntityTypeMasksCache.EngineeringSwitchMasks.GetMask(typeFamily, EntityTypingUtility.GetSpecialRoofEntityTypeID(), true);
            }

            return mask;
        }
    }

#endregion

#region Semi-dynamic pdf/drawnote methods (refactor to interface?
public void UpdateHeelDetailProperties(HeelMemberDeletionStatus heelMemberDeletionStatus)
{
}
#endregion

        #region IExposesMemberProblemTross and IMemberProblemContainer
        /// <summary>
        /// The member problem is always reported as the OutlookerOld type.
        /// </summary>
        public override MemberProblemType MemberProblemType
        {
            get
            {
                return MemberProblemType.OutlookerOld;
            }
        }
        
    #endregion
#region IExposesMemberProblemTruss
public bool IsProfileReversedProduction
{
    get
    {
        return false;
    }
}
#region Design Truss (RW) specific members

/// <summary>
/// Uses an "as" cast, so the result is null whenever the member problem does not implement
/// IMemberProblemTrussEx. MessyOffset checks for that case before use.
/// </summary>
public IMemberProblemTrussEx MemberProblemTruss
{
    get
    {
        return MemberProblem as IMemberProblemTrussEx;
    }
}
#endregion
#endregion

#region ITrussProfile

        public Dictionary<int, FPoint> AdjustExtensionBevelLength(FPoint[] tcProfile)
        {
            // Not supported.  This is a structural member, not a drywall truss.
            return null;
        }

        public Daldaren.Shared.DisplayProperties.DisplayAnalysisMaterialSelection AnalysisMaterialSelection(LormeNix.EntityTypes.EntityTypeMember memberType, IJobPortalEx jobPortal)
		{
                throw new NotImplementedException();
            }

        /// <summary>
        /// From here on, most truss-profile members return fixed values instead of computed ones:
        /// zero, false, an empty result, or a method that does nothing. The exceptions are
        /// MaterialList, Span, ProfileExtents, MessyOffset, RollAngle, TrussWidth and the bearing
        /// updates.
        /// </summary>
        public void ApplyAtticLoads()
        {
        }

        public void ApplySystemCeilingLoads(LormeNix.Engineering.BuildingCode.IBuildingCode b)
        {
        }

        public float BottomChordBevelAngle
        {
            get { return 0; }
        }

        public float TopChordBevelAngle
        {
            get { return 0; }
        }

        public float BottomChordTributaryWidth
        {
            get { return 0; }
        }
        
        public TrussBuildType BuildType
        {
            get { return TrussBuildType.ModeledRoofTruss;}
        }

        public LormeNix.ModeledTruss.TrussBuildTypeModifier BuildTypeModifier
        {
            get { return LormeNix.ModeledTruss.TrussBuildTypeModifier.None; }
        }

        public float ConcentratedLoadMinMagnitude
        {
            get { return 0; }
        }

        public LormeNix.ModeledTruss.Details.PossibleWebbingOptions ConcentratedLoadWebbing
        {
            get { return LormeNix.ModeledTruss.Details.PossibleWebbingOptions.Model; }
        }

        public float DistanceToOverhang
        {
            get { return 0; }
        }

        /// <summary>
        /// Support drawing for the elevation view is delegated to the member problem, reached
        /// through a direct cast to IMemberProblemTrussEx.
        /// </summary>
        protected override void DrawElevationSupports(GroupPrimitive gp, DrawingBufferArgs args)
        {
            ((IMemberProblemTrussEx)(this.MemberProblem)).DrawTrussSupports(gp, args);
        }

        bool IExposesMemberProblemTruss.ShouldElevationSupportsBeDrawn
        {
            get { return true; }
        }

        /// <summary>
        /// Each call returns a new empty list, so callers can modify it without affecting this
        /// entity.
        /// </summary>
        public List<string> GetAnalyzerLumberStrings()
        {
            return new List<string>();
        }

        public List<AtticInfo> GetAtticsInfo()
        {
            return new List<AtticInfo>();
        }

        public List<string> GetTRSLumberStrings()
        {
            return new List<string>();
        }

        public void ImportPly(int designPly)
        {
        }

        public void UpdateModeledProperties(LormeNix.Utilities.IFacilityAccessor facilityAccessor)
        {
        }

        public bool IsManufactured
        {
            get { return true; }
        }

        public bool IsParentTrussInSet
        {
            get { return false; }
        }

        public bool IsPointNearToOpenTrussEnd(Point3D point)
        {
            return false;
        }

        public bool IsStackedRafter
        {
            get { return false; }
        }

        public bool IsValley
        {
            get { return false; }
        }

        public int JackType
        {
            get { return 0; }
        }

        float IExposesMemberProblemTruss.LabelingVariantOffset(IExposesMemberProblemTruss masterTruss)
        {
            return 0;
        }

        public bool LeftCantileverExposed
        {
            get { return false; }
        }

        public bool LeftEndVerticalExposed
        {
            get { return false; }
        }

        public float LeftExportBearingHeight
        {
            get { return 0; }
        }

        public float LeftHeelHeight
        {
            get { return 0; }
        }

        public int LeftHeelType
        {
            get { return 1; }
        }

        public float LeftOverHang
        {
            get { return 0; }
        }

        public bool LeftPorchExposed
        {
            get { return false; }
        }

        /// <summary>
        /// Builds a one-entry collection for the InfillOutlooker member type. The values first read
        /// from the root MaterialSelection are overwritten by those read from the design selection.
        /// The entry therefore carries the design selection's consider list ID and the selected
        /// instance material's ID and AlternateID, together with the analysis info.
        /// </summary>
        public IDesignMaterialDefaultsCollection MaterialList
        {
            get
            {
                DesignMaterialDefaultsCollection materialList = new DesignMaterialDefaultsCollection();
                LormeNix.EntityTypes.EntityTypeMember memberType = LormeNix.EntityTypes.EntityTypeMember.InfillOutlooker;
                string materialName = string.Empty;
                Guid materialCLID = Guid.Empty;
                Guid materialID = Guid.Empty;

                Daldaren.Materials.MaterialSelection root = ((DesignMaterialSelection)this.Properties.Material).MaterialSelection;
                DesignMaterialSelection materialSelection = this.Properties.Material;
                materialCLID = root.SelectedInventoryConsiderList.ID;
                materialName = root.SelectedInventoryMaterial.AlternateID;
                materialID = root.SelectedInventoryMaterial.ID;

                materialCLID = materialSelection.SelectedInventoryConsiderList.ID;
                materialName = materialSelection.SelectedInstanceMaterial.AlternateID;
                materialID = materialSelection.SelectedInstanceMaterial.ID;

                materialList.Add(new DesignMaterialDefaults(memberType, materialCLID, materialID, materialName, this.Properties.AnalysisInfo));

                return materialList;
            }
        }

        /// <summary>
        /// A new, empty list is returned on every read.
        /// </summary>
        public System.Collections.ArrayList MitreLines
        {
            get
            {
                return new System.Collections.ArrayList();
            }
        }

        public void PreTrussDesign()
        {
        }

        /// <summary>
        /// The production truss ID is this entity's own ID.
        /// </summary>
        public Guid ProductionTrussID
        {
            get
            {
                return ID;
            }
        }
        /// <summary>
        /// Returns null when the member problem is not an IModeledTruss. GetCarbonStoreMass depends
        /// on that null to return zero.
        /// </summary>
        public LormeNix.ModeledTruss.IModeledTruss GetProductionTruss()
        {
            return this.MemberProblem as LormeNix.ModeledTruss.IModeledTruss;
        }

        public void RebuildAfterDesignImport()
        {
        }

        public bool RightCantileverExposed
        {
            get { return false; }
        }

        public bool RightEndVerticalExposed
        {
            get { return false; }
        }

        public float RightHeelHeight
        {
            get { return 0; }
        }

        public int RightHeelType
        {
            get { return 1; }
        }

        public float RightOverHang
        {
            get { return 0; }
        }

        public bool RightPorchExposed
        {
            get { return false; }
        }

        /// <summary>
        /// Recomputed on every read. No value is cached.
        /// </summary>
        public float RollAngle
        {
            get 
            {
                float angle = CalculateRollAngle();
                return angle;
            }
        }

        public Enum RoofCeilingSupportType
        {
            get { return null; }
        }

        public float Spacing
        {
            get { return 0; }
        }

        /// <summary>
        /// The horizontal width of the extended top-chord profile. Example: profile X values of 0,
        /// 48 and 120 give 120 - 0 = 120. With no profile points, the infinite seeds remain and the
        /// result is negative infinity.
        /// </summary>
        public float Span
        {
            get
            {
                FRect rect = ProfileExtents;
                return (rect.Right - rect.Left);
            }
        }

        /// <summary>
        /// The setter discards its value, and the getter always returns 0.
        /// </summary>
        public float SystemCalculatedDistanceToOverhang
        {
            get { return 0; }
            set { }
        }

        public float TcMaterialsDepth
        {
            get { return 0; }
        }

        public float TcMaterialsWidth
        {
            get { return 0; }
        }

        public float BcMaterialsDepth
        {
            get { return 0; }
        }

        public float BcMaterialsWidth
        {
            get { return 0; }
        }

        public int TrussType
        {
            get { return 0; }
        }

        /// <summary>
        /// Taken from the actual width of the selected instance material, not from a truss chord.
        /// </summary>
        public float TrussWidth
        {
            get { return Properties.Material.SelectedInstanceMaterial.ActualWidth; }
        }

        /// <summary>
        /// A bearing frame update is handled by refreshing the member problem's 2D points.
        /// </summary>
        void IBearingUpdateEntity.UpdateLocalFrameOfReference()
        {
            UpdateMemberProblem2DPoints(MemberProblemTruss);
        }

        /// <summary>
        /// The order matters: bearings are updated with this member's Width first, then supports
        /// are sorted and set, and fixities are assigned last against the sorted supports.
        /// </summary>
        public void UpdateMemberBearings(IEnumerable<IBearing> bearings)
        {
            Engineering.MemberProblemFactory.UpdateMemberBearings(this.MemberProblem, bearings, Width);
            MemberProblem.SortAndSetSupports();
            MemberProblem.SetBearingFixities();
        }

        public bool IsTrussType(LormeNix.ModeledTruss.TrussType type)
        {
            return false;
        }

        /// <summary>
        /// Never supplies a customized top-chord profile: both outputs are null and the result is
        /// false.
        /// </summary>
        public bool UseCustomizedTCProfile(out FPointArray customizedTCProfilePoints, out Daldaren.ServiceInterfaces.Truss.ITrussPlaneCollection customizedTCPlanes)
        {
            customizedTCProfilePoints = null;
            customizedTCPlanes = null;
            return false;
        }

        public float UserDefinedDistanceToOverhang
        {
            get { return 0; }
            set { }
        }

        public float ValleyBevelOffset
        {
            get { return 0; }
        }

        public float ValleyButtCutDistance
        {
            get { return 0; }
        }

        public ValleyProfileMethods ValleyProfileMethod
        {
            get { return ValleyProfileMethods.BUTT_CHORD; }
        }

        public FPoint CapOriginOffset
        {
            get { return new FPoint(0, 0); }
        }

        /// <summary>
        /// Uses the member problem's offset when the truss interface is present and returns a
        /// non-null value. Otherwise it returns a new (0, 0) point.
        /// </summary>
        public FPoint MessyOffset
        {
            get
            {
                if (MemberProblemTruss != null)
                {
                    FPoint offset = MemberProblemTruss.MessyOffsetFromTDE();
                    if (offset != null)
                    {
                        return offset;
                    }
                }

                return new FPoint(0, 0);
            }
        }

        /// <summary>
        /// Bounding box of the extended top-chord profile. The bounds start at opposite infinities,
        /// so the first point sets all four. Example: points (0,0), (48,12) and (120,6) give left
        /// 0, right 120, bottom 0 and top 12, passed to FRect in left, top, right, bottom order.
        /// </summary>
        public FRect ProfileExtents
        {
            get
            {
                float left = Single.PositiveInfinity;
                float right = Single.NegativeInfinity;
                float bottom = Single.PositiveInfinity;
                float top = Single.NegativeInfinity;

                foreach (FPoint pt in ((IMemberProblemTruss)(this.MemberProblem)).ExtendedTCProfile)
                {
                    if (pt.X < left)
                    {
                        left = pt.X;
                    }
                    if (pt.X > right)
                    {
                        right = pt.X;
                    }
                    if (pt.Y < bottom)
                    {
                        bottom = pt.Y;
                    }
                    if (pt.Y > top)
                    {
                        top = pt.Y;
                    }
                }

                return new FRect(left, top, right, bottom);
            }
        }

        /// <summary>
        /// Created on first access, whether that comes from the constructors, from
        /// TrussDesignEntities, or after deserialization has left the field null.
        /// </summary>
        public ITrussDesignDataCache DesignDataCache
        {
            get
            {
                if (_designDataCache == null)
                {
                    _designDataCache = new TrussDesignDataCache();
                }

                return _designDataCache;
            }
        }

        public void UpdateMemberConnectionsTrussDetails()
        {
        }

        #endregion
#region IElevationViewEntityTypable
        /// <summary>
        /// Reported as both a framed entity and a truss entity in elevation views.
        /// </summary>
        ElevationViewAssociatedTypeFlags IElevationViewEntityTypable.GetElevationViewTypeFlags()
        {
            // Support Framed Truss Entity Type and Framed Entity Type
            return ElevationViewAssociatedTypeFlags.Framed | 
                ElevationViewAssociatedTypeFlags.Truss;
        }
        #endregion
#region IModelDataProvider
        /// <summary>
        /// RoofTruss is the only group offered, and UpdateData fills only that group.
        /// </summary>
        IEnumerable<ModelDataGroup> IModelDataProvider.GetSupportedGroups(ViewType viewType, Guid viewedEntityID)
        {
            yield return ModelDataGroup.RoofTruss;
        }

        void IModelDataProvider.UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
        {
            if (groupType == ModelDataGroup.RoofTruss)
            {
                // Single requires the data to hold exactly one item and throws otherwise. Cast
                // throws if an item is not a ModelDataRoofTruss.
                ModelDataRoofTruss trussOl = data.Cast<ModelDataRoofTruss>().Single();

                // Fields with no outlooker equivalent get fixed values: pitch 0, not gable, not
                // girder, and empty bottom-chord and web materials. The top-chord material is the
                // display name of the member's own selection.
                trussOl.Type = Localization.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TRUSS_INFILL_OUTLOOKER_NEW);
                trussOl.Span = Span;
                trussOl.Height = ProfileHeight;
                trussOl.Pitch = 0.0f;
                trussOl.Ply = Ply;
                trussOl.SetNumber = TrussSetNumber.ToString();
                trussOl.Gable = false;
                trussOl.Girder = false;
                trussOl.TopChordMaterial = Properties.Material.MaterialSelection.BuildDisplayName();
                trussOl.BottomChordMaterial = string.Empty;
                trussOl.WebMaterial = string.Empty;
            }
        }

        #endregion
#region IConditionTag
        /// <summary>
        /// Always reads as empty, and any assigned value is discarded.
        /// </summary>
        string IConditionTag.ConditionTag
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }
        #endregion
        #region IEntityLabelOutlooker

        /// <summary>
        /// Prefers the inventory material of the first chord design member. Falls back to this
        /// entity's own Material when GetDesignMaterial finds none.
        /// </summary>
        public override IMaterial LabelProduct
        {
            get
            {
                IMaterial im = this.GetDesignMaterial();
                if(im == null)
                {
                    im = this.Material;
                }

                return im;
            }
        }

        /// <summary>
        /// Null or empty design names both fall back to the base label name.
        /// </summary>
        public override string LabelProductName
        {
            get
            {
                string name = this.GetDesignMaterialName();
                if(string.IsNullOrEmpty(name))
                {
                    name = base.LabelProductName;
                }

                return name;
            }
        }

        #endregion

        #region IElevationProjectedUserLoad
        /// <summary>
        /// A new load-support wrapper around this truss is created on every call.
        /// </summary>
        public ILoadSupport SupportForElevationViewProjectedLoad()
        {
            return new OutlookerTrussLoadSupport(this);
        }
        #endregion

        #region IAllowLoad

        /// <summary>
        /// Iterator that yields a single new load support each time it is enumerated.
        /// </summary>
        public IEnumerable<ILoadSupport> LoadSupportingObjects
        {
            get
            {
                yield return new OutlookerTrussLoadSupport(this);
            }
        }
        #endregion
        
       public float GetCarbonStoreMass()
        {
            // GetProductionTruss returns null when the member problem is not a modeled truss, and
            // reading TrussDesign from null would throw. A missing production truss is treated
            // like a missing design truss.
            LormeNix.ModeledTruss.IModeledTruss productionTruss = this.GetProductionTruss();
            LormeNix.ModeledTruss.IDesignTruss designTruss = productionTruss != null ? productionTruss.TrussDesign : null;
            if (designTruss != null)
            {
                // The helper returns the carbon-store weight as a force value. It is converted
                // through the default units instance into a force and then into a mass. When there
                // is no design truss, the method returns zero.
                float weight = LormeNix.TrussHelper.TrussHelperFactory.CreateTrussHelper(true).GetTrussCarbonStoreWeight(designTruss);
                return Daldaren.Shared.Units.ConvertForceToMass(Daldaren.Shared.UnitsFactory.DefaultInstance.ForceFromSuite(weight));
            }
            else
            {
                return 0;
            }
        }
    }
}
