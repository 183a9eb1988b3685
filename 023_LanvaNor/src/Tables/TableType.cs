/*
 * Kinds of table: notes, cautions, or both together.
 */
using LanvaNor.Tables;
using MigraDocCore.DocumentObjectModel;

namespace LanvaNor.Tables
{
    public enum TableType
    {
        Notes,
        Cautions,
        NotesAndCautions
    }
}
