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

        /// <summary>
        /// Gets the management notes of an owner named by the common business object type, the type
        /// a note's <see cref="ManagementNoteModel.OwnerType"/> gives (the notes service of part 156
        /// asks so).
        /// </summary>
        /// <param name="ownerDatabaseId">The owner's primary key.</param>
        /// <param name="ownerType">The owner's type.</param>
        /// <returns>The owner's notes.</returns>
        public IQueryable<ManagementNoteModel> GetManagementNotes(long ownerDatabaseId, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType ownerType)
        {
            byte ownerTypeByte = (byte)ownerType;
            return DataContext.ManagementNotes
                .ThenInclude(x => x.NoteType)
                .Where(x => x.OwnerDatabaseId == ownerDatabaseId && x.OwnerTypeByte == ownerTypeByte);
        }
    }
}
