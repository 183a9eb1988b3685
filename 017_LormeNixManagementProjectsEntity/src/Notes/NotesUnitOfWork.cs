using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Notes
{
    /// <summary>
    /// Use to manage database transactions for the notes database.
    /// </summary>
    public sealed class NotesUnitOfWork : BaseUnitOfWork<NotesDataContext>
    {
        /// <summary>
        /// Constructors. 
        /// NOTE: This CTOR is decorated with <see cref="InjectionConstructorAttribute" />
        /// and uses the decorator to make it the only CTOR resolved by Unity.  
        /// If you change this, you must change the code used to register this type in Unity.
        /// </summary>
        [InjectionConstructor]
        public NotesUnitOfWork(NotesDataContext context) : base(context)
        {
            // All three repositories share one context, so a single save commits notes, management
            // notes and structure changes together.
            NoteRepository = new CommonNoteRepository(context);
            ManagementNoteRepository = new ManagementNoteRepository(context);
            Repository = new StructureNotesRepository(context);
        }

        public CommonNoteRepository NoteRepository { get; }

        public ManagementNoteRepository ManagementNoteRepository { get; }

        public StructureNotesRepository Repository { get; }
    }
}
