/*
 * Wraps an insulation material as a read-only snapshot of its provider values, with thickness
 * exposed as depth and length times width exposed as area. Clone copies the values into a new
 * user-defined insulation under a fresh key.
 */
using System;

using LormeNix.Materials.Common;

using Model=LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class InsulationHandle : TypedMaterialHandle<Model.Insulation>, Interface.IHasWidth, Interface.IHasDepth, Interface.IHasLength, Interface.IHasArea, ICloneMaterial
	{
		readonly Guid _manufacturerId;
		readonly float _coverage;
		readonly float _length;
		readonly float _thickness;
		readonly float _weight;
		readonly float _width;

		public override MaterialType MaterialType
		{
			get { return MaterialType.Insulation; }
		}

		public Guid ManufacturerId
		{
			get { return _manufacturerId; }
		}

		public float Coverage
		{
			get { return _coverage; }
		}

		public float Length
		{
			get { return _length; }
		}

		public float Thickness
		{
			get { return _thickness; }
		}

		public float Weight
		{
			get { return _weight; }
		}

		public float Width
		{
			get { return _width; }
		}

		/// <summary>
		/// The area is computed on each read; for example, 48 by 24 gives 1152. Coverage is not
		/// used in this calculation.
		/// </summary>
		float Interface.IHasArea.Area
		{
			get { return _length * _width; }
		}

		/// <summary>
		/// Insulation has no separate depth field, so the thickness answers IHasDepth.
		/// </summary>
		float Interface.IHasDepth.Depth
		{
			get { return _thickness; }
		}

		internal InsulationHandle( Model.ITypedMaterialProvider<Model.Insulation> materialProvider )
			: base( materialProvider )
		{
			Model.Insulation insulation = materialProvider.TypedMaterial;

			_manufacturerId = insulation.ManufacturerId;
			_coverage = insulation.Coverage;
			_length = insulation.Length;
			_thickness = insulation.Thickness;
			_weight = insulation.Weight;
			_width = insulation.Width;
		}

		/// <summary>
		/// Weight is copied into the clone's MassPerArea. ManufacturerId is not carried over, and
		/// shallow has no effect here.
		/// </summary>
		public UserDefinedMaterialHandle Clone( string name, Guid matCatId, bool shallow )
		{
			return
				new UDMInsulationHandle( new MaterialKey( matCatId, Guid.NewGuid() ) )
				{
					OriginalName = name,
					Description = Description,
					Coverage = _coverage,
					Length = _length,
					Thickness = _thickness,
					MassPerArea = _weight,
					Width = _width
				};
		}

		public override ConsiderMaterialHandle CreateConsiderMaterial( Guid considerListId, DataHandle dataHandle )
		{
			return new ConsiderMaterialHandle<InsulationHandle>( considerListId, this );
		}
	}
}
