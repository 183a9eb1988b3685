namespace LormeNix.Bearings
{
  /// <summary>
  /// How a bearing's material is chosen. The first three keep the numbers the truss files store
  /// (user defined, same as the truss or better, from the consider list); NoChoice, which is
  /// never stored, follows them.
  /// </summary>
  public enum BearingMaterialChoiceTypeEnum
  {
    UserDefined = 0,
    BetterMaterial = 1,
    AlwaysUseFirstMaterial = 2,
    NoChoice = 3
  }
}
