/*
 * Extends the drawer contract with the member report data and loads it draws.
 */
namespace LanvaNor.DrawUtils
{
    public interface IMemberDrawer : IDrawer
    {
        MemberReportData Data { get; set; }
        DrawingLoadsList LoadsList { get; set; }
    }
}
