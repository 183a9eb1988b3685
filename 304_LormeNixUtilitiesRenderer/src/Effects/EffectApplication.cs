using System;

namespace LormeNix.Utilities.Renderer.Effects
{
  /// <summary>Defines where a global effect applies to a given model/scene.</summary>
  public struct EffectApplication
  {
    /// <summary>Bit mask that defines which geometry usage types are allowed for this effect application.</summary>
    public GeometryUsageFlags MeshGeometryUsage;

    /// <summary>Bit mask that defines which mesh visual appearance styles are allowed for this effect application.</summary>
    public PrimitiveAppearanceFlags MeshPrimitiveAppearance;

    /// <summary>Bit mask that defines which primitive types are allowed for this effect application.</summary>
    public PrimitiveTypeFlags MeshPrimitiveType;

    /// <summary>Determines if a given <i>mesh</i> and its <i>geometry usage type</i> is a match for this effect application.</summary>
    /// <param name="sourceMesh"><see cref="MeshData"/> to use for comparison to this effect application.</param>
    /// <param name="modelMeshUsage"><see cref="GeometryUsage"/> that the given <i>mesh</i> is participating in with its host model.</param>
    /// <returns><see langword="true"/> if the given <i>mesh</i> matches this effect application configuration, otherwise <see langword="false"/>.</returns>
    public bool Contains(MeshData sourceMesh, GeometryUsage modelMeshUsage)
    {
      bool meshVisibilityFlagMatch = false;

      switch (modelMeshUsage)
      {
        case GeometryUsage.Primary: meshVisibilityFlagMatch |= ((MeshGeometryUsage & GeometryUsageFlags.Primary) == GeometryUsageFlags.Primary); break;
        case GeometryUsage.Temporary: meshVisibilityFlagMatch |= ((MeshGeometryUsage & GeometryUsageFlags.Temporary) == GeometryUsageFlags.Temporary); break;
      }

      // Each appearance trait the mesh has can add a match independently; a mesh with none of them
      // adds nothing here.
      if (sourceMesh.IsAlphaBlended)
        meshVisibilityFlagMatch |= ((MeshPrimitiveAppearance & PrimitiveAppearanceFlags.AlphaBlended) == PrimitiveAppearanceFlags.AlphaBlended);

      if (sourceMesh.IsLit)
        meshVisibilityFlagMatch |= ((MeshPrimitiveAppearance & PrimitiveAppearanceFlags.Lighting) == PrimitiveAppearanceFlags.Lighting);

      if (sourceMesh.HasTexture)
        meshVisibilityFlagMatch |= ((MeshPrimitiveAppearance & PrimitiveAppearanceFlags.Texturing) == PrimitiveAppearanceFlags.Texturing);

      switch (sourceMesh.PrimitiveType)
      {
        case PrimitiveType.Point: meshVisibilityFlagMatch |= ((MeshPrimitiveType & PrimitiveTypeFlags.Point) == PrimitiveTypeFlags.Point); break;
        case PrimitiveType.Line: meshVisibilityFlagMatch |= ((MeshPrimitiveType & PrimitiveTypeFlags.Line) == PrimitiveTypeFlags.Line); break;
        case PrimitiveType.Triangle: meshVisibilityFlagMatch |= ((MeshPrimitiveType & PrimitiveTypeFlags.Triangle) == PrimitiveTypeFlags.Triangle); break;
      }

      return meshVisibilityFlagMatch;
    }

    /// <summary>Mask to toggle applicable primitive geometry usages.</summary>
    [Flags()]
    public enum GeometryUsageFlags
    {
      /// <summary>Invalid geometry usage application filter value.</summary>
      None = 0x0000,

      /// <summary>Usage filter to toggle on effects that will be applied to <see cref="GeometryUsage.Primary"/> primitives.</summary>
      Primary = 0x0001,

      /// <summary>Usage filter to toggle on effects that will be applied to <see cref="GeometryUsage.Temporary"/> primitives.</summary>
      Temporary = 0x0002,

      /// <summary>Usage filter to toggle on effects that will be applied to all primitives.</summary>
      All = Primary | Temporary
    }

    /// <summary>Mask to toggle applicable primitive visual appearances.</summary>
    [Flags()]
    public enum PrimitiveAppearanceFlags
    {
      /// <summary>No appearance filters toggled.</summary>
      None = 0x0000,

      /// <summary>Appearance filter to toggle on effects that will be applied to alpha blended primitives.</summary>
      AlphaBlended = 0x0001,

      /// <summary>Appearance filter to toggle on effects that will be applied to lit primitives.</summary>
      Lighting = 0x0002,

      /// <summary>Appearance filter to toggle on effects that will be applied to textured primitives.</summary>
      Texturing = 0x0004,

      /// <summary>Appearance filter to toggle on effects that will be applied to all appearance types.</summary>
      All = AlphaBlended | Lighting | Texturing
    }

    /// <summary>Mask to toggle applicable primitive type.</summary>
    [Flags()]
    public enum PrimitiveTypeFlags
    {
      /// <summary>No primitive type filters toggled.</summary>
      None = 0x0000,

      /// <summary>Primitive type filter to toggle on effects that will be applied to point primitives.</summary>
      Point = 0x0001,

      /// <summary>Primitive type filter to toggle on effects that will be applied to line primitives.</summary>
      Line = 0x0002,

      /// <summary>Primitive type filter to toggle on effects that will be applied to triangle primitives.</summary>
      Triangle = 0x0004,

      /// <summary>Primitive type filter to toggle on effects that will be applied to all primitive types.</summary>
      All = Point | Line | Triangle
    }
  }
}
