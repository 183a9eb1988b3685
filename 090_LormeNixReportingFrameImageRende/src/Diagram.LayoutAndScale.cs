using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageRenderer.BarcodeGeneration;
using LormeNix.Reporting.SystemHelper.Logging;
using LormeNix.Reporting.Utilities.MathHelper;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using OutputMode = LormeNix.Reporting.Utilities.GraphicsHelper.OutputMode;

namespace LormeNix.Reporting.FrameImageRenderer {
	/// <summary>
	/// Class that contains all the information used to draw a <see cref="Frame"/> diagram.
	/// </summary>
	internal partial class Diagram : ILoggable {
		private void LegacyCalculateTrussPlotLayoutAndScale() {
			_useSavedWidthAndHeight = true;
			double projection = CalculateSymmetricTrussReductionFactor();
			Rectangle outputArea = _options.OutputContext.RenderTarget.OutputArea;
			OutputContext outputContext = PrepareToDraw(NullDeviceContext.NullInstance);
			double scale = 0.0;
			bool notZeroProjection = true;

			// This loop is done twice. The first time round is done to check for trusses to big to fit on page.
			// If found the scale and position are re-calculated and things are moved in an attempt to make them fit.
			// The second time round is used to set up the members maximum offsets in a way that enables information
			// pertaining to them to be positioned as needed.

			for (int groupLoop = 0; groupLoop < 2; groupLoop++) {
				// Skipped once the extents collapse, or when the stored rectangle already equals
				// the output area.
				if (notZeroProjection && !_rectangle.Equals(outputArea)) {
					outputContext.WorldUnitsScale = _setScaleInWorldUnits;

					PositionDimensions(outputContext);

					double bottomExtremity = 0.0;
					double rightExtremity = 0.0;
					double topExtremity = 0.0;
					double leftExtremity = 0.0;
					Vector2 point;
					if (FindExtremePoint(ExternalPoint.Left | ExternalPoint.Top, ExternalPoint.Shape, out point)) {
						topExtremity = point.Y;
						leftExtremity = point.X;
					}

					if (FindExtremePoint(ExternalPoint.Right | ExternalPoint.Bottom, ExternalPoint.Shape, out point)) {
						bottomExtremity = point.Y;
						rightExtremity = point.X;
					}

					// Extremities start from the shape corners and only grow outward. Raked and
					// vertical dimensions, annotations and bearings can all stick out beyond the
					// truss.
					if (_topRakedDimensions.Count > 0) {
						foreach (var dimension in _topRakedDimensions) {
							if (dimension.TryFindShapeLimit(ExtremityType.Topmost, out var extremity)) {
								topExtremity = Math.Min(extremity, topExtremity);
							}

							if (dimension.TryFindShapeLimit(ExtremityType.Bottommost, out extremity)) {
								bottomExtremity = Math.Max(extremity, bottomExtremity);
							}

							if (dimension.TryFindShapeLimit(ExtremityType.Rightmost, out extremity)) {
								rightExtremity = Math.Max(extremity, rightExtremity);
							}

							if (dimension.TryFindShapeLimit(ExtremityType.Leftmost, out extremity)) {
								leftExtremity = Math.Min(extremity, leftExtremity);
							}
						}
					}

					if (_bottomRakedDimensions.Count > 0) {
						foreach (var dimension in _bottomRakedDimensions) {
							if (dimension.TryFindShapeLimit(ExtremityType.Topmost, out var extremity)) {
								topExtremity = Math.Min(extremity, topExtremity);
							}

							if (dimension.TryFindShapeLimit(ExtremityType.Bottommost, out extremity)) {
								bottomExtremity = Math.Max(extremity, bottomExtremity);
							}

							if (dimension.TryFindShapeLimit(ExtremityType.Rightmost, out extremity)) {
								rightExtremity = Math.Max(extremity, rightExtremity);
							}

							if (dimension.TryFindShapeLimit(ExtremityType.Leftmost, out extremity)) {
								leftExtremity = Math.Min(extremity, leftExtremity);
							}
						}
					}
															
					if (_annotations.Count > 0) {
						foreach (var annotation in _annotations) {
							if (IsAnnotationCheckNeeded(annotation.Type)) {
								/*
								 * will only execute if in graphics needing skip text recalculation
								 */
								if (annotation.Type == AnnotationType.GraphicsWithTextBoundingBoxSkip) {
									annotation.RecalculateBounds(outputContext);
								}

								topExtremity = Math.Min(annotation.FindExtremity(ExtremityType.Topmost).Y, topExtremity);
								bottomExtremity = Math.Max(annotation.FindExtremity(ExtremityType.Bottommost).Y, bottomExtremity);
								leftExtremity = Math.Min(annotation.FindExtremity(ExtremityType.Leftmost).X, leftExtremity);
								rightExtremity = Math.Max(annotation.FindExtremity(ExtremityType.Rightmost).X, rightExtremity);
							}
						}
					}

					if (_bearings.Count > 0) {
						foreach (var bearing in _bearings) {
							// Bearings are drawn with a 3D depth, so their top uses the
							// bottom-left 3D point and their bottom takes the larger of the normal
							// and extra top-right 3D points.
							topExtremity = Math.Min(bearing.FindPoint(ObjectPoint.BottomLeft3D).Y, topExtremity);
							bottomExtremity = Math
								.Max(bearing.FindPoint(ObjectPoint.TopRight3D).Y, bottomExtremity);
							bottomExtremity = Math.Max(bearing.FindExtraPoint(ObjectPoint.TopRight3D).Y,
								bottomExtremity);
							leftExtremity = Math.Min(bearing.FindPoint(ObjectPoint.TopLeft).X, leftExtremity);
							rightExtremity = Math.Max(bearing.FindPoint(ObjectPoint.TopRight).X, rightExtremity);
						}
					}

					UpdateTopExtremity(_leftVerticalDimensions, ref topExtremity);
					UpdateBottomExtremity(_leftVerticalDimensions, ref bottomExtremity);

					UpdateTopExtremity(_rightVerticalDimensions, ref topExtremity);
					UpdateBottomExtremity(_rightVerticalDimensions, ref bottomExtremity);

					double trussHeightWorldUnits = bottomExtremity - topExtremity;
					double trussWidthWorldUnits = (rightExtremity - leftExtremity) * projection;

					// A height or width under half a world unit stops all further scaling on both
					// passes and leaves the scale at its previous value.
					if (Tolerance.IsNearZero(trussHeightWorldUnits, 0.5) || Tolerance.IsNearZero(trussWidthWorldUnits, 0.5)) {
						notZeroProjection = false;
					}

					if (notZeroProjection) {
						outputContext.WorldUnitsScale = _setScaleInWorldUnits;
						Rectangle zoomRectangle = new Rectangle();
						CalculateScale(outputContext, outputArea, ref zoomRectangle);
						_setScaleInWorldUnits = _scaleWorldUnitsToLogicalUnits;
						outputContext.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;
						PositionDimensions(outputContext);

						if (groupLoop == 0) {
							ResetLabelOffsets();
							ResetStackedCollisionAvoidance();
						}
					}
				}

				if (notZeroProjection) {
					Rectangle zoomRectangle = new Rectangle();
					CalculateScale(outputContext, outputArea, ref zoomRectangle);

					// Once a second scale has been recorded, each pass reuses its saved scale
					// instead of searching again.
					if (_scaleData.Scales[1] > 0.0) {
						scale = _scaleData.Scales[groupLoop];
					} else {
						scale = FindBestScale(out var bestFit);
					}

					if (!Tolerance.IsNearZero(scale, 0.01)) {
						_scaleToDisplay = scale;
						// Preferred scales are paper-to-world ratios (1:scale); 96 logical units
						// per inch over 25.4 mm per inch turns one into logical units per world
						// unit. For example, scale 50 gives 96 / (25.4 * 50) ≈ 0.0756.
						_setScaleInWorldUnits = 96 / (25.4 * scale);
						outputContext.WorldUnitsScale = _setScaleInWorldUnits;
						PositionDimensions(outputContext);
						CalculateScale(outputContext, outputArea, ref zoomRectangle);
						_setScaleInWorldUnits = _scaleWorldUnitsToLogicalUnits;
						outputContext.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;
						DefineScale(outputContext);
					}

					if (!_isChanged) {
						CalculateUserDimLocation();
					}

					PositionDimensions(outputContext);
					_oldHeight = CalculateTotalHeightInWorldUnits(outputContext);
					_oldWidth = CalculateTotalWidthInWorldUnits(outputContext);

					if ((_jigTable != null) &&
					    (_options.ShowJigPuckTopLeftRevolutionsLabel ||
					     _options.ShowJigPuckTopRightRevolutionsLabel ||
					     _options.ShowJigPuckBottomLeftRevolutionsLabel ||
					     _options.ShowJigPuckBottomRightRevolutionsLabel)) {
						if (groupLoop == 1 && _isChanged) {
							_isChanged = false;
							groupLoop--;
						}
					} else {
						_isChanged = false;
					}
				}

				// Stored even when projection was zero, in which case the last displayed scale is
				// repeated.
				_scaleData.Scales[groupLoop] = _scaleToDisplay;
			}

			_scaleData.WorldUnitsScale = _setScaleInWorldUnits;
			_scaleData.HorizontalCentreOffset = outputContext.HorizontalDrawingCentre;
			_scaleData.LogicalOrigin = outputContext.LogicalOrigin;
			RepositionBottomHorizontalPanelDimensions(outputContext);

			// plates must be calculated in DrawPlots because this method is designed to be used to measure the truss only.
			_offsetDimensions.Clear();
			CalculatePlateOffsets(outputContext, true);
		}

