namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A wood material: the codes that pick its lumber treatment factors, its size and what it is
    /// designed for.
    /// </summary>
    public interface IWoodMaterial : IMaterial
    {
        string Treatment { get; }

        string Condition { get; }

        string Species { get; }

        float Width { get; }

        float Depth { get; }

        DesignUsage DesignUsage { get; }
    }
}
