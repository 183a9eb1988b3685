/*
 * Describes one DXF TEXT entity and writes it as group code pairs. Before writing, the start point
 * is shifted by margins derived from the justification, text length and height, and degree and
 * plus/minus signs are swapped for DXF control codes. Text must not be null, since both the margin
 * and substitution steps read it; the constructor starts it empty.
 */
using System;
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
	internal class DxfText : DxfEntity
	{
		#region Constants

		private const Int32 GC_TEXT_POINTX = 10;
		private const Int32 GC_TEXT_POINTY = 20;
		private const Int32 GC_TEXT_POINT2X = 11;
		private const Int32 GC_TEXT_POINT2Y = 21;
		private const Int32 GC_TEXT_HEIGHT = 40;
		private const Int32 GC_TEXT_STRING = 1;
		private const Int32 GC_TEXT_STYLE = 7;
		private const Int32 GC_TEXT_ROTATION = 50;
		private const Int32 GC_TEXT_HORIZONTAL_JUSTIFICATION = 72;
		private const Int32 GC_TEXT_VERTICAL_JUSTIFICATION = 73;

		#endregion // Constants

		#region Eternal Members

		internal Double Angle { get; set; }

		internal Double HeightMargin { get; set; }

		internal Double WidthMargin { get; set; }

		internal Double WidthRatio { get; set; }

		internal String Text { get; set; }

		internal Point StartPoint { get; set; }

		internal String StyleName { get; set; }

		internal DxfHorizontalJustification HorizontalJustification { get; set; }

		internal DxfVerticalJustification VerticalJustification { get; set; }

		internal Double Height { get; set; }

		#endregion // Eternal Members

		#region Construction

		internal DxfText()
		{
			HorizontalJustification = DxfHorizontalJustification.Left;
			VerticalJustification = DxfVerticalJustification.Baseline;
			WidthRatio = 0.6f;
			Text = String.Empty;
			StartPoint = new Point(0, 0);
		}

		#endregion // Construction

		#region DxfEntity Members

		internal override String EntityType => "TEXT";

		#endregion // DxfEntity Members

		#region DxfEntity Methods

		protected override void DoWrite(DxfFile dxfFile)
		{
			var startPoint = GetTextOutputPointIncludingMargin();

			dxfFile.WriteGroupCode(GC_TEXT_POINTX, startPoint.X);
			dxfFile.WriteGroupCode(GC_TEXT_POINTY, startPoint.Y);
			// The adjusted point goes to both the first point (10/20) and the second alignment
			// point (11/21), so the position is the same whichever one a reader uses for the
			// justification.
			dxfFile.WriteGroupCode(GC_TEXT_POINT2X, startPoint.X);
			dxfFile.WriteGroupCode(GC_TEXT_POINT2Y, startPoint.Y);
			dxfFile.WriteGroupCode(GC_TEXT_ROTATION, Angle);
			dxfFile.WriteGroupCode(GC_TEXT_HEIGHT, Height);
			dxfFile.WriteGroupCode(GC_TEXT_STRING, SubstituteSpecialCharacters(Text));
			dxfFile.WriteGroupCode(GC_TEXT_STYLE, StyleName);
			dxfFile.WriteGroupCode(GC_TEXT_HORIZONTAL_JUSTIFICATION, (Int32) HorizontalJustification);
			dxfFile.WriteGroupCode(GC_TEXT_VERTICAL_JUSTIFICATION, (Int32) VerticalJustification);
		}

		private String SubstituteSpecialCharacters(String text)
		{
			text = text.Replace("°", "%%d"); // Degrees.
			text = text.Replace("±", "%%p"); // Plus/minus.

			return text;
		}

		private Point GetTextOutputPointIncludingMargin()
		{
			var xMargin = GetXMargin();
			var yMargin = GetYMargin();
			// Point is a struct, so only this copy changes and StartPoint stays as set.
			var startPoint = StartPoint;

			startPoint.X += xMargin;
			startPoint.Y += yMargin;

			return startPoint;
		}

		private Double GetXMargin()
		{
			var margin = 0.0;

			if (HorizontalJustification == DxfHorizontalJustification.Left || HorizontalJustification == DxfHorizontalJustification.Right)
			{
				// Only Left and Right get a horizontal margin. For example, 5 characters with
				// WidthRatio 0.6 and WidthMargin 10 give 5*0.6*0.1 = 0.3, negated to -0.3 for
				// Right; any other justification gives 0.
				margin = Text.Length*WidthRatio*(WidthMargin/100.0);

				if (HorizontalJustification == DxfHorizontalJustification.Right)
				{
					margin *= -1;
				}
			}

			return margin;
		}

		private Double GetYMargin()
		{
			var margin = 0.0;

			if (VerticalJustification != DxfVerticalJustification.Middle)
			{
				// The shift is half of HeightMargin percent of Height: Height 2 and HeightMargin
				// 20 give 2*0.2*0.5 = 0.2, negated for Top, while Middle gets no shift.
				margin = Height * (HeightMargin / 100.0);
				margin *= 0.5;

				if (VerticalJustification == DxfVerticalJustification.Top)
				{
					margin *= -1;
				}
			}

			return margin;
		}

		#endregion // DxfEntity Methods
	}
}
