using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Engineering;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Accessory;
using Daldaren.Shared;
using System.Runtime.Serialization;
using Lormenix.Design;
using System.Linq;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.LocalizedStrings;
using LocalizationStrings = Daldaren.LocalizedStrings.Strings;
using Daldaren.Shared.MemberClassifications;
using Daldaren.Utilities;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    using Configuration = LormeNix.Settings.Configuration; // a namespace Configuration hides the enum here
	/// <summary>Structure member that can be nailed into a truss part or directly to a support.</summary>
	[Serializable]
	internal class Outlooker : OutlookerInfillBase, IEntityLabelOutlooker, IExposesMemberProblemHorizontalSolid, IRoofSupport, IMaterialEntity, IReportInMaterialTakeoffLinear, IModelDataProvider, IElevationViewEntityTypable, IManagementFieldFramed
	{
		#region Constructors
		/// <summary>Create an outlooker.</summary>
		public Outlooker(OutlookerInfillEntityProperties props, OutlookerPlane plane, LineEq refLine, ILinearStructural startSupport, LineEq startLine, ILinearStructural endSupport, LineEq endLine, float notchDepth, float notchWidth, bool isHeelMember, bool isHeelBlock, LineEq overhangLine, FabricatedType fabricationType, bool isCantileverBatten = false)
			: base(props, plane, refLine, startSupport, startLine, endSupport, endLine, notchDepth, notchWidth, isHeelMember, isHeelBlock, overhangLine, fabricationType, isCantileverBatten)
		{
		}

		/// <summary>Copy constructor.</summary>
		/// <param name="src">The outlooker to copy.</param>
		protected Outlooker(OutlookerInfillBase src) : base(src)
		{
		}

		/// <summary>
		/// Creates a copy.
		/// </summary>
		/// <returns>A new Outlooker.</returns>
		protected override OutlookerInfillBase CreateCopy()
		{
			// A subclass that exposes truss member problems is copied as OutlookerTruss, so the
			// copy does not fall back to a plain Outlooker and lose that behaviour.
			if (this is IExposesMemberProblemTruss)
				return new OutlookerTruss(this);
			return new Outlooker(this);
		}

		/// <summary>
		/// Gets whether this member should be included in design, such as running PDS structure checks
		/// or including it in the member problems passed to an engine such as LormeNix Structure.
		/// </summary>
		public override bool IsDesignableMember
		{
			// The outlooker is left out of design and engine member problems, though RunPDSChecks
			// still applies its own checks.
			get { return false; }
		}

		/// <summary>
		/// If this model uses notched and birdsmouth connection styles.
		/// </summary>
		protected override bool Notched
		{
			get { return false; }
		}

		/// <summary>
		/// Deserializing constructor
		/// </summary>
		/// <param name="info">Container for this instance.</param>
		/// <param name="context">Contains information about the reason for deserializing object.</param>
		protected Outlooker(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{

		}
		#endregion

		#region IMaterialEntity implementation
		/// <summary>
		/// Gets the material data.
		/// </summary>
		/// <returns>A material data instance.</returns>
		public MemberMaterialData GetMaterialData(IPropertiesContainer<ICommonJobSettings> propertiesAccessor)
		{
			// Null is returned when IncludeMaterials is false, so callers must allow for no
			// material data.
			SingleMemberMaterialData matData = null;
			if (this.Properties.IncludeMaterials)
			{
				matData = new SingleMemberMaterialData();
				// common information
				matData.memberCategory = MaterialMemberCategory.Support;
				matData.materialListType = MaterialEntityType.Outlooker;
				matData.materialSelection = this.Properties.Material;
				matData.labelText = EntityName;
				matData.length = LongestLength;
				matData.skewedEnds = HasSkewedEnds;
				matData.memberType = Member.MemberType.Outlooker;
				// Every fabrication type other than Unknown is reported as Fabricated.
				matData.fabricationType = this.FabricatedType == FabricatedType.Unknown ? Daldaren.ServiceInterfaces.FabricationType.Undefined : Daldaren.ServiceInterfaces.FabricationType.Fabricated;
			}
			return matData;
		}
		/// <summary>
		/// Value that indicates if the outlooker is fabricated or not.
		/// </summary>
		public FabricatedType FabricatedType
		{
			get { return FabricationType; }
		}
		#endregion

		#region IExposesMemberProblem overrides

		#region IExposesMemberProblemHorizontalSolid
		/// <summary>
		/// Gets an edge along the reference side of a horizontal solid.
		/// </summary>
		public override LineSeg3D ReferenceEdge
		{
			get
			{
				// Members must hold at least one member, because the reference edge comes from the
				// axis of the first one.
				Point3DArray axis = Members[0].GetAxis();
				return new LineSeg3D(axis[0], axis[1]);
			}
		}
		/// <summary>
		/// Apply a solid load.
		/// </summary>
		/// <param name="load">The load to apply.</param>
		public override void ApplyLoads(IDistLoad load)
		{
			// OutlookerHeight can return null. The load's height is only reset at an end where a
			// height was found, and the other end keeps its own height.
			FPoint loadStart = OutlookerUtil.OutlookerHeight(MemberProblem, load.StartLocation);
			FPoint loadEnd = OutlookerUtil.OutlookerHeight(MemberProblem, load.EndLocation);
			if (loadStart != null)
				load.LocalStartHeightReset(loadStart.Y);
			if (loadEnd != null)
				load.LocalEndHeightReset(loadEnd.Y);

			// The load is added only after its heights are reset, so the member problem receives
			// the adjusted heights.
			MemberProblem.AdjustAndAddLoad(load);
		}
		IMemberProblemHorizontalSolid MPHorizontal
		{
			get { return MemberProblem as IMemberProblemHorizontalSolid; }
		}
		float IExposesMemberProblemSolid.CutLength
		{
			get { return LongestLength; }
		}
		DesignMaterialSelection IExposesMemberProblemSolid.SolidDesignMaterial
		{
			get { return null; } // NOTE: Materials are calculated in the report.
		}
		bool IExposesMemberProblemHorizontalSolid.TopHeightPlanPoint(FPoint pt, bool useAlternateContactSurface, out float z)
		{
			// The tolerance lets points on the plan edge count as inside. Outside the plan,
			// TopHeight is given as a fallback z and false tells the caller the point is not on
			// the member.
			if (PlanPolygon.IsPointInside(pt, true, Units.ToleranceDistance))
			{
				z = PlaneEq.ProjectPointVertically(pt).Z;
				return true;
			}
			z = TopHeight;
			return false;
		}
		bool IExposesMemberProblemHorizontalSolid.BottomHeightPlanPoint(FPoint pt, bool useAlternateContactSurface, out float z)
		{
			if (PlanPolygon.IsPointInside(pt, true, Units.ToleranceDistance))
			{
				// The bottom surface is taken as the top plane offset by Depth, so the bottom z at
				// a plan point follows the roof slope like the top.
				var pl = PlaneEq.ParallelPlane(Depth);
				z = pl.ProjectPointVertically(pt).Z;
				return true;
			}
			z = BottomHeight;
			return false;
		}
		void IExposesMemberProblemSolid.SetupMemberProblem2DInfo()
		{
			Polygon4 p2Poly = MPHorizontal.CalculateVerticalCenterSlicePolygon(
				ReferenceEdge, ContactSurfaces, true, false);
			MPHorizontal.Center2DPoly = p2Poly;
		}
		HorizontalSolidInformation IExposesMemberProblemHorizontalSolid.HorizontalSolidInfo
		{
			get { return HorizontalSolidInformation.DefaultInstance; }
		}
		public bool HasTaperedEnd
		{
			get { return false; } // Outlooker cannot have tapered ends.
		}
		public EndCutCondition StartEndCutCondition
		{
			get { return default(EndCutCondition); } // Outlooker cannot have tapered ends.
		}
		public EndCutCondition EndEndCutCondition
		{
			get { return default(EndCutCondition); } // Outlooker cannot have tapered ends.
		}
		public EndCutDetail StartEndCutDetail
		{
			get
			{
				// All angles are zero, so both ends are reported as square cuts with no join, base
				// or gabling angle.
				float joinAngle = 0;
				float baseAngle = 0;
				float gablingAngle = 0;
				return this.New_EndCutDetail(joinAngle, baseAngle, gablingAngle);
			}
		}
		public EndCutDetail EndEndCutDetail
		{
			get
			{
				float joinAngle = 0;
				float baseAngle = 0;
				float gablingAngle = 0;
				return this.New_EndCutDetail(joinAngle, baseAngle, gablingAngle);
			}
		}
		public List<EndCutDetail> StartEndCutDetails
		{
			get { return new List<EndCutDetail> { StartEndCutDetail }; }
		}
		public List<EndCutDetail> EndEndCutDetails
		{
			get { return new List<EndCutDetail> { EndEndCutDetail }; }
		}
		DesignEngineMemberType IExposesMemberProblemSolid.DesignEngineMemberType
		{
			// For the design engine the outlooker is typed as a truss member.
			get { return DesignEngineMemberType.TrussMember; }
		}
		public PreferredFastener PreferredFastener
		{
			get { return PreferredFastener.Default; }
		}
		public PreferredManufacturer PreferredFastenerManufacturer
		{
			get { return PreferredManufacturer.MATCH; }
		}
		public ServiceLevel ServiceLevel
		{
			get { return ServiceLevel.DryUse; }
		}
		public UsageCategory UsageCategory
		{
			get { return UsageCategory.MiscellaneousRoofing; }
		}
		/// <summary>
		/// Runs PDS checks for this Outlooker.
		/// </summary>
		public override void RunPDSChecks(IStructureCheckSettings structureSettings)
		{
			// Heel blocks and cantilever battens skip every structure check, including the bearing
			// count.
			if(IsCantileverBatten || IsHeelBlock) return; // Do not check Heel-Blocks or Cantilever Battens.
			// Checks run only when the member is not fully supported, and never under the WoodCo
			// configuration.
			if (!MPHorizontal.MemberFullySupported() && !ProgramConfiguration.IsCurrentConfiguration(Configuration.WoodCo))
			{
				// An unsupported outlooker must still have two bearings, each at least the
				// full-support minimum length.
				MemberProblem.BearingCountCheck(2, DefaultConstants.StructureChecks.MinimumBearingLengthForFullSupport);
				// A cantilever limit of zero or less turns the cantilever check off.
				if (structureSettings.OutlookersCantilever > 0.0f)
				{
					MPHorizontal.NonTrussCantileverCheck(structureSettings.OutlookersCantilever);
				}
			}
		}
		#endregion

		/// <summary>Gets the fake depth of this outlooker as Top Chord Depth.</summary>
		float IRoofSupport.TopChordDepth
		{
			// Depth stands in for the top chord depth when the outlooker acts as a roof support.
			get { return Depth; }
		}

		float IReportInMaterialTakeoffLinear.Length
		{
			get { return LongestLength; }
		}
		MaterialSelectionBase IReportInMaterialTakeoffLinear.Material
		{
			get { return Properties.Material; }
		}
		int IReportInMaterialTakeoffLinear.Ply
		{
			get { return Ply; }
		}
		Member.MemberType IReportInMaterialTakeoffLinear.Type
		{
			get { return Member.MemberType.Outlooker; }
		}
		string IReportInMaterialTakeoffLinear.LeftBevel
		{
			// Orientation decides which columns hold the end cut. A vertical outlooker reports it
			// as a bevel and a horizontal one as a miter, and the other column stays empty.
			get { return this.Properties.Orientation == Daldaren.ServiceInterfaces.Accessory.Orientation.Vertical ? GetCutString(true) : String.Empty; }
		}
		string IReportInMaterialTakeoffLinear.LeftMiter
		{
			get { return this.Properties.Orientation == Daldaren.ServiceInterfaces.Accessory.Orientation.Horizontal ? GetCutString(true) : String.Empty; }
		}
		string IReportInMaterialTakeoffLinear.RightBevel
		{
			get { return this.Properties.Orientation == Daldaren.ServiceInterfaces.Accessory.Orientation.Vertical ? GetCutString(false) : String.Empty; }
		}
		string IReportInMaterialTakeoffLinear.RightMiter
		{
			get { return this.Properties.Orientation == Daldaren.ServiceInterfaces.Accessory.Orientation.Horizontal ? GetCutString(false) : String.Empty; }
		}

		private string GetCutString(bool leftSide)
		{
			// With no members there is no polygon to measure, so an empty cut string is reported.
			if (Members.Count >= 1)
				return ReportInMaterialTakeoffUtilities.GetReportingCutString(new PolygonN(Member.Saw.MemberPoly(Members[0])), this.RefSegment, leftSide, this.LeftSide.StartPoint);

			return String.Empty;
		}

		public bool IsLoose { get { return false; } }

		#endregion

		#region IElevationViewEntityTypable implementation

		/// <summary>
		/// Gets the elevation view type flags.
		/// </summary>
		/// <returns>Elevation view type flags.</returns>
		Daldaren.ServiceInterfaces.ElevationViewAssociatedTypeFlags Daldaren.ServiceInterfaces.IElevationViewEntityTypable.GetElevationViewTypeFlags()
		{
			return Daldaren.ServiceInterfaces.ElevationViewAssociatedTypeFlags.AttachedOrderableLinear
				| Daldaren.ServiceInterfaces.ElevationViewAssociatedTypeFlags.AppliedAndBracingLoadSupportable;
		}

		#endregion

		#region Search and View

		/// <summary>Gets a collection of supported groups.</summary>
		/// <param name="viewType">The <see cref="ViewType"/> that the <see cref="IModelDataProvider"/> supports.</param>
		/// <param name="viewedEntityID">The <see cref="System.Guid"/> for the currently viewed entity.</param>
		/// <returns>A collection of supported groups.</returns>
		IEnumerable<ModelDataGroup> IModelDataProvider.GetSupportedGroups(ViewType viewType, Guid viewedEntityID)
		{
			yield return ModelDataGroup.FabricationItem;
			yield return ModelDataGroup.Material;
		}

		/// <summary>Updates the provided group.</summary>
		/// <param name="groupType">The type of group to update.</param>
		/// <param name="data">The data to update.</param>
		void IModelDataProvider.UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
		{
			if (groupType == ModelDataGroup.Material)
			{
				// Cast and Single throw unless the data holds exactly one item of the expected
				// type for this group.
				var material = data.Cast<ModelDataMaterial>().Single();
				material.MbrClassification = this.GetMemberClassification();
			}
			else if (groupType == ModelDataGroup.FabricationItem)
			{
				var framingData = data.Cast<ModelDataLinearFraming>().Single();
				framingData.LinearFramingType = Strings.Text(Strings.ID.LabelOutlooker);
				framingData.Material = this.Properties.Material.MaterialSelectionName;
				framingData.Length = LongestLength;
				framingData.Plies = this.Properties.Ply;
				// Container is filled only when the outlooker belongs to a set. Otherwise it is
				// left as supplied.
				if (this.ParentOutlookerSet != null)
					framingData.Container = this.ParentOutlookerSet.EntityName;
			}
		}

		private MemberClassification GetMemberClassification()
		{
			return new RoofSolidClassification(RoofMemberTypes.OutlookerInfill);
		}

		#endregion
	}
}
