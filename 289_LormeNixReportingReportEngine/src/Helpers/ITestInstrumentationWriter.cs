/*
 * Disposable test result writer that exposes its instrumentation options.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    public interface ITestInstrumentationWriter : ITestResultWriter, IDisposable
    {
        ITestInstrumentationOptions Options { get; }
    }
}
