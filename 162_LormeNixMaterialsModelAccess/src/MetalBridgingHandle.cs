/*
 * Wraps a metal bridging material as a read-only snapshot of the provider's values, taken in the
 * constructor. The byte gauge is also exposed as a float for IHasGauge.
 */
using System;
using LormeNix.Materials.Common;
using Model=LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class MetalBridgingHandle : TypedMaterialHandle<Model.MetalBridging>, Interface.IMetalBridging
	{
		readonly Guid _manufacturerId;
		readonly JoistType _joistType;
		readonly float _width;
		readonly float _length;
		readonly byte _gauge;
		readonly string _joistSpacing;
		readonly string _series;
		readonly float _weight;

		internal MetalBridgingHandle( Model.ITypedMaterialProvider<Model.MetalBridging> materialProvider )
			: base( materialProvider )
		{
			// The provider's material is read once; every field is readonly and fixed from here
			// on.
			Model.MetalBridging MetalBridging = materialProvider.TypedMaterial;

			_manufacturerId = MetalBridging.ManufacturerId;
			_joistType = MetalBridging.JoistType;
			_width = MetalBridging.Width;
			_length = MetalBridging.Length;
			_gauge = MetalBridging.Gauge;
			_joistSpacing = MetalBridging.JoistSpacing;
			_series = MetalBridging.Series;
			_weight = MetalBridging.Weight;
		}

		public override MaterialType MaterialType
		{
			get { return MaterialType.MetalBridging; }
		}

		public Guid ManufacturerId
		{
			get { return _manufacturerId; }
		}

		public JoistType JoistType
		{
			get { return _joistType; }
		}

		public float Width
		{
			get { return _width; }
		}

		public float Length
		{
			get { return _length; }
		}

		public byte Gauge
		{
			get { return _gauge; }
		}

		public string JoistSpacing
		{
			get { return _joistSpacing; }
		}

		public string Series
		{
			get { return _series; }
		}

		public float Weight
		{
			get { return _weight; }
		}

		/// <summary>
		/// The byte widens to float without loss; for example, 18 becomes 18f.
		/// </summary>
		float Interface.IHasGauge.Gauge
		{
			get { return _gauge; }
		}

		/// <summary>
		/// The consider entry carries only the list id and this handle; dataHandle is not
		/// consulted.
		/// </summary>
		public override ConsiderMaterialHandle CreateConsiderMaterial( Guid considerListId, DataHandle dataHandle )
		{
			return new ConsiderMaterialHandle<MetalBridgingHandle>( considerListId, this );
		}
	}
}
