/*
 * Holds one void-fill material with its ply count and per-ply width; Width multiplies them.
 */
using Daldaren.Materials;
using Daldaren.Shared;

namespace Daldaren.Entity
{
  class VoidFillMaterial
  {
    internal float Width { get { return MaterialWidth * Ply; } }

    internal bool IsThinned { get { return ThinnedWidth > Units.ToleranceDistance; } }

    internal NonDesignMaterialSelection Material;
    internal int Ply;
    internal float MaterialWidth;
    /// <summary>
    /// The constructor leaves this at 0, so IsThinned stays false until it is set above tolerance.
    /// </summary>
    internal float ThinnedWidth;

    internal VoidFillMaterial(NonDesignMaterialSelection material, int ply, float materialWidth)
    {
      Material = material;
      Ply = ply;
      MaterialWidth = materialWidth;
    }
  }
}