		/// <summary>
		/// Determines the best vertical scale that can be used to render a truss to the rectangle represented by width and height.
		/// </summary>
		/// <returns>Whether or not the layout and scale could be calculated.</returns>
		private bool NewCalculateTrussPlotLayoutAndScale() {
			_useSavedWidthAndHeight = false;
			Rectangle outputArea = _options.OutputContext.RenderTarget.OutputArea;
			OutputContext context = PrepareToDraw(NullDeviceContext.NullInstance);

			// abort if not enough truss
			if (!IsTrussPresent()) {
				return false;
			}

			// initial single pass
			Rectangle zoomRectangle = new Rectangle();
			context.WorldUnitsScale = _setScaleInWorldUnits;
			PositionDimensions(context);
			CalculateScale(context, outputArea, ref zoomRectangle);
			_setScaleInWorldUnits = _scaleWorldUnitsToLogicalUnits;
			context.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;

			// ensure we ignore initial scale measurements, which can impact on final width/height determinations
			PositionDimensions(context);
			ResetLabelOffsets();
			ResetStackedCollisionAvoidance();
			CalculateScale(context, outputArea, ref zoomRectangle);
			_setScaleInWorldUnits = _scaleWorldUnitsToLogicalUnits;
			context.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;
			PositionDimensions(context);
			CalculateScale(context, outputArea, ref zoomRectangle);
			_setScaleInWorldUnits = _scaleWorldUnitsToLogicalUnits;
			context.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;

			double lastScale = _scaleToDisplay;

			// as dimensions interact with truss scale, iterate up to 100 times to attempt convergence
			for (int i = 0; i < 100; i++) {
				PositionDimensions(context);
				CalculateScale(context, outputArea, ref zoomRectangle);
				_setScaleInWorldUnits = _scaleWorldUnitsToLogicalUnits;
				context.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;

				// Fails on a degenerate layout rather than dividing by a near-zero scale later.
				if (!CalculateOutputScale(outputArea, context) || Tolerance.IsNearZero(_setScaleInWorldUnits, _nearZeroScaleTolerance)) {
					return false;
				}

				if (Tolerance.IsNearEqual(_scaleToDisplay, lastScale, 0.1)) {
					break;
				}

				lastScale = _scaleToDisplay;
			}
	
			CalculateUserDimLocation();

			// If there are jig pucks, then loop again a few more times to ensure these also converge
			if ((_jigTable != null) && (_options.ShowJigPuckTopLeftRevolutionsLabel ||
									_options.ShowJigPuckTopRightRevolutionsLabel ||
									_options.ShowJigPuckBottomLeftRevolutionsLabel ||
									_options.ShowJigPuckBottomRightRevolutionsLabel)) {

				PositionDimensions(context);

				CalculateScale(context, outputArea, ref zoomRectangle);
				_setScaleInWorldUnits = _scaleWorldUnitsToLogicalUnits;
				context.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;

				if (!CalculateOutputScale(outputArea, context)) {
					return false;
				}
			}

			_scaleData.WorldUnitsScale = _setScaleInWorldUnits;
			_scaleData.HorizontalCentreOffset = context.HorizontalDrawingCentre;
			_scaleData.LogicalOrigin = context.LogicalOrigin;
			RepositionBottomHorizontalPanelDimensions(context);

			// plates must be calculated in DrawPlots because this method is designed to be used to measure the truss only.
			_offsetDimensions.Clear();
			CalculatePlateOffsets(context, true);
			return true;
		}

