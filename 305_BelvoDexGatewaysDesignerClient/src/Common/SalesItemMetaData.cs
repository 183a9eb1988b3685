/*
 * Immutable file metadata that pairs a sales item's reference string with its numeric id, both
 * fixed at construction and unchecked.
 */
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.Common
{
  public sealed class SalesItemMetaData : IFileMetaData
  {
    public string SalesItemReference { get; }

    public long SalesItemId { get; }

    public SalesItemMetaData(string reference, long salesItemId)
    {
      this.SalesItemReference = reference;
      this.SalesItemId = salesItemId;
    }
  }
}
