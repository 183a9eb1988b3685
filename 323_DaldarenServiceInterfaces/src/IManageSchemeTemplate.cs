namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The job's keeper of scheme templates, handed to a junction substitution that keeps it; the
    /// substitution calls none of its members yet.
    /// </summary>
    public interface IManageSchemeTemplate
    {
    }
}
