/*
 * Node modifier mapping Guid keys to configured values, sequence numbers and sort orders.
 */
using System;
using System.Collections.Generic;
namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  public interface ISortModifier : INodeModifier
  {
    Dictionary<Guid, string> ConfiguredValues { get; }
    Dictionary<Guid, int> Sequences { get; }
    Dictionary<Guid, DataSortOrder> SortOrders { get; }
  }
}
