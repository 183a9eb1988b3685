namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with a treatment.
    /// </summary>
    public interface IHasTreatment
    {
        string Treatment { get; }
    }
}
