/*
 * Holds fastener spacings for the primary and secondary sides, interior and perimeter, plus an end
 * gap. The material they apply to is given either as an IMaterial object or as a bare Guid. Both
 * public constructors pass the spacings through the protected one. MaterialID resolves to the
 * material's Id when an object was supplied, and otherwise to the stored Guid. GetHashCode mixes
 * MaterialID with the four spacings.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public class FastenerSetDetail : IFastenerSetDetail
  {
    private Guid _materialID;

    public FastenerSetDetail(IMaterial material, float primaryInteriorSpacing, float primaryPerimeterSpacing, float secondaryInteriorSpacing, float secondaryPerimeterSpacing, float primarySideFastenerEndGap)
      : this(primaryInteriorSpacing, primaryPerimeterSpacing, secondaryInteriorSpacing, secondaryPerimeterSpacing, primarySideFastenerEndGap)
    {
      Material = material;
      // Clears the stored Guid so the identifier comes only from the material object; if material
      // is null, MaterialID then returns Guid.Empty.
      _materialID = Guid.Empty;
    }

    public FastenerSetDetail(Guid materialId, float primaryInteriorSpacing, float primaryPerimeterSpacing, float secondaryInteriorSpacing, float secondaryPerimeterSpacing, float primarySideFastenerEndGap)
      : this(primaryInteriorSpacing, primaryPerimeterSpacing, secondaryInteriorSpacing, secondaryPerimeterSpacing, primarySideFastenerEndGap)
    {
      _materialID = materialId;
    }

    protected FastenerSetDetail(float primaryInteriorSpacing, float primaryPerimeterSpacing, float secondaryInteriorSpacing, float secondaryPerimeterSpacing, float primarySideFastenerEndGap)
    {
      PrimaryInteriorSpacing = primaryInteriorSpacing;
      PrimaryPerimeterSpacing = primaryPerimeterSpacing;
      SecondaryInteriorSpacing = secondaryInteriorSpacing;
      SecondaryPerimeterSpacing = secondaryPerimeterSpacing;
      PrimarySideFastenerEndGap = primarySideFastenerEndGap;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Multiply-then-xor mixing with the FNV offset basis and prime; unchecked lets the int
        // multiplication wrap around instead of throwing on overflow.
        var hash = (int)2166136261;
        {
          hash = (hash * 16777619) ^ MaterialID.GetHashCode();
          hash = (hash * 16777619) ^ PrimaryInteriorSpacing.GetHashCode();
          hash = (hash * 16777619) ^ PrimaryPerimeterSpacing.GetHashCode();
          hash = (hash * 16777619) ^ SecondaryInteriorSpacing.GetHashCode();
          // PrimarySideFastenerEndGap is not mixed in, so two details that differ only in end gap
          // produce the same hash.
          hash = (hash * 16777619) ^ SecondaryPerimeterSpacing.GetHashCode();
        }

        return hash;
      }
    }

    public IMaterial Material { get; }

    public float PrimaryInteriorSpacing { get; }

    public float PrimaryPerimeterSpacing { get; }

    public float SecondaryInteriorSpacing { get; }

    public float SecondaryPerimeterSpacing { get; }

    public Guid MaterialID
    {
      get
      {
        if (Material != null)
          return Material.Id;

        return _materialID;
      }
    }

    /// <summary>
    /// This is the only property with a public setter, and changing it does not affect the hash
    /// code.
    /// </summary>
    public float PrimarySideFastenerEndGap { get; set; }
  }
}
