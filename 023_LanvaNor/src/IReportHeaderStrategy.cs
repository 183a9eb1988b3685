/*
 * Contract for building a MigraDoc report header: three lines, project info, and section setup.
 */
using MigraDocCore.DocumentObjectModel;

namespace LanvaNor
{
    public interface IReportHeaderStrategy
    {
        HeaderFooter Header { get; set; }

        void DisplayHeaderLine1();
        void DisplayHeaderLine2();
        void DisplayHeaderLine3();
        void AddHeaderProjectInfo();
        void InitSection(Section section);
    }
}
