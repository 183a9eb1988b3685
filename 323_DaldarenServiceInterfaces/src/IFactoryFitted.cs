namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An item (a sheet, a loose material) that is either fitted on the panel in the factory or
    /// shipped loose beside it. Part 204's walls count only factory-fitted sheets in a panel's
    /// height and weight, and hide loose items in the cut list unless the plate display settings
    /// show loose materials; an item that is not an <see cref="IFactoryFitted"/> always counts.
    /// </summary>
    public interface IFactoryFitted
    {
        /// <summary>True when the item is fitted on the panel in the factory.</summary>
        bool IsFactoryFitted { get; }
    }
}
