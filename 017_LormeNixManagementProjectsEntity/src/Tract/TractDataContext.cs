/*
 * Entity Framework context for tract options, elevations, option-structure links and master option
 * combinations. After the base validation runs, save validation adds two checks: option names must
 * be unique within a project, and no two master options may hold the same set of options.
 * GetLinkedModelId bypasses the entity sets and runs a stored procedure on the context's own
 * connection. The many-to-many link between master options and options is mapped to an explicit
 * join table.
 */
using System.Data.Entity;
using LormeNix.Infrastructure.DAC;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using Boolean = System.Boolean;
using System;
using System.Data;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tract
{
  public class TractDataContext : DbContext
  {    
    public TractDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder.GetConnectionString())
    {
      // With false, the database initializer runs only if it has not already run for this context
      // type in the application domain.
      Database.Initialize(false);
    }
    /// <summary>
    /// Without a connection string, DbContext falls back to its convention-based connection lookup.
    /// </summary>
    public TractDataContext()
    {
    }

    /// <summary>
    /// Entity Framework calls this for each entry it validates on SaveChanges or
    /// GetValidationErrors, which by default means added and modified entries.
    /// </summary>
    protected override DbEntityValidationResult ValidateEntity(DbEntityEntry entityEntry, IDictionary<object, object> items)
    {
      var validationResult = base.ValidateEntity(entityEntry, items);
      return Validate(validationResult);
    }

    public virtual DbSet<TractOptionModel> TractOptions { get; set; }
    public DbSet<TractElevationModel> TractElevations { get; set; }
    public DbSet<TractOptionElevationModel> TractOptionStructures { get; set; }
    public DbSet<TractMasterOptionModel> TractMasterOptionModels { get; set; }

    public Guid? GetLinkedModelId(long structureId)
    {
      Guid? linkedModelId = null;
      // The reader is disposed and the connection is closed below, also when an exception occurs.
      using var command = Database.Connection.CreateCommand();
      command.CommandText = "[LormeNix].[Get_StructureLinkToDataByStructureId]";
      command.CommandType = CommandType.StoredProcedure;

      DACHelper.AddCommandParameter(command, "@Structure_Id", DbType.Int64, structureId);

      // The connection is opened by hand because the raw command needs an open connection. The
      // finally block closes it again even if the read throws.
      Database.Connection.Open();
      try
      {
        using var reader = command.ExecuteReader();
        // Only the first row is read. If there are no rows or the column is DBNull, the method
        // returns null.
        if (reader.Read())
        {
          var colOrdinal = reader.GetOrdinal("LinkedModelFilesId");
          if (!reader.IsDBNull(colOrdinal))
          {
            linkedModelId = reader.GetGuid(colOrdinal);
          }
        }
      }
      finally
      {
        Database.Connection.Close();
      }

      return linkedModelId;
    }

    protected override void OnModelCreating(DbModelBuilder modelBuilder)
    {
      base.OnModelCreating(modelBuilder);

      // The key column names and the BusinessMgmt table name must match the existing join table,
      // or the mapping breaks.
      modelBuilder.Entity<TractMasterOptionModel>()
        .HasMany(o => o.Options).WithMany(c => c.ConfiguredModels).Map(cs =>
        {
          cs.MapLeftKey("TractOptionModel_Id");
          cs.MapRightKey("TractOptionStructure_Id");
          cs.ToTable("TractOptionStructureModel", "BusinessMgmt");
        });
    }

    private DbEntityValidationResult Validate(DbEntityValidationResult result)
    {
      if (result.Entry.Entity is TractOptionModel optionModel)
      {
        // Name clashes are checked both among options added in this save and against stored
        // options of the same project. Pending additions are compared by name and project.
        if (ChangeTracker.Entries<TractOptionModel>().Any(x => x.State == EntityState.Added && x.Entity != optionModel && x.Entity.Name == optionModel.Name && x.Entity.ProjectsId == optionModel.ProjectsId) ||
          TractOptions.Any(x => x.Name == optionModel.Name && x.ProjectsId == optionModel.ProjectsId && x.DatabaseId != optionModel.DatabaseId))
        {
          // Any error added here makes SaveChanges throw a DbEntityValidationException instead of
          // saving.
          result.ValidationErrors.Add(new DbValidationError("Name:", optionModel.Name + " already exists"));
        }
      }
      else if (result.Entry.Entity is TractMasterOptionModel masterOptionModel)
      {
        // Set comparison ignores order and duplicates. Options {1, 2} therefore clash with another
        // master option holding {2, 1}.
        var elements = new HashSet<long>(masterOptionModel.Options.Select(x => x.DatabaseId));
        // Every other master option is loaded with its options into memory before the comparison,
        // so this cost grows with the table size.
        if (TractMasterOptionModels.Where(x => x.TractMasterOptionId != masterOptionModel.TractMasterOptionId)
          .Include(x => x.Options).AsEnumerable()
          .Any(x => elements.SetEquals(x.Options.Select(y => y.DatabaseId))))
        {
          result.ValidationErrors.Add(new DbValidationError("Options", "This option combination is already configured for this elevation"));
        }
      }
      return result;
    }
  }
}
