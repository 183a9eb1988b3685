using Daldaren.ServiceInterfaces;

// The member report's drawing of a member (parts 087 and 186), which no part holds: written from
// its caller.
namespace Daldaren.Engineering
{
    /// <summary>
    /// The table of a member report that places the member's drawing: the member by its design
    /// tag, under the report's id.
    /// </summary>
    [ReportTableName("MemberDrawing")]
    public class MemberDrawingTable : IReportTable
    {
        public MemberDrawingTable(string designTag, string id)
        {
            DesignTag = designTag;
            ID = id;
        }

        public string DesignTag { get; }

        public string ID { get; }
    }
}
