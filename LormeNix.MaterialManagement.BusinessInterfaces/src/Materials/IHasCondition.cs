namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with a condition (dry, green, …).
    /// </summary>
    public interface IHasCondition
    {
        string Condition { get; }
    }
}
