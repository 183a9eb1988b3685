using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Management.Projects.EntityFramework.Models.Notes;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Notes
{
    public sealed class ManagementNoteRepository : BaseRepository<NotesDataContext>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context"></param>
        public ManagementNoteRepository(NotesDataContext context) : base(context)
        {
        }

        /// <summary>
        /// Gets a list of management notes for a specific sales document.
        /// </summary>
        /// <param name="ownerDatabaseId">The sales document primary key</param>
        /// <param name="ownerType">The type of note.</param>
        /// <returns>A list of notes.</returns>
        public IQueryable<ManagementNoteModel> GetManagementNotes(long ownerDatabaseId, BusinessObjectType ownerType)
        {
            // The filter matches on both the owner key and the owner type, because the same key
            // value can belong to owners of different types.
            return DataContext.ManagementNotes
                .ThenInclude(x => x.NoteType)
                .Where(x => x.OwnerDatabaseId == ownerDatabaseId && x.OwnerTypeByte == (byte)ownerType);
        }
    }
}