		/// <summary>
		/// Returns whether the actual truss diagram is full span, and not too small.
		/// </summary>
		/// <returns>Whether or not truss is valid.</returns>
		private bool IsTrussPresent() {
			double topExtremity;
			double leftExtremity;
			if (FindExtremePoint(ExternalPoint.Left | ExternalPoint.Top, ExternalPoint.Shape, out var point)) {
				topExtremity = point.Y;
				leftExtremity = point.X;
			} else {
				topExtremity = 0.0;
				leftExtremity = 0.0;
			}

			double bottomExtremity;
			double rightExtremity;
			if (FindExtremePoint(ExternalPoint.Right | ExternalPoint.Bottom, ExternalPoint.Shape, out point)) {
				bottomExtremity = point.Y;
				rightExtremity = point.X;
			} else {
				bottomExtremity = 0.0;
				rightExtremity = 0.0;
			}

			double trussHeightWorldUnits = bottomExtremity - topExtremity;
			// The width is reduced for symmetric trusses drawn as half, matching how the scale is
			// computed.
			double trussWidthWorldUnits = (rightExtremity - leftExtremity) * CalculateSymmetricTrussReductionFactor();
			return !Tolerance.IsNearZero(trussHeightWorldUnits, 0.5) && !Tolerance.IsNearZero(trussWidthWorldUnits, 0.5);
		}

