/*
 * Adjusts a truss report drawing before and after it is rendered, then moves labels, dimensions
 * and other shiftable primitives so their bounding rectangles stop overlapping.
 * PreDrawingAlterations sets up the drawing args, the font scaling and the foldable-member state,
 * and hands back the previous fold state that PostDrawingAlterations needs to put it back.
 * PostDrawingAlterations also strips faded children out of groups and collects them as ignored
 * primitives. MitigatePrimitiveCollisions uses that ignored set while it walks the shiftable
 * collections in type and mitigation order, pushing each one away from the dead zones laid down by
 * earlier ones and then adding its own. SpecializedPrimitiveMitigation does the same for single
 * text strings against line dead zones, one type-and-order group at a time, and both loops rely on
 * RectangleNeedsToMitigate for each shift step and on GetMitigationRules for per-type behaviour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LormeNix.CommonUI.UI.SystemEventServices;
using LormeNix.DisplayProperties.Commands;
using LormeNix.Geometry.Objects;
using LormeNix.MaterialManagement.Application;
using LormeNix.ModeledTruss;
using LormeNix.Reporting.Reports.Services;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.CriExtensions;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Customization;
using LormeNix.Reporting.ReportEngine.Customization.ReportSettings;
using LormeNix.Reporting.ReportEngine.Fonts;
using LormeNix.Reporting.ReportEngine.OutputReportData;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.Structure.Reporting.Panel.Panel;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Resources;
using LormeNix.Structure.Reporting.Truss.Customization;
using LormeNix.Structure.Reporting.Truss.ReportingTemplates;
using LormeNix.Structure.Reporting.Truss.Utils;
using LormeNix.TrussBase;
using LormeNix.TrussCustomization;
using LormeNix.TrussCustomization.CustomStyles;
using Daldaren.EntityManager;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Persistence.Files;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.ReportingProviders;

namespace LormeNix.Structure.Reporting.Truss
{
	public partial class TrussDisplay : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
	{
		/// <summary>
		/// Must run before the truss is drawn; the foldedUpStatePrev it returns has to be passed to
		/// PostDrawingAlterations afterwards so the fold state it may change here is put back.
		/// </summary>
		private void PreDrawingAlterations(IEntity truss, bool dynamicallyChangeLabelLocations, int width, int height, double horizontalResolution, double verticalResolution, out float span, out TrussReportDrawingBufferArgs reportingContext, out bool foldedUpStatePrev)
		{
			// Span stays 0 when the truss is not an ITrussProfile or has neither a design nor a
			// member-problem span, and a zero span turns off the font-size scaling below.
			span = 0f;
			ITrussProfile trussProfile = truss as ITrussProfile;
			if (trussProfile != null)
			{
				IDesignTruss trussDesign = trussProfile.ModeledTrussFrame().TrussDesign;
				if (trussDesign != null)
				{
					span = UnitsFactory.DefaultInstance.DistanceFromSuite(trussDesign.Defaults.Basics.Span);
				}
				else
				{
					IExposesMemberProblemTruss exposesMemberProblemTruss = truss as IExposesMemberProblemTruss;
					if (exposesMemberProblemTruss != null)
					{
						span = exposesMemberProblemTruss.Span;
					}
				}
			}
			// The args start with no exclusion flags and the Report context; later steps read and
			// update the TrussInfo settings held here.
			reportingContext = new TrussReportDrawingBufferArgs(exclusionFlags: new DrawingBufferViewStateFlags(), contexts: DrawingBufferContextFlags.Report);
			reportingContext.TrussInfo.ShowMemberLabelParallelWithMember = IsVisible_LabelsShowMemberLabelParallelWithMember;
			// Font size is only scaled from the output size when labels may move and a span is
			// known. The height ratio is height over width, so an 800 by 400 target gives 0.5.
			if (dynamicallyChangeLabelLocations && span != 0f)
			{
				SetReportingFontSize(width, height, horizontalResolution, verticalResolution, truss, span, reportingContext);
				reportingContext.TrussInfo.ReportingHeightRatio = (float)height / (float)width;
			}
			else
			{
				// This path casts truss to ITrussProfile directly instead of using the
				// null-checked trussProfile from above.
				TrussDesignManager.AlterPlateLabelStringsForReporting((ITrussProfile)truss);
			}
			IFoldableTrussProfile foldableTrussProfile = truss as IFoldableTrussProfile;
			// A truss that cannot fold is treated as folded up, so the comparison below only ever
			// flips the flag on a real IFoldableTrussProfile.
			foldedUpStatePrev = foldableTrussProfile == null || foldableTrussProfile.DrawFoldableMembersFoldedUp;
			bool foldedUpStatePerReportType = GetFoldedUpStatePerReportType(foldableTrussProfile);
			if (foldableTrussProfile != null && foldedUpStatePrev != foldedUpStatePerReportType)
			{
				foldableTrussProfile.DrawFoldableMembersFoldedUp = foldedUpStatePerReportType;
			}
		}

		/// <summary>
		/// Must run after drawing with the fold state returned by PreDrawingAlterations. The
		/// ignored set it fills is what MitigatePrimitiveCollisions later skips.
		/// </summary>
		private void PostDrawingAlterations(PrimitiveBuffer buffer, IEntity truss, bool foldedUpStatePrev, out HashSet<Primitive> ignoredPrimitives)
		{
			PrimitiveBuffer keptPrimitives = new PrimitiveBuffer();
			ignoredPrimitives = new HashSet<Primitive>();
			// Only top-level groups in the buffer are filtered; primitives outside a group stay as
			// they are.
			foreach (GroupPrimitive groupPrimitive in buffer.OfType<GroupPrimitive>())
			{
				// One scratch buffer is reused for every group, so it is cleared here before the
				// group's unfaded children are gathered.
				keptPrimitives.Clear();
				foreach (Primitive primitive in groupPrimitive.Primitives)
				{
					if (!primitive.Faded)
					{
						keptPrimitives.Add(primitive);
						continue;
					}
					// A faded group is flattened so each nested primitive lands in the ignored
					// set, because later lookups are made against flattened primitives.
					GroupPrimitive fadedGroup = primitive as GroupPrimitive;
					if (fadedGroup != null)
					{
						foreach (Primitive nestedPrimitive in PrimitiveBuffer.FlattenPrimitives(fadedGroup.Primitives))
						{
							ignoredPrimitives.Add(nestedPrimitive);
						}
					}
					else
					{
						ignoredPrimitives.Add(primitive);
					}
				}
				// The group's children are replaced by the kept ones, which removes every faded
				// child from the drawn output.
				groupPrimitive.Primitives.Clear();
				groupPrimitive.Primitives.AddRange(keptPrimitives);
			}
			IFoldableTrussProfile foldableTrussProfile = truss as IFoldableTrussProfile;
			bool foldedUpState = foldableTrussProfile == null || foldableTrussProfile.DrawFoldableMembersFoldedUp;
			// The flag is written back only when the drawing actually changed it, which restores
			// what the caller had before PreDrawingAlterations.
			if (foldableTrussProfile != null && foldedUpStatePrev != foldedUpState)
			{
				foldableTrussProfile.DrawFoldableMembersFoldedUp = foldedUpStatePrev;
			}
		}

		/// <summary>
		/// Returns every dead zone placed. With isDryRun the rectangles are still shifted and
		/// recorded as if moved, but the primitives themselves are left in place.
		/// </summary>
		private List<PrimitiveDeadzone> MitigatePrimitiveCollisions(TrussReportDrawingBufferArgs args, HashSet<Primitive> ignoredPrimitives, bool isDryRun, float overridingFontSize, VisibilityChecker visibilityChecker, FRect trussProfileExtents)
		{
			List<PrimitiveDeadzone> deadZones = new List<PrimitiveDeadzone>();
			List<RectangleF> pendingRectangles = new List<RectangleF>();
			// Seeds the collection whose type is currently being laid out with the lowest type
			// present; pending rectangles are tagged with it when the type changes.
			ShiftablePrimitiveCollection currentCollection = (from primColl in args.ShiftablePrimitiveInfo
				orderby primColl.PrimitiveType
				select primColl).FirstOrDefault();
			// Types up to ProfileLine are processed in enum order and then by MitigationOrder, so
			// lower types claim space first and later ones are pushed away from them.
			foreach (ShiftablePrimitiveCollection collection in from spc in args.ShiftablePrimitiveInfo
				where spc.PrimitiveType <= TrussReportPrimitiveType.ProfileLine && visibilityChecker.IsVisible(spc.ConsideredPrimitives.OverallMask)
				orderby spc.PrimitiveType, spc.MitigationOrder
				select spc)
			{
				// The rules depend only on primitive type: whether bounds are inflated, whether
				// the collection is moved, and whether its rectangle blocks later collections
				// right away.
				GetMitigationRules(collection.PrimitiveType, out ScaleRectangleOption scaleByFontSize, out var mitigate, out var mitigateAgainstSameType);
				PrimitiveBuffer visiblePrimitives = new PrimitiveBuffer();
				// Primitives left out after filtering do not count toward the bounds, so a
				// collection whose members are all ignored, hidden or transparent takes part
				// neither in moving nor in dead zones.
				foreach (Primitive primitive in PrimitiveBuffer.FlattenPrimitives(collection.ConsideredPrimitives).Where((Primitive prim) => !ignoredPrimitives.Contains(prim)))
				{
					if (visibilityChecker.IsVisible(primitive.Mask) && !IsPrimitiveDrawnTransparent(primitive))
					{
						visiblePrimitives.Add(primitive);
					}
				}
				if (visiblePrimitives.Any())
				{
					RectangleF worldBounds = visiblePrimitives.WorldBounds;
					RectangleF bounds;
					// With the rules shown, types are either left at their world bounds or
					// inflated; DeflatedRectangle is reached only for a Deflate option.
					switch (scaleByFontSize)
					{
					case ScaleRectangleOption.Deflate:
						bounds = DeflatedRectangle(worldBounds);
						break;
					default:
						bounds = worldBounds;
						break;
					case ScaleRectangleOption.Inflate:
						bounds = InflatedRectangle(worldBounds);
						break;
					}
					if (mitigate)
					{
						// When the type changes, rectangles held back from non-blocking earlier
						// collections become dead zones tagged with the previous type before this
						// collection is tested.
						if (collection.PrimitiveType != currentCollection.PrimitiveType)
						{
							if (pendingRectangles.Any())
							{
								foreach (RectangleF pendingRectangle in pendingRectangles)
								{
									deadZones.Add(new PrimitiveDeadzone(pendingRectangle, currentCollection));
								}
								pendingRectangles.Clear();
							}
							currentCollection = collection;
						}
						FPoint totalShift = new FPoint(0f, 0f);
						// Up to six shifts are tried. Each one clears only the first dead zone
						// found, so a shift may land in another zone and need the next attempt,
						// and overlap can remain after the sixth.
						for (int attempt = 0; attempt <= 5; attempt++)
						{
							if (!RectangleNeedsToMitigate(deadZones, bounds, (FPoint)collection.Vector, out var interferenceVector))
							{
								break;
							}
							bounds.Location = new PointF(bounds.Location.X + interferenceVector.X, bounds.Location.Y + interferenceVector.Y);
							totalShift = new FPoint(totalShift.X + interferenceVector.X, totalShift.Y + interferenceVector.Y);
						}
						// Shifts no larger than the tolerance are dropped. Otherwise the whole
						// collection is translated by the summed shift, not each primitive on its
						// own.
						if (totalShift.VectorMagnitude() > Units.ToleranceDistance && !isDryRun)
						{
							Transform transform = new Transform();
							transform.Translate(new FPoint(totalShift.X, totalShift.Y));
							collection.ConsideredPrimitives.GeometricTransform(transform);
						}
					}
					// Blocking collections add their shifted bounds now. Under the shown rules
					// only non-moving types (Point, WebHole) reach the pending list and are
					// delayed until a later type arrives.
					if (mitigateAgainstSameType)
					{
						PrimitiveDeadzone deadZone = new PrimitiveDeadzone(bounds, collection);
						deadZones.Add(deadZone);
					}
					else
					{
						pendingRectangles.Add(bounds);
					}
				}
			}
			// Dimensions and labels are handled after all other collections, so they avoid the
			// dead zones collected above; horizontal ones go before vertical ones.
			MitigateHorizontalDimensions(args, deadZones, isDryRun, overridingFontSize, trussProfileExtents, visibilityChecker);
			MitigateVerticalDimensions(args, deadZones, isDryRun, overridingFontSize, trussProfileExtents, visibilityChecker);
			return deadZones;
		}

		/// <summary>
		/// Unlike MitigatePrimitiveCollisions this always moves text and has no dry-run mode. Dead
		/// zones are shared only within one type-and-order group and then added to the returned
		/// list.
		/// </summary>
		private List<PrimitiveDeadzone> SpecializedPrimitiveMitigation(TrussReportDrawingBufferArgs args, ICriUnitsService reportUnits, float overridingFontSize, VisibilityChecker visibilityChecker)
		{
			List<PrimitiveDeadzone> deadZones = new List<PrimitiveDeadzone>();
			foreach (var mitigationGroup in from spc in args.ShiftablePrimitiveInfo
				where visibilityChecker.IsVisible(spc.ConsideredPrimitives.OverallMask)
				group spc by new { spc.PrimitiveType, spc.MitigationOrder } into orderGroup
				orderby orderGroup.Key.PrimitiveType, orderGroup.Key.MitigationOrder
				select orderGroup)
			{
				// A fresh list per group means text in one group never avoids lines or text from
				// other groups here.
				List<PrimitiveDeadzone> groupDeadZones = new List<PrimitiveDeadzone>();
				foreach (ShiftablePrimitiveCollection collection in mitigationGroup)
				{
					if (!collection.SpecializedPrimitiveMitigation.Any())
					{
						continue;
					}
					// Only these six types take part; any other collection with specialized
					// entries is skipped.
					if (collection.PrimitiveType != TrussReportPrimitiveType.ProfileLine && collection.PrimitiveType != TrussReportPrimitiveType.DimensionVertical && collection.PrimitiveType != TrussReportPrimitiveType.LabelVertical && collection.PrimitiveType != TrussReportPrimitiveType.DimensionHorizontal && collection.PrimitiveType != TrussReportPrimitiveType.LabelHorizontal && collection.PrimitiveType != TrussReportPrimitiveType.Member)
					{
						continue;
					}
					// Vertical dimensions and labels collide with horizontal lines; every other
					// accepted type collides with vertical lines.
					bool isVertical = collection.PrimitiveType == TrussReportPrimitiveType.DimensionVertical || collection.PrimitiveType == TrussReportPrimitiveType.LabelVertical;
					foreach (Daldaren.Shared.DrawingPrimitives.Line line in collection.SpecializedPrimitiveMitigation.Keys.OfType<Daldaren.Shared.DrawingPrimitives.Line>())
					{
						if (isVertical)
						{
							// A horizontal line becomes a band 0.05 tall centred on its Y, so a
							// line from X 2 to 7 at Y 3 gives X 2, Y 2.975, width 5, height 0.05.
							if (Math.Abs(line.Start.Y - line.End.Y) < Units.ToleranceDistance)
							{
								float maxX = Math.Max(line.Start.X, line.End.X);
								float minX = Math.Min(line.Start.X, line.End.X);
								PrimitiveDeadzone lineDeadZone = new PrimitiveDeadzone(new RectangleF(minX, line.Start.Y - 0.025f, maxX - minX, 0.05f), line, collection);
								groupDeadZones.Add(lineDeadZone);
								continue;
							}
						}
						// For non-vertical types a vertical line becomes a strip 0.05 wide centred
						// on its X. Sloped lines, and vertical lines in vertical groups, add no
						// zone.
						if (!isVertical && Math.Abs(line.Start.X - line.End.X) < Units.ToleranceDistance)
						{
							float maxY = Math.Max(line.Start.Y, line.End.Y);
							float minY = Math.Min(line.Start.Y, line.End.Y);
							PrimitiveDeadzone lineDeadZone = new PrimitiveDeadzone(new RectangleF(line.Start.X - 0.025f, minY, 0.05f, maxY - minY), line, collection);
							groupDeadZones.Add(lineDeadZone);
						}
					}
					// Texts are handled in order along the direction they stack, by Y for vertical
					// types and by X otherwise, so earlier texts claim space and later ones are
					// pushed past them.
					foreach (ScalableTextString textString in isVertical ? from prm in collection.SpecializedPrimitiveMitigation.Keys.OfType<ScalableTextString>()
						orderby prm.Location.Y
						select prm : from prm in collection.SpecializedPrimitiveMitigation.Keys.OfType<ScalableTextString>()
						orderby prm.Location.X
						select prm)
					{
						// Text in system units is rewritten in the report's units; the non-numeric
						// prefix is kept, so "H 10" splits into "H " and "10" and only "10" is
						// converted.
						if (reportUnits != null && textString.UnitsType == TextString.OutputUnits.system)
						{
							string text = textString.Text;
							// Text with no digit keeps its original content.
							int firstDigitIndex = -1;
							for (int index = 0; index < text.Length; index++)
							{
								if (char.IsDigit(text, index))
								{
									firstDigitIndex = index;
									break;
								}
							}
							if (firstDigitIndex >= 0)
							{
								string prefix = text.Substring(0, firstDigitIndex);
								string displayString = text.Substring(firstDigitIndex);
								// Only a string that parses as a distance is converted, and the
								// text is replaced only when the converted form differs.
								float internalValue = UnitsFactory.DefaultInstance.DisplayStringToInternal(displayString, Units.Type.Distance, out var convertible);
								if (convertible)
								{
									string convertedString = internalValue.ConvertDistance(reportUnits, UnitsFactory.DefaultInstance);
									if (displayString != convertedString)
									{
										textString.Text = prefix + convertedString;
									}
								}
							}
						}
						// Bounds come from the text as measured with the overriding font size,
						// after any unit conversion above.
						RectangleF textBounds = GetWPFTextBounds(textString, overridingFontSize);
						FPoint totalShift = new FPoint(0f, 0f);
						// Each text uses its own push vector from the specialized map, with the
						// same six-attempt limit as the collection loop.
						for (int attempt = 0; attempt <= 5; attempt++)
						{
							if (!RectangleNeedsToMitigate(groupDeadZones, textBounds, (FPoint)collection.SpecializedPrimitiveMitigation[textString], out var interferenceVector))
							{
								break;
							}
							textBounds.Location = new PointF(textBounds.Location.X + interferenceVector.X, textBounds.Location.Y + interferenceVector.Y);
							totalShift = new FPoint(totalShift.X + interferenceVector.X, totalShift.Y + interferenceVector.Y);
						}
						// Moves only this text string; the rest of its collection stays where it
						// is.
						if (totalShift.VectorMagnitude() > Units.ToleranceDistance)
						{
							Transform transform = new Transform();
							transform.Translate(new FPoint(totalShift.X, totalShift.Y));
							textString.GeometricTransform(transform);
						}
						// The text's shifted bounds block later texts in the same group.
						PrimitiveDeadzone textDeadZone = new PrimitiveDeadzone(textBounds, collection);
						groupDeadZones.Add(textDeadZone);
					}
				}
				deadZones.AddRange(groupDeadZones);
			}
			return deadZones;
		}

		/// <summary>
		/// Returns true for the first dead zone in list order that intersects newRect, with a shift
		/// that clears only that zone along the sign of the push vector.
		/// </summary>
		private static bool RectangleNeedsToMitigate(List<PrimitiveDeadzone> deadZones, RectangleF newRect, FPoint mitigationVector, out FPoint interferenceVector)
		{
			interferenceVector = default(FPoint);
			foreach (PrimitiveDeadzone deadZone in deadZones)
			{
				// RectangleF.IntersectsWith treats rectangles that merely touch as not
				// intersecting, so the tolerance added below leaves a small gap.
				if (!deadZone.Boundary.IntersectsWith(newRect))
				{
					continue;
				}
				// Pushing toward positive Y moves the rectangle's top just past the zone's bottom:
				// zone Bottom 10 and rect Top 8 give a shift of 2 plus the tolerance.
				if (mitigationVector.Y > Units.ToleranceDistance)
				{
					interferenceVector = new FPoint(0f, deadZone.Boundary.Bottom - newRect.Top + Units.ToleranceDistance);
				}
				else if (mitigationVector.Y < -Units.ToleranceDistance)
				{
					interferenceVector = new FPoint(0f, deadZone.Boundary.Top - newRect.Bottom - Units.ToleranceDistance);
				}
				// An X component beyond the tolerance replaces any Y shift set above, so a
				// diagonal vector moves along X only.
				if (mitigationVector.X > Units.ToleranceDistance)
				{
					interferenceVector = new FPoint(deadZone.Boundary.Right - newRect.Left + Units.ToleranceDistance, 0f);
				}
				else if (mitigationVector.X < -Units.ToleranceDistance)
				{
					interferenceVector = new FPoint(deadZone.Boundary.Left - newRect.Right - Units.ToleranceDistance, 0f);
				}
				// When both vector components are within tolerance this returns true with a zero
				// shift, so the caller makes no progress and uses up all its attempts.
				return true;
			}
			return false;
		}

		/// <summary>
		/// Under these rules every type that moves also blocks same-type collections at once, and
		/// every type that does not move has its rectangle held back.
		/// </summary>
		private static void GetMitigationRules(TrussReportPrimitiveType type, out ScaleRectangleOption rectScale, out bool mitigate, out bool mitigateAgainstSameType)
		{
			// Types not listed fall to the default, which inflates, moves and blocks just like the
			// horizontal dimension group.
			switch (type)
			{
			case TrussReportPrimitiveType.Point:
				rectScale = ScaleRectangleOption.Normal;
				mitigate = false;
				mitigateAgainstSameType = false;
				return;
			case TrussReportPrimitiveType.Member:
			case TrussReportPrimitiveType.Chord:
			case TrussReportPrimitiveType.ProfileLine:
			case TrussReportPrimitiveType.DimensionVertical:
			case TrussReportPrimitiveType.LabelVertical:
				rectScale = ScaleRectangleOption.Normal;
				mitigate = true;
				mitigateAgainstSameType = true;
				return;
			case TrussReportPrimitiveType.WebHole:
				rectScale = ScaleRectangleOption.Inflate;
				mitigate = false;
				mitigateAgainstSameType = false;
				return;
			case TrussReportPrimitiveType.ManualWeb:
			case TrussReportPrimitiveType.PurlinLine:
			case TrussReportPrimitiveType.DimensionHorizontal:
			case TrussReportPrimitiveType.LabelHorizontal:
				rectScale = ScaleRectangleOption.Inflate;
				mitigate = true;
				mitigateAgainstSameType = true;
				return;
			default:
				rectScale = ScaleRectangleOption.Inflate;
				mitigate = true;
				mitigateAgainstSameType = true;
				return;
			}
		}

		/// <summary>
		/// Vertical dimensions are placed before vertical labels, so labels avoid the dimensions as
		/// well as earlier dead zones.
		/// </summary>
		private void MitigateVerticalDimensions(TrussReportDrawingBufferArgs args, List<PrimitiveDeadzone> deadZones, bool isDryRun, float overridingFontSize, FRect trussProfileExtents, VisibilityChecker visibilityChecker)
		{
			ProcessDimensionGroupMitigation(args, deadZones, isDryRun, overridingFontSize, trussProfileExtents, TrussReportPrimitiveType.DimensionVertical, visibilityChecker);
			ProcessDimensionGroupMitigation(args, deadZones, isDryRun, overridingFontSize, trussProfileExtents, TrussReportPrimitiveType.LabelVertical, visibilityChecker);
		}

		/// <summary>
		/// Horizontal dimensions are processed before horizontal labels, against the same shared
		/// dead-zone list.
		/// </summary>
		private void MitigateHorizontalDimensions(TrussReportDrawingBufferArgs args, List<PrimitiveDeadzone> deadZones, bool isDryRun, float overridingFontSize, FRect trussProfileExtents, VisibilityChecker visibilityChecker)
		{
			ProcessDimensionGroupMitigation(args, deadZones, isDryRun, overridingFontSize, trussProfileExtents, TrussReportPrimitiveType.DimensionHorizontal, visibilityChecker);
			ProcessDimensionGroupMitigation(args, deadZones, isDryRun, overridingFontSize, trussProfileExtents, TrussReportPrimitiveType.LabelHorizontal, visibilityChecker);
		}
	}
}
