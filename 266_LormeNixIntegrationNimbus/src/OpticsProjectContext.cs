/*
 * Keeps one process-wide set of project, sales item, work item and model file name, written only
 * together through SetContext and nulled together by ClearContext.
 */
namespace LormeNix.Integration.Nimbus
{
  public static class OpticsProjectContext
  {
    /// <summary>
    /// Null until SetContext runs, and again after ClearContext.
    /// </summary>
    public static long? ProjectId { get; private set; }
    public static long? SalesItemId { get; private set; }
    public static long? WorkItemId { get; private set; }
    public static string ModelFileName { get; private set; }

    public static void SetContext(long projectId, long salesItemId, long workItemId, string modelFileName)
    {
      ProjectId = projectId;
      SalesItemId = salesItemId;
      WorkItemId = workItemId;
      ModelFileName = modelFileName;
    }

    public static void ClearContext()
    {
      ProjectId = null;
      SalesItemId = null;
      WorkItemId = null;
      ModelFileName = null;
    }
  }
}
