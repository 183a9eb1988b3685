using Daldaren.Shared;

// The views a report drawing asks the job's entities to draw themselves in, which no part holds:
// written from its caller (part 186's truss drawing, which imports Daldaren.Drawing).
namespace Daldaren.Drawing
{
    public static class DrawingJobView
    {
        /// <summary>
        /// The view a truss is drawn in for its report picture: its elevation, the view the truss
        /// entities (the roof truss, the truss header) draw their profile in.
        /// </summary>
        public const ViewType Truss = ViewType.Elevation;
    }
}
