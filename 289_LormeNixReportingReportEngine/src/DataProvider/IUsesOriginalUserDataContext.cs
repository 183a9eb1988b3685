/*
 * Declares SetOriginalUserContext and GetOriginalUserContext, both working with read-only
 * collections of data context parts.
 */
using System.Collections.ObjectModel;

using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
  public interface IUsesOriginalUserDataContext
  {
    void SetOriginalUserContext(ReadOnlyCollection<DataContextPart> originalUserDataContext);
    ReadOnlyCollection<DataContextPart> GetOriginalUserContext();
  }
}
