/*
 * Serializable pair of an integer value and its display text.
 */
#region Using Directives

using System;

#endregion

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	[Serializable]
	public struct EnumMapping
	{
		private readonly int _value;
		private readonly string _displayString;

		public EnumMapping(int value, string displayString)
		{
			if (displayString == null)
			{
				throw new ArgumentNullException("displayString");
			}

			_value = value;
			_displayString = displayString;
		}

		public int Value
		{
			get { return _value; }
		}

		public string DisplayString
		{
			// default(EnumMapping) skips the constructor and leaves the string null, so empty is
			// returned instead.
			get { return _displayString ?? string.Empty; }
		}
	}
}
