using System;
using System.Drawing;

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    /// <summary>
    /// A colour the search-and-view grids give rows, columns or cells (the presenter's
    /// GridColors): which of the appearance's colours it sets and their values.
    /// </summary>
    public abstract class BaseSnVGridColorInfo
    {
        [Flags]
        public enum SnVGridApplication
        {
            None = 0,
            BackColor = 1,
            BackColor2 = 2,
            ForeColor = 4
        }

        protected BaseSnVGridColorInfo(SnVGridApplication application, Color foreColor, Color backColor, Color backSecondColor)
        {
            Application = application;
            GridForeColor = foreColor;
            GridBackColor = backColor;
            GridBackSecondColor = backSecondColor;
        }

        public SnVGridApplication Application { get; set; }

        public Color GridForeColor { get; set; }

        public Color GridBackColor { get; set; }

        public Color GridBackSecondColor { get; set; }
    }

    /// <summary>The colour of the row of a model data entity.</summary>
    public class RowSnVGridColorInfo : BaseSnVGridColorInfo
    {
        public RowSnVGridColorInfo(Guid entityID, SnVGridApplication application, Color foreColor, Color backColor, Color backSecondColor)
            : base(application, foreColor, backColor, backSecondColor)
        {
            EntityID = entityID;
        }

        public Guid EntityID { get; }
    }

    /// <summary>The colour of the column of a caption.</summary>
    public class ColumnSnVGridColorInfo : BaseSnVGridColorInfo
    {
        public ColumnSnVGridColorInfo(string columnName, SnVGridApplication application, Color foreColor, Color backColor, Color backSecondColor)
            : base(application, foreColor, backColor, backSecondColor)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; }
    }

    /// <summary>The colour of one cell: an entity's row in the column of a caption.</summary>
    public class CellSnVGridColorInfo : BaseSnVGridColorInfo
    {
        public CellSnVGridColorInfo(Guid entityID, string columnName, SnVGridApplication application, Color foreColor, Color backColor, Color backSecondColor)
            : base(application, foreColor, backColor, backSecondColor)
        {
            EntityID = entityID;
            ColumnName = columnName;
        }

        public Guid EntityID { get; }

        public string ColumnName { get; }
    }
}
