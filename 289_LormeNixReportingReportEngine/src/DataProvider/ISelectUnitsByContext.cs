using System;
using System.Collections.ObjectModel;

using LormeNix.Reporting.ReportEngine.DataContext;
 
namespace LormeNix.Reporting.ReportEngine.DataProvider
{
  /// <summary>
  /// This interface is used to do a simple lookup of the information pertaining to determining a the too be
  /// used for a report based on the context it is being run under.  
  /// </summary>
  public interface ISelectUnitsByContext
  {
    /// <summary>
    /// This function is used to construct ReportEngine User/Run-Time tasks by passing in a set of
    /// contexts the tool should use to select a report with the associated settings information.
    /// </summary>
    /// <param name="dataContexts">A collection of context parts over which you can iterate
    ///     to design your report selection phase of report execution.</param>
    /// <returns>Returns the appropriate UnitsSet.Id, Nullable returned to allow for null to indicate this information is not present.</returns>
    Nullable<Guid> GetUnitsFromContext (ReadOnlyCollection<DataContextPart> dataContexts);
  }
}
