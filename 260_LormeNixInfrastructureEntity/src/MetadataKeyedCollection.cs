using System.Collections.ObjectModel;
using System;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Generic <see cref="KeyedCollection&lt;string,TItem&gt;"/> 
  /// where <see cref="TItem"/> is an <see cref="IBusinessObject"/>.
  /// </summary>
  /// <typeparam name="TItem">Type of business object.</typeparam>
  /// <remarks>This class derives from <see cref="KeyedCollection&lt;string,TItem&gt;"/>
  /// and specifies that key values are of <see cref="IBusinessObject.TypeName"/> for
  /// items of <see cref="IBusinessObject"/>.
  /// It is used in <see cref="IBusinessObject.MetadataCollection"/> to store
  /// metadata information.  It allows looking up of metadata object of certain type
  /// based on its <see cref="IBusinessObject.TypeName"/>.
  /// </remarks>
  public class MetadataKeyedCollection<TItem> : KeyedCollection<string, TItem> where TItem : IBusinessObject
  {
    /// <summary>
    /// Override <see cref="KeyedCollection&lt;string, TItem&gt;.GetKeyForItem"/>.
    /// </summary>
    /// <param name="item">item being added to collection.</param>
    /// <returns><see cref="IBusinessObject.TypeName"/> of <see cref="item"/>.</returns>
    protected override string GetKeyForItem(TItem item)
    {
      // The key is TypeName, so two items with the same TypeName cannot both be added; the second
      // Add throws. A null TypeName also makes Add throw.
      return item.TypeName;
    }
  }
}
