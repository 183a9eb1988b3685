namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What a floor container is framed with (once FloorContainerProperties' nested ContainerType).
    /// </summary>
    public enum FloorContainerType
    {
        Truss,
        Joist
    }
}
