/*
 * Lets a data provider take in the context parts given on the command line.
 */
using System.Collections.ObjectModel;

using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    public interface IResolvesCommandLineContext
    {
        void ResolveCommandLineContexts (ReadOnlyCollection<DataContextPart> commandLineDataContexts);
    }
}
