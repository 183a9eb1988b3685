namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
  /// <summary>
  /// Composite class for the calculation and its categories (one to many relationship)
  /// </summary>
  public class CalculationCategoryComposite
  {
    /// <summary>
    /// Pairs one calculation with one of its categories; a calculation with several categories
    /// needs one instance per category.
    /// </summary>
    public CalculationCategoryComposite(LaborCostCalculation calculation, LaborCostCategory category)
    {
      this.LaborCostCalculation = calculation;
      this.LaborCostCategory = category;
    }

    /// <summary>
    /// LaborCostCalculation object
    /// </summary>
    public LaborCostCalculation LaborCostCalculation { get; set; }

    /// <summary>
    /// LaborCostCategory object
    /// </summary>
    public LaborCostCategory LaborCostCategory { get; set; }
  }
}
