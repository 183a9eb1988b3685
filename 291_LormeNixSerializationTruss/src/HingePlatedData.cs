/*
 * Holds the settings for a plated hinge: its type, a provided height with two flags on how that
 * height is read, gaps, the splice plate type, a field break joint option, and an optional upper
 * TC material. The full constructor copies its twelve arguments into the matching properties. The
 * empty constructor leaves them unset, with nullable values as null.
 */
namespace LormeNix.Serialization.Truss
{
  public sealed class HingePlatedData
  {
    public HingePlatedData () { }

    public HingePlatedData (
      HingePlatedType? hingePlatedType,
      float? providedHeight,
      bool? heightRepresentsTopStub,
      bool? includeOverallHeightDifference,
      float? foldedHorizontalGap,
      HingeSplicePlateType? splicePlatetype,
      float? minimum45DegreeButtCut,
      bool? isFieldBreakJoint,
      float? fieldBreakJointGap,
      bool? useUpperTCMaterial,
      float? upperTCMaterialSize,
      StructureTrussMemberMaterial upperTCMaterial)
    {
      HingePlatedType = hingePlatedType;
      ProvidedHeight = providedHeight;
      HeightRepresentsTopStub = heightRepresentsTopStub;
      IncludeOverallHeightDifference = includeOverallHeightDifference;
      FoldedHorizontalGap = foldedHorizontalGap;
      SplicePlatetype = splicePlatetype;
      Minimum45DegreeButtCut = minimum45DegreeButtCut;
      // The field break gap and the upper TC size and material sit next to the IsFieldBreakJoint
      // and UseUpperTCMaterial flags, but they are stored whatever those flags hold, including
      // when a flag is false or null.
      IsFieldBreakJoint = isFieldBreakJoint;
      FieldBreakJointGap = fieldBreakJointGap;
      UseUpperTCMaterial = useUpperTCMaterial;
      UpperTCMaterialSize = upperTCMaterialSize;
      UpperTCMaterial = upperTCMaterial;
    }

    public HingePlatedType? HingePlatedType { get; set; }
    public float? ProvidedHeight { get; set; }
    public bool? HeightRepresentsTopStub { get; set; }
    public bool? IncludeOverallHeightDifference { get; set; }
    public float? FoldedHorizontalGap { get; set; }
    public HingeSplicePlateType? SplicePlatetype { get; set; }
    public float? Minimum45DegreeButtCut { get; set; }
    public bool? IsFieldBreakJoint { get; set; }
    public float? FieldBreakJointGap { get; set; }
    public bool? UseUpperTCMaterial { get; set; }
    public float? UpperTCMaterialSize { get; set; }
    /// <summary>
    /// UpperTCMaterial is the only member here declared without ?.
    /// </summary>
    public StructureTrussMemberMaterial UpperTCMaterial { get; set; }
  }
}