		/// <summary>
		/// Given an output size, determine the scale that should be used to render the truss.
		/// </summary>
		/// <returns>Boolean indicating whether or not the calculation worked.</returns>
		private bool CalculateOutputScale(Rectangle outputArea, OutputContext outputContext) {
			Rectangle zoomRectangle = new Rectangle();

			double scale = FindBestScale(out bool bestFit);
			if (Tolerance.IsNearZero(scale, 0.01)) {
				return false;
			}

			if (bestFit) {
				_scaleToDisplay = scale;
			} else {
				double lastScale = 0;

				// don't stick forever on 100 truss loop
				while (scale != lastScale) {
					lastScale = scale;
					_scaleToDisplay = scale;
					_setScaleInWorldUnits = 96 / (25.4 * scale);
					outputContext.WorldUnitsScale = _setScaleInWorldUnits;
					PositionDimensions(outputContext);
					CalculateScale(outputContext, outputArea, ref zoomRectangle);
					_setScaleInWorldUnits = _scaleWorldUnitsToLogicalUnits;
					outputContext.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;
					scale = FindBestScale(out bestFit);

					if (bestFit) {
						_scaleToDisplay = scale;
						break;
					}
				}
			}

			DefineScale(outputContext);
			// Index 1 holds the final display scale; RepositionBottomHorizontalPanelDimensions
			// reads it back.
			_scaleData.Scales[1] = _scaleToDisplay;
			return true;
		}

