/*
 * Declares what each property comparer supplies: the property it checks, its precedence, and the
 * three-way comparison.
 */
using System.Collections.Generic;

namespace LormeNix.EntityTypes.Comparer
{
  internal interface IEntityTypePropertyComparer
  {
    ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings);
    ComparePrecedenceHint ComparePrecedence { get; }
    EntityTypeProperty PropertyType { get; }
  }
}
