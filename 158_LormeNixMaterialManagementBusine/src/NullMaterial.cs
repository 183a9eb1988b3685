/*
 * A placeholder material named "None", with a fixed id and an empty category id. All its
 * dimensions are zero, its condition is empty and its parent list is null, so code that expects a
 * member material can hold it without special cases.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;


namespace LormeNix.MaterialManagement.BusinessEntities
{
	[Serializable]
	public class NullMaterial : Material, IMemberMaterial, IHasWidth, IHasDepth, IHasNominals, IHasManufactureDimensions, IHasDesignDimensions
	{
		public NullMaterial()
			: base(new Guid("6938B0F3-E305-4262-BBB6-75183918E71E"), System.Guid.Empty, "None", "None", string.Empty, string.Empty, null, null, false, false, false, null)
		{
		}

		public override MaterialClassType MaterialClassType
		{
			// Reports -1 cast to MaterialClassType as its class type.
			get { return (MaterialClassType)(-1); }
		}

		public IList<IMaterial> ParentMaterials
		{
			// Callers get null, not an empty list, so they must check before iterating.
			get { return null; }
		}

		public IMaterial BaseMaterial()
		{
			// The material is its own base material.
			return this;
		}

		public float Width
		{
			get { return 0f; }
		}

		public float Depth
		{
			get { return 0f; }
		}

		public float NominalWidth
		{
			get { return 0f; }
		}

		public float NominalDepth
		{
			get { return 0f; }
		}

		public float DesignWidth
		{
			get { return 0f; }
		}

		public float DesignDepth
		{
			get { return 0f; }
		}

		public float ManufactureWidth
		{
			get { return 0f; }
		}

		public float ManufactureDepth
		{
			get { return 0f; }
		}

		public string Condition
		{
			get { return string.Empty; }
		}
	}
}
