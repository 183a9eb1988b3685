/*
 * Supplies four shared identifiers for standard overhang end details. Each is named from its
 * OverhangEndDetailTypes value and carries a two-polygon sketch that the picker draws as its
 * thumbnail. Because the constructor is private, these static properties hold the only instances;
 * each is built on first access and then reused. All four share one tail polygon, and their heel
 * polygons differ only at the left end, so the thumbnails tell them apart by that end.
 */
using System.Collections.Generic;
using LormeNix.Utilities;
using Daldaren.Geometry;

namespace Daldaren.Shared.DisplayProperties {
    public class StandardOverhangDetailIdentifier : DetailIdentifier {

        /// <summary>
        /// Drives the display name only; the geometry isn't derived from it.
        /// </summary>
        private OverhangEndDetailTypes _detailType;

        private static StandardOverhangDetailIdentifier _plumb;
        private static StandardOverhangDetailIdentifier _square;
        private static StandardOverhangDetailIdentifier _level;
        private static StandardOverhangDetailIdentifier _doubleCut;

        /// <summary>
        /// Private, so only the four static properties below create instances.
        /// </summary>
        private StandardOverhangDetailIdentifier(OverhangEndDetailTypes detailType, List<PolygonN> polygonList) : base(polygonList) {
            _detailType = detailType;
        }

        public OverhangEndDetailTypes DetailType { get { return _detailType; } }

        public override string DetailName {
            // The name comes from the enum value's display name through EnumDataExtractor, so
            // DetailPicker's name matching and equality depend on that text.
            get { return LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(_detailType); }
        }

        public static StandardOverhangDetailIdentifier Plumb {
            get {
                // Built once on first read and then returned each time after.
                if (_plumb == null) {
                    List<PolygonN> polygonList = new List<PolygonN>();

                    // The heel is a slanted band rising from (-4,-1)/(-4,-2) to (4,3)/(4,2), cut
                    // vertically at x = -4.
                    PolygonN heelLine = new PolygonN(new FPoint[] { new FPoint(-4f, -1f), new FPoint(4f, 3f), new FPoint(4f, 2f), new FPoint(-4f, -2f) });

                    // The tail is a quadrilateral between y 0 and 1, identical in all four
                    // details.
                    PolygonN tailLine = new PolygonN(new FPoint[] { new FPoint(2f, 1f), new FPoint(4f, 1f), new FPoint(4f, 0f), new FPoint(0f, 0f) });

                    polygonList.Add(heelLine);
                    polygonList.Add(tailLine);

                    _plumb = new StandardOverhangDetailIdentifier(OverhangEndDetailTypes.Plumb, polygonList);

                }
                return _plumb;
            }
        }

        public static StandardOverhangDetailIdentifier Square {
            get {
                if (_square == null) {
                    List<PolygonN> polygonList = new List<PolygonN>();

                    // Same as Plumb except the first corner moves to (-4.5, -1.25), slanting the
                    // end; the box then starts at x = -4.5, so the thumbnail scale drops to 63/8.5
                    // ≈ 7.41.
                    PolygonN heelLine = new PolygonN(new FPoint[] { new FPoint(-4.5f, -1.25f), new FPoint(4f, 3f), new FPoint(4f, 2f), new FPoint(-4f, -2f) });

                    PolygonN tailLine = new PolygonN(new FPoint[] { new FPoint(2f, 1f), new FPoint(4f, 1f), new FPoint(4f, 0f), new FPoint(0f, 0f) });

                    polygonList.Add(heelLine);
                    polygonList.Add(tailLine);

                    _square = new StandardOverhangDetailIdentifier(OverhangEndDetailTypes.Square, polygonList);
                }
                return _square;
            }
        }

        public static StandardOverhangDetailIdentifier Level {
            get {
                if (_level == null) {
                    List<PolygonN> polygonList = new List<PolygonN>();
                    // The first corner at (-5.5, -2) sits level with (-4, -2), so this heel ends
                    // in a horizontal edge.
                    PolygonN heelLine = new PolygonN(new FPoint[] { new FPoint(-5.5f, -2f), new FPoint(4f, 3f), new FPoint(4f, 2f), new FPoint(-4f, -2f) });

                    PolygonN tailLine = new PolygonN(new FPoint[] { new FPoint(2f, 1f), new FPoint(4f, 1f), new FPoint(4f, 0f), new FPoint(0f, 0f) });

                    polygonList.Add(heelLine);
                    polygonList.Add(tailLine);

                    _level = new StandardOverhangDetailIdentifier(OverhangEndDetailTypes.Level, polygonList);
                }
                return _level;
            }
        }

        public static StandardOverhangDetailIdentifier DoubleCut {
            get {
                if (_doubleCut == null) {
                    List<PolygonN> polygonList = new List<PolygonN>();
                    // Five points: the lower edge stops at (-3.2, -1.6), steps across to (-4,
                    // -1.6) and then rises to (-4, -1), so the end is cut twice.
                    PolygonN heelLine = new PolygonN(new FPoint[] { new FPoint(-4f, -1f), new FPoint(4f, 3f), new FPoint(4f, 2f), new FPoint(-3.2f, -1.6f), new FPoint(-4f, -1.6f) });

                    PolygonN tailLine = new PolygonN(new FPoint[] { new FPoint(2f, 1f), new FPoint(4f, 1f), new FPoint(4f, 0f), new FPoint(0f, 0f) });

                    polygonList.Add(heelLine);
                    polygonList.Add(tailLine);

                    _doubleCut = new StandardOverhangDetailIdentifier(OverhangEndDetailTypes.DoubleCut, polygonList);
                }
                return _doubleCut;
            }
        }
    }
}