		/// <summary>
		/// Determines the best vertical scale that can be used to render a blowup of the joint
		/// given the <paramref name="zoomRectangle"/>.
		/// </summary>
		/// <param name="zoomRectangle">Object that receives the bounding rectangle of the blowup.</param>
		private void CalculateJointBlowupLayoutAndScale(ref Rectangle zoomRectangle) {
			if (_options.ShowPhysicalBearings && _bearings.Count > 0) {
				foreach (var bearing in _bearings) {
					bearing.IsInBlowUp = true;
				}
			}

			VerifyBlowupDimensions();

			OutputContext outputContext = PrepareToDraw(NullDeviceContext.NullInstance);
			Rectangle outputArea = _options.OutputContext.RenderTarget.OutputArea;
			if (!_rectangle.Equals(outputArea)) {
				// Start the blowup from unit scale so its measured extents are in raw world units.
				_setScaleInWorldUnits = 1.0;
				outputContext.WorldUnitsScale = _setScaleInWorldUnits;
			}

			_offsetDimensions.Clear();
			CalculatePlateOffsets(outputContext, false);

			if (_showMemberText) {
				outputContext.SetCurrentLayer(LayerType.MemberLabels);
				_mainShape.CalculateMemberText(outputContext, false, _options.SuppressStackMemberText, _jointId);
				int memberTextLength = _mainShape.CalculateMaxMemberTextLength();
				// Member text length feeds the fit so labels still fit inside the blowup.
				CalculateScale(outputContext, outputArea, ref zoomRectangle, memberTextLength);
				outputContext.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;
			} else {
				CalculateScale(outputContext, outputArea, ref zoomRectangle);
				outputContext.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;
			}

			double scale = FindBestScale(out bool bestFit);
			if (!Tolerance.IsNearZero(scale, 0.01)) {
				_scaleToDisplay = scale;
				_setScaleInWorldUnits = 96 / (25.4 * scale);
				_scaleWorldUnitsToLogicalUnits = _setScaleInWorldUnits;
				outputContext.WorldUnitsScale = _setScaleInWorldUnits;
				DefineScale(outputContext);
			}

			// The blowup window is the output area expressed in world units, centred on the fitted
			// region. For example, an 800 unit wide area at scale 4 shows 200 world units.
			double blowupWidth = outputArea.Width / _scaleWorldUnitsToLogicalUnits;
			double blowupHeight = outputArea.Height / _scaleWorldUnitsToLogicalUnits;

			zoomRectangle = new Rectangle(zoomRectangle.Centre.X - blowupWidth / 2, zoomRectangle.Centre.Y - blowupHeight / 2, blowupWidth, blowupHeight);
			outputContext.LogicalOrigin = zoomRectangle.Centre* _scaleWorldUnitsToLogicalUnits;
			_zoomOrigin = outputContext.LogicalOrigin;
			_mainShape.ZoomRectangle = zoomRectangle;
			// The clip rectangle extends the zoom window outward so edges aren't cut, and it is 20
			// units wider and taller overall.
			_mainShape.ClipRectangle = new Rectangle(zoomRectangle.X - _clipMargin, zoomRectangle.Y - _clipMargin,
				zoomRectangle.Width + 20.0, zoomRectangle.Height + 20.0);
			_mainShape.TrimInfo(_jointId);
		}

		/// <summary>
		/// Given the preferred scales, find the optimum that will fit in selected paper size.
		/// </summary>
		/// <param name="bestFit">Set to true on return if the output is to be sized to fit the page.</param>
		private double FindBestScale(out bool bestFit) {
			bestFit = false;

			// in case old dll called, force number given as a percentage in xml to be correct
			if (_options.PreferredScales.Length > 0) {
				// A negative first entry forces that fixed scale, ignoring fit, and bestFit stays
				// false.
				if (_options.PreferredScales[0] < 0.0) {
					return Math.Abs(_options.PreferredScales[0]);
				}
			}

			double scale = 0.0;
			// Inverse of the 96 / (25.4 * scale) conversion: the 1:n ratio the fitted
			// world-to-logical scale implies. A larger value means a smaller drawing, so the first
			// preferred scale at least this large is the first that fits.
			double neededScale = 96 / (25.4 * _scaleWorldUnitsToLogicalUnits);
			foreach (double allowableScale in _options.PreferredScales) {
				// A zero entry ends the search and, through the near-zero test below, falls back
				// to the exact fitted scale. The list is assumed ordered from largest drawing to
				// smallest.
				if (allowableScale == 0.0 || neededScale <= allowableScale) {
					scale = allowableScale;
					break;
				}
			}

			// No preferred scale fits, or the list is empty: use the exact fitted scale and report
			// it as best fit so callers stop iterating.
			if (Tolerance.IsNearZero(scale, 0.1)) {
				bestFit = true;
				scale = neededScale;
			}

			return scale;
		}

