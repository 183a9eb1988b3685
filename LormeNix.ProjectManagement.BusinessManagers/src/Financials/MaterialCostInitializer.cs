namespace LormeNix.ProjectManagement.BusinessManagers.Financials
{
    /// <summary>
    /// Sets the material costs of items before the pricing engine prices them (the projects
    /// screens' price service hands it to each engine call).
    /// </summary>
    public class MaterialCostInitializer
    {
    }
}
