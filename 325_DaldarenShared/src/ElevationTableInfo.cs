using System;
using System.Collections.Generic;
using Daldaren.Materials;

namespace Daldaren.Shared
{
    /// <summary>
    /// The elevation details grid's table as an entity manager reads it when the grid's data
    /// changes (UserInput.CommandModelUpdateInfo): all its rows, the rows selected and, for each
    /// column, its header and filter.
    /// </summary>
    public interface IExposesElevationTableInfo
    {
        List<IExposesElevationRowInfo> AllRows { get; }

        List<IExposesElevationRowInfo> SelectedRows { get; }

        List<IColumnInfo> ColumnInfo { get; }
    }

    /// <summary>
    /// A row of the elevation details grid: the entity (or entities, or object) it was made for and
    /// the texts of its cells.
    /// </summary>
    public interface IExposesElevationRowInfo
    {
        object GetAssociatedObject { get; }

        Guid GetAssociatedEntityID { get; }

        GuidCollection GetAssociatedEntityIDCollection { get; }

        List<string> RowValues { get; }
    }

    /// <summary>
    /// A column of the elevation details grid: its header and the filter the user set on it.
    /// </summary>
    public interface IColumnInfo
    {
        string HeaderName { get; }

        string FilterExpression { get; }
    }
}
