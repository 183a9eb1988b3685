namespace BelvoDex.Gateways.Designer.Client
{
    /// <summary>
    /// A work item as the cloud API sends it: the fields part 266's WorkItem copies.
    /// </summary>
    public class WorkItemDto
    {
        public long Id { get; set; }

        public long ProjectId { get; set; }

        public string Reference { get; set; }
    }
}
