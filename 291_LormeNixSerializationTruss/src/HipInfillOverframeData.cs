/*
 * Holds the overframe options for a hip infill: the overframe type, setdown, stud spacing and
 * minimum stud length, and the sheathing area, ply count and material ID. Every property is
 * nullable, so anything the empty constructor leaves unset reads as null. The full constructor
 * copies its ten arguments without range checks, so a zero or negative SheathPlys is kept as
 * given.
 */
using System;

namespace LormeNix.Serialization.Truss
{
  public sealed class HipInfillOverframeData
  {
    public HipInfillOverframeData () { }

    public HipInfillOverframeData (
      OverframeType? hipInfillOverframeType,
      float? setdown,
      bool? isSetdownVertical,
      bool? isRetainEar,
      SpacingMethod? spacingMethod,
      float? verticalStudSpacing,
      float? minStudLength,
      SheathArea? sheathArea,
      int? sheathPlys,
      Guid? sheathMaterialId)
    {
      HipInfillOverframeType = hipInfillOverframeType;
      Setdown = setdown;
      IsSetdownVertical = isSetdownVertical;
      IsRetainEar = isRetainEar;
      SpacingMethod = spacingMethod;
      VerticalStudSpacing = verticalStudSpacing;
      MinStudLength = minStudLength;
      SheathArea = sheathArea;
      SheathPlys = sheathPlys;
      SheathMaterialId = sheathMaterialId;
    }

    public OverframeType? HipInfillOverframeType { get; set; }
    public float? Setdown { get; set; }
    public bool? IsSetdownVertical { get; set; }
    public bool? IsRetainEar { get; set; }
    public SpacingMethod? SpacingMethod { get; set; }
    public float? VerticalStudSpacing { get; set; }
    public float? MinStudLength { get; set; }
    public SheathArea? SheathArea { get; set; }
    public int? SheathPlys { get; set; }
    public Guid? SheathMaterialId { get; set; }
  }
}
