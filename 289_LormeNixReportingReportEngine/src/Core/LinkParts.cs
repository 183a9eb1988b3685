using System;
using System.Collections.Generic;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The report a drill-through action opens and the parameters it passes.
    /// </summary>
    [Serializable]
    internal class Drillthrough : ReportLink
    {
        internal Drillthrough(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_Drillthrough_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "ReportName":
                        ReportName = xNode.InnerText;
                        return true;
                    case "Parameters":
                        DrillthroughParameters = new DrillthroughParameters(reportDefinition, this, xNode);
                        return true;
                    default:
                        return false;
                }
            });
            if (ReportName == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Drillthrough_RequiredElement"));
        }

        internal string ReportName { get; set; }

        internal DrillthroughParameters DrillthroughParameters { get; set; }

        internal override void FinalPass()
        {
            DrillthroughParameters?.FinalPass();
        }
    }

    /// <summary>
    /// The parameters a drill-through passes to its report.
    /// </summary>
    [Serializable]
    internal class DrillthroughParameters : ReportLink
    {
        internal DrillthroughParameters(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            Items = new List<DrillthroughParameter>();
            MatrixPartReader.Read(this, node, "RDLEngine_DrillthroughParameters_UnknownElement", xNode =>
            {
                if (xNode.Name != "Parameter")
                    return false;
                Items.Add(new DrillthroughParameter(reportDefinition, this, xNode));
                return true;
            });
        }

        internal List<DrillthroughParameter> Items { get; private set; }

        internal override void FinalPass()
        {
            foreach (DrillthroughParameter item in Items)
                item.FinalPass();
        }
    }

    /// <summary>
    /// A parameter a drill-through passes: its name (attribute), value and whether it is omitted.
    /// </summary>
    [Serializable]
    internal class DrillthroughParameter : ReportLink
    {
        internal DrillthroughParameter(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            Name = new Name(node.Attributes?["Name"]?.Value);
            MatrixPartReader.Read(this, node, "RDLEngine_DrillthroughParameter_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "Value":
                        Value = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        return true;
                    case "Omit":
                        Omit = new Expression(reportDefinition, this, xNode, ExpressionType.Boolean);
                        return true;
                    default:
                        return false;
                }
            });
            if (Value == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_DrillthroughParameter_RequiredElement"));
        }

        internal Name Name { get; set; }

        internal Expression Value { get; set; }

        internal Expression Omit { get; set; }

        internal override void FinalPass()
        {
            Value?.FinalPass();
            Omit?.FinalPass();
        }
    }

    /// <summary>
    /// The parameters a subreport passes to its report.
    /// </summary>
    [Serializable]
    internal class SubReportParameters : ReportLink
    {
        internal SubReportParameters(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            Items = new List<SubreportParameter>();
            MatrixPartReader.Read(this, node, "RDLEngine_SubreportParameters_UnknownElement", xNode =>
            {
                if (xNode.Name != "Parameter")
                    return false;
                Items.Add(new SubreportParameter(reportDefinition, this, xNode));
                return true;
            });
        }

        internal List<SubreportParameter> Items { get; private set; }

        internal override void FinalPass()
        {
            foreach (SubreportParameter item in Items)
                item.FinalPass();
        }
    }

    /// <summary>
    /// A parameter a subreport passes: its name (attribute) and value.
    /// </summary>
    [Serializable]
    internal class SubreportParameter : ReportLink
    {
        internal SubreportParameter(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            Name = new Name(node.Attributes?["Name"]?.Value);
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType == XmlNodeType.Element && xNode.Name == "Value")
                    Value = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
            }
        }

        internal Name Name { get; set; }

        internal Expression Value { get; set; }

        internal override void FinalPass()
        {
            Value?.FinalPass();
        }
    }

    /// <summary>
    /// The image of a toggle: its initial state (true for expanded).
    /// </summary>
    [Serializable]
    internal class ToggleImage : ReportLink
    {
        internal ToggleImage(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType == XmlNodeType.Element && xNode.Name == "InitialState")
                    InitialState = new Expression(reportDefinition, this, xNode, ExpressionType.Boolean);
            }
        }

        internal Expression InitialState { get; set; }

        internal override void FinalPass()
        {
            InitialState?.FinalPass();
        }
    }

    /// <summary>
    /// A list of file names read from a folder: the folder, the name filter and how the file
    /// selection window is shown.
    /// </summary>
    [Serializable]
    internal class FileNameListReference : ReportLink
    {
        internal FileNameListReference(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_FileNameListReference_UnknownElementFormat", xNode =>
            {
                switch (xNode.Name)
                {
                    case "Folder":
                        Folder = xNode.InnerText;
                        return true;
                    case "NameFilter":
                        NameFilter = xNode.InnerText;
                        return true;
                    case "UseWindowsSelectMode":
                        UseWindowsSelectMode = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    case "WindowTitle":
                        WindowTitle = xNode.InnerText;
                        return true;
                    case "WindowFileTypes":
                        WindowFileTypes = xNode.InnerText;
                        return true;
                    default:
                        return false;
                }
            });
        }

        internal string Folder { get; set; }

        internal string NameFilter { get; set; }

        internal bool UseWindowsSelectMode { get; set; }

        internal string WindowTitle { get; set; }

        internal string WindowFileTypes { get; set; }
    }

    /// <summary>
    /// The Values of a default value: one expression of the expected type for each Value.
    /// </summary>
    [Serializable]
    internal class Values : ReportLink, IEnumerable<Expression>
    {
        internal Values(ReportDefn reportDefinition, ReportLink parent, XmlNode node, ExpressionType expectedType)
            : base(reportDefinition, parent)
        {
            Items = new List<Expression>();
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType == XmlNodeType.Element && xNode.Name == "Value")
                    Items.Add(new Expression(reportDefinition, this, xNode, expectedType));
            }
        }

        internal List<Expression> Items { get; private set; }

        internal int Count { get { return Items.Count; } }

        internal Expression this[int index] { get { return Items[index]; } }

        public IEnumerator<Expression> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override void FinalPass()
        {
            foreach (Expression item in Items)
                item.FinalPass();
        }
    }

    /// <summary>
    /// The cells of a matrix row.
    /// </summary>
    [Serializable]
    internal class MatrixCells : ReportLinkList<MatrixCell>
    {
        internal MatrixCells(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "MatrixCell", "RDLEngine_MatrixCells", (r, p, n) => new MatrixCell(r, p, n))
        {
        }
    }

    /// <summary>
    /// The rows of a matrix's body.
    /// </summary>
    [Serializable]
    internal class MatrixRows : ReportLinkList<MatrixRow>
    {
        internal MatrixRows(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "MatrixRow", "RDLEngine_MatrixRows", (r, p, n) => new MatrixRow(r, p, n))
        {
        }
    }

    /// <summary>
    /// The column levels of a matrix.
    /// </summary>
    [Serializable]
    internal class ColumnGroupings : ReportLinkList<ColumnGrouping>
    {
        internal ColumnGroupings(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "ColumnGrouping", "RDLEngine_ColumnGroups", (r, p, n) => new ColumnGrouping(r, p, n))
        {
        }
    }

    /// <summary>
    /// The row levels of a matrix.
    /// </summary>
    [Serializable]
    internal class RowGroupings : ReportLinkList<RowGrouping>
    {
        internal RowGroupings(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "RowGrouping", "RDLEngine_RowGroupings", (r, p, n) => new RowGrouping(r, p, n))
        {
        }
    }

    /// <summary>
    /// The cells of a table row.
    /// </summary>
    [Serializable]
    internal class TableCells : ReportLinkList<TableCell>
    {
        internal TableCells(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "TableCell", "RDLEngine_TableCells", (r, p, n) => new TableCell(r, p, n))
        {
        }
    }
}
