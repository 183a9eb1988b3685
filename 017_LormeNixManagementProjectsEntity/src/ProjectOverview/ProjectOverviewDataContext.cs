/*
 * Entity Framework context for the project overview reads. It exposes projects, tracking point
 * configurations and recorded tracking points, and builds its model from the shared
 * ConfigurePricing setup.
 */
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectOverview
{
    public class ProjectOverviewDataContext : BaseDataContext
    {
        public ProjectOverviewDataContext(IConnectionBuilder connectionBuilder)
            : base(connectionBuilder)
        {
        }

        #region Tables
        
        public DbSet<ProjectModel> Projects { get; set; }
        public DbSet<ConfigureTrackingPointModel> ConfigureTrackingPoints { get; set; }
        public DbSet<TrackingPointModel> TrackingPoints { get; set; }

        #endregion

        #region Methods

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Mappings for all three sets come from this shared configuration, so any mapping
            // change for them belongs there.
            modelBuilder.ConfigurePricing();
        }

        #endregion
    }
}
