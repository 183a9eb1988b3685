/*
 * Builds the labels a diagram attaches to its dimensions: plate labels, scab joint labels, joint
 * labels, hanger and hold-down labels, inner-bearing support labels and hanger location points.
 * Each Add method uses the dimension's orientation to pick which plates, joints or hangers
 * qualify. It then creates one Label per item from the dimension's definition id and point
 * options, fills its font, box, opacity and leader settings from the shared _options, and passes
 * it to dimension.AddLabel. Where an override flag is set on the point options or the dimension,
 * that value is written after the global option, so it wins. The methods read shared partial-class
 * state (_plates, _mainShape, _hangerData, _members, _innerBearings, _apex) and do not change it.
 */
namespace LormeNix.Reporting.FrameImageRenderer
{
    using System;
    using System.Collections.Generic;
    using LormeNix.Reporting.FrameImageHelper;
    using LormeNix.Reporting.FrameImageHelper.Enumerations;
    using LormeNix.Reporting.FrameImageHelper.FrameData;
    using LormeNix.Reporting.FrameImageHelper.Resources;
    using LormeNix.Reporting.FrameImageHelper.Settings;
    using LormeNix.Reporting.SystemHelper;
    using LormeNix.Reporting.Utilities.GraphicsHelper;
    using LormeNix.Reporting.Utilities.MathHelper;

    using Angle = LormeNix.Reporting.Utilities.MathHelper.Angle;

    internal partial class Diagram : ILoggable
    {
        /// <summary>
        /// This method performs the work to populate the PLATE dimension with the required labels to represent the plate characteristics.
        /// </summary>
        /// <param name="dimension">The Dimension to be populated.</param>
        /// <param name="dimensionInfo">The DimensionOptions.</param>
        private void AddPlateLabels(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // When `ShowPlateLabelsSeparately` is true, `JointId` will already display along with Plate Type and Plate Name
            var showJointNumber = !_options.ShowPlateLabelsSeparately && _options.ShowLabelJointNum;
            // Each plate yields at most one label. A plate is skipped unless both its centre and
            // the member it sits on can be found, because the label is anchored at that centre and
            // carries that member.
            foreach (var plate in _plates)
            {
                if (plate.TryFindCentre(out Vector2 plateCentre) && _mainShape.TryFindPlateMember(plate, out string memberId, out CutMemberType memberType, out Member member))
                {
                    // The orientation decides which member types this dimension labels, so a plate
                    // appears only on the side of the frame that suits its member.
                    var orientation = dimension.Orientation;
                    bool designPlus = false;
                    // Top-type dimensions take plates on verticals. Left and Right take plates on
                    // verticals that are vertical in geometry. Bottom-type dimensions take plates
                    // on the bottom chord set. QueenSlope takes plates on any other member type.
                    // Every other orientation gets no plate labels.
                    switch (orientation)
                    {
                        case DimensionOrientation.Top:
                        case DimensionOrientation.TopN:
                        case DimensionOrientation.TopN1:
                            designPlus = memberType == CutMemberType.Verticals;
                            break;
                        case DimensionOrientation.Left:
                        case DimensionOrientation.Right:
                            designPlus = memberType == CutMemberType.Verticals && member.IsVertical(false);
                            break;
                        case DimensionOrientation.Bottom:
                        case DimensionOrientation.BottomN:
                            designPlus = memberType == CutMemberType.BottomChordSet;
                            break;
                        case DimensionOrientation.QueenSlope:
                            designPlus = memberType != CutMemberType.Verticals && memberType != CutMemberType.BottomChordSet;
                            break;
                        default:
                            designPlus = false;
                            break;
                    }

                    // Board plates are dropped only when boards are hidden. When ShowBoards is on,
                    // a board plate passes whenever its member type matched.
                    if (designPlus && !_options.ShowBoards)
                    {
                        designPlus = !plate.IsBoard;
                    }

                    if (designPlus)
                    {
                        // The label starts from the dimension's definition id and point options.
                        // Everything below then layers plate data and display switches onto it.
                        var label = new Label(dimension.DefinitionId, dimensionInfo);
                        label.MemberId = memberId;
                        label.Member = member;
                        label.JointId = plate.JointId;
                        label.PlateDescription = plate.Description;
                        // The plate's centre becomes the label's starting position before any
                        // layout moves it.
                        label.UpdateOriginalLabelPosition(plateCentre);
                        label.IsPlated = true;
                        label.DisplayPlateName = _options.ShowLabelPlateName;
                        label.IsPlateAngleVisible = _options.ShowLabelPlateAngle;
                        label.DisplayPlateSize = _options.ShowLabelPlateSize;
                        label.DisplayJointNumber = showJointNumber;
                        label.ShowJointNumberAsLetter = _options.ShowJointLabelsAsLetter;
                        label.OrientationStyle = _options.PlateOrientationStyle;
                        label.PlateLabelLayoutMode = _options.PlateLabelLayoutMode;
                        label.FontName = dimensionInfo.FontName;
                        label.TextSize = dimensionInfo.FontSize;
                        label.TextWeight = dimensionInfo.FontWeight;
                        // Text style and colour are copied only when the point options flag them
                        // as overridden; otherwise the label keeps whatever the constructor gave
                        // it.
                        if (dimensionInfo.IsTextStyleOverridden)
                        {
                            label.TextStyle = dimensionInfo.TextStyle;
                        }

                        if (dimensionInfo.IsTextColourOverridden)
                        {
                            label.TextColour = dimensionInfo.TextColour;
                        }

                        // A dimension-level opacity override replaces the global
                        // ShowPlateLabelOpaque setting for this label.
                        if (dimension.IsOpaqueOverridden)
                        {
                            label.UseOpaqueBackground = dimension.IsOpaque;
                        }
                        else
                        {
                            label.UseOpaqueBackground = _options.ShowPlateLabelOpaque;
                        }

                        label.CircleValues = _options.CircleJointValues;

                        // IsDrawBoxOverridden is set only on the override path, so later code can
                        // tell a per-dimension box choice from the global BoxPlateLabel default.
                        if (dimensionInfo.IsShowBoxOverridden)
                        {
                            label.DrawBoxStatus = dimensionInfo.ShowBox;
                            label.IsDrawBoxOverridden = true;
                        }
                        else
                        {
                            label.DrawBoxStatus = _options.BoxPlateLabel;
                        }

                        if (dimensionInfo.IsBoxColourOverridden)
                        {
                            label.OutlineColour = dimensionInfo.BoxColour;
                        }

                        // Plate labels are never marked as bearing-joint labels, whatever joint
                        // the plate sits on.
                        label.IsBearingJoint = false;
                        label.IsForPlanDiagram = IsPlanDiagram;

                        // A single-entry list is used because UpdatePlateInfoData takes a list.
                        // AddJointLabels reuses the same call to pass several plates per joint.
                        var plateLabelInfoData = new List<PlateLabelInfo>();
                        PlateLabelInfo plateLabelInfo = default(PlateLabelInfo);
                        // Name and type are padded with one space on each side, so a plate named
                        // P3 is stored as " P3 ".
                        plateLabelInfo.PlateName = $" {plate.Name} ";
                        plateLabelInfo.PlateType = $" {plate.Type} ";
                        plateLabelInfo.Angle = plate.FindAngle();
                        plateLabelInfo.IsInverted = plate.IsInverted;
                        plateLabelInfoData.Add(plateLabelInfo);
                        label.UpdatePlateInfoData(plateLabelInfoData);
                        label.DrawLeaderLine = this._options.ShowLabelLines;
                        // The label takes the dimension line's angle, which is in radians, as
                        // AddHangerLocationPoints converts the same value to degrees.
                        label.Angle = dimension.DimensionLineAngle;
                        dimension.AddLabel(label);
                    }
                }
            }
        }

