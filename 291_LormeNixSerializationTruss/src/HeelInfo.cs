/*
 * Carries the heel state for the left and right ends as nullable properties that come in matched
 * Left and Right pairs of the same type. The full constructor copies its fourteen arguments into
 * the matching properties without checking them. The empty constructor leaves every property null.
 */
using System;

namespace LormeNix.Serialization.Truss
{
  public sealed class HeelInfo
  {
    public HeelInfo () { }

    /// <summary>
    /// Arguments are positional and paired left then right with identical types, so swapping the
    /// two halves of a pair still compiles but stores each value on the wrong side.
    /// </summary>
    public HeelInfo (
        bool? solveLeftHeel,
        bool? solveRightHeel,
        bool? leftHeelChanged,
        bool? rightHeelChanged,
        float? leftWedgeSize,
        float? rightWedgeSize,
        HeelType? leftHeelType,
        HeelType? rightHeelType,
        ChangeHeelType? leftHeelChangeType,
        ChangeHeelType? rightHeelChangeType,
        Guid? considerListLeftPreviousID,
        Guid? considerListRightPreviousID,
        Guid? leftPreviousMaterialID,
        Guid? rightPreviousMaterialID)
    {
      SolveLeftHeel = solveLeftHeel;
      SolveRightHeel = solveRightHeel;
      LeftHeelChanged = leftHeelChanged;
      RightHeelChanged = rightHeelChanged;
      LeftWedgeSize = leftWedgeSize;
      RightWedgeSize = rightWedgeSize;
      LeftHeelType = leftHeelType;
      RightHeelType = rightHeelType;
      LeftHeelChangeType = leftHeelChangeType;
      RightHeelChangeType = rightHeelChangeType;
      ConsiderListLeftPreviousID = considerListLeftPreviousID;
      ConsiderListRightPreviousID = considerListRightPreviousID;
      LeftPreviousMaterialID = leftPreviousMaterialID;
      RightPreviousMaterialID = rightPreviousMaterialID;
    }

    public bool? SolveLeftHeel { get; set; }
    public bool? SolveRightHeel { get; set; }
    public bool? LeftHeelChanged { get; set; }
    public bool? RightHeelChanged { get; set; }
    public float? LeftWedgeSize { get; set; }
    public float? RightWedgeSize { get; set; }
    public HeelType? LeftHeelType { get; set; }
    public HeelType? RightHeelType { get; set; }
    public ChangeHeelType? LeftHeelChangeType { get; set; }
    public ChangeHeelType? RightHeelChangeType { get; set; }
    /// <summary>
    /// Four Guid? properties follow: two previous consider-list IDs and two previous material IDs.
    /// Null here only means that no ID was set.
    /// </summary>
    public Guid? ConsiderListLeftPreviousID { get; set; }
    public Guid? ConsiderListRightPreviousID { get; set; }
    public Guid? LeftPreviousMaterialID { get; set; }
    public Guid? RightPreviousMaterialID { get; set; }
  }
}
