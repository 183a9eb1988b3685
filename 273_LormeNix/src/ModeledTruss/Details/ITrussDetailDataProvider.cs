/*
 * Exposes one typed property for each kind of detail data. Floor kinds come first, then roof
 * kinds, then the PosiStrut-named roof kinds, and last the custom, tie-down, beam pocket and
 * interior peak data.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface ITrussDetailDataProvider
  {
    IFloorEndData FloorEndData { get; }
    IFloorTopChordEndData FloorTopChordEndData { get; }
    IFloorBottomChordIntermediateData FloorBottomChordIntermediateData { get; }
    /// <summary>
    /// IFloorLoadSupportData extends IFloorBottomChordIntermediateData, so this value can be passed
    /// wherever interior floor bottom chord data is expected.
    /// </summary>
    IFloorLoadSupportData FloorLoadSupportData { get; }
    IFloorTopChordIntermediateData FloorTopChordIntermediateData { get; }
    IFloorStrongbackData FloorStrongbackData { get; }
    IFloorChaseData FloorChaseData { get; }

    /// <summary>
    /// The key data also reaches its top chord end and floor end data through its own properties.
    /// </summary>
    IFloorKeyData FloorKeyData { get; }
    IFloorTopChordStepDetailData FloorTopChordStepDetailData { get; }
    IFloorBlockBearingEndDetailData FloorBlockBearingEndDetailData { get; }
    IRoofHeelEndData RoofHeelEndData { get; }
    IRoofRafterHeelEndData RoofRafterHeelEndData { get; }
    IRoofVerticalEndData RoofVerticalEndData { get; }
    IRoofFlushEndData RoofFlushEndData { get; }

    IRoofTopChordEndData RoofTopChordEndData { get; }
    IRoofBottomChordEndData RoofBottomChordEndData { get; }
    IRoofOverhangEndData RoofOverhangEndData { get; }
    IRoofRafterEndData RoofRafterEndData { get; }
    /// <summary>
    /// Shares the IRoofOverhangEndData type with RoofOverhangEndData, so code written for that
    /// interface serves both.
    /// </summary>
    IRoofOverhangEndData RoofNorthlightOverhangEndData { get;}
    IRoofKeyData RoofKeyData { get; }

    IRoofVerticalStepData RoofVerticalStepData { get; }
    IRoofBottomChordBearingSupportData RoofBottomChordBearingSupportData { get; }

    IRoofPosiStrutBottomChordBearingData RoofPosiStrutBottomChordBearingData { get; }
    IRoofPosiStrutTopChordBearingData RoofPosiStrutTopChordBearingData { get; }
    IRoofPosiStrutCantileverDetailData RoofPosiStrutCantileverDetailData { get; }
    IRoofPosiStrutBottomChordBearingIntermediateData RoofPosiStrutBottomChordBearingIntermediateData { get; }
    IRoofPosiStrutTopChordBearingIntermediateData RoofPosiStrutTopChordBearingIntermediateData { get; }
    IRoofPosiStrutFlushDetailData RoofPosiStrutFlushDetailData { get; }
    /// <summary>
    /// Returns ICustomTrussDetailData, which also carries the detail's name.
    /// </summary>
    ICustomTrussDetailData CustomizableDetailData { get; }
    /// <summary>
    /// Tie-down data carries its own detail type as well.
    /// </summary>
    ITieDownData TieDownData { get; }
    IRoofBeamPocketData RoofBeamPocketData { get; }
    IRoofInteriorPeakData RoofInteriorPeakData { get; }
  }
}