        /// <summary>
        /// This method performs the work to populate the SCAB dimension with the required labels to represent the scab characteristics.
        /// </summary>
        /// <param name="dimension">The Dimension to be populated.</param>
        /// <param name="dimensionInfo">The DimensionOptions.</param>
        private void AddScabLabels(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // FindScabJointLabels returns two lists read in step: joints[i] is paired with
            // labels[i], so both must have the same order.
            _mainShape.FindScabJointLabels(dimension.Orientation, out var joints, out var labels);
            for (int iterator = 0; iterator < joints.Count; iterator++)
            {
                var joint = joints[iterator];
                var text = labels[iterator];
                // Joints with no member found are skipped. The member id found here is not used,
                // because the label text takes its place.
                if (this._mainShape.TryFindJointMember(joint.Id, out string memberId, out CutMemberType memberType, out Member member))
                {
                    var label = new Label(dimension.DefinitionId, dimensionInfo);
                    // MemberId carries the scab label text rather than a member id, so the scab
                    // text is shown where a member id would be.
                    label.MemberId = text;
                    label.Member = member;
                    label.JointId = joint.Id;
                    label.UpdateOriginalLabelPosition(joint.Centre);
                    // Scab labels show only the joint number: every plate name, angle and size
                    // switch is turned off.
                    label.IsPlated = false;
                    label.DisplayPlateName = false;
                    label.IsPlateAngleVisible = false;
                    label.DisplayPlateSize = false;
                    label.DisplayJointNumber = true;
                    label.OrientationStyle = _options.PlateOrientationStyle;
                    label.PlateLabelLayoutMode = _options.PlateLabelLayoutMode;
                    label.FontName = dimensionInfo.FontName;
                    label.TextSize = dimensionInfo.FontSize;
                    label.TextWeight = dimensionInfo.FontWeight;
                    // Unlike plate labels, scab labels read opacity and box straight from the
                    // global options and ignore the per-dimension override flags.
                    label.UseOpaqueBackground = _options.ShowPlateLabelOpaque;
                    label.CircleValues = _options.CircleJointValues;
                    label.DrawBoxStatus = _options.BoxPlateLabel;
                    label.DrawLeaderLine = _options.ShowLabelLines;
                    label.Angle = dimension.DimensionLineAngle;
                    dimension.AddLabel(label);
                }
            }
        }

