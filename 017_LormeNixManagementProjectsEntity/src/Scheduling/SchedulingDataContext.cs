/*
 * Scheduling context exposing scheduling units, structure personnel and application selection
 * lists. It keeps the base's IsReadOnly value of false, so its saves go through.
 */
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling
{
    public sealed class SchedulingDataContext : BaseDataContext
    {
         public SchedulingDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder) { }

         public DbSet<SchedulingUnitModel> SchedulingUnits { get; set; }

         public DbSet<StructurePersonnelModel> StructurePersonnel { get; set; }

         public DbSet<ApplicationSelectionListModel> ApplicationSelectionLists { get; set; }
    }
}
