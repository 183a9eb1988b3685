/*
 * Wall component that keeps one ExternalInterferenceMember child for each external structural
 * entity connected to the wall. It exposes those children's bounding rectangles as interference
 * detection regions. TryAddInterference builds a member from a connection's intersection geometry,
 * TryRemoveInterference drops the member keyed by the external entity's ID, and
 * TryUpdateInterference runs remove and then add. The region collection is built lazily from the
 * children on first read and kept in the inherited interferenceDetectionRegions field. The
 * component cannot be edited, selected, shifted or broken, and it ignores material replacement.
 */
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;
using Daldaren.Geometry;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Daldaren.Entity
{
  /// <summary>
  ///   This component will create interference rectangles for each structural item connected to its wall
  /// </summary>
  [Serializable]
  public class ExternalInterferenceComponent : WoodWallComponentEntity
  {
    public ExternalInterferenceComponent()
    {
    }

    protected ExternalInterferenceComponent(ExternalInterferenceComponent source) : base(source)
    {
    }

    public override string EntityName => Strings.Text(Strings.ID.Label_ExternalInterference);

    public override string EntityTypeName => Strings.Text(Strings.ID.Label_ExternalInterference);

    public override bool IsEditable => false;

    public override bool Optionable => false;

    public bool IsViewValidForDrawing(ViewType requestedView)
    {
      return false;
    }

    public override bool ShouldSelectParentInstead()
    {
      return true;
    }

    public override bool ValidViewForSelection(ViewType view)
    {
      return false;
    }

    /// <summary>
    /// The field is assigned before CreateInterferenceDetectionRegions runs because that method
    /// adds through this property. Without that order, each read would find the field still null
    /// and call back into the builder.
    /// </summary>
    public override Region2DCollection InterferenceDetectionRegions
    {
      get
      {
        if (interferenceDetectionRegions == null)
        {
          interferenceDetectionRegions = new Region2DCollection();
          CreateInterferenceDetectionRegions();
        }

        return interferenceDetectionRegions;
      }
    }

    public override WoodWallComponent ComponentTypeName => WoodWallComponent.ExternalInterferenceComponent;

    public override int SortValue => 50;

    public override bool CanBeBroken => false;

    public override bool CanBeAutoBroken => false;

    public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
    {
    }

    /// <summary>
    /// Deserialization constructor; field values are restored by SerializeHelper.DataIn rather than
    /// by a base constructor.
    /// </summary>
    private ExternalInterferenceComponent(SerializationInfo info, StreamingContext context)
    {
      Serialization.SerializeHelper.DataIn(this, info, context);
    }

    public override IEntity CreateCopy()
    {
      return new ExternalInterferenceComponent(this);
    }

    public override bool Shift(float distance, float wallStart, float wallEnd)
    {
      return false;
    }

    public override bool ShiftEnabled(ViewType viewType)
    {
      return false;
    }

    public override bool CanBePartiallyMovedOutsideWall()
    {
      return false;
    }

    /// <summary>
    /// Each child polygon is reduced to its bounding rectangle. A rectangle already in the
    /// collection, as judged by ContainsExplicitly, is not added again.
    /// </summary>
    private void CreateInterferenceDetectionRegions()
    {
      foreach (ExternalInterferenceMember externalInterferenceMember in
        InternalEntities.Filter(true, typeof(ExternalInterferenceMember)))
      {
        var region = new Region2D(externalInterferenceMember.Poly.CalcBounds());

        if (!InterferenceDetectionRegions.ContainsExplicitly(region))
          InterferenceDetectionRegions.Add(region);
      }
    }

    /// <summary>
    /// Returns true only when a member is added. That requires four things: the external entity is
    /// not flagged Top, no member already has its ID, a region with enough area can be built, and
    /// the entity implements IWallExternalInterferenceResolution and reports that it requires wall
    /// resolution. Because of short-circuiting, the region is built only after the ID check passes.
    /// </summary>
    public bool TryAddInterference(ConnectionObject connectionObject)
    {
      var interferenceUpdated = false;
      var externalConnectingEntity = GetExternalConnectingEntity(connectionObject);

      // Ignore if it already exists or if we can't create a region
      if (externalConnectingEntity.StructureSubTypeFlags != StructuralSubTypeFlag.Top &&
          !TryGetExternalInterferenceMemberByID(externalConnectingEntity.ID, out _) &&
          TryCreateElevationInterferenceRegion(connectionObject, out var region))
      {
        if (externalConnectingEntity is IWallExternalInterferenceResolution externalInterferenceEntity)
        {
          if (externalInterferenceEntity.RequiresWallInterferenceResolution)
          {
            var autoInterferenceGroup = externalInterferenceEntity.ModelFixtureAutoInterferenceGroup;
            var external = new ExternalInterferenceMember(externalInterferenceEntity, region,
              externalConnectingEntity.EntityName, externalConnectingEntity.ID, autoInterferenceGroup);
            AddEntity(external);

            interferenceUpdated = true;
          }
        }
      }

      return interferenceUpdated;
    }

    /// <summary>
    /// Removes at most one member, the first whose ExternalEntityID matches, and returns whether
    /// one was found.
    /// </summary>
    public bool TryRemoveInterference(ConnectionObject connectionObject)
    {
      var interferenceUpdated = false;
      var externalConnectingEntity = GetExternalConnectingEntity(connectionObject);

      if (TryGetExternalInterferenceMemberByID(externalConnectingEntity.ID, out var externalInterferenceMember))
      {
        RemoveEntity(externalInterferenceMember);
        interferenceUpdated = true;
      }

      return interferenceUpdated;
    }

    /// <summary>
    /// Removal comes first so that the ID check in TryAddInterference passes and the member is
    /// rebuilt from the current geometry. The result is true if either step changed anything.
    /// </summary>
    public bool TryUpdateInterference(ConnectionObject connectionObject)
    {
      bool interferenceUpdated = TryRemoveInterference(connectionObject);
      interferenceUpdated |= TryAddInterference(connectionObject);

      return interferenceUpdated;
    }

    /// <summary>
    /// Picks the side of the connection that is not the wall. When Supported is a wood wall the
    /// Supporter is returned; otherwise Supported is returned.
    /// </summary>
    private IStructural GetExternalConnectingEntity(ConnectionObject connectionObject)
    {
      return connectionObject.Supported is IWoodWall 
        ? connectionObject.Supporter 
        : connectionObject.Supported;
    }

    /// <summary>
    /// Each world intersection point is mapped into wall-local space through the wall's plan view
    /// transformer and reduced to 2D with Point2DY. The wall's level height is then subtracted from
    /// y, so heights are measured from the wall's level. The result is the axis-aligned bounding
    /// rectangle of those points, and it must have more than ToleranceDistance squared of area.
    /// </summary>
    private bool TryCreateElevationInterferenceRegion(ConnectionObject connectionObject, out PolygonN interferenceRegion)
    {
      interferenceRegion = null;
      var elevationInterferenceRegion = new PolygonN();
      var zOffSet = ParentWall?.LevelHeight ?? 0.0f;

      foreach (var worldPoint in connectionObject.WorldIntersectionObject())
      {
        var localFPoint = ParentWall.PlanViewTransformer.Reverse(worldPoint).Point2DY();
        localFPoint = new FPoint(localFPoint.X, localFPoint.Y - zOffSet);

        elevationInterferenceRegion.AddPoint(localFPoint);
      }

      // With two or fewer points no region is made, interferenceRegion stays null, and the method
      // returns false.
      if (elevationInterferenceRegion.Points.Count() > 2)
        interferenceRegion = new PolygonN(elevationInterferenceRegion.CalcBounds());

      return interferenceRegion != null && interferenceRegion.Area() > Units.ToleranceDistance * Units.ToleranceDistance;
    }

    /// <summary>
    /// Linear scan over the ExternalInterferenceMember children that stops at the first
    /// ExternalEntityID equal to id. It returns false and a null out value when none matches.
    /// </summary>
    private bool TryGetExternalInterferenceMemberByID(Guid id, 
      out ExternalInterferenceMember externalInterferenceMember)
    {
      externalInterferenceMember = null;

      foreach (ExternalInterferenceMember interferenceMember in
        InternalEntities.Filter(true, typeof(ExternalInterferenceMember)))
      {
        if (interferenceMember.ExternalEntityID == id)
        {
          externalInterferenceMember = interferenceMember;
          break;
        }
      }

      return externalInterferenceMember != null;
    }
  }
}
