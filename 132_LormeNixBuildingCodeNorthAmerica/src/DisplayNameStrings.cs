/*
 * Looks up display text for labels, messages and captions by enum ID. Text hands the ID to the
 * shared Strings.Text lookup and keeps no state of its own. The nested factory supplies an
 * AliasedStrings typed on DisplayNameStringID, so the enum below is the set of keys that table is
 * built over.
 */
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.BuildingCode.NorthAmerica.Resources
{
	public class DisplayNameStrings
	{
		/// <summary>
		/// Returns the string for the given unique string ID.
		/// </summary>
		public static string Text(DisplayNameStringID id)
		{
			// The result is whatever the shared Strings.Text returns for this enum value, so this
			// class needs no instance and no setup before use.
			return Strings.Text(id);
		}

		public class DisplayNameStringFactory : StringFactory
		{
			public override AliasedStrings GetStrings()
			{
				// A new AliasedStrings is built on every call, typed on DisplayNameStringID and
				// pointed at the resources by the fully qualified name in this literal; moving or
				// renaming those resources means changing the literal too.
				return new AliasedStrings<DisplayNameStringID>("LormeNix.BuildingCode.NorthAmerica.Resources.Resources");
			}
		}

		/// <summary>
		/// Members carry no explicit values, so each takes its position counted from zero:
		/// GirderLoadProps_EndJackTypeOpenJackRafter is 0 and
		/// GirderLoadProps_EndJackTypePartialJack is 1. Inserting or reordering a member shifts the
		/// number of every member after it.
		/// </summary>
		public enum DisplayNameStringID
		{
			GirderLoadProps_EndJackTypeOpenJackRafter,
			GirderLoadProps_EndJackTypePartialJack,
			GirderLoadProps_EndJackTypeClosedJack,
			GirderLoadProps_CornerFramingTypeClosedJack,
			GirderLoadProps_CornerFramingTypeOpenJackRafter,
			GirderLoadProps_CornerFramingTypeCornerRafterConv,
			GirderLoadProps_CornerFramingTypeCornerGirder,
			GirderLoadProps_CarriedOnTypeTopChord,
			GirderLoadProps_CarriedOnTypeBottomChord,
			GirderLoadProps_LoadFromTypeFrontside,
			GirderLoadProps_LoadFromTypeBackside,
			GirderLoadProps_LoadFromTypeBothsides,
			GirderLoadProps_LoadFromTypeTopEdge,
			GirderLoadProps_FasciaBeamLocationTypeEndOfCantilever,
			GirderLoadProps_FasciaBeamLocationTypeEndOfOverhang,
			GirderLoadProps_LoadTypeStandard,
			GirderLoadProps_LoadTypeStepDown,
			GirderLoadProps_LoadTypeDutchHip,
			GirderLoadProps_LoadTypeCorner,
			GirderLoadProps_LoadTypeCalHip,
			GirderLoadProps_LoadTypeCalHipSubgirder,
			GirderLoadProps_LoadTypeCalHipWSubgirder,
			GirderLoadProps_LoadTypeAtlanticHip,
			TrussLoadError_AutomaticSprinklerOnTopOrBottom,
			TrussLoadError_SpanWarning,
			TrussLoadError_WarningBanner,
			TrussLoadError_WaterTankSpan,
			LoadTypeEnum_LT_CONC,
			LoadTypeEnum_LT_UNIFORM,
			LiveLoadCondEnum_LLC_INCLUDE_ALL_LIVE_LOADS,
			LiveLoadCondEnum_LLC_INCLUDE_NO_ADDITIONAL_LIVE_LOADS,
			LiveLoadCondEnum_LLC_INCLUDE_ONLY_LONG_TERM_LIVE_LOADS,
			MeasureFromEnum_Left,
			MeasureFromEnum_Right,
			DragLoadRestraint_LoadRestraintCategory,
			DragLoadRestraint_DragLoadDist1,
			DragLoadRestraint_DragLoadDist2,
			DragLoadRestraint_DragLoadMeasureFrom,
			DragLoadRestraint_DragLoadRestraintChordLocation,
			DragLoadSetting_DOLCategory,
			DragLoadSetting_DOLName,
			DragLoadCondition_LoadingConditionCategory,
			DragLoadCondition_DragLoadType,
			DragLoadCondition_TotalDragLoad,
			DragLoadCondition_DragLiveLoadCondition,
			DragLoadCondition_Wind,
			DragLoadCondition_Seismic,
			LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindPressure_Description,
			LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDeflection_Description,
			// Read by the North American building codes (part 226) under these names.
			WaterTank_TooClose,
			WaterTank_Input_Problem,
			Loading,
			YouMustChooseAtleastOneChord,
			DISTANCE_MESSAGE_ID,
			DISTANCE_CAPTION_ID,
			// Read by the loading (part 278) under these names.
			DN_StdGirder,
			DN_PrimeHip,
			DN_DutchHip,
			DN_CornerGirder,
			DN_CaliforniaHip,
			DN_CaliforniaPH,
			DN_CaliforniaSub,
			DN_AtlanticHip,
			IDS_C_FRONT_SIDE,
			IDS_C_BACK_SIDE,
			IDS_C_TOP_CHORD,
			IDS_C_BOTTOM_CHORD,
		}
	}
}
