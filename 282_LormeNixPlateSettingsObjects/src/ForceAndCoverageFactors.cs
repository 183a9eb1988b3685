/*
 * Carries four float factors (CSI coverage, coverage, grip and metal) as plain read/write
 * properties over private fields, with no checks or conversion; the class is sealed, marked
 * serializable and derives from XmlSerializableBase.
 */
using System;

using LormeNix.EngineeringApp;
using LormeNix.Geometry;


namespace LormeNix.PlateSettings.Objects
{
	[Serializable]
	[LormeNix.Foundation.Utilities.Serialization.PersistentlySerializableAttribute]
	public sealed class ForceAndCoverageFactors :
		LormeNix.Infrastructure.Entity.XmlSerializableBase
	,	IForceAndCoverageFactors
	{
		public float	CSICoverage
		{
			set { _csiCoverage = value; }
			get { return _csiCoverage; }
		}

		public float	Coverage
		{
			set { _coverage = value; }
			get { return _coverage; }
		}

		public float	Grip
		{
			set { _grip = value; }
			get { return _grip; }
		}

		public float	Metal
		{
			set { _metal = value; }
			get { return _metal; }
		}

		/// <summary>
		/// A new instance starts with every factor at 0.
		/// </summary>
		private float _csiCoverage;
		private float _coverage;
		private float _grip;
		private float _metal;
	}
}
