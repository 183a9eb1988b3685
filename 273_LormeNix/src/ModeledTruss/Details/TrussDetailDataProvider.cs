namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Hands one detail's data out as the interface of its kind (part 318's details, whose data are
  /// their display settings); every other kind's slot is null.
  /// </summary>
  public class TrussDetailDataProvider : ITrussDetailDataProvider
  {
    private readonly TrussDetailType detailType;
    private readonly ITrussDetailData data;

    public TrussDetailDataProvider(TrussDetailType detailType, ITrussDetailData data)
    {
      this.detailType = detailType;
      this.data = data;
    }

    public IFloorEndData FloorEndData => data as IFloorEndData;
    public IFloorTopChordEndData FloorTopChordEndData => data as IFloorTopChordEndData;
    public IFloorBottomChordIntermediateData FloorBottomChordIntermediateData => data as IFloorBottomChordIntermediateData;
    public IFloorLoadSupportData FloorLoadSupportData => data as IFloorLoadSupportData;
    public IFloorTopChordIntermediateData FloorTopChordIntermediateData => data as IFloorTopChordIntermediateData;
    public IFloorStrongbackData FloorStrongbackData => data as IFloorStrongbackData;
    public IFloorChaseData FloorChaseData => data as IFloorChaseData;
    public IFloorKeyData FloorKeyData => data as IFloorKeyData;
    public IFloorTopChordStepDetailData FloorTopChordStepDetailData => data as IFloorTopChordStepDetailData;
    public IFloorBlockBearingEndDetailData FloorBlockBearingEndDetailData => data as IFloorBlockBearingEndDetailData;
    public IRoofHeelEndData RoofHeelEndData => data as IRoofHeelEndData;
    public IRoofRafterHeelEndData RoofRafterHeelEndData => data as IRoofRafterHeelEndData;
    public IRoofVerticalEndData RoofVerticalEndData => data as IRoofVerticalEndData;
    public IRoofFlushEndData RoofFlushEndData => data as IRoofFlushEndData;
    public IRoofTopChordEndData RoofTopChordEndData => data as IRoofTopChordEndData;
    public IRoofBottomChordEndData RoofBottomChordEndData => data as IRoofBottomChordEndData;
    public IRoofOverhangEndData RoofOverhangEndData => detailType == TrussDetailType.RoofNorthlightOverhangEnd ? null : data as IRoofOverhangEndData;
    public IRoofRafterEndData RoofRafterEndData => data as IRoofRafterEndData;
    public IRoofOverhangEndData RoofNorthlightOverhangEndData => detailType == TrussDetailType.RoofNorthlightOverhangEnd ? data as IRoofOverhangEndData : null;
    public IRoofKeyData RoofKeyData => data as IRoofKeyData;
    public IRoofVerticalStepData RoofVerticalStepData => data as IRoofVerticalStepData;
    public IRoofBottomChordBearingSupportData RoofBottomChordBearingSupportData => data as IRoofBottomChordBearingSupportData;
    public IRoofPosiStrutBottomChordBearingData RoofPosiStrutBottomChordBearingData => data as IRoofPosiStrutBottomChordBearingData;
    public IRoofPosiStrutTopChordBearingData RoofPosiStrutTopChordBearingData => data as IRoofPosiStrutTopChordBearingData;
    public IRoofPosiStrutCantileverDetailData RoofPosiStrutCantileverDetailData => data as IRoofPosiStrutCantileverDetailData;
    public IRoofPosiStrutBottomChordBearingIntermediateData RoofPosiStrutBottomChordBearingIntermediateData => data as IRoofPosiStrutBottomChordBearingIntermediateData;
    public IRoofPosiStrutTopChordBearingIntermediateData RoofPosiStrutTopChordBearingIntermediateData => data as IRoofPosiStrutTopChordBearingIntermediateData;
    public IRoofPosiStrutFlushDetailData RoofPosiStrutFlushDetailData => data as IRoofPosiStrutFlushDetailData;
    public ICustomTrussDetailData CustomizableDetailData => data as ICustomTrussDetailData;
    public ITieDownData TieDownData => data as ITieDownData;
    public IRoofBeamPocketData RoofBeamPocketData => data as IRoofBeamPocketData;
    public IRoofInteriorPeakData RoofInteriorPeakData => data as IRoofInteriorPeakData;
  }
}
