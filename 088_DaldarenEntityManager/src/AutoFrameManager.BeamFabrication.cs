/*
 * Turns the stored property values of a FramingTemplateEntity into framing entities: beams,
 * ledgers, work lines, work points and hip infills. Each Fabricate method reads and converts the
 * values it needs, checks that the required inputs resolved, and fills a settings object. It then
 * hands that object to a matching Create method, or for hip infills builds the HipInfill directly.
 * A missing or unusable input makes a method return null instead of a partial entity. Reference
 * segments and edge justification come from the shared FramingTemplateDynamicImage helpers. After
 * a ledger is created, any end cut by a plane is stretched onto that plane through LedgerMgr.
 */
using Daldaren.Autoframe;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.EntityPlane;
using Daldaren.Members;
using Daldaren.Settings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using ObjectJustification = Daldaren.Shared.DisplayProperties.ObjectJustification;
using Daldaren.ServiceInterfaces;
using Daldaren.Utilities;
using Daldaren.Security;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.Primitives;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.ServiceInterfaces.CommandHandling;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.ServiceInterfaces.Report.ReportSorting;
using Daldaren.RoofSolids;

using System.Drawing;
using System;
using Daldaren.EntityManager.Properties;
using Daldaren.EntityTypes;
using Daldaren.Presentation.DrawingCanvas;
using System.Linq;
using MemberText;
using LormeNix.DisplayProperties;
using Daldaren.Foundation.Utilities;
using LormeNix.EntityType.BusinessEntities;
using Daldaren.ServiceInterfaces.PropertyActions;
using LormeNix.Infrastructure.Entity;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Settings;
using Daldaren.Entity;
using Daldaren.EntityAutoFrame;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
	public partial class AutoFrameManager :
			EntityManagerBase,
			IManageSimpleModify,
			ICanOverrideCommandState,
			IManageLabels,
			IManageDependOnOthers,
			IManageSmartMove,
			IManageModify,
			IManageAdjustRoofMember,
			IManagePropertyActions,
			IManageRecognizeRoofscapes,
			IManageCustomSelectionFilters,
			IManageSelectionFilters,
			IManageEntitiesWithReportSorting,
			IAutoFrameManager,
			IManageSchemedInputCommands,
			IManagePropertiesChanged,
			IManagePropertiesUpdate,
			IOverrideLibraryFavorites
	{
		/// <summary>
		/// Builds beam settings from the template's beam properties and creates the beam only when
		/// those settings pass CanBuildBeam. The out parameter is assigned before the first return,
		/// so callers always get a settings object. The result is still null when verification
		/// fails, CanBuildBeam refuses, or the outer catch swallows an exception.
		/// </summary>
		private IEntity FabricateBeam(FramingTemplateEntity entity, out BeamFramingSetProperties beamFramingSetProps)
		{
			beamFramingSetProps = new BeamFramingSetProperties();
			if (!entity.Properties.VerifyBeamProperties())
				return null;

			IEntity beam = null;
			try
			{
			// Repeat values are read only when the repeater flag is set. Otherwise FirstOffset and
			// the other repeat fields keep the values BeamFramingSetProperties starts with, which
			// also keeps the offset shift below from running.
			beamFramingSetProps.Repeater = entity.Properties.BeamRepeater;
			if (beamFramingSetProps.Repeater)
			{
				beamFramingSetProps.FirstOffset = (float)Convert.ToDouble(entity.Properties.BeamFirstOffset.Value);
				beamFramingSetProps.Spacing = (float)Convert.ToDouble(entity.Properties.BeamSpacing.Value);
				beamFramingSetProps.IncludeLast = Convert.ToBoolean(entity.Properties.BeamIncludeLast.Value);
				beamFramingSetProps.MiddlePlies = Convert.ToInt32(entity.Properties.BeamMiddlePlies.Value);
				beamFramingSetProps.LastPlies = Convert.ToInt32(entity.Properties.BeamLastPlies.Value);

				// The end of the run is stored either as a reference segment or as a point,
				// depending on the end location type. If the value is not an FPoint, the as-cast
				// leaves EndOfRunPoint null.
				if (entity.Properties.BeamEndLocationType == RepeaterEndingType.Line)
				{
					beamFramingSetProps.EndOfRunLine = FramingTemplateDynamicImage.GetReferenceSegment(entity.Properties.BeamEndOfRunLocation.Value);
				}
				else
				{
					beamFramingSetProps.EndOfRunPoint = entity.Properties.BeamEndOfRunLocation.Value as FPoint;
				}
			}

			beamFramingSetProps.ReferenceLine = FramingTemplateDynamicImage.GetReferenceSegment(entity.Properties.BeamReferenceLine.Value);

			// calcualte shifted beam reference line if repeater and first offset is non-zero value
			if (beamFramingSetProps.Repeater && beamFramingSetProps.FirstOffset > 0)
			{
				// create copy of only data needed to generate start/end lines
				entity.Properties.Repeater = entity.Properties.BeamRepeater;
				// These assignments overwrite the template's generic repeater and end-location
				// fields with the beam values, because GetStartEndLines reads its inputs from
				// entity.Properties rather than from beamFramingSetProps. The values stay on the
				// template's properties after this method returns.
				entity.Properties.EndLocationType = entity.Properties.BeamEndLocationType;
				entity.Properties.EndLocationText = entity.Properties.BeamEndOfRunLocationText;

				// generate start/end lines
				LineEq3D StartLine = null;
				LineEq3D EndLine = null;
				LineSeg3D StartLines = null;
				LineSeg3D EndLines = null;

				// GetStartEndLines fills all four ref arguments, but only the segments StartLines
				// and EndLines are used below.
				FramingTemplateDynamicImage.GetStartEndLines(ref StartLine, ref EndLine, ref StartLines, ref EndLines, entity.Properties);

				// Shift all beam reference lines the first offset amount
				LineEq RPL = new LineEq(new FPoint(EndLines[0].X, EndLines[0].Y), new FPoint(EndLines[1].X, EndLines[1].Y));
				// RPL is the 2D line through the end segment. Line1 runs from the first start
				// point to that point's projection onto RPL, so it is perpendicular to the end
				// line and points from the start of the run toward its end.
				LineSeg Line1 = new LineSeg(new FPoint(StartLines[0].X, StartLines[0].Y), RPL.Project(new FPoint(StartLines[0].X, StartLines[0].Y)));

				Vector3D Vec = new Vector3D(new Point3D(Line1[0].X, Line1[0].Y, 0.0F), new Point3D(Line1[1].X, Line1[1].Y, 0.0F));

				// Extend is passed the gap between the wanted offset and the vector's current
				// length. For example, if Line1 is 10 long and FirstOffset is 4, the argument is
				// -6; with an offset of 12 it would be 2. Both reference line endpoints are then
				// moved by the vector's A and B components.
				Vec = Vec.Extend(beamFramingSetProps.FirstOffset - Vec.Length());

				// change the reference segment for the beam creation;
				beamFramingSetProps.ReferenceLine = new LineSeg(
					new FPoint(beamFramingSetProps.ReferenceLine[0].X + Vec.A, beamFramingSetProps.ReferenceLine[0].Y + Vec.B),
					new FPoint(beamFramingSetProps.ReferenceLine[1].X + Vec.A, beamFramingSetProps.ReferenceLine[1].Y + Vec.B));
			}

			// resume setup of properties for beam creation framework
			beamFramingSetProps.ExtendToEndLocations = Convert.ToBoolean(entity.Properties.BeamExtend.Value);
			// End locations are read for all beam, member framing and sheathing panel types, and
			// for noggings only when they extend to end locations. In every other case
			// LeftEndLocation and RightEndLocation stay unset.
			if ((entity.Properties.BeamTypeEnum == AutoFrameBeamType.Noggings && beamFramingSetProps.ExtendToEndLocations) || 
				entity.Properties.BeamTypeEnum == AutoFrameBeamType.BeamFraming || entity.Properties.BeamTypeEnum == AutoFrameBeamType.MemberFraming || entity.Properties.BeamTypeEnum == AutoFrameBeamType.SheathingPanel)
			{
				beamFramingSetProps.LeftEndLocation = FramingTemplateDynamicImage.GetReferenceSegment(entity.Properties.BeamLeftEndLocation.Value);
				beamFramingSetProps.RightEndLocation = FramingTemplateDynamicImage.GetReferenceSegment(entity.Properties.BeamRightEndLocation.Value);
			}
			// KneeWall is the default elevation reference, and only the plane branch below
			// replaces it.
			beamFramingSetProps.ElevationReferenceStyle = ElevationReferenceStyles.KneeWall;
			beamFramingSetProps.ElevationOffset = (float)Convert.ToDouble(entity.Properties.BeamElevationOffset.Value);
			beamFramingSetProps.BeamType = entity.Properties.BeamTypeEnum;
			beamFramingSetProps.FabricationOrder = entity.Properties.FabricationOrder;
			int beamPlies = GetPlies(entity.Properties.BeamPlies);
			// A GetPlies result of zero or less falls back to one ply: 0 becomes 1, while 3 stays
			// 3.
			beamFramingSetProps.Plies = beamPlies > 0 ? beamPlies : 1;
			if (entity.Properties.BeamTypeEnum == AutoFrameBeamType.BeamFraming)
			{
				// Section size and weight are read only for BeamFraming. Other types leave these
				// fields at their initial values.
				beamFramingSetProps.Depth = (float)Convert.ToDouble(entity.Properties.BeamDepth.Value);
				beamFramingSetProps.Width = (float)Convert.ToDouble(entity.Properties.BeamWidth.Value);
				beamFramingSetProps.Weight = (float)Convert.ToDouble(entity.Properties.BeamWeight.Value);
			}
			if (entity.Properties.BeamTypeEnum == AutoFrameBeamType.BeamFraming || entity.Properties.BeamTypeEnum == AutoFrameBeamType.MemberFraming)
			{
				// Top maps to the positive medial position, and every other vertical justification
				// maps to negative.
				beamFramingSetProps.VerticalJustification = entity.Properties.BeamVerticalJustification == BeamVerticalJustification.Top
					? ObjectJustification.MedialPosition.Positive
					: ObjectJustification.MedialPosition.Negative;
				beamFramingSetProps.CappingHeight = (float)Convert.ToDouble(entity.Properties.BeamCappingHeight.Value);
				if (entity.Properties.BeamElevationReferenceStyle == BeamElevationReferenceStyles.Plane)
				{
					beamFramingSetProps.Link = Convert.ToBoolean(entity.Properties.BeamLink.Value);
					beamFramingSetProps.ElevationReferenceStyle = ElevationReferenceStyles.Plane;

					IPlane ElevationPlane = entity.Properties.BeamElevationReferencePlane.Value as IPlane;

					// If the reference plane value is not an IPlane, ElevationPlane and
					// DefinedHeight stay unset even though the style is already Plane.
					if (ElevationPlane != null)
					{
						beamFramingSetProps.ElevationPlane = ElevationPlane;
						float defHeight = ElevationPlane.DefiningEntityHeight;

						// With linking on, the height comes from BeamHelper.DetermineLinkingHeight
						// on the plane's defining entity. If that entity does not implement
						// ILinkToEntity, Link is switched off and the plane's own
						// DefiningEntityHeight is kept.
						if (beamFramingSetProps.Link)
						{
							ILinkToEntity Eq = ElevationPlane.DefiningItem.SelectedEntity as ILinkToEntity;
							beamFramingSetProps.ElevationPlaneDefinedItem = Eq;
							if (beamFramingSetProps.ElevationPlaneDefinedItem != null)
							{
								defHeight = BeamHelper.DetermineLinkingHeight(Eq);
							}
							else
							{
								beamFramingSetProps.Link = false;
							}
						}

						beamFramingSetProps.DefinedHeight = defHeight;
					}
				}
			}
				else
				{
				// This branch covers every beam type other than beam and member framing, such as
				// noggings and sheathing panels. The overhang and termination values are unboxed
				// directly, so a value of another type throws, and the outer catch turns that into
				// a null result.
				beamFramingSetProps.LeftEndOverhang = (BeamOverhang)entity.Properties.BeamLeftEndOverhang.Value;
				beamFramingSetProps.LeftEndTermination = (BeamEndTermination)entity.Properties.BeamLeftEndTermination.Value;
				beamFramingSetProps.RightEndOverhang = (BeamOverhang)entity.Properties.BeamRightEndOverhang.Value;
				beamFramingSetProps.RightEndTermination = (BeamEndTermination)entity.Properties.BeamRightEndTermination.Value;
				if (entity.Properties.BeamTypeEnum == AutoFrameBeamType.SheathingPanel)
				{
					// Only sheathing panels carry a top chord plane; the as-cast gives null when
					// the value is not an IPlane.
					beamFramingSetProps.TopChordPlane = entity.Properties.BeamTopChordPlane.Value as IPlane;
				}
			}
			if (entity.Properties.BeamTypeEnum == AutoFrameBeamType.Noggings)
			{
				// Noggings are not subject to justification.
				beamFramingSetProps.Alignment = entity.Properties.BeamAlignment;
			}
			// don't allow justification if the beam is noggings.
			else if (entity.Properties.BeamTypeEnum != AutoFrameBeamType.Noggings)
			{
					// The reference point is stored before the justification is worked out, and it
					// is kept even if that calculation fails.
					beamFramingSetProps.JustificationReferencePoint = entity.Properties.BeamJustificationRefPoint.Value as FPoint;
					try
					{
						// If the cast or GetEdgeJustification throws, the inner catch supplies
						// NoChange. The beam can still be built in that case, instead of the whole
						// fabrication failing.
						beamFramingSetProps.Justification = FramingTemplateDynamicImage.GetEdgeJustification((JustificationType)entity.Properties.BeamJustification.Value, entity.Properties.BeamJustificationRefPoint, beamFramingSetProps.ReferenceLine);
					}
					catch
					{
						// default. if no justification is provided no changes are made.
						beamFramingSetProps.Justification = ObjectJustification.LateralPosition.NoChange;
					}
				}

				// only create the beam if it is in-situ
				if (beamFramingSetProps.CanBuildBeam())
				{
					// CreateBeam receives the completed settings. When CanBuildBeam refuses, beam
					// stays null and null is returned.
					beam = CreateBeam(beamFramingSetProps);
				}

			}
			catch
			{
				// Any exception from conversion, geometry or creation ends here as a null result,
				// so it never reaches the caller.
				return null;
			}
			return beam;
		}

		/// <summary>
		/// Fixes the ledger's two ends on its reference line from a start cut and an end cut, fills
		/// LedgerFramingSetProperties, and creates the ledger. It then extends each end whose cut
		/// is a plane so that it meets that plane.
		/// </summary>
		private IEntity FabricateLedger(FramingTemplateEntity entity, IAutoFrame autoFrameEntity)
		{
			if (!entity.Properties.VerifyLedgerProperties())
				return null;

			// Trace output is written only when the license enables system tracing.
			if (LocalCommandHandlerBase.License.IsSystemTrace)
			{
				TraceLog.AppendLine(FileWriter.Indent(1) + "Fabricating ledger.");
				TraceLog.AppendLine(string.Empty);
			}

			FPoint startPoint = null;
			FPoint endPoint = null;

			LineSeg referenceSegment = FramingTemplateDynamicImage.GetReferenceSegment(
				entity.Properties.LedgerReferenceLine.Value);

			// A 3D form of the reference line is kept so that plane cuts can be intersected in
			// three dimensions.
			LineEq3D referenceLineEq3d = new LineEq3D(
				FramingTemplateDynamicImage.GetReferenceSegment3D(
					entity.Properties.LedgerReferenceLine.Value));
				LineEq LeveligationLineEq = null;
				LineEq LeveligationLineEq2 = null;

			TRACE_LogExpression("Reference segment", referenceSegment, 1);

			object startCut = entity.Properties.LedgerStartCut.Value;
			// Without a cut the ledger has no bounded end, so fabrication stops.
			if (startCut == null)
			{
				return null;
			}
			else if (startCut is IPlane)
			{
				// For a plane cut, the plane equation is intersected with the 3D reference line
				// and the hit is flattened to 2D. The leveling line is the perpendicular to the
				// reference segment through that point.
				Point3D pt;
				IPlane planer = startCut as IPlane;
				planer.PlaneEqn.Intersect(referenceLineEq3d, out pt);
				startPoint = pt.Point2D();
				LeveligationLineEq = new LineEq(referenceSegment).Perpendicular((FPoint)startPoint);
			}
			else
			{
				// Any other cut value is turned into a segment, and its line is intersected with
				// the reference segment. The resulting out point is checked for null further down.
				LeveligationLineEq = new LineEq(FramingTemplateDynamicImage.GetReferenceSegment(startCut));
				referenceSegment.Intersect(LeveligationLineEq, out startPoint);
			}

			object endCut = entity.Properties.LedgerEndCut.Value;
			if (endCut == null)
			{
				return null;
			}
			else if (endCut is IPlane)
			{
				Point3D pt;
				IPlane planer = endCut as IPlane;
				planer.PlaneEqn.Intersect(referenceLineEq3d, out pt);
				endPoint = pt.Point2D();
				LeveligationLineEq2 = new LineEq(referenceSegment).Perpendicular((FPoint)endPoint);
			}
			else
			{
				LeveligationLineEq2 = new LineEq(FramingTemplateDynamicImage.GetReferenceSegment(endCut));
				referenceSegment.Intersect(LeveligationLineEq2, out endPoint);
			}

			// The reference line must also resolve through GetLine, and both end points must
			// exist. Any null aborts with no entity built.
			if (GetLine(entity.Properties.LedgerReferenceLine.Value) == null || startPoint == null || endPoint == null)
			{
				return null;
			}

			// The segment runs from the start cut to the end cut, so its direction follows the cut
			// order rather than the reference line's own direction.
			LineSeg ledgerSegment = new LineSeg(startPoint, endPoint);

			TRACE_LogExpression("Ledger Segment", ledgerSegment, 1);

			LedgerFramingSetProperties ledgerFramingSetProperties = new LedgerFramingSetProperties();
			ledgerFramingSetProperties.StartPoint = ledgerSegment.StartPoint;
			ledgerFramingSetProperties.EndPoint = ledgerSegment.EndPoint;
			ledgerFramingSetProperties.LedgerType = entity.Properties.LedgerType;
			// Weight and section size are read only for lumber ledgers.
			if (ledgerFramingSetProperties.LedgerType == EntityMaterialType.Lumber)
			{
				ledgerFramingSetProperties.Weight = (float)Convert.ToDouble(entity.Properties.LedgerWeight.Value);
				ledgerFramingSetProperties.Depth = (float)Convert.ToDouble(entity.Properties.LedgerDepth.Value);
				ledgerFramingSetProperties.Width = (float)Convert.ToDouble(entity.Properties.LedgerWidth.Value);
			}
			int ledgerPlies = GetPlies(entity.Properties.LedgerPlies);
			ledgerFramingSetProperties.Plies = ledgerPlies > 0 ? ledgerPlies : 1;
			ledgerFramingSetProperties.Justification = FramingTemplateDynamicImage.GetEdgeJustification((JustificationType)entity.Properties.Justification.Value, entity.Properties.JustificationRefPoint, ledgerSegment);
			ledgerFramingSetProperties.VerticalJustification = entity.Properties.LedgerVerticalJustification == LedgerVerticalJustification.Top
				? ObjectJustification.MedialPosition.Positive
				: ObjectJustification.MedialPosition.Negative;
			ledgerFramingSetProperties.AttachmentType = entity.Properties.AttachedOrLoose;
			ledgerFramingSetProperties.OffsetMethod = (OffsetMethods)entity.Properties.OffsetMethod.Value;
			ledgerFramingSetProperties.OffsetDistance = (float)Convert.ToDouble(entity.Properties.OffsetDistance.Value);
			// An offset direction of Below flips the sign, so a distance of 12 becomes -12.
			if ((LedgerOffsetDirection)entity.Properties.OffsetDirection.Value == LedgerOffsetDirection.Below)
			{
				ledgerFramingSetProperties.OffsetDistance *= -1;
			}
			TRACE_LogExpression("Offset", entity.Properties.OffsetDistanceText, entity.Properties.OffsetDistance, 2);
			// An unrealistic offset stops fabrication before any entity is created.
			if (!ledgerFramingSetProperties.OffsetDistance.IsRealisticValue())
			{
				return null;
			}

				// Plane maps to the Plane style, and every other choice maps to Entity.
				ledgerFramingSetProperties.ElevationReferenceStyle = entity.Properties.LedgerElevationReference == LedgerElevationReferenceStyles.Plane
					? ElevationReferenceStyles.Plane
					: ElevationReferenceStyles.Entity;

			if (ledgerFramingSetProperties.ElevationReferenceStyle == ElevationReferenceStyles.Plane)
			{
				ledgerFramingSetProperties.SelectedPlane = entity.Properties.LedgerElevationReferencePlane.Value as IPlane;
			}
			ledgerFramingSetProperties.SelectedLinkedEntity = entity.Properties.LedgerLinkedEntity.Value as IAllowLedgerInput;

				// Two candidate segments are taken from the linked entity, and the one nearer the
				// reference segment's midpoint becomes the attachment segment. For example,
				// distances of 3 to the top and 5 to the bottom pick the top; equal distances also
				// pick the top.
				EntitySegment topSeg = new EntitySegment((ISelectable)ledgerFramingSetProperties.SelectedLinkedEntity, TrussLineID.TopChordLeft);
				EntitySegment botSeg = new EntitySegment((ISelectable)ledgerFramingSetProperties.SelectedLinkedEntity, TrussLineID.BottomLeftChord);
				FPoint midRef = referenceSegment.MidPoint;
				float topDistance = System.Math.Abs(topSeg.Seg2D.Distance(midRef));
				float botDistance = System.Math.Abs(botSeg.Seg2D.Distance(midRef));

				if (topDistance <= botDistance)
				{
					ledgerFramingSetProperties.SelectedLinkedEntitySegment = topSeg;
				}
				else
				{
					ledgerFramingSetProperties.SelectedLinkedEntitySegment = botSeg;
				}
			ledgerFramingSetProperties.FramingSet = (IEntityContainer)autoFrameEntity;

			if (ledgerFramingSetProperties.CanBuildLedger())
			{
					// The ledger is created only when CanBuildLedger agrees; otherwise the method
					// falls through to null.
					IEntity ledgerRet = CreateLedger(ledgerFramingSetProperties);
					if (ledgerRet != null)
					{
						// adjust ledger to meet plane
						Mask mask = Mask.All;

					// Sign is applied both to the segment's endpoints and to the settings'
					// endpoints. The settings' endpoints are read after CreateLedger has been
					// given the settings object.
					int ledgerReverse = ledgerSegment.StartPoint.Sign(ledgerSegment.EndPoint);
					int propReverse = ledgerFramingSetProperties.StartPoint.Sign(ledgerFramingSetProperties.EndPoint);
					// the ledger is reversed when its points run the other way than the ledger segment
					bool reverse = ledgerReverse != propReverse;

						if (startCut is IPlane)
						{
							// For a plane start cut, the first hit selects the ledger end that
							// matches the start, which is End when reversed. The second hit sits
							// at the midpoint of the plane's tag baseline. ExtendToPlane through
							// LedgerMgr then moves that ledger end onto the plane.
							HitTestDetail hit = new HitTestDetail(ViewType.Elevation, ledgerFramingSetProperties.StartPoint, mask);
							EntitySegment closestEntitySegment = new EntitySegment(ledgerRet as ISelectable, (TrussLineID.BottomDiaphragmBlocking));
							hit.ClosestEntitySegment = closestEntitySegment;
							hit.ClosestEnd = reverse ? HitTestDetail.End.End : HitTestDetail.End.Beginning;
							HitTestDetail planeHit = new HitTestDetail(ViewType.Elevation, (startCut as IPlane).TagBaseLineSeg.MidPoint, mask);
							closestEntitySegment = new EntitySegment(startCut as ISelectable, (LineID.Line)); //"Baseline"
							planeHit.ClosestEntitySegment = closestEntitySegment;
							(LedgerMgr as IManageLinearModifyToPlane).ExtendToPlane(ledgerRet as ILinearModifyToPlane, hit, planeHit);
						}
						if (endCut is IPlane)
						{
							// The end cut mirrors the start case with the opposite end choice, and
							// it names a different line ID on the ledger.
							HitTestDetail hit = new HitTestDetail(ViewType.Elevation, ledgerFramingSetProperties.EndPoint, mask);
							EntitySegment closestEntitySegment = new EntitySegment(ledgerRet as ISelectable, (TrussLineID.BottomJointLine));
							hit.ClosestEntitySegment = closestEntitySegment;
							hit.ClosestEnd = reverse ? HitTestDetail.End.Beginning : HitTestDetail.End.End;
							HitTestDetail planeHit = new HitTestDetail(ViewType.Elevation, (endCut as IPlane).TagBaseLineSeg.MidPoint, mask);
							closestEntitySegment = new EntitySegment(endCut as ISelectable, (LineID.Line)); //"Baseline"
							planeHit.ClosestEntitySegment = closestEntitySegment;

							(LedgerMgr as IManageLinearModifyToPlane).ExtendToPlane(ledgerRet as ILinearModifyToPlane, hit, planeHit);
						}
					}
				// Returns the created ledger, or null if CreateLedger produced nothing; in that
				// case no plane extension is attempted.
				return ledgerRet;
				}

			return null;
		}

		/// <summary>
		/// Both picked points are projected onto the reference line, so the work line lies on that
		/// line even when the picks are off it. For example, with a reference line along the x
		/// axis, a start of (2,5) becomes (2,0). The height value is passed separately as z.
		/// </summary>
		private IEntity FabricateWorkLine(FramingTemplateEntity entity, IAutoFrame autoFrameEntity)
		{
			FPoint startPoint = GetPoint(entity.Properties.WorkLineStartPoint.Value);
			FPoint endPoint = GetPoint(entity.Properties.WorkLineEndPoint.Value);
			LineEq lineEq = GetLine(entity.Properties.WorkLineReferenceLine.Value);
			// The height is converted before the null checks; Convert.ToSingle turns a null value
			// into 0.
			float z = System.Convert.ToSingle(entity.Properties.WorkLineHeight.Value);

			if (startPoint == null || endPoint == null || lineEq == null)
			{
				return null;
			}

			FPoint flatStart = lineEq.Project(startPoint);
			FPoint flatEnd = lineEq.Project(endPoint);

			LineSeg workLineSegment = new LineSeg(flatStart, flatEnd);

			return (CreateWorkLine(workLineSegment, z));
		}

		private IEntity FabricateWorkPoint(FramingTemplateEntity entity, IAutoFrame autoFrameEntity)
		{
			// A point that does not resolve through GetPoint yields null, and no work point is
			// created.
			FPoint point = GetPoint(entity.Properties.WorkPoint.Value);
			if (point == null)
			{
				return null;
			}
			return (CreateWorkPoint(point));
		}

		/// <summary>
		/// Collects a plane, a set of top chords and a bottom chord, checks that they enclose a
		/// valid area, and then builds and labels a HipInfill. The setdown and lay-in gable
		/// settings used come from defaults, the job's scheme and the template's values.
		/// </summary>
		private IEntity FabricateHipInfill(FramingTemplateEntity entity, IAutoFrame autoFrameEntity)
		{
			if (!entity.Properties.VerifyHipInfillProperties())
				return null;

			IComplexPlane infillPlane = null;
			// A plane that is not an IComplexPlane leaves infillPlane null, which blocks creation
			// further down.
			if (entity.Properties.Plane.Value is IComplexPlane)
			{
				infillPlane = (IComplexPlane)entity.Properties.Plane.Value;
			}

			EntitySegmentCollection chordEntitySegmentCollection = new EntitySegmentCollection();
			// An EntitySegment entry is used as it is. A RoofLine entry is mapped through
			// GetEntitySegment, falling back to an absolute segment built from its 3D line.
			// Entries of any other type are skipped.
			foreach (SimpleExpression topChordsSimpleExpression in entity.Properties.TopChordLocationList)
			{
				EntitySegment topChordItem = null;
				if (topChordsSimpleExpression.Value is EntitySegment)
				{
					topChordItem = (EntitySegment)topChordsSimpleExpression.Value;
				}
				else if (topChordsSimpleExpression.Value is RoofLine)
				{
					RoofLine roofLine = (RoofLine)topChordsSimpleExpression.Value;
					topChordItem = GetEntitySegment(roofLine);
					if (topChordItem == null)
					{
						topChordItem = EntitySegment.CreateAbsoluteEntitySegment(roofLine.ToLineSeg3D);
					}
				}
				if (topChordItem != null)
				{
					chordEntitySegmentCollection.Add(topChordItem);
				}
			}
			EntitySegment bottomChordItem = null;
			// The bottom chord is resolved the same way as the top chords. Any other value type
			// leaves it null, which blocks creation.
			if (entity.Properties.BottomChordLocation.Value is EntitySegment)
			{
				bottomChordItem = (EntitySegment)entity.Properties.BottomChordLocation.Value;
			}
			else if (entity.Properties.BottomChordLocation.Value is RoofLine)
			{
				RoofLine roofLine = (RoofLine)entity.Properties.BottomChordLocation.Value;
				bottomChordItem = GetEntitySegment(roofLine);
				if (bottomChordItem == null)
				{
					bottomChordItem = EntitySegment.CreateAbsoluteEntitySegment(roofLine.ToLineSeg3D);
				}
			}

			HipInfill hipInfill = null;
			PolygonN resultAreaPolygon;
			// Creation needs the plane, the bottom chord, at least two top chords, and a
			// successful GetExtentLinePolygon within the tolerance distance; otherwise null is
			// returned.
			if (infillPlane != null && bottomChordItem != null && chordEntitySegmentCollection.Count > 1 
				&& HipInfillValidityChecker.GetExtentLinePolygon(chordEntitySegmentCollection, bottomChordItem, out resultAreaPolygon, Units.ToleranceDistance))
			{
				HipInfillProperties hipInfillProperties = new HipInfillProperties();
				hipInfillProperties.InfillMethod = (InfillMethods)entity.Properties.InfillMethod.Value;
				hipInfillProperties.SetdownProps = new TrussSetdownProperties();
				// Defaults are set first, so infill methods other than generic setdown still carry
				// a complete set of setdown values.
				hipInfillProperties.SetdownProps.InitializeDefaultValues();

				if(entity.Properties.IsInfillMethodGenericSetdown)
				{
					// The flat and slope distances overwrite the defaults only when their
					// properties exist.
					if (entity.Properties.SetdownFlatDistance!=null)
					{
					hipInfillProperties.SetdownProps.Setdown = System.Convert.ToSingle(entity.Properties.SetdownFlatDistance.Value);
					}
					if (entity.Properties.SetdownSlopeDistance != null)
					{
					hipInfillProperties.SetdownProps.SlopeSetdown = System.Convert.ToSingle(entity.Properties.SetdownSlopeDistance.Value);
					}
					hipInfillProperties.SetdownProps.Method = (SetdownInfo.SetdownMethod)entity.Properties.SetdownMethod.Value;
					hipInfillProperties.SetdownProps.TypeSetdown = (SetdownType)entity.Properties.HipInfillSetdownType.Value;

					if (entity.Properties.IsSetdownTypeSpecifiedSetback)
					{
						hipInfillProperties.SetdownProps.Setback = System.Convert.ToSingle(entity.Properties.SpecifiedSetback.Value);
					}

					hipInfillProperties.SetdownProps.ChordEndType = (SetdownInfo.ChordExtension)entity.Properties.SlopedChordEnds.Value;

					if (entity.Properties.IsSetdownTypeNotStandardSetdown)
					{
						hipInfillProperties.SetdownProps.Stepped = System.Convert.ToBoolean(entity.Properties.Step.Value);
						// Interval and start position are rounded to whole numbers: 2.6 becomes 3,
						// and 2.5 becomes 2 under the default round-to-even rule.
						hipInfillProperties.SetdownProps.SteppedInterval = ((int)System.Math.Round(System.Convert.ToDouble(entity.Properties.StepInterval.Value)));
						hipInfillProperties.SetdownProps.SteppedStartPosition = ((int)System.Math.Round(System.Convert.ToDouble(entity.Properties.StartPosition.Value)));
					}

					// A defined chord end cut is applied to both ends. A missing or Undefined
					// value falls back to the job's left and right extension end types.
					if (entity.Properties.SetdownChordEndCut != null && (TrussProperties.TrussEndCut)entity.Properties.SetdownChordEndCut.Value != TrussProperties.TrussEndCut.Undefined)
					{
						hipInfillProperties.SetdownProps.LeftEndCutType = (TrussProperties.TrussEndCut)entity.Properties.SetdownChordEndCut.Value;
						hipInfillProperties.SetdownProps.RightEndCutType = (TrussProperties.TrussEndCut)entity.Properties.SetdownChordEndCut.Value;
					}
					else
					{
						hipInfillProperties.SetdownProps.LeftEndCutType = TrussJobProperties.LeftExtensionEndType;
						hipInfillProperties.SetdownProps.RightEndCutType = TrussJobProperties.RightExtensionEndType;
					}
				}
				// Lay-in gable settings are built for every infill method, starting from the job's
				// LayinGable material and the scheme defaults. The template's own values are
				// applied only when the lay-in gable method is chosen.
				TrussTypeMaterialProperties trussTypeMaterialProperties = TrussUtilities.GetTrussMaterialSelectionProperties(JobPortal.Job)
					.GetSimilarMaterialProperties(TrussMaterialTypes.LayinGable);
				DisplayLayinGableTrussProperties displayLayinGableTrussProperties =
					(DisplayLayinGableTrussProperties)((IPropertiesContainer<ICommonJobSettings>)JobPortal.Job).CreatePropertiesFromType(typeof(DisplayLayinGableTrussProperties));
				LayinGableTrussProperties layinGableTrussProperties = new LayinGableTrussProperties(trussTypeMaterialProperties);
				layinGableTrussProperties.InitializeDefaultValues();
				layinGableTrussProperties.UpdatePropertiesFromScheme(displayLayinGableTrussProperties.Properties);

				if (entity.Properties.IsInfillMethodLayinGable)
				{
					layinGableTrussProperties.TrussFabrication = (FabricatedType)entity.Properties.FabricationType.Value;
					layinGableTrussProperties.ProfileMethod = (LayinGableProfileMethods)entity.Properties.ProfileMethod.Value;
					layinGableTrussProperties.Gap = System.Convert.ToSingle(entity.Properties.Gap.Value);
					layinGableTrussProperties.RetainEars = System.Convert.ToBoolean(entity.Properties.RetainEars.Value);
				}

				// Infills with any other method are always created. A lay-in gable infill is
				// created only when neither IsSupplier nor IsMiveLor holds; otherwise hipInfill
				// stays null.
				bool createHipInfill = !entity.Properties.IsInfillMethodLayinGable;
				createHipInfill = createHipInfill || (!SecurityChecker.IsSupplier && !SecurityChecker.IsMiveLor);
				if (createHipInfill)
				{
					// The infill is given new objects constructed from the gathered settings,
					// plane and chords. CreateLabel is then called on it before it is returned.
					hipInfill = new HipInfill(hipInfillProperties, new LayinGableTrussProperties(layinGableTrussProperties), new TrussPlane(infillPlane),
					new EntitySegmentCollection(chordEntitySegmentCollection), new EntitySegment(bottomChordItem));
					HipInfillLabelGenerator labelForHipFactory = new HipInfillLabelGenerator(this.JobPortal);
					labelForHipFactory.CreateLabel(hipInfill);
				}
			}
			return hipInfill;
		}
	}
}
