/*
 * Test result writer exposing summary options and building file paths for named .cri and rich text
 * outputs.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    public interface ITestOutputSummaryWriter : ITestResultWriter, IDisposable
    {
        ITestOutputSummaryOptions Options { get; }
        String MakeCriFilePath (String criName);
        String MakeRichTextFilePath(String richTextName);
    }
}
