using System;
using System.Data.Entity;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Notes
{
    /// <summary>
    /// Manages database access for structure notes.
    /// </summary>
    public sealed class StructureNotesRepository : BaseRepository<NotesDataContext>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">See <see cref="NotesDataContext" />.</param>
        public StructureNotesRepository(NotesDataContext context) : base(context)
        {
        }

        /// <summary>
        /// Gets a structure entity model by id..
        /// </summary>
        /// <param name="id">The structure primary key.</param>
        /// <remarks>
        /// Uses eager loading to ensure all required data is populated.
        /// </remarks>
        /// <returns>A structure entity.</returns>
        public StructureModel GetStructure(Guid id)
        {
            // The project is loaded through the transaction, so both includes are needed to reach
            // it. The result is null when no structure has this id.
            return DataContext.Structures
            .Include(x => x.DeliveryNoteModel)
            .Include(x => x.SummaryNoteModel)
            .Include(x => x.OrderTransaction)
            .Include(x => x.OrderTransaction.Project)
            .FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Gets a project entity model by id.
        /// </summary>
        /// <param name="id">The project primary key.</param>
        /// <returns>A project entity.</returns>
        public ProjectModel GetProject(Guid id)
        {
            // Returns null when no project matches; no related data is loaded.
            return DataContext.Projects.FirstOrDefault(x => x.Id == id);
        }
    }
}
