namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    // This interface defines the contract for items that can be grouped within group management.
    public interface IGroupItem : Infrastructure.Entity.IOrderable, Infrastructure.Entity.ICopyable
    {
        // Identifier of the grouping container
        System.Guid ContainerId { get; }

        // Identifier of the item being grouped
        System.Guid EntityId { get; }

        // Database ID of the container
        long ContainerDbId { get; }

        // Database ID of the item
        long EntityDbId { get; }
    }
}