        /// <summary>
        /// This method adds the labels to the dimension to display the academic (and other) joints as labels.
        /// </summary>
        /// <param name="dimension">The Dimension to be populated.</param>
        /// <param name="dimensionInfo">The DimensionOptions.</param>
        private void AddJointLabels(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            // The joint filter is read from the point options as a named enum property, with
            // AllAcademic as the fallback value.
            var jointLabelFilter = dimensionInfo.PointOptions.GetEnumPropertyValue("JointLabelFilter", JointLabelFilter.AllAcademic);
            var orientation = dimension.Orientation;
            // DesignPlus point ids turn these into plate-name labels: joint numbers and circles
            // are suppressed, plate names are forced on, and joints without plates are dropped in
            // the first branch.
            var designPlus = (DimensionPointId)dimensionInfo.PointId == DimensionPointId.DesignPlus;

            // TopN, TopN1 and BottomN use this branch, which needs each joint to resolve to a
            // member and ends in an early return. All other orientations fall through to the
            // second loop.
            if (orientation == DimensionOrientation.TopN || orientation == DimensionOrientation.TopN1 || orientation == DimensionOrientation.BottomN)
            {
                // ShowBearingJoints is passed through, so whether bearing joints are in the
                // returned list depends on that option.
                this._mainShape.FindBasicJointLabels(orientation, out var joints, out var ids, this._options.ShowBearingJoints);
                for (int iterator = 0; iterator < joints.Count; iterator++)
                {
                    var joint = joints[iterator];
                    var isBearingJoint = joint.IsBearingJoint;
                    if (this._mainShape.TryFindJointMember(joint.Id, out string memberId, out CutMemberType memberType, out Member member))
                    {
                        var label = new Label(dimension.DefinitionId, dimensionInfo);
                        label.MemberId = memberId;
                        label.Member = member;
                        label.JointId = joint.Id;
                        label.UpdateOriginalLabelPosition(joint.Centre);
                        label.IsPlated = false;
                        // The joint-number switches come from the options unless the label is for
                        // DesignPlus, where only plate data is shown.
                        if (designPlus)
                        {
                            label.DisplayJointNumber = false;
                            label.ShowJointNumberAsLetter = false;
                            label.CircleValues = false;
                        }
                        else
                        {
                            label.DisplayJointNumber = this._options.ShowLabelJointNum;
                            label.ShowJointNumberAsLetter = this._options.ShowJointLabelsAsLetter;
                            label.CircleValues = this._options.CircleJointValues;
                        }

                        label.FontName = dimensionInfo.FontName;
                        label.TextSize = dimensionInfo.FontSize;
                        label.TextWeight = dimensionInfo.FontWeight;
                        if (dimensionInfo.IsTextStyleOverridden)
                        {
                            label.TextStyle = dimensionInfo.TextStyle;
                        }

                        if (dimensionInfo.IsTextColourOverridden)
                        {
                            label.TextColour = dimensionInfo.TextColour;
                        }

                        label.IsBearingJoint = isBearingJoint;
                        label.IsForPlanDiagram = IsPlanDiagram;
                        // Plate display settings are applied only when plate labels are not drawn
                        // separately (or for DesignPlus). Otherwise, plates get their own labels
                        // from AddPlateLabels and these stay at their defaults.
                        if (designPlus || !_options.ShowPlateLabelsSeparately)
                        {
                            label.DisplayPlateName = designPlus || _options.ShowLabelPlateName;
                            label.IsPlateAngleVisible = _options.ShowLabelPlateAngle;
                            label.DisplayPlateSize = _options.ShowLabelPlateSize;
                            label.OrientationStyle = _options.PlateOrientationStyle;
                            label.PlateLabelLayoutMode = _options.PlateLabelLayoutMode;
                            label.UseOpaqueBackground = _options.ShowPlateLabelOpaque;
                            label.DrawBoxStatus = _options.BoxPlateLabel;
                        }

                        // This runs after the block above, so a dimension opacity override
                        // replaces ShowPlateLabelOpaque, and IsOpaqueOverridden records that it
                        // did.
                        if (dimension.IsOpaqueOverridden)
                        {
                            label.UseOpaqueBackground = dimension.IsOpaque;
                            label.IsOpaqueOverridden = true;
                        }

                        // A box override sets visibility and outline colour together and marks the
                        // label as overridden.
                        if (dimensionInfo.IsShowBoxOverridden)
                        {
                            label.DrawBoxStatus = dimensionInfo.ShowBox;
                            label.OutlineColour = dimensionInfo.BoxColour;
                            label.IsDrawBoxOverridden = true;
                        }

                        // Several plates can share one joint, so every plate whose JointId matches
                        // is gathered into the label, in _plates order.
                        var foundPlate = false;
                        var plateLabelInfoData = new List<PlateLabelInfo>();
                        foreach (var plate in this._plates)
                        {
                            if (plate.JointId == joint.Id)
                            {
                                PlateLabelInfo plateLabelInfo = default(PlateLabelInfo);
                                plateLabelInfo.PlateName = $" {plate.Name} ";
                                plateLabelInfo.PlateType = $" {plate.Type} ";
                                plateLabelInfo.Angle = plate.FindAngle();
                                plateLabelInfo.IsInverted = plate.IsInverted;
                                plateLabelInfoData.Add(plateLabelInfo);
                                foundPlate = true;
                            }
                        }

                        if (foundPlate)
                        {
                            label.UpdatePlateInfoData(plateLabelInfoData);
                            label.IsPlated = true;
                            // Only the first joint in the list (iterator 0) on a BottomN dimension
                            // can be special. The dimension line must also be under 0.1 radians,
                            // about 5.7 degrees, and the heel label must not be moved to the top
                            // chord. For example, angle 0.05 with MoveHeelJointLabelToTC off marks
                            // it special, while angle 0.2 does not.
                            if (iterator == 0 && orientation == DimensionOrientation.BottomN && dimension.DimensionLineAngle < 0.1 && !_options.MoveHeelJointLabelToTC)
                            {
                                label.IsSpecialConnection = true;
                            }
                            else
                            {
                                label.IsSpecialConnection = false;
                            }
                        }
                        else if (designPlus)
                        {
                            // For DesignPlus, a joint with no plate has nothing to show, so it is
                            // skipped before hangers or filters are looked at.
                            continue;
                        }

                        label.DrawLeaderLine = _options.ShowLabelLines;
                        label.Angle = dimension.DimensionLineAngle;

                        // With hangers shown, every hanger on this joint is attached to the label
                        // by scanning all hanger slots. Slots that fail TryFindHanger are ignored.
                        if (_options.ShowHangers)
                        {
                            label.DisplayHangerData = true;
                            var joinedHangers = new List<Hanger>();
                            for (int index = 0; index < this._hangerData.Size; index++)
                            {
                                if (this._hangerData.TryFindHanger(index, out Hanger hanger) && (hanger.JointId == label.JointId))
                                {
                                    joinedHangers.Add(hanger);
                                }
                            }

                            label.UpdateHangers(joinedHangers);

                            // DisplayBracketOnly is set only here, so the
                            // BearingLabelButBracketOnly filter keeps a label only when hangers
                            // are shown and this joint has at least one.
                            if (joinedHangers.Count > 0 && jointLabelFilter == JointLabelFilter.BearingLabelButBracketOnly)
                            {
                                label.DisplayBracketOnly = true;
                            }
                        }

                        if (orientation == DimensionOrientation.BottomN)
                        {
                            // The step shift is computed only on BottomN, where a joint can sit on
                            // a step between bottom chord pieces.
                            this.ApplyBottomChordStepShift(joint, label);
                        }

                        // For these filters the label is kept only when its own test below passes.
                        // Any other filter keeps every label in this branch.
                        if (jointLabelFilter == JointLabelFilter.OnlyPlatedJoints ||
                            jointLabelFilter == JointLabelFilter.OnlyJointsWithConnectors ||
                            jointLabelFilter == JointLabelFilter.BearingLabelButBracketOnly ||
                            jointLabelFilter == JointLabelFilter.OnlyFritedJoints ||
                            jointLabelFilter == JointLabelFilter.OnlyBearingJoints)
                        {
                            // A label that fails its filter's test is dropped with continue, so
                            // AddLabel below is never reached for it.
                            if (!((jointLabelFilter == JointLabelFilter.OnlyPlatedJoints && !label.IsPlated && !isBearingJoint) ||
                                (jointLabelFilter == JointLabelFilter.OnlyJointsWithConnectors && label.IsPlated) ||
                                (jointLabelFilter == JointLabelFilter.BearingLabelButBracketOnly && label.DisplayBracketOnly) ||
                                (jointLabelFilter == JointLabelFilter.OnlyFritedJoints && !label.IsPlated && isBearingJoint) ||
                                (jointLabelFilter == JointLabelFilter.OnlyBearingJoints && isBearingJoint)))
                            {
                                continue;
                            }
                        }

                        dimension.AddLabel(label);
                    }
                }

                // Returning here stops the general loop below from adding a second set of labels
                // for the same joints.
                return;
            }

            // This loop covers Top, Bottom, Left, Right, QueenSlope and any other orientation.
            // Unlike the branch above, it builds a label even when no member is found for the
            // joint. otherIds runs in step with otherJoints.
            this._mainShape.FindBasicJointLabels(orientation, out var otherJoints, out var otherIds, this._options.ShowBearingJoints);
            for (int iterator = 0; iterator < otherJoints.Count; iterator++)
            {
                var joint = otherJoints[iterator];
                var isBearingJoint = joint.IsBearingJoint;
                // No MemberId or Member is set on labels from this loop.
                var label = new Label(dimension.DefinitionId, dimensionInfo);
                label.JointId = joint.Id;
                var jointCentre = joint.Centre;

                // On QueenSlope the label is pushed off the joint along its member, so the member
                // id for this joint is needed to find the member line.
                if (orientation == DimensionOrientation.QueenSlope)
                {
                    var memberId = otherIds[iterator];
                    // dist stays 0 unless every step below succeeds, in which case the label stays
                    // on the joint centre.
                    double dist = 0;
                    if (this._mainShape.TryFindMemberLine(0, memberId, out Vector2 start, out Vector2 end))
                    {
                        var left_sw = new LineEquation2();
                        // Builds the member's line from its two end points. A result not above
                        // zero leaves dist at 0.
                        if (Legacy.CalcLinePointPoint(ref left_sw, start, end, 0.0d) > 0)
                        {
                            // A parallel through the joint centre, then a perpendicular to it
                            // through the same point, gives a line crossing the member at right
                            // angles through the joint.
                            var lineParallelPoint = new LineEquation2();
                            Legacy.CalcLineParallelPoint(ref lineParallelPoint, left_sw, jointCentre);
                            var lineParralelNN = new LineEquation2();
                            Legacy.CalcLinePerpPoint(ref lineParralelNN, lineParallelPoint, jointCentre, 0.0d);
                            var lineParralelN_match_NN = lineParralelNN;
                            // Copying the perpendicular and moving its Distance term by 100 gives
                            // a second perpendicular line a fixed offset along the member.
                            lineParralelN_match_NN.Distance += 100.0d;
                            // start and end are passed by ref, so when both intersections succeed
                            // they hold the crossing points on the member line rather than the
                            // member's end points, and these are what the label receives below.
                            if (Legacy.IntersectLines(ref start, lineParralelNN, left_sw) && Legacy.IntersectLines(ref end, left_sw, lineParralelN_match_NN))
                            {
                                // The label offset is one and a half member depths; for a member
                                // 90 deep that is 135.
                                dist = 1.5 * this._mainShape.CalculateMemberDepth(memberId);
                            }
                        }
                    }

                    label.UpdateOriginalLabelPosition(jointCentre, dist, start, end);
                    // QueenSlope joints to the right of the apex are flagged as special
                    // connections, so the two slopes can be laid out differently.
                    if (jointCentre.X > this._apex.X)
                    {
                        label.IsSpecialConnection = true;
                    }
                }
                else
                {
                    label.UpdateOriginalLabelPosition(jointCentre);
                }

                if (designPlus)
                {
                    label.DisplayJointNumber = false;
                    label.ShowJointNumberAsLetter = false;
                    label.CircleValues = false;
                }
                else
                {
                    label.DisplayJointNumber = this._options.ShowLabelJointNum;
                    label.ShowJointNumberAsLetter = this._options.ShowJointLabelsAsLetter;
                    label.CircleValues = this._options.CircleJointValues;
                }

                // IsPlated starts false and is set true only if a plate on this joint is found
                // below.
                label.IsPlated = false;
                label.FontName = dimensionInfo.FontName;
                label.TextSize = dimensionInfo.FontSize;
                label.TextWeight = dimensionInfo.FontWeight;
                if (dimensionInfo.IsTextStyleOverridden)
                {
                    label.TextStyle = dimensionInfo.TextStyle;
                }

                if (dimensionInfo.IsTextColourOverridden)
                {
                    label.TextColour = dimensionInfo.TextColour;
                }

                label.IsForPlanDiagram = IsPlanDiagram;
                label.OrientationStyle = _options.PlateOrientationStyle;
                label.PlateLabelLayoutMode = _options.PlateLabelLayoutMode;

                // Same rule as the first branch: plate display settings apply only for DesignPlus
                // or when plates are not labelled separately.
                if (designPlus || !_options.ShowPlateLabelsSeparately)
                {
                    label.IsPlateAngleVisible = _options.ShowLabelPlateAngle;
                    label.DisplayPlateName = designPlus || _options.ShowLabelPlateName;
                    label.DisplayPlateSize = _options.ShowLabelPlateSize;
                    label.UseOpaqueBackground = _options.ShowPlateLabelOpaque;
                    label.DrawBoxStatus = _options.BoxPlateLabel;
                }

                // Applied after the block above, so the dimension override wins over
                // ShowPlateLabelOpaque.
                if (dimension.IsOpaqueOverridden)
                {
                    label.UseOpaqueBackground = dimension.IsOpaque;
                    label.IsOpaqueOverridden = true;
                }

                if (dimensionInfo.IsShowBoxOverridden)
                {
                    label.DrawBoxStatus = dimensionInfo.ShowBox;
                    label.OutlineColour = dimensionInfo.BoxColour;
                    label.IsDrawBoxOverridden = true;
                }

                var plateFound = false;
                var plateLabelInfoData = new List<PlateLabelInfo>();
                // A joint can have several plates, so every matching plate is collected, in
                // _plates order.
                foreach (var plate in this._plates)
                {
                    if (plate.JointId == joint.Id)
                    {
                        PlateLabelInfo plateLabelInfo = default(PlateLabelInfo);
                        plateLabelInfo.PlateName = $" {plate.Name} ";
                        plateLabelInfo.PlateType = $" {plate.Type} ";
                        plateLabelInfo.Angle = plate.FindAngle();
                        plateLabelInfo.IsInverted = plate.IsInverted;
                        plateLabelInfoData.Add(plateLabelInfo);
                        plateFound = true;
                    }
                }

                if (plateFound)
                {
                    label.UpdatePlateInfoData(plateLabelInfoData);
                    label.IsPlated = true;
                }

                label.DrawLeaderLine = this._options.ShowLabelLines;
                label.Angle = dimension.DimensionLineAngle;

                // Hangers on this joint are attached the same way as in the first branch, and only
                // here can DisplayBracketOnly become true.
                if (this._options.ShowHangers)
                {
                    label.DisplayHangerData = true;
                    var joinedHangers = new List<Hanger>();
                    for (int index = 0; index < this._hangerData.Size; index++)
                    {
                        if (this._hangerData.TryFindHanger(index, out Hanger hanger) && (hanger.JointId == label.JointId))
                        {
                            joinedHangers.Add(hanger);
                        }
                    }

                    label.UpdateHangers(joinedHangers);

                    if (joinedHangers.Count > 0 && jointLabelFilter == JointLabelFilter.BearingLabelButBracketOnly)
                    {
                        label.DisplayBracketOnly = true;
                    }
                }

                bool draw;
                // The filter decides whether the label is added. Any filter value not listed keeps
                // the label.
                switch (jointLabelFilter)
                {
                    case JointLabelFilter.OnlyPlatedJoints:     draw = !label.IsPlated && !isBearingJoint; break;
                    case JointLabelFilter.OnlyJointsWithConnectors: draw = label.IsPlated; break;
                    case JointLabelFilter.BearingLabelButBracketOnly: draw = label.DisplayBracketOnly; break;
                    case JointLabelFilter.OnlyFritedJoints:     draw = !label.IsPlated & isBearingJoint; break;
                    case JointLabelFilter.OnlyBearingJoints:     draw = isBearingJoint; break;
                    default:                                    draw = true; break;
                }

                // Left and Right dimensions also require the joint's member to be a vertical on
                // that half of the frame. For example, a vertical at X 1200 in a frame spanning 0
                // to 6000 passes for Left but not for Right.
                if (draw && orientation == DimensionOrientation.Left)
                {
                    draw = ValidVerticalJoint(otherIds[iterator], true);
                }
                else if (draw && orientation == DimensionOrientation.Right)
                {
                    draw = ValidVerticalJoint(otherIds[iterator], false);
                }

                if (draw)
                {
                    dimension.AddLabel(label);
                }
            }
        }

