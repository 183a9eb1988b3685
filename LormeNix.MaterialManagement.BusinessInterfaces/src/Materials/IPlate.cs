namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A connector plate, of a plate series (its plate type), with its length and width.
    /// </summary>
    public interface IPlate : IMaterial
    {
        string PlateType { get; }

        float Length { get; }

        float Width { get; }

        // Read by the North American truss helper (part 189): T plates and tie plates.
        PlateKindsEnum Kind { get; }
    }
}
