namespace LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration
{
    // Part 182's add material dialog names this pricing scheme by alias and uses none of its members yet.
    public class PricingScheme
    {
    }
}
