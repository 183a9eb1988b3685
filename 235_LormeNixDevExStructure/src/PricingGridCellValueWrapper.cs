/*
 * Grid cell value that holds a float price and an updated flag, with round trips for display and
 * restore strings. ToString shows the price with two decimals and appends the signifier "*" when
 * the value is not updated; CreateCopyFromDisplayString reverses that. The restore methods write
 * the price in invariant culture and separate the fields with a comma. CompareTo orders by price
 * alone, and the operators forward to the base type.
 */
using System;
using System.Globalization;

namespace LormeNix.DevEx.Structure
{
	[Serializable]
	public class PricingGridCellValueWrapper : GridCellValueWrapper , IComparable
	{
		private float price;
		private bool isUpdated;
		public float Price { get { return price; } }
		public bool IsUpdated { get { return isUpdated; } }
		/// <summary>
		/// The signifier marks not-updated values in display text; the delimiter separates the
		/// fields of restore strings.
		/// </summary>
		private string isNotUpdatedSignifier = "*", delimiterChars = ",";

		public PricingGridCellValueWrapper()
		{}

		public PricingGridCellValueWrapper(float price, bool isUpdated)
		{
			this.price = price;
			this.isUpdated = isUpdated;
		}

		#region IComparable Members
		public override int CompareTo(Object obj)
		{
			// An obj that is not a pricing value becomes null here and so compares as greater,
			// returning 1.
			return CompareTo((obj as PricingGridCellValueWrapper));
		}

		public override int CompareTo(GridCellValueWrapper other)
		{
			PricingGridCellValueWrapper otherGridCell = other as PricingGridCellValueWrapper;

			if (this == null) return -1;
			// Null or any other GridCellValueWrapper subtype sorts before this value.
			if (otherGridCell == null) return 1;

			// Compares prices only, so a 1.5 updated value and a 1.5 not-updated value compare as
			// 0.
			return this.price.CompareTo(otherGridCell.price);
		}
		#endregion

    #region Equals and GetHashCode implementation
    public static bool operator <(PricingGridCellValueWrapper first, PricingGridCellValueWrapper second)
    {
      // Casting to the base type makes the compiler pick the base operator instead of calling this
      // one again.
      return (GridCellValueWrapper)first < (GridCellValueWrapper)second;
    }
    public static bool operator <=(PricingGridCellValueWrapper first, PricingGridCellValueWrapper second)
    {
      return (GridCellValueWrapper)first <= (GridCellValueWrapper)second;
    }
    public static bool operator >(PricingGridCellValueWrapper first, PricingGridCellValueWrapper second)
    {
      return (GridCellValueWrapper)first > (GridCellValueWrapper)second;
    }
    public static bool operator >=(PricingGridCellValueWrapper first, PricingGridCellValueWrapper second)
    {
      return (GridCellValueWrapper)first >= (GridCellValueWrapper)second;
    }

    public static bool operator ==(PricingGridCellValueWrapper first, PricingGridCellValueWrapper second)
    {
      return (GridCellValueWrapper)first == (GridCellValueWrapper)second;
    }

    public static bool operator !=(PricingGridCellValueWrapper first, PricingGridCellValueWrapper second)
    {
      return (GridCellValueWrapper)first != (GridCellValueWrapper)second;
    }

    public override bool Equals(object obj)
    {
      return base.Equals(obj);
    }

    public override int GetHashCode()
    {
      // The hash comes from the display string, so it includes the updated flag and the
      // two-decimal rounding; prices 1.004 and 1.001 both hash as "1.00".
      return this.ToString().GetHashCode();
    } 
    #endregion

    public override string ToString()
		{
			// Example: a price of 3.5 that is not updated displays as "3.50*", with the decimal
			// separator taken from the current culture.
			string displayString = FormatCostForDisplay(this.Price);
			if(!isUpdated)
				displayString += isNotUpdatedSignifier;
			return displayString;
		}

    private string FormatCostForDisplay(float cost)
    {
      // Uses the current culture's decimal separator.
      return cost.ToString("0.00");
    }

		/// <summary>
		///  Parses back out a value for this cell. Needed if we allow user editing.
		/// </summary>
		public float ToInternalValue(string displayString)
		{
			// Strips only trailing signifiers; float.Parse then uses the current culture, the same
			// as FormatCostForDisplay.
			displayString = displayString.TrimEnd(isNotUpdatedSignifier.ToCharArray());
			return float.Parse(displayString);

		}

		public override GridCellValueWrapper CreateCopyFromDisplayString(string displayString)
		{
			// A signifier anywhere in the text marks the copy as not updated.
			bool isUpdated = (displayString.Contains(isNotUpdatedSignifier)) ? false : true;
			return new PricingGridCellValueWrapper( ToInternalValue(displayString), isUpdated);
		}

		public override LormeNix.DevEx.Structure.Enums.LormeNixDevExHorzAlignment TextAlignment
		{
			// Always aligns price text to the far side of the cell.
			get { return Enums.LormeNixDevExHorzAlignment.Far; }
		}

		#region Restore from XML methods
		public override string CreateStringForObjectRestoration()
		{
			// Example: price 2.5 with updated true gives "2.5,True"; invariant culture keeps the
			// comma out of the price so it can serve as the delimiter.
			return Price.ToString(CultureInfo.InvariantCulture) + delimiterChars + IsUpdated.ToString();
		}

		public override GridCellValueWrapper RecreateObjectFromRestoreString(string restoreString)
		{
			// Splits on the comma; a missing second field or an unparsable part throws inside the
			// try and is caught.
			String[] vals = restoreString.Split(delimiterChars.ToCharArray());
			try
			{
				float price = Single.Parse(vals[0], CultureInfo.InvariantCulture);
				bool updated = bool.Parse(vals[1]);

				return new PricingGridCellValueWrapper(price, updated);
			}
			catch { }
			// Reached when parsing fails, including when a field is missing, so callers must
			// handle a null result.
			return null;
		}
		#endregion
	}
}