        /// <summary>
        /// This method adjusts the label placement when it is on step of the bottom chord duo split (right side).
        /// </summary>
        /// <param name="joint">Current joint.</param>
        /// <param name="label">Current label.</param>
        private void ApplyBottomChordStepShift(Joint joint, Label label)
        {
            // Scans the joint's members for one vertical and one horizontal bottom-chord piece.
            // The shift is applied only when both are found.
            Member verticalMember = null;
            Member underlyingMember = null;

            foreach (var memberId in joint.MemberIds)
            {
                if (TryFindMemberById(memberId, out Member member) && member.MemberType == CutMemberType.BottomChordSet)
                {
                    if (member.IsVertical(false))
                    {
                        verticalMember = member;
                    }
                    else if (member.IsHorizontal())
                    {
                        underlyingMember = member;
                    }

                    // The scan stops as soon as both pieces are found. If several match, the last
                    // one seen before that point is kept.
                    if (verticalMember != null && underlyingMember != null)
                    {
                        break;
                    }
                }
            }

            if (verticalMember != null && underlyingMember != null)
            {
                double verticalMemberWidth = 0, verticalMemberCentreX = 0;
                if (verticalMember.TryFindBottomLeft(out Vector2 verticalBottomLeft) && verticalMember.TryFindBottomRight(out Vector2 verticalBottomRight))
                {
                    // verticalMemberWidth holds half the bottom edge span. For corners at X 100
                    // and 140 it is 20, and the centre is 120.
                    verticalMemberWidth = (verticalBottomRight.X - verticalBottomLeft.X) / 2;
                    verticalMemberCentreX = (verticalBottomRight.X + verticalBottomLeft.X) / 2;
                }

                double underlyingMemberCentreX = 0;
                if (underlyingMember.TryFindBottomLeft(out Vector2 underlyingBottomLeft) && underlyingMember.TryFindBottomRight(out Vector2 underlyingBottomRight))
                {
                    // If the horizontal member's corners cannot be found, its centre stays 0,
                    // which places it left of any vertical with a positive centre.
                    underlyingMemberCentreX = (underlyingBottomRight.X + underlyingBottomLeft.X) / 2;
                }

                // A shift is applied only when the vertical's bottom-left Y is above the
                // horizontal member's by more than 0.0001, so a step exists.
                if (Tolerance.IsGreaterThan(verticalBottomLeft.Y, underlyingBottomLeft.Y, 0.0001))
                {
                    // The label moves half the vertical's width towards the horizontal member. A
                    // vertical centred at 120 beside a horizontal centred at 500 gives +20; one
                    // centred at 800 gives -20.
                    if (verticalMemberCentreX < underlyingMemberCentreX)
                    {
                        label.BottomStepShift = verticalMemberWidth;
                    }
                    else
                    {
                        label.BottomStepShift = -verticalMemberWidth;
                    }
                }
            }
        }

