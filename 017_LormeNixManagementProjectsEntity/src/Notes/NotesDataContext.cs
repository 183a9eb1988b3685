using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Notes;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Notes
{
    /// <summary>
    /// The <see cref="DbContext"/> for sales documents.
    /// </summary>
    public sealed class NotesDataContext : BaseDataContext
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="connectionBuilder">Builds the connection string.</param>
        public NotesDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder)
        {
        }

        /// <summary>
        /// The application selection lists.
        /// </summary>
        public DbSet<ApplicationSelectionListModel> ApplicationSelectionLists { get; set; }

        /// <summary>
        /// The Common sales document notes.
        /// </summary>
        public DbSet<CommonNoteModel> Notes { get; set; }

        /// <summary>
        /// The Management sales document notes.
        /// </summary>
        public DbSet<ManagementNoteModel> ManagementNotes { get; set; }
        /// <summary>
        /// The order transactions.
        /// </summary>
        public DbSet<OrderTransactionModel> OrderTransactions { get; set; }
        /// <summary>
        /// The projects.
        /// </summary>
        public DbSet<ProjectModel> Projects { get; set; }
        /// <summary>
        /// The structures.
        /// </summary>
        public DbSet<StructureModel> Structures { get; set; }

        /// <summary>
        /// Converts POCO entities into relational database model.
        /// </summary>
        /// <param name="modelBuilder">The builder instance to construct the model for this context.</param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Only the pricing configuration is applied here, so any mapping these sets need that
            // it does not cover falls back to Entity Framework conventions.
            modelBuilder.ConfigurePricing();
        }
    }
}
