/*
 * Picks one row view out of a data table using the named id column.
 */
using System.Data;

namespace LormeNix.Projects.UI.Shared.PersonnelDetails
{
    public interface IPersonnelGetter
    {
        DataRowView GetFromDataTable(DataTable dataTable, string idColumnName);
    }
}
