using System.Data.Entity;

using LormeNix.Administration.BusinessEntities.Extensions;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.ProductionGroups;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;

using WorkstationFacilityModel = LormeNix.Management.Projects.EntityFramework.Models.ProductionGroups.WorkstationFacilityModel;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProductionGroups
{
  /// <summary>
  /// Data context for production groups and the workstations, cutting schemes, tracking points and
  /// scheduling units they are configured with. Unlike the navigation context it does not override
  /// IsReadOnly.
  /// </summary>
  public sealed class ProductionGroupDataContext : BaseDataContext
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ProductionGroupDataContext" /> class.
    /// </summary>
    /// <param name="connectionBuilder">The connection builder.</param>
    public ProductionGroupDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder)
    {
    }

    /// <summary>
    /// Selection lists are mapped here so that production group data and its list values can be
    /// read through the same context.
    /// </summary>
    public DbSet<ApplicationSelectionListModel> ApplicationSelectionLists { get; set; }

    #region ITEM

    /// <summary>
    /// Gets or sets the items.
    /// </summary>
    /// <value>
    /// The items.
    /// </value>
    public DbSet<ItemModel> Items { get; set; }

    #endregion

    #region PRODUCTION GROUP

    /// <summary>
    /// Gets the production group items.
    /// </summary>
    /// <value>
    /// The production group items.
    /// </value>
    /// <remarks>
    /// This is the collection of items produced on the production group.
    /// </remarks>
    public DbSet<ProductionGroupItemModel> ProductionGroupItems { get; set; }

    /// <summary>
    /// Gets the production groups.
    /// </summary>
    /// <value>
    /// The production groups.
    /// </value>
    /// <remarks>
    /// A production group represents a conceptual grouping of <see cref="WorkstationModel"/> objects.
    /// </remarks>
    public DbSet<ProductionGroupModel> ProductionGroups { get; set; }

    #endregion

    #region WORKSTATION

    /// <summary>
    /// Gets or sets the station facility models.
    /// </summary>
    /// <value>
    /// The station facility models.
    /// </value>
    public DbSet<WorkstationFacilityModel> WorkstationFacilityModels { get; set; }

    /// <summary>
    /// Gets or sets the cutting scheme models.
    /// </summary>
    /// <value>
    /// The cutting scheme models.
    /// </value>
    public DbSet<CuttingSchemesModel> CuttingSchemeModels { get; set; }

    /// <summary>
    /// Gets the station models.
    /// </summary>
    /// <value>
    /// The station models.
    /// </value>
    public DbSet<WorkstationModel> WorkstationModels { get; set; }

    #endregion

    /// <summary>
    /// Gets or sets the tracking points.
    /// </summary>
    /// <value>
    /// The tracking points.
    /// </value>
    public DbSet<TrackingPointModel> TrackingPoints { get; set; }

    /// <summary>
    /// Gets or sets the scheduling units.
    /// </summary>
    /// <value>
    /// The scheduling units.
    /// </value>
    public DbSet<SchedulingUnitModel> SchedulingUnits { get; set; }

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
      modelBuilder.ConfigurePricing();
    }
  }
}
