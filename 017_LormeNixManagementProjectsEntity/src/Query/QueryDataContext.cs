/*
 * Standalone context, not derived from BaseDataContext, so its saves are never blocked. It exposes
 * query models and their calculated values. Create resolves the connection string for the given
 * mode and builds the context from it.
 */
using System.Data.Entity;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Query;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Query
{
    public class QueryDataContext : DbContext
    {
        public static QueryDataContext Create(DataContextMode mode)
        {
            DatabaseFactoryWrapper.GetConnectionString(mode, out string connectionString);
            return new QueryDataContext(connectionString);
        }

        public QueryDataContext(string connectionString) : base(connectionString)
        {
            Database.Initialize(force: false);
        }

        public DbSet<QueryModel> QueryModels { get; set; }
        public DbSet<CalculatedValueModel> CalculatedValueModels { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // Declares the one-to-many CalculatedValues collection. The inverse side and the
            // foreign key are left to conventions.
            modelBuilder.Entity<QueryModel>().HasMany(o => o.CalculatedValues);
        }
    }
}
