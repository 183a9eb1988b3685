using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Drawing;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageRenderer.Services;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using static LormeNix.Reporting.FrameImageHelper.ExtractAbsolutePositionOfAPlate;
using Rectangle = LormeNix.Reporting.Utilities.MathHelper.Rectangle;

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// Represents a shape and attached dimensions.
	/// </summary>
	internal partial class Diagram : ILoggable
	{
		#region Members

		/// <summary>
		/// Calculates the zoom factor and zoom origin.
		/// </summary>
		/// <param name="output">The encapsulated device context.</param>
		/// <param name="rectangle">The display area.</param>
		/// <param name="zoomRectangle">The zoom rectangle.</param>
		/// <param name="maxTextLength">The longest text length, used to enlarge the zoom area.</param>
		private void CalculateScale(OutputContext output, LormeNix.Reporting.Utilities.MathHelper.Rectangle rectangle, ref LormeNix.Reporting.Utilities.MathHelper.Rectangle zoomRectangle, int maxTextLength = 0)
		{
			// Only the joint and plate focus modes zoom to a region. Every other focus keeps the
			// whole-diagram layout in the else branch.
			bool inFocus = (_outputSelection.Focus == DiagramFocus.JointPlates || _outputSelection.Focus == DiagramFocus.Plate || _outputSelection.Focus == DiagramFocus.JointSubset);
			int focusJointId = inFocus ? _outputSelection.JointId : -1;
			// -1 marks "no single plate". The checks below treat any id of zero or more as a real
			// plate.
			int desiredPlateId = (_outputSelection.Focus == DiagramFocus.Plate) ? _plateId : -1;

			if (inFocus)
			{
				// Find the joint extent.

				Rectangle jointExtent = new Rectangle();
				LormeNix.Reporting.Utilities.MathHelper.Vector2 point;

				// The return values are not checked. If the joint is not found, the out points are
				// used as they come back.
				_mainShape.TryFindJointPoint(focusJointId, JointPoint.LeftOrBottom, out point);
				LormeNix.Reporting.Utilities.MathHelper.Vector2 point2;
				_mainShape.TryFindJointPoint(focusJointId, JointPoint.RightOrTop, out point2);
				jointExtent = new Rectangle(point, point2);

				// Find all plates that contain the desired joint.

				Rectangle? plateExtent = null;
				List<int> highlightedPlateIds = new List<Int32>();

				if (_plates != null && _plates.Count > 0)
					foreach (Plate plate in _plates)
					{
						if (plate.JointId == focusJointId)
						{
							// A non-negative desiredPlateId means the focus is one plate, matched
							// on PlateJointId. Otherwise every plate on the joint is highlighted
							// and merged.
							if (desiredPlateId >= 0)
							{
								if (desiredPlateId == plate.PlateJointId)
								{
									plateExtent = plate.FindBoundingRectangle();
									// In single-plate mode the plate's reference point is added as
									// well, so it stays inside the zoom. When the whole joint is
									// shown, only bounding rectangles are used.
									plateExtent = plateExtent.Value.Union(plate.ReferencePoint);
									highlightedPlateIds.Add(desiredPlateId);
									plate.IsHighlighted = true;
								}
							}
							else
							{
								if (!plateExtent.HasValue)
								{
									plateExtent = plate.FindBoundingRectangle();
								}
								else
								{
									plateExtent = plateExtent.Value.Union(plate.FindBoundingRectangle());
								}
								plate.IsHighlighted = true;
								highlightedPlateIds.Add(plate.PlateJointId);
							}
						}
					}

				// Extend the rectangle to include dimension text that is in focus.

				foreach (Dimension dim in _offsetDimensions)
				{
					if (highlightedPlateIds.Contains(dim.PlateId))
					{
						// Positions must be recalculated for this output before their points are
						// read, or the union would use stale coordinates.
						dim.RecalculatePosition(output);
						foreach (DimPoint dimPoint in dim.Points)
						{
							LormeNix.Reporting.Utilities.MathHelper.Vector2 point3 = dimPoint.Position;
							// plateExtent is read without a HasValue check. This relies on
							// highlightedPlateIds being non-empty, which only happens after
							// plateExtent has been set above.
							plateExtent = plateExtent.Value.Union(point3);
						}
					}									
				}

				Rectangle? analogExtent = null;

				if (_options.ShowAnalog)
				{
					ExtendRectangleForBearings(focusJointId, ref analogExtent);
					ExtendRectangleForPrimaryChords(focusJointId, ref analogExtent);
				}

				// Extend the rectangle for scabbed plates.

				Rectangle? scabExtent = null;

				if (_mainShape.HasScabConnections(focusJointId))
				{
					scabExtent = new Rectangle(
						new LormeNix.Reporting.Utilities.MathHelper.Vector2(
							_mainShape.CalculateScabConnectionExtremity(focusJointId, ExtremityType.Leftmost).X,
							_mainShape.CalculateScabConnectionExtremity(focusJointId, ExtremityType.Topmost).Y),
						new LormeNix.Reporting.Utilities.MathHelper.Vector2(
							_mainShape.CalculateScabConnectionExtremity(focusJointId, ExtremityType.Rightmost).X,
							_mainShape.CalculateScabConnectionExtremity(focusJointId, ExtremityType.Bottommost).Y));

					foreach (Dimension dim in _userInternalDimensions)
					{
						// Only user internal dimensions defined as "SCABDIM" widen the scab
						// extent.
						if (dim.Definition == "SCABDIM")
						{
							dim.RecalculatePosition(output);
							scabExtent = scabExtent.Value.Union(dim.CalculateExtents(true));
						}
					}
				}

				// Compute the union of all extents.

				Rectangle bounds;

				if (plateExtent.HasValue)
				{
					// Focusing on a single plate zooms to that plate, its reference point and its
					// dimension text only. Joint, scab and hidden-plate extents are ignored here,
					// though analog extents are still added below.
					if (desiredPlateId >= 0)
					{
						bounds = plateExtent.Value;
					}
					else
					{
						bounds = jointExtent;
						if (_options.ShowPlates)
						{
							bounds = bounds.Union(plateExtent.Value);
						}

						if (scabExtent.HasValue)
						{
							bounds = bounds.Union(scabExtent.Value);
						}
					}
				}
				else
				{
					bounds = jointExtent;
				}

				if (analogExtent.HasValue)
				{
					bounds = bounds.Union(analogExtent.Value);
				}

				// A single point has no extent. It gets a default width of 25 world units, centred
				// on the point, before the aspect fix below sets the height.
				if (bounds.Width == 0.0 && bounds.Height == 0.0)
				{
					// Set a default rectangle.

					double defaultWidth = 25.0;
					bounds.X -= defaultWidth * 0.5;
					bounds.Width = defaultWidth;
				}

				// After the default step, at most one side is zero. That side is taken from the
				// display area's aspect ratio so the scale below never divides by zero.
				if (bounds.Width == 0.0)
				{
					// Contain the point in a rectangle with the same aspect as the display area.

					double width = (bounds.Height * rectangle.Width) / rectangle.Height;
					bounds.X -= width * 0.5;
					bounds.Width = width;
				}
				else if (bounds.Height == 0.0)
				{
					// Contain the point in a rectangle with the same aspect as the display area.

					double height = (rectangle.Height * bounds.Width) / rectangle.Width;
					bounds.Y -= height * 0.5;
					bounds.Height = height;
				}

				// Padding grows with the longest text: 25% per side plus 5% per character.
				// Example: maxTextLength 4 gives 45%, so a 100-wide joint widens by 45 on each
				// side to 190.
				double extraPercentage = (25.0 + ((double)maxTextLength * 5.0));

				double enlargeRectangle = (bounds.Width / 100.0) * extraPercentage;
				bounds.X -= enlargeRectangle;
				bounds.Width += enlargeRectangle * 2.0;

				enlargeRectangle = (bounds.Height / 100.0) * extraPercentage;
				bounds.Y -= enlargeRectangle;
				bounds.Height += enlargeRectangle * 2.0;

				// The world rectangle is flipped by _reverseY before scaling, so the zoom
				// rectangle and the logical origin use the output's Y direction.
				zoomRectangle = bounds * _reverseY;

				double widthScale = output.OutputWidth / zoomRectangle.Width;
				double heightScale = output.OutputHeight / zoomRectangle.Height;

				// The smaller of the two scales wins so the whole zoom rectangle fits on both
				// axes. The other axis keeps spare room around the centred origin.
				_scaleWorldUnitsToLogicalUnits = (widthScale < heightScale) ? widthScale : heightScale;
				// The logical origin is the centre of the zoom rectangle, scaled, so the focused
				// joint sits in the middle of the output.
				output.LogicalOrigin = zoomRectangle.Centre * _scaleWorldUnitsToLogicalUnits;
				_zoomOrigin = output.LogicalOrigin;
			}
			else
			{
				// A zoom rectangle with area was supplied by the caller. It only re-centres at the
				// current scale and does not change the scale.
				if (zoomRectangle.Height != 0.0 && zoomRectangle.Width != 0.0)
				{
					output.LogicalOrigin = zoomRectangle.Centre * _scaleWorldUnitsToLogicalUnits;
					_zoomOrigin = output.LogicalOrigin;
				}
				else
				{
					// Full extents are recomputed only when the display area differs from the
					// stored _rectangle, which avoids repeating this work for the same area.
					if (!_rectangle.Equals(rectangle))
					{
						// Calculate the shape size in world units.

						_widthInWorldUnits = CalculateTotalWidthInWorldUnits(output);
						_heightInWorldUnits = CalculateTotalHeightInWorldUnits(output);

						// Calculate the scale.

						double widthScale = (double)output.OutputWidth / _widthInWorldUnits;
						double heightScale = (double)output.OutputHeight / _heightInWorldUnits;
						_origin = CalculateOriginOffset(output);
						// The logical size is clamped to at least 1 so later code never works with
						// a zero or negative size.
						_scaledWidthInLogicalUnits = Math.Max(output.OutputWidth, 1);
						_scaledHeightInLogicalUnits = Math.Max(output.OutputHeight, 1);

						if (widthScale < heightScale)
							_scaleWorldUnitsToLogicalUnits = widthScale;
						else
							_scaleWorldUnitsToLogicalUnits = heightScale;

						// Empty space is what stays unused on the looser axis after the shared
						// scale is applied. It is stored as the total zoom size.
						double emptyWidth = output.OutputWidth - (_widthInWorldUnits * _scaleWorldUnitsToLogicalUnits);
						double emptyHeight = output.OutputHeight - (_heightInWorldUnits * _scaleWorldUnitsToLogicalUnits);

						double shapeGap = OutputContext.ConvertPointsToLogicalUnits(_options.ExternalGap);

						output.LogicalOrigin = _origin - shapeGap;

						_zoomWidth = _widthInWorldUnits;
						_zoomHeight = _heightInWorldUnits;
						_zoomOrigin = _origin - shapeGap;
						_externalZoomWidth = _scaledWidthInLogicalUnits;
						_externalZoomHeight = _scaledHeightInLogicalUnits;
						_totalZoomWidth = emptyWidth;
						_totalZoomHeight = emptyHeight;
						_zoomPoint = LormeNix.Reporting.Utilities.MathHelper.Vector2.Origin;
					}
				}
			}
		}

		/// <summary>
		/// Calculates the drawing origin.
		/// </summary>
		/// <param name="output">The encapsulated device context.</param>
		private LormeNix.Reporting.Utilities.MathHelper.Vector2 CalculateOriginOffset(OutputContext output)
		{
			double left = 0.0;
			double top = 0.0;
            Vector2 extremePoint;

			// Find extreme point of either the main shape or a dimension.

			if (FindExtremePoint(ExternalPoint.Left | ExternalPoint.Top, ExternalPoint.Shape | ExternalPoint.RakedDimension | ExternalPoint.Views, out extremePoint))
			{
				top = extremePoint.Y;
				left = extremePoint.X - VerticalViewGapAdjustment(output);
			}

			foreach (Annotation annotation in _annotations)
			{
				if (IsAnnotationCheckNeeded(annotation.Type))
				{
					left = Math.Min(annotation.FindExtremity(ExtremityType.Leftmost).X, left);
					top = Math.Min(annotation.FindExtremity(ExtremityType.Topmost).Y, top);
				}
			}

			if (_options.ShowCadObjects)
			{
				left = Math.Min(FindLeftExtremityForCadObjects(), left);
				top = Math.Min(FindTopExtremityForCadObjects(), top);
			}

			if (_options.ShowPhysicalBearings)
			{
				foreach (var bearing in _bearings)
				{
					left = Math.Min(bearing.FindPoint(ObjectPoint.Left).X, left);
					top = Math.Min(bearing.FindPoint(ObjectPoint.Top).Y, top);
				}
			}

			UpdateTopExtremity(_leftVerticalDimensions, ref top);
			UpdateLeftExtremity(_leftVerticalDimensions, ref left);
			UpdateTopExtremity(_topRakedDimensions, ref top);
			UpdateLeftExtremity(_topRakedDimensions, ref left);
			UpdateTopExtremity(_bottomRakedDimensions, ref top);
			UpdateLeftExtremity(_bottomRakedDimensions, ref left);
			UpdateTopExtremity(_topHorizontalDimensions, ref top);
			UpdateLeftExtremity(_topHorizontalDimensions, ref left);
			UpdateTopExtremity(_topTruncatedAreaDimensions, ref top);
			UpdateLeftExtremity(_topTruncatedAreaDimensions, ref left);
			UpdateTopExtremity(_bottomHorizontalDimensions, ref top);
			UpdateLeftExtremity(_bottomHorizontalDimensions, ref left);
			UpdateTopExtremity(_rightVerticalDimensions, ref top);
			UpdateLeftExtremity(_rightVerticalDimensions, ref left);

			// When no fixed scale has been set (near zero), 1 is used. This keeps the gap and
			// label conversions below from dividing by zero.
			double scaleWorldUnitsToLogicalUnits = 1;
			if (!Tolerance.IsNearZero(_setScaleInWorldUnits, _nearZeroScaleTolerance))
			{
				scaleWorldUnitsToLogicalUnits = _setScaleInWorldUnits;
			}

			if (_jigTable != null)
			{
				LineSegment2 horizontalExtents = CalculateTrussHorizontalExtentsWU();
				top -= _jigTable.CalculateRevolutionLabelsHeightWU(_options, scaleWorldUnitsToLogicalUnits, horizontalExtents, JigRailPosition.Top);
				// The rail label is reserved above the truss only when no top horizontal
				// dimensions exist and all three rail label options are on.
				if (_topHorizontalDimensions.Count == 0 && _options.ShowJigPuckRails && _options.ShowJigPuckRailLabels && _options.ShowJigRailLabelAboveRail)
				{
					top -= _jigTable.CalculateRailLabelHeightWU(_options, scaleWorldUnitsToLogicalUnits);
				}
			}

			// The gap is in points. It is turned into logical units and then into world units by
			// dividing by the scale, and taken off both axes.
			double shapeGap = OutputContext.ConvertPointsToLogicalUnits(_options.ExternalGap) / scaleWorldUnitsToLogicalUnits;
			Vector2 offset = new Vector2(shapeGap, shapeGap);
			return new Vector2(left, top) - offset;
		}

		/// <summary>
		/// Calculates the width of the shape and attached items.
		/// </summary>
		/// <param name="output">The encapsulated device context.</param>
		/// <returns>The width in world units.</returns>
		private double CalculateTotalWidthInWorldUnits(OutputContext output)
		{
			double width = 1.0;
			// Saved sizes are reused only when nothing has changed and saving is allowed.
			// Otherwise the extents are measured again.
			if (_isChanged || !_useSavedWidthAndHeight)
			{
				double left = 0.0;
				double right = 0.0;
				double selectedReductionFactor = CalculateSymmetricTrussReductionFactor();
				// An empty shape keeps the default of 1.0, which keeps the scale division finite.
				if (!_mainShape.IsEmpty())
				{
					Vector2 point;
					if (FindExtremePoint(ExternalPoint.Left, ExternalPoint.Shape | ExternalPoint.RakedDimension | ExternalPoint.Views, out point))
					{
						left = point.X - VerticalViewGapAdjustment(output);
					}

					if (FindExtremePoint(ExternalPoint.Right, ExternalPoint.Shape | ExternalPoint.RakedDimension | ExternalPoint.Views, out point))
					{
						right = point.X;
					}

					foreach (Annotation annotation in _annotations)
					{
						if (IsAnnotationCheckNeeded(annotation.Type))
						{
							left = Math.Min(annotation.FindExtremity(ExtremityType.Leftmost).X, left);
							right = Math.Max(annotation.FindExtremity(ExtremityType.Rightmost).X, right);
						}
					}

					if (_options.ShowCadObjects)
					{
						left = Math.Min(FindLeftExtremityForCadObjects(), left);
						right = Math.Max(FindRightExtremityForCadObjects(), right);
					}

					if (_options.ShowPhysicalBearings)
					{
						foreach (var bearing in _bearings)
						{
							left = Math.Min(bearing.FindPoint(ObjectPoint.Left).X, left);
							right = Math.Max(bearing.FindPoint(ObjectPoint.Right).X, right);
						}
					}

					UpdateLeftExtremity(_topRakedDimensions, ref left);
					UpdateRightExtremity(_topRakedDimensions, ref right);
					UpdateLeftExtremity(_bottomRakedDimensions, ref left);
					UpdateRightExtremity(_bottomRakedDimensions, ref right);

					UpdateLeftExtremity(_leftVerticalDimensions, ref left);
					UpdateRightExtremity(_rightVerticalDimensions, ref right);
					UpdateLeftExtremity(_topHorizontalDimensions, ref left);
					UpdateRightExtremity(_topHorizontalDimensions, ref right);
					UpdateLeftExtremity(_topTruncatedAreaDimensions, ref left);
					UpdateRightExtremity(_topTruncatedAreaDimensions, ref right);
					UpdateLeftExtremity(_bottomHorizontalDimensions, ref left);
					UpdateRightExtremity(_bottomHorizontalDimensions, ref right);
					UpdateLeftExtremity(_internalDimensions, ref left);
					UpdateRightExtremity(_internalDimensions, ref right);

					double scaleWorldUnitsToLogicalUnits = 1;
					if (!Tolerance.IsNearZero(_setScaleInWorldUnits, _nearZeroScaleTolerance))
					{
						scaleWorldUnitsToLogicalUnits = _setScaleInWorldUnits;
					}

					// Only the measured span is scaled by the symmetric truss reduction factor.
					// The external gap added next is not reduced.
					width = (right - left) * selectedReductionFactor;
					// The gap is added twice, once for each side.
					width += OutputContext.ConvertPointsToLogicalUnits(_options.ExternalGap) * 2.0 / scaleWorldUnitsToLogicalUnits;
				}
			}
			else
			{
				width = _oldWidth;
			}
			return width;
		}

		/// <summary>
		/// Computes the view offset adjustment (in world units) relative to the vertical dimensions.
		/// </summary>
		/// <param name="output">The encapsulated device context.</param>
		/// <returns>The vertical view gap in WU's.</returns>
		private double VerticalViewGapAdjustment(OutputContext output)
		{
			// The view gap applies only when a vertical view is drawn and no left dimensions
			// exist. When left dimensions exist, they already hold the view's space.
			if (_options.ShowVerticalView && _verticalViewDrawingItems.Count > 0 && _leftVerticalDimensions.Count == 0)
			{
				// There are no left dimensions, so we have to allow for the view gap.

				double viewGap = OutputContext.ConvertPointsToLogicalUnits(_options.VerticalViewGap);
				double offset = output.ConvertLogicalUnitsToEffectiveWorldUnits(viewGap);
				return offset;
			}
			else
			{
				// We have left dimensions, so any offset adjustment is not needed.

				return 0;
			}
		}

		/// <summary>
		/// Gets the size of the diagram in points
		/// </summary>
		public LormeNix.Reporting.Utilities.MathHelper.Size DiagramSizeInPoints
		{
			get
			{
				// Multiplying world units by the scale gives the size in logical units. If
				// CalculateScale has not set the scale yet, the unset scale is used.
				double height = _heightInWorldUnits * _scaleWorldUnitsToLogicalUnits;
				return new LormeNix.Reporting.Utilities.MathHelper.Size(
					OutputContext.ConvertLogicalUnitsToPoints(_widthInWorldUnits * _scaleWorldUnitsToLogicalUnits),
					OutputContext.ConvertLogicalUnitsToPoints(height));
			}
		}

		/// <summary>
		/// Calculates the height of the shape and attached items.
		/// </summary>
		/// <param name="output">The encapsulated device context.</param>
		/// <returns>The height in world units.</returns>
		private double CalculateTotalHeightInWorldUnits(OutputContext output)
		{
			double height = 1.0;
			if (_isChanged || !_useSavedWidthAndHeight)
			{
				double top = 0.0;
				double bottom = 0.0;
				double scaleWorldUnitsToLogicalUnits = 1;
				if (!Tolerance.IsNearZero(_setScaleInWorldUnits, _nearZeroScaleTolerance))
				{
					scaleWorldUnitsToLogicalUnits = _setScaleInWorldUnits;
				}

				if (!_mainShape.IsEmpty())
				{
					Vector2 point;
					if (FindExtremePoint(ExternalPoint.Top, ExternalPoint.Shape | ExternalPoint.RakedDimension | ExternalPoint.Views, out point))
					{
						top = point.Y;
					}

					if (FindExtremePoint(ExternalPoint.Bottom, ExternalPoint.Shape | ExternalPoint.RakedDimension | ExternalPoint.Views, out point))
					{
						bottom = point.Y + HorizontalViewGapAdjustment(output);
					}

					foreach (Annotation annotation in _annotations)
					{
						if (IsAnnotationCheckNeeded(annotation.Type))
						{
							top = Math.Min(annotation.FindExtremity(ExtremityType.Topmost).Y, top);
							bottom = Math.Max(annotation.FindExtremity(ExtremityType.Bottommost).Y, bottom);
						}
					}

					if (_options.ShowCadObjects)
					{
						top = Math.Min(FindTopExtremityForCadObjects(), top);
						bottom = Math.Max(FindBottomExtremityForCadObjects(), bottom);
					}

					if (_options.ShowPhysicalBearings)
					{
						foreach (var bearing in _bearings)
						{
							top = Math.Min(bearing.FindPoint(ObjectPoint.Top).Y, top);
							bottom = Math.Max(bearing.FindPoint(ObjectPoint.Bottom).Y, bottom);
						}
					}

					UpdateTopExtremity(_topRakedDimensions, ref top);
					UpdateBottomExtremity(_topRakedDimensions, ref bottom);
					UpdateTopExtremity(_bottomRakedDimensions, ref top);
					UpdateBottomExtremity(_bottomRakedDimensions, ref bottom);
					UpdateTopExtremity(_topTruncatedAreaDimensions, ref top);
					// Truncated-area and top horizontal dimensions can only raise the top, and
					// bottom horizontal dimensions can only lower the bottom. Their other edges
					// are assumed to lie inside the range already found.
					UpdateTopExtremity(_topHorizontalDimensions, ref top);
					UpdateBottomExtremity(_bottomHorizontalDimensions, ref bottom);
					UpdateTopExtremity(_leftVerticalDimensions, ref top);
					UpdateBottomExtremity(_leftVerticalDimensions, ref bottom);
					UpdateTopExtremity(_rightVerticalDimensions, ref top);
					UpdateBottomExtremity(_rightVerticalDimensions, ref bottom);

					if (_options.ShowGableOutline && !_mainShape.Outline.IsEmpty())
					{
						top = Math.Min(_mainShape.Outline.FindExtremity(ExtremityType.Topmost).Y, top);
						bottom = Math.Max(_mainShape.Outline.FindExtremity(ExtremityType.Bottommost).Y, bottom);
					}

					double scaleTextHeight = 0;
					if (!string.IsNullOrWhiteSpace(_options.ScaleText))
						scaleTextHeight = _options.ScaleTextSize;
					// Only one text line is reserved: the larger of the scale text and the note
					// text sizes, not both.
					if (_showAutoNotes)
					{
						if ((_autoNotes?.Count ?? 0) > 0 && _options.NoteTextSize > scaleTextHeight)
							scaleTextHeight = _options.NoteTextSize;
					}

					double footerHeight = 0;
					if (_jigTable != null)
					{
						LineSegment2 horizontalExtents = CalculateTrussHorizontalExtentsWU();
						footerHeight += _jigTable.CalculateRevolutionLabelsHeightWU(_options, scaleWorldUnitsToLogicalUnits, horizontalExtents, JigRailPosition.Top);
						footerHeight += _jigTable.CalculateRevolutionLabelsHeightWU(_options, scaleWorldUnitsToLogicalUnits, horizontalExtents, JigRailPosition.Bottom);
						// The footer always reserves both revolution label rows and the rail label
						// whenever a jig table exists, with none of the option checks used for the
						// top origin.
						footerHeight += _jigTable.CalculateRailLabelHeightWU(_options, scaleWorldUnitsToLogicalUnits);
					}

					height = bottom - top;
					height += OutputContext.ConvertPointsToLogicalUnits(_options.ExternalGap) * 2.0 / scaleWorldUnitsToLogicalUnits;
					height += OutputContext.ConvertPointsToLogicalUnits(scaleTextHeight) / scaleWorldUnitsToLogicalUnits;
					height += footerHeight;
				}
			}
			else
			{
				height = _oldHeight;
			}
			return height;
		}

		/// <summary>
		/// Computes the view offset adjustment (in world units) relative to the horizontal dimensions.
		/// </summary>
		/// <param name="output">The encapsulated device context.</param>
		/// <returns>The horizontal view gap in WU or 0.</returns>
		private double HorizontalViewGapAdjustment(OutputContext output)
		{
			if (_options.ShowHorizontalView && _horizontalViewDrawingItems.Count > 0 && _bottomHorizontalDimensions.Count == 0)
			{
				// There are no bottom dimensions, so we have to allow for the view gap.

				double viewGap = OutputContext.ConvertPointsToLogicalUnits(_options.HorizontalViewGap);
				double offset = output.ConvertLogicalUnitsToEffectiveWorldUnits(viewGap);
				return offset;
			}
			else
			{
				// We have bottom dimensions, so any offset adjustment is not needed.

				return 0;
			}
		}

		/// <summary>
		/// Registers a raked line with a point on a raked dimension.
		/// </summary>
		/// <param name="dimPoint">The dimension point.</param>
		/// <param name="line">The raked line.</param>
		/// <param name="orientation">The orientation of the raked dimension.</param>
		/// <remarks>
		/// This method will add the raked line to a collection if it doesn't exist.
		/// The raked line distance from the shape will be updated later.
		/// </remarks>
		private void AddRakedLine(DimPoint dimPoint, LineEquation2 line, DimensionOrientation orientation)
		{
			// Save the raked line with the point.

			dimPoint.Line = line;
			bool exists = false;
			List<RakedLine> rakedLines = null;

			// Rafter orientations use _rakedLines and back-facing ones use _bottomRakedLines. Any
			// other orientation stores the line on the point but registers nothing.
			if (orientation == DimensionOrientation.RightFacingRafter || orientation == DimensionOrientation.LeftFacingRafter)
			{
				rakedLines = _rakedLines;
			}
			else if (orientation == DimensionOrientation.BackFacingRafter)
			{
				rakedLines = _bottomRakedLines;
			}

			if (rakedLines != null)
			{
				// Search the raked lines for a match to see if it already exists.

				foreach (RakedLine current in rakedLines)
				{
					const double threshold = 0.01;
					// Lines are treated as the same when alpha, beta and distance each match
					// within 0.01. This avoids near-identical raked dimension rows.
					if (Tolerance.IsNearEqual(current.Line.Alpha, line.Alpha, threshold) &&
						Tolerance.IsNearEqual(current.Line.Beta, line.Beta, threshold) &&
						Tolerance.IsNearEqual(current.Line.Distance, line.Distance, threshold))
					{
						exists = true;
						break;
					}
				}

				if (!exists)
				{
					// The raked line wasn't found, therefore add to the collection.

					RakedLine current;
					current.Line = line;
					// The offset starts at 0 and is set later, once the line's distance from the
					// shape is known.
					current.Offset = 0.0;
					rakedLines.Add(current);
				}
			}
		}

		/// <summary>
		/// Registers a raked line with a point on a raked dimension.
		/// </summary>
		/// <param name="label">The label</param>
		/// <param name="line">The raked line.</param>
		/// <param name="orientation">The orientation of the raked dimension.</param>
		/// <remarks>
		/// This method will add the raked line to a collection if it doesn't exist.
		/// The raked line distance from the shape will be updated later.
		/// </remarks>
		private void AddRakedLine(Label label, LineEquation2 line, DimensionOrientation orientation)
		{
			// Save the raked line with the point.

			label.Line = line;
			List<RakedLine> rakedLines = null;

			if (orientation == DimensionOrientation.RightFacingRafter || orientation == DimensionOrientation.LeftFacingRafter)
			{
				rakedLines = _rakedLines;
			}
			else if (orientation == DimensionOrientation.BackFacingRafter)
			{
				rakedLines = _bottomRakedLines;
			}

			if (rakedLines != null)
			{
				// Search the raked lines for a match to see if it already exists.

				bool exists = false;
				const double threshold = 0.01;
				foreach (RakedLine current in rakedLines)
				{
					if (Tolerance.IsNearEqual(current.Line.Alpha, line.Alpha, threshold) &&
						Tolerance.IsNearEqual(current.Line.Beta, line.Beta, threshold) &&
						Tolerance.IsNearEqual(current.Line.Distance, line.Distance, threshold))
					{
						exists = true;
						break;
					}
				}

				if (!exists)
				{
					// The raked line wasn't found, therefore add to the collection.

					RakedLine current;
					current.Line = line;
					current.Offset = 0.0;
					rakedLines.Add(current);
				}
			}
		}

		/// <summary>
		/// Computes the minimum and maximum horizontal position and lowest bearing for the top and bottom chords for this bearing position
		/// </summary>
		private void DefineExtremeBearingPoints(ExtremeBearingPoint extremeBearingPosition, bool horizontalSort, CutMemberType chordType, BearingSupportFilter supportFilter, bool useRafterHeuristic, out Vector2Collection extremePoints, out List<Member> members)
		{
			// Build a list of all bearings matching the extreme location.

			List<Bearing> keepBearings = GetFilteredBearings(supportFilter, useRafterHeuristic, true);

			if (chordType != CutMemberType.None)
			{
				// Remove bearings that don't meet the required chord type.

				int i = 0;
				while (i < keepBearings.Count)
				{
					// Items are removed in place, and the index only advances when an item is
					// kept, so no bearing is skipped after a removal.
					if (_mainShape.IsJointOfType(keepBearings[i].JointId, chordType, false))
					{
						++i;
					}
					else
					{
						keepBearings.RemoveAt(i);
					}
				}
			}

			// Build a list of reference vectors, sorted by the lowest bearing points.

			members = null;
			extremePoints = new Vector2Collection();

			if (keepBearings.Count > 0)
			{
				// The first and last kept bearings are taken as the extremes. This assumes
				// GetFilteredBearings returns them already sorted.
				int keepFirst = 0;
				int keepLast = keepBearings.Count - 1;

				switch (extremeBearingPosition)
				{
					case ExtremeBearingPoint.BottomLeftTopRight:
						extremePoints.Add(keepBearings[keepFirst].FindPoint(ObjectPoint.Right));
						extremePoints.Add(keepBearings[keepLast].FindPoint(ObjectPoint.Left));
						break;

					case ExtremeBearingPoint.BottomCentreBottomCentre:
						extremePoints.Add(keepBearings[keepFirst].FindPoint(ObjectPoint.Centre));
						extremePoints.Add(keepBearings[keepLast].FindPoint(ObjectPoint.Centre));
						break;

					case ExtremeBearingPoint.BottomLeftBottomLeft:
						extremePoints.Add(keepBearings[keepFirst].FindPoint(ObjectPoint.Left));
						extremePoints.Add(keepBearings[keepFirst].FindPoint(ObjectPoint.Right));
						extremePoints.Add(keepBearings[keepLast].FindPoint(ObjectPoint.Left));
						extremePoints.Add(keepBearings[keepLast].FindPoint(ObjectPoint.Right));
						break;

					// This case adds one point, from the first bearing only. The matching member
					// logic skips the last bearing for it.
					case ExtremeBearingPoint.NodeTopCentreNodeTopCentre:
						extremePoints.Add(keepBearings[keepFirst].FindPoint(ObjectPoint.Top));
						break;

					case ExtremeBearingPoint.TopCentreNodeBottomCentreNode:
						extremePoints.Add(keepBearings[keepLast].FindPoint(ObjectPoint.Top));
						break;

					case ExtremeBearingPoint.BottomLeftBottomCentre:
						extremePoints.Add(keepBearings[keepFirst].FindPoint(ObjectPoint.Left));
						extremePoints.Add(keepBearings[keepLast].FindPoint(ObjectPoint.Left));
						break;

					case ExtremeBearingPoint.BottomCentreBottomRight:
						extremePoints.Add(keepBearings[keepFirst].FindPoint(ObjectPoint.Right));
						extremePoints.Add(keepBearings[keepLast].FindPoint(ObjectPoint.Right));
						break;

					case ExtremeBearingPoint.BottomCentreNodeTopCentreNode:
						extremePoints.Add(keepBearings[keepFirst].FindPoint(ObjectPoint.Top));
						extremePoints.Add(keepBearings[keepLast].FindPoint(ObjectPoint.Top));
						break;

					default:
						extremePoints.Add(keepBearings[keepFirst].FindPoint(ObjectPoint.Left));
						extremePoints.Add(keepBearings[keepLast].FindPoint(ObjectPoint.Right));
						break;
				}

				// Members stay null when no bearing is left. Callers get an empty point collection
				// in that case.
				members = new List<Member>(2);

				Member firstMember;
				string spec;
				CutMemberType type;

				// these types don't actually have chords at the joint to eval
				if (extremeBearingPosition != ExtremeBearingPoint.TopCentreNodeBottomCentreNode &&
					_mainShape.TryFindJointMember(keepBearings[keepFirst].JointId, out spec, out type, out firstMember))
				{
					members.Add(firstMember);
					// BottomLeftBottomLeft adds the member twice, so members line up one-to-one
					// with its four points.
					if (extremeBearingPosition == ExtremeBearingPoint.BottomLeftBottomLeft)
					{
						members.Add(firstMember);
					}
				}

				Member lastMember;
				if (extremeBearingPosition != ExtremeBearingPoint.NodeTopCentreNodeTopCentre &&
					_mainShape.TryFindJointMember(keepBearings[keepLast].JointId, out spec, out type, out lastMember))
				{
					members.Add(lastMember);
					if (extremeBearingPosition == ExtremeBearingPoint.BottomLeftBottomLeft)
					{
						members.Add(lastMember);
					}
				}
			}
		}
    }
	#endregion
}
