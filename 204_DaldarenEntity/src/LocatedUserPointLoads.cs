using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Entity
{
  /// <summary>
  /// Collection of user point loads for a common location
  /// </summary>
  internal class LocatedUserPointLoads
  {
    /// <summary>
    /// Return true if the point load is mapped to another 
    /// contained load
    /// </summary>
    /// <param name="pointLoad">The point to check</param>
    /// <returns>true if point is mapped to other</returns>
    public bool IsSamePoint(IPointLoadEx pointLoad) => _loads.Any(x => IsSamePoint(pointLoad, x));
    
    /// <summary>
    /// Do the points of two loads map to each other?
    /// </summary>
    /// <param name="pointLoad1">first to check</param>
    /// <param name="pointLoad2">2nd to check</param>
    /// <returns>the points for the given loads map to each other</returns>
    private bool IsSamePoint(IPointLoadEx pointLoad1, IPointLoadEx pointLoad2)
    {
      // Loads whose locations fall within 50 inches of each other count as the same point, with
      // the distance converted to internal units.
      float tolerance = UnitsFactory.DefaultInstance.DistanceToInternal(50,
        Daldaren.Shared.Units.LengthUnits.Inches);

      pointLoad1.GetPointLoadLocation(out Point3D p1);
      pointLoad2.GetPointLoadLocation(out Point3D p2);
      return p1.Equal(p2, tolerance);
    }

    /// <summary>
    /// Add a point load to this collection
    /// </summary>
    /// <param name="pointLoad">The point load to add</param>
    public void Add(IPointLoadEx pointLoad)
    {
      _loads.Add(pointLoad);

      // Values are kept per load case component, so several loads of the same type at one location
      // are summed by GetLoad.
      foreach (var componentLoadCase in pointLoad.UserLoadReactions)
      {
        if (_loadCaseComponentValues.TryGetValue(componentLoadCase.TypeOfLoad, out List<float> values))
        {
          values.Add(componentLoadCase.PointLoadValue);
        }
        else
        {
          _loadCaseComponentValues[componentLoadCase.TypeOfLoad] =
            new List<float>() {componentLoadCase.PointLoadValue};
        }
      }
    }

    /// <summary>
    /// Does this point contain a load for a given load case component
    /// </summary>
    /// <param name="loadCaseComponent">load case to check</param>
    /// <returns>contains a load</returns>
    public bool HasLoadCaseComponent(LoadCaseComponent loadCaseComponent) => _loadCaseComponentValues.ContainsKey(loadCaseComponent);
   
    /// <summary>
    /// Get the value of a load for a given load case componenent
    /// </summary>
    /// <param name="loadCaseComponent">Componenent type to get</param>
    /// <returns>The load value</returns>
    public float GetLoad(LoadCaseComponent loadCaseComponent) => SumOfLoads(loadCaseComponent);

    /// <summary>
    /// Sum of load value
    /// </summary>
    /// <param name="loadCaseComponent">Componenent type to get</param>
    /// <returns>Sum of the load values for the component type</returns>
    private float SumOfLoads(LoadCaseComponent loadCaseComponent) =>
      (_loadCaseComponentValues.TryGetValue(loadCaseComponent, out List<float> values)) ? values.Sum() : 0;

    /// <summary>
    /// The location of the located load
    /// </summary>
    public Point3D Location
    {
      // Location is the location of the first load added; this throws if the collection is empty.
      get
      {
        _loads[0].GetPointLoadLocation(out Point3D p);
        return p;
      }
    }

    /// <summary>
    /// A component with no loads sums to 0 through SumOfLoads.
    /// </summary>
    private Dictionary<LoadCaseComponent, List<float>> _loadCaseComponentValues =
      new Dictionary<LoadCaseComponent, List<float>>();

    private List<IPointLoadEx> _loads = new List<IPointLoadEx>();
  }
}