		/// <summary>
		/// Determines the best vertical scale that can be used to render the joint stack
		/// given the <paramref name="zoomRectangle"/>.
		/// </summary>
		/// <param name="zoomRectangle">Object that receives the bounding rectangle of the blowup.</param>
		private void CalculateStackChordBlowupLayoutAndScale(ref Rectangle zoomRectangle) {
			int startJointId = _outputSelection.StartJointId;
			int endJointId = _outputSelection.EndJointId;
			Rectangle outputArea = _options.OutputContext.RenderTarget.OutputArea;
			OutputContext outputContext = PrepareToDraw(NullDeviceContext.NullInstance);
			if (!_rectangle.Equals(outputArea)) {
				_setScaleInWorldUnits = 1.0;
				outputContext.WorldUnitsScale = _setScaleInWorldUnits;
			}

			AddStackFixedDimensions(startJointId, endJointId);
			CalculateStackScale(outputContext, outputArea, ref zoomRectangle, startJointId, endJointId);
			outputContext.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;
			double blowupWidth = outputArea.Width / _scaleWorldUnitsToLogicalUnits;
			double blowupHeight = outputArea.Height / _scaleWorldUnitsToLogicalUnits;
			zoomRectangle = new Rectangle(zoomRectangle.Centre.X - blowupWidth / 2, zoomRectangle.Centre.Y - blowupHeight / 2, blowupWidth, blowupHeight);
			_mainShape.ZoomRectangle = zoomRectangle;
			_mainShape.ClipRectangle = new Rectangle(zoomRectangle.X - 10.0, zoomRectangle.Y - 10.0, zoomRectangle.Width + 20.0, zoomRectangle.Height + 20.0);
			_mainShape.TrimInfo(startJointId);
			foreach (Dimension dimension in _userInternalDimensions) {
				dimension.RecalculatePosition(outputContext);
			}
		}

		private void RepositionBottomHorizontalPanelDimensions(OutputContext outputContext) {
			if (!_options.ShowHorizontalView) {
				return;
			}

			bool found = false;
			foreach (var dimension in _bottomHorizontalDimensions) {
				if (dimension.IsSpecialBottomPanel) {
					found = true;
					break;
				}
			}

			if (!found) {
				return;
			}

			var trussBottomY = _mainShape.FindExtremity(ExtremityType.Bottommost).Y;

			// Despite its name, this is the logical-per-world factor for the final display scale,
			// used to turn point offsets into world units.
			double scaleInchesPerFoot = 96 / (25.4 * _scaleData.Scales[1]);

			var offset = OutputContext.ConvertPointsToLogicalUnits(_options.BottomDimOffset);
			double dimensionOffsetFeet = offset / scaleInchesPerFoot;

			var spacing = OutputContext.ConvertPointsToLogicalUnits(_options.BottomDimGap);
			double panelDimensionOffsetFeet = spacing / scaleInchesPerFoot;

			// offsetFeet is not used here. offsetUsed totals each panel dimension's height plus
			// the gap.
			void Reposition(IReadOnlyCollection<DrawingItem> offsetDrawingItems, DimensionCollection dims, double offsetFeet, double gap, out double offsetUsed) {
				var outerDrawingItemEdgeFeet = double.MinValue;
				foreach (var offsetDrawingItem in offsetDrawingItems) {
					var yOffsetDrawingItemBottomFeet = offsetDrawingItem.Points.FindExtremePoint(ExtremePoint.Bottommost).Y;
					if (yOffsetDrawingItemBottomFeet > outerDrawingItemEdgeFeet) {
						outerDrawingItemEdgeFeet = yOffsetDrawingItemBottomFeet;
					}
				}

				var horizontalViewGap = OutputContext.ConvertPointsToLogicalUnits(_options.HorizontalViewGap);
				double horizontalViewGapFeet = outputContext.ConvertLogicalUnitsToEffectiveWorldUnits(horizontalViewGap);
				outerDrawingItemEdgeFeet += horizontalViewGapFeet;

				// Moves special bottom panel dimensions below the lowest horizontal view item plus
				// the configured gap, measured from the truss bottom.
				Vector2 offsetVector = new Vector2(0, -(outerDrawingItemEdgeFeet - trussBottomY));
				offsetUsed = 0.0;
				foreach (var dimension in dims) {
					if (dimension.IsSpecialBottomPanel) {
						// User-edited dimensions keep their position but still count toward the
						// used offset.
						if (!dimension.IsEdited) {
							dimension.FindOffsetCoordinates(offsetVector);
							dimension.RecalculatePosition(outputContext);
						}

						offsetUsed += dimension.CalculateHeight() + gap;
					}
				}
			}

			Reposition(_horizontalViewDrawingItems, _bottomHorizontalDimensions, 
				dimensionOffsetFeet, panelDimensionOffsetFeet,
				out _horizontalViewDimensionOffset);
		}

