/*
 * Reads one frame's dimension data into the diagram's fields, options and main shape, so that
 * later drawing works from internal units. ReadDimInfo first builds the title text, then feeds
 * members and jointer plates to the main shape and processes polygons. It fixes the lower apex
 * before stacks and the shape definition are calculated. Non-plan diagrams then add posi struts,
 * rotation settings, outlines, analog data, bearings, jig points, joints and connections, while
 * plan diagrams add only joints reached by two of their members. Plates, plywood, annotations and
 * the title follow for every diagram, then bracing, dimensions, hangers, reductions, transforms
 * and slider joints for non-plan diagrams. Many _options flags are cleared along the way, so later
 * steps that read them see the changed values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using static LormeNix.Reporting.Utilities.MathHelper.Legacy;

namespace LormeNix.Reporting.FrameImageRenderer
{
    partial class Diagram : ILoggable
    {
        /// <summary>
        /// Fills the diagram from frameDimensionInfo in a single pass whose order matters. Geometry
        /// must be in _mainShape before stacks, the shape definition and extremities are computed,
        /// and those results drive joint, plate, rotation and title placement further down.
        /// _options is written to as well as read, so a flag cleared here, for example by the
        /// rotation step, also hides the later sections of this method that test it.
        /// </summary>
        private void ReadDimInfo(IFrameDimensionInfo frameDimensionInfo)
        {
            FrameOutputContext outputContext = _options.OutputContext;
            Vector2 unitsFactor = Units.CalculateScaleToInternalUnits(outputContext);
            // unitsFactor converts native coordinates to internal units, and reverseUnitsFactor
            // also multiplies by _reverseY. Shape geometry such as the apex, members, outlines,
            // braces and the attic room uses reverseUnitsFactor. Bearing origins, jig points,
            // plate points, annotation boxes and user dimension points use unitsFactor alone.
            Vector2 reverseUnitsFactor = unitsFactor * _reverseY;

            // Batch-cut labels are applied here only when panel info was read; non-plan diagrams
            // apply them again further down whether or not it was read.
            if (ReadPanelInfo(frameDimensionInfo))
            {
                _jobReference = frameDimensionInfo.JobReference;
                _trussReference = frameDimensionInfo.TrussReference;

                if (_options.UseBCLabel && _showMemberText)
                    _mainShape.ChangeToBatchCutLabels(_options.LargeBCLabel);
            }

            // trussAddendum stays empty unless weight is shown. It is appended to TrussInfo
            // annotations in the annotation loop, not to the title: with a WeightDesc of Wt and a
            // formatted weight W it reads ",Wt W".
            string trussAddendum = string.Empty;
            if (_options.ShowTrussWeight)
            {
                double weight = frameDimensionInfo.TrussWeight;
                string weightAsString = outputContext.FormatMeasurementValue(weight, MeasurementType.Weight, true, false, string.Empty);
                trussAddendum = string.Format(CultureInfo.CurrentUICulture, ",{0} {1}", _options.WeightDesc, weightAsString);
            }

            // Builds _trussDetail, the text that the title dimension places near the end of the
            // method; the version block below may replace it or extend it.
            if (_options.ShowTrussData)
            {
                int quantity = frameDimensionInfo.TrussQuantity;
                int plies = frameDimensionInfo.TrussPlies;
                string truss = frameDimensionInfo.TrussName;
                string plyStr = FrameRenderer.GetResourceString("FrameImage_Diagram_Ply");

                // Centres and bracing are converted to millimetres, so the 800 threshold below is
                // compared in millimetres and FormatDistance receives millimetre values.
                double centers = Units.NativeUnitsToMillimetres(outputContext, frameDimensionInfo.TrussCC);
                double bracing;
                // UseDesignPurlinSpacing picks TrussDBracing instead of TrussBracing as the
                // bracing spacing.
                if (_options.UseDesignPurlinSpacing)
                    bracing = Units.NativeUnitsToMillimetres(outputContext, frameDimensionInfo.TrussDBracing);
                else
                    bracing = Units.NativeUnitsToMillimetres(outputContext, frameDimensionInfo.TrussBracing);

                string bracingStr = Units.FormatDistance(outputContext, bracing);
                string centersStr = Units.FormatDistance(outputContext, centers);

                // The short title leaves out spacing and bracing, and the ply part appears only
                // for more than one ply. For example, quantity 3, one ply and the name T1 give "3
                // x T1".
                if (_options.ShortTitle == true)
                {
                    if (plies > 1)
                        _trussDetail = string.Format(CultureInfo.CurrentUICulture, "{0:D} x {1:D}-{2} {3}", quantity, plies, plyStr, truss);
                    else
                        _trussDetail = string.Format(CultureInfo.CurrentUICulture, "{0:D} x {1}", quantity, truss);
                }
                else
                {
                    // A bracing of zero or less drops the bracing text and brace type and keeps
                    // only the centres, e.g. "3 x T1 @ 600" when the centres format as 600.
                    if (bracing > 0.0)
                    {
                        string braceType;
                        // Spacings above 800 mm are called purlins in the title and all others
                        // battens.
                        if (bracing > 800)
                            braceType = FrameRenderer.GetResourceString("FrameImage_Diagram_Purlin");
                        else
                            braceType = FrameRenderer.GetResourceString("FrameImage_Diagram_Batten");

                        // For quantity 2, one ply, name T1, centres formatted as 600 and bracing
                        // as 900, the single-ply form gives "2 x T1 @ 600 900" followed by the
                        // brace word and "CC".
                        if (plies > 1)
                            _trussDetail = string.Format(CultureInfo.CurrentUICulture, "{0:D} x {1:D}-{2} {3} @ {4} {5} {6} CC", quantity, plies, plyStr, truss, centersStr, bracingStr, braceType);
                        else
                            _trussDetail = string.Format(CultureInfo.CurrentUICulture, "{0:D} x {1} @ {2} {3} {4} CC", quantity, truss, centersStr, bracingStr, braceType);
                    }
                    else
                    {
                        if (plies > 1)
                            _trussDetail = string.Format(CultureInfo.CurrentUICulture, "{0:D} x {1:D}-{2} {3} @ {4}", quantity, plies, plyStr, truss, centersStr);
                        else
                            _trussDetail = string.Format(CultureInfo.CurrentUICulture, "{0:D} x {1} @ {2}", quantity, truss, centersStr);
                    }
                }

                if (_options.ShowExtendedPurlinInfo)
                {
                    List<string> extendedPurlinInfo = new List<string>();
                    // Without a format string no purlin lines are produced, so the title stays as
                    // built above.
                    if (!string.IsNullOrWhiteSpace(_options.ExtendedPurlinFormat))
                    {
                        // The token names are listed in the same order as the arguments passed to
                        // string.Format below: chord label, spacing, start and end.
                        string extendedPurlinFormat = ReplaceFormattingTokens(_options.ExtendedPurlinFormat, new string[] { "Chord", "Spacing", "Start", "End" });
                        // One line per purlin spacing, with each distance converted from native
                        // units for display.
                        foreach (IPurlinSpacing purlinSpacingInfo in frameDimensionInfo.PurlinSpacings)
                        {
                            string spacing = Units.FormatNativeDistance(outputContext, purlinSpacingInfo.Spacing);
                            string start = Units.FormatNativeDistance(outputContext, purlinSpacingInfo.Start);
                            string end = Units.FormatNativeDistance(outputContext, purlinSpacingInfo.End);
                            string info = string.Format(CultureInfo.CurrentUICulture, extendedPurlinFormat, purlinSpacingInfo.ChordLabel, spacing, start, end);
                            extendedPurlinInfo.Add(info);
                        }
                    }

                    if (extendedPurlinInfo.Count > 0)
                    {
                        // Each purlin line is placed under the title on a line of its own,
                        // prefixed by CRLF and a fixed indent.
                        StringBuilder trussDetailBuilder = new StringBuilder(_trussDetail);
                        foreach (string info in extendedPurlinInfo)
                        {
                            trussDetailBuilder.Append("\r\n       ");
                            trussDetailBuilder.Append(info);
                        }
                        _trussDetail = trussDetailBuilder.ToString();
                    }
                }
            }

            // An empty BuildVersion leaves _trussDetail untouched, even when version or compliance
            // output is requested.
            if ((_options.ShowTrussVersion == true || _options.ShowVersionCompliance == true))
            {
                string version = frameDimensionInfo.BuildVersion;
                if (!string.IsNullOrEmpty(version))
                {
                    if (_options.ShowVersionCompliance == true)
                    {
                        string compliance;
                        // compliance is filled from the frame's compliance version, but it is used
                        // only under the condition below.
                        LoadComplianceString(frameDimensionInfo.ComplianceVersion, out compliance);

                        // The compliance text replaces the title only when there is a compliance
                        // version.
                        if (frameDimensionInfo.ComplianceVersion != ComplianceVersionType.None)
                            _trussDetail = compliance;
                    }

                    // With only the version option set, the title becomes the engineering-version
                    // label plus the version. With both options set, the version is appended in
                    // brackets to _trussDetail, which holds the compliance text, or the earlier
                    // title when the compliance version is None.
                    if (_options.ShowTrussVersion == true)
                    {
                        if (_options.ShowVersionCompliance == false)
                            _trussDetail = FrameRenderer.GetResourceString("FrameImage_Diagram_EngineeringVersion") + " " + version;
                        else
                            _trussDetail = string.Format(CultureInfo.CurrentUICulture, "{0} ({1})", _trussDetail, version);
                    }
                }
            }

            // The apex is stored both here and on the main shape, and the lower apex found further
            // down is compared against it.
            _apex = frameDimensionInfo.Apex * reverseUnitsFactor;
            _isSymmetric = frameDimensionInfo.IsSymmetric;
            _jobReference = frameDimensionInfo.JobReference;
            _trussReference = frameDimensionInfo.TrussReference;
            _mainShape.Apex = _apex;

            // Two annotation dimensions at priority 0 collect top and bottom annotations. They are
            // added to the diagram only after the annotation loop.
            _topAnnotationDimension = CreateDimension(_options.DefaultDimension, DimensionOrientation.Top);
            _bottomAnnotationDimension = CreateDimension(_options.DefaultDimension, DimensionOrientation.Bottom);

            _topAnnotationDimension.Priority = 0;
            _bottomAnnotationDimension.Priority = 0;

            // Both stub flags are reset before reading, so a frame without stubs does not keep an
            // earlier frame's stub lines. Only initialised line equations are converted to
            // millimetres and flagged.
            _isLeftStubDefined = false;
            _isRightStubDefined = false;
            LineEquation2 leftLine = frameDimensionInfo.LeftStub;
            if (leftLine.IsInitialised == true)
            {
                _leftStubLine = Units.NativeUnitsToMillimetres(outputContext, leftLine);
                _isLeftStubDefined = true;
            }

            LineEquation2 rightLine = frameDimensionInfo.RightStub;
            if (rightLine.IsInitialised == true)
            {
                _rightStubLine = Units.NativeUnitsToMillimetres(outputContext, rightLine);
                _isRightStubDefined = true;
            }

            if (_options.ShowPartDescriptions == true)
                AddPartDescriptions();

            // When there is exactly one part name, no part is selected and empty parts draw
            // transparent, that single part is selected. This turns on the part filtering used
            // below for members, bearings, braces and plates.
            if (_partNames.Count == 1 && _showPartId <= 0 && _options.EmptyPartDisplayStyle == PenType.Transparent)
                _showPartId = _partNames[0].PartId;

            // isWoodTruss and isUltraspanTruss are set by ProcessPolygons, and isPosiTruss becomes
            // true once posi containers exist. Together they decide whether the truss is rotated.
            bool isWoodTruss = false;
            bool isPosiTruss = false;
            bool isUltraspanTruss = false;

            //Process data for Members AND Plates : both have points
            foreach (IMember member in frameDimensionInfo.Members)
            {
                //Plate first. NOTE that Jointer Plates are seen as a plate for our purpose here.
                if (member.MemberType == CutMemberType.Plate)
                {
                    // A plate member without points is skipped. Its joint is StartJoint when
                    // positive and EndJoint otherwise. The internal label joins label and grade
                    // with a colon, so W1 and G8 give W1:G8.
                    if (member.Points.Count > 0)
                    {
                        Vector2Collection scaledPoints = member.Points.ScaleTo(reverseUnitsFactor);
                        int jointId = member.StartJoint > 0 ? member.StartJoint : member.EndJoint;
                        Vector2 point0 = member.Points[0] * reverseUnitsFactor;
                        string externalLabel = member.ExternalLabel;
                        string internalLabel = member.InternalLabel + ":" + member.MaterialGrade;

                        Plate jointerPlate = new Plate(outputContext);
                        jointerPlate.UpdateIsJointerPlate(true);
                        jointerPlate.InitialisePlateInfo(externalLabel, internalLabel, jointId, false, point0, scaledPoints);
                        jointerPlate.UpdateExternalColour(_options.ExternalPlateColour);
                        jointerPlate.UpdateInternalColour(_options.InternalPlateColour);
                        jointerPlate.Source = member;
                        AddPlate(jointerPlate);
                    }
                }
                else
                {
                    // Each eliminator and stiffener bracing member type is dropped unless its own
                    // show option is set.
                    if (member.MemberType == CutMemberType.EliminatorMemberBracing && !_options.ShowEliminatorMemberBracing)
                        continue;

                    if (member.MemberType == CutMemberType.TStiffenerMemberBracing && !_options.ShowTStiffenerMemberBracing)
                        continue;

                    if (member.MemberType == CutMemberType.IStiffenerMemberBracing && !_options.ShowIStiffenerMemberBracing)
                        continue;

                    //----------------------------------------------------------------
                    //Added options to check for part and/or plan layer
                    //----------------------------------------------------------------
                    if (_showPartId == 0 || member.PartId == _showPartId)
                    {
                        //Member member is in the part we're interested in
                        if (IsPlanDiagram)
                        {
                            // _showPlanLayer is a 1-based index into _planLayers, and 0 means
                            // every layer. A member is kept when its internal label is in the
                            // selected layer.
                            if (_showPlanLayer == 0 || _planLayers[_showPlanLayer - 1].Contains(member.InternalLabel) == true)
                                AddMemberData(member, unitsFactor, reverseUnitsFactor);
                        }
                        else
                        {
                            AddMemberData(member, unitsFactor, reverseUnitsFactor);
                        }
                    }
                }
            }

            // ProcessPolygons runs after all members have been added and reports wood and
            // Ultraspan trusses through the two ref flags.
            ProcessPolygons(ref isWoodTruss, ref isUltraspanTruss);

            // When a part is shown on a truss that is not Ultraspan, wall annotations are switched
            // off in the options for the rest of the render.
            if ((isUltraspanTruss == false) && (_showPartId != 0))
                _options.ShowWallAnnotations = false;
            

            string dummyLabel;
            // Only the point outputs of TryFindPoint are used; the labels go to dummyLabel.
            _mainShape.TryFindPoint(out _lowerApex, out dummyLabel, TrussPoint.LowerApex, 0);

            Vector2 topLeftPoint;
            _mainShape.TryFindPoint(out topLeftPoint, out dummyLabel, TrussPoint.TopLeft, 0);

            // If the top-left point lies within 0.5 of the lower apex height, the lower apex is
            // moved sideways under the apex. For example, apex X 5000, lower apex (4200, 0) and
            // top-left Y 0.3 give a lower apex of (5000, 0).
            if (Tolerance.IsNearEqual(topLeftPoint.Y, _lowerApex.Y, 0.5))
                _lowerApex.X = _apex.X;

            _mainShape.LowerApex = _lowerApex;


            // Multi-part chords are converted only when several parts exist and no single part is
            // shown. This happens before stacks and the shape definition are calculated, so both
            // see the converted chords.
            if (_numberOfParts > 1 && _showPartId < 1 && _options.ConvertBCToCollar == true)
                _mainShape.ConvertMultiPartChords(_numberOfParts);

            // Stacks are calculated before the shape definition. The definition is read later by
            // the mono-slope rotation check and by the right-mono flip.
            _mainShape.CalculateStacks();
            _mainShape.CalculateShapeDefinition();

            IEnumerable<IJoint> jointsToUse = GetJointsToUse(frameDimensionInfo);

            // Build up the joints for plan diagrams
            if (IsPlanDiagram)
            {
                // A plan joint is added only when exactly two of its descriptions match the id of
                // a member in _members while the joint's member end at the same index is positive.
                // The inner search stops at the first match, so each description counts at most
                // once, and joints matched by one or three members are left out.
                foreach (IJoint framejoint in jointsToUse)
                {
                    int jointcount = 0;
                    for (int i = 0; i < framejoint.Descriptions.Count(); i++)
                    {
                        foreach (PolygonContainer poly in _members)
                        {
                            if (framejoint.Descriptions.ElementAt(i) == poly.Member.Id && framejoint.MemberEnds.ElementAt(i) > 0)
                            {
                                jointcount++;
                                break;
                            }
                        }
                    }
                    if (jointcount == 2)
                    {
                        _mainShape.AddJoint(framejoint);
                    }
                }
            }
            else
            {
                //Assuming this is a POSI diagram, then process it
                bool generateDummyData = false;

                // Each posi member becomes a container with posi material, points scaled by
                // reverseUnitsFactor, its labels, size, type, part and layer, its item colours and
                // the source member.
                foreach (IPosiMember posiMember in frameDimensionInfo.PosiMembers)
                {
                    PolygonContainer posiPolygonContainer = new PolygonContainer();
                    posiPolygonContainer.Member.Material = OutputMaterialType.Posi;
                    posiPolygonContainer.Member.InitialisePoints(posiMember.Points.ScaleTo(reverseUnitsFactor), posiMember.End0Points);
                    posiPolygonContainer.Member.InitialiseData(unitsFactor.X, posiMember.InternalLabel, string.Empty, posiMember.Size, posiMember.ExternalLabel,
                                                posiMember.MemberType, posiMember.PartId, posiMember.Layer);

                    posiPolygonContainer.Member.InitialiseItemColours(posiMember as IColouredItem, _options);

                    posiPolygonContainer.Member.Source = posiMember;
                    posiPolygonContainer.IsPretend = generateDummyData;

                    _posiMembers.Add(posiPolygonContainer);                    
                } //--End of member loop

                // The colour pass covers every container in _posiMembers, so isPosiTruss is true
                // whenever that list is not empty.
                foreach(PolygonContainer container in _posiMembers)
                {
                    isPosiTruss = true;
                    if (generateDummyData)
                    {
                        //We need to force this polygon to be in the joist area
                        container.Member.LineColour = _options.HiddenMemberColour;
                        container.Member.FillColour = _options.HiddenMemberColour;

                        _mainShape.AddPretendPosiPolygon(container.Member);
                    }
                    else
                    {
                        container.Member.LineColour = _options.PosiOutlineColour;

                        // useStrut decides whether the polygon is added to the main shape; the
                        // container stays in _posiMembers either way.
                        bool useStrut = false;
                        if (container.Member.LayerId == 1) //Near Side Posi Posts are denoted by layer 1, 
                        {
                            container.Member.FillColour = _options.NearPosiColour;
                            useStrut = _options.ShowNearSidePosiStruts;

                        }
                        else if (container.Member.LayerId == -1)//Far Side Posi Posts are denoted by layer -1
                        {
                            container.Member.FillColour = _options.FarPosiColour;
                            useStrut = _options.ShowFarSidePosiStruts;

                            if (_options.UseDottedLineForFarPosiStruts == true)
                                container.Member.DrawStyle = PenType.Dashed;
                            else
                                container.Member.DrawStyle = PenType.Solid;
                        }
                        else //Memembers not in folder will have layer id 0, so assign based on show near/far sides as default.
                        {
                            // For layer 0 the strut is drawn if either side is shown. Hatch fill
                            // takes the web colour first, and exactly one side shown picks that
                            // side's colour. When both sides or neither are shown, the web colour
                            // is used too.
                            useStrut = _options.ShowNearSidePosiStruts || _options.ShowFarSidePosiStruts;

                            if (_options.HatchFillMatchingPosiStruts == true)
                            {
                                container.Member.FillColour = _options.PosiWebColour;
                            }
                            else if (_options.ShowNearSidePosiStruts == true && _options.ShowFarSidePosiStruts == false)
                            {
                                container.Member.FillColour = _options.NearPosiColour;
                            }
                            else if (_options.ShowNearSidePosiStruts == false && _options.ShowFarSidePosiStruts == true)
                            {
                                container.Member.FillColour = _options.FarPosiColour;
                            }
                            else
                            {
                                container.Member.FillColour = _options.PosiWebColour;
                            }
                        }

                        if (useStrut)
                            _mainShape.AddPosiPolygon(container.Member);
                    }

                    // _numberOfParts is raised to the highest posi part id seen.
                    if (container.Member.PartId > _numberOfParts)
                        _numberOfParts = container.Member.PartId;
                }

                bool addPosiLabel = false;
                if ((_posiMembers.Count > 0) & (addPosiLabel == true))
                {
                    if ((_options.ShowNearSidePosiStruts == true && _options.ShowFarSidePosiStruts == false) ||
                        (_options.ShowNearSidePosiStruts == false && _options.ShowFarSidePosiStruts == true))
                    {
                        Annotation posiAnnotation = new Annotation();
                        double top = _mainShape.FindExtremity(ExtremityType.Topmost).Y;
                        double left = _mainShape.FindExtremity(ExtremityType.Leftmost).X;
                        string side;
                        if (_options.ShowNearSidePosiStruts == true)
                            side = FrameRenderer.GetResourceString("FrameImage_Diagram_NearSide");
                        else
                            side = FrameRenderer.GetResourceString("FrameImage_Diagram_FarSide");

                        posiAnnotation.InitialiseData(AnnotationType.GenericText, left, left, top, top, side, _options.AnnotationColour, _options.AnnotationFontSize, _options.SummaryTextGap);
                        posiAnnotation.UpdateTextAlign(0x000a);
                        AddTopAnnotation(posiAnnotation);
                    }
                }

                // A flipped truss is drawn rotated and mirrored. The options cleared here hide
                // title, annotations, hangers, reductions, summaries, notes and scab connections
                // for every later check of those flags.
                if(frameDimensionInfo.TrussFlipTrs && _options.AllowFlippedTruss)
                {
                    _isRotated = true;
                    _rotationStyle = RotationStyle.RotateAndMirror;

                    _options.ShowTrussData = false;
                    _options.ShowTrussVersion = false;
                    _options.ShowVersionCompliance = false;
                    _options.ShowBigPhysicalBearings = false;
                    _options.ShowAnnotations = false;
                    _options.ShowTankAnnotation = false;
                    _options.ShowTankAnnotationExtra = false;
                    _options.ShowTankAnnotationText = false;
                    _options.ShowLeaderLineAnnotations = false;
                    _options.ShowHangers = false;
                    _options.ShowMemberReductions = false;
                    _options.ShowShapeFileDimensions = false;
                    _options.ShowMaterialSummary = false;
                    _options.ShowPlateSummary = false;
                    _options.ShowUSPPlateSummary = false;
                    _options.DisplayDrawingNotes = false;
                    _options.ShowScabConnections = false;
                }

                // Because && binds tighter than ||, this reads as (wood rotation on, wood truss,
                // no posi members) or (posi rotation on and posi members present).
                bool rotateTruss = (_options.RotateWoodTruss && isWoodTruss && isPosiTruss == false) || _options.RotatePosiTruss && isPosiTruss;
                if (rotateTruss == true)
                {
                    // _rotationAngle first takes the frame's angle and is replaced by
                    // CalculateRotationAngle only when rotation is used.
                    _rotationStatus = frameDimensionInfo.TrussRStatus;
                    _rotationAngle = frameDimensionInfo.TrussRAngle;
                    bool useRotation = false;
                    double angle = 0.0;

                    // RotateToAngle uses the frame angle directly. RotateToFlatChord computes the
                    // negated truss angle but rotates only left or right mono shapes; a truss
                    // angle of 15 gives -15 for a mono and no rotation for other shapes. Any other
                    // status leaves useRotation false.
                    if (_rotationStatus == TrussRotationStatus.RotateToAngle)
                    {
                        useRotation = true;
                        angle = _rotationAngle;
                    }
                    else if (_rotationStatus == TrussRotationStatus.RotateToFlatChord)
                    {
                        if (_mainShape.ShapeDefinition == ShapeDefinition.RightMono
                            || _mainShape.ShapeDefinition == ShapeDefinition.LeftMono)
                        {
                            useRotation = true;

                        }
                        angle = -1.0 * _mainShape.TrussAngle;
                    }

                    // The style comes from the wood options when wood rotation is on and there are
                    // no posi members; otherwise it comes from the posi options.
                    if (useRotation)
                    {
                        _isRotated = true;

                        if (_options.RotateWoodTruss && isPosiTruss == false)
                            _rotationStyle = _options.WoodRotationStyle;
                        else
                            _rotationStyle = _options.PosiRotationStyle;

                        _rotationAngle = CalculateRotationAngle(angle);

                        // These flags are cleared before the title and bracing sections below read
                        // them, so a rotated truss gets no title or bracing. Big bearings are also
                        // dropped in the bearing loop.
                        _options.ShowTrussData = false;
                        _options.ShowTrussVersion = false;
                        _options.ShowVersionCompliance = false;
                        _options.ShowWebBracing = false;
                        _options.ShowPurlins = false;
                        _options.ShowTBrace = false;
                        _options.ShowTCBracing = false;
                        _options.ShowBCBracing = false;
                        _options.ShowChevronBracing = false;
                        _options.ShowRafterBracing = false;
                        _options.ShowPhysicalBearings = false;
                        _options.ShowBigPhysicalBearings = false;
                        _options.ShowAnnotations = false;
                        _options.ShowWallAnnotations = false;
                        _options.ShowTankAnnotation = false;
                        _options.ShowTankAnnotationExtra = false;
                        _options.ShowTankAnnotationText = false;
                        _options.ShowLeaderLineAnnotations = false;
                        _options.ShowHangers = false;
                        _options.ShowMemberReductions = false;
                        _options.ShowShapeFileDimensions = false;
                        _options.ShowMaterialSummary = false;
                        _options.ShowPlateSummary = false;
                        _options.ShowUSPPlateSummary = false;
                        _options.DisplayDrawingNotes = false;
                        _options.ShowScabConnections = false;
                        _options.ShowMomentConnections = false;
                        _options.ShowNailConnections = false;
                    }
                }

                // Batch-cut labels are applied again for every non-plan diagram, after the posi
                // polygons have been added.
                if (_options.UseBCLabel && _showMemberText)
                    _mainShape.ChangeToBatchCutLabels(_options.LargeBCLabel);


                // Null outlines are skipped, and the rest are added as segments with both ends
                // scaled.
                foreach (IOutline outline in frameDimensionInfo.Outlines)
                {
                    if (outline != null)
                    {
                        Vector2 startPos = outline.StartPosition * reverseUnitsFactor;
                        Vector2 endPos = outline.EndPosition * reverseUnitsFactor;
                        _mainShape.AddOutlineSegment(outline, startPos, endPos);
                    }
                }

                // Analog members, nodes, bearings, fixities and members are passed to _analog as
                // read, and only when ShowAnalog is set.
                if (_options.ShowAnalog)
                {
                    foreach (IAnalogMember analogMember in frameDimensionInfo.AnalogMembers)
                        _analog.AddAnalogMember(analogMember);
                    foreach (IPWAnalogNode pwanalogNode in frameDimensionInfo.PWAnalogNodes)
                        _analog.AddPWAnalogNode(pwanalogNode);
                    foreach (IAnalogBearing analogBearing in frameDimensionInfo.Bearings)
                        _analog.AddAnalogBearing(analogBearing);
                    foreach (IAnalogFixity analogfixity in frameDimensionInfo.AnalogFixities)
                        _analog.AddAnalogFixity(analogfixity);
                    foreach (IPWAnalogMember pwanalogmember in frameDimensionInfo.PWAnalogMembers)
                        _analog.AddPWAnalogMember(pwanalogmember);
                }

                // refId counts every physical bearing, invisible ones included, so a bearing's
                // RefId is its 1-based position in the frame's list.
                int refId = 0;
                foreach (IPhysicalBearing physicalBearing in frameDimensionInfo.PhysicalBearings)
                {
                    refId++;
                    if (physicalBearing.Symbol == BearingSymbol.Invisible)
                        continue;

                    Vector2 point;
                    double halfSize;

                    // The origin is scaled by unitsFactor without _reverseY, and halfSize is the
                    // largest diameter in millimetres. With a part shown, a member must be found
                    // within halfSize plus 1 of the origin; a diameter of 90 searches within 91.
                    Rectangle rect = physicalBearing.Bounds;
                    point = rect.Origin * unitsFactor;
                    halfSize = Units.NativeUnitsToMillimetres(outputContext, physicalBearing.MaxDiameter);

                    //Here we need to search for a member at point 'point + halfSize', where 'halfSize' defines the extent of the physical bearing

                    if (_showPartId == 0 || _mainShape.CanLocateMember(point, halfSize + 1.0, true) == true)
                    {
                        bool useBearing = true;
                        // Big bearings are dropped while ShowBigPhysicalBearings is off, which the
                        // flip and rotation steps above also cause.
                        bool isBigBearing = ApplyBearingIsBigAdjustment(physicalBearing);
                        if (isBigBearing == true && _options.ShowBigPhysicalBearings == false)
                            useBearing = false;

                        if (useBearing)
                        {
                            //We found it!
                            Bearing bearing = new Bearing();
                            bearing.RefId = refId;
                            bearing.UpdateBearingInfo(physicalBearing, unitsFactor, isBigBearing);
                            bearing.ExternalColour = _options.ExternalBearingColour;
                            bearing.InternalColour = _options.InternalBearingColour;
                            bearing.BigBearingInnerStyle = _options.BigBearingInnerStyle;
                            AddBearing(bearing);
                            // Only bearings tied to a joint (JointId zero or more) get a bearing
                            // polygon on the main shape. Among those, only the bearing-and-hanger
                            // symbol adds a grey hanger at the bearing centre.
                            if (bearing.JointId >= 0)
                            {
                                _mainShape.AddBearingPolygon(bearing.JointId, bearing.BoundingRectangle);
                                if (bearing.BearingSymbol == BearingSymbol.BearingAndHanger)
                                {
                                    string hangerText = FrameRenderer.GetResourceString("FrameImage_Diagram_HangerSymbol");
                                    _hangerData.AddHanger(new Colour(128, 128, 128), true, hangerText, hangerText, bearing.CentreCoordinate, bearing.JointId, 1, _options);
                                }
                            }
                        }
                    }
                }

                // Every jig point is added with the configured dot size, symbol and colours, with
                // no part or plan filtering.
                foreach (IJigPoint jigPoint in frameDimensionInfo.JigPoints)
                {
                    Jig jig = new Jig();
                    jig.InitialiseData(jigPoint, _options.JigDotSize, unitsFactor, _options.JigPointSymbol);
                    jig.ExternalColour = _options.ExternalJigPointColour;
                    jig.InternalColour = _options.InternalJigPointColour;
                    AddJigPoint(jig);
                }


                //Experimental with using IJigExtraData interface with IFrameDimensionInfo class to test for jig reference existance
                IJigExtraData jigExtraData = frameDimensionInfo as IJigExtraData;
                // When the frame data does not implement IJigExtraData, the jig reference point
                // option is cleared. Otherwise the reference point is scaled onto the main shape
                // and the extra data is flagged as supported.
                if (jigExtraData == null)
                {
                    _options.ShowJigReferencePoint = false;
                }
                else
                {
                    _isJigExtraDataSupported = true;

                    _mainShape.JigReference = jigExtraData.JigReferencePoint * reverseUnitsFactor;
                    _mainShape.JigReferencePointSize = _options.JigReferencePointSize;
                }

                // A jig table is built only when the data implements IFrameTableInfo and supplies
                // a table.
                IFrameTableInfo info = frameDimensionInfo as IFrameTableInfo;
                if (info != null)
                {
                    if (info.JigTable != null)
                        _jigTable = new JigTable(info.JigTable, reverseUnitsFactor);
                }

                //Experiment, add joints reported from BCAD
                foreach (IJoint joint in jointsToUse)
                {
                    // For non-plan diagrams every joint from GetJointsToUse is added, without the
                    // two-member check used for plan diagrams.
                    _mainShape.AddJoint(joint);
                }

                {
                    // One colour set is built once and shared by all moment connections. Each nail
                    // cluster gets its text size, colours and unitsFactor individually.
                    MomentConnectionColours momentConnectionColours = new MomentConnectionColours(_options.ScabNailColour, _options.ScabBoltColour, _options.ScabNutColour, _options.ScabWasherColour, _options.ScabConnectorCentroidColour, _options.ScabScrewColour, _options.ScabToothPlateColour);
                    foreach (IMomentConnection momentConnection in frameDimensionInfo.MomentConnections)
                    {
                        _mainShape.AddMomentConnection(momentConnection, momentConnectionColours);
                    }

                    foreach (INailCluster nailCluster in frameDimensionInfo.NailClusters)
                    {
                        NailCluster cluster = new NailCluster(nailCluster, _options.NailConnectionTextSize, _options.NailClusterOutlineColour, _options.NailClusterColour, unitsFactor);
                        _mainShape.AddNailCluster(cluster);
                    }
                }
            }

            // Extremities are taken once the main shape holds its members and joints. With a part
            // shown, they bound the X range that a plate must touch.
            double leftmostX = _mainShape.FindExtremity(ExtremityType.Leftmost).X;
            double rightmostX = _mainShape.FindExtremity(ExtremityType.Rightmost).X;

            IDesignInfoAnalog analogDesignInfo = frameDimensionInfo.AnalogDesignInfo;
            // When the analog data has no splice board name, the fixed name LAU22 is used. Plates
            // whose first three type characters begin this name are treated as spliced boards.
            string standardName = analogDesignInfo == null ? string.Empty : analogDesignInfo.SpliceBoardName;
            if (string.IsNullOrEmpty(standardName))
                standardName = "LAU22";

            string splceBoardName = standardName;

            //Add plates after calculating memberstacks
            foreach (IPlate plate in frameDimensionInfo.Plates)
            {
                //We have to skip plates under the joints that are not included in plan diagram
                Joint matchedJoint = null;
                // In plan diagrams a plate is kept only when its joint exists in the main shape.
                // That joint is kept for the depth step below, so matchedJoint is never null
                // there.
                if (IsPlanDiagram == true)
                {
                    foreach (Joint candidateFulJoint in _mainShape.Joints)
                    {
                        if (plate.JointId == candidateFulJoint.Id)
                        {
                            matchedJoint = candidateFulJoint;
                            break;
                        }
                    }

                    if (matchedJoint == null) //Found no match!
                        continue;
                }


                bool addedPlate = false;
                // With a part shown, a plate qualifies when any of its scaled points lies between
                // the leftmost and rightmost X inclusive and its joint belongs to the shown part.
                // With no part shown, every plate passes.
                if (_showPartId != 0)
                {
                    bool matchedPartOnX = false;
                    foreach (Vector2 defaultPlatePoint in plate.Points)
                    {
                        Vector2 point = defaultPlatePoint * unitsFactor;
                        if (point.X <= rightmostX && point.X >= leftmostX)
                        {
                            matchedPartOnX = true;
                            break;
                        }
                    }

                    addedPlate = matchedPartOnX;
                }

                if (_showPartId == 0 || (addedPlate && _mainShape.IsJointPart(plate.JointId, _showPartId)))
                {
                    Plate newPlate = new Plate(outputContext);
                    newPlate.InitialisePlateInfo(plate);
                    // IsInverted depends on the plate's joint and on the plate's own angle as
                    // returned by FindAngle.
                    newPlate.IsInverted = _mainShape.IsPlateInverted(plate.JointId, newPlate.FindAngle());
                    newPlate.UpdateExternalColour(_options.ExternalPlateColour, _options.NonStructuralExternalPlateColour);
                    newPlate.UpdateInternalColour(_options.InternalPlateColour, _options.NonStructuralInternalPlateColour);
                    newPlate.UpdateHighlightColours(_options.ExternalPlateHighlightColour, _options.InternalPlateHighlightColour);
                    newPlate.UpdateHighestCSIShearLineColour(_options.HighestCSIShearLineColour);

                    newPlate.InitialiseItemColours(plate as IColouredItem, _options);

                    bool isBoard = false;
                    // The first three characters of the plate type are compared with the start of
                    // the splice board name, so a type beginning LAU matches LAU22. A match fills
                    // BoardInfo from the frame data and the joint's angle and marks the plate as a
                    // board.
                    if (string.IsNullOrEmpty(plate.Type) == false)
                    {
                        string plateTypeNoLength = plate.Type.Substring(0, 3);                      
                        if (splceBoardName.StartsWith(plateTypeNoLength))
                        {
                            BoardInfo splicedBoardInfo = new BoardInfo();

                            CalculateParametersOfSplBoard(frameDimensionInfo, out splicedBoardInfo.EndDistance, out splicedBoardInfo.DistanceX, out splicedBoardInfo.DistanceY,
                                                        out splicedBoardInfo.Thickness, out splicedBoardInfo.Stiffness, out splicedBoardInfo.NumberOfColumns);
                            splicedBoardInfo.SpliceAngle = _mainShape.FindJointAngle(plate.JointId);

                            isBoard = true;
                            newPlate.UpdateBoardInfo(splicedBoardInfo);
                        }
                    }
                    newPlate.IsBoard = isBoard;
                    newPlate.PlateJointId = plate.PlateJoint;

                    //Get the depth for plan diagrams
                    if (IsPlanDiagram == true)
                    {
                        // Plan plates sit at the negated middle depth of the first focused member:
                        // ZOffset 10 and ZDepth 35 give -10 - 17.5 = -27.5. When no members are
                        // found for the plan focus, double.MinValue is used.
                        double zCoordinate;
                        Member member0, member1;
                        if (matchedJoint.TryFindPlanMembers(_outputSelection.PlanFocus, out member0, out member1))
                            zCoordinate = -member0.ZOffset - (member0.ZDepth / 2.0);
                        else
                            zCoordinate = double.MinValue;

                        newPlate.ConvertToPlanPlate(zCoordinate);
                    }

                    AddPlate(newPlate);
                }
            }


            // Each sheet is initialised from the frame data and styled from the options before it
            // is added.
            foreach (IPlywood plywood in frameDimensionInfo.Plywood)
            {
                Rectangle sheetRectangle = plywood.Rectangle;
                sheetRectangle.Scale(reverseUnitsFactor.X, reverseUnitsFactor.Y);

                Plywood newPlywood = new Plywood(_options.OutputContext);
                newPlywood.InitialiseData(plywood, unitsFactor);
                newPlywood.InitialiseNoteFlags(_options.ShowPlywoodLocation, _options.ShowPlywoodWidth, _options.ShowPlywoodDesc);
                newPlywood.LineColour = _options.PlywoodColour;
                newPlywood.TextSize = _options.PlywoodTextSize;
                newPlywood.ShowLabel = _options.ShowPlywoodLabels;
                newPlywood.BoxLabel = _options.BoxPlywoodLabels;
                newPlywood.ShowLabelOpaque = _options.ShowPlywoodLabelsOpaque;
                newPlywood.SheathingOutputStyle = _options.PlywoodOutputStyle;
                newPlywood.NearSheetPenType = _options.NearSheetLineStyle;
                newPlywood.FarSheetPenType = _options.FarSheetLineStyle;
                newPlywood.ShowOrientation = _options.ShowPlywoodOrientation;

                // The label set is created on first use and then shared by every sheet, so
                // CheckIfDuplicateLabel can compare each sheet against labels already seen.
                if (_options.ShowPlywoodLabels == true && _options.HideDuplicatePlywoodLabels == true)
                {
                    if (_outputPlywoodLabels == null)
                    {
                        _outputPlywoodLabels = new HashSet<string>();
                    }

                    newPlywood.CheckIfDuplicateLabel(_outputPlywoodLabels);
                }

                // Horizontal and vertical points are generated only for sheathing while sheets are
                // shown, one call for each enabled view.
                if (_options.ShowPlywoodSheet == true && newPlywood.IsSheathing == true)
                {
                    if (_options.ShowHorizontalView == true)
                        newPlywood.GenerateHorizontalPoints();
                    if (_options.ShowVerticalView == true)
                        newPlywood.GenerateVerticalPoints();
                }

                AddPlywood(newPlywood);
            }

            // Sheets are processed after all have been added. The note comes from the first sheet
            // only and goes into the auto notes.
            if (_plywoodSheets.Count > 0 && _options.ShowPlywoodSheet == true)
            {
                ProcessPlywood();

                string plywoodNote;
                if (_plywoodSheets[0].TryGetPlywoodNote(out plywoodNote))
                {
                    _autoNotes.Add(plywoodNote);
                }
            }

            // Counts per annotation type give each annotation a reference id unique within its
            // type. The same dictionary is reused for elevation texts in the user dimension
            // section.
            SortedDictionary<AnnotationType, int> numberOfAnnotationsPerType = new SortedDictionary<AnnotationType, int>();
            foreach (IAnnotation userAnnotation in frameDimensionInfo.Annotations)
            {
                int refId = Log.GenerateUniqueRef<AnnotationType>(userAnnotation.Type, numberOfAnnotationsPerType);

                string annotationText = userAnnotation.Text;
                double textSize = userAnnotation.TextSize;
                AnnotationType type = userAnnotation.Type;

                Vector2 topLeft = new Vector2(userAnnotation.Left, userAnnotation.Top) * unitsFactor;
                Vector2 bottomRight = new Vector2(userAnnotation.Right, userAnnotation.Bottom) * unitsFactor;

                // A text size of 0 falls back to the default annotation font size when that size
                // is positive.
                if (textSize == 0.0 && _options.AnnotationFontSize > 0.0)
                    textSize = _options.AnnotationFontSize;

                // The weight addendum built at the start is appended only to TrussInfo text.
                if (type == AnnotationType.TrussInfo && _options.ShowTrussWeight == true)
                {
                    annotationText += trussAddendum;
                }

                // Pool and QC annotations lose their text when tank text is hidden. A pool
                // annotation left empty then skips the auto-note step and falls through to the
                // ordinary annotation at the end.
                if (type == AnnotationType.SwimmingPool || type == AnnotationType.TrussQC)
                {
                    if(_options.ShowTankAnnotationText == false)
                    {
                        annotationText = string.Empty;
                    }
                }

                //Repair for Plan plywood where we have to hide ply annotations
                if (type == AnnotationType.TrussInfo && _options.DisplayPly == false)
                {
                    // When plies are not displayed, the ply word is cut from TrussInfo text. The
                    // character four places before the word is parsed as the ply count, and the
                    // cut runs from five characters before the word to its end. A word at index 0
                    // or not found leaves the text unchanged.
                    string plyStr = FrameRenderer.GetResourceString("FrameImage_Diagram_Ply");

                    int plyIndex = annotationText.IndexOf(plyStr);

                    if (plyIndex > 0)
                    {
                        int numberOfPlyString = Int32.Parse(annotationText.Substring((plyIndex - 4), 1));
                        
                        if (_options.DisplayPly == false || numberOfPlyString < 2)
                        {
                            annotationText = annotationText.Substring(0, plyIndex - 5) + annotationText.Substring(plyIndex + plyStr.Length);
                        }

                    }

                }


                // A pool annotation with text is moved into the auto notes and is not drawn as an
                // annotation.
                if (type == AnnotationType.SwimmingPool && !string.IsNullOrEmpty(annotationText))
                {
                    _autoNotes.Add(annotationText);
                    continue;
                }

                // Cross lines are drawn only with ShowQCLabel, using the QC label font size, and
                // are dropped otherwise.
                if (type == AnnotationType.CrossLine)
                {
                    if (_options.ShowQCLabel)
                    {
                        Annotation annotation = new Annotation();
                        annotation.InitialiseData(type, topLeft.X, bottomRight.X, topLeft.Y, bottomRight.Y, annotationText,
                                                  _options.AnnotationColour, _options.QCLabelFontSize,
                                                  userAnnotation.Material, _options.SummaryTextGap);
                        annotation.RefId = refId;
                        annotation.Source = userAnnotation;
                        AddAnnotation(annotation);
                    }
                    continue;
                }

                // Drawing notes need DisplayDrawingNotes. A black note colour is replaced by the
                // default annotation colour, and a named style override is applied when the
                // options define one.
                if (type == AnnotationType.DrawingNote)
                {
                    if (!_options.DisplayDrawingNotes)
                        continue;

                    Colour annotationColour;
                    if (userAnnotation.Colour.CompareTo(Colour.Black) == 0)
                        annotationColour = _options.AnnotationColour;
                    else
                        annotationColour = userAnnotation.Colour;

                    Annotation annotation = new Annotation();
                    annotation.InitialiseData(type, topLeft.X, bottomRight.X, topLeft.Y, bottomRight.Y, annotationText,
                                              annotationColour, textSize, userAnnotation.Material, _options.StandardTextGap);
                    annotation.RefId = refId;
                    annotation.Source = userAnnotation;
                    DimensionStyleOverride styleOverride;
                    if (_options.TryGetStyleOverride(DrawingNotesStyleOverrideName, out styleOverride))
                    {
                        annotation.ApplyStyleOverride(styleOverride, _options.ColourParser);
                    }
                    AddAnnotation(annotation);
                    continue;
                }

                // TrussInfo becomes a summary when the material summary is shown. ConnectorInfo
                // becomes one when the plate summary for its kind of truss, chosen by the
                // _isUltraspanTruss field, is shown.
                if ((type == AnnotationType.TrussInfo && _options.ShowMaterialSummary) ||
                    (type == AnnotationType.ConnectorInfo &&
                    ((_isUltraspanTruss && _options.ShowUSPPlateSummary) // For Ultraspan trusses only
                    || (!_isUltraspanTruss && _options.ShowPlateSummary)))) // For normal trusses only
                {
                    // At the bottom, the summary is anchored at the shape's leftmost and
                    // bottommost points and added as a bottom annotation. Otherwise it is anchored
                    // as a single point at the annotation's own top-left corner.
                    if (_options.ShowSummaryAtBottom)
                    {
                        double left = _mainShape.FindExtremity(ExtremityType.Leftmost).X;
                        double bottom = _mainShape.FindExtremity(ExtremityType.Bottommost).Y;

                        Annotation annotation = new Annotation();
                        annotation.InitialiseData(type, left, left, bottom, bottom, annotationText,
                                                  _options.AnnotationColour, textSize,
                                                  userAnnotation.Material, _options.SummaryTextGap);
                        annotation.RefId = refId;
                        annotation.Source = userAnnotation;
                        AddBottomAnnotation(annotation);
                    }
                    else
                    {
                        Annotation annotation = new Annotation();
                        annotation.InitialiseData(type, topLeft.X, topLeft.X, topLeft.Y, topLeft.Y, annotationText,
                                                  _options.AnnotationColour, textSize,
                                                  userAnnotation.Material, _options.SummaryTextGap);
                        annotation.RefId = refId;
                        annotation.Source = userAnnotation;
                        AddAnnotation(annotation);
                    }
                    continue;
                }

                // Centre of gravity and sling positions keep their own colour and are drawn only
                // when their option is on; otherwise they are dropped.
                if (type == AnnotationType.CentreOfGravity || type == AnnotationType.SlingPositions)
                {
                    if ((type == AnnotationType.CentreOfGravity && _options.ShowCentreOfGravity == true) ||
                        (type == AnnotationType.SlingPositions && _options.ShowSlingPositions == true))
                    {
                        Colour annotationColour = userAnnotation.Colour;
                        Annotation annotation = new Annotation();
                        annotation.InitialiseData(type, topLeft.X, bottomRight.X, topLeft.Y, bottomRight.Y, annotationText,
                                                  annotationColour, textSize,
                                                  userAnnotation.Material, _options.SummaryTextGap);
                        annotation.RefId = refId;
                        annotation.Source = userAnnotation;
                        AddAnnotation(annotation);
                    }
                    continue;
                }

                // TrussInfo and ConnectorInfo that did not become summaries are not drawn.
                if (type == AnnotationType.TrussInfo || type == AnnotationType.ConnectorInfo)
                    continue;

                // Any other type is drawn in the default annotation colour over its scaled box.
                Annotation annot = new Annotation();
                annot.InitialiseData(type, topLeft.X, bottomRight.X, topLeft.Y, bottomRight.Y, annotationText,
                                     _options.AnnotationColour, textSize, userAnnotation.Material, _options.SummaryTextGap);
                annot.RefId = refId;
                annot.Source = userAnnotation;
                AddAnnotation(annot);
            }

            // The top and bottom annotation dimensions are added only after every annotation has
            // been read.
            AddDimension(_topAnnotationDimension);
            AddDimension(_bottomAnnotationDimension);

            // The attic room annotation is read only when it is shown and supplied. Its centre and
            // six boundary segments are scaled with reverseUnitsFactor, and its text is blanked
            // when attic text is hidden.
            if (_options.ShowAtticRoomAnnotation)
            {
                IAtticRoomAnnotation info = frameDimensionInfo.AtticRoomAnnotation;
                if(info != null)
                {
                    AnnotationType type = info.Type;
                    string annotationText = info.Text;
                    double textSize = info.TextSize;
                    if (textSize == 0.0 && _options.AnnotationFontSize > 0.0)
                        textSize = _options.AnnotationFontSize;

                    if (_options.ShowAtticRoomAnnotationText == false)
                        annotationText = string.Empty;

                    Vector2 atticRoomCentre = info.CentrePoint * reverseUnitsFactor;
                    LineSegment2 leftWall = info.LeftWall * reverseUnitsFactor;
                    LineSegment2 leftSlope = info.LeftSlope * reverseUnitsFactor;
                    LineSegment2 collar = info.Collar * reverseUnitsFactor;
                    LineSegment2 rightSlope = info.RightSlope * reverseUnitsFactor;
                    LineSegment2 rightWall = info.RightWall * reverseUnitsFactor;
                    LineSegment2 floor = info.Floor * reverseUnitsFactor;
                    
                    _atticRoomAnnotation.InitialiseData(type, atticRoomCentre, leftWall, leftSlope, collar, rightSlope, rightWall, floor, 
                                                        annotationText, textSize, info.Colour, _options.SummaryTextGap);
                    _atticRoomAnnotation.Source = info;
                }
            }

            // The title is placed when any of the three title options is still set after the flip
            // and rotation steps above.
            if ((_options.ShowTrussData || _options.ShowTrussVersion || _options.ShowVersionCompliance) == true)
            {
                // Bottom locations use a bottom-oriented dimension and all other locations a top
                // one. A location not listed below leaves the title at the origin with alignment
                // 0.
                if (_options.TrussDataLocation == DataLocation.BottomLeft || _options.TrussDataLocation == DataLocation.BottomRight || _options.TrussDataLocation == DataLocation.BottomMiddle)
                    _titleDimension = CreateDimension(_options.DefaultDimension, DimensionOrientation.Bottom);
                else
                    _titleDimension = CreateDimension(_options.DefaultDimension, DimensionOrientation.Top);

                Vector2 location = Vector2.Origin;
                uint alignment = 0;
                if (_options.TrussDataLocation == DataLocation.BottomLeft)
                {
                    alignment = 0X0000;//TA_LEFT | TA_BOTTOM
                    location.X = _mainShape.FindExtremity(ExtremityType.Leftmost).X;
                    location.Y = _mainShape.FindExtremity(ExtremityType.Bottommost).Y;
                }
                else if (_options.TrussDataLocation == DataLocation.BottomRight)
                {
                    alignment = 0X0002;//TA_RIGHT | TA_BOTTOM
                    location.X = _mainShape.FindExtremity(ExtremityType.Rightmost).X;
                    location.Y = _mainShape.FindExtremity(ExtremityType.Bottommost).Y;
                }
                else if (_options.TrussDataLocation == DataLocation.BottomMiddle)
                {
                    alignment = 0X0006;//TA_CENTER | TA_BOTTOM
                    location.X = (_mainShape.FindExtremity(ExtremityType.Rightmost).X + _mainShape.FindExtremity(ExtremityType.Leftmost).X) / 2.0;
                    location.Y = _mainShape.FindExtremity(ExtremityType.Bottommost).Y;
                }
                else if (_options.TrussDataLocation == DataLocation.TopLeft)
                {
                    alignment = 0X0008;//TA_LEFT | TA_TOP
                    location.X = _mainShape.FindExtremity(ExtremityType.Leftmost).X;
                    location.Y = _mainShape.FindExtremity(ExtremityType.Topmost).Y;
                }
                else if (_options.TrussDataLocation == DataLocation.TopRight)
                {
                    alignment = 0X000A;//TA_RIGHT | TA_TOP
                    location.X = _mainShape.FindExtremity(ExtremityType.Rightmost).X;
                    location.Y = _mainShape.FindExtremity(ExtremityType.Topmost).Y;
                }
                else if (_options.TrussDataLocation == DataLocation.TopMiddle)
                {
                    alignment = 0X000E;//TA_CENTER | TA_TOP
                    location.X = (_mainShape.FindExtremity(ExtremityType.Rightmost).X + _mainShape.FindExtremity(ExtremityType.Leftmost).X) / 2.0;
                    location.Y = _mainShape.FindExtremity(ExtremityType.Topmost).Y;
                }

                // The title is black, uses the default font size and takes the title priority,
                // unlike the annotation dimensions at priority 0.
                Annotation trussInfo = new Annotation();
                trussInfo.InitialiseData(AnnotationType.GenericText, location.X, location.X, location.Y, location.Y, _trussDetail,
                                         Colour.Black, _options.AnnotationFontSize, _options.StandardTextGap);
                trussInfo.UpdateTextAlign(alignment);
                _titleDimension.AddAnnotation(trussInfo);
                _titleDimension.Priority = _options.TitlePriority;

                AddDimension(_titleDimension);
            }

            // Bracing, dimensions, hangers, reductions, connections, transforms, sliders and
            // Eurocode data are read only for non-plan diagrams.
            if (IsPlanDiagram == false)
            {
                if (_options.ShowWebBracing || _options.ShowRafterBracing
                    || _options.ShowChevronBracing)
                {
                    // Each brace gets a reference id unique within its style.
                    SortedDictionary<BraceStyle, int> numberOfBracingTypes = new SortedDictionary<BraceStyle, int>();
                    foreach (IBracing frameBrace in frameDimensionInfo.Braces)
                    {
                        int refId = Log.GenerateUniqueRef<BraceStyle>(frameBrace.Type, numberOfBracingTypes);

                        Vector2 rakeStart = frameBrace.RakeStart * reverseUnitsFactor;
                        Vector2 rakeEnd = frameBrace.RakeEnd * reverseUnitsFactor;

                        double width = Units.NativeUnitsToMillimetres(outputContext, frameBrace.Width);
                        double depth = Units.NativeUnitsToMillimetres(outputContext, frameBrace.Depth);

                        //Here we need to search for a member at point 'point + halfSize', where 'halfSize' defines the extent of the member
                        Vector2 point = frameBrace.StartPoint * reverseUnitsFactor;

                        // With a part shown, a member must lie within the brace width plus 1 of
                        // the brace start. The width used is the one read before any resizing.
                        if (_showPartId == 0 || _mainShape.CanLocateMember(point, width + 1.0, false) == true)
                        {
                            Bracing bracing = new Bracing();
                            bracing.RefId = refId;
                            Vector2 braceOffset = Vector2.Origin;

                            //Catch default rafter bracing
                            if (string.Compare(frameBrace.Id, "-", true) == 0 && frameBrace.Type == BraceStyle.LongitudinalRafterBrace)
                            {
                                // A longitudinal rafter brace whose Id is "-" (in any case) sets
                                // this flag, and the brace is still processed below.
                                _hideDefaultRafterBracing = true;
                            }

                            bool isHorizontalWebBrace = false;

                            // Block bracing is resized to the configured width and height and
                            // shifted by half the size change. With WebBracingWidth 45 and a depth
                            // of 35 on a web brace, sizedAdjustment.X is 5 and depth becomes 45. A
                            // setting of 0 leaves that side unchanged.
                            if (IsBlockBracing(frameBrace.Type))
                            {
                                Vector2 sizedAdjustment = Vector2.Origin;

                                if (frameBrace.Type == BraceStyle.WebBrace
                                    || frameBrace.Type == BraceStyle.ElevationalWebBrace
                                    || frameBrace.Type == BraceStyle.HorizontalWebBrace)
                                {
                                    isHorizontalWebBrace = true;
                                }

                                if ((_options.ShowWebBracing || _options.ShowWebBracingA) && isHorizontalWebBrace == true)
                                {
                                    if (_options.WebBracingWidth > 0.0)
                                    {
                                        sizedAdjustment.X = Math.Abs(_options.WebBracingWidth - depth) / 2.0;
                                        depth = _options.WebBracingWidth;
                                    }
                                    if (_options.WebBracingHeight > 0.0)
                                    {
                                        sizedAdjustment.Y = Math.Abs(_options.WebBracingHeight - width) / 2.0;
                                        width = _options.WebBracingHeight;
                                    }
                                }
                                else
                                {
                                    if (_options.BracingWidth > 0.0)
                                    {
                                        sizedAdjustment.X = Math.Abs(_options.BracingWidth - depth) / 2.0;
                                        depth = _options.BracingWidth;
                                    }
                                    if (_options.BracingHeight > 0.0)
                                    {
                                        sizedAdjustment.Y = Math.Abs(_options.BracingHeight - width) / 2.0;
                                        width = _options.BracingHeight;
                                    }
                                }

                                // The shift direction is the sine and cosine of the brace angle,
                                // applied to the size change. Non-block braces keep a zero offset.
                                Vector2 adjustmentDirection = new Vector2(Math.Sin(frameBrace.Angle), Math.Cos(frameBrace.Angle));
                                braceOffset = adjustmentDirection * sizedAdjustment;
                            }

                            bool isWebBrace = false;
                            BraceStyle braceStyle = frameBrace.Type;
                            Colour colour = Colour.Black;
                            bool isRaked = frameBrace.IsRaked;

                            // isWebBrace decides whether the brace is drawn at all: each style is
                            // drawn only when its own option is set, and styles not listed here
                            // are dropped. The colour follows the style group.
                            if (braceStyle == BraceStyle.WebBrace || braceStyle == BraceStyle.HorizontalWebBrace || braceStyle == BraceStyle.ShortWebBrace)
                            {
                                if (_options.ShowWebBracing == true)
                                {
                                    isWebBrace = true;
                                    colour = _options.WebBracingColour;
                                }
                            }
                            else if (braceStyle == BraceStyle.ElevationalWebBrace && _options.ShowWebBracingA == true)
                            {
                                isWebBrace = true;
                                colour = _options.WebBracingColour;
                            }
                            else if (braceStyle == BraceStyle.TopChordBrace || braceStyle == BraceStyle.FullTopChordBrace)
                            {
                                if (_options.ShowTCBracing == true)
                                {
                                    isWebBrace = true;
                                    colour = _options.TopChordBracingColour;
                                }
                            }
                            else if (braceStyle == BraceStyle.ElevationalTopChordBrace && _options.ShowTCBracingA == true)
                            {
                                isWebBrace = true;
                                colour = _options.TopChordBracingColour;
                            }
                            else if (braceStyle == BraceStyle.BottomChordBrace || braceStyle == BraceStyle.TileBrace || braceStyle == BraceStyle.FullBottomChordBrace)
                            {
                                if (_options.ShowBCBracing == true)
                                {
                                    isWebBrace = true;
                                    colour = _options.BottomChordBracingColour;
                                }
                            }
                            else if (braceStyle == BraceStyle.ElevationalBottomChordBrace && _options.ShowBCBracingA == true)
                            {
                                isWebBrace = true;
                                colour = _options.BottomChordBracingColour;
                            }
                            else if (braceStyle == BraceStyle.ChevronBrace && _options.ShowChevronBracing == true)
                            {
                                isWebBrace = true;
                                colour = _options.ChevronBracingColour;
                            }
                            else if (braceStyle == BraceStyle.LongitudinalRafterBrace && _options.ShowRafterBracing == true)
                            {
                                isWebBrace = true;
                                colour = _options.RafterBracingColour;
                            }
                            else if (braceStyle == BraceStyle.Purlin && _options.ShowPurlins == true)
                            {
                                isWebBrace = true;
                                colour = _options.PurlinBracingColour;
                            }
                            else if (braceStyle == BraceStyle.TBrace && _options.ShowTBrace == true)
                            {
                                // A T-brace is dropped when an already added bracing names this
                                // brace's Id as its associated member, compared without case.
                                bool ignoreMember = false;
                                foreach (Bracing testBrace in _bracings)
                                {
                                    if (string.Compare(testBrace.AssociatedMemberId, frameBrace.Id, true) == 0)
                                    {
                                        ignoreMember = true;
                                        break;
                                    }
                                }
                                if (!ignoreMember)
                                {
                                    isWebBrace = true;
                                    colour = _options.TBraceColour;
                                }
                            }
                            
                            if (isWebBrace == true)
                            {
                                // Layout colours replace the style colour and also bring the
                                // brace's own pen style and thickness.
                                if (_options.UseLayoutBraceColours == true)
                                {
                                    colour = frameBrace.BraceColour;
                                    bracing.UpdateLineStyle(frameBrace.PenStyle);
                                    bracing.UpdateLineThickness(frameBrace.PenThickness);
                                }

                                bracing.UpdateRakedSection(rakeStart, rakeEnd);
                                bracing.UpdateBraceInfo(frameBrace, unitsFactor);
                                bracing.UpdateOffset(braceOffset);
                                bracing.UpdateIsUltraSpan(_mainShape.IsUltraspanMember(frameBrace.Id));
                                bracing.BraceColour = colour;
                                bracing.TextSize = _options.BracingTextSize;
                                bracing.IsFilled = _options.FillBrace;
                                bracing.UseDefaultDescription = _options.UseDefaultBraceDesc;

                                // T-braces always show rotated text; other braces follow the
                                // bracing text options.
                                if (braceStyle == BraceStyle.TBrace)
                                {
                                    bracing.ShowText = true;
                                    bracing.RotateText = true;
                                }
                                else
                                {
                                    bracing.ShowText = _options.ShowBracingText;
                                    bracing.RotateText = _options.RotateBracingText;
                                }
                                bracing.IsRakedBraceAdded = isRaked;
                               
                                AddBrace(bracing);
                            }
                        }
                    }
                }

                // Jack variants are added with their top and bottom points scaled and the
                // configured colour.
                if (_options.ShowJackVariants == true)
                {
                    foreach (IJackVariant jackVariant in frameDimensionInfo.JackVariants)
                    {
                        Vector2Collection topPoints = jackVariant.TopPoints.ScaleTo(reverseUnitsFactor);
                        Vector2Collection bottomPoints = jackVariant.BottomPoints.ScaleTo(reverseUnitsFactor);
                        _mainShape.AddVariant(jackVariant, _options.JackVariantsColour, topPoints, bottomPoints);
                    }
                }

                // Stack dimensions are added only when FindStackSegments reports at least one
                // segment.
                if (_options.ShowStackDimensions && _mainShape.FindStackSegments(out List<LineSegment2> dimensionStack) > 0)
                {
                    foreach(LineSegment2 dim in dimensionStack)
                        AddStackDimension(dim.Start, dim.End);
                }

                // Offset dimensions are limited to the selected plate joint when _plateId is set,
                // to the selected joint when only _jointId is set, and taken from every plate
                // otherwise. They are read from the highest count down to 1, and their points are
                // multiplied by _reverseY only.
                if (_options.ShowOffsetDim)
                {
                    foreach (Plate plate in _plates)
                    {
                        bool useCurrentPlateOffset = false;
                        if (_plateId >= 0)
                            useCurrentPlateOffset = (plate.PlateJointId == _plateId);
                        else if(_jointId >= 0)
                            useCurrentPlateOffset = (plate.JointId == _jointId);
                        else
                            useCurrentPlateOffset = true;

                        if (useCurrentPlateOffset)
                        {
                            for (int count = plate.FindNumberOfOffsetDimensions(); count > 0; count--)
                            {
                                if (plate.TryFindOffsetDimensions(count, out Vector2 start, out Vector2 end))
                                {
                                    start *= _reverseY;
                                    end *= _reverseY;

                                    UserDimension userDimension = new UserDimension(plate.Source);
                                    userDimension.InitialiseData(start, end, (int)DimensionDirection.PlateOffset, plate.JointId, plate.PlateJointId);
                                    AddOffsetDim(userDimension);
                                }
                            }
                        }
                    }
                }

                // The loop runs when user, cross or trimmed-room dimensions are wanted, and each
                // kind is checked again inside. refId also counts null entries, so it matches the
                // position in the list.
                if (_options.ShowUserDim || _options.ShowCrossDimension == true || _options.ShowTrimmedRoomWidth == true)
                {
                    int refId = 0;
                    foreach (IUserDimension userDimension in frameDimensionInfo.UserDimensions)
                    {
                        refId++;
                        if (userDimension == null)
                            continue;

                        // Dimensions that come from the standard are skipped unless shape file
                        // dimensions are shown.
                        if (!_options.ShowShapeFileDimensions)
                        {
                            if (userDimension.IsFromStandard)
                                continue;
                        }

                        Vector2 top = userDimension.Point1 * unitsFactor;
                        Vector2 bottom = userDimension.Point2 * unitsFactor;
                        // DirectionType packs the direction in its last two digits and the
                        // alignment in the hundreds, so 305 gives direction 5 and alignment 3.
                        int direction = userDimension.DirectionType % 100;
                        int alignType = userDimension.DirectionType / 100;

                        UserDimension cadTrussDimension = new UserDimension(userDimension);
                        cadTrussDimension.InitialiseData(top, bottom, direction, alignType, -1);
                        cadTrussDimension.RefId = refId;

                        // Heel heights are recorded for later use and are not added as dimensions
                        // here.
                        if (direction == (int)DimensionDirection.HeelHeightLeft)
                        {
                            _leftHeelHeightInfo.IsHeelHeightSet = true;
                            _leftHeelHeightInfo.HeelTop = new Vector2(top.X, top.Y);
                            _leftHeelHeightInfo.HeelBottom = new Vector2(bottom.X, bottom.Y);
                        }
                        else if (direction == (int)DimensionDirection.HeelHeightRight)
                        {
                            _rightHeelHeightInfo.IsHeelHeightSet = true;
                            _rightHeelHeightInfo.HeelTop = new Vector2(top.X, top.Y);
                            _rightHeelHeightInfo.HeelBottom = new Vector2(bottom.X, bottom.Y);
                        }
                        else if (direction == (int)DimensionDirection.CrossDimension)
                        {
                            if (_options.ShowCrossDimension == true)
                                AddCrossDimension(top, bottom);
                        }
                        else if (direction == (int)DimensionDirection.TrimmedRoomWidth)
                        {
                            if (_options.ShowTrimmedRoomWidth == true)
                                AddTrimmedRoomWidth(top, bottom);
                        }
                        else if (direction == (int)DimensionDirection.Unknown)
                        {
                            // An unknown direction becomes an elevation text at the second point,
                            // showing its Y as a distance in centimetres, metres or, by default,
                            // millimetres.
                            Annotation offsetValue = new Annotation();
                            string valueText;
                            switch (userDimension.MeasureType)
                            {
                                case DimensionMeasureType.Centimetres:
                                    valueText = Units.FormatDistance(outputContext, bottom.Y, "F=Centimeter");
                                    break;
                                case DimensionMeasureType.Metres:
                                    valueText = Units.FormatDistance(outputContext, bottom.Y, "F=Meter");
                                    break;
                                default:
                                    valueText = Units.FormatDistance(outputContext, bottom.Y, "F=Millimeter");
                                    break;
                            }
                            // A positive value gets a leading plus sign, and a zero value is
                            // replaced by a fixed plus-minus-zero text.
                            if (bottom.Y == 0)
                                valueText = "+\\-0";
                            else if (bottom.Y > 0)
                                valueText = "+" + valueText;

                            offsetValue.InitialiseData(AnnotationType.Unknown, bottom.X, bottom.X, bottom.Y, bottom.Y, valueText, Colour.Black, -8, WallMaterialType.Steel, 0);
                            offsetValue.UpdateFontName(_options.StandardFont);
                            // The reference id continues the Unknown count kept in the annotation
                            // loop's dictionary.
                            offsetValue.RefId = Log.GenerateUniqueRef<AnnotationType>(AnnotationType.Unknown, numberOfAnnotationsPerType);
                            offsetValue.Source = cadTrussDimension;
                            AddAnnotation(offsetValue);
                        }
                        else
                        {
                            // Directions from Eaves upward are skipped, and Level is skipped too.
                            // All others are skipped when user dimensions are off; the rest keep
                            // their own measure type as a unit override.
                            if (direction >= (int)DimensionDirection.Eaves)
                                continue;

                            if (direction == (int)DimensionDirection.Level || !_options.ShowUserDim)
                                continue;

                            cadTrussDimension.UnitOverride = userDimension.MeasureType;
                            AddUserDim(cadTrussDimension);
                        }
                    }
                }

                // Null hangers are skipped, and the rest go to _hangerData along with the options.
                foreach (IHanger hanger in frameDimensionInfo.Hangers)
                {
                    if (hanger != null)
                    {
                        _hangerData.AddHanger(hanger, _options);
                    }
                }

                // Reductions are read per member, and refId counts null entries. Notches become
                // overlays when that option is on; other reductions attach to the main shape's
                // member with the same internal label, if one is found.
                if (_options.ShowMemberReductions)
                {
                    foreach (IMember frameMember in frameDimensionInfo.Members)
                    {
                        if (frameMember != null)
                        {
                            bool interFaceMatch = _mainShape.TryFindMemberById(frameMember.InternalLabel, out Member frameMemberFul);
                                                            
                            int refId = 0;
                            foreach (IReduction reduction in frameMember.Reductions)
                            {
                                refId++;
                                if (reduction != null)
                                {
                                    if (_options.ShowNotchesAsOverlays && reduction.Type == ReductionType.Notch)
                                    {
                                        Notch notchObject = new Notch();
                                        notchObject.RefId = refId;
                                        notchObject.FillColour = _options.MemberReductionColour;
                                        notchObject.LineColour = _options.MemberReductionOutlineColour;
                                        notchObject.InitialiseData(reduction, frameMember.InternalLabel, unitsFactor);
                                        _mainShape.AddNotch(notchObject);
                                    }
                                    else if (interFaceMatch && frameMemberFul != null)
                                    {                                        
                                        frameMemberFul.AddReduction(reduction, unitsFactor);
                                    }                                    
                                }
                            }
                        }
                    }
                }

                // Null screws are skipped, and the rest are added to the main shape.
                foreach(IScrew screw in frameDimensionInfo.Screws)
                {
                    if(screw != null)
                    {
                        _mainShape.AddScrew(screw);
                    }
                }

                // One colour set is shared by all scab connections, which also receive the
                // connector face preference. Null entries are skipped.
                ScabConnectionColours connectionColours = new ScabConnectionColours(_options.ScabNailColour, _options.ScabBoltColour, _options.ScabNutColour, _options.ScabWasherColour, _options.ScabConnectorCentroidColour, _options.ScabScrewColour, _options.ScabToothPlateColour);
                foreach (IScabConnection scabConnection in frameDimensionInfo.ScabConnections)
                {
                    if(scabConnection != null)
                    {
                        _mainShape.AddScabConnections(scabConnection, connectionColours, _options.ShowScabConnectorFacePref);
                    }
                }

                // Mirroring about Y comes first for the three mirror styles. The rotation follows
                // for every style except RotateAndMirror, which is only mirrored. The shape
                // definition is then recalculated from the transformed geometry.
                if (_isRotated == true)
                {
                    TransformationMatrix2 matrix = new TransformationMatrix2();
                    if (_rotationStyle == RotationStyle.Mirrored || _rotationStyle == RotationStyle.MirrorAndRotate
                        || _rotationStyle == RotationStyle.RotateAndMirror)
                    {
                        matrix.CreateMirrorAboutY();
                        Transform(matrix);
                    }

                    if (_rotationStyle != RotationStyle.RotateAndMirror)
                    {
                        matrix.CreateRotation(_rotationAngle);
                        Transform(matrix);
                    }

                    _mainShape.CalculateShapeDefinition();

                }
                else if (_showPartId != 0 && _options.FlipRHSMonoPart == true && _mainShape.ShapeDefinition == ShapeDefinition.RightMono)
                {
                    // With a part shown and the option set, an untransformed right mono part is
                    // mirrored about Y and its shape definition is recalculated.
                    TransformationMatrix2 matrix = new TransformationMatrix2();
                    matrix.CreateMirrorAboutY();
                    Transform(matrix);

                    _mainShape.CalculateShapeDefinition();
                }

                //Handle sliders! - 1. find them, 2. modify joint ids!
                if (_options.SplitSliderJoint)
                {
                    // IdentifySliders returns five parallel lists. Only the shortest length is
                    // walked, so every index exists in all of them.
                    _mainShape.IdentifySliders(out List<int> matchedJointIds, out Vector2Collection outsidePoints, out Vector2Collection insidePoints, out Vector2Collection outsideJointPoints, out Vector2Collection insideJointPoints);
                    int minimumCount = Math.Min(matchedJointIds.Count, Math.Min(outsidePoints.Count, Math.Min(insidePoints.Count, Math.Min(outsideJointPoints.Count, insideJointPoints.Count))));
                    for (int matchedJointCount = 0; matchedJointCount < minimumCount; matchedJointCount++)
                    {
                        int matchedJointId = matchedJointIds[matchedJointCount];
                        
                        Vector2 outsidePoint = outsidePoints[matchedJointCount];
                        Vector2 insidePoint = insidePoints[matchedJointCount];

                        Vector2 outsideJointPoint = outsideJointPoints[matchedJointCount];
                        Vector2 insideJointPoint = insideJointPoints[matchedJointCount];

                        bool modifyPlateJointId = false;
                        foreach (Plate plate in _plates)
                        {
                            // A plate at the slider joint that crosses the outside-to-inside
                            // segment moves to the joint id plus 1000, so joint 12 becomes 1012.
                            // When both joint points coincide within 0.1, the plate moves only if
                            // it does not also cross the joint-point segment.
                            if (plate.JointId == matchedJointId && plate.HasIntersections(outsidePoint, insidePoint))
                            {
                                //Special case here is when both offsets are zero, i.e. we have a common point for two different joints.
                                if (outsideJointPoint.IsNearEqual(insideJointPoint, 0.1))
                                {
                                    if (plate.HasIntersections(outsideJointPoint, insideJointPoint) == false)
                                    {
                                        plate.JointId = matchedJointId + 1000;
                                        modifyPlateJointId = true;
                                    }
                                }
                                else
                                {
                                    plate.JointId = matchedJointId + 1000;
                                    modifyPlateJointId = true;
                                }
                            }
                        }

                        // When no plate was moved, ResetNotFoundPoints is called with the shifted
                        // id.
                        if (modifyPlateJointId == false)
                            _mainShape.ResetNotFoundPoints(matchedJointId + 1000);
                    }
                }

                // Inner bearings are the bottom chord bearings other than the two outermost. A
                // null joint counts as not bottom chord.
                if(_options.ShowInternalBearingLabels)
                {
                    List<Bearing> bottomChordBearings = new List<Bearing>();
                    foreach(Bearing candidateBearing in _bearings)
                    {
                        Joint fulJoint = _mainShape.FindJoint(candidateBearing.JointId);
                        if (fulJoint?.ContainsType(CutMemberType.BottomChord) == true)
                            bottomChordBearings.Add(candidateBearing);
                    }

                    // With four bottom chord bearings sorted by their outer points, the second and
                    // third go to _innerBearings; two or fewer give none.
                    if(bottomChordBearings.Count > 2)
                    {
                        bottomChordBearings.Sort(new BearingPointComparer(ObjectPoint.Outer, true));
                        for (int bearingCount = 1; bearingCount < bottomChordBearings.Count - 1; bearingCount++)
                            _innerBearings.Add(bottomChordBearings[bearingCount]);
                    }

                }

                // Eurocode data is read last among the non-plan steps, after all transforms.
                ReadEurocodeInfo(frameDimensionInfo);
            }
            
            //Read cad information
            ReadCadInfo(frameDimensionInfo as IFrameCadInfo, reverseUnitsFactor);

        }

    }
}
