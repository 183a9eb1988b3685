/*
 * Describes a marking on a panel by label, descriptions and outline, with the outline kept both as
 * points and as line segments. WallMarkingObj adds an exterior flag and a primary side.
 */
using System.Collections.Generic;
using Daldaren.Geometry;

namespace LormeNix.PlugIn.PanelObjects
{
    public class MarkingObj
    {
        public string MarkingLabel { get; set; }
        public string Description { get; set; }
        public string TypeDescription { get; set; }
        public List<PointObj> Outline { get; set; }
        public List<LineSeg> OutLinesSeg { get; set; }

        public MarkingObj()
        {
            MarkingLabel = "";
            Description = "";
            TypeDescription = "";
            Outline = new List<PointObj>();
            OutLinesSeg = new List<LineSeg>();
        }
    }

    public class WallMarkingObj : MarkingObj
    {
        public bool IsExterior { get; set; }
        public LineSeg PrimarySide { get; set; }

        /// <summary>
        /// The base constructor runs first, so a wall marking also starts with empty strings and
        /// empty lists.
        /// </summary>
        public WallMarkingObj()
        {
            IsExterior = false;
            PrimarySide = new LineSeg();
        }
    }
}
