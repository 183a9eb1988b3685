/*
 * Wraps a BottomPlatePacker material in a handle whose editable values (manufacturer id, length,
 * thickness, width) are copied from the provider's TypedMaterial when the handle is built. Each
 * setter returns early when the new value equals the stored one. Otherwise it stores the value and
 * calls OnPropertyChanged with the property's name, so a notification always marks a real change
 * to the handle's own fields.
 */
namespace LormeNix.Materials.ModelAccess
{
	using System;

	using Common;

	using Model;

	/// <summary>
	/// Encapsulates a BottomPlatePacker.
	/// </summary>
	public sealed class BottomPlatePackerHandle : TypedMaterialHandle<BottomPlatePacker>, ModelAccess.Interface.IBottomPlatePacker
	{
		/// <inheritdoc />
		public override MaterialType MaterialType
		{
			get
			{
				return MaterialType.BottomPlatePacker;
			}
		}

		/// <inheritdoc />
		public Guid ManufacturerId
		{
			get
			{
				return _manufacturerId;
			}
			set
			{
				if (value == _manufacturerId)
				{
					return;
				}
				_manufacturerId = value;
				OnPropertyChanged("ManufacturerId");
			}
		}
		private Guid _manufacturerId;

		/// <inheritdoc />
		public float Length
		{
			get
			{
				return _length;
			}
			set
			{
				// Floats are compared exactly. Setting Length to 2.5 while it holds 2.5 returns
				// here with no notification, while 2.51 is stored and notified.
				if (value == _length)
				{
					return;
				}
				_length = value;
				OnPropertyChanged("Length");
			}
		}
		private float _length;

		/// <inheritdoc />
		public float Thickness
		{
			get
			{
				return _thickness;
			}
			set
			{
				if (value == _thickness)
				{
					return;
				}
				_thickness = value;
				OnPropertyChanged("Thickness");
			}
		}
		private float _thickness;

		/// <inheritdoc />
		public float Width
		{
			get
			{
				return _width;
			}
			set
			{
				if (value == _width)
				{
					return;
				}
				_width = value;
				OnPropertyChanged("Width");
			}
		}
		private float _width;

		/// <summary>
		/// The base constructor runs first. Then TypedMaterial is read once and the fields are
		/// seeded directly, bypassing the setters, so building a handle raises no notifications.
		/// </summary>
		internal BottomPlatePackerHandle(Model.ITypedMaterialProvider<BottomPlatePacker> materialProvider) : base(materialProvider)
		{
			BottomPlatePacker theMaterial = materialProvider.TypedMaterial;
			_manufacturerId = theMaterial.ManufacturerId;
			_length = theMaterial.Length;
			_thickness = theMaterial.Thickness;
			_width = theMaterial.Width;
		}
		public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
		{
			return new ConsiderMaterialHandle<BottomPlatePackerHandle>(considerListId, this);
		}
	}
}
