using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Notes;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Notes
{
    /// <summary>
    /// Provides an object abstraction to database access for poco note entity framework models.
    /// </summary>
    public sealed class CommonNoteRepository : BaseRepository<NotesDataContext>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">See <see cref="BaseRepository{TContext}(TContext)"/>.</param>
        public CommonNoteRepository(NotesDataContext context) : base(context)
        {
        }

        /// <summary>
        /// Adds a new note. Call <see cref="DbContext.SaveChangesAsync()"/>.
        /// </summary>
        /// <param name="note"></param>
        public void AddNote(CommonNoteModel note)
        {
            // Only marks the note as added; nothing reaches the database until the context is
            // saved.
            DataContext.Notes.Add(note);
        }
    }
}
