using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProductionGroups
{
  /// <summary>
  /// Unit of work over the production group context, exposing the production group and production
  /// group item repositories.
  /// </summary>
  public sealed class ProductionGroupUnitOfWork : BaseUnitOfWork<ProductionGroupDataContext>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ProductionGroupUnitOfWork" /> class.
    /// </summary>
    /// <param name="context">The context.</param>
    [InjectionConstructor]
    public ProductionGroupUnitOfWork(ProductionGroupDataContext context) : base(context)
    {
      // Both repositories are built on the same context instance, so changes made through either
      // are part of one unit of work.
      ProductionGroupRepository = new ProductionGroupRepository(context);
      ProductionGroupItemRepository = new ProductionGroupItemRepository(context);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProductionGroupUnitOfWork" /> class.
    /// </summary>
    internal ProductionGroupUnitOfWork(IProductionGroupRepository productionGroupRepository, IProductionGroupItemRepository productionGroupItemRepository)
    {
      // This constructor never passes a context to the base class and simply stores the
      // repositories it is given.
      ProductionGroupRepository = productionGroupRepository;
      ProductionGroupItemRepository = productionGroupItemRepository;
    }

    /// <summary>
    /// Repository for the items produced on a production group.
    /// </summary>
    public IProductionGroupItemRepository ProductionGroupItemRepository { get; }

    public IProductionGroupRepository ProductionGroupRepository { get; }
  }
}
