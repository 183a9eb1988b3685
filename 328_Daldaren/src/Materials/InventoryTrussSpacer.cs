/*
 * Represents a truss spacer inventory material whose only extra datum is its span, taken from a
 * suite stabilizer handle's length after unit conversion. Span has no setter. It is assigned by
 * the handle constructor, by the copy constructor, and by Update, which re-reads the source's
 * suite material. IsSame compares span only after the base comparison succeeds.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;


using Daldaren.Materials;
using Daldaren.Utilities;
using Daldaren.Serialization;
using Daldaren.Materials.Interfaces;

using LormeNix.Materials.ModelAccess;
using Daldaren.SuiteHelpers;
using LormeNix.Settings;

namespace Daldaren.Materials
{
	[Serializable]
	internal class InventoryTrussSpacer : InventoryMaterial, IInventoryTrussSpacer
	{
		public InventoryTrussSpacer(StabilizerHandle mat, Manufacturers manufacturers) : base(mat)
		{
			this.ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
			this.ActualDepth = unitConverter.DistanceFromSuite(mat.Depth);

			// Reads of MaterialType and MaterialCategory on this type come from the fixed
			// overrides below, so these assignments don't change what those properties return.
			this.MaterialType = MaterialType.BottomPlatePacker;
			this.MaterialCategory = MaterialCategory.BottomPlatePacker;

			this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);

			this.span = unitConverter.DistanceFromSuite(mat.Length);
		}

		public InventoryTrussSpacer(InventoryTrussSpacer copy) : base(copy)
		{
			// Copy is built on this constructor; span is read through the public property.
			this.span = copy.Span;
		}

		public override MaterialCategory MaterialCategory
		{
			get
			{
				return MaterialCategory.TrussSpacer;
			}
		}
		public override MaterialType MaterialType
		{
			get
			{
				return MaterialType.TrussSpacer;
			}
		}

		public override void Update(InventoryMaterial src)
		{
			base.Update(src);
			// Takes the span from the suite handle, converted as in the constructor, and
			// throws InvalidCastException if the suite material is not a
			// StabilizerHandle.
			this.span = unitConverter.DistanceFromSuite(((StabilizerHandle)src.SuiteMaterial).Length);
		}

		internal override bool IsSame(InventoryMaterial material)
		{
			// The type test means a different subtype returns false instead of throwing.
			if ((base.IsSame(material) == true) && material is InventoryTrussSpacer)
			{
				InventoryTrussSpacer other = (InventoryTrussSpacer) material;
				// Exact float comparison: spans that differ only by conversion rounding are
				// unequal.
				return (this.Span == other.Span);
			}
			return false;
		}

		internal override InventoryMaterial Copy()
		{
			return new InventoryTrussSpacer(this);
		}

		#region Constructors and Destructors

		private InventoryTrussSpacer(SerializationInfo info, StreamingContext context)
		{
			// The serialization state is handed to SerializeHelper.DataIn; span keeps its default
			// 0 before that call.
			SerializeHelper.DataIn(this, info, context);
		}

		#endregion

		float span;
		public float Span
		{
			get
			{ 
				return this.span;
			}
		}
	}
}
