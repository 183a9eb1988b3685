/*
 * Yields true when every bound value equals the first one, and false instead when InvertResult is
 * set.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	public sealed class EqualsMultiConverter : OneWayToTargetMultiValueConverter
	{
		private bool _invertResult;

		public bool InvertResult
		{
			get { return _invertResult; }
			set { _invertResult = value; }
		}

		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == null || values.Length == 0) return DependencyProperty.UnsetValue;

			// Zero values give UnsetValue, but a single value counts as all equal and gives
			// !InvertResult.
			if (values.Length > 1)
			{
				object tempObj = values.First();

				foreach (var value in values.Skip(1))
				{
					// Each later value is compared against the first value's Equals, and the first
					// mismatch ends the loop.
					if (!tempObj.Equals(value)) return _invertResult;
				}
			}

			return !_invertResult;
		}
	}
}
