namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The contract under which the projects shell (part 182) registers the manager controller of
    /// sales delivery areas, <see cref="SalesDeliveryAreaManagerBC"/>; no member is called through it yet.
    /// </summary>
    public interface ISalesDeliveryAreaManagerBC
    {
    }
}
