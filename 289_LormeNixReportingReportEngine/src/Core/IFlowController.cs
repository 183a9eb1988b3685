/*
 * Hooks a flow layout into pagination: it may intercept new-page requests, is told of added pages
 * and outer columns, and reports its column position.
 */
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.Core
{
  internal interface IFlowController
  {
    bool InterceptNewPageRequest(Pages pages, Page page);

    void NewPageAdded(Pages pages);

    void OuterControllerAddedColumn(Pages pages, Page page, IFlowController outerFlowController);

    void UpdateStartPosition(Pages pages, float top, float left);
    int CurrentFlowControllerColumn(Pages pages);
    float CurrentFlowControllerColumnTop(Pages pages);
  }
}
