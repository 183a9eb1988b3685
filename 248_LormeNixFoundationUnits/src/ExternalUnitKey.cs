/*
 * Mutable pair of measurement type and unit name, stored by ExternalUnitsExtensions as its forward
 * lookup value. Name is never null: it starts empty, the setter maps null to empty, and the
 * constructor throws on null.
 */
using System;

namespace LormeNix.Foundation.Units
{
	public sealed class ExternalUnitKey
	{
		private MeasurementType _measurementType;
		private string _name = string.Empty;

		public ExternalUnitKey()
		{
		}

		public ExternalUnitKey(MeasurementType measurementType, string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			_measurementType = measurementType;
			_name = name;
		}

		public MeasurementType MeasurementType
		{
			get { return _measurementType; }
			set { _measurementType = value; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value ?? string.Empty; }
		}
	}
}
