/*
 * Collects shared constants: upper-case section titles (cassette perimeter, members, connectors,
 * sheathing, nail lines, wall and post layouts, obstructions, lift points), two colon-ended header
 * labels, and three float sizes.
 */
using Daldaren.Geometry;

namespace LormeNix.Plugin.PanelLineVirtekGenerator
{
    internal static class FloorPanelPNLConstants
    {
        /// <summary>
        /// Unlike every other member here, this is a static field rather than a const, so any code
        /// in the assembly can reassign it at run time.
        /// </summary>
        public static string CassettePerimeter = "CASSETTE PERIMETER";
        public const string All = "ALL";
        public const string Closure = "CLOSURE";
        public const string MemberPlacement = "MEMBER PLACEMENT";
        public const string Member = "MEMBER";
        public const string Connectors = "CONNECTORS";
        public const string FloorAccessoriesUp = "INT ACCESSORIES UP";
        public const string FloorAccessoriesDown = "INT ACCESSORIES DOWN";
        public const string SheathingDown = "SHEATHING DOWN";
        public const string SheathingUp = "SHEATHING UP";
        public const string NailLines = "NAIL LINES";
        public const string InteriorWallLayout = "INTERIOR WALL LAYOUT";
        public const string ExteriorWallLayout = "EXTERIOR WALL LAYOUT";
        public const string PostLayout = "POST LAYOUT";
        public const string HorizontalObstructions = "HORIZONTAL OBSTRUCTIONS";
        public const string VerticalObstructions = "VERTICAL OBSTRUCTIONS";
        public const string FloorPanelLiftPoints = "FLOOR PANEL LIFT POINTS";
        public const string FloorPanelName = "NAME:";
        public const string DateCreated = "DATE CREATED:";
        /// <summary>
        /// The three float sizes carry no unit in this class; callers decide how they are scaled.
        /// </summary>
        public const float WallMarkingLength = 2.0f;
        public const float ConnectorOffset = 1.0f;
        public const float ConnectorSymbolSize = 2.0f;
        public const string Obstruction = "Obstruction";
    }
}
