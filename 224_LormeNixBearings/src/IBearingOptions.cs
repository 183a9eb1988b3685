using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Bearings
{
  /// <summary>
  /// The bearing defaults a bearing is updated from (AlmedexBearing.Update).
  /// </summary>
  public interface IBearingOptions
  {
    IMaterial BearingMaterial { get; }
    IConsiderList BearingMaterialConsiderList { get; }
    BearingMaterialChoiceTypeEnum BearingMatChoiceTypeValue { get; }
    int UserDefinedBearingStress { get; }
  }
}
