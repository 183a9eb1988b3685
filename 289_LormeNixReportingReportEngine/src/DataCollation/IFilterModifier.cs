/*
 * Node modifier holding configured values keyed by Guid, plus lists of filter ids to include and
 * exclude.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  public interface IFilterModifier : INodeModifier
  {
    Dictionary<Guid, string> ConfiguredValues { get; }
    List<Guid> IncludeFilterIds { get; }
    List<Guid> ExcludeFilterIds { get; }
  }
}
