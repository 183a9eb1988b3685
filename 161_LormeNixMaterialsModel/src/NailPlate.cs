/*
 * Holds a nail plate as a sealed, immutable record: the catalogue fields go to SystemMaterial, and
 * manufacturer, gauge, width, length and hole count are kept in readonly fields.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public sealed class NailPlate : SystemMaterial
	{
		#region Constructor
		
		public NailPlate( MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup
			, bool isObsolete, Guid manufacturerId, float gauge, float width, float length, int numberofHoles)
			: base( key, name, description, alias, applicationGroup, isObsolete )
		{
			_manufacturerId = manufacturerId;
			_gauge = gauge;
			_width = width;
			_length = length;
			// The parameter is spelled numberofHoles but feeds _numberOfHoles and NumberOfHoles,
			// so callers using named arguments must use the parameter's spelling.
			_numberOfHoles = numberofHoles;
		}
		#endregion

		public override MaterialType MaterialType { get { return MaterialType.NailPlate; } }

		public Guid ManufacturerId { get { return _manufacturerId; } }

		public float Gauge { get { return _gauge; } }

		public float Width { get { return _width; } }

		public float Length { get { return _length; } }

		/// <summary>
		/// The hole count is an int stored as given; no hole positions are kept.
		/// </summary>
		public int NumberOfHoles { get { return _numberOfHoles; } }
		#region private

		private readonly Guid _manufacturerId;
		private readonly float _gauge;
		private readonly float _width;
		private readonly float _length;
		private readonly int _numberOfHoles;
		#endregion
	}
}
