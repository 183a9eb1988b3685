namespace ColumnCapAPI
{
    /// <summary>
    /// Body of the catalog request (gws/pbs/data). The request asks for the whole catalog, so it
    /// carries no fields.
    /// </summary>
    public class ColumnCapDatabaseRequest
    {
    }
}
