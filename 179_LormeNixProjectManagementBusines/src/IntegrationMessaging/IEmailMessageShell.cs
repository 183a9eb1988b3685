namespace LormeNix.ProjectManagement.BusinessEntities.IntegrationMessaging
{
    /// <summary>
    /// A new e-mail message, before it belongs to a thread; the management e-mail thread provider
    /// (part 150) starts a thread from one.
    /// </summary>
    public interface IEmailMessageShell
    {
    }
}
