using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Reads the child elements of a matrix part: each element is offered to the reader, and one
    /// it does not take is logged under the part's unknown-element message.
    /// </summary>
    internal static class MatrixPartReader
    {
        internal static void Read(ReportLink part, XmlNode node, string unknownElementKey, Func<XmlNode, bool> reader)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (!reader(xNode))
                    part.OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString(unknownElementKey), xNode.Name));
            }
        }
    }

    /// <summary>
    /// The top left cell of a matrix, over the row headers and beside the column headers.
    /// </summary>
    [Serializable]
    internal class Corner : ReportLink
    {
        private ReportItems _reportItems;

        internal Corner(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_Corner_UnknownElement", xNode =>
            {
                if (xNode.Name != "ReportItems")
                    return false;
                _reportItems = new ReportItems(reportDefinition, this, xNode);
                return true;
            });
        }

        internal ReportItems ReportItems { get { return _reportItems; } set { _reportItems = value; } }

        internal override void FinalPass()
        {
            _reportItems?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _reportItems?.LayoutFinalPass();
        }
    }

    /// <summary>
    /// A group level of a matrix's columns or rows whose instances come from the data: its
    /// grouping, sorting, header items, optional subtotal and visibility.
    /// </summary>
    [Serializable]
    internal abstract class DynamicMembers : ReportLink
    {
        private Grouping _grouping;
        private Sorting _sorting;
        private Subtotal _subtotal;
        private ReportItems _reportItems;
        private Visibility _visibility;

        protected DynamicMembers(ReportDefn reportDefinition, ReportLink parent, XmlNode node, string prefix)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_" + prefix + "_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "Grouping":
                        _grouping = new Grouping(reportDefinition, this, xNode);
                        return true;
                    case "Sorting":
                        _sorting = new Sorting(reportDefinition, this, xNode);
                        return true;
                    case "Subtotal":
                        _subtotal = new Subtotal(reportDefinition, this, xNode);
                        return true;
                    case "ReportItems":
                        _reportItems = new ReportItems(reportDefinition, this, xNode);
                        return true;
                    case "Visibility":
                        _visibility = new Visibility(reportDefinition, this, xNode);
                        return true;
                    default:
                        return false;
                }
            });
            if (_grouping == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_" + prefix + "_RequiredGrouping"));
            if (_reportItems == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_" + prefix + "_RequiredElement"));
        }

        internal Grouping Grouping { get { return _grouping; } set { _grouping = value; } }

        internal Sorting Sorting { get { return _sorting; } set { _sorting = value; } }

        internal Subtotal Subtotal { get { return _subtotal; } set { _subtotal = value; } }

        internal ReportItems ReportItems { get { return _reportItems; } set { _reportItems = value; } }

        internal Visibility Visibility { get { return _visibility; } set { _visibility = value; } }

        internal override void FinalPass()
        {
            _grouping?.FinalPass();
            _sorting?.FinalPass();
            _subtotal?.FinalPass();
            _reportItems?.FinalPass();
            _visibility?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _subtotal?.LayoutFinalPass();
            _reportItems?.LayoutFinalPass();
        }
    }

    [Serializable]
    internal class DynamicColumns : DynamicMembers
    {
        internal DynamicColumns(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "DynamicColumns")
        {
        }
    }

    [Serializable]
    internal class DynamicRows : DynamicMembers
    {
        internal DynamicRows(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "DynamicRows")
        {
        }
    }

    /// <summary>
    /// The total of a dynamic level, shown before or after its instances.
    /// </summary>
    [Serializable]
    internal class Subtotal : ReportLink
    {
        private ReportItems _reportItems;
        private SubtotalPositionEnum _position = SubtotalPositionEnum.After;
        private Style _style;
        private string _dataElementName;
        private Expression _dataElementOutput;

        internal Subtotal(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_SubtotalPosition_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "ReportItems":
                        _reportItems = new ReportItems(reportDefinition, this, xNode);
                        return true;
                    case "Position":
                        if (!Enum.TryParse(xNode.InnerText, true, out _position))
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_SubtotalPosition_UnknownElement"), xNode.InnerText));
                        return true;
                    case "Style":
                        _style = Style.GetOutputStyle(reportDefinition, this, xNode);
                        return true;
                    case "DataElementName":
                        _dataElementName = xNode.InnerText;
                        return true;
                    case "DataElementOutput":
                        _dataElementOutput = new Expression(reportDefinition, this, xNode, ExpressionType.Enum);
                        return true;
                    default:
                        return false;
                }
            });
            if (_reportItems == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Subtotal_RequiredElement"));
        }

        internal ReportItems ReportItems { get { return _reportItems; } set { _reportItems = value; } }

        internal SubtotalPositionEnum Position { get { return _position; } set { _position = value; } }

        internal Style Style { get { return _style; } set { _style = value; } }

        internal string DataElementName { get { return _dataElementName; } set { _dataElementName = value; } }

        internal Expression DataElementOutput { get { return _dataElementOutput; } set { _dataElementOutput = value; } }

        internal override void FinalPass()
        {
            _reportItems?.FinalPass();
            _style?.FinalPass();
            _dataElementOutput?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _reportItems?.LayoutFinalPass();
        }
    }

    /// <summary>
    /// The fixed columns of a column level, each with its header items.
    /// </summary>
    [Serializable]
    internal class StaticColumns : ReportLinkList<StaticColumn>
    {
        internal StaticColumns(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "StaticColumn", "RDLEngine_StaticColumns", (r, p, n) => new StaticColumn(r, p, n))
        {
        }
    }

    /// <summary>
    /// The fixed rows of a row level, each with its header items.
    /// </summary>
    [Serializable]
    internal class StaticRows : ReportLinkList<StaticRow>
    {
        internal StaticRows(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "StaticRow", "RDLEngine_StaticRows", (r, p, n) => new StaticRow(r, p, n))
        {
        }
    }

    /// <summary>
    /// A column level of a matrix: its header height and its dynamic or static columns.
    /// </summary>
    [Serializable]
    internal class ColumnGrouping : ReportLink
    {
        private RSize _height;
        private DynamicColumns _dynamicColumns;
        private StaticColumns _staticColumns;

        internal ColumnGrouping(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_ColumnGroups_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "Height":
                        _height = new RSize(reportDefinition, this, xNode, RelativeTo.Height);
                        return true;
                    case "DynamicColumns":
                        _dynamicColumns = new DynamicColumns(reportDefinition, this, xNode);
                        return true;
                    case "StaticColumns":
                        _staticColumns = new StaticColumns(reportDefinition, this, xNode);
                        return true;
                    default:
                        return false;
                }
            });
            if (_height == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_ColumnGrouping_HeightRequired"));
            if (_dynamicColumns == null && _staticColumns == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_ColumnGrouping_RequiredElement"));
        }

        internal RSize Height { get { return _height; } set { _height = value; } }

        internal DynamicColumns DynamicColumns { get { return _dynamicColumns; } set { _dynamicColumns = value; } }

        internal StaticColumns StaticColumns { get { return _staticColumns; } set { _staticColumns = value; } }

        internal override void FinalPass()
        {
            _dynamicColumns?.FinalPass();
            _staticColumns?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _height?.LayoutFinalPass();
            _dynamicColumns?.LayoutFinalPass();
            _staticColumns?.LayoutFinalPass();
        }
    }

    /// <summary>
    /// A width given to a column of the matrix's cells.
    /// </summary>
    [Serializable]
    internal class MatrixColumn : ReportLink
    {
        private RSize _width;

        internal MatrixColumn(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_MatrixColumn_UnknownElement", xNode =>
            {
                if (xNode.Name != "Width")
                    return false;
                _width = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
                return true;
            });
        }

        internal RSize Width { get { return _width; } set { _width = value; } }

        internal override void LayoutFinalPass()
        {
            _width?.LayoutFinalPass();
        }
    }

    /// <summary>
    /// The columns of the matrix's cells: one for each static column of the innermost static
    /// column level, or one when there is none.
    /// </summary>
    [Serializable]
    public class MatrixColumns : ReportLink
    {
        private readonly List<MatrixColumn> _items = new List<MatrixColumn>();

        internal MatrixColumns(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_MatrixColumns_UnknownElement", xNode =>
            {
                if (xNode.Name != "MatrixColumn")
                    return false;
                _items.Add(new MatrixColumn(reportDefinition, this, xNode));
                return true;
            });
            if (_items.Count == 0)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_MatrixColumns_RequiredElement"));
        }

        internal List<MatrixColumn> Items { get { return _items; } }

        internal override void LayoutFinalPass()
        {
            foreach (MatrixColumn item in _items)
                item.LayoutFinalPass();
        }
    }

    /// <summary>
    /// A cell of the matrix: the items shown for each intersection of a row and a column.
    /// </summary>
    [Serializable]
    internal class MatrixCell : ReportLink
    {
        private ReportItems _reportItems;

        internal MatrixCell(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_MatrixCells_UnknownElement", xNode =>
            {
                if (xNode.Name != "ReportItems")
                    return false;
                _reportItems = new ReportItems(reportDefinition, this, xNode);
                return true;
            });
            if (_reportItems == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_MatrixCell_RequiredElement"));
        }

        internal ReportItems ReportItems { get { return _reportItems; } set { _reportItems = value; } }

        internal override void FinalPass()
        {
            _reportItems?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _reportItems?.LayoutFinalPass();
        }
    }

    /// <summary>
    /// A row of the matrix's cells: its height and its cells, one for each matrix column.
    /// </summary>
    [Serializable]
    internal class MatrixRow : ReportLink
    {
        private RSize _height;
        private MatrixCells _matrixCells;

        internal MatrixRow(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_MatrixRows_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "Height":
                        _height = new RSize(reportDefinition, this, xNode, RelativeTo.Height);
                        return true;
                    case "MatrixCells":
                        _matrixCells = new MatrixCells(reportDefinition, this, xNode);
                        return true;
                    default:
                        return false;
                }
            });
            if (_matrixCells == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_MatrixCells_RequiredElement"));
        }

        internal RSize Height { get { return _height; } set { _height = value; } }

        internal List<MatrixCell> Cells { get { return _matrixCells?.Items ?? new List<MatrixCell>(); } }

        /// <summary>
        /// The row's cells as written (MatrixCells), which the designer edits in place.
        /// </summary>
        internal MatrixCells MatrixCells { get { return _matrixCells; } set { _matrixCells = value; } }

        internal override void FinalPass()
        {
            foreach (MatrixCell cell in Cells)
                cell.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _height?.LayoutFinalPass();
            foreach (MatrixCell cell in Cells)
                cell.LayoutFinalPass();
        }
    }

    /// <summary>
    /// One cell of a built matrix: the rows it stands for, the item it shows, and the value a
    /// chart worked out for it (double.MinValue until worked out).
    /// </summary>
    public class MatrixCellEntry
    {
        internal MatrixCellEntry(Rows data, ReportItem displayItem)
        {
            Data = data;
            DisplayItem = displayItem;
            Value = double.MinValue;
            ColumnSpan = 1;
            RowSpan = 1;
        }

        public Rows Data { get; }

        public ReportItem DisplayItem { get; }

        public double Value { get; set; }

        public int ColumnSpan { get; internal set; }

        public int RowSpan { get; internal set; }
    }
}
