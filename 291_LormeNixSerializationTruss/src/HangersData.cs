/*
 * Holds hanger-related settings in a mutable object: two LoadGroup lists and two nullable flags,
 * set either through the full constructor or one property at a time after the empty constructor.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
  public sealed class HangersData
  {
    public HangersData () { }

    /// <summary>
    /// Both lists are stored as the references passed in rather than copied, so later changes to
    /// the caller's lists also show up here.
    /// </summary>
    public HangersData (
      List<LoadGroup> mploadGroupArray,
      List<LoadGroup> mpTempLoadGroupArray,
      bool? bMetric,
      bool? bSplitRoofNFloor)
    {
      MploadGroupArray = mploadGroupArray;
      MpTempLoadGroupArray = mpTempLoadGroupArray;
      BMetric = bMetric;
      BSplitRoofNFloor = bSplitRoofNFloor;
    }

    public List<LoadGroup> MploadGroupArray { get; set; }
    public List<LoadGroup> MpTempLoadGroupArray { get; set; }
    public bool? BMetric { get; set; }
    public bool? BSplitRoofNFloor { get; set; }
  }
}
