/*
 * Represents a bottom plate packer material, which adds a thickness to the base inventory
 * material. It can be built from explicit values, from a suite handle with Width, Length and
 * Thickness converted to program units, by copying or by deserialization. Update re-reads the
 * thickness from the source's suite handle. IsSame extends the base comparison with an exact
 * thickness check.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
	[System.Serializable]
	internal class InventoryBottomPlatePacker : InventoryMaterial, IInventoryBottomPlatePacker
	{
		const byte _version = 0;
		/// <summary>
		/// Stays float.MinValue until a constructor or Update assigns a value.
		/// </summary>
		private float actualThickness = float.MinValue;

		public override MaterialCategory MaterialCategory
		{
			get { return MaterialCategory.BottomPlatePacker; }
		}

		public override MaterialType MaterialType
		{
			get { return MaterialType.BottomPlatePacker; }
		}

		public float ActualThickness
		{
			get { return actualThickness; }
			set
			{
				// Modified() runs before the value is stored, on every set, even when the new
				// value equals the old one.
				Modified();
				actualThickness = value;
			}
		}

		private InventoryBottomPlatePacker(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public InventoryBottomPlatePacker(System.Guid id, string name, float actualWidth, float actualDepth, float actualThickness, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm)
			: base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
		{
			// Assigned to the field directly, so the explicit-value constructor does not call
			// Modified().
			this.actualThickness = actualThickness;
		}

		/// <summary>
		/// Thickness is taken from the source's suite handle and converted to program units, as
		/// the handle constructor below does.
		/// </summary>
		public override void Update(InventoryMaterial src)
		{
			base.Update(src);

			var srcBottomPlatePacker = (LormeNix.Materials.ModelAccess.BottomPlatePackerHandle)src.SuiteMaterial;
			// src.SuiteMaterial must be a BottomPlatePackerHandle or the cast throws
			// InvalidCastException; the field is written directly, so Update does not call
			// Modified() for the thickness.
			actualThickness = unitConverter.DistanceFromSuite(srcBottomPlatePacker.Thickness);
			var srcInventoryBottomPlatePacker = (InventoryBottomPlatePacker)src;
		}

		public InventoryBottomPlatePacker(InventoryBottomPlatePacker mat)
			: base(mat)
		{
			// Goes through the property, so copying triggers Modified(), unlike the explicit-value
			// constructor.
			this.ActualThickness = mat.ActualThickness;
		}

		public InventoryBottomPlatePacker(LormeNix.Materials.ModelAccess.BottomPlatePackerHandle mat, Manufacturers manufacturers)
			: base(mat)
		{
			// The handle's Width feeds ActualWidth and its Length feeds ActualDepth.
			ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
			ActualDepth = unitConverter.DistanceFromSuite(mat.Length);
			ActualThickness = unitConverter.DistanceFromSuite(mat.Thickness);
			this.MaterialType = MaterialType.BottomPlatePacker;
			this.MaterialCategory = MaterialCategory.BottomPlatePacker;
			this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
		}

		internal override bool IsSame(InventoryMaterial material)
		{
			if (!base.IsSame(material))
			{
				return false;
			}
			var bottomPlatePacker = (InventoryBottomPlatePacker)material;
			// Exact float equality, checked only after the base comparison passes.
			return (actualThickness == bottomPlatePacker.ActualThickness);
		}

		internal override InventoryMaterial Copy()
		{
			return new InventoryBottomPlatePacker(this);
		}
	}
}
