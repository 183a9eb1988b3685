/*
 * Copies a WorkItemDto's id, project id and reference into read-only properties at construction.
 */
using BelvoDex.Gateways.Designer.Client;

namespace LormeNix.Integration.Nimbus.Models
{
  public class WorkItem
  {
    /// <summary>
    /// Throws if dto is null.
    /// </summary>
    public WorkItem(WorkItemDto dto)
    {
      Id = dto.Id;
      ProjectId = dto.ProjectId;
      Reference = dto.Reference;
    }
    public long Id { get; }
    public long ProjectId { get; }
    public string Reference { get; }
  }
}
