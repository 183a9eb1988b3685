/*
 * Computes one load combination: a single factor times the sum of the loads whose load case
 * component is in a fixed set. It can read the loads from a bearing or from a
 * LocatedUserPointLoads collection, and each source has its own sum and trace helper. The trace
 * helpers log the same arithmetic and run only when TRACE_LOAD_COMBINATIONS is defined.
 */
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Daldaren.Entity
{
  /// <summary>
  /// Combined Load of different load cases with factors
  /// </summary>
  internal class CombinedLoad
  {
    private float _factor;
    /// <summary>
    /// Bearing sums test membership with Contains, so a repeated entry still counts each load once.
    /// Located sums iterate this array, so a repeated entry adds that component's total again.
    /// </summary>
    private LoadCaseComponent[] _loadCaseComponents;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="factor">Amount to multiply by</param>
    /// <param name="loadCaseComponents">Load types to combine</param>
    public CombinedLoad(float factor, params LoadCaseComponent[] loadCaseComponents)
    {
      _factor = factor;
      _loadCaseComponents = loadCaseComponents;
    }

    /// <summary>
    /// Gets the load value
    /// </summary>
    /// <param name="bearing">bearing</param>
    /// <returns>Load value</returns>
    public float GetLoad(IBearing bearing)
    {
      // Example: with factor 1.2 and matching loads of 100 and 50, the result is 1.2 * 150 = 180.
      // With no matching loads, the sum and the result are 0.
      return _factor * SumOfLoads(bearing);
    }

    private float SumOfLoads(IBearing bearing)
    {
        return bearing.GetBearingLoads().Where(IsMatchingType).Sum(x => x.PointLoadValue);
    }

    private bool IsMatchingType(IBearingLoad load)
    {
      // A load with a Size other than 1 is left out even when its TypeOfLoad is in the set.
      return load.Size == 1 && _loadCaseComponents.Contains(load.TypeOfLoad);
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to this method, and the evaluation of their
    /// arguments, are compiled only when TRACE_LOAD_COMBINATIONS is defined.
    /// </summary>
    [Conditional("TRACE_LOAD_COMBINATIONS")]
    private void TraceLoads(IBearing bearing)
    {
      var list = new StringBuilder();
      var text = bearing.GetBearingLoads().Where(IsMatchingType).Select(x => $"{x.PointLoadValue} [{x.TypeOfLoad}]");
      Trace.TraceInformation("CombinedLoad {0} : {1} = {2} ({3})", ToString(), _factor * SumOfLoads(bearing),_factor,string.Join(" + ", text));  
    }

    /// <summary>
    /// Gets the load value
    /// </summary>
    /// <param name="pointLoads">LocatedUserPointLoads</param>
    /// <returns>Load value</returns>
    public float GetLoad(LocatedUserPointLoads pointLoads)
    {
      return _factor * SumOfLoads(pointLoads);
    }

    private float SumOfLoads(LocatedUserPointLoads pointLoads)
    {
      // A component with no stored values contributes 0, because LocatedUserPointLoads.GetLoad
      // returns 0 for unknown components.
      return _loadCaseComponents.Select(x => pointLoads.GetLoad(x)).Sum();
    }

    private bool IsMatchingType(ILoadCaseComponent load)
    {
      return _loadCaseComponents.Contains(load.TypeOfLoad);
    }

    [Conditional("TRACE_LOAD_COMBINATIONS")]
    private void TraceLoads(LocatedUserPointLoads pointLoads)
    {
      var list = new StringBuilder();
      var text = _loadCaseComponents.Select(x => $"{pointLoads.GetLoad(x)} [{x}]");
      Trace.TraceInformation("CombinedLoad {0} : {1} = {2} ({3})", ToString(), _factor * SumOfLoads(pointLoads), _factor, string.Join(" + ", text));
    }


    /// <summary>
    /// Example: factor 1.5 with components A and B prints "1.5 [A, B]", using each component's own
    /// ToString.
    /// </summary>
    public override string ToString()
    {
      var builder = new StringBuilder();
      builder.Append(_factor);
      builder.Append(" [");
      builder.Append(string.Join(", ", _loadCaseComponents));
      builder.Append("]");
      return builder.ToString();
    }
  }
}
