/*
 * Bundles a MigraDocCore document with its drawer, bookmark name and two analysis flags so they
 * travel as one value; the constructor only copies its five arguments into settable properties.
 */
using MigraDocCore.DocumentObjectModel;

namespace LanvaNor.Models
{
    public class DocumentInfo
    {
        public Document Document { get; set; }
        public LanvaNor.DrawUtils.IDrawer Drawer { get; set; }
        public string BookmarkName { get; set; }
        public bool PassesAnalysis { get; set; }
        public bool DrawAnalysisStatus { get; set; }

        public DocumentInfo(Document document, LanvaNor.DrawUtils.IDrawer drawer, string bookmarkName, bool passesAnalysis, bool drawAnalysisStatus)
        {
            this.Document = document;
            this.Drawer = drawer;
            this.BookmarkName = bookmarkName;
            this.PassesAnalysis = passesAnalysis;
            this.DrawAnalysisStatus = drawAnalysisStatus;
        }
    }
}
