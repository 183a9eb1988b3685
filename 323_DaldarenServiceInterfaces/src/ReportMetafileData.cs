using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A drawing an entity gives its reports (part 204's wall its elevation, part 186 the member
    /// report's picture): the view drawn, the folder and file name the metafile is written under,
    /// the primitives, and which of them show.
    /// </summary>
    public class ReportMetafileData
    {
        public ReportMetafileData(ViewType viewType, string folderName, string fileName, DrawingBuffer drawingBuffer, CheckVisibilityDelegate visibilityChecker)
        {
            ViewType = viewType;
            FolderName = folderName;
            FileName = fileName;
            DrawingBuffer = drawingBuffer;
            VisibilityChecker = visibilityChecker;
        }

        public ViewType ViewType { get; }

        public string FolderName { get; }

        public string FileName { get; }

        public DrawingBuffer DrawingBuffer { get; }

        public CheckVisibilityDelegate VisibilityChecker { get; }
    }
}
