using System;

namespace LormeNix.Common.BusinessEntities.Formulas
{
  /// <summary>
  /// The fixed IDs of the dynamic properties by their formula strings (the map the dynamic values
  /// take their IDs from), for the calculators that answer them (part 185's job information and
  /// MBA attribute calculators).
  /// </summary>
  public static class DynamicPropertyIds
  {
    /// <summary>The fixed ID of the formula string (for example "Job Properties.Attribute Value 1").</summary>
    public static bool TryGetId(string formulaString, out Guid id)
    {
      return DynamicValue<StringResult>.TryGetDynamicPropertyId(formulaString, out id);
    }
  }
}
