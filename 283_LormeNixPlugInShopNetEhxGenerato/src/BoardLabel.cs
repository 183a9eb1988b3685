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
    /// first names them, from 1000, so that none takes a number the database helper gives a meaning
    /// (6, 25, 40, 48, 51, 70, 71, 77, 87).
    /// </summary>
    public enum EHXFutCode
    {
      NonUsedType = -1,
      FlatMemberType = 1000,
      SheathingType = 1001,
      BracingType = 1002,
      SillplateType = 1003,
      TieplateType = 1004,
      UserHardwareType = 1005,
      LadderType = 1006,
      OpeningType = 1007,
      HeaderType = 1008,
      FlatagType = 1009,
      GABlockingType = 1010,
      TrussDesignWallType = 1011,
      EndStudType = 1012,
      CommonStudType = 1013,
      SingleStudType = 1014,
      CrippleType = 1015,
      StudType = 1016,
      SpliceType = 1017,
      SuspensionType = 1018,
      AssistorType = 1019,
      FlushTrimmerType = 1020,
      SlotTrimmerType = 1021,
      TenonTrimmerType = 1022,
      TrussType = 1023,
      SupportingTrussType = 1024,
      BlockingType = 1025,
      XBracingType = 1026,
      FlatHeaderType = 1027,
      CornerHeaderType = 1028,
      BoxedHeaderType = 1029,
      RAJackType = 1030,
      RALinkType = 1031,
      ERALinkType = 1032,
      BlockingcrossbraceType = 1033,
      RevTStrutType = 1034,
      GableStabilizerType = 1035,
      StrutType = 1036,
      SplitBlockingType = 1037,
      TopplateType = 1038,
      BottomplateType = 1039,
      OutriggerType = 1040,
      WebType = 1041,
      HRSuspenType = 1042,
      LiftingAssemblyType = 1043,
      InteriorType = 1044,
      MultiplateTopType = 105,
      MultiplateBottomType = 106,
      SquareType = 888
    }
  }
}
