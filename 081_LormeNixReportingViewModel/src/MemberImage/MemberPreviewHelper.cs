/*
 * Builds sample timber members for every MemberShape, optionally with a MemberShapeFeature such as
 * a bevel, notch or taper, and uses them to draw previews, build outline icons and write sample
 * frames to XML. A static table, filled once in the static constructor, maps each shape to a
 * MemberSpec holding left and right end-cut lists. CreateSampleMember looks up that spec,
 * SampleMember turns the cuts into a closed outline, and the feature is applied last.
 * PreviewMember hands such a member to the injected renderer. It draws into an image output and
 * units service that are created lazily and dropped when OutputSize or OutputUnitsSet change.
 * NeedsUpdate stays true from any such change until a preview draws without an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.ViewModel.MemberImage
{
    /// <summary>
    /// Per-instance state is only the renderer, output units, output size and their caches; the
    /// shape table and all member-building types are static or nested and shared by every instance.
    /// </summary>
    internal class MemberPreviewHelper : ICloneable
    {
        /// <summary>
        /// Assigning a different units set drops the cached units service so the next preview
        /// rebuilds it for the new target units; assigning an equal set changes nothing.
        /// </summary>
        public UnitsSet OutputUnitsSet
        {
            get { return _outputUnits; }
            set
            {
                if (_outputUnits != value)
                {
                    _outputUnits = value;
                    _unitsService = null;
                    _needUpdate = true;
                }
            }
        }

        /// <summary>
        /// A changed size drops the cached image output, whose rectangle is fixed from the size
        /// when it is built; setting an equal size leaves NeedsUpdate as it was.
        /// </summary>
        public System.Windows.Size OutputSize
        {
            get { return _outputSize; }
            set
            {
                if (_outputSize != value)
                {
                    _outputSize = value;
                    _outputMedia = null;
                    _needUpdate = true;
                }
            }
        }

        /// <summary>
        /// True after construction, cloning or any real change of units or size, and cleared only
        /// by a PreviewMember call whose DrawMember does not throw.
        /// </summary>
        public bool NeedsUpdate
        {
            get { return _needUpdate; }
        }

        /// <summary>
        /// Created on first use as a WPF image output covering (0, 0) to the current OutputSize,
        /// then reused by every preview until OutputSize changes.
        /// </summary>
        private ImageOutput OutputMedia
        {
            get
            {
                if (_outputMedia == null)
                {
                    _outputMedia = new ImageOutput(OutputMode.Wpf, new LormeNix.Reporting.Utilities.MathHelper.Rectangle(0.0, 0.0, _outputSize.Width, _outputSize.Height));
                }
                return _outputMedia;
            }
        }

        /// <summary>
        /// Built on first use and cached. A null units set is first replaced by the default, which
        /// also changes what OutputUnitsSet returns. The source is the default imperial set when
        /// the output set is imperial and the default metric millimetre set otherwise; the target
        /// is the output set's id. PreviewMember picks the sample dimensions with the same
        /// IsUnitsSetImperial test, so both switch together.
        /// </summary>
        private ICriUnitsService UnitsService
        {
            get
            {
                if (_unitsService == null)
                {
                    if (_outputUnits == null)
                        _outputUnits = UnitsManager.LoadDefaultOutputUnitsSet();

                    if (UnitsManager.IsUnitsSetImperial(_outputUnits))
                        _unitsService = UnitsManager.CreateUnitsService(UnitsConstants.DefaultImperialId, _outputUnits.Id);
					else
                        _unitsService = UnitsManager.CreateUnitsService(UnitsConstants.DefaultMetricMmId, _outputUnits.Id);
				}
                return _unitsService;
            }
        }

        /// <summary>
        /// Fills the shape table once. Each CutInfo array lists one end's cuts from the bottom edge
        /// upward as an angle and a fraction of material depth. The same array instances are shared
        /// by several specs and are only read afterwards. A null array (zeroCut) gives a square end
        /// with no cut.
        /// </summary>
        static MemberPreviewHelper()
        {
            _memberSpecsByShape = new SortedDictionary<MemberShape, MemberSpec>();

            CutInfo[] zeroCut = null;
            CutInfo[] posCut = { new CutInfo(-60.0, 1.0) };
            CutInfo[] posNegCut = { new CutInfo(60.0, 0.5), new CutInfo(-60.0, 0.5) };
            CutInfo[] doublePosNegCut = { new CutInfo(60.0, 0.4), new CutInfo(-60.0, 0.6) };
            CutInfo[] negDoubleCut = { new CutInfo(90.0, 0.5), new CutInfo(-45.0, 0.5) };
            CutInfo[] doubleNegCut = { new CutInfo(-60.0, 0.4), new CutInfo(-45.0, 0.6) };
            // The first two cuts take 25% and 15% of the depth, and the last takes whatever
            // remains regardless of its factor: at depth 97 that is 24.25, 14.55 and 58.2.
            CutInfo[] posNegTriCut = { new CutInfo(14.0, 0.25), new CutInfo(-76, 0.15), new CutInfo(-12.5, 0.6) };
            CutInfo[] negCut = { new CutInfo(60.0, 1.0) };
            CutInfo[] negPosCut = { new CutInfo(-60.0, 0.7), new CutInfo(-30.0, 0.3) };
            CutInfo[] doublePosCut = { new CutInfo(60.0, 0.6), new CutInfo(-60.0, 0.4) };
            CutInfo[] doubPoseg = { new CutInfo(45.0, 0.6), new CutInfo(60.0, 0.4) };

            AddShapeSpec(MemberShape.Normal, zeroCut, zeroCut);
            AddShapeSpec(MemberShape.NegativeCut, zeroCut, posCut);
            AddShapeSpec(MemberShape.NegativeCutSymmetrical, zeroCut, posNegCut);
            AddShapeSpec(MemberShape.NegativeCutAsymmetrical, zeroCut, doublePosNegCut);
            AddShapeSpec(MemberShape.NegativeCutDouble, zeroCut, negDoubleCut);
            AddShapeSpec(MemberShape.NegativeCutDoubleMatSpecific, zeroCut, doubleNegCut);
            AddShapeSpec(MemberShape.NegativeCutDoubleAsymmetric, zeroCut, posNegTriCut);
            AddShapeSpec(MemberShape.PositiveCut, posCut, negCut);
            AddShapeSpec(MemberShape.PositiveNegative, posCut, posCut);
            AddShapeSpec(MemberShape.PositiveNegativeSymmetrical, posCut, posNegCut);
            AddShapeSpec(MemberShape.PositiveNegativeAsymmetrical, posCut, doublePosNegCut);
            AddShapeSpec(MemberShape.PositiveNegativeDouble, posCut, negDoubleCut);
            AddShapeSpec(MemberShape.PositiveNegativeMatSpecific, posCut, negPosCut);
            AddShapeSpec(MemberShape.PositiveNegativeAsymmetri, posCut, doubPoseg);
            AddShapeSpec(MemberShape.PositiveNegativeDoubleAsymmetric, posCut, posNegTriCut);
            AddShapeSpec(MemberShape.PositiveNegativeDoubleAsymmetricOrWithTaperExtended, posNegCut, posNegCut);
            AddShapeSpec(MemberShape.PositiveNegativeDoubleAsymmetricOrWithTaper, posNegCut, doublePosNegCut);
            AddShapeSpec(MemberShape.PositiveNegativeSymmetricalDoubleMatSpecific, posNegCut, doubleNegCut);
            AddShapeSpec(MemberShape.PositiveNegativeSymmetricalDoubleAsymmetric, posNegCut, posNegTriCut);
            AddShapeSpec(MemberShape.PositiveNegativeAsymmetricalDoubleMatSpecific, doublePosNegCut, doublePosCut);
            AddShapeSpec(MemberShape.PositiveNegativeAsymmetricalNegativeDoubleMatSpecific, doublePosNegCut, doubleNegCut);
            AddShapeSpec(MemberShape.PositiveNegativeAsymmetricalDoubleAsymmetric, doublePosNegCut, posNegTriCut);
            AddShapeSpec(MemberShape.PositiveNegativeDouble2, negDoubleCut, negDoubleCut);
            AddShapeSpec(MemberShape.PositiveNegativeDoubleAsymmetricOrWithTaperExtendedMatSpecific, doubleNegCut, doubleNegCut);
            AddShapeSpec(MemberShape.PositiveNegativeDoubleMatSpecificTriangle, doubleNegCut, doubPoseg);
            AddShapeSpec(MemberShape.PositiveNegativeDoubleMatSpecificDoubleAsymmetric, doubleNegCut, posNegTriCut);
            AddShapeSpec(MemberShape.PositiveNegativeDoubleAsymmetricDouble, posNegTriCut, posNegTriCut);
            // This shape has no cut lists; its spec builds the fixed NonStructural outline
            // instead.
            AddShapeSpec(MemberShape.TaperCutPositive, CutMemberType.NonStructural);
            AddShapeSpec(MemberShape.PositiveNegativeDoubleSymmetricalExtededOrWithTaperSymmetrical, negDoubleCut, posNegCut);
            AddShapeSpec(MemberShape.PositiveNegativeDoubleAsymmetricExtendedOrWithTaperDoubleAsymmetric, negDoubleCut, doublePosNegCut);
            AddShapeSpec(MemberShape.PositiveNegativeDoubleAsymmetricSymmetrical, negDoubleCut, doubPoseg);
            AddShapeSpec(MemberShape.PositiveNegativeDoubleAsymmetricNegative, negDoubleCut, negPosCut);
        }

        /// <summary>
        /// The renderer is kept for PreviewMember and passed on to clones. The output size starts
        /// at 0 by 0, so the image output covers an empty rectangle until OutputSize is set.
        /// </summary>
        public MemberPreviewHelper(IMemberPreviewRenderer renderer)
        {
            _previewRenderer = renderer;
            _outputUnits = UnitsManager.LoadDefaultOutputUnitsSet();
            _outputSize = new System.Windows.Size(0.0, 0.0);
            _needUpdate = true;
        }

        /// <summary>
        /// Writes one XML file with a frame for each MemberShapeFeature value, each frame holding
        /// one member per table shape at 0.75 of stock length. Frames are named after the feature
        /// ("Normal" for None) and given a file path beside fileName. Member ids run on across
        /// frames: with N shapes, the second frame's members start at N + 1.
        /// </summary>
        public void ExportAllShapes(string fileName)
        {
            var frames = new FrameInfoCollection(_outputUnits);

            var imperialFrame = UnitsManager.IsUnitsSetImperial(_outputUnits);

            var folder = Path.GetDirectoryName(fileName);
            int memberId = 1;
            foreach (MemberShapeFeature feature in Enum.GetValues(typeof(MemberShapeFeature)))
            {
                var trussRef = feature == MemberShapeFeature.None ? "Normal" : feature.ToString();
                var frame = new SampleFrame("Jobs", trussRef, Path.Combine(folder, trussRef + ".xml"));
                // SortedDictionary enumerates keys in ascending enum order, so members and their
                // ids follow MemberShape's order.
                foreach (MemberShape shape in _memberSpecsByShape.Keys)
                {
                    // Every spec builds a SampleMember, so the cast yields one; the label set next
                    // replaces the default "B1" with the shape name.
                    var sampleMember = CreateSampleMember(shape, feature, imperialFrame, 0.75) as SampleMember;
                    sampleMember.InternalLabel = shape.ToString();
                    sampleMember.MemberId = memberId++;
                    // AddMember also stamps the frame's truss reference onto the member.
                    frame.AddMember(sampleMember);
                }
                frames.Add(frame);
            }

            // Disposing the writer before returning flushes and closes the file.
            using (var output = XmlWriter.Create(fileName))
            {
                frames.ToXml(output);
            }
        }

        /// <summary>
        /// Same as ExportAllShapes for a single feature: one frame named after the file name
        /// without its extension, ids starting at 1, and fileName used both as the frame's file
        /// name and as the output path.
        /// </summary>
        public void ExportTrussContainingMembers(string fileName, MemberShapeFeature feature)
        {
            var frame = new SampleFrame("Jobs", Path.GetFileNameWithoutExtension(fileName), fileName);
            int memberId = 1;
            foreach (MemberShape shape in _memberSpecsByShape.Keys)
            {
                var sampleMember = CreateSampleMember(shape, feature, UnitsManager.IsUnitsSetImperial(_outputUnits), 0.75) as SampleMember;
                sampleMember.InternalLabel = shape.ToString();
                sampleMember.MemberId = memberId++;
                frame.AddMember(sampleMember);
            }
            var frames = new FrameInfoCollection(_outputUnits);
            frames.Add(frame);

            using (var output = XmlWriter.Create(fileName))
            {
                frames.ToXml(output);
            }
        }

        /// <summary>
        /// Builds a fresh sample member at 0.9 of stock length in the output set's measurement
        /// system. The renderer draws it into a new context over the cached OutputMedia and
        /// UnitsService. Any exception is traced and swallowed; the result is then null and
        /// NeedsUpdate stays set. A non-null drawing is frozen before return, making it read-only
        /// and usable from other threads.
        /// </summary>
        public Drawing PreviewMember(MemberDiagramStyle style, MemberShape shape, MemberShapeFeature feature)
        {
            var outputContext = new FrameOutputContext(OutputMedia, style, UnitsService, string.Empty, false);
            var member = new MemberSelection(CreateSampleMember(shape, feature, UnitsManager.IsUnitsSetImperial(_outputUnits), 0.9));
            Drawing drawing = null;
            try
            {
                _previewRenderer.DrawMember(outputContext, member);
                // The image is read only once DrawMember has returned; if it is null the method
                // returns null even though NeedsUpdate has been cleared.
                drawing = outputContext.RenderTarget.WpfImage;
                _needUpdate = false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Error occurred drawing member preview: " + ex.Message);
            }

            if (drawing != null)
            {
                drawing.Freeze();
            }

            return drawing;
        }

        /// <summary>
        /// Produces a small outline icon: the metric sample shape at 0.2 of stock length with no
        /// feature, traced as one filled, closed figure through its vertices in order. Bevels and
        /// reductions never appear because no feature is applied. A member with no points gives an
        /// empty geometry. Freezing lets the icon be shared between visuals and threads.
        /// </summary>
        public static Geometry CreateMemberShapeGeometry(MemberShape shape)
        {
            var member = CreateSampleMember(shape, MemberShapeFeature.None, false, 0.2);
            var icon = new StreamGeometry();
            using (StreamGeometryContext context = icon.Open())
            {
                // The first vertex starts the figure and each later one adds a straight edge;
                // isClosed joins the last vertex back to the first.
                for (int i = 0; i < member.Points.Count; ++i)
                {
                    var point = new Point(member.Points[i].X, member.Points[i].Y);
                    if (i == 0)
                    {
                        context.BeginFigure(point, isFilled: true, isClosed: true);
                    }
                    else
                    {
                        context.LineTo(point, isStroked: true, isSmoothJoin: true);
                    }
                }
            }

            icon.Freeze();
            return icon;
        }

        /// <summary>
        /// An unknown shape falls back to the Normal spec. TaperCutPositive always gets no feature,
        /// so its fixed four-point outline is left untouched. Every call returns a new member.
        /// </summary>
        public static IMember CreateSampleMember(MemberShape shape, MemberShapeFeature feature, bool isImperial, double lengthFactor)
        {
            MemberSpec spec;
            if (!_memberSpecsByShape.TryGetValue(shape, out spec))
            {
                spec = _memberSpecsByShape[MemberShape.Normal];
            }

            if (shape == MemberShape.TaperCutPositive)
            {
                feature = MemberShapeFeature.None;
            }

            return spec.CreateMember(feature, isImperial, lengthFactor);
        }

        /// <summary>
        /// Uses the indexer, so a second call for the same shape replaces the earlier spec rather
        /// than throwing.
        /// </summary>
        private static void AddShapeSpec(MemberShape shape, CutInfo[] leftCuts, CutInfo[] rightCuts)
        {
            _memberSpecsByShape[shape] = new MemberSpec(leftCuts, rightCuts);
        }

        private static void AddShapeSpec(MemberShape shape, CutMemberType memberType)
        {
            _memberSpecsByShape[shape] = new MemberSpec(memberType);
        }

        /// <summary>
        /// The copy shares the renderer and units set but not the cached units service or image
        /// output. Its OutputSize is back at 0 by 0, so it has to be given a size again.
        /// </summary>
        public object Clone()
        {
            var result = new MemberPreviewHelper(_previewRenderer);
            result._outputUnits = _outputUnits;
            result._needUpdate = true;
            return result;
        }

        /// <summary>
        /// Filled only by the static constructor and read afterwards by every instance and static
        /// method.
        /// </summary>
        private static readonly SortedDictionary<MemberShape, MemberSpec> _memberSpecsByShape;
        private IMemberPreviewRenderer _previewRenderer;
        private UnitsSet _outputUnits;
        /// <summary>
        /// Null means UnitsService builds a new one on its next access.
        /// </summary>
        private ICriUnitsService _unitsService;
        /// <summary>
        /// Null means OutputMedia builds a new one from the current size on its next access.
        /// </summary>
        private ImageOutput _outputMedia;
        private System.Windows.Size _outputSize;
        private bool _needUpdate;

        /// <summary>
        /// One straight section of an end cut: an angle, normalised by
        /// Angle.NormaliseToFullRangeDegrees at construction, and the fraction of the material
        /// depth it spans.
        /// </summary>
        private struct CutInfo
        {
            public double AngleDegrees
            {
                get { return _angle; }
            }

            public double AngleRadians
            {
                // Converted from the stored, already normalised degrees on every read;
                // CreateEndCutSegment branches on the sign of this value.
                get { return Angle.DegreesToRadians(_angle); }
            }

            public double DepthFactor
            {
                get { return _depthFactor; }
            }

            public CutInfo(double angleInDegrees, double depthFactor)
            {
                _angle = Angle.NormaliseToFullRangeDegrees(angleInDegrees);
                _depthFactor = depthFactor;
            }

            public override string ToString()
            {
                return string.Format("Cut {0:G} degrees, Depth: {1:F2}", _angle, _depthFactor);
            }

            private double _angle;
            private double _depthFactor;
        }

        /// <summary>
        /// Recipe for one shape: a member type plus left and right end-cut lists, from which
        /// CreateMember builds a new SampleMember on every call.
        /// </summary>
        private class MemberSpec
        {
            /// <summary>
            /// Spec with no cuts; both lists point to the shared empty array.
            /// </summary>
            public MemberSpec(CutMemberType memberType)
            {
                _memberType = memberType;
                _leftCuts = _emptyCuts;
                _rightCuts = _emptyCuts;
            }

            /// <summary>
            /// Null lists become the shared empty array, so SampleMember never receives null;
            /// non-null arrays are stored by reference.
            /// </summary>
            public MemberSpec(CutInfo[] leftEndCuts, CutInfo[] rightEndCuts)
            {
                _memberType = CutMemberType.Cut;
                _leftCuts = leftEndCuts ?? _emptyCuts;
                _rightCuts = rightEndCuts ?? _emptyCuts;
            }

            public CutMemberType MemberType
            {
                get { return _memberType; }
            }

            public CutInfo[] LeftCuts
            {
                get { return _leftCuts; }
            }

            public CutInfo[] RightCuts
            {
                get { return _rightCuts; }
            }

            /// <summary>
            /// The feature comes after the outline exists because the feature code reads the
            /// vertices and the end-0 point count.
            /// </summary>
            public IMember CreateMember(MemberShapeFeature feature, bool isImperial, double lengthFactor)
            {
                var member = new SampleMember(_memberType, isImperial, lengthFactor, _leftCuts, _rightCuts);
                member.ApplyFeature(feature);
                return member;
            }

            private CutMemberType _memberType;
            private CutInfo[] _leftCuts;
            private CutInfo[] _rightCuts;

            private static readonly CutInfo[] _emptyCuts = new CutInfo[0];
        }

        /// <summary>
        /// Fixed material for sample members: each dimension is one of two constants chosen by the
        /// imperial flag, and grade, species and crown never change.
        /// </summary>
        private class SampleMaterial : IMemberMaterial
        {
            /// <summary>
            /// Sample lengths scale from this: at the preview factor 0.9, metric gives 1800 and
            /// imperial 68.4.
            /// </summary>
            private const double ImperialStockLength = 76.0;
            private const double MetricStockLength = 2000.0;
            private const double ImperailDepth = 4.0;
            /// <summary>
            /// Depth is the height of the outline (y from 0 to Depth) and the base for cut and
            /// reduction sizes.
            /// </summary>
            private const double MetricDepth = 97.0;
            private const double ImperailWidth = 2.0;
            private const double MetricWidth = 47.0;

            public SampleMaterial(bool isImperial)
            {
                _isImperial = isImperial;
            }

            public double StockLength
            {
                get { return _isImperial ? ImperialStockLength : MetricStockLength; }
            }

            public string Grade
            {
                get { return "TR26"; }
            }

            public string Species
            {
                get { return "R/W"; }
            }

            public int Crown
            {
                get { return 0; }
            }

            public double Depth
            {
                get { return _isImperial ? ImperailDepth : MetricDepth; }
            }

            public double Width
            {
                get { return _isImperial ? ImperailWidth : MetricWidth; }
            }

            private bool _isImperial;
        }

        /// <summary>
        /// Region taken out of a member, held as a polygon plus its type; ParentMember is set by
        /// the member that creates it.
        /// </summary>
        private class SampleReduction : IReduction
        {
            /// <summary>
            /// Keeps the given points as they are; AddTaperCut uses this for its triangle.
            /// </summary>
            public SampleReduction(ReductionType reductionType, IList<Vector2> points)
            {
                _reductionType = reductionType;
                _reductionPoints = new Polygon(points);
            }

            /// <summary>
            /// Places a cut-out extents.Width long on the edge, centred at parameter
            /// centreParameter (0 at the edge start, 1 at its end), with cut lines from both ends
            /// at firstCutAngle and secondCutAngle. If the lines meet no farther from the edge than
            /// extents.Height, the shape is a triangle and stays Circular. Otherwise both lines
            /// stop at a parallel line at that depth, giving a four-point Rectangular shape; if
            /// either cut line is parallel to it, InvalidOperationException is thrown.
            /// </summary>
            public SampleReduction(LineSegment2 longEdge, LormeNix.Reporting.Utilities.MathHelper.Size extents, double centreParameter, double firstCutAngle, double secondCutAngle)
            {
                _reductionType = ReductionType.Circular;
                var memberLength = longEdge.Length;
                // Allows 1% of the reduction height as slack when comparing the apex depth.
                var tolerance = extents.Height / 100.0;
                var polyPoints = new Vector2Collection(4);
                // Width as a fraction of the edge, kept between 0.01 and 0.9. On the metric
                // preview member, whose top edge is 1800 long, a birdsmouth 48.5 wide gives 48.5 /
                // 1800 ≈ 0.027.
                var parameterWidth = Math.Max(Math.Min(extents.Width / memberLength, 0.9), 0.01);
                var initialParam = centreParameter - parameterWidth * 0.5;
                Vector2 startCutPoint = longEdge.GetParameterPoint(initialParam);
                var angleRad = Angle.DegreesToRadians(firstCutAngle);
                // Dividing by the edge length turns the cosine into a parameter step, giving a
                // second point along the cut direction; only the line's direction matters, since
                // intersections use infinite lines.
                var paramProjection = Math.Cos(angleRad) / memberLength;
                var depthProjection = Math.Sin(angleRad);
                Vector2 firstCutEnd = longEdge.CalculatePerpendicularPoint(initialParam + paramProjection, depthProjection);

                var firstCut = new LineSegment2(startCutPoint, firstCutEnd);

                var endParam = centreParameter + parameterWidth * 0.5;
                Vector2 reductionEndPoint = longEdge.GetParameterPoint(endParam);
                var endAngleRad = Angle.DegreesToRadians(secondCutAngle);
                paramProjection = Math.Cos(endAngleRad) / memberLength;
                // The second cut runs back from the far end, so its step is subtracted to mirror
                // the first.
                Vector2 secondCutEnd = longEdge.CalculatePerpendicularPoint(endParam - paramProjection, Math.Sin(endAngleRad));
                var secondCut = new LineSegment2(reductionEndPoint, secondCutEnd);
                Vector2 intersection = Vector2.Origin;
                // Triangle case: the apex is where the two extended cut lines cross, accepted only
                // within the height plus tolerance.
                if (firstCut.InfiniteIntersection(secondCut, ref intersection)
                    && Tolerance.IsLessThanOrNearEqual(longEdge.CalculateDistanceToPoint(intersection), extents.Height, tolerance))
                {
                    polyPoints.Add(startCutPoint);
                    polyPoints.Add(intersection);
                    polyPoints.Add(reductionEndPoint);
                }

                // Still empty when the lines do not meet or meet too deep, so the shape falls back
                // to a flat-bottomed cut.
                if (polyPoints.Count < 1)
                {
                    _reductionType = ReductionType.Rectangular;
                    var cutDepthLine = longEdge.CreateParallel(extents.Height);
                    Vector2 firstCutCutIntersection = default(Vector2), secondCutCutIntersection = default(Vector2);
                    if (firstCut.InfiniteIntersection(cutDepthLine, ref firstCutCutIntersection)
                        && secondCut.InfiniteIntersection(cutDepthLine, ref secondCutCutIntersection))
                    {
                        polyPoints.Add(startCutPoint);
                        polyPoints.Add(firstCutCutIntersection);
                        polyPoints.Add(secondCutCutIntersection);
                        polyPoints.Add(reductionEndPoint);
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }

                _reductionPoints = new Polygon(polyPoints);
            }

            public Polygon Shape
            {
                get { return _reductionPoints; }
            }

            public ReductionType Type
            {
                get { return _reductionType; }
            }

            /// <summary>
            /// Set through object initialisers by AddBirdsMouth, AddNotch and AddTaperCut.
            /// </summary>
            public IMember ParentMember
            {
                get { return _parentMember; }
                set { _parentMember = value; }
            }

            private IMember _parentMember;
            private ReductionType _reductionType;
            private Polygon _reductionPoints;
        }

        /// <summary>
        /// One bevel on an end. AddSingleBevel and AddDoubleBevel give front bevels a positive
        /// angle and back bevels a negative one. Offset is a distance across the width.
        /// EndCutLineIndex is the vertex where that end's outline starts: 0 for end 0, End0Points
        /// for end 1.
        /// </summary>
        private class SampleBevel : IBevel
        {
            public SampleBevel(double cutAngle, double cutDepth, int edgeStartIndex)
            {
                _cutAngle = cutAngle;
                _cutOffset = cutDepth;
                _edgeStartIndex = edgeStartIndex;
            }

            public double Angle
            {
                get { return _cutAngle; }
            }

            public double Offset
            {
                get { return _cutOffset; }
            }

            public int EndCutLineIndex
            {
                get { return _edgeStartIndex; }
            }

            private double _cutAngle;
            private double _cutOffset;
            private int _edgeStartIndex;
        }


        /// <summary>
        /// Member whose identifying properties mostly return constants, while the outline, length,
        /// reductions, bevels and long-bevel values come from construction and ApplyFeature.
        /// </summary>
        private class SampleMember : IMember, IMemberExtra
        {
            /// <summary>
            /// Shared empty values returned where a member has no bevel lines, bevels or
            /// reductions.
            /// </summary>
            private static readonly LineSegment2 _emptyLine = new LineSegment2(0, 0, 0, 0);
            private static readonly IList<IBevel> _emptyBevels = new IBevel[0];
            private static readonly IList<IReduction> _emptyReductions = new IReduction[0];

            /// <summary>
            /// The outline starts at end 0's bottom corner, climbs end 0's profile to the top edge,
            /// then descends end 1's profile; End0Points marks where end 1 begins.
            /// </summary>
            public SampleMember(CutMemberType memberType, bool isImperial, double lengthFactor, IList<CutInfo> leftCuts, IList<CutInfo> rightCuts)
            {
                _isImperial = isImperial;
                _id = 1;
                _ref = "B1";
                _trussRef = "T01";
                _material = new SampleMaterial(_isImperial);
                _memberType = memberType;
                _reductions = _emptyReductions;
                _end0BevelType = _end1BevelType = BevelType.None;
                _end0BevelCuts = _end1BevelCuts = _emptyBevels;
                // Fixed four-point outline sized by the material depth w: (0,0) twice, then (w,w)
                // and (w,0), with the first two points counted as end 0. The length factor and
                // cuts are ignored.
                if (memberType == CutMemberType.NonStructural)
                {
                    var width = _material.Depth;
                    _verticies = new Vector2Collection(4);
                    _verticies.Add(0.0, 0.0);
                    _verticies.Add(0.0, 0.0);
                    _verticies.Add(width, width);
                    _verticies.Add(width, 0.0);
                    _end0PointCount = 2;
                    _overallLength = width;
                    return;
                }

                // Mirroring in X makes end 1's cuts lean the other way, and reversing makes its
                // profile run top-down so it continues the outline after end 0.
                var secondScale = new Vector2(-1.0, 1.0);
                double firstLength, secondLength;
                var firstCuts = CreateEndCutSegment(leftCuts, _material.Depth, out firstLength);
                var secondCuts = CreateEndCutSegment(rightCuts, _material.Depth, out secondLength);
                secondCuts.Scale(secondScale);
                secondCuts.Reverse();
                var firstEdgeBox = firstCuts.Extents;
                var secondEdgeBox = secondCuts.Extents;

                // Clamps the member to between 0.1 and 9.0 times stock length.
                var lengthFactorLimited = Math.Max(0.1, Math.Min(9.0, lengthFactor));
                _overallLength = _material.StockLength * lengthFactorLimited;
                // Shifts end 1 so the outline spans the overall length, allowing for how far each
                // profile reaches past its own origin. Normal metric at 0.9: both profiles are
                // (0,0),(0,97) with lengths and box edges 0, so the offset is 1800 and the outline
                // becomes (0,0),(0,97),(1800,97),(1800,0).
                var secondEndOffset = _overallLength - firstLength - secondLength + firstEdgeBox.X - secondEdgeBox.ExtremeX;
                // If the profiles would overlap, end 1 is instead placed 10 units beyond its own
                // reach.
                if (secondEndOffset < 0)
                {
                    secondEndOffset = 10.0 + secondLength;
                }

                secondCuts.Translate(new Vector2(secondEndOffset, 0.0));

                // Feature code uses this count to find the top edge and end 1's first vertex.
                _end0PointCount = firstCuts.Count;
                // firstCuts itself becomes the vertex list, and end 1's points are appended to it.
                _verticies = firstCuts;
                _verticies.AddRange(secondCuts);
            }

            /// <summary>
            /// Adds at most one feature, replacing the reductions or the relevant end's bevels;
            /// None and unlisted values leave the member as built. ComplexBevels bevels both ends.
            /// </summary>
            public void ApplyFeature(MemberShapeFeature feature)
            {
                switch (feature)
                {
                    case MemberShapeFeature.BirdsMouth:
                        AddBirdsMouth();
                        break;
                    case MemberShapeFeature.Notch:
                        AddNotch();
                        break;
                    case MemberShapeFeature.SingleFrontBevel:
                        AddSingleBevel(isFront: true, cutAngle: 45.0);
                        break;
                    case MemberShapeFeature.SingleBackBevel:
                        AddSingleBevel(isFront: false, cutAngle: 60.0);
                        break;
                    case MemberShapeFeature.SymmetricDoubleBevel:
                        AddDoubleBevel(true, 40.0, 40.0);
                        break;
                    case MemberShapeFeature.AsymmetricDoubleBevel:
                        AddDoubleBevel(true, 30.0, 45.0);
                        break;
                    case MemberShapeFeature.ComplexBevels:
                        AddDoubleBevel(false, 35.0, 40.0);
                        AddDoubleBevel(true, 45.0, 30.0);
                        break;
                    case MemberShapeFeature.TaperCut:
                        // The depth factor grows with end 0's vertex count: 0.3 for a square-ended
                        // member with two end-0 points.
                        AddTaperCut(false, false, (_end0PointCount + 1) * 0.1, 0.3, 60.0);
                        break;
                    case MemberShapeFeature.LongBevelBackFace:
                        AddLongBevel(true);
                        break;
                    case MemberShapeFeature.LongBevelFrontFace:
                        AddLongBevel(false);
                        break;

                    default:
                        break;
                }
            }

            /// <summary>
            /// Builds one end's profile from (0,0) up to y = depth by walking the cuts in order.
            /// Through totalLength it returns, as a positive number, how far the cut lines reach
            /// left of the origin.
            /// </summary>
            private static Vector2Collection CreateEndCutSegment(IList<CutInfo> cuts, double depth, out double totalLength)
            {
                var verts = new Vector2Collection(4);
                var currentPoint = Vector2.Origin;
                verts.Add(currentPoint);
                totalLength = 0.0;
                if (cuts != null)
                {
                    for (int cutIdx = 0; cutIdx < cuts.Count; ++cutIdx)
                    {
                        var angleRad = cuts[cutIdx].AngleRadians;
                        double cutDepth;
                        // The last cut always finishes the remaining depth, so its own factor is
                        // never used; earlier cuts are capped so the profile cannot pass the
                        // depth.
                        if (cutIdx + 1 == cuts.Count)
                        {
                            cutDepth = depth - currentPoint.Y;
                        }
                        else
                        {
                            cutDepth = Math.Min(cuts[cutIdx].DepthFactor * depth, depth - currentPoint.Y);
                        }
                        // Cuts with no depth left, because earlier cuts already reached the top,
                        // add no point.
                        if (cutDepth > 0)
                        {
                            var cutEnd = currentPoint;
                            // Angles within 0.001 rad of 0 or of ±90° become a vertical step
                            // straight up; any other angle slopes by cutDepth / tan(angle).
                            if (Tolerance.IsNearZero(angleRad, 0.001) || Tolerance.IsNearZero(Math.Abs(angleRad) - Angle.HALF_PI, 0.001))
                            {
                                cutEnd.Y += cutDepth;
                            }
                            else if (angleRad > 0.0)
                            {
                                // Positive angles lean left as they rise; intersectPointParam is
                                // the X where this cut line reaches y = depth, and totalLength
                                // keeps the most negative such X.
                                var angleGradient = Math.Tan(angleRad);
                                var endHorzOffset = depth - currentPoint.Y;
                                var horzProj = cutDepth / angleGradient;
                                var intersectPointParam = currentPoint.X - endHorzOffset / angleGradient;
                                totalLength = Math.Min(totalLength, intersectPointParam);
                                cutEnd.X -= horzProj;
                                cutEnd.Y += cutDepth;
                            }
                            else
                            {
                                // Negative angles lean right; intersectPointParam is the X where
                                // the line, extended downward, reaches y = 0.
                                var angleGradient = Math.Tan(-angleRad);
                                var endHorzOffset = currentPoint.Y;
                                var horzProj = cutDepth / angleGradient;
                                var intersectPointParam = currentPoint.X - endHorzOffset / angleGradient;
                                totalLength = Math.Min(totalLength, intersectPointParam);
                                cutEnd.X += horzProj;
                                cutEnd.Y += cutDepth;
                            }
                            currentPoint = cutEnd;
                            verts.Add(cutEnd);
                        }
                    }
                }
                // Math.Min starting from 0 kept only negative positions, so this is the reach left
                // of the origin; a profile that only leans right gives 0.
                totalLength = Math.Abs(totalLength);

                var lastIdx = verts.Count - 1;
                // If the walk ended within 1e-6 of the depth, the last point is snapped exactly to
                // it; otherwise, as with no cuts or all skipped, a vertical closing point is
                // added, giving (0,0),(0,depth) when there are no cuts.
                if (Tolerance.IsNearEqual(currentPoint.Y / depth, 1.0, 1e-6))
                {
                    var pt = verts[lastIdx];
                    pt.Y = depth;
                    verts[lastIdx] = pt;
                }
                else
                {
                    var endPoint = new Vector2(verts[lastIdx].X, depth);
                    verts.Add(endPoint);
                }
                return verts;
            }

            /// <summary>
            /// Birdsmouth on the top edge (end 0's last vertex to end 1's first): half-depth square
            /// extents centred 30% along, cut at 30° and 60°. Metric gives 48.5 by 48.5.
            /// </summary>
            private void AddBirdsMouth()
            {
                var edge = GetEdgeSegment(_end0PointCount - 1);
                var reductionExtents = new LormeNix.Reporting.Utilities.MathHelper.Size(_material.Depth * 0.5, _material.Depth * 0.5);
                var reduction = new SampleReduction(edge, reductionExtents, 0.3, 30.0, 60.0) { ParentMember = this };
                _reductions = new[] { reduction };
            }

            /// <summary>
            /// Notch on the same edge: full-depth width and quarter-depth height centred at 45%,
            /// with both cuts at 90°. Metric gives 97 by 24.25. Two 90° cut lines never meet within
            /// that depth, so this takes the Rectangular branch.
            /// </summary>
            private void AddNotch()
            {
                var edge = GetEdgeSegment(_end0PointCount - 1);
                var reductionExtents = new LormeNix.Reporting.Utilities.MathHelper.Size(_material.Depth, _material.Depth * 0.25);
                var reduction = new SampleReduction(edge, reductionExtents, 0.45, 90.0, 90.0) { ParentMember = this };
                _reductions = new[] { reduction };
            }

            /// <summary>
            /// Replaces end 1's bevels with one zero-offset bevel at end 1's first vertex; a back
            /// bevel negates the angle, so SingleBackBevel gives -60.
            /// </summary>
            private void AddSingleBevel(bool isFront, double cutAngle)
            {
                IBevel bevel;
                if (isFront)
                {
                    bevel = new SampleBevel(Math.Abs(cutAngle), 0.0, _end0PointCount);
                }
                else
                {
                    bevel = new SampleBevel(-Math.Abs(cutAngle), 0.0, _end0PointCount);
                }
                _end1BevelType = BevelType.Single;
                _end1BevelCuts = new[] { bevel };
            }

            /// <summary>
            /// When the two angles match within 0.1°, one zero-offset entry stands for the pair.
            /// Otherwise two entries share an offset of 40% of the width when the front angle is
            /// smaller, and 60% when it is not. Metric AsymmetricDoubleBevel (30°, 45°) gives 47 ×
            /// 0.4 = 18.8. Both cases are typed Double.
            /// </summary>
            private void AddDoubleBevel(bool cutEnd1, double frontCutAngle, double backCutAngle)
            {
                BevelType bevelType;
                IList<IBevel> bevels;
                var edgeIndex = cutEnd1 ? _end0PointCount : 0;
                if (Tolerance.IsNearEqual(Math.Abs(frontCutAngle), Math.Abs(backCutAngle), 0.1))
                {
                    bevelType = BevelType.Double;
                    var firstBevel = new SampleBevel(Math.Abs(frontCutAngle), 0.0, edgeIndex);
                    bevels = new IBevel[] { firstBevel };
                }
                else
                {
                    bevelType = BevelType.Double;
                    var offset = _material.Width * (Math.Abs(frontCutAngle) < Math.Abs(backCutAngle) ? 0.4 : 0.6);
                    var firstBevel = new SampleBevel(Math.Abs(frontCutAngle), offset, edgeIndex);
                    var secondBevel = new SampleBevel(-Math.Abs(backCutAngle), offset, edgeIndex);
                    bevels = new IBevel[] { firstBevel, secondBevel };
                }

                if (cutEnd1)
                {
                    _end1BevelType = bevelType;
                    _end1BevelCuts = bevels;
                }
                else
                {
                    _end0BevelType = bevelType;
                    _end0BevelCuts = bevels;
                }
            }

            /// <summary>
            /// Cuts a triangle between an end edge and the base edge next to it. A line parallel to
            /// the base, offset by depthFactor times the end edge's Y direction, meets the end edge
            /// at one corner. A ray from the point horzPositionFactor along the base, at cutAngle
            /// from the base direction, meets the parallel line at the other corner. If either
            /// intersection fails, nothing is added.
            /// </summary>
            private void AddTaperCut(bool cutEnd1, bool edge1, double depthFactor, double horzPositionFactor, double cutAngle)
            {
                int cutBaseP0, cutBaseP1, edgeP0, edgeP1;
                var lastPointIndex = _verticies.Count - 1;
                if (edge1)
                {
                    if (cutEnd1)
                    {
                        edgeP0 = lastPointIndex;
                        edgeP1 = lastPointIndex - 1;
                        cutBaseP0 = lastPointIndex;
                        cutBaseP1 = 0;
                    }
                    else
                    {
                        edgeP0 = _end0PointCount;
                        edgeP1 = _end0PointCount + 1;
                        cutBaseP0 = 0;
                        cutBaseP1 = lastPointIndex;
                    }
                }
                else
                {
                    if (cutEnd1)
                    {
                        edgeP0 = _end0PointCount;
                        edgeP1 = _end0PointCount + 1;
                        cutBaseP0 = _end0PointCount;
                        cutBaseP1 = _end0PointCount - 1;
                    }
                    else
                    {
                        // The edge is end 0's last segment and the base runs from end 0's top
                        // vertex to end 1's first; for a Normal member these are (0,0)-(0,97) and
                        // (0,97)-(1800,97).
                        edgeP0 = _end0PointCount - 2;
                        edgeP1 = _end0PointCount - 1;
                        cutBaseP0 = _end0PointCount - 1;
                        cutBaseP1 = _end0PointCount;
                    }
                }

                var cutEdge = new LineSegment2(_verticies[edgeP0], _verticies[edgeP1]);
                var cutBase = new LineSegment2(_verticies[cutBaseP0], _verticies[cutBaseP1]);
                var cutCentreOffset = cutEdge.Direction.Y * depthFactor;
                var cutLine = cutBase.CreateParallel(cutCentreOffset);
                Vector2 cutBottomEdgeStart = Vector2.Origin, cutBottomEdgeEnd = Vector2.Origin;
                if (cutLine.InfiniteIntersection(cutEdge, ref cutBottomEdgeStart))
                {
                    // For a Normal member the base runs along +X, so baseAngle is 0 and a 60° cut
                    // gives projectedEnd (-0.5, -0.866), pointing back and down from the point 30%
                    // along the top.
                    var baseAngle = Math.Atan2(cutBase.Direction.Y, cutBase.Direction.X);
                    var projectedAngle = Angle.DegreesToRadians(cutAngle) + baseAngle;

                    var relativeCutStart = cutBase.GetParameterPoint(horzPositionFactor);
                    var projectedEnd = new Vector2(-Math.Cos(projectedAngle), -Math.Sin(projectedAngle));

                    var projectedSegment = new LineSegment2(relativeCutStart, relativeCutStart + projectedEnd);
                    if (cutLine.InfiniteIntersection(projectedSegment, ref cutBottomEdgeEnd))
                    {
                        var reductionPoints = new[] { cutBottomEdgeStart, relativeCutStart, cutBottomEdgeEnd };
                        var reduction = new SampleReduction(ReductionType.Triangular, reductionPoints) { ParentMember = this };
                        _reductions = new[] { reduction };
                    }
                }
            }

            /// <summary>
            /// Indices wrap with modulo, so Count - 1 gives the closing edge back to vertex 0.
            /// </summary>
            private LineSegment2 GetEdgeSegment(int index)
            {
                var p0 = index % _verticies.Count;
                var p1 = (index + 1) % _verticies.Count;
                return new LineSegment2(_verticies[p0], _verticies[p1]);
            }

            /// <summary>
            /// Sets a fixed long-bevel angle and an offset of 0.375 × width (17.625 metric, 0.75
            /// imperial), made negative for the back face.
            /// </summary>
            private void AddLongBevel(bool backFace)
            {
                _longBevelAngle = 0.46373398;
                _longBevelOffset = _material.Width * 0.375;
                if (backFace)
                {
                    _longBevelOffset = -_longBevelOffset;
                }
            }

            public string MaterialGrade
            {
                get { return _material.Grade; }
            }

            /// <summary>
            /// InvariantCulture keeps the output independent of culture: "47x97" metric, "2x4"
            /// imperial.
            /// </summary>
            public string Size
            {
                get { return string.Format(CultureInfo.InvariantCulture, "{0:G}x{1:G}", _material.Width, _material.Depth); }
            }

            public string ExternalLabel
            {
                get { return "2-11"; }
            }

            /// <summary>
            /// Reports Cut whatever type was passed to the constructor.
            /// </summary>
            public CutMemberType MemberType
            {
                get { return CutMemberType.Cut; }
            }

            public int PartId
            {
                get { return 1; }
            }

            public int End0Points
            {
                get { return _end0PointCount; }
            }

            public int Layer
            {
                get { return 0; }
            }

            public Vector2Collection Points
            {
                get { return _verticies; }
            }

            public OutputMaterialType OutputMaterial
            {
                get { return OutputMaterialType.TrussMember; }
            }

            public bool IsStacked
            {
                get { return false; }
            }

            public string Master
            {
                get { return string.Empty; }
            }

            public int StartJoint
            {
                get { return 1; }
            }

            public int EndJoint
            {
                get { return 6; }
            }

            public LineSegment2 LeftBevel
            {
                get { return _emptyLine; }
            }

            public LineSegment2 RightBevel
            {
                get { return _emptyLine; }
            }

            public bool HasOddDepth
            {
                get { return false; }
            }

            public bool HasOddWidth
            {
                get { return false; }
            }

            public string InternalLabel
            {
                get { return _ref; }
                set { _ref = value; }
            }

            public string PartLabel
            {
                get { return "Base"; }
            }

            /// <summary>
            /// Uses the material's stock length, not OverallLength.
            /// </summary>
            public double PickingLength
            {
                get { return _material.StockLength; }
            }

            public IMemberMaterial Material
            {
                get { return _material; }
            }

            public string TrussReference
            {
                get { return _trussRef; }
                set { _trussRef = value; }
            }

            public int MemberId
            {
                get { return _id; }
                set { _id = value; }
            }

            public double OverallLength
            {
                get { return _overallLength; }
            }

            public int TotalQuantity
            {
                get { return 12; }
            }

            /// <summary>
            /// An empty array until a reduction feature replaces it with a one-element array.
            /// </summary>
            public IEnumerable<IReduction> Reductions
            {
                get { return _reductions; }
            }

            public string Treatment
            {
                get { return "Treatment"; }
            }

            public double LongBevelAngle
            {
                get { return _longBevelAngle; }
            }

            public double LongBevelOffset
            {
                get { return _longBevelOffset; }
            }

            public BevelType End0BevelType
            {
                get { return _end0BevelType; }
            }

            public IEnumerable<IBevel> End0BevelCuts
            {
                get { return _end0BevelCuts; }
            }

            public BevelType End1BevelType
            {
                get { return _end1BevelType; }
            }

            public IEnumerable<IBevel> End1BevelCuts
            {
                get { return _end1BevelCuts; }
            }

            private bool _isImperial;
            private string _trussRef;
            private string _ref;
            private int _id;
            private CutMemberType _memberType;
            private IMemberMaterial _material;
            private double _overallLength;
            private Vector2Collection _verticies;
            private int _end0PointCount;
            private IList<IReduction> _reductions;
            private BevelType _end0BevelType;
            private IList<IBevel> _end0BevelCuts;
            private BevelType _end1BevelType;
            private IList<IBevel> _end1BevelCuts;
            private double _longBevelAngle;
            private double _longBevelOffset;
        }

        /// <summary>
        /// Frame with a fixed job reference that collects members; TrussName and TrussReference
        /// both return the truss reference, and it has no bearings.
        /// </summary>
        private class SampleFrame : BaseFrameDimensionInfo
        {
            public SampleFrame(string jobRef, string trussRef, string fileName)
            {
                _jobRef = jobRef;
                _trussRef = trussRef;
                _fileName = fileName;
                _members = new List<SampleMember>();
            }

            /// <summary>
            /// Overwrites the member's truss reference, "T01" by default, with this frame's.
            /// </summary>
            public void AddMember(SampleMember member)
            {
                _members.Add(member);
                member.TrussReference = _trussRef;
            }

            public override string JobReference
            {
                get { return _jobRef; }
            }

            public override string TrussName
            {
                get { return _trussRef; }
            }

            public override string TrussReference
            {
                get { return _trussRef; }
            }

            public override string FileName
            {
                get { return _fileName; }
            }

            public override IEnumerable<IMember> Members
            {
                get { return _members; }
            }

            public override IEnumerable<IPhysicalBearing> PhysicalBearings
            {
                // Returns a new empty array on each read.
                get { return new IPhysicalBearing[0]; }
            }

            private string _jobRef;
            private string _trussRef;
            private string _fileName;

            private List<SampleMember> _members;
        }
    }
}
