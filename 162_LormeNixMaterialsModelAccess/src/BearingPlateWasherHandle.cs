/*
 * Read-only handle for a bearing plate washer. The constructor copies the provider's model values
 * into readonly fields once, and every property just returns its field. There are no setters and
 * no change notifications, so a handle's values stay fixed for its lifetime.
 * CreateConsiderMaterial wraps the handle for a consider list.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class BearingPlateWasherHandle : TypedMaterialHandle<BearingPlateWasher>,
		IBearingPlateWasher
	{
		/// <summary>
		/// Reads TypedMaterial once. Readonly fields can be assigned only here, so this is the only
		/// place where values enter the handle.
		/// </summary>
		internal BearingPlateWasherHandle(ITypedMaterialProvider<BearingPlateWasher> materialProvider)
			: base(materialProvider)
		{
			BearingPlateWasher model = materialProvider.TypedMaterial;

			_manufacturerId = model.ManufacturerId;
			_holeDiameter = model.HoleDiameter;
			_length = model.Length;
			_width = model.Width;
			_thickness = model.Thickness;
			_color = model.Color;
			_capacity = model.Capacity;
			_series = model.Series;
			_weight = model.Weight;
		}

		public override MaterialType MaterialType
		{
			get { return MaterialType.BearingPlateWasher; }
		}

		#region Fields
		private readonly Guid _manufacturerId;
		private readonly Single _holeDiameter;
		private readonly Single _length;
		private readonly Single _width;
		private readonly Single _thickness;
		private readonly String _color;
		private readonly Single _capacity;
		private readonly String _series;
		private readonly Single _weight;
		#endregion Fields

		#region Properties
		public Guid ManufacturerId
		{
			get { return _manufacturerId; }
		}

		public Single HoleDiameter
		{
			get { return _holeDiameter; }
		}

		public Single Length
		{
			get { return _length; }
		}

		public Single Width
		{
			get { return _width; }
		}

		public Single Thickness
		{
			get { return _thickness; }
		}

		public string Color
		{
			get { return _color; }
		}

		public Single Capacity
		{
			get { return _capacity; }
		}

		public string Series
		{
			get { return _series; }
		}

		public Single Weight
		{
			get { return _weight; }
		}

		#endregion Properties

		/// <summary>
		/// Ignores dataHandle and passes only the list id and this handle.
		/// </summary>
		public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
		{
			return new ConsiderMaterialHandle<BearingPlateWasherHandle>(considerListId, this);
		}
	}
}
