using System;

namespace Daldaren.UI
{
    /// <summary>
    /// The explorer list's saved columns (UISettings.ExplorerControlSettings): for each column, in
    /// the list's own order, where it is shown and how wide it is.
    /// </summary>
    [Serializable]
    public class ExplorerControlSettings
    {
        [Serializable]
        public class Column
        {
            public int DisplayIndex { get; set; }
            public int Width { get; set; }

            public Column()
            {
            }

            public Column(int displayIndex, int width)
            {
                DisplayIndex = displayIndex;
                Width = width;
            }
        }

        public Column[] Columns { get; set; }

        public ExplorerControlSettings()
        {
            Columns = new Column[0];
        }

        public ExplorerControlSettings(Column[] columns)
        {
            Columns = columns ?? new Column[0];
        }
    }
}
