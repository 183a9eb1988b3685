namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  /// <summary>
  /// The EHX (ShopNet) family member codes the export writes into each board's and sub-assembly's
  /// FamilyMember (the "Fut" column of the ShopNet database). Only this part reads them.
  /// </summary>
  public static class BoardLabel
  {
    /// <summary>
    /// The codes given by the part's files: MultiplateTopType 105 and MultiplateBottomType 106
    /// (ShopNetExport's comments, ShopNetDatabaseHelpers' count code 0), SquareType 888 (the code
    /// BoardObj.ToXml reads as a placeholder part; the export's dummy board and unmapped members
    /// take it), NonUsedType -1 (among the codes the database helper counts with code 9). The
    /// numbers of the other codes are given by no file: they are numbered in the order the export
    /// first names them, from 1.
    /// </summary>
    public enum EHXFutCode
    {
      NonUsedType = -1,
      FlatMemberType = 1,
      SheathingType = 2,
      BracingType = 3,
      SillplateType = 4,
      TieplateType = 5,
      UserHardwareType = 6,
      LadderType = 7,
      OpeningType = 8,
      HeaderType = 9,
      FlatagType = 10,
      GABlockingType = 11,
      TrussDesignWallType = 12,
      EndStudType = 13,
      CommonStudType = 14,
      SingleStudType = 15,
      CrippleType = 16,
      StudType = 17,
      SpliceType = 18,
      SuspensionType = 19,
      AssistorType = 20,
      FlushTrimmerType = 21,
      SlotTrimmerType = 22,
      TenonTrimmerType = 23,
      TrussType = 24,
      SupportingTrussType = 25,
      BlockingType = 26,
      XBracingType = 27,
      FlatHeaderType = 28,
      CornerHeaderType = 29,
      BoxedHeaderType = 30,
      RAJackType = 31,
      RALinkType = 32,
      ERALinkType = 33,
      BlockingcrossbraceType = 34,
      RevTStrutType = 35,
      GableStabilizerType = 36,
      StrutType = 37,
      SplitBlockingType = 38,
      TopplateType = 39,
      BottomplateType = 40,
      OutriggerType = 41,
      WebType = 42,
      HRSuspenType = 43,
      LiftingAssemblyType = 44,
      InteriorType = 45,
      MultiplateTopType = 105,
      MultiplateBottomType = 106,
      SquareType = 888
    }
  }
}
