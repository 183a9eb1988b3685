/*
 * Defines two catalogues of fixed detail shapes: one for heel details and one for vertical end
 * details. Each is a DetailIdentifier subclass whose constructor is private, so callers get
 * instances only through its static properties. On first access, each property builds a hard-coded
 * list of PolygonN outlines, pairs it with an enum member, and stores the result in a static
 * field. Every later access returns that same cached instance. DetailName turns the stored enum
 * member into text through EnumDataExtractor, so the enum member decides the displayed name, not
 * the property that returned the instance.
 */
using System.Collections.Generic;
using Daldaren.Geometry;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Catalogue of heel detail outlines. Every instance comes from one of the static properties
    /// below, and each property caches a single instance. Many entries share the same sloped band
    /// and base polygon, whose edges rise 0.5 in y per 1 in x.
    /// </summary>
    public class StandardHeelDetailIdentifier : DetailIdentifier
    {
        #region · Private Variables ·

        /// <summary>
        /// Set once in the constructor. It is the only per-instance state declared here; the
        /// polygons are handed to the base class.
        /// </summary>
        private HeelDetailTypes _detailType;

        /// <summary>
        /// Static cache backing the properties below, one field per property. A null field means
        /// that shape has not been requested yet.
        /// </summary>
        private static StandardHeelDetailIdentifier _auto;
        private static StandardHeelDetailIdentifier _endVertical;
        private static StandardHeelDetailIdentifier _boxGutterWithWeb;
        private static StandardHeelDetailIdentifier _legDown;
        private static StandardHeelDetailIdentifier _wedge;
        private static StandardHeelDetailIdentifier _partialTCSlider;
        private static StandardHeelDetailIdentifier _fullTCSlider;
        private static StandardHeelDetailIdentifier _fullTopWebSlider;
        private static StandardHeelDetailIdentifier _fullBottomWebSlider;
        private static StandardHeelDetailIdentifier _partialBCSlider;
        private static StandardHeelDetailIdentifier _fullBCSlider;
        private static StandardHeelDetailIdentifier _none;
        #endregion

        #region · Constructor ·

        /// <summary>
        /// Private, so the static properties are the only place new instances are made. The polygon
        /// list is passed straight to the DetailIdentifier base.
        /// </summary>
        private StandardHeelDetailIdentifier(HeelDetailTypes detailType, List<PolygonN> polygonList)
            : base(polygonList)
        {
            this._detailType = detailType;
        }

        #endregion

        #region · Properties ·

        /// <summary>
        /// Returns the enum member given at construction. For the EndVertical property this is
        /// OffsetEndVertical, not a member named EndVertical.
        /// </summary>
        public HeelDetailTypes DetailType
        {
            get
            {
                return this._detailType;
            }
        }

        /// <summary>
        /// Recomputed on every read from _detailType through EnumDataExtractor.ExtractDisplayName,
        /// so the text follows whatever display name that helper reports for the enum member.
        /// </summary>
        public override string DetailName
        {
            get
            {
                return (EnumDataExtractor.ExtractDisplayName(_detailType));
            }
        }

        #endregion

        #region · Public Static Methods ·

        /// <summary>
        /// Builds two polygons on first access. They have the same coordinates as the None entry
        /// below; only the enum member, and so DetailName, differs.
        /// </summary>
        public static StandardHeelDetailIdentifier Auto
        {
            get
            {
                // The null check gives lazy creation: the polygons are allocated only on the first
                // read, and later reads skip straight to the return.
                if (_auto == null)
                {
                    List<PolygonN> auto_List = new List<PolygonN>();

                    // Sloped band from x = -4 to 6. The top edge runs from (-4,-1) to (6,4), a
                    // rise of 5 over 10, or slope 0.5. The bottom edge is parallel and one unit
                    // lower.
                    PolygonN auto_Polygon1 = new PolygonN(new FPoint[] { new FPoint(-4.0f, -1.0f), new FPoint(6.0f, 4.0f), new FPoint(6.0f, 3.0f), new FPoint(-4.0f, -2.0f) });
                    // Base trapezoid 6 wide and 1 tall. Its left edge from (0,0) to (2,1) has the
                    // same 0.5 slope as the band above.
                    PolygonN auto_Polygon2 = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(6.0f, 1.0f), new FPoint(6.0f, 0.0f), new FPoint(0.0f, 0.0f) });

                    auto_List.Add(auto_Polygon1);
                    auto_List.Add(auto_Polygon2);

                    // The instance is stored before returning, so every caller after the first
                    // receives this same object.
                    _auto = new StandardHeelDetailIdentifier(HeelDetailTypes.Auto, auto_List);
                }

                return _auto;
            }
        }

        /// <summary>
        /// A 2 by 10 upright standing on a 14 by 2 base. It is tagged OffsetEndVertical, so
        /// DetailName reports that member's display name. The coordinates match the vertical end
        /// catalogue's EndVertical.
        /// </summary>
        public static StandardHeelDetailIdentifier EndVertical
        {
            get
            {
                if (_endVertical == null)
                {
                    List<PolygonN> endVertical_List = new List<PolygonN>();

                    // The upright spans x 0 to 2 and y 2 to 12. It starts at y = 2 so it sits on
                    // the top edge of the base rather than overlapping it.
                    PolygonN endVertical_Polygon1 = new PolygonN(new FPoint[] { new FPoint(0.0f, 2.0f), new FPoint(0.0f, 12.0f), new FPoint(2.0f, 12.0f), new FPoint(2.0f, 2.0f) });
                    PolygonN endVertical_Polygon2 = new PolygonN(new FPoint[] { new FPoint(0.0f, 2.0f), new FPoint(14.0f, 2.0f), new FPoint(14.0f, 0.0f), new FPoint(0.0f, 0.0f) });

                    endVertical_List.Add(endVertical_Polygon1);
                    endVertical_List.Add(endVertical_Polygon2);

                    // The enum member here is OffsetEndVertical while the property is EndVertical.
                    // Anything that matches on DetailType sees OffsetEndVertical.
                    _endVertical = new StandardHeelDetailIdentifier(HeelDetailTypes.OffsetEndVertical, endVertical_List);
                }

                return _endVertical;
            }
        }

        /// <summary>
        /// Six polygons on a much smaller coordinate scale than the other entries: the widest
        /// extent is 0.762, against 14 for EndVertical. The same six outlines are repeated in the
        /// vertical end catalogue.
        /// </summary>
        public static StandardHeelDetailIdentifier BoxGutterWithWeb
        {
            get
            {
                if (_boxGutterWithWeb == null)
                {
                    List<PolygonN> boxGutterWithWeb_List = new List<PolygonN>();

                    // Strip about 0.07 thick running from x 0.25 to 0.762. Its lower edge rises
                    // slightly, from y 0.5311 to 0.5333.
                    PolygonN boxGutter_Polygon1 = new PolygonN(new FPoint[] { new FPoint(0.7620f, 0.5333f), new FPoint(0.2500f, 0.5311f), new FPoint(0.2500f, 0.6011f), new FPoint(0.7620f, 0.6033f) });
                    // Bottom strip 0.762 long and 0.07 thick, sitting on y = 0.
                    PolygonN boxGutter_Polygon2 = new PolygonN(new FPoint[] { new FPoint(0.7620f, 0.0000f), new FPoint(0.0000f, 0.0000f), new FPoint(0.0000f, 0.0700f), new FPoint(0.7620f, 0.0700f) });
                    // Left wall 0.07 wide. It starts at y 0.07, the top of the bottom strip, and
                    // rises to 0.6.
                    PolygonN boxGutter_Polygon3 = new PolygonN(new FPoint[] { new FPoint(0.0000f, 0.0700f), new FPoint(0.0700f, 0.0700f), new FPoint(0.0700f, 0.6000f), new FPoint(0.0000f, 0.6000f) });
                    // Ends at (0.25, 0.5311), the same point where polygon 1 ends. This joins the
                    // short upright to the top strip.
                    PolygonN boxGutter_Polygon4 = new PolygonN(new FPoint[] { new FPoint(0.2500f, 0.2992f), new FPoint(0.3200f, 0.3883f), new FPoint(0.3200f, 0.5314f), new FPoint(0.2500f, 0.5311f) });
                    // Small piece 0.07 tall, between y 0.23 and 0.30, attached to the inner face
                    // of the left wall at x 0.07.
                    PolygonN boxGutter_Polygon5 = new PolygonN(new FPoint[] { new FPoint(0.1957f, 0.2300f), new FPoint(0.2506f, 0.3000f), new FPoint(0.0700f, 0.3000f), new FPoint(0.0700f, 0.2300f) });
                    // Diagonal piece starting at the inner corner (0.07, 0.07) and reaching up to
                    // about (0.52, 0.52) near the top strip.
                    PolygonN boxGutter_Polygon6 = new PolygonN(new FPoint[] { new FPoint(0.0700f, 0.0700f), new FPoint(0.1590f, 0.0700f), new FPoint(0.5221f, 0.5221f), new FPoint(0.4328f, 0.5319f) });

                    boxGutterWithWeb_List.Add(boxGutter_Polygon1);
                    boxGutterWithWeb_List.Add(boxGutter_Polygon2);
                    boxGutterWithWeb_List.Add(boxGutter_Polygon3);
                    boxGutterWithWeb_List.Add(boxGutter_Polygon4);
                    boxGutterWithWeb_List.Add(boxGutter_Polygon5);
                    boxGutterWithWeb_List.Add(boxGutter_Polygon6);

                    // Adding, removing or reordering polygons in this list changes the shape that
                    // is cached and shared by every caller.
                    _boxGutterWithWeb = new StandardHeelDetailIdentifier(HeelDetailTypes.BoxGutterWithWeb, boxGutterWithWeb_List);
                }

                return _boxGutterWithWeb;
            }
        }
        /// <summary>
        /// Three rectangles: a 2 by 12 post at x 0 to 2, a bar from x 2 to 12 at height 4 to 6, and
        /// a 2 by 6 block above the bar at x 2 to 4. The vertical end catalogue has the same
        /// coordinates under LegDown and CutOut.
        /// </summary>
        public static StandardHeelDetailIdentifier LegDown
        {
            get
            {
                if (_legDown == null)
                {
                    List<PolygonN> legDown_List = new List<PolygonN>();

                    PolygonN legDown_Polygon1 = new PolygonN(new FPoint[] { new FPoint(0.0f, 0.0f), new FPoint(0.0f, 12.0f), new FPoint(2.0f, 12.0f), new FPoint(2.0f, 0.0f) });
                    PolygonN legDown_Polygon2 = new PolygonN(new FPoint[] { new FPoint(2.0f, 4.0f), new FPoint(12.0f, 4.0f), new FPoint(12.0f, 6.0f), new FPoint(2.0f, 6.0f) });
                    // Its bottom edge is at y = 6, the top of the bar from polygon 2, so the two
                    // pieces meet without overlapping.
                    PolygonN legDown_Polygon3 = new PolygonN(new FPoint[] { new FPoint(2.0f, 6.0f), new FPoint(2.0f, 12.0f), new FPoint(4.0f, 12.0f), new FPoint(4.0f, 6.0f) });

                    legDown_List.Add(legDown_Polygon1);
                    legDown_List.Add(legDown_Polygon2);
                    legDown_List.Add(legDown_Polygon3);

                    _legDown = new StandardHeelDetailIdentifier(HeelDetailTypes.LegDown, legDown_List);
                }

                return _legDown;
            }
        }

        /// <summary>
        /// Repeats Auto's band and base unchanged and adds a third, triangular polygon.
        /// </summary>
        public static StandardHeelDetailIdentifier Wedge
        {
            get
            {
                if (_wedge == null)
                {
                    List<PolygonN> wedge_List = new List<PolygonN>();

                    PolygonN wedge_Polygon1 = new PolygonN(new FPoint[] { new FPoint(-4.0f, -1.0f), new FPoint(6.0f, 4.0f), new FPoint(6.0f, 3.0f), new FPoint(-4.0f, -2.0f) });
                    PolygonN wedge_Polygon2 = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(6.0f, 1.0f), new FPoint(6.0f, 0.0f), new FPoint(0.0f, 0.0f) });
                    // Right triangle with legs 2 along x and 1 along y. Its long side from (2,1)
                    // to (4,2) has slope 0.5, matching the band above.
                    PolygonN wedge_Polygon3 = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(4.0f, 1.0f), new FPoint(4.0f, 2.0f) });

                    wedge_List.Add(wedge_Polygon1);
                    wedge_List.Add(wedge_Polygon2);
                    wedge_List.Add(wedge_Polygon3);

                    _wedge = new StandardHeelDetailIdentifier(HeelDetailTypes.Wedge, wedge_List);
                }

                return _wedge;
            }
        }

        /// <summary>
        /// Uses the slider form of the band and base, which reach x = 10 instead of 6. The third
        /// polygon ends partway along, at x = 6.4.
        /// </summary>
        public static StandardHeelDetailIdentifier PartialTCSlider
        {
            get
            {
                if (_partialTCSlider == null)
                {
                    List<PolygonN> partialTCSlider_List = new List<PolygonN>();

                    // Longer version of Auto's band. From (-4,-1) to (10,6) is a rise of 7 over
                    // 14, still slope 0.5. The same band is reused by every slider entry below.
                    PolygonN partialTCSlider_Polygon1 = new PolygonN(new FPoint[] { new FPoint(-4.0f, -1.0f), new FPoint(10.0f, 6.0f), new FPoint(10.0f, 5.0f), new FPoint(-4.0f, -2.0f) });
                    PolygonN partialTCSlider_Polygon2 = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(10.0f, 1.0f), new FPoint(10.0f, 0.0f), new FPoint(0.0f, 0.0f) });
                    // Band parallel to the others: (2,1) to (6,3) and (4,1) to (6.4,2.2) both rise
                    // 0.5 per unit of x. It stops at about x 6.4, well short of the x = 10 end.
                    PolygonN partialTCSlider_Polygon3 = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(6.0f, 3.0f), new FPoint(6.4f, 2.2f), new FPoint(4.0f, 1.0f) });

                    partialTCSlider_List.Add(partialTCSlider_Polygon1);
                    partialTCSlider_List.Add(partialTCSlider_Polygon2);
                    partialTCSlider_List.Add(partialTCSlider_Polygon3);

                    _partialTCSlider = new StandardHeelDetailIdentifier(HeelDetailTypes.PartialTCSlider, partialTCSlider_List);
                }

                return _partialTCSlider;
            }
        }

        /// <summary>
        /// Same band and base as PartialTCSlider. Only the third polygon differs, running all the
        /// way to x = 10.
        /// </summary>
        public static StandardHeelDetailIdentifier FullTCSlider
        {
            get
            {
                if (_fullTCSlider == null)
                {
                    List<PolygonN> fullTCSlider_List = new List<PolygonN>();

                    PolygonN fullTCSlider_Polygon1 = new PolygonN(new FPoint[] { new FPoint(-4.0f, -1.0f), new FPoint(10.0f, 6.0f), new FPoint(10.0f, 5.0f), new FPoint(-4.0f, -2.0f) });
                    PolygonN fullTCSlider_Polygon2 = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(10.0f, 1.0f), new FPoint(10.0f, 0.0f), new FPoint(0.0f, 0.0f) });
                    // Starts from (2,1) and (4,1) and climbs at slope 0.5 to reach x = 10 between
                    // y 4 and 5. That is 8 units farther than its start, giving 2 + 0.5 × 8 = 5 at
                    // the top.
                    PolygonN fullTCSlider_Polygon3 = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(10.0f, 5.0f), new FPoint(10.0f, 4.0f), new FPoint(4.0f, 1.0f) });

                    fullTCSlider_List.Add(fullTCSlider_Polygon1);
                    fullTCSlider_List.Add(fullTCSlider_Polygon2);
                    fullTCSlider_List.Add(fullTCSlider_Polygon3);

                    _fullTCSlider = new StandardHeelDetailIdentifier(HeelDetailTypes.FullTCSlider, fullTCSlider_List);
                }

                return _fullTCSlider;
            }
        }

        /// <summary>
        /// Same band as the other sliders. Here both the base and the third polygon start at x = 3
        /// instead of 0 or 2.
        /// </summary>
        public static StandardHeelDetailIdentifier FullTopWebSlider
        {
            get
            {
                if (_fullTopWebSlider == null)
                {
                    List<PolygonN> fullTopWebSlider_List = new List<PolygonN>();

                    PolygonN fullTopWebSlider_Polygon1 = new PolygonN(new FPoint[] { new FPoint(-4.0f, -1.0f), new FPoint(10.0f, 6.0f), new FPoint(10.0f, 5.0f), new FPoint(-4.0f, -2.0f) });
                    // A plain rectangle from x 3 to 10. It has no sloped left edge, unlike the
                    // base used by Auto, Wedge and the TC and BC sliders.
                    PolygonN fullTopWebSlider_Polygon2 = new PolygonN(new FPoint[] { new FPoint(3.0f, 1.0f), new FPoint(10.0f, 1.0f), new FPoint(10.0f, 0.0f), new FPoint(3.0f, 0.0f) });
                    // Five points. The vertical step from (3,1) to (3,1.5) is followed by the 0.5
                    // slope: 1.5 + 0.5 × 7 reaches 5 at x = 10. The lower edge from (4,1) to
                    // (10,4) is parallel.
                    PolygonN fullTopWebSlider_Polygon3 = new PolygonN(new FPoint[] { new FPoint(3.0f, 1.0f), new FPoint(3.0f, 1.5f), new FPoint(10.0f, 5.0f), new FPoint(10.0f, 4.0f), new FPoint(4.0f, 1.0f) });

                    fullTopWebSlider_List.Add(fullTopWebSlider_Polygon1);
                    fullTopWebSlider_List.Add(fullTopWebSlider_Polygon2);
                    fullTopWebSlider_List.Add(fullTopWebSlider_Polygon3);

                    _fullTopWebSlider = new StandardHeelDetailIdentifier(HeelDetailTypes.FullTopWebSlider, fullTopWebSlider_List);
                }

                return _fullTopWebSlider;
            }
        }

        /// <summary>
        /// Shares the band and the x = 3 base with FullTopWebSlider. Its third polygon rises only
        /// to y = 2 and then runs flat to x = 10.
        /// </summary>
        public static StandardHeelDetailIdentifier FullBottomWebSlider
        {
            get
            {
                if (_fullBottomWebSlider == null)
                {
                    List<PolygonN> fullBottomWebSlider_List = new List<PolygonN>();

                    PolygonN fullBottomWebSlider_Polygon1 = new PolygonN(new FPoint[] { new FPoint(-4.0f, -1.0f), new FPoint(10.0f, 6.0f), new FPoint(10.0f, 5.0f), new FPoint(-4.0f, -2.0f) });
                    PolygonN fullBottomWebSlider_Polygon2 = new PolygonN(new FPoint[] { new FPoint(3.0f, 1.0f), new FPoint(10.0f, 1.0f), new FPoint(10.0f, 0.0f), new FPoint(3.0f, 0.0f) });
                    // Six points, with the last repeating the first point, (3,1). Between (3,1.5)
                    // and (4,2) it climbs at slope 0.5, then stays flat at y = 2 up to x = 10.
                    PolygonN fullBottomWebSlider_Polygon3 = new PolygonN(new FPoint[] { new FPoint(3.0f, 1.0f), new FPoint(3.0f, 1.5f), new FPoint(4.0f, 2.0f), new FPoint(10.0f, 2.0f), new FPoint(10.0f, 1.0f), new FPoint(3.0f, 1.0f) });

                    fullBottomWebSlider_List.Add(fullBottomWebSlider_Polygon1);
                    fullBottomWebSlider_List.Add(fullBottomWebSlider_Polygon2);
                    fullBottomWebSlider_List.Add(fullBottomWebSlider_Polygon3);

                    _fullBottomWebSlider = new StandardHeelDetailIdentifier(HeelDetailTypes.FullBottomWebSlider, fullBottomWebSlider_List);
                }

                return _fullBottomWebSlider;
            }
        }

        /// <summary>
        /// Slider band and base with a short third polygon ending at x = 6.
        /// </summary>
        public static StandardHeelDetailIdentifier PartialBCSlider
        {
            get
            {
                if (_partialBCSlider == null)
                {
                    List<PolygonN> partialBCSlider_List = new List<PolygonN>();

                    PolygonN partialBCSlider_Polygon1 = new PolygonN(new FPoint[] { new FPoint(-4.0f, -1.0f), new FPoint(10.0f, 6.0f), new FPoint(10.0f, 5.0f), new FPoint(-4.0f, -2.0f) });
                    PolygonN partialBCSlider_Polygon2 = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(10.0f, 1.0f), new FPoint(10.0f, 0.0f), new FPoint(0.0f, 0.0f) });
                    // Rises along the 0.5 slope from (2,1) to (4,2), then runs flat at height 2 to
                    // x = 6.
                    PolygonN partialBCSlider_Polygon3 = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(4.0f, 2.0f), new FPoint(6.0f, 2.0f), new FPoint(6.0f, 1.0f) });

                    partialBCSlider_List.Add(partialBCSlider_Polygon1);
                    partialBCSlider_List.Add(partialBCSlider_Polygon2);
                    partialBCSlider_List.Add(partialBCSlider_Polygon3);

                    _partialBCSlider = new StandardHeelDetailIdentifier(HeelDetailTypes.PartialBCSlider, partialBCSlider_List);
                }

                return _partialBCSlider;
            }
        }

        /// <summary>
        /// Same as PartialBCSlider except that the flat top of the third polygon runs on to x = 10.
        /// </summary>
        public static StandardHeelDetailIdentifier FullBCSlider
        {
            get
            {
                if (_fullBCSlider == null)
                {
                    List<PolygonN> fullBCSlider_List = new List<PolygonN>();

                    PolygonN fullBCSlider_Polygon1 = new PolygonN(new FPoint[] { new FPoint(-4.0f, -1.0f), new FPoint(10.0f, 6.0f), new FPoint(10.0f, 5.0f), new FPoint(-4.0f, -2.0f) });
                    PolygonN fullBCSlider_Polygon2 = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(10.0f, 1.0f), new FPoint(10.0f, 0.0f), new FPoint(0.0f, 0.0f) });
                    // The flat stretch at y = 2 runs from x 4 to 10, six units, compared with two
                    // units in PartialBCSlider.
                    PolygonN fullBCSlider_Polygon3 = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(4.0f, 2.0f), new FPoint(10.0f, 2.0f), new FPoint(10.0f, 1.0f) });

                    fullBCSlider_List.Add(fullBCSlider_Polygon1);
                    fullBCSlider_List.Add(fullBCSlider_Polygon2);
                    fullBCSlider_List.Add(fullBCSlider_Polygon3);

                    _fullBCSlider = new StandardHeelDetailIdentifier(HeelDetailTypes.FullBCSlider, fullBCSlider_List);
                }

                return _fullBCSlider;
            }
        }

        /// <summary>
        /// Still returns two polygons rather than an empty list. They are the same band and base as
        /// Auto, tagged HeelDetailTypes.None.
        /// </summary>
        public static StandardHeelDetailIdentifier None
        {
            get
            {
                if (_none == null)
                {
                    List<PolygonN> none_List = new List<PolygonN>();

                    // Same coordinates as auto_Polygon1. This entry builds its own PolygonN
                    // objects instead of reusing the Auto instance.
                    PolygonN nDetail_Polygon4 = new PolygonN(new FPoint[] { new FPoint(-4.0f, -1.0f), new FPoint(6.0f, 4.0f), new FPoint(6.0f, 3.0f), new FPoint(-4.0f, -2.0f) });
                    PolygonN detail_BasePolygon = new PolygonN(new FPoint[] { new FPoint(2.0f, 1.0f), new FPoint(6.0f, 1.0f), new FPoint(6.0f, 0.0f), new FPoint(0.0f, 0.0f) });

                    none_List.Add(nDetail_Polygon4);
                    none_List.Add(detail_BasePolygon);

                    _none = new StandardHeelDetailIdentifier(HeelDetailTypes.None, none_List);
                }

                return _none;
            }
        }

        #endregion
    }

    /// <summary>
    /// Catalogue of vertical end detail outlines, built the same way as the heel catalogue: a
    /// private constructor and one lazily cached static instance per property.
    /// </summary>
    public class StandardVerticalEndDetailIdentifier : DetailIdentifier
    {
        #region · Private Variables ·

        /// <summary>
        /// Set once in the constructor. It is what DetailName reads.
        /// </summary>
        private VerticalEndDetailTypes _detailType;

        /// <summary>
        /// One cache field per static property. These are separate from the heel catalogue's
        /// fields, so the two classes never share instances even when their coordinates match.
        /// </summary>
        private static StandardVerticalEndDetailIdentifier _endVertical;
        private static StandardVerticalEndDetailIdentifier _legDown;
        private static StandardVerticalEndDetailIdentifier _boxGutterWithWeb;
        private static StandardVerticalEndDetailIdentifier _cutOut;
        private static StandardVerticalEndDetailIdentifier _none;
        #endregion

        #region · Constructor ·

        /// <summary>
        /// Private, so instances exist only through the static properties of this class.
        /// </summary>
        private StandardVerticalEndDetailIdentifier(VerticalEndDetailTypes detailType, List<PolygonN> polygonList)
            : base(polygonList)
        {
            this._detailType = detailType;
        }

        #endregion

        #region · Properties ·

        public VerticalEndDetailTypes DetailType
        {
            get
            {
                return this._detailType;
            }
        }

        /// <summary>
        /// Resolved on each read from the stored VerticalEndDetailTypes member through
        /// EnumDataExtractor.ExtractDisplayName.
        /// </summary>
        public override string DetailName
        {
            get
            {
                return (EnumDataExtractor.ExtractDisplayName(_detailType));
            }
        }

        #endregion

        #region · Public Static Methods ·

        /// <summary>
        /// Same upright and base coordinates as the heel catalogue's EndVertical, and also tagged
        /// OffsetEndVertical.
        /// </summary>
        public static StandardVerticalEndDetailIdentifier EndVertical
        {
            get
            {
                if (_endVertical == null)
                {
                    List<PolygonN> endVertical_List = new List<PolygonN>();

                    // The upright sits from y 2 to 12 on top of the 14 by 2 base defined next.
                    PolygonN endVertical_Polygon1 = new PolygonN(new FPoint[] { new FPoint(0.0f, 2.0f), new FPoint(0.0f, 12.0f), new FPoint(2.0f, 12.0f), new FPoint(2.0f, 2.0f) });
                    PolygonN endVertical_Polygon2 = new PolygonN(new FPoint[] { new FPoint(0.0f, 2.0f), new FPoint(14.0f, 2.0f), new FPoint(14.0f, 0.0f), new FPoint(0.0f, 0.0f) });

                    endVertical_List.Add(endVertical_Polygon1);
                    endVertical_List.Add(endVertical_Polygon2);

                    // As in the heel catalogue, the property is EndVertical but DetailType reports
                    // OffsetEndVertical.
                    _endVertical = new StandardVerticalEndDetailIdentifier(VerticalEndDetailTypes.OffsetEndVertical, endVertical_List);
                }

                return _endVertical;
            }
        }
        /// <summary>
        /// Post, bar and upper block with the same coordinates as the heel LegDown. CutOut below
        /// repeats them under a different enum member.
        /// </summary>
        public static StandardVerticalEndDetailIdentifier LegDown
        {
            get
            {
                if (_legDown == null)
                {
                    List<PolygonN> legDown_List = new List<PolygonN>();

                    PolygonN legDown_Polygon1 = new PolygonN(new FPoint[] { new FPoint(0.0f, 0.0f), new FPoint(0.0f, 12.0f), new FPoint(2.0f, 12.0f), new FPoint(2.0f, 0.0f) });
                    PolygonN legDown_Polygon2 = new PolygonN(new FPoint[] { new FPoint(2.0f, 4.0f), new FPoint(12.0f, 4.0f), new FPoint(12.0f, 6.0f), new FPoint(2.0f, 6.0f) });
                    PolygonN legDown_Polygon3 = new PolygonN(new FPoint[] { new FPoint(2.0f, 6.0f), new FPoint(2.0f, 12.0f), new FPoint(4.0f, 12.0f), new FPoint(4.0f, 6.0f) });

                    legDown_List.Add(legDown_Polygon1);
                    legDown_List.Add(legDown_Polygon2);
                    legDown_List.Add(legDown_Polygon3);

                    _legDown = new StandardVerticalEndDetailIdentifier(VerticalEndDetailTypes.LegDown, legDown_List);
                }

                return _legDown;
            }
        }

        /// <summary>
        /// The six small-scale polygons are identical to the heel catalogue's BoxGutterWithWeb.
        /// Changing the shape in one class does not change the other.
        /// </summary>
        public static StandardVerticalEndDetailIdentifier BoxGutterWithWeb
        {
            get
            {
                if (_boxGutterWithWeb == null)
                {
                    List<PolygonN> boxGutterWithWeb_List = new List<PolygonN>();

                    // Top strip from x 0.25 to 0.762, sharing the point (0.25, 0.5311) with
                    // polygon 4 below.
                    PolygonN boxGutter_Polygon1 = new PolygonN(new FPoint[] { new FPoint(0.7620f, 0.5333f), new FPoint(0.2500f, 0.5311f), new FPoint(0.2500f, 0.6011f), new FPoint(0.7620f, 0.6033f) });
                    PolygonN boxGutter_Polygon2 = new PolygonN(new FPoint[] { new FPoint(0.7620f, 0.0000f), new FPoint(0.0000f, 0.0000f), new FPoint(0.0000f, 0.0700f), new FPoint(0.7620f, 0.0700f) });
                    PolygonN boxGutter_Polygon3 = new PolygonN(new FPoint[] { new FPoint(0.0000f, 0.0700f), new FPoint(0.0700f, 0.0700f), new FPoint(0.0700f, 0.6000f), new FPoint(0.0000f, 0.6000f) });
                    PolygonN boxGutter_Polygon4 = new PolygonN(new FPoint[] { new FPoint(0.2500f, 0.2992f), new FPoint(0.3200f, 0.3883f), new FPoint(0.3200f, 0.5314f), new FPoint(0.2500f, 0.5311f) });
                    PolygonN boxGutter_Polygon5 = new PolygonN(new FPoint[] { new FPoint(0.1957f, 0.2300f), new FPoint(0.2506f, 0.3000f), new FPoint(0.0700f, 0.3000f), new FPoint(0.0700f, 0.2300f) });
                    PolygonN boxGutter_Polygon6 = new PolygonN(new FPoint[] { new FPoint(0.0700f, 0.0700f), new FPoint(0.1590f, 0.0700f), new FPoint(0.5221f, 0.5221f), new FPoint(0.4328f, 0.5319f) });

                    boxGutterWithWeb_List.Add(boxGutter_Polygon1);
                    boxGutterWithWeb_List.Add(boxGutter_Polygon2);
                    boxGutterWithWeb_List.Add(boxGutter_Polygon3);
                    boxGutterWithWeb_List.Add(boxGutter_Polygon4);
                    boxGutterWithWeb_List.Add(boxGutter_Polygon5);
                    boxGutterWithWeb_List.Add(boxGutter_Polygon6);

                    _boxGutterWithWeb = new StandardVerticalEndDetailIdentifier(VerticalEndDetailTypes.BoxGutterWithWeb, boxGutterWithWeb_List);
                }

                return _boxGutterWithWeb;
            }
        }
        /// <summary>
        /// Geometrically the same as LegDown in this class. Only the enum member, and so DetailType
        /// and DetailName, differs.
        /// </summary>
        public static StandardVerticalEndDetailIdentifier CutOut
        {
            get
            {
                if (_cutOut == null)
                {
                    List<PolygonN> cutOut_List = new List<PolygonN>();

                    // Same 2 by 12 post as legDown_Polygon1. The bar and the upper block that
                    // follow also match LegDown exactly.
                    PolygonN cutOut_Polygon1 = new PolygonN(new FPoint[] { new FPoint(0.0f, 0.0f), new FPoint(0.0f, 12.0f), new FPoint(2.0f, 12.0f), new FPoint(2.0f, 0.0f) });
                    PolygonN cutOut_Polygon2 = new PolygonN(new FPoint[] { new FPoint(2.0f, 4.0f), new FPoint(12.0f, 4.0f), new FPoint(12.0f, 6.0f), new FPoint(2.0f, 6.0f) });
                    PolygonN cutOut_Polygon3 = new PolygonN(new FPoint[] { new FPoint(2.0f, 6.0f), new FPoint(2.0f, 12.0f), new FPoint(4.0f, 12.0f), new FPoint(4.0f, 6.0f) });

                    cutOut_List.Add(cutOut_Polygon1);
                    cutOut_List.Add(cutOut_Polygon2);
                    cutOut_List.Add(cutOut_Polygon3);

                    // Tagged CutOut, so code that tells this entry apart from LegDown has to use
                    // DetailType or DetailName, not the polygons.
                    _cutOut = new StandardVerticalEndDetailIdentifier(VerticalEndDetailTypes.CutOut, cutOut_List);
                }

                return _cutOut;
            }
        }

        /// <summary>
        /// Returns two polygons rather than an empty list. They have the coordinates of EndVertical
        /// in this class and are tagged VerticalEndDetailTypes.None.
        /// </summary>
        public static StandardVerticalEndDetailIdentifier None
        {
            get
            {
                if (_none == null)
                {
                    List<PolygonN> none_List = new List<PolygonN>();

                    // Same upright, x 0 to 2 and y 2 to 12, as endVertical_Polygon1. Like the heel
                    // None, this entry builds its own PolygonN objects instead of reusing another
                    // entry's.
                    PolygonN nDetail_Polygon4 = new PolygonN(new FPoint[] { new FPoint(0.0f, 2.0f), new FPoint(0.0f, 12.0f), new FPoint(2.0f, 12.0f), new FPoint(2.0f, 2.0f) });
                    PolygonN detail_BasePolygon = new PolygonN(new FPoint[] { new FPoint(0.0f, 2.0f), new FPoint(14.0f, 2.0f), new FPoint(14.0f, 0.0f), new FPoint(0.0f, 0.0f) });

                    none_List.Add(nDetail_Polygon4);
                    none_List.Add(detail_BasePolygon);

                    // Cached like every other entry, so all callers asking for None share this
                    // instance.
                    _none = new StandardVerticalEndDetailIdentifier(VerticalEndDetailTypes.None, none_List);
                }

                return _none;
            }
        }
        #endregion
    }
}
