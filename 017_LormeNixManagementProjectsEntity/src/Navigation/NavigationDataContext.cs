using System.Data.Entity;

using LormeNix.Administration.BusinessEntities.Extensions;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Facility;
using LormeNix.Management.Projects.EntityFramework.Models.Items;

using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation
{
  /// <summary>
  /// A data context used for navigation.
  /// </summary>
  /// <seealso cref="BaseDataContext" />
  /// <remarks>
  /// This data context is read-only. All attempts to modify or add data to the database will fail.
  /// The reason for this is because it contains the ability to create a navigation node, which is
  /// a combination of one or more model's data and the Administration Business Entity's data.
  /// </remarks>
  public sealed class NavigationDataContext : BaseDataContext
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="NavigationDataContext" /> class.
    /// </summary>
    /// <param name="connectionBuilder">The connection builder.</param>
    public NavigationDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder)
    {
    }

    /// <summary>
    /// Gets a value indicating whether this instance is read only.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
    /// </value>
    protected override bool IsReadOnly => true;

    /// <summary>
    /// Gets or sets the facility navigation models.
    /// </summary>
    /// <value>
    /// The facility navigation models.
    /// </value>
    public DbSet<FacilityModel> FacilityNavigationModels { get; set; }

    /// <summary>
    /// Gets or sets the item navigation nodes.
    /// </summary>
    /// <value>
    /// The item navigation nodes.
    /// </value>
    public DbSet<ItemModel> ItemNavigationNodes { get; set; }

    /// <summary>
    /// Gets or sets the transaction navigation nodes.
    /// </summary>
    /// <value>
    /// The transaction navigation nodes.
    /// </value>
    public DbSet<OrderTransactionModel> OrderTransactionNavigationNodes { get; set; }

    /// <summary>
    /// Gets or sets the project navigation nodes.
    /// </summary>
    /// <value>
    /// The project navigation nodes.
    /// </value>
    public DbSet<ProjectModel> ProjectNavigationNodes { get; set; }

    /// <summary>
    /// Gets or sets the structure navigation nodes.
    /// </summary>
    /// <value>
    /// The structure navigation nodes.
    /// </value>
    public DbSet<StructureModel> StructureNavigationNodes { get; set; }

    /// <summary>
    /// This method is called when the model for a derived context has been initialized, but
    /// before the model has been locked down and used to initialize the context.  The default
    /// implementation of this method does nothing, but it can be overridden in a derived class
    /// such that the model can be further configured before it is locked down.
    /// </summary>
    /// <param name="modelBuilder">The builder that defines the model for the context being created.</param>
    /// <remarks>Typically, this method is called only once when the first instance of a derived context
    /// is created.  The model for that context is then cached and is for all further instances of
    /// the context in the app domain.  This caching can be disabled by setting the ModelCaching
    /// property on the given ModelBuidler, but note that this can seriously degrade performance.
    /// More control over caching is provided through use of the DbModelBuilder and DbContextFactory
    /// classes directly.</remarks>
    protected override void OnModelCreating(DbModelBuilder modelBuilder)
    {
      // NOTE: If the Entity Framework Fluent API is used instead of Data Annotations/Attributes on the
      // declared DbSets of the context, then do not forget to call the following functions.
      modelBuilder.ConfigurePricing().ConfigureFacilityReference();
    }
  }
}
