/*
 * Turns each dimension point request into points, labels, annotations or angles on a Dimension by
 * routing the request's FramePoint id to a builder method. DimensionAddPoints records the size of
 * every collection a builder can append to, runs the matching builder, and then compares the sizes
 * again. If nothing was added and _unusedDimensions is set, it records the request as an unused
 * dimension point. The two beam pocket builders read the main shape's BeamPockets and add a pair
 * of points for each pocket. Each point stores its frame position first, then its position mapped
 * by AlterCoordinate for the dimension's current Orientation, so any builder that changes
 * Orientation affects the builders that run after it.
 */
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.MathHelper;
using System.Collections.Generic;
using FrameData = LormeNix.Reporting.FrameImageHelper.FrameData;

namespace LormeNix.Reporting.FrameImageRenderer
{
  /// <summary>
  /// A class that holds information between designers shown inside a 'diagram' picture box.
  /// </summary>
  internal partial class Diagram : ILoggable
  {
    /// <summary>
    /// Adds the specified points to the dimension
    /// </summary>
    /// <param name="dimension"></param>
    /// <param name="dimensionOptions">The definition of the dimension</param>
    /// <param name="dimensionInfo"></param>
    private void DimensionAddPoints(Dimension dimension, DimensionOptions dimensionOptions, DimensionPointOptions dimensionInfo)
    {
      // The five counts are taken before dispatch because the check after the switch uses them as
      // the only sign that this request produced output; a builder that only edits existing
      // entries, without appending, still looks unused.
      int pointCount = dimension.Points.Count;
      int altPointCount = dimension.AlternativeLinePoints.Count;
      int labelCount = dimension.Labels.Count;
      int annotationCount = dimension.Annotations.Count;
      int angleCount = dimension.AngleDimensions.Count;

      // One FramePoint maps to one builder. There is no default case, so an id not listed below
      // adds nothing and ends in the unused branch when _unusedDimensions is set.
      switch (dimensionInfo.PointId)
      {
        // Left, Right, Top, Bottom and the two Inside ids all share AddExtremePoints and differ
        // only in the ExtremeDiagramPoint they ask for; LeftExtreme and RightExtreme use their own
        // end-point builders instead.
        case FramePoint.Left:
          AddExtremePoints(dimension, ExtremeDiagramPoint.LeftMost, dimensionInfo);
          break;
        case FramePoint.Right:
          AddExtremePoints(dimension, ExtremeDiagramPoint.RightMost, dimensionInfo);
          break;
        case FramePoint.LeftExtreme:
          AddExtremeLeftEndPoint(dimension, dimensionInfo);
          break;
        case FramePoint.RightExtreme:
          AddExtremeRightEndPoint(dimension, dimensionInfo);
          break;
        case FramePoint.Top:
          AddExtremePoints(dimension, ExtremeDiagramPoint.TopMost, dimensionInfo);
          break;
        case FramePoint.Bottom:
          AddExtremePoints(dimension, ExtremeDiagramPoint.BottomMost, dimensionInfo);
          break;
        case FramePoint.LeftInside:
          AddExtremePoints(dimension, ExtremeDiagramPoint.LeftMostOusideWall, dimensionInfo);
          break;
        case FramePoint.RightInside:
          AddExtremePoints(dimension, ExtremeDiagramPoint.RightMostOutsideWall, dimensionInfo);
          break;
        case FramePoint.Supports:
          AddBearingPoints(dimension, dimensionInfo);
          break;
        case FramePoint.SupportsExtreme:
          AddExtremeBearingPoints(dimension, dimensionInfo);
          break;
        case FramePoint.TrussToTruss:
          AddTrussPoint(dimension, dimensionInfo);
          break;
        case FramePoint.Peak:
          AddApexPoint(dimension, dimensionInfo);
          break;
        // Joint and JointConnector make the same call, so the two ids produce identical output
        // here.
        case FramePoint.Joint:
          AddJointLabels(dimension, dimensionInfo);
          break;
        case FramePoint.JointConnector:
          AddJointLabels(dimension, dimensionInfo);
          break;
        case FramePoint.Plate:
          AddPlateLabels(dimension, dimensionInfo);
          break;
        case FramePoint.Scab:
          AddScabLabels(dimension, dimensionInfo);
          break;
        // Each member-end case passes topChord: true. The cases differ in isScab (null, false or
        // true), isExtreme and whether only stacked chords are used, and ExtremeMemberEnd and
        // StackedMembers use their own builders.
        case FramePoint.ExtremeMemberEnd:
          AddExtremeMemberEnds(dimension, dimensionInfo, topChord: true, isScab: null);
          break;
        case FramePoint.MemberEnd:
          AddMemberEnds(dimension, dimensionInfo, topChord: true, isScab: null, isExtreme: false, justStackChords: false);
          break;
        case FramePoint.ExtremeTopChordEnd:
          AddTopChordExtremePoint(dimension, dimensionInfo);
          break;
        case FramePoint.TopMemberEnd:
          AddMemberEnds(dimension, dimensionInfo, topChord: true, isScab: false, isExtreme: false, justStackChords: false);
          break;
        case FramePoint.BottomMemberEnd:
          AddMemberEnds(dimension, dimensionInfo, topChord: true, isScab: true, isExtreme: false, justStackChords: false);
          break;
        case FramePoint.StackedMembers:
          AddMemberEndsStackChords(dimension, dimensionInfo, topChord: true, isScab: null);
          break;
        // TopAngle is one of only two cases that receive the DimensionOptions; the other is
        // PanelDiagonalPoints.
        case FramePoint.TopAngle:
          AddAngles(dimension, dimensionOptions, dimensionInfo);
          break;
        case FramePoint.RoomHeight:
          AddRoomHeight(dimension, dimensionInfo);
          break;
        case FramePoint.RoomWidth:
          AddRoomWidth(dimension, dimensionInfo);
          break;
        case FramePoint.AtticWall:
          AddAtticWall(dimension, dimensionInfo);
          break;
        case FramePoint.LeftClearance:
          // The bool selects the side, false for left and true for right; the same convention
          // applies to LeftHeight and RightHeight below.
          AddBearingHeight(dimension, false, dimensionInfo);
          break;
        case FramePoint.RightClearance:
          AddBearingHeight(dimension, true, dimensionInfo);
          break;
        case FramePoint.LeftHeight:
          AddVerticalHeight(dimension, false, dimensionInfo);
          break;
        case FramePoint.RightHeight:
          AddVerticalHeight(dimension, true, dimensionInfo);
          break;
        case FramePoint.Walls:
          AddWallPoints(dimension, dimensionInfo);
          break;
        case FramePoint.LeftCavityWall:
          AddCavityWall(dimension, dimensionInfo);
          break;
        case FramePoint.RightCavityWall:
          AddCavityWall(dimension, dimensionInfo, right: true);
          break;
        case FramePoint.BottomHeel:
          AddHeelHeight(dimension, dimensionInfo);
          break;
        // FindSuitableMemberType is evaluated in this case itself. Any type other than TopChord,
        // not only BottomChord, takes the else branch, which dimensions both End and Nib joints on
        // the bottom chord, whereas the top chord branch only gets End joints.
        case FramePoint.Nib:
          if (dimension.FindSuitableMemberType() == FrameData.CutMemberType.TopChord)
          {
            AddJointPoints(dimension, JointType.End, FrameData.CutMemberType.TopChord, dimensionInfo);
          }
          else
          {
            AddJointPoints(dimension, JointType.End, FrameData.CutMemberType.BottomChord, dimensionInfo);
            AddJointPoints(dimension, JointType.Nib, FrameData.CutMemberType.BottomChord, dimensionInfo);
          }
          break;
        // Multi-web joints are added before single-web joints on the same chord, so their points
        // come first in the dimension.
        case FramePoint.Web:
          if (dimension.FindSuitableMemberType() == FrameData.CutMemberType.TopChord)
          {
            AddJointPoints(dimension, JointType.MultiWeb, FrameData.CutMemberType.TopChord, dimensionInfo);
            AddJointPoints(dimension, JointType.SingleWeb, FrameData.CutMemberType.TopChord, dimensionInfo);
          }
          else
          {
            AddJointPoints(dimension, JointType.MultiWeb, FrameData.CutMemberType.BottomChord, dimensionInfo);
            AddJointPoints(dimension, JointType.SingleWeb, FrameData.CutMemberType.BottomChord, dimensionInfo);
          }
          break;
        // All three joint kinds use one suitable member type. Only the vertical webs skip the
        // member termination check, via NoCheck, while the splice kinds use the default check of
        // AddJointPoints.
        case FramePoint.TBSeating:
          FrameData.CutMemberType bottomChordType = dimension.FindSuitableMemberType();
          AddJointPoints(dimension, JointType.BentSplice, bottomChordType, dimensionInfo);
          AddJointPoints(dimension, JointType.Splice, bottomChordType, dimensionInfo);
          AddJointPoints(dimension, JointType.VerticalWeb, bottomChordType, dimensionInfo, terminationCheck: Shape.MemberTerminationCheck.NoCheck);
          break;
        case FramePoint.WallJoint:
          AddJointPoints(dimension, JointType.Wall, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        // The bool picks the right-hand wall joints when true, matching the clearance and height
        // cases.
        case FramePoint.LeftWallJoint:
          AddWallJointPoints(dimension, JointType.Wall, false, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.RightWallJoint:
          AddWallJointPoints(dimension, JointType.Wall, true , dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        // VerticalWeb always dimensions against the Hanger member type, whereas Vertical below
        // uses whatever FindSuitableMemberType returns for the same joint kind.
        case FramePoint.VerticalWeb:
          AddJointPoints(dimension, JointType.VerticalWeb, FrameData.CutMemberType.Hanger, dimensionInfo);
          break;
        case FramePoint.Vertical:
          AddJointPoints(dimension, JointType.VerticalWeb, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.All:
          AddJointPoints(dimension, JointType.Any, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.EndVertical:
          if (dimension.FindSuitableMemberType() == FrameData.CutMemberType.TopChord)
          {
            AddJointPoints(dimension, JointType.EndVertical, FrameData.CutMemberType.TopChord, dimensionInfo);
            AddJointPoints(dimension, JointType.Nib, FrameData.CutMemberType.TopChord, dimensionInfo);
          }
          else
          {
            AddJointPoints(dimension, JointType.EndVertical, FrameData.CutMemberType.BottomChord, dimensionInfo);
            AddJointPoints(dimension, JointType.Nib, FrameData.CutMemberType.BottomChord, dimensionInfo);
          }
          break;
        case FramePoint.NibJoint:
          AddJointPoints(dimension, JointType.Nib, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.TopBottomChord:
          AddJointPoints(dimension, JointType.TopBottom, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.Collar:
          AddJointPoints(dimension, JointType.Collar, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.HorizontalTopChord:
          AddJointPoints(dimension, JointType.HorizontalTopChord, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.ApexJoint:
          // ApexJoint always dimensions against the top chord, whatever member type the dimension
          // would otherwise pick.
          AddJointPoints(dimension, JointType.Apex, FrameData.CutMemberType.TopChord, dimensionInfo);
          break;
        case FramePoint.USPVertical:
          AddJointPoints(dimension, JointType.USPVertical, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.USPSingleWeb:
          AddJointPoints(dimension, JointType.USPSingleWeb, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.USPMultiWeb:
          AddJointPoints(dimension, JointType.USPMultiWeb, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.USPEnd:
          AddJointPoints(dimension, JointType.USPEnd, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.ProfileJoint:
          AddProfileJointPoints(dimension, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.SpecialHeel:
          AddSpecialHeelPoint(dimension, dimensionInfo);
          break;
        case FramePoint.SpecialHeelActual:
          AddUserSpecifiedHeelPoint(dimension, dimensionInfo);
          break;
        case FramePoint.PosiPlate:
          AddPosiPoints(dimension, dimensionInfo);
          break;
        case FramePoint.TopJig:
          AddJigPoints(dimension, dimensionInfo, false);
          break;
        case FramePoint.BottomJig:
          AddJigPoints(dimension, dimensionInfo, true);
          break;
        case FramePoint.CamberHeight:
          AddCamberPoints(dimension, dimensionInfo);
          break;
        case FramePoint.Stub:
          AddStubPoints(dimension, dimensionInfo);
          break;
        case FramePoint.AnalogJointChords:
          AddAnalogPoints(dimension, AnalogPointStyle.Chord, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.AnalogJointBearing:
          AddAnalogPoints(dimension, AnalogPointStyle.Bearing, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.AnalogJointEnds:
          AddEndVerticals(dimension, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        // HangerLabel first forces the dimension onto an axis. TopLeftDiagonal and
        // TopRightDiagonal become Horizontal and any other non-axis orientation becomes Vertical.
        // The change is written back to the dimension, so it persists after this call.
        case FramePoint.HangerLabel:
          {
            DimensionOrientation orientation = dimension.Orientation;
            if (orientation != DimensionOrientation.Horizontal && orientation != DimensionOrientation.Vertical)
            {
              if (orientation == DimensionOrientation.TopLeftDiagonal || orientation == DimensionOrientation.TopRightDiagonal)
              {
                orientation = DimensionOrientation.Horizontal;
              }
              else
              {
                orientation = DimensionOrientation.Vertical;
              }
              dimension.Orientation = orientation;
            }

            AddHangerLabels(dimension, dimensionInfo, false);
          }
          break;
        case FramePoint.SubJointPoint:
          // SubJointPoint and PinnedJointPoint both target TopBottom joints. They differ only in
          // the termination check: at least one member running through for sub joints, every
          // member terminating for pinned joints.
          AddJointPoints(dimension, JointType.TopBottom, dimension.FindSuitableMemberType(), dimensionInfo, Shape.MemberTerminationCheck.AtLeastOneThrough);
          break;
        case FramePoint.PinnedJointPoint:
          AddJointPoints(dimension, JointType.TopBottom, dimension.FindSuitableMemberType(), dimensionInfo, Shape.MemberTerminationCheck.AllTerminate);
          break;
        case FramePoint.TopChordToWallPointLeftExtreme:
          AddExtremeTCToWallPoints(dimension, dimensionInfo);
          break;
        case FramePoint.TopChordToCollarPointLeftExtreme:
          AddExtremeTCToCollarPoints(dimension, dimensionInfo);
          break;
        case FramePoint.TopChordToWebPointLeftExtreme:
          AddExtremeTCToWebPoints(dimension, dimensionInfo);
          break;
        case FramePoint.WebToWeb:
          AddJointPoints(dimension, JointType.WebWeb, FrameData.CutMemberType.Hanger, dimensionInfo);
          break;
        case FramePoint.StripePoint:
          AddVariants(dimension, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.AtticWebPostPoint:
          AddJointPoints(dimension, JointType.HorizontalWeb, FrameData.CutMemberType.TopChord, dimensionInfo);
          break;
        case FramePoint.AtticWebPostEndPoint:
          AddJointPoints(dimension, JointType.HorizontalWeb, FrameData.CutMemberType.Hanger, dimensionInfo);
          break;
        case FramePoint.HorizontalWebEnd:
          AddJointPoints(dimension, JointType.HorizontalWebEnd, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.LeftHaunch:
          AddJointPoints(dimension, JointType.Haunch, dimension.FindSuitableMemberType(), dimensionInfo);
          break;
        case FramePoint.EndHeight:
          {
            // EndVerticalsOnly is read from the point options with false as the fallback, so
            // requests that do not carry the property take the AddEndHeight path.
            bool endVerticalsOnly = dimensionInfo.PointOptions.GetBoolPropertyValue(nameof(EndHeightDimensionLayout.EndVerticalsOnly), false);
            if (endVerticalsOnly)
            {
              //User has selected to use a "end height" dimension Ver3 style
              AddEndHeight2(dimension, dimensionInfo);
            }
            else
            {
              AddEndHeight(dimension, dimensionInfo);
            }
          }
          break;
        case FramePoint.FloorPoint:
          AddFloorPoint(dimension, dimensionInfo);
          break;
        case FramePoint.CeilingPoint:
          AddCeilingPoint(dimension, dimensionInfo);
          break;
        case FramePoint.RaisedTieCheckPoints:
          AddRaisedTiePoints(dimension, dimensionInfo);
          break;
        case FramePoint.CollarJoint:
          AddCollarHeight(dimension, dimensionInfo);
          break;
        case FramePoint.JoinerPlateHeightPoints:
          AddJoinerPlate(dimension, dimensionInfo);
          break;
        case FramePoint.PosiVertJoint:
          AddPosiVertHeight(dimension, dimensionInfo);
          break;
        case FramePoint.EngApex:
          AddEngineeringApex(dimension, dimensionInfo);
          break;
        case FramePoint.ScabConnectionPoints:
          AddScabConnectionPoints(dimension, dimensionInfo);
          break;
        case FramePoint.PurlinPoints:
          AddPurlinPoints(dimension, dimensionInfo);
          break;
        case FramePoint.SettingOutPoints:
          AddSettingOutPoints(dimension, dimensionInfo);
          break;
        case FramePoint.AtticWallHeightNonCavity:
          AddAtticWallHeight(dimension, dimensionInfo);
          break;
        case FramePoint.Birdsmouth:
          AddBirdsmouth(dimension, dimensionInfo);
          break;
        case FramePoint.FirstContactPoint:
          AddFirstContactPoint(dimension, dimensionInfo);
          break;
        case FramePoint.PlywoodPoint:
          AddPlywoodPoints(dimension, dimensionInfo);
          break;
        case FramePoint.GableApex:
          AddGableApex(dimension, dimensionInfo);
          break;
        case FramePoint.GableHorizontals:
          AddGableHorizontals(dimension, dimensionInfo);
          break;
        case FramePoint.GableWalls:
          AddGableWalls(dimension, dimensionInfo);
          break;
        case FramePoint.ScabLocation:
          AddScabLocator(dimension, dimensionInfo);
          break;
        case FramePoint.DoubleCutOverhangPoint:
          AddDoubleCutOverhang(dimension, dimensionInfo);
          break;
        case FramePoint.ConcreteBottomChordPoint:
          AddConcreteBottomChord(dimension, dimensionInfo);
          break;
        case FramePoint.CollarExtension:
          AddCollarExtension(dimension, dimensionInfo);
          break;
        case FramePoint.PosiBlock:
          AddPosiBlock(dimension, dimensionInfo);
          break;
        case FramePoint.MomentConnection:
          AddMomentConnectionPoints(dimension, dimensionInfo);
          break;
        case FramePoint.AccidentPoint:
          AddAccidentPoints(dimension, dimensionInfo);
          break;
        case FramePoint.NailClusterPoint:
          AddNailClusterPoints(dimension, dimensionInfo);
          break;
        case FramePoint.AtticRoomAnnotationPoints:
          AddAtticRoomAnnotationPoints(dimension, dimensionInfo);
          break;
        case FramePoint.TopChordPanelStudsPoints:
          // The panel member ids all share AddPanelStuds and differ only in the cut member type
          // passed, from studs and nogging through MVM and grib members.
          AddPanelStuds(dimension, FrameData.CutMemberType.TopChordStud, dimensionInfo);
          break;
        case FramePoint.BottomChordPanelStudsPoints:
          AddPanelStuds(dimension, FrameData.CutMemberType.BottomChordStud, dimensionInfo);
          break;
        case FramePoint.WebStudsPoints:
          AddPanelStuds(dimension, FrameData.CutMemberType.WebStud, dimensionInfo);
          break;
        case FramePoint.NoggingPoints:
          AddPanelStuds(dimension, FrameData.CutMemberType.Nogging, dimensionInfo);
          break;
        case FramePoint.BlockingPoints:
          AddPanelStuds(dimension, FrameData.CutMemberType.Blocking, dimensionInfo);
          break;
        case FramePoint.TopChordMVMPoints:
          AddPanelStuds(dimension, FrameData.CutMemberType.TopChordMVM, dimensionInfo);
          break;
        case FramePoint.BottomChordMVMPoints:
          AddPanelStuds(dimension, FrameData.CutMemberType.BottomChordMVM, dimensionInfo);
          break;
        case FramePoint.WebMVMPoints:
          AddPanelStuds(dimension, FrameData.CutMemberType.WebMVM, dimensionInfo);
          break;
        case FramePoint.TopChordGribPoint:
          AddPanelStuds(dimension, FrameData.CutMemberType.TopChordGrib, dimensionInfo);
          break;
        case FramePoint.BottomChordGribPoint:
          AddPanelStuds(dimension, FrameData.CutMemberType.BottomChordGrib, dimensionInfo);
          break;
        case FramePoint.PanelDiagonalPoints:
          // This builder is given the options instead of the dimension.
          AddPanelDiagonal(dimensionOptions, dimensionInfo);
          break;
        case FramePoint.OpeningPoints:
          AddPanelOpeningPoint(dimension, dimensionInfo);
          break;
        case FramePoint.FullStudOpeningPoint:
          AddFullStudOpeningPoint(dimension, dimensionInfo);
          break;
        case FramePoint.BottomChordHeel:
          AddBottomChordHeelHeight(dimension, dimensionInfo);
          break;
        case FramePoint.ProfileLED:
          AddProfilePoints(dimension, FrameData.CutMemberType.TopChord, dimensionInfo);
          break;
        case FramePoint.ProfileLGN:
          AddProfilePoints(dimension, FrameData.CutMemberType.BottomChord, dimensionInfo);
          break;
        case FramePoint.EVHeelHeight:
          AddEVHeelHeight(dimension, dimensionInfo);
          break;
        case FramePoint.CamberLabels:
          AddCamberLabels(dimension, dimensionInfo);
          break;
        case FramePoint.SummaryLabel:
          AddSummaryLabel(dimension, dimensionInfo);
          break;
        case FramePoint.PitchBreakLocation:
          AddPitchBreakPoints(dimension, dimensionInfo);
          break;
        case FramePoint.HangerLocation:
          AddHangerLocationPoints(dimension, dimensionInfo);
          break;
        case FramePoint.PratchSetbackPoints:
          AddPratchSetbackPoints(dimension, dimensionInfo);
          break;
        case FramePoint.PratchLengthPoints:
          AddPratchLengthPoints(dimension, dimensionInfo);
          break;
        case FramePoint.OverhangPoints:
          AddOverhangPoints(dimension, dimensionInfo);
          break;
        case FramePoint.BevelLabelPoints:
          AddBevelLabelPoints(dimension, dimensionInfo);
          break;
        case FramePoint.NorthlightOverhangStart:
          AddStartNorthlightOverhang(dimension, dimensionInfo);
          break;
        case FramePoint.HoldDownPoints:
          AddHoldDownPoints(dimension, dimensionInfo);
          break;
        case FramePoint.HangerLabels:
          // HangerLabels passes true and, unlike HangerLabel above, leaves the dimension's
          // orientation unchanged.
          AddHangerLabels(dimension, dimensionInfo, true);
          break;
        case FramePoint.InnerBearingLabels:
          AddInnerBearingLabels(dimension, dimensionInfo);
          break;
        case FramePoint.BeamPocketWidths:
          AddBeamPocketWidths(dimension, dimensionInfo);
          break;
        case FramePoint.BeamPocketHeights:
          AddBeamPocketHeights(dimension, dimensionInfo);
          break;
        case FramePoint.FramePlanPoint:
          AddFramePlanPoints(dimension, dimensionInfo);
          break;
      }
      // The check runs only when _unusedDimensions is non-null. All five counts must be unchanged,
      // for example because the builder's option is switched off or no matching joints exist,
      // before the request is kept as an unused point on the dimension.
      if(_unusedDimensions != null
        && pointCount == dimension.Points.Count
        && altPointCount == dimension.AlternativeLinePoints.Count
        && labelCount == dimension.Labels.Count
        && annotationCount == dimension.Annotations.Count
        && angleCount == dimension.AngleDimensions.Count)
      {
        //The dimension was not attached to any part of the canvas. Value is not displayed e.g. due to options
        dimension.AddUnusedDimensionPoint(dimensionInfo);
      }
    }

    /// <summary>
    /// Add beam pocket height dimensions to the dimension.
    /// </summary>
    /// <param name="dimension"></param>
    /// <param name="dimensionInfo"></param>
    private void AddBeamPocketHeights(
      Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      // With the option off, nothing is appended, so DimensionAddPoints treats the request as
      // unused.
      if (_options.ShowBeamPocketHeights)
      {
        List<BeamPocket> beamPockets = _mainShape.BeamPockets;
        if (beamPockets.Count > 0)
        {
          // Each pocket contributes exactly two points at the same x, one at the bottom outer edge
          // and one at the top edge, which gives a vertical height span.
          foreach (BeamPocket beamPocket in beamPockets)
          {
            double heightX;

            // The x is placed outside the pocket on one side. With no left member it lies the
            // vertical offset to the left of the left inner edge, for example an edge at 1000 and
            // an offset of 50 give 950; otherwise it lies the same offset to the right of the
            // right outer edge.
            if (beamPocket.LeftMember == null)
            {
              heightX = beamPocket.FindLeftInnerEdgeX() - beamPocket.FindVerticalEdgeOffset();
            }
            else
            {
              heightX = beamPocket.FindRightOuterEdgeX() + beamPocket.FindVerticalEdgeOffset();
            }

            // One DimPoint serves both ends. It is cloned for the lower end before being mutated
            // into the upper end, so adding it before cloning would leave the dimension holding
            // the upper position twice.
            DimPoint lowerPoint = new DimPoint(dimensionInfo);
            lowerPoint.InitialiseData(dimensionInfo);

            Vector2 p = new Vector2(heightX, beamPocket.FindBottomOuterEdgeY());
            // The 90 angle is set once and reaches the upper point because the same instance is
            // reused.
            lowerPoint.UpdateAngle(90);
            // The frame position is stored before AlterCoordinate maps p for the dimension's
            // orientation; the mapped value becomes the coordinate position.
            lowerPoint.UpdateOriginalPosition(p, true);
            p = AlterCoordinate(dimension.Orientation, p);
            lowerPoint.UpdateCoordinatePosition(p);
            // The lower end is tagged with the left member's id and the upper end with the right
            // member's id; either is null when that member is absent.
            lowerPoint.MemberId = beamPocket.LeftMember?.Id;
            // Mid-text status is worked out once from the lower point and applied only to the
            // upper point, as 2 when true and 0 otherwise.
            var toggleMidText = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, lowerPoint);

            dimension.AddPoint(lowerPoint.Clone() as DimPoint);

            // Same x as the lower end, so the two points differ only in y, from the bottom outer
            // edge to the top edge.
            p = new Vector2(heightX, beamPocket.FindTopEdgeY());
            lowerPoint.UpdateOriginalPosition(p, true);
            p = AlterCoordinate(dimension.Orientation, p);
            lowerPoint.UpdateCoordinatePosition(p);
            lowerPoint.MemberId = beamPocket.RightMember?.Id;
            lowerPoint.ToggleMidText = toggleMidText ? 2 : 0;
            dimension.AddPoint(lowerPoint);
          }
        }
      }
    }

    /// <summary>
    /// Add the beam pocket location width dimensions
    /// </summary>
    /// <param name="dimension"></param>
    /// <param name="dimensionInfo"></param>
    private void AddBeamPocketWidths(
      Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      // As with heights, a disabled option leaves the dimension untouched and the request is
      // recorded as unused.
      if (_options.ShowBeamPocketWidths)
      {
        List<BeamPocket> beamPockets = _mainShape.BeamPockets;
        if (beamPockets.Count > 0)
        {
          // Each pocket contributes two points on one horizontal line, spanning from the left
          // inner edge to the right inner edge.
          foreach (BeamPocket beamPocket in beamPockets)
          {
            // The line sits the horizontal offset above the bottom outer edge, for example a
            // bottom edge at 2400 and an offset of 100 give y 2500.
            double y = beamPocket.FindBottomOuterEdgeY() + beamPocket.FindHorizontalEdgeOffset();

            // Unlike the height points, no angle is set here, so the point keeps whatever
            // InitialiseData gave it.
            DimPoint lowerPoint = new DimPoint(dimensionInfo);
            lowerPoint.InitialiseData(dimensionInfo);

            Vector2 p = new Vector2(beamPocket.FindLeftInnerEdgeX(), y);
            lowerPoint.UpdateOriginalPosition(p, true);
            p = AlterCoordinate(dimension.Orientation, p);
            lowerPoint.UpdateCoordinatePosition(p);
            lowerPoint.MemberId = beamPocket.LeftMember?.Id;
            var toggleMidText = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, lowerPoint);

            // The clone is added before the reused point is moved to the right inner edge, for the
            // same reason as in the height builder.
            dimension.AddPoint(lowerPoint.Clone() as DimPoint);

            p = new Vector2(beamPocket.FindRightInnerEdgeX(), y);
            p.Y = y;
            lowerPoint.UpdateOriginalPosition(p, true);
            p = AlterCoordinate(dimension.Orientation, p);
            lowerPoint.UpdateCoordinatePosition(p);
            // The right end carries the right member's id, and the mid-text flag taken from the
            // left end is applied to it as 2 or 0.
            lowerPoint.MemberId = beamPocket.RightMember?.Id;
            lowerPoint.ToggleMidText = toggleMidText ? 2 : 0;
            dimension.AddPoint(lowerPoint);
          }
        }
      }
    }
  }
}
