/*
 * Carries one user-added load as six nullable values: a single magnitude, start and end
 * magnitudes, and enums for load set, load subset and distribution. The constructors either leave
 * all six null or copy them in unchanged.
 */
namespace LormeNix.Serialization.Truss {
  public sealed class AdditionalUserLoadTypeInfoNA {
    /// <summary>
    /// LoadVal, StartingLoadVal and EndingLoadVal are all kept; LoadDistributionType does not
    /// choose between them.
    /// </summary>
    public float? LoadVal { get; set; }

    public float? StartingLoadVal { get; set; }

    public float? EndingLoadVal { get; set; }

    public LoadSetEnum? LoadType { get; set; }

    public LoadSubSetEnum? LoadSubSetEnum { get; set; }

    public LoadDistributionType? LoadDistributionType { get; set; }

    public AdditionalUserLoadTypeInfoNA() {
    }

    public AdditionalUserLoadTypeInfoNA(float? loadVal, float? startingLoadVal, float? endingLoadVal, LoadSetEnum? loadType, LoadSubSetEnum? loadSubSetEnum, LoadDistributionType? loadDistributionType) {
      LoadVal = loadVal;
      StartingLoadVal = startingLoadVal;
      EndingLoadVal = endingLoadVal;
      LoadType = loadType;
      LoadSubSetEnum = loadSubSetEnum;
      LoadDistributionType = loadDistributionType;
    }
  }
}
