/*
 * Ways a hanger condition is used; members after Fail continue 4, 5, 6.
 */
namespace LormeNix.ConnectionDesign.Objects
{
  public enum HangerConditionUsageType
  {
    None=0,
    Condition=1,
    DesignExtension=2,
    Fail = 3,
    FailWithSolution,
    InclusionCondition,
    InformationalCondition
  }
}
