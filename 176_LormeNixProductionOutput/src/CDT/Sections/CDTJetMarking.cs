/*
 * Holds an INK marking: text placed at an X/Y/Z position and written as one "INK:" record. The
 * full constructor stores MinX moved left by half the text width, plus the spacing offset. Write
 * then adds that half width back for non-V4 output, except for CDTPanelIdentificationToprail.
 * OccupiedSlot covers MinX to MinX plus the text width. Both the width and the written text are
 * limited to LimitedTextLength characters.
 */
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Sections.Members;
using System;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Sections
{
	/// <summary>
	/// INK record definition
	/// </summary>
	public class CDTJetMarking
	{
		private const string MARKER = "INK";
		public const string STUD_TIE_SIGN = "+";
		/// <summary>
		/// TextSize is the width per character used by CalculateTextWidth, and LimitedTextLength
		/// caps that width and the written text.
		/// </summary>
		protected const double TextHeight = 2.51969;
		protected const double TextSize = 1.25984;
		protected const int LimitedTextLength = 20;

		#region  Fields 

		private CDTValue _minX;
		private CDTValue _minY;
		private CDTValue _minZ;
		private string _text;
		private bool _isOnTop;
		private CDTVersion _version;
		private CDTScheme _scheme;

		#endregion Fields

		#region Constructor

		public CDTJetMarking()
		{
		}

		#region Constructor

		public CDTJetMarking(CDTValue minX, CDTValue minY, CDTValue minZ, string text, bool isOnTop, CDTVersion version,
							 CDTValue spacingValue, CDTScheme scheme)
		{
			// For "HELLO" the width is 5 × TextSize, so MinX becomes minX − 2.5 × TextSize +
			// spacing.
			var halfTextWidthValue = CDTHelper.CreateValue(CalculateTextWidth(text) / 2, scheme);
			MinX = minX - halfTextWidthValue + spacingValue;
			MinY = minY;
			MinZ = minZ;
			Text = text;
			IsOnTop = isOnTop;
			Version = version;
			_scheme = scheme;
		}

		#endregion Constructor

		#endregion Constructor

		#region Properties

		public CDTValue MinX
		{
			set { _minX = value; }
			get { return _minX; }
		}

		public CDTValue MinY
		{
			set { _minY = value; }
			get { return _minY; }
		}

		public CDTValue MinZ
		{
			set { _minZ = value; }
			get { return _minZ; }
		}

		public string Text
		{
			set { _text = value; }
			get { return _text; }
		}

		public bool IsOnTop
		{
			set { _isOnTop = value; }
			get { return _isOnTop; }
		}

		public CDTVersion Version
		{
			set { _version = value; }
			get { return _version; }
		}

		/// <summary>
		/// Get the occupied slot.
		/// </summary>
		public Slot OccupiedSlot
		{
			get
			{
				var width = CDTHelper.CreateValue(CalculateTextWidth(Text), _scheme);
				return new Slot(MinX, MinX + width, _scheme);
			}
		}

		public CDTScheme Scheme
		{
			get { return _scheme; }
			set { _scheme = value; }
		}

		#endregion Properties

		#region Methods

		public void Write(CDTWriter writer)
		{
			// The record's own Version decides this shift, and the shift changes MinX itself, so
			// OccupiedSlot gives a different result after Write.
			if (Version != CDTVersion.V4 && !(this is CDTPanelIdentificationToprail))
			{
				var halfTextWidthValue = CDTHelper.CreateValue(CalculateTextWidth(Text) / 2, _scheme);
				MinX += halfTextWidthValue;
			}

			// Text of 20 or more characters is cut to its first 20; null or empty text passes
			// through as it is.
			var text = !string.IsNullOrEmpty(Text) && Text.Length >= LimitedTextLength
						   ? Text.Substring(0, LimitedTextLength)
						   : Text;
			writer.Write("INK:");
			writer.WriteWithoutConvert(MinX.ConvertedValue, "{0,8}:");
			// In V4 only X is written before the text.
			if (writer.Version != CDTVersion.V4)
			{
				writer.WriteWithoutConvert(MinY.ConvertedValue, "{0,8}:");
				writer.WriteWithoutConvert(MinZ.ConvertedValue, "{0,8}:");
			}
			writer.Write(text + ";");
			writer.WriteLine("");
		}

		/// <summary>
		/// A 25-character text gives 20 × TextSize, and null or empty text gives 0.
		/// </summary>
		public static double CalculateTextWidth(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return 0;
			}

			return TextSize * Math.Min(text.Length, LimitedTextLength);
		}

		public void ShiftY(double shiftValue)
		{
			var shiftValueValue = CDTHelper.CreateValue(shiftValue, _scheme);
			_minY += shiftValueValue;
		}

		#endregion Methods
	}
}
