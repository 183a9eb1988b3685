/*
 * Holds a read-only snapshot of an I-shaped engineered wood product, taken from the typed provider
 * at construction. The manufacture depth and width also serve, through explicit interface members,
 * as the plain, nominal and design depth and width. Design data is created lazily from the
 * provider. Clone builds a user-defined handle under a fresh key from these values. The
 * consider-material item reads its values live from the handle on each access.
 */
using System;

using LormeNix.Materials.Common;

using Model=LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class IShapeEWPHandle : TypedMaterialHandle<Model.IShapeEWP>, Interface.IIShapeEWP, ICloneMaterial
	{
		readonly Guid _manufacturerId;
		readonly string _condition;
		readonly float _flangeDepth;
		readonly string _grade;
		readonly float _manufactureDepth;
		readonly float _manufactureWidth;
		readonly string _series;
		readonly string _size;
		readonly string _treatment;
		readonly float _webThickness;
		readonly float _massPerLength;
		/// <summary>
		/// This field is not readonly because the DesignDataCollection getter fills it on first
		/// access.
		/// </summary>
		DesignDataCollection _designDataCollection;
		readonly float _maxLength;

		public override MaterialType MaterialType
		{
			get { return MaterialType.IShapeEWP; }
		}

		public Guid ManufacturerId
		{
			get { return _manufacturerId; }
		}

		public string Condition
		{
			get { return _condition; }
		}

		public float FlangeDepth
		{
			get { return _flangeDepth; }
		}

		public string Grade
		{
			get { return _grade; }
		}

		public float ManufactureDepth
		{
			get { return _manufactureDepth; }
		}

		public float ManufactureWidth
		{
			get { return _manufactureWidth; }
		}

		public string Series
		{
			get { return _series; }
		}

		public string Size
		{
			get { return _size; }
		}

		public string Treatment
		{
			get { return _treatment; }
		}

		public float WebThickness
		{
			get { return _webThickness; }
		}

		public float MassPerLength
		{
			get { return _massPerLength; }
		}

		public DesignDataCollection DesignDataCollection
		{
			get
			{
				if ( _designDataCollection == null )
				{
					// The collection is built on the first request and reused afterwards. The cast
					// throws InvalidCastException if the provider is not an
					// IDesignMaterialProvider.
					_designDataCollection = new DesignDataCollection( (Model.IDesignMaterialProvider) Provider );
				}

				return _designDataCollection;
			}
		}

		public float MaxLength
		{
			get { return _maxLength; }
		}

		/// <summary>
		/// The six explicit members below all map onto the two manufacture values. For example, a
		/// ManufactureDepth of 9.5 is also reported as Depth, NominalDepth and DesignDepth of 9.5.
		/// </summary>
		float Interface.IHasDepth.Depth
		{
			get { return _manufactureDepth; }
		}

		float Interface.IHasWidth.Width
		{
			get { return _manufactureWidth; }
		}

		float Interface.IHasNominals.NominalDepth
		{
			get { return _manufactureDepth; }
		}

		float Interface.IHasNominals.NominalWidth
		{
			get { return _manufactureWidth; }
		}

		float Interface.IHasDesignDimensions.DesignDepth
		{
			get { return _manufactureDepth; }
		}

		float Interface.IHasDesignDimensions.DesignWidth
		{
			get { return _manufactureWidth; }
		}

		internal IShapeEWPHandle( Model.ITypedMaterialProvider<Model.IShapeEWP> materialProvider )
			: base( materialProvider )
		{
			Model.IShapeEWP iShapeEWP = materialProvider.TypedMaterial;

			_manufacturerId = iShapeEWP.ManufacturerId;
			_condition = iShapeEWP.Condition;
			_flangeDepth = iShapeEWP.FlangeDepth;
			_grade = iShapeEWP.Grade;
			_manufactureDepth = iShapeEWP.ManufactureDepth;
			_manufactureWidth = iShapeEWP.ManufactureWidth;
			_series = iShapeEWP.Series;
			_size = iShapeEWP.Size;
			_treatment = iShapeEWP.Treatment;
			_webThickness = iShapeEWP.WebThickness;
			_massPerLength = iShapeEWP.MassPerLength;
			_maxLength = iShapeEWP.MaxLength;
		}

		/// <summary>
		/// The new key pairs matCatId with a freshly generated Guid, so each call yields a distinct
		/// material. A shallow clone passes null design data. A deep clone passes this handle's
		/// collection, which forces its lazy creation. The name comes from the argument, while
		/// Description and the dimensions come from this handle.
		/// </summary>
		public UserDefinedMaterialHandle Clone( string name, Guid matCatId, bool shallow )
		{
			return
				new UDMIShapeEWPHandle( new MaterialKey( matCatId, Guid.NewGuid() ), shallow ? null : DesignDataCollection )
				{
					OriginalName = name,
					Description = Description,
					Condition = _condition,
					Grade = _grade,
					FlangeDepth = _flangeDepth,
					ManufactureDepth = _manufactureDepth,
					ManufactureWidth = _manufactureWidth,
					Series = _series,
					Size = _size,
					Treatment = _treatment,
					WebThickness = _webThickness,
					MassPerLength = _massPerLength,
					MaxLength = _maxLength
				};
		}

		public override ConsiderMaterialHandle CreateConsiderMaterial( Guid considerListId, DataHandle dataHandle )
		{
			return new ConsiderMaterialItem( considerListId, this );
		}

		#region Inner Class

		/// <summary>
		/// Unlike the hybrid item, this item stores no values; every getter reads the current
		/// handle through ThisMaterial.
		/// </summary>
		private class ConsiderMaterialItem : ConsiderMaterialHandle<IShapeEWPHandle>
		{
			public override float? ActualWidth
			{
				get { return ThisMaterial.ManufactureWidth; }
			}

			public override float? ActualDepth
			{
				get { return ThisMaterial.ManufactureDepth; }
			}

			public override string Grade
			{
				get { return ThisMaterial.Grade; }
			}

			public override string Condition
			{
				get { return ThisMaterial.Condition; }
			}

			public override string Treatment
			{
				get { return ThisMaterial.Treatment; }
			}

			public override float? MaxLength
			{
				get { return ThisMaterial.MaxLength; }
			}

			private IShapeEWPHandle ThisMaterial
			{
				// The cast holds because the constructor only accepts an IShapeEWPHandle as the
				// material.
				get { return (IShapeEWPHandle) Material; }
			}

			public ConsiderMaterialItem( Guid considerListId, IShapeEWPHandle materialHandle )
				: base( considerListId, materialHandle )
			{
			}
		}

		#endregion
	}
}
