using System;

namespace NorreDex.Core.Models
{
    /// <summary>
    /// Notes to be associated with hangers.
    /// </summary>
    public class Note
    {
        /// <summary>
        /// All notes have different kinds.
        /// </summary>
        public enum Note_Type
        {
            /// <summary>
            /// This note applies all of the tables created in SportsTrusses.
            /// </summary>
            NT_UNIVERSAL,
            /// <summary>
            /// This note applies to all hangers inside a serie.
            /// </summary>
            NT_SERIE,
            /// <summary>
            /// This note applies to an specific model.
            /// </summary>
            NT_MODEL,
            /// <summary>
            /// Typical note for nailing. Usually universal.
            /// </summary>
            NT_NAILING,
            /// <summary>
            /// Restriction note.
            /// </summary>
            NT_MATERIAL,
            /// <summary>
            /// Restriction note.
            /// </summary>
            NT_STIRRUP,
            /// <summary>
            /// Restrictions note.
            /// </summary>
            NT_ADJUST,
            /// <summary>
            /// Base class for restriction messages or errors.
            /// </summary>
            NT_ERROR = 99,
        }

        /// <summary>
        /// Note with its category. ErrorName is used by restriction notes.
        /// </summary>
        public int ID { get; set; }
        public Note_Type Type { get; set; }
        public string Text { get; set; }
        public string ErrorName { get; set; }

        public Note(int id, Note_Type type, string text, string errorName)
        {
            this.ID = id;
            this.Type = type;
            this.Text = text; 
            this.ErrorName = errorName;
        }
    }
}
