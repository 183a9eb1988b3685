/*
 * Declares a contract for updating cost data on a job's trusses.
 */
using LormeNix.Truss;
using System;
using System.Collections.Generic;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  public interface IDesignEngine
  {
    void UpdateTrussCostData(Guid jobId, IEnumerable<LormeNix.Truss.Truss> trusses);
  }
}
