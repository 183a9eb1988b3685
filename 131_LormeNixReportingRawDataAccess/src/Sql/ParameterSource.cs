namespace LormeNix.Reporting.RawDataAccess.Sql
{
    /// <summary>
    /// What a list of source ids given to a data access object filters on: nothing, the records'
    /// own primary keys, or the foreign key that points at the source table.
    /// </summary>
    internal enum ParameterSource
    {
        None,
        PrimaryKeyId,
        ForeignKeyId,
    }
}
