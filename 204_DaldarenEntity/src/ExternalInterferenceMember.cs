/*
 * One rectangular interference region inside a wall that remembers the external entity it came
 * from by reference, name and ID. Wall-resolution need, fixture group, and interference type
 * mapping and lookup are forwarded to that entity; the last three have fallbacks when the
 * reference is null. The auto-interference type is fixed at construction from a fixture group
 * number, and the copy constructor carries every value over from the source.
 */
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared;
using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
  // This is a single external interference region (ie for an end cripple)
  // Note that all of the external interferences for a single wall could just as easily be combined into a single
  // InterferenceMember as long as we have a way to identify which of them are unique.
  [Serializable]
  public class ExternalInterferenceMember : EntityBase, IWallExternalInterferenceResolution, IWoodWallInterferenceMember, IBelongInWall
  {

    /// <summary>
    /// modelFixtureInterferenceGroup defaults to 0, which maps to
    /// AutoInterferenceComponentType.Default.
    /// </summary>
    public ExternalInterferenceMember(IWallExternalInterferenceResolution externalInterferenceEntity, PolygonN interferenceRegion, string externalEntityName, Guid externalEntityID, int modelFixtureInterferenceGroup = 0)
    {
      ExternalInterferenceEntity = externalInterferenceEntity;
      Poly = interferenceRegion;
      ExternalEntityName = externalEntityName;
      ExternalEntityID = externalEntityID;
      AutoInterferenceCompType = GetInitialAutoInterferenceCompType(modelFixtureInterferenceGroup);
    }

    protected ExternalInterferenceMember(ExternalInterferenceMember source) : base(source)
    {
      ExternalInterferenceEntity = source.ExternalInterferenceEntity;
      Poly = source.Poly;
      ExternalEntityName = source.ExternalEntityName;
      ExternalEntityID = source.ExternalEntityID;
      AutoInterferenceCompType = source.AutoInterferenceCompType;
    }

    public override string EntityName => ExternalEntityName;

    public override string EntityTypeName => Strings.Text(Strings.ID.Label_ExternalInterferenceMember);

    public string ExternalEntityName { get; }
    public Guid ExternalEntityID { get; }
    /// <summary>
    /// True only when the fixture group given at construction was 1 through 10.
    /// </summary>
    public bool RequiresAutoInterferenceResolution => AutoInterferenceCompType != AutoInterferenceComponentType.Default;
    public AutoInterferenceComponentType AutoInterferenceCompType { get; }
    public IWallExternalInterferenceResolution ExternalInterferenceEntity { get; }
    
    public override bool RegisterLocalMaskEnums()
    {
      return false;
    }

    #region Serialization

    private ExternalInterferenceMember(SerializationInfo info, StreamingContext context)
    {
       Serialization.SerializeHelper.DataIn(this, info, context);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      Serialization.SerializeHelper.DataOut(this, info, context);
    }
    #endregion

    /// <summary>
    /// Null when the parent is not an ExternalInterferenceComponent or has no wall.
    /// </summary>
    public IWall ParentWall => (Parent as ExternalInterferenceComponent)?.ParentWall;

    public IEntity CreateCopy()
    {
      return new ExternalInterferenceMember(this);
    }

    /// <summary>
    /// These two mirror each other. When the wall's primary side is Right, the left side is at
    /// Thickness and the right side at 0; otherwise it is the reverse. Example: with Thickness 6
    /// and primary side Left, left is 0 and right is 6.
    /// </summary>
    public float RightSideLocation => ParentWall.PrimarySide != WallPrimarySide.Right ? ParentWall.Thickness : 0;
    public float LeftSideLocation => ParentWall.PrimarySide != WallPrimarySide.Right ? 0 : ParentWall.Thickness;
    public PolygonN Poly { get; }
    public bool RequiresWallInterferenceResolution => ExternalInterferenceEntity.RequiresWallInterferenceResolution;
    public int ModelFixtureAutoInterferenceGroup => ExternalInterferenceEntity?.ModelFixtureAutoInterferenceGroup ?? 0;

    public void MapInterferenceType(FPointArrayReadonly interferenceRegion, InterferenceType interferenceType)
    {
      ExternalInterferenceEntity?.MapInterferenceType(interferenceRegion, interferenceType);
    }

    /// <summary>
    /// With no external entity, the member reports TwoBitInterferenceBoth.
    /// </summary>
    public InterferenceType GetInterferenceType(FPointArrayReadonly interferencePoints)
    {
      return ExternalInterferenceEntity != null
        ? ExternalInterferenceEntity.GetInterferenceType(interferencePoints)
        : InterferenceType.TwoBitInterferenceBoth;
    }

    /// <summary>
    /// Groups 1 to 10 map in order to FixtureInterferenceA through FixtureInterferenceJ. Every
    /// other value, including 0, negatives and values above 10, gives Default, which makes
    /// RequiresAutoInterferenceResolution false.
    /// </summary>
    private AutoInterferenceComponentType GetInitialAutoInterferenceCompType(int modelFixtureInterferenceGroup)
    {
      switch (modelFixtureInterferenceGroup)
      {
        case 1:
          return AutoInterferenceComponentType.FixtureInterferenceA;
        case 2:
          return AutoInterferenceComponentType.FixtureInterferenceB;
        case 3:
          return AutoInterferenceComponentType.FixtureInterferenceC;
        case 4:
          return AutoInterferenceComponentType.FixtureInterferenceD;
        case 5:
          return AutoInterferenceComponentType.FixtureInterferenceE;
        case 6:
          return AutoInterferenceComponentType.FixtureInterferenceF;
        case 7:
          return AutoInterferenceComponentType.FixtureInterferenceG;
        case 8:
          return AutoInterferenceComponentType.FixtureInterferenceH;
        case 9:
          return AutoInterferenceComponentType.FixtureInterferenceI;
        case 10:
          return AutoInterferenceComponentType.FixtureInterferenceJ;
        default:
          return AutoInterferenceComponentType.Default;
      }
    }
  }
}
