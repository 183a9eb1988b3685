/*
 * Holds a CPA panel-cut record: an X/Y position, an inclination and a cut position. Write emits X,
 * Y and the scaled inclination; CutPosition is not written. ShiftX moves X by an offset converted
 * through the scheme. IsSameCut treats two cuts as one when their X values are closer than the saw
 * kerf and their Y values and inclinations match.
 */
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using System;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.CDT.Sections
{
	/// <summary>
	/// CPA record definition
	/// </summary>
	public class CDTPanelCut
	{
		private const string MARKER = "CPA";

		#region Fields 

		private CDTValue _xPosition;
		private CDTValue _yPosition;
		private double _inclination;
		private CDTPanelCutPosition _cutPosition;

		#endregion Fields

		#region Constructor

		public CDTPanelCut()
		{
		}

		public CDTPanelCut(CDTValue xPosition, CDTValue yPosition, double inclination, CDTPanelCutPosition cutPosition)
		{
			XPosition = xPosition;
			YPosition = yPosition;
			Inclination = inclination;
			CutPosition = cutPosition;
		}

		#endregion Constructor

		#region Properties

		public CDTValue XPosition
		{
			set { _xPosition = value; }
			get { return _xPosition; }
		}

		public CDTValue YPosition
		{
			set { _yPosition = value; }
			get { return _yPosition; }
		}

		public double Inclination
		{
			set { _inclination = value; }
			get { return _inclination; }
		}

		public CDTPanelCutPosition CutPosition
		{
			set { _cutPosition = value; }
			get { return _cutPosition; }
		}

		#endregion Properties

		#region Methods

		public void Write(CDTWriter writer)
		{
			// The inclination is scaled by 10, rounded away from zero and stored back, so 4.25
			// becomes 43; calling Write again scales the stored value once more.
			Inclination = Math.Round(Inclination * 10, MidpointRounding.AwayFromZero);
			writer.Write("CPA:");
			writer.WriteWithoutConvert(XPosition.ConvertedValue, "{0,8}:");
			writer.WriteWithoutConvert(YPosition.ConvertedValue, "{0,8}:");
			writer.Write($"{Inclination,8};");
			writer.WriteLine("");
		}

		public void ShiftX(double shiftValue, CDTScheme scheme)
		{
			var shiftValueValue = CDTHelper.CreateValue(shiftValue, scheme);
			_xPosition += shiftValueValue;
		}

		/// <summary>
		/// Determines whether same cut or another
		/// </summary>
		/// <param name="otherCut">Other cut</param>
		/// <param name="sawKerf">Saw Kerf</param>
		/// <returns>True/False for same cut</returns>
		public bool IsSameCut(CDTPanelCut otherCut, double sawKerf)
		{
			// Cuts are matched on the absolute X distance. For example, with a kerf of 0.125, X
			// values of 10 and 10.1 differ by 0.1 and pass this test.
			var differenceX = Math.Abs(XPosition.Value - otherCut.XPosition.Value);

			// The zero test also accepts identical X values when the kerf is zero or negative.
			if (NumericComparisonHelper.IsLessThan(differenceX, sawKerf, Tolerance.Distance)
				|| NumericComparisonHelper.IsZero(differenceX, Tolerance.Distance))
			{
                if (NumericComparisonHelper.IsEqual(YPosition.Value, otherCut.YPosition.Value, Tolerance.Distance))
                {
                    // Inclination is compared with Tolerance.Angle rather than Tolerance.Distance.
                    return NumericComparisonHelper.IsEqual(Inclination, otherCut.Inclination, Tolerance.Angle);
                }
            }

            return false;
        }

		#endregion Methods
	}
}
