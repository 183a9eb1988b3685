using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectEmails
{
  /// <summary>
  /// Unit of work over the project e-mail context: its messages and e-mail addresses share the
  /// one context, saved together (the Exchange e-mail synchronizer of part 153 stores new
  /// messages through it).
  /// </summary>
  public sealed class ProjectEmailUnitOfWork : BaseUnitOfWork<ProjectEmailDataContext>
  {
    [InjectionConstructor]
    public ProjectEmailUnitOfWork(ProjectEmailDataContext context) : base(context)
    {
      EmailMessageRepository = new ProjectEmailMessageRepository(context);
      EmailAddressRepository = new EmailAddressRepository(context);
    }

    public IProjectEmailMessageRepository EmailMessageRepository { get; }

    public IEmailAddressRepository EmailAddressRepository { get; }
  }
}