        /// <summary>
        /// This method finds a member by its `memberId` from the list of members.
        /// </summary>
        /// <param name="memberId">Indexer member in member objects.</param>
        /// <param name="member">Member found by `memberId`.</param>
        /// <returns>true if found otherwise false.</returns>
        private bool TryFindMemberById(string memberId, out Member member)
        {
            // Linear search over _members; the first member whose id matches wins, and a missing
            // id returns false with member set to null.
            foreach (var item in _members)
            {
                if (item.Member.Id == memberId)
                {
                    member = item.Member;
                    return true;
                }
            }

            member = null;
            return false;
        }

        /// <summary>
        /// This method checks Verticals are valid joint or not.
        /// </summary>
        /// <param name="memberId">Current memberId.</param>
        /// <param name="left">Left or Right side joint.</param>
        /// <returns>Whether the joint is valid or not.</returns>
        private bool ValidVerticalJoint(string memberId, bool left)
        {
            Member member;
            // Uses the main shape's member lookup, not the _members list searched by
            // TryFindMemberById.
            if (this._mainShape.TryFindMemberById(memberId, out member))
            {
                // Only members that are vertical and have a bottom-left corner can pass. Anything
                // else falls through to false.
                if (member.IsVertical(false) && member.TryFindBottomLeft(out Vector2 BLPointForVertical))
                {
                    // middle is the midpoint between the frame's leftmost and rightmost points.
                    var middle = (_mainShape.FindExtremity(ExtremityType.Rightmost).X + _mainShape.FindExtremity(ExtremityType.Leftmost).X) / 2;
                    if (left)
                    {
                        // Both tests are strict, so a vertical whose bottom-left X equals the
                        // middle is rejected for both Left and Right.
                        return BLPointForVertical.X < middle;
                    }
                    else
                    {
                        return BLPointForVertical.X > middle;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adds one label per hanger that suits this dimension's side, keeping either only
        /// hold-downs or only non-hold-downs according to holdDownOnly.
        /// </summary>
        private void AddHangerLabels(Dimension dimension, DimensionPointOptions dimensionInfo, bool holdDownOnly)
        {
            DimensionOrientation orientation = dimension.Orientation;
            // Top, TopN and TopN1 take top hangers, and Bottom, BottomN1 and BottomN take the
            // others. Any other orientation takes no hanger at all.
            var forkedDirection1 = orientation == DimensionOrientation.Top || orientation == DimensionOrientation.TopN || orientation == DimensionOrientation.TopN1;
            var forkedDirection2 = orientation == DimensionOrientation.Bottom || orientation == DimensionOrientation.BottomN1 || orientation == DimensionOrientation.BottomN;

            for (int index = 0; index < _hangerData.Size; index++)
            {
                if (!_hangerData.TryFindHanger(index, out Hanger hanger))
                {
                    continue;
                }

                // A hanger not flagged for the elevation is still labelled when
                // AlwaysShowAllHangers is set.
                if (!hanger.ShowOnElevation && !_options.AlwaysShowAllHangers)
                {
                    continue;
                }

                // A hanger is kept only when it is a top hanger on a top-type dimension, or a
                // non-top hanger on a bottom-type dimension. For example, a top hanger on Bottom
                // is skipped.
                if ((!forkedDirection1 || !hanger.IsTopHanger) && (!forkedDirection2 || hanger.IsTopHanger))
                {
                    continue;
                }

                var label = new Label(dimension.DefinitionId, dimensionInfo);
                var joinedHangers = new List<Hanger>();

                // Hangers of the other kind pass the checks above but never reach AddLabel, so
                // each call labels only one kind.
                if ((holdDownOnly && hanger.IsHoldDown) || (!holdDownOnly && !hanger.IsHoldDown))
                {
                    joinedHangers.Add(hanger);
                    // When the hanger's joint has no member, MemberId is set to an empty string.
                    if (!this._mainShape.TryFindJointMember(hanger.JointId, out string memberId, out var memberType, out var member))
                    {
                        memberId = string.Empty;
                    }

                    label.DisplayHangerData = true;
                    label.MemberId = memberId;
                    label.Member = member;
                    label.UpdateHangers(joinedHangers);
                    // JointId is set to -1 rather than the hanger's joint, and the label is placed
                    // at the hanger's own location.
                    label.JointId = -1;
                    label.UpdateOriginalLabelPosition(hanger.Location);
                    label.FontName = dimensionInfo.FontName;
                    label.TextSize = dimensionInfo.FontSize;
                    // Text style, colour and outline are copied from the point options without
                    // checking their override flags, unlike plate and joint labels.
                    label.TextStyle = dimensionInfo.TextStyle;
                    label.TextWeight = dimensionInfo.FontWeight;
                    label.TextColour = dimensionInfo.TextColour;
                    label.OutlineColour = dimensionInfo.BoxColour;
                    label.DrawLeaderLine = _options.ShowLabelLines;
                    label.Angle = dimension.DimensionLineAngle;

                    if (dimension.IsOpaqueOverridden)
                    {
                        label.UseOpaqueBackground = dimension.IsOpaque;
                    }
                    else
                    {
                        label.UseOpaqueBackground = _options.ShowPlateLabelOpaque;
                    }

                    // The box follows the point options only when overridden; otherwise it uses
                    // BoxHangerLabels rather than the plate box setting.
                    if (dimensionInfo.IsShowBoxOverridden)
                    {
                        label.DrawBoxStatus = dimensionInfo.ShowBox;
                    }
                    else
                    {
                        label.DrawBoxStatus = _options.BoxHangerLabels;
                    }
                    dimension.AddLabel(label);
                }
            }
        }

        /// <summary>
        /// This method adds the inner bearing labels to the chart.
        /// </summary>
        /// <param name="dimension">The dimension object containing the labels.</param>
        /// <param name="dimensionInfo">The dimension options object (font etc).</param>
        private void AddInnerBearingLabels(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            DimensionOrientation orientation = dimension.Orientation;
            // Inner-bearing labels are made only for Top, Bottom, BottomN and BottomN1 dimensions.
            // Any other orientation returns with nothing added.
            if (orientation != DimensionOrientation.Top && orientation != DimensionOrientation.Bottom && orientation != DimensionOrientation.BottomN && orientation != DimensionOrientation.BottomN1)
            {
                return;
            }

            foreach (var item in this._innerBearings)
            {
                // One label per inner bearing, with no hanger data and no joint number. It shows
                // only the fixed support text from the resource table.
                var label = new Label(dimension.DefinitionId, dimensionInfo);
                label.DisplayHangerData = false;
                label.DisplayJointNumber = false;

                label.IsInternalSupportLabel = true;
                label.SimpleLabelText = FrameImageResourceHelper.GetResourceString("Label_InnerBearing_SupportText");
                label.SimpleLabelAlignment = 6u;
                if (dimensionInfo.TextOrientation == TextOrientation.Distance)
                {
                    // When text runs along the distance, the support text is turned by -90; other
                    // orientations leave SimpleLabelAngle unset.
                    label.SimpleLabelAngle = -90.0d;
                }

                label.JointId = -1;
                Rectangle extents = item.GetExtents();
                // The label starts at the centre of the bearing's extents rectangle.
                label.UpdateOriginalLabelPosition(extents.Centre);
                if (!_mainShape.TryFindJointMember(item.JointId, out string memberId, out var memberType, out var member))
                {
                    memberId = string.Empty;
                }

                label.MemberId = memberId;
                label.FontName = dimensionInfo.FontName;
                label.TextSize = dimensionInfo.FontSize;
                label.TextColour = dimensionInfo.TextColour;
                label.TextWeight = dimensionInfo.FontWeight;
                label.TextStyle = dimensionInfo.TextStyle;
                label.DrawLeaderLine = false;
                // Box, outline and opacity are taken directly from the point options and the
                // dimension, with no fallback to global options.
                label.DrawBoxStatus = dimensionInfo.ShowBox;
                label.OutlineColour = dimensionInfo.BoxColour;
                label.UseOpaqueBackground = dimension.IsOpaque;

                dimension.AddLabel(label);
            }
        }

        /// <summary>
        /// This method performs the work to populate the Hanger dimension with the required labels to represent the hangers.
        /// </summary>
        /// <param name="dimension">The Dimension to be populated.</param>
        /// <param name="dimensionInfo">The DimensionOptions.</param>
        private void AddHangerLocationPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
        {
            var orientation = dimension.Orientation;
            // Builds a single dimension point for the hangers rather than labels. Tick lengths are
            // set for this orientation before the point data is initialised from the options.
            var dimPoint = new DimPoint(dimensionInfo);

            this.UpdateTickLengths(dimension.Orientation, dimPoint);
            dimPoint.InitialiseData(dimensionInfo);

            // The dimension line angle is in radians, and the point takes degrees.
            dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
            dimPoint.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;

            // Any distance text location other than Centre moves the text off the middle: TextSpot
            // on and ToggleMidText 0. Centre gives the reverse.
            if (dimensionInfo.DistanceTextLocation != DistanceLocation.Centre)
            {
                dimPoint.TextSpot = true;
                dimPoint.ToggleMidText = 0;
            }
            else
            {
                dimPoint.TextSpot = false;
                dimPoint.ToggleMidText = 1;
            }

            // We need to know the hanger selection approach. This is based on the joint orientation (not the dimension orientation as they can be opposite, for example drop hangers).
            var hangerSelection = dimensionInfo.PointOptions.GetEnumPropertyValue("HangerSelection", HangerSelection.All);

            // Additional selection is based on the hanger type, however, this only occurs when the hanger selection is not All.
            var hangerType = HangerType.All;
            if (hangerSelection != HangerSelection.All)
            {
                hangerType = dimensionInfo.PointOptions.GetEnumPropertyValue("HangerType", HangerType.All);
            }

            var joinedHangers = new List<Hanger>();
            for (int index = 0; index < this._hangerData.Size; index++)
            {
                // A hanger is kept only if it can be read, fits this orientation for the selection
                // mode, and matches the selection and type.
                if (this._hangerData.TryFindHanger(index, out Hanger hanger) && ConsiderHanger(hanger, orientation, hangerSelection) && IsHangerSelected(hanger, hangerSelection, hangerType))
                {
                    joinedHangers.Add(hanger);
                }
            }

            var byHangerType = hangerSelection != HangerSelection.All;
            // With HangerType.All the key has no type suffix. With HangerSelection.All it becomes
            // "Label_HangerSelection_All"; a specific type adds "_" and the type name.
            var hangerTypeInfo = hangerType == HangerType.All ? string.Empty : "_" + hangerType.ToString();
            var measureTypeResource = $"Label_HangerSelection_{hangerSelection}{hangerTypeInfo}";
            AddHangerPointToDimension(dimension, dimensionInfo, dimPoint, joinedHangers, byHangerType, measureTypeResource, true);
        }
    }
}
