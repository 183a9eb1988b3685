/*
 * Maps the hinged piggy-back flag on truss data to a three-way result: Unknown when the flag can't
 * be read, otherwise Equal or NotEqual.
 */
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Comparer;
using LormeNix.TrussDesign;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
  internal class HingedPiggyBackTrussComparer : IEntityTypePropertyComparer
  {
    public EntityTypeProperty PropertyType
    {
      get { return EntityTypeProperty.HingedPiggyBackTruss; }
    }

    public ComparePrecedenceHint ComparePrecedence
    {
      get { return ComparePrecedenceHint.High; }
    }

    public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
    {
      // Null and non-truss data yield Unknown rather than NotEqual, and the is test also keeps the
      // as cast below from producing null.
      if(data == null || !(data is ITrussTypeData))
      {
        return ComparerResult.Unknown;
      }

      ITrussTypeData trussData = data as ITrussTypeData;
      // A missing basic data or class, or an unset flag, likewise yields Unknown.
      if(trussData.BasicTrussTypeData == null || trussData.BasicTrussTypeData.TrussClass == null || !trussData.BasicTrussTypeData.TrussClass.IsHingedPiggyBackTruss.HasValue)
      {
        return ComparerResult.Unknown;
      }

      if(!trussData.BasicTrussTypeData.TrussClass.IsHingedPiggyBackTruss.Value)
      {
        return ComparerResult.NotEqual;
      }

      return ComparerResult.Equal;
    }
  }
}
