/*
 * Wraps a CinchNut material in a read-only handle. The constructor copies manufacturer id,
 * diameters, capacity, deflection, travel distance, series and weight from the provider's
 * TypedMaterial into readonly fields, and every property has only a getter. Because these fields
 * cannot change after construction, this class never calls OnPropertyChanged.
 */
namespace LormeNix.Materials.ModelAccess
{
	using System;

	using Common;

	using Model;

	/// <summary>
	/// Encapsulates a CinchNut.
	/// </summary>
	public sealed class CinchNutHandle : TypedMaterialHandle<CinchNut>, ModelAccess.Interface.ICinchNut
	{
		/// <inheritdoc />
		public override MaterialType MaterialType
		{
			get
			{
				return MaterialType.CinchNut;
			}
		}

		/// <inheritdoc />
		public Guid ManufacturerId
		{
			get
			{
				return _manufacturerId;
			}
		}
		/// <summary>
		/// Readonly fields can be assigned only in the constructor, so each value stays as it was
		/// first read from the material.
		/// </summary>
		private readonly Guid _manufacturerId;

		/// <inheritdoc />
		public float OutsideDiameter
		{
			get
			{
				return _outsideDiameter;
			}
		}
		private readonly float _outsideDiameter;

		/// <inheritdoc />
		public float InsideDiameter
		{
			get
			{
				return _insideDiameter;
			}
		}
		private readonly float _insideDiameter;

		/// <inheritdoc />
		public float Capacity
		{
			get
			{
				return _capacity;
			}
		}
		private readonly float _capacity;

		/// <inheritdoc />
		public float Deflection
		{
			get
			{
				return _deflection;
			}
		}
		private readonly float _deflection;

		/// <inheritdoc />
		public float TravelDistance
		{
			get
			{
				return _travelDistance;
			}
		}
		private readonly float _travelDistance;

		/// <inheritdoc />
		public string Series
		{
			get
			{
				return _series;
			}
		}
		private readonly string _series;

		/// <inheritdoc />
		public float Weight
		{
			get
			{
				return _weight;
			}
		}
		private readonly float _weight;

		/// <summary>
		/// The base constructor runs before TypedMaterial is read. Each field is then filled once
		/// from it.
		/// </summary>
		internal CinchNutHandle(Model.ITypedMaterialProvider<CinchNut> materialProvider) : base(materialProvider)
		{
			CinchNut theMaterial = materialProvider.TypedMaterial;
			_manufacturerId = theMaterial.ManufacturerId;
			_outsideDiameter = theMaterial.OutsideDiameter;
			_insideDiameter = theMaterial.InsideDiameter;
			_capacity = theMaterial.Capacity;
			_deflection = theMaterial.Deflection;
			_travelDistance = theMaterial.TravelDistance;
			_series = theMaterial.Series;
			_weight = theMaterial.Weight;
		}
		/// <summary>
		/// Passes this handle and considerListId to a new ConsiderMaterialHandle typed on
		/// CinchNutHandle.
		/// </summary>
		public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
		{
			return new ConsiderMaterialHandle<CinchNutHandle>(considerListId, this);
		}
	}
}
