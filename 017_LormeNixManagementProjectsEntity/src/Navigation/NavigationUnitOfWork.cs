using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation
{
  /// <summary>
  /// Unit of work over the read-only navigation context, exposing one repository per navigation
  /// node type. Writes through any of these repositories go to a context that reports itself as
  /// read-only.
  /// </summary>
  public sealed class NavigationUnitOfWork : BaseUnitOfWork<NavigationDataContext>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="NavigationUnitOfWork" /> class.
    /// </summary>
    /// <param name="context">The context.</param>
    [InjectionConstructor]
    public NavigationUnitOfWork(NavigationDataContext context) : base(context)
    {
      // All four repositories share the one context passed to the base class, so they see the same
      // connection and tracked entities.
      ItemRepository = new ItemNavigationNodeRepository(context);
      StructureRepository = new StructureNavigationRepository(context);
      OrderTransactionRepository = new OrderTransactionNavagationNodeRepository(context);
      ProjectRepository = new ProjectNavigationRepository(context);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NavigationUnitOfWork" /> class.
    /// </summary>
    internal NavigationUnitOfWork(IItemNavigationNodeRepository itemRepository, IStructureNavigationRepository structureRepository, 
      IOrderTransactionNavagationNodeRepository orderTransactionRepository, IProjectNavigationRepository projectRepository)
    {
      // This constructor never calls the context-taking base constructor, so the repositories are
      // used as given and no navigation context is supplied here.
      ItemRepository = itemRepository;
      StructureRepository = structureRepository;
      OrderTransactionRepository = orderTransactionRepository;
      ProjectRepository = projectRepository;
    }

    /// <summary>
    /// Gets the item repository.
    /// </summary>
    /// <value>
    /// The item repository.
    /// </value>
    public IItemNavigationNodeRepository ItemRepository { get; }

    /// <summary>
    /// Gets the structure repository.
    /// </summary>
    /// <value>
    /// The structure repository.
    /// </value>
    public IStructureNavigationRepository StructureRepository { get; }

    /// <summary>
    /// Gets the order transaction repository.
    /// </summary>
    /// <value>
    /// The order transaction repository.
    /// </value>
    public IOrderTransactionNavagationNodeRepository OrderTransactionRepository { get; }

    /// <summary>
    /// Gets the project repository.
    /// </summary>
    /// <value>
    /// The project repository.
    /// </value>
    public IProjectNavigationRepository ProjectRepository { get; }
  }
}
