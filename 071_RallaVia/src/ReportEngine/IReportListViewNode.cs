/*
 * Row contract shared by folders and designs for one flattened, indented, checkable list.
 */
using System.ComponentModel;


namespace RallaVia.ReportEngine
{
    public interface IReportListViewNode
    {
        bool HasItems { get; }

        int Level { get; }

        void VerifyCheckState();

        string Description { get; }

        bool IsRowVisible { get; set; }
    }
}
