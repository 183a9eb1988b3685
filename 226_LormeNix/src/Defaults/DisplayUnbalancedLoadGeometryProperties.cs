/*
 * Exposes a copy of a GeometryOptions as property-grid rows and draws a labelled sketch of the
 * roof planes and truss profile from the same values. The constructor clones the caller's options.
 * Each displayed property wraps one field of that clone in a bounded display type (YesNo,
 * EnumPicker, Distance, Slope), and each setter writes the edited value back, so the grid and the
 * drawing share one state. GetDrawingBuffer rebuilds the whole picture from the current fields on
 * every call. It first rejects geometry where both slopes or both eave-to-ridge lengths are near
 * zero, then adds the upper envelope with its dimensions and text, then the truss profile, the
 * ridge dimensions, the eave arrows and the pitch labels. Editing an eave-to-ridge length also
 * clamps the matching ridge length, and the DynamicReadOnly attributes name the Boolean helper
 * properties that control which rows are editable.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using Enum = System.Enum;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Display Property class for truss geometry
    /// </summary>
    public class DisplayUnbalancedLoadGeometryProperties : DisplayPropertiesBase
    {
        /// <summary>
        /// Working copy produced by Clone in the constructor; every display setter and the drawing
        /// code read and write this object rather than the one passed in.
        /// </summary>
        private GeometryOptions _geometryOptions;
        /// <summary>
        /// ImageSize reports these as the image size, 400 wide by 600 high; the drawing code places
        /// shapes in its own coordinates and does not read these fields.
        /// </summary>
        private int IMAGEWIDTH  = 400;
        private int IMAGEHEIGHT = 600;
        /// <summary>
        /// Upper bound given to both Slope wrappers, whose lower bound is zero, so the left and
        /// right slope rows share one range.
        /// </summary>
        private float _maxAllowedSlope = 14.301F;

        /// <summary>
        /// Public constructor
        /// </summary>
        public DisplayUnbalancedLoadGeometryProperties(GeometryOptions geometryOptions)
        {
            // Clone is called on the argument and its result is cast back to GeometryOptions, so a
            // null argument throws here.
            _geometryOptions = (GeometryOptions)geometryOptions.Clone();
        }

        #region GeometryOptions Properties

        [Browsable(false)]
        public bool VerifyEditMode
        {
            // Negation of the VGF flag; the DynamicReadOnly attribute on ProfileVerifiedDisplay
            // refers to this property by name.
            get { return !_geometryOptions.VGF; }
        }

        [Browsable(false)]
        public bool UseRoofProfileEdit
        {
            // Negation of UseGeometryInfo; the DynamicReadOnly attributes on the profile, ridge,
            // slope, width and eave rows all name this property, so one flag governs all of them.
            get { return !_geometryOptions.UseGeometryInfo; }
        }

        [Browsable(false)]
        public GeometryOptions GeometryOptions
        {
            // Returns the working copy itself, so a caller reading it after edits sees every value
            // the setters below have written.
            get { return _geometryOptions; }
        }       

        #endregion

        #region Required Overrides

        /// <summary>
        /// Get a name of this properties object.
        /// </summary>
        /// <remarks>
        /// Required by base class
        /// </remarks>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            // Both names come from Type.ToString on this class, which yields the
            // namespace-qualified class name.
            get { return typeof (DisplayUnbalancedLoadGeometryProperties).ToString(); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return typeof (DisplayUnbalancedLoadGeometryProperties).ToString(); }
        }

        #endregion

        #region Class Properties

        /// <summary>
        /// First row of the geometry group. RefreshProperties.All is set because changing this flag
        /// changes UseRoofProfileEdit, which the other rows' DynamicReadOnly attributes depend on.
        /// </summary>
        [
          SortHint(1), CategorySortHint(BuildingCodeStrings.GeometryGroup, 1),
          RefreshProperties(RefreshProperties.All),
          LocDisplayName(BuildingCodeStrings.AdvancedLoading__UseGeometryInfo),
          LocDescription(BuildingCodeStrings.AdvancedLoading__UseGeometryInfo_D),
        ]
        public YesNo UseRoofProfileDisplay
        {
            get { return new YesNo(_geometryOptions.UseGeometryInfo); }
            // Uses the explicit YesNo-to-bool conversion, whereas ProfileVerifiedDisplay reads
            // value.Value; both store a plain Boolean.
            set { _geometryOptions.UseGeometryInfo = (bool)value; }
        }

        /// <summary>
        /// Its read-only state comes from VerifyEditMode, which is the negation of the same VGF
        /// flag this row edits.
        /// </summary>
        [
            SortHint(2), CategorySortHint(BuildingCodeStrings.GeometryGroup, 1), 
            DynamicReadOnly("VerifyEditMode"),
            RefreshProperties(RefreshProperties.All),
            LocDisplayName(BuildingCodeStrings.AdvancedLoading__VerificationProfileInfo),
            LocDescription(BuildingCodeStrings.AdvancedLoading__VerificationProfileInfo_D),
        ]
        public YesNo ProfileVerifiedDisplay
        {
            get { return new YesNo(_geometryOptions.VGF); }
            set { _geometryOptions.VGF = value.Value; }
        }

        [
          SortHint(3), CategorySortHint(BuildingCodeStrings.GeometryGroup, 1),
          DynamicReadOnly("UseRoofProfileEdit"),
          LocDisplayName(BuildingCodeStrings.AdvancedLoading__TrussProfile),
          LocDescription(BuildingCodeStrings.AdvancedLoading__TrussProfile_D),
        ]
        public EnumPicker TrussProfileTypeDisplay
        {
            get
            {
                // The picker offers three TrussProfEnum members: not set, common and hip.
                // GetDrawingBuffer draws "not set" exactly like "common".
                return new EnumPicker(_geometryOptions.TrussProfile, new Enum[]
                    {
                        TrussProfEnum.TrussProfNotSet,
                        TrussProfEnum.TrussProfCommon,
                        TrussProfEnum.TrussProfHip
                    });
            }
            // CurrentData is cast straight back to TrussProfEnum with no range check.
            set { _geometryOptions.TrussProfile = (TrussProfEnum)value.CurrentData; }
        }

        [
          SortHint(4), CategorySortHint(BuildingCodeStrings.GeometryGroup, 1),
          DynamicReadOnly("UseRoofProfileEdit"),
          RefreshProperties(RefreshProperties.All),
          LocDisplayName(BuildingCodeStrings.AdvancedLoading__TrussProfileRidgeLeft),
          LocDescription(BuildingCodeStrings.AdvancedLoading__TrussProfileRidgeLeft_D)
        ]
        public Distance RidgeLineLeftDisplay
        {
            // Range is 0 to Constants.Length.Inch × 12 × 100, that is 1200 inch units; the other
            // ridge row and the eave-to-ridge rows use the same upper bound.
            get { return new Distance(_geometryOptions.RidgeL, 0.0F, (float)(Constants.Length.Inch * 12 * 100)); }
            // The clamp against EaveRidgeL is in the eave setter further down, not here.
            set { _geometryOptions.RidgeL = value.Value; }
        }

        [
          SortHint(5), CategorySortHint(BuildingCodeStrings.GeometryGroup, 1),
          DynamicReadOnly("UseRoofProfileEdit"),
          RefreshProperties(RefreshProperties.All),
          LocDisplayName(BuildingCodeStrings.AdvancedLoading__TrussProfileRidgeRight),
          LocDescription(BuildingCodeStrings.AdvancedLoading__TrussProfileRidgeRight_D)
        ]
        public Distance RidgeLineRightDisplay
        {
            // Mirror of the left ridge row, bound to RidgeR with the same range.
            get { return new Distance(_geometryOptions.RidgeR, 0.0F, (float)(Constants.Length.Inch * 12 * 100)); }
            set { _geometryOptions.RidgeR = value.Value; }
        }

        [
          SortHint(6), CategorySortHint(BuildingCodeStrings.GeometryGroup, 1),
          DynamicReadOnly("UseRoofProfileEdit"),
          LocDisplayName(BuildingCodeStrings.AdvancedLoading__TrussProfileSlopeLeft),
          LocDescription(BuildingCodeStrings.AdvancedLoading__TrussProfileSlopeLeft_D)
        ]
        public Slope SlopeLeftDisplay
        {
            // SlopeL is wrapped as stored. GetDrawingBuffer passes it to Math.Tan, which treats it
            // as an angle in radians.
            get { return new Slope(_geometryOptions.SlopeL, 0.0F, _maxAllowedSlope); }
            set { _geometryOptions.SlopeL = value.Value; }
        }

        [
          SortHint(7), CategorySortHint(BuildingCodeStrings.GeometryGroup, 1),
          DynamicReadOnly("UseRoofProfileEdit"),
          LocDisplayName(BuildingCodeStrings.AdvancedLoading__TrussProfileSlopeRight),
          LocDescription(BuildingCodeStrings.AdvancedLoading__TrussProfileSlopeRight_D)
        ]
        public Slope SlopeRightDisplay
        {
            // Math.Abs is used because the right slope may be stored as a negative angle, and the
            // drawing code likewise takes the magnitude of tan(SlopeR). The setter stores
            // value.Value without restoring a sign.
            get { return new Slope(Math.Abs(_geometryOptions.SlopeR), 0.0F, _maxAllowedSlope); }
            set { _geometryOptions.SlopeR = value.Value; }
        }

        [
          SortHint(8), CategorySortHint(BuildingCodeStrings.GeometryGroup, 1),
          DynamicReadOnly("UseRoofProfileEdit"),
          ReadOnly(true),
          LocDisplayName(BuildingCodeStrings.AdvancedLoading__WidthOfRoofProfile),
          LocDescription(BuildingCodeStrings.AdvancedLoading__WidthOfRoofProfile_D)
        ]
        public Distance WidthOfRoofProfileDisplay
        {
            // There is no setter and the row is also ReadOnly(true), so Width cannot change
            // through this class; its upper bound is twice the ridge limit, 2400 inch units.
            get { return new Distance(_geometryOptions.Width, 0.0F, (float)(Constants.Length.Inch * 12 * 200)); }
        }

        [
          SortHint(9), CategorySortHint(BuildingCodeStrings.GeometryGroup, 1),
          DynamicReadOnly("UseRoofProfileEdit"),
          RefreshProperties(RefreshProperties.All),
          LocDisplayName(BuildingCodeStrings.AdvancedLoading__RoofPlaneEaveRidgeLeft),
          LocDescription(BuildingCodeStrings.AdvancedLoading__RoofPlaneEaveRidgeLeft_D),
        ]
        public Distance RoofPlaneEaveRidgeLeftDisplay
        {
            get { return new Distance(_geometryOptions.EaveRidgeL, 0.0F, (float)(Constants.Length.Inch * 12 * 100)); }
            set 
            { 
                _geometryOptions.EaveRidgeL = value.Value;
                // Keeps RidgeL no larger than EaveRidgeL. With RidgeL 150 and a new EaveRidgeL of
                // 120, RidgeL becomes 120; a RidgeL of 90 is left alone.
                if (_geometryOptions.RidgeL > _geometryOptions.EaveRidgeL)
                    _geometryOptions.RidgeL = _geometryOptions.EaveRidgeL;
            }
        }

        [
          SortHint(10), CategorySortHint(BuildingCodeStrings.GeometryGroup, 1),       
          DynamicReadOnly("UseRoofProfileEdit"),
          RefreshProperties(RefreshProperties.All),
          LocDisplayName(BuildingCodeStrings.AdvancedLoading__RoofPlaneEaveRidgeRight),
          LocDescription(BuildingCodeStrings.AdvancedLoading__RoofPlaneEaveRidgeRight_D)
        ]
        public Distance RoofPlaneEaveRidgeRightDisplay
        {
            get { return new Distance(_geometryOptions.EaveRidgeR, 0.0F, (float)(Constants.Length.Inch * 12 * 100)); }
            set
            {
                _geometryOptions.EaveRidgeR = value.Value;
                // Same clamp on the right: RidgeR is cut down to the new EaveRidgeR whenever it
                // would exceed it.
                if (_geometryOptions.RidgeR > _geometryOptions.EaveRidgeR)
                    _geometryOptions.RidgeR = _geometryOptions.EaveRidgeR;
            }
        }

        #endregion

        #region Image related

        /// <summary>
        /// Must supply this property
        /// </summary>
        public override bool HasDynamicImage
        {
            // Constant true; the image content comes from GetDrawingBuffer below.
            get { return true; }
        }

        /// <summary>
        /// Must supply this property
        /// </summary>
        public override Size ImageSize
        {
            // Built from the two size fields, so it is always 400 × 600.
            get { return new Size(IMAGEWIDTH, IMAGEHEIGHT); }
        }

        /// <summary>
        /// Must supply this ImageGraphics object
        /// </summary>
        public override IDrawingPrimitive GetDrawingBuffer()
        {
            // Every primitive below is appended to this collection in drawing order, and this same
            // collection is returned both on the early validation exit and at the end.
            ImagePrimitiveCollection imageGraphics = new ImagePrimitiveCollection();

            // Eave and ridge lengths must exceed this one threshold to count as present in every
            // test below.
            float fOneInchTolerance = Tolerance.SixteenthInch; // used to determine whether number entered for slopes/eaves/ridge distances is a valid number or not

            float fAngleTolerance = Tolerance.Angle; // used to determine whether number entered for slopes/eaves/ridge distances is a valid number or not

            // Minimum for the ridge x coordinate, so very short eaves still leave room to the left
            // of the ridge line.
            float fMinimumEaveRidge = 20.0F;

            // Red is used for the invalid-geometry message; the brush is replaced with blue before
            // the envelope is drawn.
            SolidBrush brushForWords = new SolidBrush(Color.Red);
            Font fontForNotes = new Font("Verdana", 10);

            // must check the geometry options have valid values before we proceed with anything
            if ((Math.Abs(_geometryOptions.SlopeR) < fAngleTolerance && Math.Abs(_geometryOptions.SlopeL) < fAngleTolerance) ||
                (_geometryOptions.EaveRidgeL < fOneInchTolerance && _geometryOptions.EaveRidgeR < fOneInchTolerance))
            {
                // Reached when both slopes are within the angle tolerance of zero, or both
                // eave-to-ridge lengths are below the length tolerance. A single zero slope or a
                // single missing eave passes and is handled by the one-sided branches below.
                ImageText imageIllegalTextLabel = new ImageText(
                    brushForWords,
                    "Geometry values are not valid.",
                    new Point(0, 0),
                    new Font("Verdana", 12));

                imageGraphics.Add(imageIllegalTextLabel);
                // Returning here leaves only the message in the image, so none of the
                // tangent-based heights below are computed from degenerate input.
                return imageGraphics;
            }

            // don't alllow zero length eaves, if we do we are talking about drawing in the middle of the page
            float _maxEaveRidge = (_geometryOptions.EaveRidgeL >= _geometryOptions.EaveRidgeR) ? _geometryOptions.EaveRidgeL : _geometryOptions.EaveRidgeR;

            // _maxEaveRidge becomes the ridge x coordinate. With EaveRidgeL 120 and EaveRidgeR 80
            // it is 120, so the left eave lands at x 0 and the right at 200. With 10 and 5 it is
            // raised to 20, which puts the eaves at 10 and 25.
            if (_maxEaveRidge < fMinimumEaveRidge)
                _maxEaveRidge = fMinimumEaveRidge;


            // upper truss envelope
            float fAreaHeight = 40.0F;
            //
            brushForWords = new SolidBrush(Color.Blue);
            // Blue pen and brush draw the upper envelope and its dimensions; the pen width is
            // changed in place before the later shapes.
            Pen poly1Pen = new Pen(Color.Blue);

            // set bounding region
            Polygon2D upperEnvelope = new Polygon2D();
            // Both eave ends sit on y 0, each offset from the ridge x by its own length.
            upperEnvelope.Add(new Point2D(_maxEaveRidge - _geometryOptions.EaveRidgeL, 0));
            upperEnvelope.Add(new Point2D(_maxEaveRidge + _geometryOptions.EaveRidgeR, 0));

            float fHalfWidthOfGeom;
            // The apex height depends on which eaves are present: both above tolerance, left
            // missing, or otherwise right missing.
            if (_geometryOptions.EaveRidgeR > fOneInchTolerance && _geometryOptions.EaveRidgeL > fOneInchTolerance)
            {
                // With both eaves, the height uses half of Width and the left slope only. For
                // example, Width 240 and SlopeL = atan(0.5) give 120 × 0.5 = 60.
                fHalfWidthOfGeom = (float)(_geometryOptions.Width / 2.0F * Math.Tan(_geometryOptions.SlopeL));
                upperEnvelope.Add(new Point2D(_maxEaveRidge, fHalfWidthOfGeom));
            }
            else if (_geometryOptions.EaveRidgeL < fOneInchTolerance) // righthand slope only
            {
                // Only the right plane exists, so its own length and the magnitude of tan(SlopeR)
                // give the height, for example 80 × 0.5 = 40.
                fHalfWidthOfGeom = (float)(_geometryOptions.EaveRidgeR * Math.Abs(Math.Tan(_geometryOptions.SlopeR)));
                upperEnvelope.Add(new Point2D(_maxEaveRidge, fHalfWidthOfGeom));
            }
            else // only lefthand slope
            {
                // Reached when EaveRidgeL is present and EaveRidgeR is not above tolerance; the
                // height is EaveRidgeL × tan(SlopeL).
                fHalfWidthOfGeom = (float)(_geometryOptions.EaveRidgeL * Math.Tan(_geometryOptions.SlopeL));
                upperEnvelope.Add(new Point2D(_maxEaveRidge, fHalfWidthOfGeom));
            }

            poly1Pen.Width = 3.0F;
            GraphicsPath topEnvelopePath = new GraphicsPath();
            // Point2D vertices are converted to PointF for GraphicsPath, and AddPolygon closes the
            // outline back to the first vertex.
            topEnvelopePath.AddPolygon(upperEnvelope.Select(pt => new PointF(pt.X, pt.Y)).ToArray());
            // fHalfWidthOfGeom keeps its value from here on and is reused as the apex y for the
            // centre line, the truss profile and the ridge dimension lines.
            imageGraphics.Add(new ImagePoly(brushForWords, poly1Pen, topEnvelopePath));       

            /* additional space usually needed afterwards, thus need to "extend" area downwards possibly */

            if (fHalfWidthOfGeom > fAreaHeight)
                fAreaHeight = fHalfWidthOfGeom;

            /* Truss envelope labels */

            ImageText imageRoofPlaneTextLabel = new ImageText(
                    brushForWords,
                    "Roof Planes",
                    new Point((int)(0.8 * _maxEaveRidge), -195),
                    new Font("Verdana", 12));

            // The "Roof Planes" title sits at a fixed y of -195, with x at 0.8 of the ridge x, for
            // example 96 when the ridge is at 120.
            imageGraphics.Add(imageRoofPlaneTextLabel);

            // fAreaHeight has just been raised to at least the apex height (minimum 40). Every
            // label from the truss profile title down to the eave arrows is placed relative to it,
            // so a taller roof pushes that lower block down.
            poly1Pen.Width = 2.0F;

            topEnvelopePath = new GraphicsPath();
            // Horizontal line at y -80 spanning both eave ends; the ERL and ERR labels are placed
            // around it.
            topEnvelopePath.AddLine(
                                        new PointF(_maxEaveRidge - _geometryOptions.EaveRidgeL, -80.0F),
                                        new PointF(_maxEaveRidge + _geometryOptions.EaveRidgeR, -80.0F)
                                        );
            
            imageGraphics.Add(new ImagePoly(brushForWords, poly1Pen, topEnvelopePath));

            // Scratch x positions for the word and the number of each eave label, reused by both
            // sides.
            float xSpot, xSpot2;
            
            /* Eaves */

            if (_geometryOptions.EaveRidgeL > fOneInchTolerance)
            {
                // The word goes 0.6 and the number 0.7 of the left length to the left of the
                // ridge, floored. EaveRidgeL 120 with the ridge at 120 gives 48 and 36.
                xSpot = (float)Math.Floor(_maxEaveRidge - 0.6F * _geometryOptions.EaveRidgeL);
                xSpot2 = (float)Math.Floor(_maxEaveRidge - 0.7F * _geometryOptions.EaveRidgeL);

                ImageText imageERLWordTextLabel = new ImageText(
                    brushForWords,
                    "ERL",
                    new Point((int)xSpot, -55),
                    new Font("Verdana", 12));

                imageGraphics.Add(imageERLWordTextLabel);

                // A separate Distance with a 3600 inch-unit upper bound is built only to format
                // the length through ConvertFromInternalToDisplay.
                Distance eLeftDistance = new Distance(_geometryOptions.EaveRidgeL, 0.0F, (float)(Constants.Length.Inch * 12 * 300));

                ImageText imageERLNumberTextLabel = new ImageText(
                    brushForWords,
                    eLeftDistance.ConvertFromInternalToDisplay(eLeftDistance.Value),
                    new Point((int)xSpot2, -75),
                    new Font("Verdana", 10));

                imageGraphics.Add(imageERLNumberTextLabel);
            }

            if (_geometryOptions.EaveRidgeR > fOneInchTolerance)
            {
                // Mirrors the left side using 0.4 and 0.3 of the right length to the right of the
                // ridge. EaveRidgeR 80 with the ridge at 120 gives 152 and 144.
                xSpot = (float)Math.Floor(_maxEaveRidge + 0.4F * _geometryOptions.EaveRidgeR);
                xSpot2 = (float)Math.Floor(_maxEaveRidge + 0.3F * _geometryOptions.EaveRidgeR);

                ImageText imageERRWordTextLabel = new ImageText(
                    brushForWords,
                    "ERR",
                    new Point((int)xSpot, -55),
                    new Font("Verdana", 12));

                imageGraphics.Add(imageERRWordTextLabel);

                Distance eRightDistance = new Distance(_geometryOptions.EaveRidgeR, 0.0F, (float)(Constants.Length.Inch * 12 * 300));

                ImageText imageERRNumberTextLabel = new ImageText(
                    brushForWords,
                    eRightDistance.ConvertFromInternalToDisplay(eRightDistance.Value),
                    new Point((int)xSpot2, -75),
                    new Font("Verdana", 10));

                imageGraphics.Add(imageERRNumberTextLabel);
            }

            /* flat width dimension */

            float xLeftWidth = _maxEaveRidge - _geometryOptions.EaveRidgeL;

            // xLeftWidth is the left eave x. The letter goes at 0.48 and the value at 0.4 of Width
            // from there, so a left eave at 0 with Width 240 gives 115 and 96 after truncation.
            ImageText imageWidthWordTextLabel = new ImageText(
                    brushForWords,
                    "W",
                    new Point((int)(xLeftWidth + 0.48 * _geometryOptions.Width), -130),
                    new Font("Verdana", 12));

            imageGraphics.Add(imageWidthWordTextLabel);


            Distance widthDistance = new Distance(_geometryOptions.Width, 0.0F, (float)(Constants.Length.Inch * 12 * 300));

            ImageText imageWidthNumberTextLabel = new ImageText(
                brushForWords,
                widthDistance.ConvertFromInternalToDisplay(widthDistance.Value),
                new Point((int)(xLeftWidth + 0.4 * _geometryOptions.Width), -145),
                new Font("Verdana", 10));

            imageGraphics.Add(imageWidthNumberTextLabel);


            GraphicsPath widthDimPath = new GraphicsPath();
            // Drawn between the two eave ends at y -145 rather than from Width, so its length is
            // EaveRidgeL + EaveRidgeR.
            widthDimPath.AddLine(
                                    new PointF(_maxEaveRidge - _geometryOptions.EaveRidgeL, -145.0F),
                                    new PointF(_maxEaveRidge + _geometryOptions.EaveRidgeR, -145.0F)
                                    );
            
            imageGraphics.Add(new ImagePoly(brushForWords, poly1Pen, widthDimPath));

            /* Geometry */
            poly1Pen = new Pen(Color.Black);

            poly1Pen.Width = 2.0F;

            /* Shaded vertical line centered on profile in the middle of the area. */
            if (_geometryOptions.EaveRidgeL > fOneInchTolerance && _geometryOptions.EaveRidgeR > fOneInchTolerance)
            {
                // Dash-dot grey centre line at the ridge x, from y -100 down to 65 past the apex
                // height. It is drawn only when both eaves exist, so a one-sided roof gets no
                // centre marker.
                brushForWords = new SolidBrush(Color.BlanchedAlmond);
                poly1Pen = new Pen(Color.DarkGray);
                poly1Pen.Width = 2.0F;
                poly1Pen.DashStyle = DashStyle.DashDot;
                poly1Pen.DashOffset = 1;

                topEnvelopePath = new GraphicsPath();
                topEnvelopePath.AddLine(
                                        new PointF(_maxEaveRidge, -100.0F),
                                        new PointF(_maxEaveRidge, fHalfWidthOfGeom + 65.0F)
                                        );
               
                imageGraphics.Add(new ImagePoly(brushForWords, poly1Pen, topEnvelopePath));
            }
            
            // Red brush and 3-pixel red pen from here on serve the truss profile, the ridge
            // dimension lines and their labels.
            brushForWords = new SolidBrush(Color.Red);
            poly1Pen = new Pen(Color.Red);
            poly1Pen.Width = 3.0F;


            // "Truss Profile" title at fAreaHeight + 105, so it moves down together with the rest
            // of the lower block.
            ImageText imageTrussProfileTextLabel = new ImageText(
                brushForWords,
                "Truss Profile",
                new Point((int)(0.8 * _maxEaveRidge), (int)fAreaHeight + 105),
                new Font("Verdana", 12));

            imageGraphics.Add(imageTrussProfileTextLabel);

            /* truss profile shape */
            if (_geometryOptions.RidgeL > fOneInchTolerance || _geometryOptions.RidgeR > fOneInchTolerance)
            {
                // The profile outline is built only when at least one ridge length exceeds the
                // tolerance.
                Polygon2D trussProfilePoly = new Polygon2D();

                // "Not set" is drawn like "common": a triangle from the two ridge ends up to the
                // apex at (ridge x, fHalfWidthOfGeom).
                if (_geometryOptions.TrussProfile == TrussProfEnum.TrussProfCommon ||
                    _geometryOptions.TrussProfile == TrussProfEnum.TrussProfNotSet)
                {
                    // Each drop is the ridge length times the slope tangent, taken as a magnitude
                    // on the right. RidgeL 60 with tan 0.5 drops 30, so with apex 60 and ridge x
                    // 120 the left vertex is (60, 30).
                    float fLeftDrop = (float)(_geometryOptions.RidgeL * Math.Tan(_geometryOptions.SlopeL));
                    float fRightDrop = (float)Math.Abs(_geometryOptions.RidgeR * Math.Tan(_geometryOptions.SlopeR));

                    // A missing side's vertex moves onto the ridge x at the other side's height,
                    // so the outline becomes a right triangle with one vertical edge.
                    if (_geometryOptions.RidgeL > fOneInchTolerance)
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge - _geometryOptions.RidgeL, fHalfWidthOfGeom - fLeftDrop));
                    else
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge, fHalfWidthOfGeom - fRightDrop));

                    if (_geometryOptions.RidgeR > fOneInchTolerance)
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge + _geometryOptions.RidgeR, fHalfWidthOfGeom - fRightDrop));
                    else
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge, fHalfWidthOfGeom - fLeftDrop));

                    trussProfilePoly.Add(new Point2D(_maxEaveRidge, fHalfWidthOfGeom));
                }
                else
                {
                    // The hip outline is a quadrilateral. It runs through the two outer ridge
                    // ends, then the points halfway from the ridge x to each end at half the drop,
                    // in the order outer left, outer right, inner right, inner left.
                    float fLeftDrop = (float)(_geometryOptions.RidgeL * Math.Tan(_geometryOptions.SlopeL));
                    float fRightDrop = (float)Math.Abs(_geometryOptions.RidgeR * Math.Tan(_geometryOptions.SlopeR));
                    float fRightHalfDrop = (float)Math.Abs(_geometryOptions.RidgeR / 2.0F * Math.Tan(_geometryOptions.SlopeR));
                    float fLeftHalfDrop = (float)(_geometryOptions.RidgeL / 2.0F * Math.Tan(_geometryOptions.SlopeL));

                    if (_geometryOptions.RidgeL > fOneInchTolerance && _geometryOptions.RidgeR > fOneInchTolerance)
                    {
                        // With RidgeL = RidgeR = 60, tangents 0.5, apex 60 and ridge x 120, the
                        // vertices are (60,30), (180,30), (150,45) and (90,45).
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge - _geometryOptions.RidgeL, fHalfWidthOfGeom - fLeftDrop));
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge + _geometryOptions.RidgeR, fHalfWidthOfGeom - fRightDrop));
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge + _geometryOptions.RidgeR / 2.0F, fHalfWidthOfGeom - fRightHalfDrop));
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge - _geometryOptions.RidgeL / 2.0F, fHalfWidthOfGeom - fLeftHalfDrop));
                    }
                    else if (_geometryOptions.RidgeL < fOneInchTolerance && _geometryOptions.RidgeR > fOneInchTolerance)
                    {
                        // Only the right ridge is present, so the left points sit at about the
                        // ridge x and take their heights from the right side's drops.
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge - _geometryOptions.RidgeL, fHalfWidthOfGeom - fRightDrop));
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge + _geometryOptions.RidgeR, fHalfWidthOfGeom - fRightDrop));
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge + _geometryOptions.RidgeR / 2.0F, fHalfWidthOfGeom - fRightHalfDrop));
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge - _geometryOptions.RidgeL / 2.0F, fHalfWidthOfGeom - fRightHalfDrop));
                    }
                    else if (_geometryOptions.RidgeL > fOneInchTolerance && _geometryOptions.RidgeR < fOneInchTolerance)
                    {
                        // Mirror case: only the left ridge is present, and every height comes from
                        // the left side's drops.
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge - _geometryOptions.RidgeL, fHalfWidthOfGeom - fLeftDrop));
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge + _geometryOptions.RidgeR, fHalfWidthOfGeom - fLeftDrop));
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge + _geometryOptions.RidgeR / 2.0F, fHalfWidthOfGeom - fLeftHalfDrop));
                        trussProfilePoly.Add(new Point2D(_maxEaveRidge - _geometryOptions.RidgeL / 2.0F, fHalfWidthOfGeom - fLeftHalfDrop));
                    }
                }

                // The finished outline is closed by AddPolygon and drawn with the 3-pixel red pen.
                topEnvelopePath = new GraphicsPath();
                topEnvelopePath.AddPolygon(trussProfilePoly.Select(pt => new PointF(pt.X, pt.Y)).ToArray());
                imageGraphics.Add(new ImagePoly(brushForWords, poly1Pen, topEnvelopePath));
            }

            // mmmmmmmmmmmmmmmmmmmmmmmm start of ridge and top ridge labels
            poly1Pen.Width = 2.0F;
            // The same pen is thinned to 2 and set solid for the ridge dimension lines.
            poly1Pen.DashStyle = DashStyle.Solid;

            if (_geometryOptions.RidgeL > fOneInchTolerance)
            {
                topEnvelopePath = new GraphicsPath();
                // Left ridge dimension line at y fHalfWidthOfGeom + 50, from the left ridge end to
                // the ridge x.
                topEnvelopePath.AddLine(
                        new PointF(_maxEaveRidge - _geometryOptions.RidgeL, fHalfWidthOfGeom + 50.0F),
                        new PointF(_maxEaveRidge, fHalfWidthOfGeom + 50.0F));

                imageGraphics.Add(new ImagePoly(brushForWords, poly1Pen, topEnvelopePath));

                // put up a RL label in the middle

                float rlx, rly;
                // For the RL word x, a RidgeL of at least half the ridge x puts the word 0.6 ×
                // RidgeL left of the ridge; otherwise 0.6 × the ridge x is used. RidgeL 60 with
                // ridge x 120 passes (60 ≥ 60) and gives floor(120 − 36) = 84.
                if (_geometryOptions.RidgeL >= (0.5 * _maxEaveRidge))
                    rlx = (float)Math.Floor(_maxEaveRidge - 0.6F * _geometryOptions.RidgeL); // semi-hide on the right
                else
                    rlx = (float)Math.Floor(_maxEaveRidge - 0.6F * _maxEaveRidge); // semi-hide on the right

                // rly is the x coordinate of the number label, and its cutoff is 0.6 of the ridge
                // x. With RidgeL 60 and ridge x 120, 60 < 72, so floor(120 − 108) = 12.
                if (_geometryOptions.RidgeL >= 0.6 * _maxEaveRidge)
                    rly = (float)Math.Floor(_maxEaveRidge - 0.9F * _geometryOptions.RidgeL); // semi-hide on the right
                else
                    rly = (float)Math.Floor(_maxEaveRidge - 0.9F * _maxEaveRidge); // semi-hide on the right

                // The word and the number sit at fAreaHeight + 65 and + 50, independent of the
                // dimension line's own y.
                ImageText imageRLTextLabel = new ImageText(
                    brushForWords,
                    "RL",
                    new Point((int)(rlx), (int)fAreaHeight + 65),
                    new Font("Verdana", 12));

                imageGraphics.Add(imageRLTextLabel);

                /* number side */
                Distance rlLeftDistance = new Distance(_geometryOptions.RidgeL, 0.0F, (float)(Constants.Length.Inch * 12 * 100));

                ImageText imageRLNumberTextLabel = new ImageText(
                    brushForWords,
                    rlLeftDistance.ConvertFromInternalToDisplay(rlLeftDistance.Value),
                    new Point((int)(rly), (int)fAreaHeight + 50),
                    new Font("Verdana", 10));

                imageGraphics.Add(imageRLNumberTextLabel);
            }

            if (_geometryOptions.RidgeR > fOneInchTolerance)
            {
                topEnvelopePath = new GraphicsPath();
                // Right ridge dimension line, from the ridge x to the right ridge end at the same
                // y as the left one.
                topEnvelopePath.AddLine(
                        new PointF(_maxEaveRidge, fHalfWidthOfGeom + 50.0F),
                        new PointF(_maxEaveRidge + _geometryOptions.RidgeR, fHalfWidthOfGeom + 50.0F));
                
                imageGraphics.Add(new ImagePoly(brushForWords, poly1Pen, topEnvelopePath));
               
                float rrx, rry;

                // Both right-side positions use the same 0.6 cutoff. RidgeR 80 with ridge x 120
                // passes (80 ≥ 72), giving word x 152 and number x floor(120 + 16) = 136.
                if (_geometryOptions.RidgeR >= 0.6F * _maxEaveRidge)
                    rrx = (float)Math.Floor(_maxEaveRidge + 0.4F * _geometryOptions.RidgeR); // semi-hide on the right
                else
                    rrx = (float)Math.Floor(_maxEaveRidge + 0.4F * _maxEaveRidge); // semi-hide on the right

                if (_geometryOptions.RidgeR >= 0.6F * _maxEaveRidge)
                    rry = (float)Math.Floor(_maxEaveRidge + 0.2F * _geometryOptions.RidgeR); // semi-hide on the left
                else
                    rry = (float)Math.Floor(_maxEaveRidge + 0.2F * _maxEaveRidge); // semi-hide on the left

                ImageText imageRRTextLabel = new ImageText(
                    brushForWords,
                    "RR",
                    new Point((int)rrx, (int)fAreaHeight + 65),
                    new Font("Verdana", 12));

                imageGraphics.Add(imageRRTextLabel);

                /* number side */
                Distance rrLeftDistance = new Distance(_geometryOptions.RidgeR, 0.0F, (float)(Constants.Length.Inch * 12 * 100));

                ImageText imageRRNumberTextLabel = new ImageText(
                    brushForWords,
                    rrLeftDistance.ConvertFromInternalToDisplay(rrLeftDistance.Value),
                    new Point((int)rry, (int)fAreaHeight + 50),
                    new Font("Verdana", 10));

                imageGraphics.Add(imageRRNumberTextLabel);
            }
            // mmmmmmmmmmmmmmmmmmmmmmmmm end of ridge labels

            // eave lengths labeled
            poly1Pen = new Pen(Color.Red);
            // A fresh red pen at default width draws the eave arrows and pitch labels.
            brushForWords = new SolidBrush(Color.Red);
            if (_geometryOptions.EaveRidgeL > fOneInchTolerance)
            {
                Polygon2D ERLArrowPoly = new Polygon2D();

                // Small triangle 10 to 30 units in from the left eave end, spanning fAreaHeight +
                // 30 to + 40.
                ERLArrowPoly.Add(new Point2D(_maxEaveRidge - _geometryOptions.EaveRidgeL + 10, fAreaHeight + 30));
                ERLArrowPoly.Add(new Point2D(_maxEaveRidge - _geometryOptions.EaveRidgeL + 30, fAreaHeight + 40));
                ERLArrowPoly.Add(new Point2D(_maxEaveRidge - _geometryOptions.EaveRidgeL + 10, fAreaHeight + 40));

                GraphicsPath ERLArrowPath = new GraphicsPath();
                ERLArrowPath.AddPolygon(ERLArrowPoly.Select(p => new PointF(p.X, p.Y)).ToArray());
                imageGraphics.Add(new ImagePoly(brushForWords, poly1Pen, ERLArrowPath));


                // Pitch as rise per 12: 12 × tan(SlopeL) is truncated toward zero by the int cast,
                // so a tangent of 0.55 gives 6.6 and shows "SL: 6/12". No Abs is applied on this
                // side.
                float fSlopeDisp = 12.0F * (float)Math.Tan(_geometryOptions.SlopeL);
                int iSlopeDisp = (int)fSlopeDisp;

                string sp = "SL: " + iSlopeDisp.ToString() + "/12";

                // fEaveHeight is used as an x offset: the label starts EaveRidgeL or half the
                // ridge x left of the ridge, whichever is larger. EaveRidgeL 120 with ridge x 120
                // puts it at x 0.
                float fEaveHeight = (_geometryOptions.EaveRidgeL >= 0.5F * _maxEaveRidge ? _geometryOptions.EaveRidgeL : 0.5F * _maxEaveRidge);
                Point ERLArrowPoint = new Point((int)(_maxEaveRidge - fEaveHeight), (int)fAreaHeight);

                ImageText imagePitchTextLabel = new ImageText(
                    brushForWords,
                    sp,
                    ERLArrowPoint,
                    new Font("Verdana", 10));

                imageGraphics.Add(imagePitchTextLabel);
            }

            if (_geometryOptions.EaveRidgeR > fOneInchTolerance)
            {
                Polygon2D ERRArrowPoly = new Polygon2D();
                // Mirror triangle 10 to 30 units in from the right eave end, at the same heights
                // as the left arrow.
                ERRArrowPoly.Add(new Point2D(_maxEaveRidge + _geometryOptions.EaveRidgeR - 10, fAreaHeight + 30));
                ERRArrowPoly.Add(new Point2D(_maxEaveRidge + _geometryOptions.EaveRidgeR - 10, fAreaHeight + 40));
                ERRArrowPoly.Add(new Point2D(_maxEaveRidge + _geometryOptions.EaveRidgeR - 30, fAreaHeight + 40));

                GraphicsPath ERRArrowPath = new GraphicsPath();
                ERRArrowPath.AddPolygon(ERRArrowPoly.Select(p => new PointF(p.X, p.Y)).ToArray());
                imageGraphics.Add(new ImagePoly(brushForWords, poly1Pen, ERRArrowPath));


                // Right pitch label at 0.6 × EaveRidgeR right of the ridge, for example 120 + 48 =
                // 168 for EaveRidgeR 80, at y fAreaHeight.
                Point ERLArrowPoint = new Point((int)(_maxEaveRidge + 0.6F * _geometryOptions.EaveRidgeR), (int)fAreaHeight);
                // Abs makes a negative right slope show as a positive rise, so a tangent of −0.5
                // gives "SR: 6/12".
                int iSlopeDisp = (int)Math.Abs(12.0F * (float)Math.Tan(_geometryOptions.SlopeR));
                string sp = "SR: " + iSlopeDisp.ToString() + "/12";


                ImageText imagePitchTextLabel = new ImageText(
                    brushForWords,
                    sp,
                    ERLArrowPoint,
                    new Font("Verdana", 10));

                imageGraphics.Add(imagePitchTextLabel);
            }

            // Reached for every geometry that passed validation. The collection holds the
            // envelope, dimensions, optional centre line, optional profile, ridge labels and eave
            // labels, in that order.
            return imageGraphics;
        }

        #endregion
    }
}
