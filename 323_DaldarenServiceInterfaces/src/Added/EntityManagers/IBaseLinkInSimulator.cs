namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A simulator member that links to its template's base lines (a custom component template's
    /// members). Written from its one user, part 204's custom component template member contract,
    /// which calls no member of it.
    /// </summary>
    public interface IBaseLinkInSimulator
    {
    }
}
