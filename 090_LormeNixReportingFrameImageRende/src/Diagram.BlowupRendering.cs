/*
 * Renders a zoomed blowup view of a frame diagram onto a graphics context, either around one joint
 * or along a chord stack between two joints. PrepareToDraw builds a fresh OutputContext from the
 * options and scale state, and each render method then draws one layer at a time, switching the
 * context's current layer and restoring the previous one afterwards. User dimensions are thinned
 * of overlaps before drawing, and other helpers snapshot and restore the dimension collections,
 * thin near-duplicate and mirrored angle dimensions, and merge user dimensions into the side
 * collections by position. DrawScale writes the scale text followed by the auto notes spaced
 * evenly across the bottom of the drawing area.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Analysis.Engineered;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
	partial class Diagram
	{
		/// <summary>
		/// Draws every layer of a single-joint blowup in a fixed order, each gated by its option;
		/// the layer set before each block is restored after it so the next block starts from the
		/// same layer state.
		/// </summary>
		private void RenderJointBlowup(
			ISimpleGraphicsContext deviceContext,
			Rectangle zoomRectangle)
		{
			Rectangle drawingArea = _options.OutputContext.RenderTarget.OutputArea;
			OutputContext outputContext = PrepareToDraw(deviceContext);
			if (_options.ShowMembers)
			{
				// SetCurrentLayer returns the layer that was current, which is restored at the end
				// of the block.
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Members);
				bool gotCentreline = false;
				bool gotBackface = false;
				bool gotFrontface = false;
				// Classifies the joint's polygons by LayerId: 1 marks front face, -1 back face,
				// and any other value centreline, so only the faces actually present are drawn.
				foreach (Member m in _mainShape.FindJoint(_jointId).Polygons)
				{
					if (m.LayerId == 1)
					{
						gotFrontface = true;
					}
					else if (m.LayerId == -1)
					{
						gotBackface = true;
					}
					else
					{
						gotCentreline = true;
					}
				}

				_mainShape.UpdateStrongbackBlockDrawStatus(_options.ShowStrongbackBlocks);

				// Stays 0 when no centreline polygon exists, so the extra pass below then runs
				// only after a centreline draw that reported more than one part.
				int multiplePartCount = 0;
				if (gotCentreline)
				{
					multiplePartCount = _mainShape.Draw(outputContext, _showPartId, false, false);
				}
				if (gotFrontface)
				{
					_mainShape.Draw(outputContext, 1, _showPartId, true);
				}
				if (gotBackface)
				{
					_mainShape.Draw(outputContext, -1, _showPartId, true);
				}
				if (multiplePartCount > 1)
				{
					_mainShape.Draw(outputContext, _showPartId, false, true);
				}

				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowGableOutline)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Outline);
				_mainShape.DrawOutline(outputContext);
				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowAnalog)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Analogs);
				_analog.Draw(outputContext);
				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowBoards && _plates.Count > 0)
			{
				SolidBrush backgroundBrush = new SolidBrush(new Colour(150, 150, 150));

				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Boards);
				// Only board plates are drawn here; non-board plates are handled in the ShowPlates
				// block further down.
				foreach (Plate p in _plates)
				{
					if (p.IsBoard)
					{
						p.UpdateExternalColour(_options.ExternalPlateColour, _options.NonStructuralExternalPlateColour);
						p.UpdateShowTeeth(_options.ShowPlateTeeth);
						p.UpdateShowGrid(_options.ShowPlateGrid, _options.PlateGridSpacing);
						p.UpdateHighestCSIShearLineColour(_options.HighestCSIShearLineColour);
						p.ShowHighestCSILine = _options.DrawHighestCSILine;
						if (_options.ShowOffsetDim)
						{
							Int32 jointId = p.JointId;
							Int32 plateJointId = p.PlateJointId;
							// Offset origin and node style are set up only when no plate is
							// selected (-1) or this plate is the selected one.
							if (_plateId == -1 || _plateId == plateJointId)
							{
								p.UpdateShowOffsetOrigin(_options.ShowOffsetOrigins);
								p.InitialiseBlowupNodeStyle(_options.BlowupNodeSymbol, _options.BlowupNodeSize, _options.PlateReferencePointLineColour);
							}
							Vector2 locationPoint;
							// A reference point is drawn only for plates on the current joint
							// whose centreline point can be found; here it is drawn before the
							// board itself.
							if (jointId == _jointId && _mainShape.TryFindJointPoint(jointId, JointPoint.Centreline, out locationPoint))
							{
								p.DrawReferencePoint(outputContext, locationPoint);
							}
						}
						p.Draw(outputContext);
					}
				}
				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowPhysicalBearings && _bearings.Count > 0)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Bearings);
				foreach (Bearing bearing in _bearings)
				{
					bearing.Draw(outputContext);
				}
				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowPlates)
			{
				if (_plates.Count > 0)
				{
					LayerType layerType = outputContext.SetCurrentLayer(LayerType.Plates);
					foreach (Plate plate in _plates)
					{
						int plateJointID = plate.JointId;
						// A JointId of -1 in the selection means no joint filter, so plates on
						// every joint pass; otherwise only plates on the current joint do.
						if (_outputSelection.JointId == -1 || plateJointID == _jointId)
						{
							if (!plate.IsBoard && ShowPlate(plate))
							{
								// With QC data shown and a plate selected, only that plate is
								// drawn; without QC data every plate that passes the earlier
								// filters is drawn.
								if (!_options.ShowPlateQCData || _plateId == -1 || plate.PlateJointId == _plateId)
								{
									plate.UpdateExternalColour(_options.ExternalPlateColour, _options.NonStructuralExternalPlateColour);
									plate.UpdateShowTeeth(_options.ShowPlateTeeth);
									plate.UpdateShowGrid(_options.ShowPlateGrid, _options.PlateGridSpacing);
									plate.UpdateHighestCSIShearLineColour(_options.HighestCSIShearLineColour);
									plate.ShowHighestCSILine = _options.DrawHighestCSILine;
									// The plate is drawn before its reference points, so those
									// points are placed after the plate body.
									plate.Draw(outputContext);

									if (_options.ShowOffsetDim)
									{
										Int32 jointId = plate.JointId;
										// Unlike the board loop, node style is initialised only
										// when no plate is selected at all.
										if (_plateId == -1)
										{
											plate.UpdateShowOffsetOrigin(_options.ShowOffsetOrigins);
											plate.InitialiseBlowupNodeStyle(_options.BlowupNodeSymbol, _options.BlowupNodeSize, _options.PlateReferencePointLineColour);
										}
										Vector2 locationPoint;
										if (jointId == _jointId && _mainShape.TryFindJointPoint(jointId, JointPoint.Centreline, out locationPoint))
										{
											plate.DrawReferencePoint(outputContext, locationPoint, _options.OffsetJointRefSymbol, _options.OffsetJointRefSize, _options.JointReferencePointLineColour, _options.JointReferencePointFillColour);
											// The plate's own reference point is drawn only in
											// addition to the joint reference point, never alone.
											if (_options.ShowOffsetOrigins)
											{
												plate.DrawReferencePoint(outputContext, plate.ReferencePoint, _options.BlowupNodeSymbol, _options.BlowupNodeSize, _options.PlateReferencePointLineColour, _options.PlateReferencePointFillColour);
											}
										}
									}
									if (_options.ShowToothCount && plate.HasToothCountData)
									{
										if (_plateId == -1 || plate.PlateJointId == _plateId)
										{
											_mainShape.DrawTeethInfo(outputContext, plate);
										}
									}
									if (_options.ShowPlateQCData)
									{
										_mainShape.DrawPlateQCData(outputContext, plate);
									}
								}
							}
						}
					}
					outputContext.SetCurrentLayer(layerType);
				}

				// Jig points and offset dimensions sit inside the ShowPlates block, so hiding
				// plates also hides them.
				if (_options.ShowJigPoints)
				{
					LayerType layerType = outputContext.SetCurrentLayer(LayerType.JigPoints);
					foreach (Jig jigPoint in _jigPoints)
					{
						jigPoint.Draw(outputContext);
					}
					outputContext.SetCurrentLayer(layerType);
				}

				if (_options.ShowOffsetDim && _offsetDimensions.Count > 0)
				{
					LayerType layerType = outputContext.SetCurrentLayer(LayerType.Dimensions);
					foreach (Dimension dimension in _offsetDimensions)
					{
						dimension.Draw(outputContext, _wmfPath);
					}
					outputContext.SetCurrentLayer(layerType);
				}
			}

			if (_options.ShowAnalog)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Analogs);
				_analog.Draw(outputContext);
				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowAnnotations && _annotations.Count > 0)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Annotations);
				Annotation.DrawAnnotationsByType(outputContext, _annotations, _options.ShowAnnotations, _options.ShowWallAnnotations, _options.ShowTankAnnotation, _options.ShowLeaderLineAnnotations);
				outputContext.SetCurrentLayer(layerType);
			}

			if (_showMemberText == true)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.MemberLabels);
				_mainShape.CalculateMemberText(outputContext, false, _options.SuppressStackMemberText, _jointId);

				DimensionStyleOverride styleOverride;
				_options.TryGetStyleOverride(MemberLabelsStyleOverrideName, out styleOverride);
				_mainShape.DrawMemberText(outputContext, styleOverride, _options.ColourParser);
				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowPlywoodSheet && _plywoodSheets.Count > 0)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Plywood);
				foreach (Plywood plywood in _plywoodSheets)
				{
					plywood.Draw(outputContext);
				}
				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowHangers && !_hangerData.IsEmpty)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Hangers);
				_hangerData.DrawHangers(outputContext);
				outputContext.SetCurrentLayer(layerType);
			}

			// check and remove if any overlap exist, will draw dimensions in order they appear
			if (_options.ShowUserDim && _options.ShowAllUserDims == false && _userInternalDimensions.Count > 1)
			{
				// Each pass stops at the first overlap removed and the do-while restarts the full
				// scan, so indexes are never used after the list shrinks; the loop ends on a pass
				// that removes nothing.
				bool foundOverlap = false;
				do
				{
					foundOverlap = false;
					for (int d1Index = 0;
						d1Index < _userInternalDimensions.Count && foundOverlap == false;
						d1Index++)
					{
						int d2Index = 0;
						while (d2Index < _userInternalDimensions.Count && foundOverlap == false)
						{
							// Both orders of every pair are tested, so when d2 is protected the
							// same pair is seen again with roles swapped and d1 may be removed
							// instead.
							if (d1Index != d2Index)
							{
								Dimension d1 = _userInternalDimensions[d1Index];
								Dimension d2 = _userInternalDimensions[d2Index];
								if (d1.HasOverlap(d2))
								{
									string definition = d2.Definition;
									// The overlapping d2 is kept only when it is a SCABDIM on a
									// scab joint diagram with scab fixed dims shown, or a MOMDIM
									// with moment connections and their fixed dims shown; any
									// other overlapping dimension is removed.
									if ((_isScabJointDiagram == false || _options.ShowScabConnectionFixedDims == false || definition != "SCABDIM")
										&& (_options.ShowMomentConnections == false || _options.ShowMomentConnectionFixedDims == false || definition != "MOMDIM"))
									{
										foundOverlap = true;
										_userInternalDimensions.RemoveAt(d2Index);
									}
								}
							}
							// After a removal d2Index is not advanced; the loops then exit and the
							// outer do-while begins a new pass.
							if (!foundOverlap)
							{
								d2Index++;
							}
						}
					}
				} while (foundOverlap);
			}

			if (_options.ShowUserDim || (_isScabJointDiagram && _options.ShowScabConnectionFixedDims))
			{
				if (_userInternalDimensions.Count > 0)
				{
					// All positions are recalculated before any dimension is drawn.
					foreach (Dimension d in _userInternalDimensions)
					{
						d.RecalculatePosition(outputContext);
					}
					LayerType layerType = outputContext.SetCurrentLayer(LayerType.Dimensions);
					foreach (Dimension d in _userInternalDimensions)
					{
						string definition = d.Definition;
						// SCABDIM dimensions are drawn only on a scab joint diagram with scab
						// fixed dims shown; all other definitions are drawn only when user
						// dimensions are shown.
						if ((_options.ShowUserDim && definition != "SCABDIM") || (_isScabJointDiagram && _options.ShowScabConnectionFixedDims && definition == "SCABDIM"))
						{
							d.Draw(outputContext, _wmfPath);
						}
					}
					outputContext.SetCurrentLayer(layerType);
				}
			}

			if (_options.ShowScabConnections)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.ScabConnections);
				_mainShape.DrawScabConnections(outputContext);
				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowMomentConnections)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.MomentConnections);
				_mainShape.DrawMomentConnection(outputContext);
				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowNailConnections)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.NailConnections);
				_mainShape.DrawNailConnections(outputContext);
				outputContext.SetCurrentLayer(layerType);
			}

			// PositionDimensions runs after all other layers are drawn and just before the top
			// raked dimensions.
			PositionDimensions(outputContext);

			if (_topRakedDimensions.Count > 0)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Dimensions);
				foreach (Dimension dimension in _topRakedDimensions)
				{
					dimension.Draw(outputContext, _wmfPath);
				}
				outputContext.SetCurrentLayer(layerType);
			}
		}

		/// <summary>
		/// Draws a chord stack blowup from members, plates, analog and STACKDIM dimensions only.
		/// </summary>
		private void RenderStackChordBlowup(
			ISimpleGraphicsContext deviceContext,
			Rectangle zoomRectangle)
		{
			int startJointId = _outputSelection.StartJointId;
			// An EndJointId of -1 means there is no second joint, so the view falls back to a
			// single-joint blowup and draws nothing more here.
			if (_outputSelection.EndJointId == -1)
			{
				RenderJointBlowup(deviceContext, zoomRectangle);
				return;
			}

			Rectangle drawingArea = _options.OutputContext.RenderTarget.OutputArea;
			OutputContext outputContext = PrepareToDraw(deviceContext);

			if (_options.ShowMembers)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Members);

				_mainShape.UpdateStrongbackBlockDrawStatus(_options.ShowStrongbackBlocks);
				int multiplePartCount = _mainShape.Draw(outputContext, _showPartId, false, false);

				if (multiplePartCount > 1)
				{
					_mainShape.Draw(outputContext, _showPartId, false, true);
				}

				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowPlates && _plates.Count > 0)
			{
				SolidBrush backgroundBrush = new SolidBrush(new Colour(150, 150, 150));

				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Plates);
				foreach (Plate plate in _plates)
				{
					int plateJointId = plate.PlateJointId;
					// A non-board plate is drawn when ShowPlate accepts it; when boards are
					// hidden, the plate whose PlateJointId equals _plateId is drawn even if it is
					// a board or ShowPlate rejects it.
					if ((ShowPlate(plate) && !plate.IsBoard) || (_options.ShowBoards == false && plateJointId == _plateId))
					{
						plate.UpdateExternalColour(_options.ExternalPlateColour, _options.NonStructuralExternalPlateColour);
						plate.UpdateShowTeeth(_options.ShowPlateTeeth);
						plate.UpdateShowGrid(_options.ShowPlateGrid, _options.PlateGridSpacing);
						plate.UpdateHighestCSIShearLineColour(_options.HighestCSIShearLineColour);
						plate.ShowHighestCSILine = _options.DrawHighestCSILine;
						plate.Draw(outputContext);
					}
				}
				outputContext.SetCurrentLayer(layerType);
			}

			if (_options.ShowAnalog)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Analogs);
				_analog.Draw(outputContext);
				outputContext.SetCurrentLayer(layerType);
			}

			// Chord Stack dimensions
			if (_userInternalDimensions.Count > 0)
			{
				LayerType layerType = outputContext.SetCurrentLayer(LayerType.Dimensions);
				foreach (Dimension d in _userInternalDimensions)
				{
					// Case-insensitive match, so "stackdim" or "StackDim" are also drawn; every
					// other dimension is skipped.
					if (String.Compare(d.Definition, "STACKDIM", true) == 0)
					{
						d.Draw(outputContext, _wmfPath);
					}
				}
				outputContext.SetCurrentLayer(layerType);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "deviceContext should be thoroughly confirmed by invoking FrameImageHelper utility methods")]
		public OutputContext PrepareToDraw(ISimpleGraphicsContext deviceContext)
		{
			// Same as the two-argument overload with Z-value assignment turned off.
			return PrepareToDraw(deviceContext, false);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "deviceContext should be thoroughly confirmed by invoking FrameImageHelper utility methods")]
		public OutputContext PrepareToDraw(ISimpleGraphicsContext deviceContext, Boolean assignZValues)
		{
			OutputContext outputContext = new OutputContext(deviceContext, _options.OutputContext.RenderTarget.OutputArea, assignZValues);
			outputContext.SelectStockObject(StockObject.NullBrush);
			outputContext.SelectStockObject(StockObject.NullPen);
			outputContext.SelectStockObject(StockObject.SystemFont);

			outputContext.SetFont(_options.ScaleFont, FontList.Scale);
			outputContext.SetBoldFont(_options.ScaleFontWeight, FontList.Scale);
			outputContext.SetFont(_options.StandardFont, FontList.Standard);
			outputContext.SetBoldFont(_options.StandardFontWeight, FontList.Standard);
			outputContext.SetPenWidth(_options.MainLineWidth, PenList.Main);
			outputContext.SetPenWidth(_options.TimberLineWidth, PenList.Timber);
			outputContext.SetPenWidth(_options.PlateLineWidth, PenList.Plate);
			outputContext.SetPenWidth(_options.BracingLineWidth, PenList.Bracing);
			outputContext.SetPenWidth(_options.BearingLineWidth, PenList.Bearing);
			outputContext.SetPenWidth(_options.AnalogLineWidth, PenList.Analog);
			outputContext.SetPenWidth(_options.DimensionLineWidth, PenList.Dimension);
			outputContext.SetPenWidth(_options.FailureLineWidth, PenList.FailureLine);

			// Front and back-and-front views derive the scale from _scaleData; any other focus
			// uses the stored zoom scale and origin.
			if (_outputSelection.Focus == DiagramFocus.Front || _outputSelection.Focus == DiagramFocus.BackAndFront)
			{
				// 96 divided by 25.4 gives logical units per millimetre, then divided by the scale
				// number; for Scales[1] = 20 this is 96 / (25.4 × 20) ≈ 0.189.
				double worldUnitScale = 96d / (25.4 * (Double)(_scaleData.Scales[1]));
				_scaleData.ResetWorldScale(worldUnitScale);
				outputContext.HorizontalDrawingCentre = _scaleData.HorizontalCentreOffset;
				outputContext.LogicalOrigin = _scaleData.LogicalOrigin;
				outputContext.WorldUnitsScale = worldUnitScale;
			}
			else
			{
				outputContext.WorldUnitsScale = _scaleWorldUnitsToLogicalUnits;

				outputContext.LogicalOrigin = _zoomOrigin;
			}

			return outputContext;
		}

		/// <summary>
		/// Writes the scale text at the bottom-left of the drawing area, then each auto note in its
		/// own equal-width column to the right of it.
		/// </summary>
		private void DrawScale(OutputContext outputContext, Rectangle drawingArea)
		{
			// One column more than the note count holds the scale text; for a logical width of
			// 1000 and three notes, deltaX is 250, so the scale sits at x0 and the notes at
			// x0+250, x0+500 and x0+750.
			int numberOfAutoNotes = _autoNotes.Count + 1;

			Vector2 bottomLeftDrawingArea = new Vector2(drawingArea.X, drawingArea.ExtremeY);
			Vector2 topRightDrawingArea = drawingArea.Extreme;

			bottomLeftDrawingArea = outputContext.TranslateWindowSpaceToLogicalSpace(bottomLeftDrawingArea);
			topRightDrawingArea = outputContext.TranslateWindowSpaceToLogicalSpace(topRightDrawingArea);
			double deltaX = (topRightDrawingArea.X - bottomLeftDrawingArea.X) / numberOfAutoNotes;

			string autoNoteString;
			double mmScale = -1;

			// A non-zero _setScaleInWorldUnits means the stored display scale is shown; otherwise
			// the scale number is recovered by inverting the PrepareToDraw formula, so 0.189 gives
			// 96 / (25.4 × 0.189) ≈ 20.
			if (_setScaleInWorldUnits != 0)
			{
				mmScale = _scaleToDisplay;
			}
			else
			{
				mmScale = 96d / (25.4 * (Double)(_scaleWorldUnitsToLogicalUnits));
			}

			// F0 formatting rounds to a whole number, so 19.96 is shown as "20".
			String yScaleFactor = String.Format("{0:F0}", mmScale);

			// The scale option text, after token replacement, is used as the format string with
			// the rounded scale as its argument.
			autoNoteString = String.Format(ReplaceFormattingTokens(_options.ScaleText, new String[] { "Scale" }), yScaleFactor);

			Colour penColour = Colour.Black;

			Font font, originalFont;
			outputContext.GetFont(out originalFont, FontList.Scale);

			// Height is set before cloning so the clone carries the scale text size; a style
			// override is then applied to the clone and may change the pen colour.
			originalFont.Height = _options.ScaleTextSize;
			font = originalFont.Clone() as Font;
			ApplyFontStyleOverride(ScaleTextStyleOverrideName, font, ref penColour);
			outputContext.CurrentFont = font;
			outputContext.TextColour = penColour;
			outputContext.TextAlign = 8u;

			// With a non-zero world scale the logical Y is negated before the text is placed.
			if (outputContext.WorldUnitsScale != 0)
			{
				bottomLeftDrawingArea.Y *= -1;
			}
			outputContext.DrawLogicalText(bottomLeftDrawingArea.X, bottomLeftDrawingArea.Y, autoNoteString);

			outputContext.SelectStockObject(StockObject.SystemFont);
			penColour = Colour.Black;

			// The notes use a second clone at the note text size with no style override, always in
			// black.
			originalFont.Height = _options.NoteTextSize;
			font = originalFont.Clone() as Font;
			outputContext.CurrentFont = font;
			outputContext.TextColour = penColour;

			for (int i = 0; i < _autoNotes.Count; i++)
			{
				bottomLeftDrawingArea.X += deltaX;

				outputContext.DrawLogicalText(bottomLeftDrawingArea.X, bottomLeftDrawingArea.Y, _autoNotes[i]);
			}

			outputContext.SelectStockObject(StockObject.SystemFont);
			outputContext.TextColour = Colour.Black;
		}

		/// <summary>
		/// Snapshots each dimension collection into a new list, or null when it is empty, so
		/// ResetDimensionLists can bring the collections back to this state after they are cleared.
		/// </summary>
		private void SavePreloadedDimensions()
		{
			_preloadedInternalDimensions = (_internalDimensions.Count > 0) ? new List<Dimension>(_internalDimensions) : null;
			_preloadedTopHorizontalDimensions = (_topHorizontalDimensions.Count > 0) ? new List<Dimension>(_topHorizontalDimensions) : null;
			_preloadedBottomHorizontalDimensions = (_bottomHorizontalDimensions.Count > 0) ? new List<Dimension>(_bottomHorizontalDimensions) : null;
			_preloadedLeftVerticalDimensions = (_leftVerticalDimensions.Count > 0) ? new List<Dimension>(_leftVerticalDimensions) : null;
			_preloadedRightVerticalDimensions = (_rightVerticalDimensions.Count > 0) ? new List<Dimension>(_rightVerticalDimensions) : null;
			// The snapshot of _userInternalDimensions is held in _preloadedTopRakedDimensions, and
			// ResetDimensionLists restores that same field to _userInternalDimensions; the next
			// two lines likewise pair topRaked with _preloadedBottomRakedDimensions and
			// bottomRaked with _preloadedUserInternalDimensions.
			_preloadedTopRakedDimensions = (_userInternalDimensions.Count > 0) ? new List<Dimension>(_userInternalDimensions) : null;
			_preloadedBottomRakedDimensions = (_topRakedDimensions.Count > 0) ? new List<Dimension>(_topRakedDimensions) : null;
			_preloadedUserInternalDimensions = (_bottomRakedDimensions.Count > 0) ? new List<Dimension>(_bottomRakedDimensions) : null;
			_preloadedOffsetDimensions = (_offsetDimensions.Count > 0) ? new List<Dimension>(_offsetDimensions) : null;
			_preloadedTopTruncatedAreaDimensions = (_topTruncatedAreaDimensions.Count > 0) ? new List<Dimension>(_topTruncatedAreaDimensions) : null;
		}

		/// <summary>
		/// Clear all dimension collections and restore any preloaded dimensions.
		/// </summary>
		private void ResetDimensionLists()
		{
			// Every collection is cleared first, so restoring a snapshot appends it to an empty
			// list rather than duplicating items.
			_internalDimensions.Clear();
			_topHorizontalDimensions.Clear();
			_bottomHorizontalDimensions.Clear();
			_leftVerticalDimensions.Clear();
			_rightVerticalDimensions.Clear();
			_userInternalDimensions.Clear();
			_topRakedDimensions.Clear();
			_bottomRakedDimensions.Clear();
			_offsetDimensions.Clear();
			_topTruncatedAreaDimensions.Clear();
			RestorePreloadedDimensions(_internalDimensions, _preloadedInternalDimensions);
			RestorePreloadedDimensions(_topHorizontalDimensions, _preloadedTopHorizontalDimensions);
			RestorePreloadedDimensions(_bottomHorizontalDimensions, _preloadedBottomHorizontalDimensions);
			RestorePreloadedDimensions(_leftVerticalDimensions, _preloadedLeftVerticalDimensions);
			RestorePreloadedDimensions(_rightVerticalDimensions, _preloadedRightVerticalDimensions);
			RestorePreloadedDimensions(_userInternalDimensions, _preloadedTopRakedDimensions);
			RestorePreloadedDimensions(_topRakedDimensions, _preloadedBottomRakedDimensions);
			RestorePreloadedDimensions(_bottomRakedDimensions, _preloadedUserInternalDimensions);
			RestorePreloadedDimensions(_offsetDimensions, _preloadedOffsetDimensions);
			RestorePreloadedDimensions(_topTruncatedAreaDimensions, _preloadedTopTruncatedAreaDimensions);
		}

		private static void RestorePreloadedDimensions(DimensionCollection collection, List<Dimension> savedList)
		{
			// A null snapshot means the collection was empty when saved, so it stays empty.
			if (savedList != null)
			{
				collection.AddRange(savedList);
			}
		}

		/// <summary>
		/// Thins angle dimensions in place: first drops angles too close to the previously kept
		/// one, then, unless symmetrical angles are to be shown, removes the right half of a
		/// mirrored set.
		/// </summary>
		private void SieveAngles(DimensionCollection dimensions)
		{
			double lastAngle = 0;
			double currentAngle = 0;
			bool angleSetBefore = false;
			for (int i = 0; i < dimensions.Count; i++)
			{
				Dimension d = dimensions[i];
				if (d.AngleDimensions.Count > 0)
				{
					if (angleSetBefore == false)
					{
						// The first dimension with any angle sets the reference angle and is
						// always kept.
						lastAngle = d.AngleDimensions[0].DimensionAngle;
						angleSetBefore = true;
					}
					else // only allow angles 'somewhat' away from another angle
					{
						currentAngle = d.AngleDimensions[0].DimensionAngle;
						// lastAngle moves only when an angle is kept, so each angle is compared
						// with the last one that survived; with 30, 30.1 and 30.3, 30.1 is near 30
						// and dropped, while 30.3 is compared with 30 again.
						if ((Tolerance.IsNearEqual(lastAngle, currentAngle, 0.2)))
						{
							// A dimension made up of only an angle is removed outright, with i
							// stepped back so the next item is not skipped; one that also has
							// labels or points keeps them and loses just its angles.
							if (d.Labels.Count < 1 && d.Points.Count < 1)
							{
								dimensions.RemoveAt(i);
								--i;
							}
							else
							{
								d.AngleDimensions.Clear();
							}
						}
						else
						{
							lastAngle = currentAngle;
						}
					}
				}
			}

			if (!_options.ShowSymmetricalAngles)
			{
				// Collects the remaining angle dimensions ordered by the X of their first angle
				// position, by insertion; equal X values keep their original order.
				DimensionCollection angleDims = new DimensionCollection();
				foreach (Dimension d in dimensions)
				{
					if (d.AngleDimensions.Count > 0)
					{
						bool inserted = false;

						double xValue = d.AngleDimensions[0].AnglePosition.X;

						for (int i = 0; i < angleDims.Count; i++)
						{
							if (angleDims[i].AngleDimensions[0].AnglePosition.X > xValue)
							{
								angleDims.Insert(i, d);
								inserted = true;
								break;
							}
						}
						if (inserted == false)
						{
							angleDims.Add(d);
						}
					}
				}

				// Only a non-zero even count can be tested for mirroring; odd counts are left
				// alone.
				if (angleDims.Count > 0 && angleDims.Count % 2 == 0)
				{
					// check the angles are symmetrical
					bool foundSymmetry = true;
					int halfCount = angleDims.Count / 2;
					// Compares absolute angles from both ends inwards; for X positions 1, 2, 8, 9
					// with angles 30, 45, -45, -30, the pairs 30/30 and 45/45 match within 0.01.
					for (int i = 0; i < halfCount && foundSymmetry; i++)
					{
						double leftAngle = Math.Abs(angleDims[i].AngleDimensions[0].DimensionAngle);
						double rightAngle = Math.Abs(angleDims[angleDims.Count - i - 1].AngleDimensions[0].DimensionAngle);
						if (!Tolerance.IsNearEqual(leftAngle, rightAngle, 0.01))
						{
							foundSymmetry = false;
						}
					}
					if (foundSymmetry)
					{
						int count = 1;
						int j = 0;
						// count tracks the 1-based position in the original ordering; once it
						// passes halfCount, each entry is removed and i is stepped back, so in the
						// example the entries at X 8 and 9 are removed in turn.
						for (int i = 0; i < angleDims.Count; j = ++i)
						{
							j = i;
							if (count > halfCount)
							{
								Vector2 anglePosition = angleDims[j].AngleDimensions[0].AnglePosition;
								angleDims.RemoveAt(j);
								--i;
								// Every dimension whose first angle position lies within 0.1 of
								// the removed one is taken out of the main collection, labels and
								// points included, with k stepped back after each removal.
								for (int k = 1; k <= dimensions.Count; k++)
								{
									Dimension d = dimensions[k - 1];
									if (d.AngleDimensions.Count > 0)
									{
										if (d.AngleDimensions[0].AnglePosition.IsNearEqual(anglePosition, 0.1))
										{
											dimensions.RemoveAt(k - 1);
											--k;
										}
									}
								}
							}
							++count;
						}
					}
				}
			}
		}

		private void SpecialSort(DimensionCollection dims)
		{
		}

		/// <summary>
		/// Tells whether the dimension reaches past the position in the direction of the sort
		/// order, using the extremity that faces the position: for XGreaterToLesser, true when its
		/// leftmost X is smaller than position.X.
		/// </summary>
		private bool DimensionOverlap(Dimension dimension, Vector2 position, SortOrder sortOrder)
		{
			bool returnValue = false;
			switch (sortOrder)
			{
				case SortOrder.XGreaterToLesser:
					if (dimension.FindExtremity((ExtremityType.Leftmost), true).X < position.X)
					{
						returnValue = true;
					}
					break;

				case SortOrder.XLesserToGreater:
					if (dimension.FindExtremity((ExtremityType.Rightmost), true).X > position.X)
					{
						returnValue = true;
					}
					break;

				case SortOrder.YGreaterToLesser:
					if (dimension.FindExtremity((ExtremityType.Bottommost), true).Y < position.Y)
					{
						returnValue = true;
					}
					break;

				case SortOrder.YLesserToGreater:
					if (dimension.FindExtremity((ExtremityType.Topmost), true).Y > position.Y)
					{
						returnValue = true;
					}
					break;
			}
			return returnValue;
		}

		/// <summary>
		/// Takes every USERDIM dimension (case-insensitive) out of the collection, orders them with
		/// DimensionOriginalPointSort, then puts each back at a place chosen from the remaining
		/// dimensions' first points.
		/// </summary>
		private void SortUserDimensions(DimensionCollection dimensions, SortOrder sortOrder)
		{
			if (dimensions.Count > 0)
			{
				DimensionCollection sortedUserDimensions = new DimensionCollection();

				int dimIndex = 0;
				while (dimIndex < dimensions.Count)
				{
					Dimension userDimension = dimensions[dimIndex];
					if (String.Compare(userDimension.Definition, "USERDIM", true) == 0)
					{
						sortedUserDimensions.Add(userDimension);
						dimensions.RemoveAt(dimIndex);
					}
					else
					{
						dimIndex++;
					}
				}

				// sort them
				sortedUserDimensions.Sort(new DimensionOriginalPointSort(sortOrder));

				int previousIndex = 0;
				foreach (Dimension dimension in sortedUserDimensions)
				{
					// The search tracks the dimension whose first point is nearest along the sort
					// axis: X for the two X orders, Y for the two Y orders; dimensions 99999 or
					// more away never match.
					double closestPositiveDistance = 99999;
					bool found = false;
					// The user dimension is compared by its original point position, while the
					// candidates use their current first point.
					Vector2 dimensionPoint = dimension.Points[0].RetrieveOriginalPosition(false);
					for (int i = 0; i < dimensions.Count; i++)
					{
						Dimension currentDimension = dimensions[i];
						if (currentDimension.Points.Count > 0)
						{
							Vector2 currentDimensionPoint = currentDimension.Points[0].Position;
							// Starts above the current best, so a candidate gets no distance
							// unless the sort order is one of the four handled.
							double distance = closestPositiveDistance + 1;

							if (sortOrder == SortOrder.XGreaterToLesser || sortOrder == SortOrder.XLesserToGreater)
							{
								distance = Math.Abs(currentDimensionPoint.X - dimensionPoint.X);
							}
							else if (sortOrder == SortOrder.YGreaterToLesser || sortOrder == SortOrder.YLesserToGreater)
							{
								distance = Math.Abs(currentDimensionPoint.Y - dimensionPoint.Y);
							}
							if (distance < closestPositiveDistance)
							{
								found = true;
								previousIndex = i;
								closestPositiveDistance = distance;
							}
						}
					}
					// previousIndex records the nearest candidate, but in this branch the
					// dimension goes before the first dimension that has annotations, or at the
					// end when none has any.
					if (found)
					{
						bool inserted = false;
						// Insert the dimension before dimensions with annotations, so that the annotations are drawn on top of the dimension paths
						// in the noded dimension scenario.
						for (int i = 0; i < dimensions.Count; i++)
						{
							if (dimensions[i].Annotations.Count > 0)
							{
								inserted = true;
								dimensions.Insert(i, dimension);
								break;
							}
						}
						if (!inserted)
						{
							dimensions.Add(dimension);
						}
					}
					else
					{
						// With no candidate found, previousIndex is carried over from earlier
						// dimensions (0 at first); at the last index the overlap test decides
						// between inserting before it and appending.
						if (previousIndex == dimensions.Count - 1)
						{
							Dimension currentDimension = dimensions[previousIndex];

							if (DimensionOverlap(currentDimension, dimensionPoint, sortOrder))
							{
								dimensions.Insert(previousIndex, dimension);
							}
							else
							{
								dimensions.Add(dimension);
							}
						}
						else
						{
							// An empty collection also ends here: previousIndex 0 differs from
							// Count - 1 = -1, and Insert at 0 is valid on an empty list.
							dimensions.Insert(previousIndex, dimension);
						}
					}
				}
			}
		}

		/// <summary>
		/// Merges user dimensions into each side collection: left verticals by X greater to lesser,
		/// right by X lesser to greater, top by Y lesser to greater and bottom by Y greater to
		/// lesser.
		/// </summary>
		private void CalculateUserDimLocation()
		{
			SortUserDimensions(_leftVerticalDimensions, SortOrder.XGreaterToLesser);
			SortUserDimensions(_rightVerticalDimensions, SortOrder.XLesserToGreater);
			SortUserDimensions(_topHorizontalDimensions, SortOrder.YLesserToGreater);
			SortUserDimensions(_bottomHorizontalDimensions, SortOrder.YGreaterToLesser);
		}
	}
}
