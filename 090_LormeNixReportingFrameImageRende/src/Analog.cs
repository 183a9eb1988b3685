/*
 * Collects analog members, bearings, fixities and PW members and nodes from input interfaces,
 * scales their coordinates into world units, and draws them on an OutputContext as lines with end
 * markers, support symbols, restraint arrows and node circles. The Analog constructor builds one
 * SharedAnalogResources holding the colours, brushes and scale, and every entity created by the
 * Add methods keeps a reference to that same instance. Callers construct, add data, may call
 * Transform to move every entity, and then call Draw, which picks one of two entity sets depending
 * on whether any PW members were added. FindAnalogPoints is a separate query that reads joints
 * from a Shape and returns positions with their labels. The container and every entity can dump
 * their state to a Log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;
using static LormeNix.Reporting.Utilities.MathHelper.Legacy;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Owns five entity lists and one shared resource object; entities are created only through the
    /// Add methods, which hand each one that same resource object so colours and scale are the same
    /// for all of them.
    /// </summary>
    internal class Analog : ILoggable
    {
        /// <summary>
        /// Its fields are assigned only in the constructor and exposed through getters, so one
        /// instance can be shared by every entity of an Analog.
        /// </summary>
        private class SharedAnalogResources
        {
            private Colour _mainColour;
            private Colour _accidentColour;
            private Colour _contactMemberColour;
            private Colour _steelMemberColour;
            private Brush _steelBrush;
            private Brush _plateBrush;
            private Brush _bearingBrush;
            /// <summary>
            /// Per-axis factor that every entity multiplies its input coordinates by; the Analog
            /// constructor passes it with Y already negated.
            /// </summary>
            private Vector2 _nativeScale;
            private bool _drawCentroidMarkers;

            /// <summary>
            /// World-unit circle radii: 8 for Node and BaseNode entries and for the centroid
            /// marker, 5 for every other PW node type.
            /// </summary>
            public const double PrimaryNodeRadius = 8.0;
            public const double SecondaryNodeRadius = 5.0;

            /// <summary>
            /// 8 × cos 45° ≈ 5.657; a point offset by this amount in both X and Y lies 5.657 × √2 ≈
            /// 8 from the centre, so the centroid cross arms end on the marker circle.
            /// </summary>
            public static readonly double CrossNodeRadius = Math.Cos(Math.PI / 4) * PrimaryNodeRadius;

            public Vector2 NativeUintScale
            {
                get { return _nativeScale; }
            }

            public bool DrawCentroidMarkers
            {
                get { return _drawCentroidMarkers; }
            }

            public Colour MainColour
            {
                get { return _mainColour; }
            }

            public Colour AccidentColour
            {
                get { return _accidentColour; }
            }

            public Colour ContactMemberColour
            {
                get { return _contactMemberColour; }
            }

            public Colour SteelMemberColour
            {
                get { return _steelMemberColour; }
            }

            public Brush SteelBrush
            {
                get { return _steelBrush; }
            }

            public Brush PlateBrush
            {
                get { return _plateBrush; }
            }

            public Brush BearingBrush
            {
                get { return _bearingBrush; }
            }

            /// <summary>
            /// Contact and steel member colours and the plate brush colour are fixed values, while
            /// the bearing brush reuses the accident colour, so a bearing node is filled in the
            /// same colour that marks accident members and fixity symbols. The three brushes are
            /// built once here and reused on every node draw.
            /// </summary>
            public SharedAnalogResources(DiagramOptions options, Vector2 nativeScale)
            {
                if (options == null)
                {
                    _mainColour = new Colour(255, 0, 0);
                    _accidentColour = new Colour(0, 255, 0);
                }
                else
                {
                    _mainColour = options.AnalogColour;
                    _accidentColour = options.AnalogAccidentColour;
                }

                _contactMemberColour = new Colour(180, 180, 180);
                _steelMemberColour = new Colour(0, 0, 255);
                _nativeScale = nativeScale;
                _drawCentroidMarkers = options.ShowCentroidMark;

                _steelBrush = new SolidBrush(_steelMemberColour);
                _plateBrush = new SolidBrush(new Colour(255, 0, 0));
                _bearingBrush = new SolidBrush(_accidentColour);
            }

        }

        /// <summary>
        /// Stores only the shared resources; the Source, InteractiveId and WorldOrigin members that
        /// subclasses assign, and the z-order update they call, are inherited from
        /// PassiveInteractive, and each subclass passes its own ArtefactType.
        /// </summary>
        private abstract class BaseAnalogEntity : PassiveInteractive
        {
            private SharedAnalogResources _resources;

            protected SharedAnalogResources Resources
            {
                get { return _resources; }
            }

            public BaseAnalogEntity(SharedAnalogResources resources, ArtefactType artefactType)
                : base(artefactType)
            {
                _resources = resources;
            }
        }

        /// <summary>
        /// A straight member between two scaled points, drawn with a marker at each end whose shape
        /// depends on that end's rigidity, and identified by its pair of lead joint ids.
        /// </summary>
        private class AnalogMember : BaseAnalogEntity, ILoggable
        {
            private Vector2 _startPosition;
            private Vector2 _endPosition;
            private RigidityType _startRigid;
            private RigidityType _endRigid;
            private bool _isAccident;
            private int _leadJointId1;
            private int _leadJointId2;

            public AnalogMember(SharedAnalogResources resources, IAnalogMember member)
                : base(resources, ArtefactType.AnalogMember)
            {
                Source = member;
                _startPosition = member.StartPosition * resources.NativeUintScale;
                _endPosition = member.EndPosition * resources.NativeUintScale;
                _startRigid = member.StartRigid;
                _endRigid = member.EndRigid;
                _isAccident = member.IsAccident;
                _leadJointId1 = member.LeadId1;
                _leadJointId2 = member.LeadId2;
                // Lead ids 3 and 7 give "3-7"; two members with the same pair of leads get the
                // same id, and nothing here checks for that.
                InteractiveId = string.Format(CultureInfo.InvariantCulture, "{0}-{1}", _leadJointId1, _leadJointId2);

                // For dragging interaction
                WorldOrigin = _startPosition;
                // The bounds are built from both end points, so they enclose the whole segment
                // whatever its direction.
                UpdateWorldBounds(new Vector2[] { _startPosition, _endPosition });
            }

            /// <summary>
            /// Maps both ends through the matrix and then refreshes WorldOrigin and the bounds so
            /// interaction data matches the drawn line; the property setters below change positions
            /// without doing this.
            /// </summary>
            public void Transform(TransformationMatrix2 matrix)
            {
                _startPosition = matrix.Transform(_startPosition);
                _endPosition = matrix.Transform(_endPosition);

                // For dragging interaction
                WorldOrigin = _startPosition;
                UpdateWorldBounds(new Vector2[] { _startPosition, _endPosition });
            }

            public Vector2 StartPosition
            {
                get { return _startPosition; }
                set { _startPosition = value; }
            }
            public Vector2 EndPosition
            {
                get { return _endPosition; }
                set { _endPosition = value; }
            }
            public RigidityType StartRigid
            {
                get { return _startRigid; }
                set { _startRigid = value; }
            }
            public RigidityType EndRigid
            {
                get { return _endRigid; }
                set { _endRigid = value; }
            }
            public bool IsAccident
            {
                get { return _isAccident; }
                set { _isAccident = value; }
            }

            #region DrawingStuff
            /// <summary>
            /// Divides the end-minus-start vector by its length to get the direction cosine and
            /// sine; start (0,0) and end (3,4) give cos 0.6 and sin 0.8. A zero-length member makes
            /// both divisions 0/0, which yields NaN in double arithmetic.
            /// </summary>
            private static void CalculateMemberAngle(AnalogMember member, out double cos, out double sin)
            {
                Vector2 delta = member.EndPosition - member.StartPosition;
                double m = delta.Magnitude;
                cos = delta.X / m;
                sin = delta.Y / m;
            }

            /// <summary>
            /// Draw a pin jointed end
            /// </summary>
            private void DrawPJEnd(OutputContext output, bool drawAtStartPosition)
            {
                double q, sins, sn;
                double cs, rs;
                Vector2Collection points = new Vector2Collection();

                // The unit direction from start to end supplies the angle that both wing points
                // are rotated from.
                Vector2 delta = _endPosition - _startPosition;
                Vector2 len = delta;
                len.Normalise();
                double cosang = len.X;
                double sinang = len.Y;

                // The test compares squared lengths: 16000² / 100 = 2,560,000, so members shorter
                // than 1600 world units take the first branch.
                long span = 16000;
                double spanSquared = (span * span) / 100.0;

                // Short members get a smaller, wider marker (q = 32 with the pair 0.955/0.296) and
                // longer ones a larger, narrower marker (q = 80 with 0.989/0.149); each pair's
                // squares sum to almost 1, so it serves as a cosine and sine in the rotation
                // below.
                if (delta.MagnitudeSquare < spanSquared)
                {
                    q = (span / 500.0);
                    sins = 0.955;
                    sn = 0.296;
                }
                else
                {
                    q = (span / 200.0);
                    sins = 0.989;
                    sn = 0.149;
                }

                // For a horizontal member the start marker opens toward the end and the end marker
                // toward the start. A horizontal member of length 1000 from (0,0) gives the start
                // points (0,0), (30.56, −9.47), (30.56, 9.47), then back to (0,0).
                if (drawAtStartPosition)
                {
                    points.Add(_startPosition);
                    // cs and rs are the member direction rotated by the sins/sn angle one way; the
                    // second pair rotates it the other way, and the Y component is applied with
                    // the opposite sign to X.
                    cs = sins * cosang - sn * sinang;
                    rs = sn * cosang + sins * sinang;
                    points.Add(new Vector2(points[0].X + q * cs,
                                           points[0].Y - q * rs));
                    cs = sins * cosang + sn * sinang;
                    rs = -sn * cosang + sins * sinang;
                    points.Add(new Vector2(points[0].X + q * cs,
                                           points[0].Y - q * rs));
                }
                else
                {
                    points.Add(_endPosition);
                    cs = sins * cosang - sn * sinang;
                    rs = sn * cosang + sins * sinang;
                    points.Add(new Vector2(points[0].X - q * cs,
                                           points[0].Y + q * rs));
                    cs = sins * cosang + sn * sinang;
                    rs = -sn * cosang + sins * sinang;
                    points.Add(new Vector2(points[0].X - q * cs,
                                           points[0].Y  + q * rs));
                }

                // Repeating the tip closes the outline, so the polyline draws a triangle rather
                // than an open V.
                points.Add(points[0]);
                output.DrawWorldPolyline(points);
            }

            /// <summary>
            /// Draw a fixed ended joint
            /// </summary>
            private void DrawFixedEnd(OutputContext output, bool drawAtStartPosition)
            {
                // Capacity for six points is reserved, but this method adds two, drawing a single
                // bar.
                Vector2Collection points = new Vector2Collection(2 * 3);

                Vector2 delta = _endPosition - _startPosition;
                Vector2 len = delta;
                len.Normalise();
                // dx takes the Y component and dy the X component, so the offset is (q·len.Y,
                // q·len.X); for a horizontal member it is (0, q) and the bar runs vertically
                // across the line end.
                double dy = len.X;
                double dx = len.Y;

                double q;
                // Same 1600-unit threshold as the pin-jointed marker, compared on squared length.
                // Short members get q = 16000 / 700 ≈ 22.86 and long ones q = 16000 / 350 ≈ 45.71,
                // the half-length of the bar.
                if (delta.MagnitudeSquare < (1600.0 * 1600.0))
                {
                    q = 16000.0 / (175.0 * 4.0);
                }
                else
                {
                    q = 16000.0 / (175.0 * 2.0);
                }
                Vector2 scale = new Vector2(q * dx, q * dy );

                // The bar runs from end − scale to end + scale, so it is centred on the chosen end
                // and 2q long.
                if (drawAtStartPosition)
                {
                    points.Add(_startPosition - scale);
                    points.Add(_startPosition + scale);
                }
                else
                {
                    points.Add(_endPosition - scale);
                    points.Add(_endPosition + scale);
                }

                output.DrawWorldPolyline(points);
            }

            /// <summary>
            /// Draws the line, then one marker per end; both markers use whatever pen is current,
            /// so they share the line's colour.
            /// </summary>
            public override void Draw(OutputContext outputContext)
            {
                UpdateZOrder(outputContext);

                // oldPen is read after the main-colour pen has been selected, so the restore at
                // the end leaves that main-colour pen current rather than the pen from before
                // Draw; the else branch puts the same pen back.
                outputContext.SelectPen(PenList.Analog, Resources.MainColour);
                Pen oldPen = outputContext.CurrentPen;

                // Accident members and their end markers use the accident colour; all others use
                // the main colour.
                if (_isAccident)
                {
                    outputContext.SelectPen(PenList.Analog, Resources.AccidentColour);
                }
                else
                {
                    outputContext.CurrentPen = oldPen;
                }

                outputContext.MoveToWorldPosition(_startPosition);
                outputContext.DrawWorldLineTo(_endPosition);

                // PinJointed gives a closed triangle; any other rigidity value, including ones not
                // named here, gives the fixed-end bar.
                if (_startRigid == RigidityType.PinJointed)
                {
                    DrawPJEnd(outputContext, true);
                }
                else
                {
                    DrawFixedEnd(outputContext, true);
                }
                if (_endRigid == RigidityType.PinJointed)
                {
                    DrawPJEnd(outputContext, false);
                }
                else
                {
                    DrawFixedEnd(outputContext, false); 
                }

                outputContext.CurrentPen = oldPen;
            }

            #endregion

            #region ILoggable Implementation

            /// <summary>
            /// D2 pads each id to at least two digits, so leads 3 and 7 log as "03-07" while the
            /// interactive id is "3-7".
            /// </summary>
            public string LogId
            {
                get { return string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D2}", _leadJointId1, _leadJointId2); }
            }

            public string ObjectType
            {
                get { return "Analog Mameber"; }
            }

            /// <summary>
            /// Positions are always written; rigidity and the accident flag only when the log
            /// options are verbose.
            /// </summary>
            public void DumpState(Log output)
            {
                output.WritePositionField("Start", _startPosition);
                output.WritePositionField("End", _endPosition);
                if (output.Options.IsVerbose)
                {
                    output.WriteEnumField("Start Rigidity", _startRigid);
                    output.WriteEnumField("End Rigidity", _endRigid);
                    output.WriteBoolField("Is Accident", _isAccident);
                }
            }

            #endregion
        }

        /// <summary>
        /// Support symbol at one scaled point, shaped by its bearing type and identified by its
        /// lead joint id.
        /// </summary>
        private class AnalogBearing : BaseAnalogEntity, ILoggable
        {
            private Vector2 _centre;
            private BearingType _type;
            private int _leadJointId;

            public AnalogBearing(SharedAnalogResources resources, IAnalogBearing bearing)
                : base(resources, ArtefactType.AnalogBearing)
            {
                Source = bearing;
                _centre = bearing.Centre * resources.NativeUintScale;
                _type = bearing.Type;
                _leadJointId = bearing.LeadId;
                // The interactive id is the plain number, e.g. 5 gives "5", while LogId gives
                // "Joint 05".
                InteractiveId = _leadJointId.ToString(CultureInfo.InvariantCulture);

                // For dragging interaction
                WorldOrigin = _centre;
            }

            /// <summary>
            /// Moves only the centre and WorldOrigin; unlike the member types, no world bounds are
            /// updated here.
            /// </summary>
            public void Transform(TransformationMatrix2 matrix)
            {
                _centre = matrix.Transform(_centre);

                // For dragging interaction
                WorldOrigin = _centre;
            }

            public Vector2 Centre
            {
                get { return _centre; }
                set { _centre = value; }
            }
            public BearingType Type
            {
                get { return _type; }
                set { _type = value; }
            }

            #region Drawing Stuff
            /// <summary>
            /// The offsets below are fixed world units added to the already scaled centre, so
            /// symbol size does not follow NativeUintScale or Transform.
            /// </summary>
            public override void Draw(OutputContext outputContext)
            {
                UpdateZOrder(outputContext);

                Vector2Collection points = new Vector2Collection();
                outputContext.SelectPen(PenList.Analog, Resources.MainColour);

                switch (_type)
                {
                    case BearingType.Pinned:
                        points.Add(new Vector2(_centre.X - 80.0, _centre.Y + 160.0));
                        points.Add(_centre);
                        points.Add(new Vector2(_centre.X + 80.0, _centre.Y + 160.0));
                        outputContext.DrawWorldPolyline(points);
                        points.Clear();
                        points.Add(new Vector2(_centre.X - 136.0, _centre.Y + 240.0));
                        points.Add(new Vector2(_centre.X - 136.0, _centre.Y + 160.0));
                        points.Add(new Vector2(_centre.X + 136.0, _centre.Y + 160.0));
                        points.Add(new Vector2(_centre.X + 136.0, _centre.Y + 240.0));
                        outputContext.DrawWorldPolyline(points);
                        break;

                    // Fixed: the same V, with the line at Y offset 160 again 272 wide but its ends
                    // turning inward to (±88, +192).
                    case BearingType.Fixed:
                        points.Add(new Vector2(_centre.X - 80.0, _centre.Y + 160.0));
                        points.Add(_centre);
                        points.Add(new Vector2(_centre.X + 80.0, _centre.Y + 160.0));
                        outputContext.DrawWorldPolyline(points);
                        points.Clear();
                        points.Add(new Vector2(_centre.X - 88.0, _centre.Y + 192.0));
                        points.Add(new Vector2(_centre.X - 136.0, _centre.Y + 160.0));
                        points.Add(new Vector2(_centre.X + 136.0, _centre.Y + 160.0));
                        points.Add(new Vector2(_centre.X + 88.0, _centre.Y + 192.0));
                        outputContext.DrawWorldPolyline(points);
                        break;

                    // Overhang: a V opening toward +X, from (+160, ±80) in to the centre, with no
                    // base line.
                    case BearingType.Overhang:
                        points.Add(new Vector2(_centre.X + 160.0, _centre.Y + 80.0));
                        points.Add(_centre);
                        points.Add(new Vector2(_centre.X + 160.0, _centre.Y - 80.0));
                        outputContext.DrawWorldPolyline(points);
                        break;

                    // Any other type draws only the V, without a base.
                    default:
                        points.Add(new Vector2(_centre.X - 80.0, _centre.Y + 160.0));
                        points.Add(_centre);
                        points.Add(new Vector2(_centre.X + 80.0, _centre.Y + 160.0));
                        outputContext.DrawWorldPolyline(points);
                        break;
                }
            }

            #endregion

            #region ILoggable Implementation

            public string LogId
            {
                get { return string.Format(CultureInfo.InvariantCulture, "Joint {0:D2}", _leadJointId); }
            }

            public string ObjectType
            {
                get { return "Analog Bearing"; }
            }

            public void DumpState(Log output)
            {
                output.WritePositionField("Centre", _centre);
                output.WriteEnumField("Type", _type);
            }

            #endregion
        }

        /// <summary>
        /// Restraint symbol at one scaled point: for X and Y a fixed direction draws a line ending
        /// in a bar and a free one a line ending in an arrowhead, while Z draws a circular mark
        /// only when free. Identified by the number its Analog assigns.
        /// </summary>
        private class AnalogFixity : BaseAnalogEntity, ILoggable
        {
            private int _refId;
            private Vector2 _centre;
            private bool _isFixedX;
            private bool _isFixedY;
            private bool _isFixedZ;

            public int RefId
            {
                get { return _refId;  }
            }

            public AnalogFixity(SharedAnalogResources resources, int id, IAnalogFixity fixity)
                : base(resources, ArtefactType.AnalogFixity)
            {
                Source = fixity;
                // id comes from AddAnalogFixity as the list count plus one, so fixities are
                // numbered 1, 2, 3 in insertion order.
                _refId = id;
                _centre = fixity.Centre * resources.NativeUintScale;
                _isFixedX = fixity.IsFixedX;
                _isFixedY = fixity.IsFixedY;
                _isFixedZ = fixity.IsFixedZ;
                InteractiveId = id.ToString(CultureInfo.InvariantCulture);

                // For dragging interaction
                WorldOrigin = _centre;
            }

            public void Transform(TransformationMatrix2 matrix)
            {
                _centre = matrix.Transform(_centre);

                // For dragging interaction
                WorldOrigin = _centre;
            }

            public Vector2 Centre
            {
                get { return _centre; }
                set { _centre = value; }
            }
            public bool IsFixedX
            {
                get { return _isFixedX; }
                set { _isFixedX = value; }
            }
            public bool IsFixedY
            {
                get { return _isFixedY; }
                set { _isFixedY = value; }
            }
            public bool IsFixedZ
            {
                get { return _isFixedZ; }
                set { _isFixedZ = value; }
            }

            #region Drawing Stuff

            public override void Draw(OutputContext outputContext)
            {
                double sinA, cosA, dx, dy;
                UpdateZOrder(outputContext);
                // Every fixity line uses width 1 on the AnalogFixity pen and the accident colour.
                outputContext.SetPenWidth(1, PenList.AnalogFixity);
                outputContext.SelectPen(PenList.AnalogFixity, Resources.AccidentColour);
                Vector2Collection lines = new Vector2Collection(5);

                // Wing direction for the arrowheads; 0.9² + 0.435² ≈ 0.999, so each 36-unit wing
                // is very close to 36 long.
                sinA = 0.9;
                cosA = 0.435;

                lines.Clear();
                // Fixed in X: a 55-unit line toward −X ending in a 72-unit bar across it (Y ± 36),
                // on the side opposite the free-X arrow.
                if (_isFixedX)
                {
                    Vector2 fixedPoint = new Vector2(_centre.X - 55, _centre.Y);
                    outputContext.MoveToWorldPosition(_centre);
                    outputContext.DrawWorldLineTo(fixedPoint);
                    outputContext.MoveToWorldPosition(fixedPoint.X, fixedPoint.Y - 36);
                    outputContext.DrawWorldLineTo(fixedPoint.X, fixedPoint.Y + 36);
                }
                else
                {
                    // Free in X: a polyline toward +X ending in a closed arrowhead. With the
                    // centre at (0,0) the points are (0,0), (55,0), (22.6, 15.66), (22.6, −15.66),
                    // (55,0), so the tip is at 55 and the wings sit 32.4 back.
                    lines.Clear();
                    lines.Add(_centre);

                    Vector2 origin = new Vector2(_centre.X + 55, _centre.Y);
                    lines.Add(origin);

                    dx = sinA;
                    dy = cosA;
                    lines.Add(origin.X - 36 * dx, origin.Y + 36 * dy);
                    dx = sinA;
                    dy = -cosA;
                    lines.Add(origin.X - 36 * dx, origin.Y + 36 * dy);
                    lines.Add(origin);
                    outputContext.DrawWorldPolyline(lines);
                }

                // Fixed in Y: a 55-unit line toward +Y ending in a bar 72 wide in X.
                if (_isFixedY)
                {
                    double x1 = _centre.X;
                    double y1 = _centre.Y + 55.0;
                    outputContext.MoveToWorldPosition(_centre);
                    outputContext.DrawWorldLineTo(x1, y1);
                    outputContext.MoveToWorldPosition(x1 + 36.0, y1);
                    outputContext.DrawWorldLineTo(x1 - 36.0, y1);
                }
                else
                {
                    // Free in Y: an arrow toward −Y; with the centre at (0,0) it runs to (0, −55)
                    // with wings at (15.66, −22.6) and (−15.66, −22.6).
                    Vector2 origin = new Vector2(_centre.X, _centre.Y - 55.0);

                    lines.Clear();
                    lines.Add(_centre);
                    lines.Add(origin);

                    dx = -cosA;
                    dy = sinA;
                    lines.Add(origin.X - 36 * dx, origin.Y + 36 * dy);
                    dx = cosA;
                    dy = sinA;
                    lines.Add(origin.X - 36 * dx, origin.Y + 36 * dy);
                    lines.Add(origin);
                    outputContext.DrawWorldPolyline(lines);

                }

                // Nothing is drawn for a fixed Z; when free, a circle of radius 36 around the
                // centre plus a small corner mark on it.
                if (!_isFixedZ)
                {
                    double x1 = _centre.X;
                    double y1 = _centre.Y;
                    double x2 = x1 - 36;
                    double y2 = y1 + 36;
                    double x3 = x1 + 36;
                    double y3 = y1 - 36;

                    outputContext.DrawWorldEllipse(x2, y2, x3, y3);
                    // 25.4556 is about 36 × cos 45°, placing the corner mark on the circle at 45°
                    // between +X and −Y.
                    Vector2 org = new Vector2(x1 + 25.4556, y1 - 25.4556);
                    lines.Clear();
                    // The corner's two 12-unit legs run from that point toward +X and toward +Y.
                    lines.Add(org.X + 12.0, org.Y);
                    lines.Add(org);
                    lines.Add(org.X, org.Y + 12.0);
                    outputContext.DrawWorldPolyline(lines);
                }
            }

            #endregion

            #region ILoggable Implementation

            /// <summary>
            /// The first fixity added logs as "#01".
            /// </summary>
            public string LogId
            {
                get { return string.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId); }
            }

            public string ObjectType
            {
                get { return "Analog Fixity"; }
            }

            public void DumpState(Log output)
            {
                output.WritePositionField("Centre", _centre);
                output.WriteBoolField("Is X Fixed", _isFixedX);
                output.WriteBoolField("Is Y Fixed", _isFixedY);
                output.WriteBoolField("Is Z Fixed", _isFixedZ);
            }

            #endregion
        }

        /// <summary>
        /// A plain line between two scaled points, coloured by member type, with no end markers;
        /// numbered by its Analog in insertion order.
        /// </summary>
        private class PWAnalogMember : BaseAnalogEntity, ILoggable
        {
            private int _refId;
            private Vector2 _startPosition;
            private Vector2 _endPosition;
            private AnalogMemberType _memberType;

            public PWAnalogMember(SharedAnalogResources resources, int id, IPWAnalogMember member)
                : base(resources, ArtefactType.PWAnalogMember)
            {
                Source = member;
                _refId = id;
                _startPosition = member.StartPosition * resources.NativeUintScale;
                _endPosition = member.EndPosition * resources.NativeUintScale;
                _memberType = member.MemberType;
                InteractiveId = id.ToString(CultureInfo.InvariantCulture);

                // For dragging interaction
                WorldOrigin = _startPosition;
                UpdateWorldBounds(new Vector2[] { _startPosition, _endPosition });
            }

            public void Transform(TransformationMatrix2 matrix)
            {
                _startPosition = matrix.Transform(_startPosition);
                _endPosition = matrix.Transform(_endPosition);

                // For dragging interaction
                WorldOrigin = _startPosition;
                UpdateWorldBounds(new Vector2[] { _startPosition, _endPosition });
            }

            public Vector2 StartPosition
            {
                get { return _startPosition; }
                set { _startPosition = value; }
            }
            public Vector2 EndPosition
            {
                get { return _endPosition; }
                set { _endPosition = value; }
            }
            public AnalogMemberType MemberType
            {
                get { return _memberType; }
                set { _memberType = value; }
            }

            #region Drawing Stuff

            public override void Draw(OutputContext outputContext)
            {
                UpdateZOrder(outputContext);
                // The pen is captured before any selection, so the pen current before Draw is
                // current again after the line.
                Pen oldpen = outputContext.CurrentPen;

                // Contact members are grey (180,180,180), LumberSteel members blue, and every
                // other type the main colour.
                switch (_memberType)
                {
                    case AnalogMemberType.Contact:
                        outputContext.SelectPen(PenList.Analog, Resources.ContactMemberColour);
                        break;
                    case AnalogMemberType.LumberSteel:
                        outputContext.SelectPen(PenList.Analog, Resources.SteelMemberColour);
                        break;
                    default:
                        outputContext.SelectPen(PenList.Analog, Resources.MainColour);
                        break;
                }
                
                outputContext.MoveToWorldPosition(_startPosition);
                outputContext.DrawWorldLineTo(_endPosition);

                outputContext.CurrentPen = oldpen;
            }

            #endregion

            #region ILoggable Implementation

            public string LogId
            {
                get { return string.Format(CultureInfo.InvariantCulture, "{0:D2}", _refId); }
            }

            public string ObjectType
            {
                get { return "PW Analog Member"; }
            }

            public void DumpState(Log output)
            {
                output.WritePositionField("Start", _startPosition);
                output.WritePositionField("End", _endPosition);
                output.WriteEnumField("Type", _memberType);
            }

            #endregion
        }

        /// <summary>
        /// A circular node at one scaled point, sized and filled by node type, with an optional
        /// centroid marker for BaseNode entries. The constructor sets neither InteractiveId nor
        /// WorldOrigin, and Transform moves only the centre.
        /// </summary>
        private class PWAnalogNode : BaseAnalogEntity, ILoggable
        {
            private Vector2 _centre;
            private AnalogType _pwAnalogType;
            private int _jointId;
            private bool _isBearingNode;

            public PWAnalogNode(SharedAnalogResources resources, IPWAnalogNode node)
                : base(resources, ArtefactType.PWAnalogNode)
            {
                Source = node;
                _centre = node.Centre * resources.NativeUintScale;
                _pwAnalogType = node.PWAnalogType;
                _jointId = node.JointId;
                _isBearingNode = node.IsBearingNode;
            }

            public void Transform(TransformationMatrix2 matrix)
            {
                _centre = matrix.Transform(_centre); 
            }

            public Vector2 Centre
            {
                get { return _centre; }
                set { _centre = value; }
            }
            public AnalogType PWAnalogType
            {
                get { return _pwAnalogType; }
                set { _pwAnalogType = value; }
            }
            public int JointId
            {
                get { return _jointId; }
                set { _jointId = value; }
            }
            public bool IsBearingNode
            {
                get { return _isBearingNode; }
                set { _isBearingNode = value; }
            }


            #region Drawing Stuff

            /// <summary>
            /// Node and BaseNode get an 8-unit circle with a blue pen and the steel brush; any
            /// other type a 5-unit circle with a red pen and the plate brush. A bearing node keeps
            /// that pen and radius but is filled with the bearing brush.
            /// </summary>
            public void DrawNode(OutputContext outputContext)
            {
                UpdateZOrder(outputContext);

                Pen oldPen = outputContext.CurrentPen;
                // The null brush is selected before and after the circle, so the fill brush
                // applies to this circle and whatever is drawn next is unfilled.
                outputContext.SelectStockObject(StockObject.NullBrush);
                Vector2 rad;

                if (_pwAnalogType == AnalogType.Node || _pwAnalogType == AnalogType.BaseNode)
                {
                    rad = new Vector2(SharedAnalogResources.PrimaryNodeRadius, SharedAnalogResources.PrimaryNodeRadius);
                    outputContext.SelectPen(PenList.Analog, new Colour(0, 0, 255));
                    outputContext.CurrentBrush = Resources.SteelBrush;
                }
                else
                {
                    rad = new Vector2(SharedAnalogResources.SecondaryNodeRadius, SharedAnalogResources.SecondaryNodeRadius);
                    outputContext.SelectPen(PenList.Analog, new Colour(255, 0, 0));
                    outputContext.CurrentBrush = Resources.PlateBrush;
                }

                if (_isBearingNode)
                {
                    outputContext.CurrentBrush = Resources.BearingBrush;
                }

                // Corners at centre ± rad give a 16 × 16 box for a primary node or 10 × 10
                // otherwise, in which the ellipse is a circle.
                Rectangle circ = new Rectangle(_centre + rad, _centre - rad);
                outputContext.DrawWorldEllipse(circ);

                outputContext.CurrentPen = oldPen;
                outputContext.SelectStockObject(StockObject.NullBrush);
            }

            /// <summary>
            /// An unfilled black circle of radius 8 with an X whose ends sit about ±5.657 from the
            /// centre in each axis, touching the circle. Pen width 0 is set on the Node pen list,
            /// not on the Analog list the node circles use.
            /// </summary>
            public void DrawCentroidMarker(OutputContext outputContext)
            {
                UpdateZOrder(outputContext);
                Pen oldPen = outputContext.CurrentPen;
                outputContext.SetPenWidth(0.0, PenList.Node);
                outputContext.SelectPen(PenList.Node, Colour.Black);
                outputContext.SelectStockObject(StockObject.NullBrush);
                Vector2 rad = new Vector2(SharedAnalogResources.PrimaryNodeRadius, SharedAnalogResources.PrimaryNodeRadius);

                Rectangle circ = new Rectangle(_centre + rad, _centre - rad);
                outputContext.DrawWorldEllipse(circ);
                Vector2 crossRad = new Vector2(SharedAnalogResources.CrossNodeRadius, SharedAnalogResources.CrossNodeRadius);
                outputContext.MoveToWorldPosition(_centre + crossRad);
                outputContext.DrawWorldLineTo(_centre - crossRad);
                outputContext.MoveToWorldPosition(_centre.X - SharedAnalogResources.CrossNodeRadius, 
                    _centre.Y + SharedAnalogResources.CrossNodeRadius);
                outputContext.DrawWorldLineTo(_centre.X + SharedAnalogResources.CrossNodeRadius, 
                    _centre.Y - SharedAnalogResources.CrossNodeRadius);

                outputContext.CurrentPen = oldPen;
                outputContext.SelectStockObject(StockObject.NullBrush);
            }

            /// <summary>
            /// Used when a node draws itself; Analog.DrawPWAnalogNodes calls DrawNode and
            /// DrawCentroidMarker directly instead of this.
            /// </summary>
            public override void Draw(OutputContext outputContext)
            {
                DrawNode(outputContext);
                if( Resources.DrawCentroidMarkers && _pwAnalogType == AnalogType.BaseNode )
                {
                    DrawCentroidMarker( outputContext );
                }
            }

            #endregion

            #region ILoggable Implementation

            public string LogId
            {
                get { return string.Format(CultureInfo.InvariantCulture, "Joint {0:D2}", _jointId); }
            }

            public string ObjectType
            {
                get { return "PW Analog Node"; }
            }

            public void DumpState(Log output)
            {
                output.WritePositionField("Centre", _centre);
                output.WriteEnumField("Type", _pwAnalogType);
                output.WriteBoolField("Is Bearing Node", _isBearingNode);
            }

            #endregion
        }


        #region Data Members
        /// <summary>
        /// Entries are only appended by the Add methods, and list order sets both draw order and
        /// the numbers given to fixities and PW members.
        /// </summary>
        private List<AnalogMember> _members;
        private List<AnalogBearing> _bearings;
        private List<AnalogFixity> _fixities;
        private List<PWAnalogMember> _pwMembers;
        private List<PWAnalogNode> _pwNodes;

        /// <summary>
        /// One instance shared by every entity this Analog creates.
        /// </summary>
        private SharedAnalogResources _resources;
        #endregion

        /// <summary>
        /// Each list is returned as IEnumerable&lt;PassiveInteractive&gt; through interface
        /// covariance, so the property type offers enumeration only.
        /// </summary>
        public IEnumerable<PassiveInteractive> AnalogMembers
        {
            get { return _members; }
        }

        public IEnumerable<PassiveInteractive> AnalogBearings
        {
            get { return _bearings; }
        }

        public IEnumerable<PassiveInteractive> AnalogFixities
        {
            get { return _fixities; }
        }

        public IEnumerable<PassiveInteractive> PlateWoodAnalogMembers
        {
            get { return _pwMembers; }
        }

        public IEnumerable<PassiveInteractive> PlateWoodAnalogNodes
        {
            get { return _pwNodes; }
        }


        /// <summary>
        /// options is read for its OutputContext before anything else, so it must not be null.
        /// </summary>
        public Analog( DiagramOptions options )
        {
            Vector2 native = Units.CalculateScaleToInternalUnits(options.OutputContext);
            // Negating Y flips the vertical axis for every entity, because each one multiplies its
            // input coordinates by this vector.
            native.Y = -native.Y;

            _resources = new SharedAnalogResources(options, native);

            _members = new List<AnalogMember>();
            _bearings = new List<AnalogBearing>();
            _fixities = new List<AnalogFixity>();
            _pwMembers = new List<PWAnalogMember>();
            _pwNodes = new List<PWAnalogNode>();
        }

        #region Data Input
        /// <summary>
        /// Members and bearings take their identity from lead ids in the input, not from their
        /// place in the list.
        /// </summary>
        public void AddAnalogMember(IAnalogMember data)
        {
            AnalogMember mem = new AnalogMember(_resources, data);
            _members.Add(mem);
        }

        public void AddAnalogBearing(IAnalogBearing data)
        {
            AnalogBearing ber = new AnalogBearing(_resources, data);
            _bearings.Add(ber);
        }

        public void AddAnalogFixity(IAnalogFixity data)
        {
            // Count + 1 numbers fixities from 1 in insertion order; the first added gets id 1 and
            // logs as "#01".
            AnalogFixity fix = new AnalogFixity(_resources, _fixities.Count + 1, data);
            _fixities.Add(fix);
        }

        public void AddPWAnalogMember(IPWAnalogMember data)
        {
            // PW members are numbered the same way as fixities, from 1 in insertion order.
            PWAnalogMember member = new PWAnalogMember(_resources, _pwMembers.Count + 1, data);
            _pwMembers.Add(member);
        }

        public void AddPWAnalogNode(IPWAnalogNode data)
        {
            PWAnalogNode node = new PWAnalogNode(_resources, data);
            _pwNodes.Add(node);
        }

        #endregion

        #region Graphics Output
        /// <summary>
        /// Any PW member switches the drawing to the PW set: fixities, PW members, then PW nodes,
        /// leaving analog members and bearings undrawn. With no PW members it draws members,
        /// bearings and fixities, and PW nodes are not drawn even if some were added; fixities
        /// appear in both sets.
        /// </summary>
        public void Draw(OutputContext output)
        {
            // Starting with the null brush keeps lines and symbols unfilled unless an entity
            // selects its own brush.
            output.SelectStockObject(StockObject.NullBrush);
            if (_pwMembers.Count > 0)
            {
                DrawAnalogEntities(output, _fixities);
                DrawAnalogEntities(output, _pwMembers);
                DrawPWAnalogNodes( output );
            }
            else
            {
                DrawAnalogEntities(output, _members);
                DrawAnalogEntities(output, _bearings);
                DrawAnalogEntities(output, _fixities);
            }

            // The null pen is selected on the way out, so no analog pen stays current after
            // drawing.
            output.SelectStockObject(StockObject.NullPen);
        }
        
        /// <summary>
        /// Takes IEnumerable&lt;BaseAnalogEntity&gt; so every typed list can be passed directly
        /// through covariance; each entity draws itself in list order.
        /// </summary>
        private void DrawAnalogEntities(OutputContext context, IEnumerable<BaseAnalogEntity> entities)
        {
            foreach (BaseAnalogEntity ent in entities)
            {
                ent.Draw(context);
            }
        }

        /// <summary>
        /// With centroid markers on, BaseNode entries get only the marker, not the filled node
        /// circle, and the markers come after every other node; with markers off, every node gets
        /// DrawNode only.
        /// </summary>
        private void DrawPWAnalogNodes( OutputContext output )
        {
            if (_resources.DrawCentroidMarkers)
            {
                // Base nodes are collected first so their markers are drawn after all other node
                // circles.
                List<PWAnalogNode> centroidDrawNodes = new List<PWAnalogNode>();
                foreach( PWAnalogNode node in _pwNodes )
                {
                    if( node.PWAnalogType == AnalogType.BaseNode)
                    {
                        centroidDrawNodes.Add(node);
                    }
                    else
                    {
                        node.DrawNode(output);                        
                    }
                }

                foreach (PWAnalogNode node in centroidDrawNodes)
                {
                    node.DrawCentroidMarker(output);
                }

            }
            else
            {
                foreach (PWAnalogNode node in _pwNodes)
                {
                   node.DrawNode(output);
                }
            }
            
        }
        #endregion

        /// <summary>
        /// Fills two parallel lists, positions and their labels, from the shape's analog joints.
        /// Lead style picks joints by pointsType and, where it compares joints, uses only the X of
        /// the first point in each joint's list; Bearing style takes every joint using
        /// cutMemberType, which Lead style ignores. Any other style returns both lists empty.
        /// </summary>
        public void FindAnalogPoints(
            Shape shape,
            AnalogPoints pointsType,
            CutMemberType cutMemberType,
            AnalogPointStyle pointStyle,
            out Vector2Collection analogPoints,
            out List<string> members)
        {
            // This empty dictionary is replaced by FindAnalogJoints in both styles that use it.
            Dictionary<int, Joint> joints = new Dictionary<int, Joint>();

            analogPoints = new Vector2Collection();
            members = new List<string>();

            if (pointStyle == AnalogPointStyle.Lead)
            {
                joints = shape.FindAnalogJoints();
            }

            if (pointStyle == AnalogPointStyle.Lead)
            {
                Vector2 apex = shape.Apex;
                LabelledPointList ptList = new LabelledPointList();

                if (pointsType == AnalogPoints.LumberTop)
                {
                    // LumberTop: every joint that yields Top points contributes all of them;
                    // Dictionary enumeration order is unspecified, and the combined list goes
                    // through SortedLabelledPoints before output.
                    foreach (KeyValuePair<int, Joint> kvPair in joints)
                    {
                        LabelledPointList memList;
                        Joint joint = kvPair.Value;
                        // Joints with a negative id are skipped in every branch.
                        if (joint.Id >= 0)
                        {
                            if (joint.TryFindAnalogPoints(CutMemberType.Top, out memList))
                            {
                                ptList.InsertRange(0, memList);
                            }
                        }
                    }
                }
                else if (pointsType == AnalogPoints.LumberBottom)
                {
                    // LumberBottom works like LumberTop but asks each joint for Bottom points.
                    foreach (KeyValuePair<int, Joint> kvPair in joints)
                    {
                        LabelledPointList memList;
                        Joint joint = kvPair.Value;
                        if (joint.Id >= 0)
                        {
                            if (joint.TryFindAnalogPoints(CutMemberType.Bottom, out memList))
                            {
                                ptList.InsertRange(0, memList);
                            }
                        }
                    }

                }
                else if (pointsType == AnalogPoints.LumberLeft)
                {
                    // LumberLeft: of the joints whose first Top point has X ≤ apex.X, keeps the
                    // one nearest the apex, the largest X. With apex X 500 and first-point X
                    // values 100, 300 and 600, 600 is excluded and 300 beats 100.
                    bool haveFirstPt = false;
                    LabelledPointList leftMemList = null;

                    foreach (KeyValuePair<int, Joint> kvPair in joints)
                    {
                        LabelledPointList memList = null;
                        Joint joint = kvPair.Value;
                        if (joint.Id >= 0)
                        {
                            if (joint.TryFindAnalogPoints(CutMemberType.Top, out memList))
                            {
                                KeyValuePair<Vector2, string> kvPoint = memList[0];
                                Vector2 pt = kvPoint.Key;

                                if (pt.X <= apex.X)
                                {
                                    double compVal = 0.0;
                                    // compVal is read only once a candidate exists, so its initial
                                    // 0 never enters a comparison; the strict > keeps the earlier
                                    // joint on a tie.
                                    if (haveFirstPt)
                                    {
                                        KeyValuePair<Vector2, string> kvPt = leftMemList[0];
                                        pt = kvPt.Key;
                                        compVal = pt.X;
                                    }

                                    if (!haveFirstPt || kvPoint.Key.X > compVal)
                                    {
                                        haveFirstPt = true;

                                        leftMemList = memList;
                                    }
                                }
                            }
                        }
                    }

                    // If no joint qualifies, ptList stays empty and both outputs come back empty.
                    if (haveFirstPt)
                    {
                        ptList.InsertRange(0, leftMemList);
                    }
                }
                else if (pointsType == AnalogPoints.LumberRight)
                {
                    // LumberRight mirrors LumberLeft: among first points with X ≥ apex.X it keeps
                    // the smallest X, so apex 500 with X values 450, 700 and 550 gives 550. A
                    // point exactly at the apex qualifies for both sides.
                    bool haveFirstPt = false;
                    LabelledPointList rightMemList = null;

                    foreach (KeyValuePair<int, Joint> kvPair in joints)
                    {
                        LabelledPointList memList;
                        Joint joint = kvPair.Value;
                        if (joint.Id >= 0)
                        {
                            if (joint.TryFindAnalogPoints(CutMemberType.Top, out memList))
                            {
                                KeyValuePair<Vector2, string> kvPt = memList[0];
                                Vector2 pt = kvPt.Key;

                                if (pt.X >= apex.X)
                                {
                                    double compVal = 0.0;
                                    if (haveFirstPt)
                                    {
                                        KeyValuePair<Vector2, string> kv = rightMemList[0];
                                        pt = kv.Key;
                                        compVal = pt.X;
                                    }

                                    if (!haveFirstPt || kvPt.Key.X < compVal)
                                    {
                                        haveFirstPt = true;
                                        rightMemList = memList;
                                    }
                                }
                            }
                        }
                    }

                    if (haveFirstPt)
                    {
                        ptList.InsertRange(0, rightMemList);
                    }
                }
                else if (pointsType == AnalogPoints.StudTopLeftLumber || pointsType == AnalogPoints.StudTopRightLumber)
                {
                    // Adds the Top points of every joint whose first X lies on the requested side
                    // of the apex, the apex itself included, instead of picking a single joint.
                    foreach (KeyValuePair<int, Joint> kvPair in joints)
                    {
                        LabelledPointList memList;
                        Joint joint = kvPair.Value;
                        if (joint.Id >= 0)
                        {
                            if (joint.TryFindAnalogPoints(CutMemberType.Top, out memList))
                            {
                                KeyValuePair<Vector2, string> kvPt = memList[0];
                                bool mustBeLeft = pointsType == AnalogPoints.StudTopLeftLumber;
                                if ((mustBeLeft && kvPt.Key.X <= apex.X)
                                    || (!mustBeLeft && kvPt.Key.X >= apex.X))
                                {
                                    ptList.InsertRange(0, memList);
                                }
                            }
                        }
                    }

                }
                else if (pointsType == AnalogPoints.StudMostLeft || pointsType == AnalogPoints.StudMostRight)
                {
                    // No apex test: keeps the joint whose first Top point has the smallest X for
                    // StudMostLeft or the largest for StudMostRight; on a tie the first joint met
                    // is kept.
                    bool haveFirstPt = false;
                    LabelledPointList mostList = null;

                    foreach (KeyValuePair<int, Joint> kvPair in joints)
                    {
                        LabelledPointList memList = null;
                        Joint joint = kvPair.Value;
                        if (joint.Id >= 0)
                        {
                            if (joint.TryFindAnalogPoints(CutMemberType.Top, out memList))
                            {
                                if (haveFirstPt == false)
                                {
                                    haveFirstPt = true;
                                    mostList = memList;
                                }
                                else
                                {
                                    KeyValuePair<Vector2, string> kvPtNew = memList[0];
                                    KeyValuePair<Vector2, string> kvPtOld = mostList[0];
                                    bool mustBeLeft = pointsType == AnalogPoints.StudMostLeft;
                                    if ((mustBeLeft && kvPtNew.Key.X < kvPtOld.Key.X) 
                                        || (!mustBeLeft && kvPtNew.Key.X > kvPtOld.Key.X))
                                    {
                                        mostList = memList;
                                    }
                                }
                            }
                        }
                    }

                    if (haveFirstPt)
                    {
                        ptList.InsertRange(0, mostList);
                    }
                }
                else if (pointsType == AnalogPoints.StudMostLeftStudMostRight)
                {
                    // Tracks both extremes in one pass: mostList the smallest first-point X,
                    // mostList2 the largest. For X values 100, 400 and 250 they end as the joints
                    // at 100 and 400.
                    bool haveFirstPt = false;
                    LabelledPointList mostList = null;
                    LabelledPointList mostList2 = null;

                    foreach (KeyValuePair<int, Joint> kvPair in joints)
                    {
                        LabelledPointList memList;
                        Joint joint = kvPair.Value;
                        if (joint.Id >= 0)
                        {
                            if (joint.TryFindAnalogPoints(CutMemberType.Top, out memList))
                            {
                                if (haveFirstPt == false)
                                {
                                    haveFirstPt = true;
                                    mostList = memList;
                                    mostList2 = memList;
                                }
                                else
                                {
                                    KeyValuePair<Vector2, string> kvPt = memList[0];
                                    KeyValuePair<Vector2, string> kvMostList = mostList[0];
                                    if (kvPt.Key.X < kvMostList.Key.X)
                                    {
                                        mostList = memList;
                                    }

                                    KeyValuePair<Vector2, string> km = mostList2[0];
                                    if (kvPt.Key.X > km.Key.X)
                                    {
                                        mostList2 = memList;
                                    }
                                }
                            }
                        }
                    }

                    // Both lists are inserted; when only one joint qualified, mostList and
                    // mostList2 are the same list, so its points are added twice.
                    if (haveFirstPt)
                    {
                        ptList.InsertRange(0, mostList);
                        ptList.InsertRange(0, mostList2);
                    }
                }
                else if (pointsType == AnalogPoints.PlateMostLeftPlateMostRight)
                {
                    // Same two-extreme search as StudMostLeftStudMostRight, but over Bottom
                    // points.
                    bool haveFirstPt = false;
                    LabelledPointList mostList = null;
                    LabelledPointList mostList2 = null;

                    foreach (KeyValuePair<int, Joint> kvPair in joints)
                    {
                        LabelledPointList memList;
                        Joint joint = kvPair.Value;
                        if (joint.Id >= 0)
                        {
                            if (joint.TryFindAnalogPoints(CutMemberType.Bottom, out memList))
                            {
                                if (haveFirstPt == false)
                                {
                                    haveFirstPt = true;
                                    mostList = memList;
                                    mostList2 = memList;
                                }
                                else
                                {
                                    KeyValuePair<Vector2, string> kvPt = memList[0];
                                    KeyValuePair<Vector2, string> kvMostList = mostList[0];
                                    if (kvPt.Key.X < kvMostList.Key.X)
                                    {
                                        mostList = memList;
                                    }

                                    KeyValuePair<Vector2, string> km2 = mostList2[0];
                                    if (kvPt.Key.X > km2.Key.X)
                                    {
                                        mostList2 = memList;
                                    }
                                }
                            }
                        }
                    }

                    if (haveFirstPt)
                    {
                        ptList.InsertRange(0, mostList);
                        ptList.InsertRange(0, mostList2);
                    }
                }
                else if (pointsType == AnalogPoints.StudTopPlateLeft || pointsType == AnalogPoints.StudTopPlateRight)
                {
                    // A single extreme over Bottom points: smallest first X for StudTopPlateLeft,
                    // largest for StudTopPlateRight, with no apex test.
                    bool haveFirstPt = false;
                    LabelledPointList mostList = null;
                    bool mustBeLeft = pointsType == AnalogPoints.StudTopPlateLeft;

                    foreach (KeyValuePair<int, Joint> kvPair in joints)
                    {
                        LabelledPointList memList;
                        Joint joint = kvPair.Value;
                        if (joint.Id >= 0)
                        {
                            if (joint.TryFindAnalogPoints(CutMemberType.Bottom, out memList))
                            {
                                if (haveFirstPt == false)
                                {
                                    haveFirstPt = true;
                                    mostList = memList;
                                }
                                else
                                {
                                    KeyValuePair<Vector2, string> kvPt = memList[0];
                                    KeyValuePair<Vector2, string> km = mostList[0];
                                    if ((mustBeLeft && kvPt.Key.X < km.Key.X)
                                        ||(!mustBeLeft && kvPt.Key.X > km.Key.X))
                                    {
                                        mostList = memList;
                                    }
                                }
                            }
                        }
                    }

                    if (haveFirstPt)
                    {
                        ptList.InsertRange(0, mostList);
                    }
                }
                // InsertRange at index 0 puts later lists ahead of earlier ones, but the whole
                // list goes through SortedLabelledPoints before copying, so output order comes
                // from that type. Each position and its label are appended together, keeping the
                // two outputs index-aligned.
                if (ptList.Count > 0)
                {
                    // fill buffer
                    IEnumerable<KeyValuePair<Vector2, string>> sortedPoints = new SortedLabelledPoints(ptList);
                    foreach (KeyValuePair<Vector2, string> kvPair in sortedPoints)
                    {
                        analogPoints.Add(kvPair.Key);
                        members.Add(kvPair.Value);
                    }
                }
            }
            else if (pointStyle == AnalogPointStyle.Bearing)
            {
                // Bearing style: every joint with a non-negative id contributes its points for the
                // caller's cutMemberType; each joint's list goes through SortedLabelledPoints on
                // its own and blocks are appended in dictionary enumeration order, so ordering
                // holds only within one joint's block.
                joints = shape.FindAnalogJoints();
                foreach (KeyValuePair<int, Joint> kvPair in joints)
                {
                    LabelledPointList memList;
                    Joint joint = kvPair.Value;
                    if (joint.Id >= 0)
                    {
                        if (joint.TryFindAnalogPoints(cutMemberType, out memList))
                        {
                            // fill buffer
                            IEnumerable<KeyValuePair<Vector2, string>> sortedPoints = new SortedLabelledPoints(memList);
                            foreach (KeyValuePair<Vector2, string> mem in sortedPoints)
                            {
                                analogPoints.Add(mem.Key);
                                members.Add(mem.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the matrix to every entity in all five lists, including those that Draw will not
        /// show for the current data.
        /// </summary>
        public void Transform(TransformationMatrix2 transform)
        {
            foreach (AnalogMember mbr in _members)
            {
                mbr.Transform(transform);
            }
            foreach (AnalogBearing b in _bearings)
            {
                b.Transform(transform);
            }
            foreach (AnalogFixity f in _fixities)
            {
                f.Transform(transform);
            }
            foreach (PWAnalogMember m in _pwMembers)
            {
                m.Transform(transform);
            }
            foreach (PWAnalogNode n in _pwNodes)
            {
                n.Transform(transform);
            }
        }

        #region ILoggable Implementation
        public string LogId
        {
            get { return "Main"; }
        }

        public string ObjectType
        {
            get { return "Analog"; }
        }

        /// <summary>
        /// Passes each list to LogState under its own heading, always in this order.
        /// </summary>
        public void DumpState( Log output )
        {
            output.LogState("Analog Members", _members);
            output.LogState("Bearings", _bearings);
            output.LogState("Analog Fixity", _fixities);
            output.LogState("PW Analog Members", _pwMembers);
            output.LogState("PW Analog Nodes", _pwNodes);
        }

        #endregion
    }
}
