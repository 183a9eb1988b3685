/*
 * Holds an eliminator's length, thickness, web length and lip length alongside the shared material
 * data. The handle constructor converts every distance from suite units. The copy constructor
 * reuses Update, and IsSame compares the four lengths within Units.ToleranceDistance.
 */
using System;
using System.Runtime.Serialization;

using Daldaren.Records;
using Daldaren.Shared;

namespace Daldaren.Materials
{

	#region Moved from Daldaren.Materials.dll
	[Serializable]
	class InventoryEliminator : InventoryMaterial, IInventoryEliminator
	{
		private float length;
		private float thickness;
		private float webLength;
		private float lipLength;

		/// <summary>
		/// base(material) copies the shared data, and Update then runs base.Update again before
		/// copying the four eliminator lengths.
		/// </summary>
		public InventoryEliminator(InventoryEliminator material)
			: base(material)
		{
			Update(material);
		}

		public InventoryEliminator(LormeNix.Materials.ModelAccess.EliminatorHandle mat, Manufacturers manufacturers)
			: base(mat)
		{
			length = unitConverter.DistanceFromSuite(mat.Length);
			thickness = unitConverter.DistanceFromSuite(mat.Thickness);
			webLength = unitConverter.DistanceFromSuite(mat.WebLength);
			lipLength = unitConverter.DistanceFromSuite(mat.LipLength);			// indent length

			ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
			ActualDepth = unitConverter.DistanceFromSuite(mat.Depth);

			MaterialType = Daldaren.Materials.MaterialType.Eliminator;
			MaterialCategory = Daldaren.Materials.MaterialCategory.Eliminator;
			Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
		}


		private InventoryEliminator(SerializationInfo info, StreamingContext context)
		{
			Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
		}

		public override MaterialCategory MaterialCategory
		{
			get { return MaterialCategory.Eliminator; }
		}

		public override MaterialType MaterialType
		{
			get { return Daldaren.Materials.MaterialType.Eliminator; }
		}

		/// <summary>
		/// A src of another material type still updates the base fields, while the four lengths
		/// keep their current values.
		/// </summary>
		public override void Update(InventoryMaterial src)
		{
			base.Update(src);

			InventoryEliminator mat = src as InventoryEliminator;
			if (mat != null)
			{
				length = mat.length;
				thickness = mat.thickness;
				webLength = mat.webLength;
				lipLength = mat.lipLength;
			}

		}//end-Update

		/// <summary>
		/// Returns false for null or a non-eliminator without calling base.IsSame, so it never
		/// throws on a mismatched type.
		/// </summary>
		internal override bool IsSame(InventoryMaterial src)
		{
			var mat = src as InventoryEliminator;
			if (mat == null)
				return false;

			if (!base.IsSame(mat))
				return false;

			return (
				length.IsEqual(mat.length, Units.ToleranceDistance) &&
				thickness.IsEqual(mat.thickness, Units.ToleranceDistance) &&
				webLength.IsEqual(mat.webLength, Units.ToleranceDistance) &&
				lipLength.IsEqual(mat.lipLength, Units.ToleranceDistance)
				);
		}//end-IsSame

		//derived from current material object
		internal override InventoryMaterial Copy()
		{
			return new InventoryEliminator(this);
		}//end-Copy

		/// <summary>
		/// These getters have no setters, so the four lengths change only through a constructor or
		/// Update.
		/// </summary>
		public float Length { get { return length; } }

		public float Thickness { get { return thickness; } }

		public float WebLength { get { return webLength; } }

		public float LipLength { get { return lipLength; } }

	}// end-InventoryEliminator
	#endregion
}
