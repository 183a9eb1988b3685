/*
 * Shared base for fastener materials. It forwards the common catalogue fields to SystemMaterial
 * and keeps manufacturer, diameter, length and weight in readonly fields. It reports
 * MaterialType.Fastener for every subclass, while each subclass only names its FastenerType, so
 * the two properties together classify a fastener.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public abstract class Fastener : SystemMaterial
	{

		#region Constructor

		public Fastener( MaterialKey key, string name, string description, string alias
			, ApplicationGroup applicationGroup, bool isObsolete
			, Guid manufacturerId, float diameter, float length, float weight
			)
			: base( key, name, description, alias, applicationGroup, isObsolete )
		{
			_manufacturerId = manufacturerId;
			_diameter = diameter;
			_length = length;
			_weight = weight;
		}

		#endregion

		#region Public Interface

		public override MaterialType MaterialType { get { return MaterialType.Fastener; } }
		/// <summary>
		/// Abstract, so each concrete fastener must state its kind; the subclasses shown return
		/// their own KindId constant.
		/// </summary>
		public abstract FastenerType FastenerType { get; }

		public Guid ManufacturerId { get { return _manufacturerId; } }

		public float Diameter { get { return _diameter; } }

		public float Length { get { return _length; } }

		public float Weight { get { return _weight; } }

		#endregion

		#region Private

		private readonly Guid _manufacturerId;
		private readonly float _diameter;
		private readonly float _length;
		private readonly float _weight;

		#endregion
	}
}
