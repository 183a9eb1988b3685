namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with the sizes it is designed with.
    /// </summary>
    public interface IHasDesignDimensions
    {
        float DesignWidth { get; }

        float DesignDepth { get; }
    }
}
