/*
 * Plain holder for the outputs of one labor cost calculation: the rate, the work load and its
 * factor, the work unit and cost results, a weighted ratio, log text and the category name. Each
 * property reads and writes its own backing field with no checks, so values stay zero or null
 * until a caller sets them.
 */
namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
  /// <summary>
  /// Used to hold the results of a calculation
  /// </summary>
  public class CalculationResult
  {
    private decimal _laborRate;
    private decimal _workLoadFactor;
    private decimal _workLoad;
    private decimal _workUnitResult;
    private decimal _costResult;
    /// <summary>
    /// Kept as double while the other figures are decimal, so arithmetic that mixes it with them
    /// needs an explicit cast.
    /// </summary>
    private double _weightedRatio;
    /// <summary>
    /// Free text that stays null until a caller assigns it.
    /// </summary>
    private string _logInformation;
    private string _laborCostCategoryName;

    public decimal LaborRate
    {
      get
      {
        return _laborRate;
      }
      set
      {
        _laborRate = value;
      }
    }

    public decimal WorkLoadFactor
    {
      get
      {
        return _workLoadFactor;
      }
      set
      {
        _workLoadFactor = value;
      }
    }

    public decimal WorkLoad
    {
      get
      {
        return _workLoad;
      }
      set
      {
        _workLoad = value;
      }
    }

    public decimal WorkUnitResult
    {
      get
      {
        return _workUnitResult;
      }
      set
      {
        _workUnitResult = value;
      }
    }

    public decimal CostResult
    {
      get
      {
        return _costResult;
      }
      set
      {
        _costResult = value;
      }
    }

    public double WeightedRatio
    {
      get
      {
        return _weightedRatio;
      }
      set
      {
        _weightedRatio = value;
      }
    }

    public string LogInformation
    {
      get
      {
        return _logInformation;
      }
      set
      {
        _logInformation = value;
      }
    }

    public string LaborCostCategoryName
    {
      get
      {
        return _laborCostCategoryName;
      }
      set
      {
        _laborCostCategoryName = value;
      }
    }

  }
}
