/*
 * Turns the skirt-truss flag of truss data into Unknown, Equal or NotEqual, and reports High
 * precedence.
 */
using LormeNix.EntityTypes;
using LormeNix.EntityTypes.Comparer;
using LormeNix.TrussDesign;
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
  internal class SkirtTrussComparer : IEntityTypePropertyComparer
  {
    public EntityTypeProperty PropertyType
    {
      get { return EntityTypeProperty.SkirtTruss; }
    }

    public ComparePrecedenceHint ComparePrecedence
    {
      get { return ComparePrecedenceHint.High; }
    }

    public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
    {
      // The type test guards the as cast below, so trussData can't be null past this point.
      if(data == null || !(data is ITrussTypeData))
      {
        return ComparerResult.Unknown;
      }

      ITrussTypeData trussData = data as ITrussTypeData;
      // The null checks run left to right and short-circuit, so no member of a null object is
      // read, and an unset flag gives Unknown.
      if(trussData.BasicTrussTypeData == null || trussData.BasicTrussTypeData.TrussClass == null || !trussData.BasicTrussTypeData.TrussClass.IsSkirtTruss.HasValue)
      {
        return ComparerResult.Unknown;
      }

      if(!trussData.BasicTrussTypeData.TrussClass.IsSkirtTruss.Value)
      {
        return ComparerResult.NotEqual;
      }

      return ComparerResult.Equal;
    }
  }
}
