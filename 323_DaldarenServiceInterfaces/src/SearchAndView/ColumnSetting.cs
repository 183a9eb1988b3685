using System;
using System.ComponentModel;

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    /// <summary>
    /// How a model data property is edited in the search-and-view and bill of materials grids (on
    /// the property; Unspecified: read-only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnEditAttribute : Attribute
    {
        public enum EditorType
        {
            Unspecified,
            None,
            Numeric,
            Memo,
            ComboBox,
            Image,
            Custom
        }

        public ColumnEditAttribute(EditorType editor)
        {
            Editor = editor;
        }

        public EditorType Editor { get; }

        /// <summary>The choices of a ComboBox editor.</summary>
        public object[] ComboBoxValues { get; set; }
    }

    /// <summary>
    /// One column of a model data grid, made from a property of the group's model data type: the
    /// property, its header, tool tip, type, order and grouping, how it is edited, and the command
    /// a click in it runs.
    /// </summary>
    public class ColumnSetting
    {
        /// <summary>How the column takes part in grouping.</summary>
        public class Grouping
        {
            /// <summary>The summary a group row shows for the column.</summary>
            public enum SummaryType
            {
                None,
                GridCount,
                GridSum,
                SpecialGridSum,
                Custom,
                Mirror,
                SortIndex,
                ShoppingCartDisplayIndex,
                SpecialCart,
                SpecialMaterialGroup
            }

            public Grouping()
                : this(SummaryType.None, null)
            {
            }

            public Grouping(SummaryType type, string format)
            {
                Type = type;
                Format = format;
            }

            public SummaryType Type { get; set; }

            /// <summary>The summary's display format (e.g. "{0:n0}"); null for the default.</summary>
            public string Format { get; set; }
        }

        /// <summary>The command run when a cell of the column is clicked.</summary>
        public class Trigger
        {
            public Trigger(int commandID)
            {
                CommandID = commandID;
            }

            public int CommandID { get; }
        }

        public ColumnSetting(string propertyName, string columnHeader, Type columnType)
        {
            PropertyName = propertyName;
            ColumnHeader = columnHeader ?? propertyName;
            ColumnType = columnType ?? typeof(object);
            Tooltip = string.Empty;
            GroupByIndex = -1;
            ColumnOrderHint = -1;
            EditorType = ColumnEditAttribute.EditorType.Unspecified;
            GroupingInfo = new Grouping();
        }

        public string PropertyName { get; }

        public string ColumnHeader { get; set; }

        public string Tooltip { get; set; }

        public Type ColumnType { get; }

        /// <summary>The column's initial visible index (-1: hidden until shown).</summary>
        public int ColumnOrderHint { get; set; }

        /// <summary>The column's initial group index (-1: not grouped).</summary>
        public int GroupByIndex { get; set; }

        /// <summary>A hidden column that only orders and groups other columns' group rows.</summary>
        public bool SpecialtyGroupingColumn { get; set; }

        public Grouping GroupingInfo { get; set; }

        public ColumnEditAttribute.EditorType EditorType { get; set; }

        public object[] ComboBoxValues { get; set; }

        /// <summary>The property's descriptor (a Custom editor's values come from its converter).</summary>
        public PropertyDescriptor PropertyDescriptor { get; set; }

        public Trigger CommandTrigger { get; set; }

        /// <summary>Whether the column shows pictures.</summary>
        public bool IsImage
        {
            get { return EditorType == ColumnEditAttribute.EditorType.Image || typeof(System.Drawing.Image).IsAssignableFrom(ColumnType); }
        }

        /// <summary>The column's saved place and width (the bill of materials grids keep them).</summary>
        public int DisplayIndex { get; set; }

        public int Width { get; set; }
    }
}
