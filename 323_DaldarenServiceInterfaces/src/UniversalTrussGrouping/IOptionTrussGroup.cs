namespace Daldaren.ServiceInterfaces.UniversalTrussGrouping
{
    /// <summary>
    /// A group of trusses that belong to a job option (a grouped truss lists the option groups
    /// that hold it).
    /// </summary>
    public interface IOptionTrussGroup : ITrussGroupEntity
    {
    }
}
