/*
 * Draws the jig table parts of a frame diagram: ejector lines, rail lines with labels and marks,
 * jig pucks, and the per-side revolution labels. It also estimates the world-unit height that rail
 * labels and revolution labels need. The constructor scales the source data once into internal
 * units, splits the rails into left and right lists sorted by position, and keeps ejectors only
 * when the source has them; the draw methods then work from these lists. The draw methods save the
 * pen, alignment, font or colour they change and restore them or select the stock system font
 * afterwards, while JigLabelStyleOverride applies a named style override for the span of a using
 * block. RevolutionsLabel builds the " (label) revolution " texts for one side and wraps them into
 * lines, either by measured width against the truss length or by a character count;
 * CalculateNumberOfLines repeats the width wrapping with WPF FormattedText so heights are known
 * before drawing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;

using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Resources;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;

using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using Size = LormeNix.Reporting.Utilities.MathHelper.Size;

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// Holds one jig table in internal units and draws it. A null source gives empty rail lists, no
	/// ejectors and a zero puck diameter, so the draw methods then draw little or nothing.
	/// </summary>
	class JigTable
	{
		/// <summary>
		/// Spacing in points, converted to logical units. It sits between the output area edge and
		/// the first revolution label and between stacked labels, and it is added to each measured
		/// label height.
		/// </summary>
		const double RevolutionLabelsGapPt = 2.0;
		/// <summary>
		/// Point height given to the cloned standard font for ejector and revolution labels. It is
		/// also the default size when revolution label heights are measured without a FontSize
		/// override.
		/// </summary>
		const double StandardLabelsSizePt = 8.0;

		/// <summary>
		/// This is the number of logical units that the rail label width is padded by
		/// when creating a box which is needed so that the columns are spaced sufficiently
		/// widely enough and the border can be seen.
		/// </summary>
		const double _boxPaddingInLogicalUnits = 0.5;
		/// <summary>
		/// Point height used temporarily for the rail mark text; the previous height is put back
		/// after the marks are drawn.
		/// </summary>
		const double JigPuckRailMarkHeightPt = 8.0;
		const string JigPuckRailMarkText = "X";
		/// <summary>
		/// Font family used only when measuring revolution label heights with WPF, unless an
		/// override supplies FontName.
		/// </summary>
		const string StandardLabelFontName = "Arial";

		/// <summary>
		/// Puck diameter already multiplied by the X scale. It offsets ejector starts and rail
		/// labels from the truss and is passed to each rail when pucks are drawn.
		/// </summary>
		double _jigPuckDiameter;
		/// <summary>
		/// Stays null when the source has no ejector collection, and DrawEjectors then draws
		/// nothing.
		/// </summary>
		List<JigTableEjector> _ejectors;
		/// <summary>
		/// Rails with IsLeft set, sorted by JigTableRail.CompareByPosition. This order is the
		/// drawing order and also the order of texts in the left revolution label.
		/// </summary>
		List<JigTableRail> _leftTableRails;
		List<JigTableRail> _rightTableRails;

		/// <summary>
		/// Only scaleToInternalUnits.X scales the puck diameter; each ejector and rail receives the
		/// whole vector and scales itself.
		/// </summary>
		public JigTable(IJigTable jigTable, Vector2 scaleToInternalUnits)
		{
			_ejectors = null;
			_leftTableRails = new List<JigTableRail>();
			_rightTableRails = new List<JigTableRail>();

			if (jigTable != null)
			{
				_jigPuckDiameter = jigTable.JigPuckDiameter * scaleToInternalUnits.X;
				if (jigTable.Ejectors != null)
				{
					_ejectors = new List<JigTableEjector>();
					foreach (IJigTableEjector ejector in jigTable.Ejectors)
					{
						_ejectors.Add(new JigTableEjector(ejector, scaleToInternalUnits));
					}
				}
				if (jigTable.JigTableRails != null)
				{
					foreach (IJigTableRail tableRail in jigTable.JigTableRails)
					{
						if (tableRail.IsLeft)
						{ 
							_leftTableRails.Add(new JigTableRail(tableRail, scaleToInternalUnits)); 
						}
						else
						{
							_rightTableRails.Add(new JigTableRail(tableRail, scaleToInternalUnits));
						}
					}
				}
				// Sorting after both lists are filled keeps each side in position order whatever
				// order the source supplied.
				_leftTableRails.Sort(JigTableRail.CompareByPosition);
				_rightTableRails.Sort(JigTableRail.CompareByPosition);
			}
			else
			{
				_jigPuckDiameter = 0;
			}
		}

		/// <summary>
		/// Draws a dashed line at each ejector X and, when showLabels is set, the ejector label at
		/// the truss top, styled by the "Jig puck revolutions - ejectors" override.
		/// </summary>
		public void DrawEjectors(OutputContext outputContext, DiagramOptions diagramOptions, double trussTopWU, double trussBottomWU, bool showLabels)
		{
			if (_ejectors != null)
			{
				// The line covers the truss depth plus two puck diameters. For example, top 0,
				// bottom 100 and diameter 10 give 120 world units, converted to logical units
				// because the length is passed to DrawWorldPointLine in those units.
				double lengthBelowTrussWU = trussBottomWU - trussTopWU + _jigPuckDiameter * 2.0;
				double lengthBelowTrussLU = outputContext.ConvertEffectiveWorldUnitsToLogicalUnits(lengthBelowTrussWU);

				// Saved so that the dashed pen is undone before the labels are drawn.
				Graphics.Pen originalPen = outputContext.CurrentPen;
				DimensionStyleOverride styleOverride;
				// The return value is not checked; GetLineStyleOverrides and GetBoxStyleOverrides
				// treat a null override as black lines, default thickness and no box.
				diagramOptions.TryGetStyleOverride("Jig puck revolutions - ejectors", out styleOverride);

				Colour lineColour;
				double? lineThickness;
				GetLineStyleOverrides(styleOverride, diagramOptions.ColourParser, out lineColour, out lineThickness);
				outputContext.SelectPen(PenList.Dimension, lineColour, PenType.Dash, lineThickness);

				// Every ejector line starts one puck diameter past the truss bottom value; only X
				// differs between ejectors.
				double startWU = trussBottomWU + _jigPuckDiameter;
				foreach (JigTableEjector ejector in _ejectors)
				{
					double startXWU = ejector.XPosition;
					Vector2 start = new Vector2(startXWU, startWU);
					outputContext.DrawWorldPointLine(start, 0, lengthBelowTrussLU);
				}
				outputContext.CurrentPen = originalPen;

				if (showLabels)
				{
					// Alignment is saved and restored after the labels. Centre-top alignment puts
					// each label's top centre at the ejector X on the truss top.
					uint align = outputContext.TextAlign;
					outputContext.TextAlign = TextAlignment.TextCenter | TextAlignment.TextTop;

					Graphics.Font f;
					outputContext.GetFont(out f, FontList.Standard);
					// The standard font is cloned so that setting the 8 pt height does not change
					// the shared font object.
					Font font = f.Clone() as Font;
					font.Height = StandardLabelsSizePt;
					outputContext.CurrentFont = font;
					outputContext.TextColour = Colour.Black;

					// Create returns null when there is no override, and a using block on null
					// disposes nothing. Otherwise the override font, text colour and opacity hold
					// until the block ends.
					using (JigLabelStyleOverride.Create(styleOverride, outputContext, diagramOptions.ColourParser))
					{
						bool showBox;
						Colour boxColour;
						GetBoxStyleOverrides(styleOverride, diagramOptions.ColourParser, out showBox, out boxColour);

						foreach (JigTableEjector ejector in _ejectors)
						{
							outputContext.DrawWorldText(ejector.XPosition, trussTopWU, ejector.Label);
							if (showBox)
							{
								// DrawLabelBox takes logical coordinates: the world X is converted
								// and HorizontalDrawingCentre is subtracted, while Y is only
								// converted.
								DrawLabelBox(outputContext, outputContext.ConvertEffectiveWorldUnitsToLogicalUnits(ejector.XPosition) - outputContext.HorizontalDrawingCentre, outputContext.ConvertEffectiveWorldUnitsToLogicalUnits(trussTopWU), ejector.Label, boxColour);
							}
						}
					}

					outputContext.TextAlign = align;
					// Ends with the stock system font selected, not with the font that was current
					// on entry.
					outputContext.SelectStockObject(StockObject.SystemFont);
				}
			}
		}

		/// <summary>
		/// Draws a dashed line over the truss depth at each rail, optional rail labels above or
		/// below the truss, and optional mark texts. The line colour read from the rails override
		/// is also used for the marks.
		/// </summary>
		public void DrawRails(OutputContext outputContext, DiagramOptions diagramOptions, double trussTopWU, double trussBottomWU)
		{
			bool showJigPuckRailLabels = diagramOptions.ShowJigPuckRailLabels;
			if (_leftTableRails != null || _rightTableRails != null)
			{
				uint align = outputContext.TextAlign;
				Graphics.Pen originalPen = outputContext.CurrentPen;

				Graphics.Font f;
				outputContext.GetFont(out f, FontList.Standard);
				Font font = f.Clone() as Font;
				outputContext.CurrentFont = font;
				// Stays black unless the override sets LineColour. The rail marks below use this
				// value even though they are drawn after the override block ends.
				Colour lineColour = Colour.Black;

				DimensionStyleOverride styleOverride;
				// Create also looks up the override and returns it through styleOverride; a null
				// result is handled by the box and line helpers.
				using (JigLabelStyleOverride.Create(diagramOptions, "Jig puck revolutions - rails", outputContext, out styleOverride))
				{
					bool showBox;
					Colour boxColour;
					GetBoxStyleOverrides(styleOverride, diagramOptions.ColourParser, out showBox, out boxColour);

					double? lineThickness;
					GetLineStyleOverrides(styleOverride, diagramOptions.ColourParser, out lineColour, out lineThickness);
					outputContext.SelectPen(PenList.Dimension, lineColour, PenType.Dash, lineThickness);

					double lineHeightWU = trussBottomWU - trussTopWU;
					double lineHeightLU = outputContext.ConvertEffectiveWorldUnitsToLogicalUnits(lineHeightWU);

					// NaN means no label position. It is replaced only when rail labels are
					// enabled, which is the same condition that draws them.
					double labelYPositionWU = double.NaN;
					if (showJigPuckRailLabels)
					{
						if (diagramOptions.ShowJigRailLabelAboveRail)
						{
							// Labels above the rail sit one puck diameter before the truss top and
							// align by their bottom edge. Otherwise they sit one diameter past the
							// truss bottom and align by their top edge.
							labelYPositionWU = trussTopWU - _jigPuckDiameter;
							outputContext.TextAlign = TextAlignment.TextCenter | TextAlignment.TextBottom;
						}
						else
						{
							labelYPositionWU = trussBottomWU + _jigPuckDiameter;
							outputContext.TextAlign = TextAlignment.TextCenter | TextAlignment.TextTop;
						}
					}

					// Left and right rails are drawn identically; the side split matters only for
					// the revolution labels.
					foreach (JigTableRail rail in _leftTableRails)
					{
						double startXWU = rail.XPosition;
						Vector2 start = new Vector2(startXWU, trussBottomWU);
						outputContext.DrawWorldPointLine(start, 0, lineHeightLU);

						if (showJigPuckRailLabels && !double.IsNaN(labelYPositionWU))
						{
							outputContext.DrawWorldText(rail.XPosition, labelYPositionWU, rail.Label);
							if (showBox)
							{
								DrawLabelBox(outputContext, outputContext.ConvertEffectiveWorldUnitsToLogicalUnits(rail.XPosition) - outputContext.HorizontalDrawingCentre, outputContext.ConvertEffectiveWorldUnitsToLogicalUnits(labelYPositionWU), rail.Label, boxColour);
							}
						}
					}

					foreach (JigTableRail rail in _rightTableRails)
					{
						double startXWU = rail.XPosition;
						Vector2 start = new Vector2(startXWU, trussBottomWU);
						outputContext.DrawWorldPointLine(start, 0, lineHeightLU);

						if (showJigPuckRailLabels && !double.IsNaN(labelYPositionWU))
						{
							outputContext.DrawWorldText(rail.XPosition, labelYPositionWU, rail.Label);
							if (showBox)
							{
								DrawLabelBox(outputContext, outputContext.ConvertEffectiveWorldUnitsToLogicalUnits(rail.XPosition) - outputContext.HorizontalDrawingCentre, outputContext.ConvertEffectiveWorldUnitsToLogicalUnits(labelYPositionWU), rail.Label, boxColour);
							}
						}
					}
				}

				// Marks are drawn after the override block, on whatever font is then current. Its
				// height is set to 8 pt and restored afterwards, together with the text colour.
				if (diagramOptions.ShowJigPuckRailMarks)
				{
					var originalFontHeight = outputContext.CurrentFont.Height;
					var originalTextColour = outputContext.TextColour;

					outputContext.CurrentFont.Height = JigPuckRailMarkHeightPt;
					outputContext.TextColour = lineColour;
					outputContext.TextAlign = TextAlignment.TextCenter | TextAlignment.TextTop;

					var textExtent = outputContext.CalculateTextExtent(JigPuckRailMarkText);
					// Each mark starts half its own height in world units before Y zero. For
					// example, a mark 10 world units tall starts at -5, with top alignment.
					var yPosition = (-outputContext.ConvertLogicalUnitsToEffectiveWorldUnits(textExtent.Height)) / 2;

					foreach (JigTableRail rail in _leftTableRails)
					{
						outputContext.DrawWorldText(rail.XPosition, yPosition, JigPuckRailMarkText);
					}
					foreach (JigTableRail rail in _rightTableRails)
					{
						outputContext.DrawWorldText(rail.XPosition, yPosition, JigPuckRailMarkText);
					}

					outputContext.CurrentFont.Height = originalFontHeight;
					outputContext.TextColour = originalTextColour;
				}

				// Restores the alignment and pen saved on entry, then the stock font, so callers
				// are not left with the label font or the dashed pen.
				outputContext.TextAlign = align;
				outputContext.CurrentPen = originalPen;
				outputContext.SelectStockObject(StockObject.SystemFont);
			}
		}

		/// <summary>
		/// Draws each rail's pucks with a solid pen that takes its colour and thickness from the
		/// rails override. The label font override is not applied here.
		/// </summary>
		public void DrawJigPucks(OutputContext outputContext, DiagramOptions diagramOptions)
		{
			if (_leftTableRails != null || _rightTableRails != null)
			{
				Graphics.Pen originalPen = outputContext.CurrentPen;

				Colour lineColour;
				double? lineThickness;
				GetLineStyleOverrides("Jig puck revolutions - rails", diagramOptions, out lineColour, out lineThickness);
				outputContext.SelectPen(PenList.Dimension, lineColour, PenType.Solid, lineThickness);
				foreach (JigTableRail rail in _leftTableRails)
				{
					rail.DrawJigPucks(outputContext, _jigPuckDiameter);
				}
				foreach (JigTableRail rail in _rightTableRails)
				{
					rail.DrawJigPucks(outputContext, _jigPuckDiameter);
				}

				outputContext.CurrentPen = originalPen;
			}
		}

		/// <summary>
		/// Stacks up to four revolution labels in logical units at the truss start X. Top-left,
		/// then top-right, start near the top of the output area with Y increasing. Bottom-right,
		/// then bottom-left, start bottomGapPt plus one gap in from the bottom edge with Y
		/// decreasing. The second label on each level moves only if the first one drew lines.
		/// </summary>
		public void DrawJigPuckRevolutionLabels(OutputContext outputContext, DiagramOptions diagramOptions, double bottomGapPt, LineSegment2 trussLineLength)
		{
			// The output area is in window coordinates; its top-left and bottom-left corners give
			// the vertical limits of the label area.
			Rectangle clientBoundsLU = diagramOptions.OutputContext.RenderTarget.OutputArea;

			Vector2 topLeftOfTextAreaWindowCoords = new Vector2(clientBoundsLU.X, clientBoundsLU.Y);
			Vector2 bottomLeftOfTextAreaWindowCoords = new Vector2(clientBoundsLU.X, clientBoundsLU.ExtremeY);

			// Need to use LU values for the next bit to work
			topLeftOfTextAreaWindowCoords = outputContext.TranslateWindowSpaceToLogicalSpace(topLeftOfTextAreaWindowCoords);
			bottomLeftOfTextAreaWindowCoords = outputContext.TranslateWindowSpaceToLogicalSpace(bottomLeftOfTextAreaWindowCoords);
			// When a world scale is set, the translated Y values are negated before they are used
			// as label positions.
			if (outputContext.WorldUnitsScale != 0)
			{
				topLeftOfTextAreaWindowCoords.Y *= -1.0;
				bottomLeftOfTextAreaWindowCoords.Y *= -1.0;
			}

			Vector2 trussStartLU = outputContext.TranslateWorldSpaceToLogicalSpace(trussLineLength.Start);

			// Only the truss start X is used horizontally, so every revolution label begins at the
			// same X.
			Vector2 topLeftOfTextAreaLogicalLU = new Vector2(trussStartLU.X, topLeftOfTextAreaWindowCoords.Y);
			Vector2 bottomLeftOfTextAreaLogicalLU = new Vector2(trussStartLU.X, bottomLeftOfTextAreaWindowCoords.Y);

			Graphics.Font f;
			outputContext.GetFont(out f, FontList.Standard);
			Font font = f.Clone() as Font;
			font.Height = StandardLabelsSizePt;
			outputContext.CurrentFont = font;
			outputContext.TextColour = Colour.Black;

			// Vertical spacing used between the area edge and the first label and between stacked
			// labels.
			double defaultLabelLengthLU = OutputContext.ConvertPointsToLogicalUnits(RevolutionLabelsGapPt);
			double labelsBottomGapLU = OutputContext.ConvertPointsToLogicalUnits(bottomGapPt);

			outputContext.TextAlign = 0u;
			double revolutionTotals;
			double topLeftLabelHeightLU = 0;
			// The width used for width-based wrapping is the full truss length, in world units.
			double labelLengthWU = trussLineLength.Length;

			// The first top label starts one gap in from the top of the area.
			Vector2 revolutionLabelStartPoint = new Vector2(topLeftOfTextAreaLogicalLU.X, topLeftOfTextAreaLogicalLU.Y + defaultLabelLengthLU);
			if (diagramOptions.ShowJigPuckTopLeftRevolutionsLabel)
			{
				DimensionStyleOverride styleOverride;
				using (JigLabelStyleOverride.Create(diagramOptions, "Jig puck top left revolutions", outputContext, out styleOverride))
				{
					RevolutionsLabel topLabel = FormatRevolutionLabel(true, JigRailPosition.Top, outputContext, diagramOptions, labelLengthWU);

					revolutionTotals = DrawRevolutionLabel(outputContext, topLabel, revolutionLabelStartPoint, styleOverride, diagramOptions.ColourParser);
					// Height of the top-left block. It stays 0 if the label was hidden or had no
					// lines, and then the top-right label takes the same start point.
					topLeftLabelHeightLU = revolutionTotals;
				}
			}
			if (diagramOptions.ShowJigPuckTopRightRevolutionsLabel)
			{
				if (topLeftLabelHeightLU != 0.0)
				{
					// Moves down by one gap plus the top-left block height. For example, start Y
					// 2, gap 2 and two 10-unit lines give 2 + 2 + 20 = 24.
					revolutionLabelStartPoint = new Vector2(topLeftOfTextAreaLogicalLU.X, revolutionLabelStartPoint.Y + defaultLabelLengthLU + Math.Abs(topLeftLabelHeightLU));
				}

				DimensionStyleOverride styleOverride;
				using (JigLabelStyleOverride.Create(diagramOptions, "Jig puck top right revolutions", outputContext, out styleOverride))
				{
					RevolutionsLabel rightLabel = FormatRevolutionLabel(false, JigRailPosition.Top, outputContext, diagramOptions, labelLengthWU);
					DrawRevolutionLabel(outputContext, rightLabel, revolutionLabelStartPoint, styleOverride, diagramOptions.ColourParser);
				}
			}

			// The bottom labels use a different alignment value, and DrawRevolutionLabel passes it
			// to CalculateTextPolygon to find each block's first corner.
			outputContext.TextAlign = 8u;
			// Reset so that the bottom-left label moves only when the bottom-right label drew
			// something.
			topLeftLabelHeightLU = 0;
			// The bottom start is pulled in from the bottom edge by bottomGapPt plus one gap.
			bottomLeftOfTextAreaLogicalLU.Y -= labelsBottomGapLU + defaultLabelLengthLU;
			Vector2 bottomLabelStartPoint = new Vector2(topLeftOfTextAreaLogicalLU.X, bottomLeftOfTextAreaLogicalLU.Y);
			if (diagramOptions.ShowJigPuckBottomRightRevolutionsLabel)
			{
				DimensionStyleOverride styleOverride;
				using (JigLabelStyleOverride.Create(diagramOptions, "Jig puck bottom right revolutions", outputContext, out styleOverride))
				{
					RevolutionsLabel bottomLabel = FormatRevolutionLabel(false, JigRailPosition.Bottom, outputContext, diagramOptions, labelLengthWU);
					revolutionTotals = DrawRevolutionLabel(outputContext, bottomLabel, bottomLabelStartPoint, styleOverride, diagramOptions.ColourParser);
					topLeftLabelHeightLU = revolutionTotals;
				}
			}

			if (diagramOptions.ShowJigPuckBottomLeftRevolutionsLabel)
			{
				if (topLeftLabelHeightLU != 0.0)
				{
					// Moves the bottom-left label further in by one gap plus the bottom-right
					// block height.
					bottomLabelStartPoint = new Vector2(topLeftOfTextAreaLogicalLU.X, bottomLeftOfTextAreaLogicalLU.Y - defaultLabelLengthLU - topLeftLabelHeightLU);
				}

				DimensionStyleOverride styleOverride;
				using (JigLabelStyleOverride.Create(diagramOptions, "Jig puck bottom left revolutions", outputContext, out styleOverride))
				{
					RevolutionsLabel bottomLabel = FormatRevolutionLabel(true, JigRailPosition.Bottom, outputContext, diagramOptions, labelLengthWU);
					DrawRevolutionLabel(outputContext, bottomLabel, bottomLabelStartPoint, styleOverride, diagramOptions.ColourParser);
				}
			}

			outputContext.SelectStockObject(StockObject.SystemFont);
			// This clones the shared standard font before changing the height, so only the clone
			// is set to 8 pt.
			font = f.Clone() as Font;
			font.Height = StandardLabelsSizePt;
			outputContext.CurrentFont = font;
		}

		/// <summary>
		/// Height in world units reserved for rail labels: the puck diameter plus the point-style
		/// default font size converted to world units. It is 0 when options are null or when rails
		/// or labels are hidden. For example, diameter 10, font 20 LU and 2 LU per WU give 20.
		/// </summary>
		internal double CalculateRailLabelHeightWU(DiagramOptions diagramOptions, double scaleWorldToLogicalUnits)
		{
			double result = 0;
			if (diagramOptions != null
				&& diagramOptions.ShowJigPuckRails
				&& diagramOptions.ShowJigPuckRailLabels)
			{
				result = _jigPuckDiameter;
				double fontSizePixels = OutputContext.ConvertPointsToLogicalUnits(diagramOptions.PointStyleDefaults.FontSize);
				result += fontSizePixels / scaleWorldToLogicalUnits;
			}
			return result;
		}

		/// <summary>
		/// Combined world-unit height of the left and right revolution labels for one rail
		/// position. One more gap is added when either label is non-zero, on top of the gap each
		/// part already includes.
		/// </summary>
		internal double CalculateRevolutionLabelsHeightWU(DiagramOptions diagramOptions, double scaleWorldToLogicalUnits, LineSegment2 trussLineLength, JigRailPosition railPosition)
		{
			double topLVWU = CalculateRevolutionLabelsHeightWU(diagramOptions, scaleWorldToLogicalUnits, trussLineLength, railPosition, true);
			double topRVWU = CalculateRevolutionLabelsHeightWU(diagramOptions, scaleWorldToLogicalUnits, trussLineLength, railPosition, false);

			double topWU = topLVWU + topRVWU;
			if (topWU > 0.0)
			{
				var gapLU = OutputContext.ConvertPointsToLogicalUnits(RevolutionLabelsGapPt);
				var gapWU = gapLU / scaleWorldToLogicalUnits;
				topWU += gapWU;
			}

			return topWU;
		}

		/// <summary>
		/// Predicts one revolution label's height without drawing it. It builds the same texts,
		/// makes a WPF typeface from the matching override (or Arial 8), counts lines as the
		/// drawing does, and multiplies the count by the prefix's formatted height.
		/// </summary>
		private double CalculateRevolutionLabelsHeightWU(DiagramOptions diagramOptions, double scaleWorldToLogicalUnits, LineSegment2 trussLineLength, JigRailPosition railPosition, bool useLeftRail)
		{
			TextStyle textStyle = TextStyle.Normal;
			bool showLabel = false;
			switch (railPosition)
			{
				case (JigRailPosition.Top):
					showLabel = useLeftRail ? diagramOptions.ShowJigPuckTopLeftRevolutionsLabel : diagramOptions.ShowJigPuckTopRightRevolutionsLabel;
					break;
				case (JigRailPosition.Bottom):
					showLabel = useLeftRail ? diagramOptions.ShowJigPuckBottomLeftRevolutionsLabel : diagramOptions.ShowJigPuckBottomRightRevolutionsLabel;
					break;
			}
			if (showLabel)
			{
				string styleOverrideName;
				switch (railPosition)
				{
					case JigRailPosition.Top:
						{
							styleOverrideName = useLeftRail ? "Jig puck top left revolutions" : "Jig puck top right revolutions";
							break;
						}
					// Any position other than Top uses the bottom override names.
					default:
					case JigRailPosition.Bottom:
						{
							styleOverrideName = useLeftRail ? "Jig puck bottom left revolutions" : "Jig puck bottom right revolutions";
							break;
						}
				}

				// Uses the current rail lists and the negative-revolutions option, so the estimate
				// starts from the same texts the drawn label uses.
				RevolutionsLabel revolutionsLabel = CreateRevolutionLabel(useLeftRail, railPosition, diagramOptions.ShowNegativeRevolutions);
				if (revolutionsLabel != null)
				{
					// Create our max typeface for the text to calculate the maximum width
					string textFontName = StandardLabelFontName;
					double textFontSizeInLogicalUnits = StandardLabelsSizePt;
					FontStyle fontStyle = FontStyles.Normal;
					FontWeight fontWeight = FontWeights.Normal;
					TextDecorationCollection textDecorationCollection = null;

					DimensionStyleOverride ovverideStyle;
					if (diagramOptions.TryGetStyleOverride(styleOverrideName, out ovverideStyle))
					{
						string styleOverrideString;
						if (ovverideStyle.TryGetStringProperty("FontName", out styleOverrideString))
						{
							textFontName = styleOverrideString;
						}
						double styleOverrideDouble;
						if (ovverideStyle.TryGetSizeProperty("FontSize", out styleOverrideDouble))
						{
							// Override sizes are multiplied by the same fixed factor used for the
							// other size overrides in this class.
							textFontSizeInLogicalUnits = styleOverrideDouble * 2834.6456692913384;
						}
						if (ovverideStyle.TryGetEnumProperty<TextStyle>("TextStyle", ref textStyle))
						{
							switch (textStyle)
							{
								case (TextStyle.Normal):
									{
										break;
									}
								case (TextStyle.Bold):
									{
										fontWeight = FontWeights.Bold;
										break;
									}
								case (TextStyle.Italic):
									{
										fontStyle = FontStyles.Italic;
										break;
									}
								case (TextStyle.Underline):
									{
										textDecorationCollection = TextDecorations.Underline;
										break;
									}
							}
						}
						double styleOverrideTextWeight;
						if (ovverideStyle.TryGetDoubleProperty("FontWeight", out styleOverrideTextWeight))
						{
							// A numeric FontWeight replaces any weight set by a Bold text style;
							// the value is truncated to int.
							fontWeight = FontWeight.FromOpenTypeWeight((int)styleOverrideTextWeight);
						}
					}
					Typeface typeFace = new Typeface(new FontFamily(textFontName), fontStyle, fontWeight, FontStretches.Normal);
					// Size in logical units for FormattedText; Math.Abs is applied where the size
					// is used.
					double fontSizeInPixels = OutputContext.ConvertPointsToLogicalUnits(textFontSizeInLogicalUnits);

					int numberOfLines = revolutionsLabel.CalculateNumberOfLines(diagramOptions, trussLineLength.Length, scaleWorldToLogicalUnits, typeFace, fontSizeInPixels, textDecorationCollection);
					// Every line is taken to be as tall as the prefix's formatted height,
					// decorations included.
					FormattedText ft = new FormattedText(revolutionsLabel.Prefix, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeFace, Math.Abs(fontSizeInPixels), Brushes.Black, WpfHelper.PagePixelsPerDip);
					if (textDecorationCollection != null)
					{
						ft.SetTextDecorations(textDecorationCollection);
					}
					// For example, a height of 12 LU, 3 lines and 2 LU per WU give 18 WU, plus the
					// gap when the result is above zero.
					var heightWU = ft.Height * numberOfLines / scaleWorldToLogicalUnits;
					if (heightWU > 0)
					{
						var gapLU = OutputContext.ConvertPointsToLogicalUnits(RevolutionLabelsGapPt);
						var gapWU = gapLU / scaleWorldToLogicalUnits;
						heightWU += gapWU;
					}

					return heightWU;
				}
			}
			return 0.0;
		}

		/// <summary>
		/// Draws the label's lines one below the next from the first corner of the polygon for the
		/// whole block, boxing each line when the override asks. It returns the block height in
		/// logical units, or 0 when there is no label or no lines.
		/// </summary>
		private double DrawRevolutionLabel(OutputContext outputContext, RevolutionsLabel revolutionLabel, Vector2 startWU, DimensionStyleOverride styleOverride, ColourParser colourParser)
		{
			if (revolutionLabel != null)
			{
				IList<string> lines = revolutionLabel.FormattedLines;
				if (lines != null && lines.Count > 0)
				{
					// Every line is taken to have the first line's extent; the block is that wide
					// and lines.Count lines tall.
					Size textExtent = outputContext.CalculateTextExtent(lines[0]);
					outputContext.SelectPen(PenList.Dimension, Colour.Black);
					const double orientation = 0.0;
					IList<Vector2> polygon = OutputContext.CalculateTextPolygon(startWU.X, startWU.Y, textExtent.Width, (textExtent.Height * lines.Count), orientation, outputContext.TextAlign);

					// polygon[0] is the left edge and starting Y. Alignment is then cleared so
					// each line is drawn from exactly that point and restored at the end.
					double yUpwards = polygon[0].Y;
					double xToDrawLeft = polygon[0].X;
					uint origTextAlign = outputContext.TextAlign;
					outputContext.TextAlign = 0u;

					bool showBox;
					Colour boxColour;
					GetBoxStyleOverrides(styleOverride, colourParser, out showBox, out boxColour);

					for (int i = 0; i < lines.Count; i++)
					{
						outputContext.DrawLogicalText(xToDrawLeft, yUpwards, lines[i]);
						if (showBox)
						{
							DrawLabelBox(outputContext, xToDrawLeft, yUpwards, lines[i], boxColour);
						}
						yUpwards += textExtent.Height;
						// Lines after the first are indented by the prefix width, because only the
						// first line carries the prefix.
						if (i == 0)
						{
							Size prefixOffset = outputContext.CalculateTextExtent(revolutionLabel.Prefix);
							xToDrawLeft += prefixOffset.Width;
						}
					}

					outputContext.TextAlign = origTextAlign;
					return textExtent.Height * lines.Count;
				}
			}
			return 0.0;
		}

		/// <summary>
		/// Picks the left or right prefix resource and rail list. The label has no formatted lines
		/// until FormatRevolutionLines runs.
		/// </summary>
		private RevolutionsLabel CreateRevolutionLabel(bool useLeftRail, JigRailPosition puckPosition, bool useNegativeRevolutions)
		{
			RevolutionsLabel theLabel;
			if (useLeftRail)
			{
				theLabel = new RevolutionsLabel(FrameImageResourceHelper.GetResourceString("JigPuckRevolutionLabel_LeftPrefix"), _leftTableRails, puckPosition, useNegativeRevolutions);
			}
			else
			{
				theLabel = new RevolutionsLabel(FrameImageResourceHelper.GetResourceString("JigPuckRevolutionLabel_RightPrefix"), _rightTableRails, puckPosition, useNegativeRevolutions);
			}
			return theLabel;
		}

		private RevolutionsLabel FormatRevolutionLabel(bool useLeftRail, JigRailPosition puckPosition, OutputContext outputContext, DiagramOptions diagramOptions, double trussLengthWU)
		{
			RevolutionsLabel theLabel = CreateRevolutionLabel(useLeftRail, puckPosition, diagramOptions.ShowNegativeRevolutions);
			theLabel.FormatRevolutionLines(outputContext, diagramOptions, trussLengthWU);
			return theLabel;
		}

		/// <summary>
		/// Reads ShowBox and BoxColour from the override. The defaults, which also apply to a null
		/// override, are no box and black.
		/// </summary>
		static void GetBoxStyleOverrides(DimensionStyleOverride styleOverride, ColourParser colourParser, out bool showBox, out Colour boxColour)
		{
			showBox = false;
			boxColour = Colour.Black;
			bool propertyBool;
			Colour propertyColour = Colour.Black;
			if (styleOverride != null)
			{
				if (styleOverride.TryGetBoolProperty("ShowBox", out propertyBool))
				{
					showBox = propertyBool;
				}
				if (styleOverride.TryGetColourProperty("BoxColour", colourParser, ref propertyColour))
				{
					boxColour = propertyColour;
				}
			}
		}

		/// <summary>
		/// Looks the override up by name; if it is missing, the colour is black and the thickness
		/// null.
		/// </summary>
		static void GetLineStyleOverrides(string styleOverrideName, DiagramOptions diagramOptions, out Colour lineColour, out double? lineThickness)
		{
			lineColour = Colour.Black;
			lineThickness = null;
			DimensionStyleOverride styleOverride;
			if (diagramOptions.TryGetStyleOverride(styleOverrideName, out styleOverride))
			{
				GetLineStyleOverrides(styleOverride, diagramOptions.ColourParser, out lineColour, out lineThickness);
			}
		}

		static void GetLineStyleOverrides(DimensionStyleOverride styleOverride, ColourParser colourParser, out Colour lineColour, out double? lineThickness)
		{
			lineColour = Colour.Black;
			lineThickness = null;
			Colour propertyColour = Colour.Black;
			double propertyDouble;
			if (styleOverride != null)
			{
				if (styleOverride.TryGetColourProperty("LineColour", colourParser, ref propertyColour))
				{
					lineColour = propertyColour;
				}
				if (styleOverride.TryGetSizeProperty("LineThickness", out propertyDouble))
				{
					// Thickness stays null unless LineThickness is set; when set, it is scaled by
					// the same fixed factor as the font sizes.
					lineThickness = propertyDouble * 2834.6456692913384;
				}
			}
		}

		/// <summary>
		/// Draws a rectangle around text at a logical point, shifted for the current alignment.
		/// Centred text moves left by half its width, and bottom-aligned text moves back by 0.9 of
		/// its height. The box is then padded half a unit on each side. For example, text 40 wide
		/// centred at x 100 gives a box from 79.5 to 120.5.
		/// </summary>
		static void DrawLabelBox(OutputContext outputContext, double xPosition, double yPosition, string text, Colour boxColour)
		{
			Graphics.Pen origPen = outputContext.CurrentPen;
			outputContext.SelectPen(PenList.Main, boxColour);

			Size textSize = outputContext.CalculateTextExtent(text);
			if (TextAlignment.IsHorzontalSet(outputContext.TextAlign, TextAlignment.TextCenter))
			{
				xPosition -= textSize.Width / 2.0;
			}
			if (TextAlignment.IsVerticalSet(outputContext.TextAlign, TextAlignment.TextBottom))
			{
				yPosition -= textSize.Height * 0.9;
			}
			xPosition -= _boxPaddingInLogicalUnits;
			textSize.Width += 1.0;

			// Five points with the first point repeated close the outline.
			Vector2Collection points = new Vector2Collection(5)
			{
				new Vector2(xPosition, yPosition),
				new Vector2(xPosition + textSize.Width, yPosition),
				new Vector2(xPosition + textSize.Width, yPosition + textSize.Height),
				new Vector2(xPosition, yPosition + textSize.Height),
				new Vector2(xPosition, yPosition)
			};

			outputContext.DrawLogicalPolygon(points);

			outputContext.CurrentPen = origPen;
		}

		/// <summary>
		/// Applies a label style override to the output context when created and restores the
		/// original font, text colour and opacity when disposed. Instances come only from Create,
		/// which returns null when there is no override.
		/// </summary>
		class JigLabelStyleOverride : BaseDisposable
		{
			private JigLabelStyleOverride(DimensionStyleOverride styleOverride, OutputContext outputContext, ColourParser colourParser)
			{
				_styleOverride = styleOverride;
				_outputContext = outputContext;
				_colourParser = colourParser;
				// Captured before ApplyOverriddenFont changes them, so that dispose can put them
				// back.
				_originalFont = outputContext.CurrentFont;
				_originalTextColour = outputContext.TextColour;
				_originalIsOpaque = outputContext.IsOpaque;

				ApplyOverriddenFont();
			}

			protected override void DisposeOfManagedResources()
			{
				// Fields are cleared after restoring, so a later dispose call finds _outputContext
				// null and restores nothing.
				if (_outputContext != null)
				{
					_outputContext.CurrentFont = _originalFont;
					_outputContext.TextColour = _originalTextColour;
					_outputContext.IsOpaque = _originalIsOpaque;

					_styleOverride = null;
					_outputContext = null;
					_colourParser = null;
					_originalFont = null;
				}
			}

			internal static JigLabelStyleOverride Create(DiagramOptions options, string styleOverrideName, OutputContext outputContext, out DimensionStyleOverride styleOverride)
			{
				if (options.TryGetStyleOverride(styleOverrideName, out styleOverride))
				{
					return new JigLabelStyleOverride(styleOverride, outputContext, options.ColourParser);
				}

				return null;
			}

			internal static JigLabelStyleOverride Create(DimensionStyleOverride styleOverride, OutputContext outputContext, ColourParser colourParser)
			{
				if (styleOverride != null)
				{
					return new JigLabelStyleOverride(styleOverride, outputContext, colourParser);
				}

				return null;
			}

			/// <summary>
			/// Applies the overridden font.
			/// </summary>
			private void ApplyOverriddenFont()
			{
				TextStyle textStyle = TextStyle.Normal;
				Colour textColour = default(Colour);

				// Works on a clone so the original font kept for restoring is left unchanged.
				Font font = _originalFont.Clone() as Font;

				string fontName;
				if (_styleOverride.TryGetStringProperty("FontName", out fontName))
				{
					font.Name = fontName;
				}
				double doubleProperty;
				if (_styleOverride.TryGetSizeProperty("FontSize", out doubleProperty))
				{
					font.Height = doubleProperty * 2834.6456692913384;
				}

				if (_styleOverride.TryGetDoubleProperty("FontWeight", out doubleProperty))
				{
					font.Weight = doubleProperty;
				}

				// Each TextStyle resets italic, underline and strike-through, so only one style
				// applies. Bold raises the weight to at least 700 but keeps a higher FontWeight
				// that was already set.
				if (_styleOverride.TryGetEnumProperty<TextStyle>("TextStyle", ref textStyle))
				{
					switch (textStyle)
					{
						case (TextStyle.Normal):
						{
							font.IsItalic = false;
							font.IsUnderlined = false;
							font.IsStrikeThrough = false;
							break;
						}
						case (TextStyle.Bold):
						{
							font.IsItalic = false;
							font.IsUnderlined = false;
							font.IsStrikeThrough = false;
							if (font.Weight < 700.0)
							{
								font.Weight = 700.0;
							}
							break;
						}
						case (TextStyle.Italic):
						{
							font.IsItalic = true;
							font.IsUnderlined = false;
							font.IsStrikeThrough = false;
							break;
						}
						case (TextStyle.Underline):
						{
							font.IsItalic = false;
							font.IsUnderlined = true;
							font.IsStrikeThrough = false;
							break;
						}
					}
				}

				_outputContext.CurrentFont = font;

				// Text colour and opacity change only when the override sets them.
				if (_styleOverride.TryGetColourProperty("TextColour", _colourParser, ref textColour))
				{
					_outputContext.TextColour = textColour;
				}

				bool boolProperty;
				if (_styleOverride.TryGetBoolProperty("IsOpaque", out boolProperty))
				{
					_outputContext.IsOpaque = boolProperty;
				}
			}

			private DimensionStyleOverride _styleOverride;
			private OutputContext _outputContext;
			private ColourParser _colourParser;
			private Graphics.Font _originalFont;
			private readonly Colour _originalTextColour;
			private readonly bool _originalIsOpaque;
		}

		/// <summary>
		/// Holds one side's prefix and revolution texts. FormatRevolutionLines turns them into
		/// lines for drawing, and CalculateNumberOfLines into a line count for sizing.
		/// </summary>
		internal class RevolutionsLabel
		{
			public string Prefix
			{
				get { return _prefix; }
			}

			public IList<string> FormattedLines
			{
				get { return _formattedLines; }
			}

			public RevolutionsLabel(string prefix, IList<JigTableRail> tableRails, JigRailPosition puckPosition, bool showNegativeRevolutions)
			{
				_prefix = prefix;
				_revolutionTexts = new List<string>();
				// Each text reads " (rail label) revolution " with spaces at both ends, so
				// appended texts stay separated.
				const string labelFormatString = " ({0}) {1} ";
				if (tableRails != null && tableRails.Count > 0)
				{
					foreach (JigTableRail rail in tableRails)
					{
						JigPuck tablePuck;
						if (rail.TryFindJigPuck(puckPosition, out tablePuck))
						{
							// Rails with no puck at the position are skipped. Revolution positions
							// of -1 or less are left out unless negatives are requested.
							if (showNegativeRevolutions || (tablePuck.RevolutionPosition > -1))
							{
								_revolutionTexts.Add(String.Format(CultureInfo.InvariantCulture, labelFormatString, rail.Label, tablePuck.RevolutionPosition));
							}
						}
					}
				}
			}

			/// <summary>
			/// Chooses one of three layouts: everything on one line, width-based wrapping against
			/// the truss length, or character-count wrapping.
			/// </summary>
			public void FormatRevolutionLines(OutputContext outputContext, DiagramOptions diagramOptions, double trussLengthWU)
			{
				List<string> lines = new List<string>();

				if (diagramOptions.ShowRevolutionLabelsOnSingleLine)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append(_prefix);
					foreach (string label in _revolutionTexts)
					{
						sb.Append(label);
					}
					lines.Add(sb.ToString());
				}
				else if (diagramOptions.UseDefaultRevolutionLabelsLength)
				{
					string lastLineLabel = string.Empty;
					double labelLengthLU = outputContext.ConvertEffectiveWorldUnitsToLogicalUnits(trussLengthWU);
					Size prefixSize = outputContext.CalculateTextExtent(_prefix);
					double prefixWidth = prefixSize.Width;
					double availableLength = labelLengthLU - prefixWidth;
					// Let's do the clever bit!!
					StringBuilder lineBuilder = new StringBuilder();
					// While fewer than four lines exist, a text that makes the line too wide
					// closes the previous line and starts a new one. A lone text that is already
					// too wide is kept and closed alone when the next text arrives. Later texts go
					// onto a fifth line. For example, with 100 available and texts 40 wide: 40,
					// 80, then 120 closes the first two texts, and the third forms the second
					// line.
					foreach (string label in _revolutionTexts)
					{
						lineBuilder.Append(label);
						if (lines.Count < 4)
						{
							string testWithLabel = lineBuilder.ToString();
							Size extent = outputContext.CalculateTextExtent(testWithLabel);
							if (extent.Width > availableLength)
							{
								if (String.IsNullOrEmpty(lastLineLabel))
								{
									lastLineLabel = testWithLabel;
									continue;
								}
								lines.Add(lastLineLabel);
								lineBuilder.Clear();
								lineBuilder.Append(label);
								lastLineLabel = label;
							}
							else
							{
								lastLineLabel = testWithLabel;
							}
						}
					}
					if (lineBuilder.Length > 0)
					{
						lines.Add(lineBuilder.ToString());
					}
					if (lines.Count > 0)
					{
						// The prefix goes only on the first line, but its width was taken off the
						// available length for every line.
						lines[0] = _prefix + lines[0];
					}
				}
				else
				{
					// For each revolution label will be split one per line.
					lines = FormatLinesByNumberOfCharacters(diagramOptions);
				}

				_formattedLines = lines;
			}

			/// <summary>
			/// Repeats the wrapping with WPF measurement instead of the output context, so the
			/// count is known before drawing. Single-line mode counts 1, and the width mode returns
			/// at most 5.
			/// </summary>
			public int CalculateNumberOfLines(DiagramOptions diagramOptions, double trussLengthWU, double scaleWorldToLogicalUnits, Typeface typeFace, double fontSizeInPixels, TextDecorationCollection textDecorations)
			{
				int count = 0;

				if (diagramOptions.ShowRevolutionLabelsOnSingleLine)
				{
					count = 1;
				}
				else
				{
					List<string> lines = new List<string>();

					if (diagramOptions.UseDefaultRevolutionLabelsLength)
					{
						string lastLineLabel = string.Empty;
						// Truss length converted with the given scale; the drawing path uses the
						// output context's conversion instead.
						double labelLengthLU = scaleWorldToLogicalUnits * trussLengthWU;
						Size prefixSize = CalculateTextExtent(_prefix, typeFace, fontSizeInPixels, textDecorations);
						double prefixWidth = prefixSize.Width;
						double availableLength = labelLengthLU - prefixWidth;
						// Let's do the clever bit!!
						StringBuilder lineBuilder = new StringBuilder();
						foreach (string label in _revolutionTexts)
						{
							lineBuilder.Append(label);
							if (lines.Count < 4)
							{
								string testWithLabel = lineBuilder.ToString();
								Size extent = CalculateTextExtent(testWithLabel, typeFace, fontSizeInPixels, textDecorations);
								if (extent.Width > availableLength)
								{
									if (String.IsNullOrEmpty(lastLineLabel))
									{
										lastLineLabel = testWithLabel;
										continue;
									}
									lines.Add(lastLineLabel);
									lineBuilder.Clear();
									lineBuilder.Append(label);
									lastLineLabel = label;
								}
								else
								{
									lastLineLabel = testWithLabel;
								}
							}
							else
							{
								lineBuilder.Clear();
								// Once four lines exist, any further text fixes the count at 5 and
								// stops, matching the fifth overflow line that drawing produces.
								count = 5; // Over 4 lines but without the prefix.
								break;
							}
						}
						if (lineBuilder.Length > 0)
						{
							lines.Add(lineBuilder.ToString());
							count = lines.Count; // Adding this here maintains the count without the prefix.
						}
					}
					else
					{
						// For each revolution label will be split one per line.
						lines = FormatLinesByNumberOfCharacters(diagramOptions);
						count = lines.Count;
					}
				}

				return count;
			}

			/// <summary>
			/// Starts with the prefix and closes a line as soon as its length reaches
			/// JigPuckRevolutionLabelsLength (at least 1), counting the prefix on the first line.
			/// After four lines the rest go on a fifth. For example, with limit 20, a 2-character
			/// prefix and 9-character texts: 11, then 20 closes line one, and the next two texts
			/// make 18 and wait.
			/// </summary>
			private List<string> FormatLinesByNumberOfCharacters(DiagramOptions diagramOptions)
			{
				List<string> lines = new List<string>();
				const int minimumLength = 1;
				int maxLengthShouldBe = Math.Max(minimumLength, diagramOptions.JigPuckRevolutionLabelsLength);  // This included the prefix!!
				StringBuilder coreBuilder = new StringBuilder();

				coreBuilder.Append(_prefix);
				foreach (string label in _revolutionTexts)
				{
					coreBuilder.Append(label);
					string coreString = coreBuilder.ToString();
					if (coreString.Length >= maxLengthShouldBe && lines.Count < 4)
					{
						lines.Add(coreString);
						coreBuilder.Clear();
					}
				}
				if (coreBuilder.Length > 0)
				{
					lines.Add(coreBuilder.ToString());
				}

				return lines;
			}

			/// <summary>
			/// Empty text, or a font size that Tolerance.IsNearZero treats as zero with tolerance
			/// 1.0, measures as zero. Otherwise the width includes trailing spaces, which every
			/// label text ends with, plus any trailing overhang.
			/// </summary>
			private Size CalculateTextExtent(string text, Typeface typeFace, double fontSizeInPixels, TextDecorationCollection textDecorations)
			{
				if (String.IsNullOrEmpty(text)) { return new Size(0.0, 0.0); }
				if (Tolerance.IsNearZero(fontSizeInPixels, 1.0)) { return new Size(0.0, 0.0); }
				FormattedText ft = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeFace, Math.Abs(fontSizeInPixels), Brushes.Black, WpfHelper.PagePixelsPerDip);
				if (textDecorations != null)
				{
					ft.SetTextDecorations(textDecorations);
				}
				double overhangAdjust = Math.Abs(ft.OverhangTrailing);
				return new Size(ft.WidthIncludingTrailingWhitespace + overhangAdjust, ft.Height);
			}

			private string _prefix;
			private List<string> _revolutionTexts;
			private List<string> _formattedLines;
		}
	}
}
