/*
 * Defines the read view of a modeled truss on top of the frame's ID, settings and design, together
 * with MDSM consolidation group IDs. It exposes bearings, connections, loads, wind and snow zones,
 * profiles, exposure flags, details, set and master-variant links, infill, attic, floor,
 * mechanical and hoist zones, and labeling. Almost every member here is a getter or a method that
 * returns a list.
 */
using LormeNix.Analog.Interfaces;
using LormeNix.Analogs;
using LormeNix.BuildingCode.Loading;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.IndustryItems;
using LormeNix.Defaults.Interfaces;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Integration.FramingModel.MarkupInterfaces;
using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.Loading;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Metrics;
using LormeNix.ModeledTruss.Details;
using LormeNix.ModeledTruss.LayinGableStudOptions;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.Settings;
using LormeNix.TrussBase;
using LormeNix.Utilities.Configuration;
using System;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The writable members come only through inheritance: TrussDesign and the unconsolidate flag
	/// from IModeledTrussFrame, and ConsolidationGroupIDs from IMDSMTruss.
	/// </summary>
	public interface IModeledTruss : IModeledTrussFrame , IMDSMTruss
	{
		/// <summary>
		/// Wind and snow come in two views: pressure zone data, which adds load case, pressure and
		/// creation parameters, and roof plane zones with only location, pitch and description.
		/// </summary>
		IEnumerable<IMemberBearing> GetMemberBearings();
		IEnumerable<ITrussConnection> GetTrussConnections();
		IEnumerable<ISegmentMaterialLoading> GetSegmentMaterialLoadings();
		IEnumerable<IPressureZoneData> WindAndSnowLoadingInfo();
		IEnumerable<IPressureZone> RoofPlaneWindSnowInfo();

		bool IsProductionTruss { get; }

		/// <summary>
		/// Returns this same interface type, so the production truss exposes all of these members.
		/// </summary>
		IModeledTruss GetProductionTruss();

		int Ply { get; }

		TrussType TypeOfTruss { get; }

		TrussBuildType BuildType { get; }

		TrussBuildTypeModifier BuildTypeModifier { get; }

		/// <summary>
		/// Point arrays, unlike the List&lt;Point2D&gt; chord profiles from
		/// IModelInformationProvider.GetTrussProfile.
		/// </summary>
		Point2D[] ExtendedBCProfile { get; }

		Point2D[] ExtendedTCProfile { get; }

		// consolidation properties
		string ConsolidationCode { get; }

		TrussLoadingSource LoadingSource { get; }

		float MeanTCProfileHeightAboveZ0 { get; }

		// truss configs
		float Spacing { get; }

		/// <summary>
		/// Six exposure flags, one per side for each of cantilever, end vertical and porch.
		/// </summary>
		bool LeftCantileverExposed { get; }

		bool RightCantileverExposed { get; }

		bool LeftEndVerticalExposed { get; }

		bool RightEndVerticalExposed { get; }

		bool LeftPorchExposed { get; }

		bool RightPorchExposed { get; }

		HeelGeometry[] HeelDetails { get; }

		//modeled Framing and Gable bracing properties
		bool StructuralFasciaAtStart { get; }
		bool StructuralFasciaAtEnd { get; }

		IEnumerable<IWalingPlateGeometry> WalingPlates { get; }
		ModeledGableEndBracingCreationProperties ModeledGableEndBracingCreationInfo { get; }

		// modeled Loading
		IEnumerable<ITrussLoad> ModeledLoads { get; }
		/// <summary>
		/// Uses the same ITrussLoad element type as ModeledLoads, while
		/// UserloadsThatAffectLabelGrouping uses IUserLoadData.
		/// </summary>
		IEnumerable<ITrussLoad> ModeledUserLoads { get; }
		IEnumerable<IUserLoadData> UserloadsThatAffectLabelGrouping { get; }
		IEnumerable<IFloorZone> FloorZones { get; }

		ITrussDetailCollection TrussDetails { get; }

		int TrussSetNumber { get; }
		EntitySetType TrussSetType { get; }
		/// <summary>
		/// Nullable, so a truss may name no defining truss.
		/// </summary>
		Guid? DefiningTrussID { get; }

		IRakingTopChordData RakingTopChordData { get; }
		List<IRakingTopChordSegmentData> RakingTopChordSegments { get; }

		ILayinGableStudOptions LayinGableStudOptions { get; }

		IHipInfillOverframe HipInfillOverframeData { get; }

		IPiggyBackData PiggyBackData { get; }
		IHingePlatedData HingePlatedData { get; }
		IHangingBeamData HangingBeamData { get; }

		IMasterVariantRelationshipInformation MasterVariantRelations { get; }

		/// <summary>
		/// Uses the same IInfill type that IModelInformationProvider.GetTrussInfills returns, while
		/// attics come here as IAtticInfo instead of ISimpleAtticInfo.
		/// </summary>
		IEnumerable<IInfill> InfillAreas { get; }
		IEnumerable<IAtticInfo> AtticsInfo { get; }

		IParapetAttachmentInfo ParapetAttachmentInfo { get; }
		IEnumerable<IParapetAttachmentConnectionData> ParapetAttachmentConnectionData { get; }

		IEnumerable<IReductionDetail> ReductionDetails { get; }

		IEnumerable<IBoundaryCutDetail> BoundaryCutDetails { get; }

		ITrussMemberMaterial GetMaterialDefault(EntityTypeMember e);

		string Label { get; }

		bool LabelConsolidated { get; }

		string DesignTag { get; }

		float ValleyButtCutDistance { get; }

		float HeightRelativeToGround { get; }

		IModeledFloorData FloorData { get; }
		IChordLamination ChordLaminationData { get; }

		bool IsStackedRafter { get; }

		IModeledBirdBlockData BirdBlockData { get; }

		IWallOpeningData WallOpeningData { get; }

		InteriorPeakStyle? DefaultPeakStyle { get; }

		/// <summary>
		/// Uses IMechZoneTrussData, which adds material, centerline, decking thickness and ID to
		/// IMechZoneBasics.
		/// </summary>
		IEnumerable<IMechZoneTrussData> MechanicalZones { get; }
		IEnumerable<IHoistZoneTrussData> HoistZones { get; }

		IEnumerable<IModelLoadData> ModelLoadData { get; }

		float TruncatedTrussSetback { get; }

		bool DesignByOthers { get; }

		IEnumerable<Tuple<string, Point2D>> GetRestraintPositions();

		Guid EntityTypeID { get; }

		EntityTypeResults EntityTypeEvaluationResults { get; }

		/// <summary>
		/// Nullable, while FacilityID is a plain Guid and so is never null.
		/// </summary>
		Guid? ManagementStructureID { get; }

		Guid FacilityID { get; }

		string UserSpecifiedLabelCode { get; }

		int ParallelLikeEntityCount { get; }

		float ParallelLikeEntitySpacing { get; }

		string GetMaterialSchemeName();

		bool IsManufactured { get; }

		/// <summary>
		/// Level settings, next to the job settings container inherited from IModeledTrussFrame.
		/// </summary>
		ISettingsContainer<ICommonLevelSettings> LevelSettingsContainer { get; }

		PossibleWebbingOptions ConcentratedLoadWebbing { get; }
		float ConcentratedLoadMinMagnitude { get; }

		bool IsDescriptiveTruss { get; }

		bool IsPiggybackBaseTruss { get; }

		bool IsPiggybackCapTruss { get; }

		float LayinGableBCButtCut { get; }

		float LayinGableTCButtCut { get; }

		bool IsValleyRafter { get; }

		bool IsSupportedByFasciaTruss { get; }

		bool UseAutoStubLogic { get; }

		IEnumerable<ITextAnnotation> TextAnnotations {get;}

		IEnumerable<ISimpleDimension> UserDimensions { get;}
	}
}