		/// <summary>
		/// Calculate the truss extents in world units used by the jig, which has been optimised that way.
		/// </summary>
		/// <returns>The start point and extended/projected end point.</returns>
		private LineSegment2 CalculateTrussHorizontalExtentsWU() {
			Vector2 point;
			Vector2 leftEndWu = new Vector2();
			Vector2 rightEndWu = new Vector2();

			if (FindExtremePoint(ExternalPoint.Left | ExternalPoint.Top, ExternalPoint.Shape, out point)) {
				leftEndWu = point;
			}

			if (FindExtremePoint(ExternalPoint.Right | ExternalPoint.Bottom, ExternalPoint.Shape, out point)) {
				rightEndWu = point;
			}

			return new LineSegment2(leftEndWu, rightEndWu);
		}

		/// <summary>
		/// Renders the truss plot using the <paramref name="deviceContext"/>.
		/// </summary>
		/// <param name="deviceContext">Drawing context.</param>
		private void RenderTrussPlot(ISimpleGraphicsContext deviceContext) {
			OutputContext outputContext = PrepareToDraw(deviceContext, _options.OutputContext.RenderTarget.OutputMode == OutputMode.Pdf);
			Rectangle outputArea = _options.OutputContext.RenderTarget.OutputArea;
			foreach (var annotation in _annotations) {
				if (annotation.Type == AnnotationType.ItemScaledText) {
					/*
					 * We know that the first text added is too big to be wider than the output area
					 * for the system truss count and do not recalculate but insist it is position at the
					 * end.
					 */
					string systemText = annotation.Text;
					outputContext.GetFont(out Graphics.Font _, FontList.Standard);
					Size systemCountSize = outputContext.CalculateTextExtent(systemText);

					// The scaled item text is centred at the bottom of the output area instead of
					// being recalculated.
					Rectangle textRectangle = new Rectangle(outputArea.Width / 2 - systemCountSize.Width / 2,
						outputArea.ExtremeY - systemCountSize.Height, systemCountSize.Width, systemCountSize.Height);
					annotation.InitialiseBoundingRectangle(textRectangle.X, textRectangle.ExtremeX,
						textRectangle.Y, textRectangle.ExtremeY);
				} else {
					annotation.RecalculateBounds(outputContext);
				}
			}

			foreach (Annotation userAnnotation in _userAnnotations) {
				userAnnotation.RecalculateBounds(outputContext);
			}

			foreach (var dimension in _topTruncatedAreaDimensions) {
				foreach (var annotation in dimension.Annotations) {
					if (annotation.Type == AnnotationType.TruncatedArea) {
						annotation.RecalculateBounds(outputContext);
					}
				}
			}

			foreach (Dimension topDimension in _topHorizontalDimensions) {
				foreach (var annotation in topDimension.Annotations) {
					if (annotation.Type == AnnotationType.TruncatedArea) {
						annotation.RecalculateBounds(outputContext);
					}
				}
			}

			foreach (Dimension bottomDimension in _bottomHorizontalDimensions) {
				foreach (var annotation in bottomDimension.Annotations) {
					if (annotation.Type == AnnotationType.TruncatedArea) {
						annotation.RecalculateBounds(outputContext);
					}
				}
			}

			if (_options.ShowPartDescriptions) {
				// Set up parts with no members with their display style.
				// Must be set here, because is needs the Shape, which while calculating scale is way played with.
				if (_numberOfParts > 1 && _options.EmptyPartDisplayStyle != PenType.NormalSolid) {
					PartDescriptor descriptor = new PartDescriptor();
					for (int partThread = 1; partThread <= _numberOfParts; partThread++) {
						descriptor.PartId = partThread;
						if (_partNames.BinarySearch(descriptor) >= 0) {
							SetPartMembersLineStyle(partThread, _options.EmptyPartDisplayStyle);
						}
					}
				}

				bool hadTop = false;
				bool hadRight = false;
				bool hadBelow = false;
				// Only plot parts with members, in descending location
				foreach (var descriptor in _partNames) {
					if (FindPartLocation(descriptor.PartId, out var location)) {
						bool needsPlotting = false;
						if (location == Location.Above && !hadTop) {
							needsPlotting = true;
							hadTop = true;
						}

						if (location == Location.Right && !hadRight) {
							needsPlotting = true;
							hadRight = true;
						}

						if (location == Location.Below && !hadBelow) {
							needsPlotting = true;
							hadBelow = true;
						}

						if (needsPlotting) {
							DrawPartDescription(outputContext, location, descriptor.PartName, descriptor.Quantity);
						}
					}
				}
			}

			DrawToOutput(outputContext);

			if (_options.ShowMoments) {
				// moments have been moved until after output due to font use. 
				_moments.Draw(outputContext);
			}

			// The jig table must be drawn after the horizontal view
			if (_jigTable != null) {
				double infoTextHeight = 0.0;
				if (!String.IsNullOrWhiteSpace(_options.ScaleText)) {
					infoTextHeight = _options.ScaleTextSize;
				}

				if (_showAutoNotes) {
					if ((_autoNotes?.Count ?? 0) > 0) {
						if (_options.NoteTextSize > infoTextHeight) {
							infoTextHeight = _options.NoteTextSize;
						}
					}
				}

				var truss = CalculateTrussHorizontalExtentsWU();
				_jigTable.DrawJigPuckRevolutionLabels(outputContext, _options, infoTextHeight, truss);
			}

			if (_showAutoNotes) {
				DrawScale(outputContext, outputArea);
			}

			// A symmetric half truss gets a red zigzag break line down the right edge. Each step
			// is 1% of the output width, and the line is clamped to the bottom.
			if (CalculateSymmetricTrussReductionFactor() < 1.0 && _showSymmetricZigZag) {
				double trussIncrement = outputContext.OutputWidth * 0.01;

				double x = outputContext.OutputWidth - outputContext.HorizontalDrawingCentre;
				double y = -outputContext.LogicalOrigin.Y;
				double lastY = outputContext.OutputHeight - outputContext.LogicalOrigin.Y;
				outputContext.MoveToLogicalPosition(x, y);

				bool isSectionDone = false;
				bool modifyPositiveX = false;

				outputContext.SelectPen(PenList.Main, new Utilities.GraphicsHelper.Colour(255, 0, 0));

				while (!isSectionDone) {
					double newX = modifyPositiveX ? x + trussIncrement : x - trussIncrement;
					double newY = y + trussIncrement;
					if (newY >= lastY) {
						newY = lastY;
						isSectionDone = true;
					}

					outputContext.DrawLogicalLineTo(newX, newY);

					x = newX;
					y = newY;
					modifyPositiveX = !modifyPositiveX;
				}

				outputContext.SelectStockObject(StockObject.NullPen);
			}
		}
	}
}
