/*
 * Read-only context over tracking point configurations, tracking point groups and recorded
 * tracking points, used by the tracking repositories.
 */
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using System.Data.Entity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tracking
{
    public sealed class TrackingDataContext : BaseDataContext
    {
        public TrackingDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder)
        {
        }
        
        /// <summary>
        /// Set to true so that the base context treats this context as read-only. Unlike the other
        /// contexts, this one does not override OnModelCreating.
        /// </summary>
        protected override bool IsReadOnly => true;

        #region Tables

        public DbSet<ConfigureTrackingPointModel> ConfigureTrackingPoints { get; set; } 
        public DbSet<TrackingPointGroupModel> TrackingPointGroups { get; set; } 
        public DbSet<TrackingPointModel> TrackingPoints { get; set; }

        #endregion
    }
}
