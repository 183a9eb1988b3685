namespace LormeNix.Projects.UI
{
    /// <summary>
    /// The pricing details of an item or service, as the add materials and service selection
    /// dialogs and the item list show them.
    /// </summary>
    public class PricingItemDetailsModel
    {
    }
}
