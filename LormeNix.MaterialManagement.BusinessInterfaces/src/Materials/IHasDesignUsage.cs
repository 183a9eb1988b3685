namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with a design usage.
    /// </summary>
    public interface IHasDesignUsage
    {
        DesignUsage DesignUsage { get; }
    }
}
