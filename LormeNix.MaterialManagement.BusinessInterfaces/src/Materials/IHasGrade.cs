namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with a grade.
    /// </summary>
    public interface IHasGrade
    {
        string Grade { get; }
    }
}
