/*
 * Wraps a CapAndPost material in a handle with editable values grouped by part: overall series,
 * weight, column type, factored resistance and height range, then shape, height, colour and
 * dimensions for the tube, collar, shaft, base and top. The constructor copies every value from
 * the provider's TypedMaterial into a private field, and afterwards the getters read only those
 * fields. Each setter compares the incoming value with its field and returns on a match. Otherwise
 * it stores the value and calls OnPropertyChanged with the property's name, so a notification
 * always means the stored value really changed. CreateConsiderMaterial hands this handle on to a
 * ConsiderMaterialHandle for a given consider list.
 */
namespace LormeNix.Materials.ModelAccess
{
	using System;

	using Common;

	using Model;

	/// <summary>
	/// Encapsulates a CapAndPost.
	/// </summary>
	public sealed class CapAndPostHandle : TypedMaterialHandle<CapAndPost>, ModelAccess.Interface.ICapAndPost
	{
		/// <inheritdoc />
		public override MaterialType MaterialType
		{
			// Fixed by the class, not read from the wrapped data, so every CapAndPostHandle
			// reports CapAndPost.
			get
			{
				return MaterialType.CapAndPost;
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
				// Guid equality compares the whole value, so assigning a separate Guid equal to
				// the current id returns early without notifying.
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
		public string Series
		{
			get
			{
				return _series;
			}
			set
			{
				// String == compares contents, not references. Assigning an equal string, or null
				// while the field is already null, returns early. A change of letter case alone
				// counts as different and notifies.
				if (value == _series)
				{
					return;
				}
				_series = value;
				OnPropertyChanged("Series");
			}
		}
		private string _series;

		/// <inheritdoc />
		public float Weight
		{
			get
			{
				return _weight;
			}
			set
			{
				// Exact float comparison: with Weight at 12.5, assigning 12.5 does nothing, while
				// 12.50001 is stored and "Weight" is notified.
				if (value == _weight)
				{
					return;
				}
				_weight = value;
				OnPropertyChanged("Weight");
			}
		}
		private float _weight;
		/// <inheritdoc />
		public int ColumnType
		{
			get
			{
				return _columnType;
			}
			set
			{
				// ColumnType is a plain int with no range check here. Any value that differs from
				// the field, including negatives, is stored and notified.
				if (value == _columnType)
				{
					return;
				}
				_columnType = value;
				OnPropertyChanged("ColumnType");
			}
		}
		private int _columnType;

		/// <inheritdoc />
		public float LSDColumnFactoredResistance
		{
			get
			{
				return _lsdColumnFactoredResistance;
			}
			set
			{
				// A NaN never equals anything under float ==. Assigning NaN therefore stores and
				// notifies on every call, even when the field already holds NaN.
				if (value == _lsdColumnFactoredResistance)
				{
					return;
				}
				_lsdColumnFactoredResistance = value;
				// The string passed must match the property name exactly, LSD capitals included.
				// The compiler does not check it.
				OnPropertyChanged("LSDColumnFactoredResistance");
			}
		}
		private float _lsdColumnFactoredResistance;

		/// <inheritdoc />
		public float AssemblyMinHeight
		{
			get
			{
				return _assemblyMinHeight;
			}
			set
			{
				// AssemblyMinHeight and AssemblyMaxHeight are set independently, and nothing in
				// this class keeps the minimum at or below the maximum.
				if (value == _assemblyMinHeight)
				{
					return;
				}
				_assemblyMinHeight = value;
				OnPropertyChanged("AssemblyMinHeight");
			}
		}
		private float _assemblyMinHeight;

		/// <inheritdoc />
		public float AssemblyMaxHeight
		{
			get
			{
				return _assemblyMaxHeight;
			}
			set
			{
				if (value == _assemblyMaxHeight)
				{
					return;
				}
				_assemblyMaxHeight = value;
				OnPropertyChanged("AssemblyMaxHeight");
			}
		}
		private float _assemblyMaxHeight;

		/// <inheritdoc />
		public string TubeShape
		{
			get
			{
				return _tubeShape;
			}
			set
			{
				// Shapes and colours are free strings, stored as given with no check against any
				// list of allowed values.
				if (value == _tubeShape)
				{
					return;
				}
				_tubeShape = value;
				OnPropertyChanged("TubeShape");
			}
		}
		private string _tubeShape;

		/// <inheritdoc />
		public float TubeHeight
		{
			get
			{
				return _tubeHeight;
			}
			set
			{
				if (value == _tubeHeight)
				{
					return;
				}
				_tubeHeight = value;
				OnPropertyChanged("TubeHeight");
			}
		}
		private float _tubeHeight;

		/// <inheritdoc />
		public string TubeColor
		{
			get
			{
				return _tubeColor;
			}
			set
			{
				if (value == _tubeColor)
				{
					return;
				}
				_tubeColor = value;
				OnPropertyChanged("TubeColor");
			}
		}
		private string _tubeColor;

		/// <inheritdoc />
		public float TubeDim1
		{
			get
			{
				return _tubeDim1;
			}
			set
			{
				// The three tube dimensions are separate fields. Zero or negative values are
				// stored like any other float.
				if (value == _tubeDim1)
				{
					return;
				}
				_tubeDim1 = value;
				OnPropertyChanged("TubeDim1");
			}
		}
		private float _tubeDim1;

		/// <inheritdoc />
		public float TubeDim2
		{
			get
			{
				return _tubeDim2;
			}
			set
			{
				if (value == _tubeDim2)
				{
					return;
				}
				_tubeDim2 = value;
				OnPropertyChanged("TubeDim2");
			}
		}
		private float _tubeDim2;

		/// <inheritdoc />
		public float TubeDim3
		{
			get
			{
				return _tubeDim3;
			}
			set
			{
				if (value == _tubeDim3)
				{
					return;
				}
				_tubeDim3 = value;
				OnPropertyChanged("TubeDim3");
			}
		}
		private float _tubeDim3;

		/// <inheritdoc />
		public string CollarShape
		{
			get
			{
				return _collarShape;
			}
			set
			{
				if (value == _collarShape)
				{
					return;
				}
				_collarShape = value;
				OnPropertyChanged("CollarShape");
			}
		}
		private string _collarShape;

		/// <inheritdoc />
		public float CollarHeight
		{
			get
			{
				return _collarHeight;
			}
			set
			{
				if (value == _collarHeight)
				{
					return;
				}
				_collarHeight = value;
				OnPropertyChanged("CollarHeight");
			}
		}
		private float _collarHeight;

		/// <inheritdoc />
		public string CollarColor
		{
			get
			{
				return _collarColor;
			}
			set
			{
				if (value == _collarColor)
				{
					return;
				}
				_collarColor = value;
				OnPropertyChanged("CollarColor");
			}
		}
		private string _collarColor;

		/// <inheritdoc />
		public float CollarDim1
		{
			get
			{
				return _collarDim1;
			}
			set
			{
				if (value == _collarDim1)
				{
					return;
				}
				_collarDim1 = value;
				OnPropertyChanged("CollarDim1");
			}
		}
		private float _collarDim1;

		/// <inheritdoc />
		public float ShaftDim1
		{
			get
			{
				return _shaftDim1;
			}
			set
			{
				// The shaft group has a dimension, a shape and a colour but no height field,
				// unlike the tube, collar, base and top.
				if (value == _shaftDim1)
				{
					return;
				}
				_shaftDim1 = value;
				OnPropertyChanged("ShaftDim1");
			}
		}
		private float _shaftDim1;

		/// <inheritdoc />
		public string ShaftShape
		{
			get
			{
				return _shaftShape;
			}
			set
			{
				if (value == _shaftShape)
				{
					return;
				}
				_shaftShape = value;
				OnPropertyChanged("ShaftShape");
			}
		}
		private string _shaftShape;

		/// <inheritdoc />
		public string ShaftColor
		{
			get
			{
				return _shaftColor;
			}
			set
			{
				if (value == _shaftColor)
				{
					return;
				}
				_shaftColor = value;
				OnPropertyChanged("ShaftColor");
			}
		}
		private string _shaftColor;

		/// <inheritdoc />
		public string BaseShape
		{
			get
			{
				return _baseShape;
			}
			set
			{
				if (value == _baseShape)
				{
					return;
				}
				_baseShape = value;
				OnPropertyChanged("BaseShape");
			}
		}
		private string _baseShape;

		/// <inheritdoc />
		public float BaseHeight
		{
			get
			{
				return _baseHeight;
			}
			set
			{
				// Same early-return rule as the other floats: only a value differing under ==
				// reaches the assignment and the "BaseHeight" notification.
				if (value == _baseHeight)
				{
					return;
				}
				_baseHeight = value;
				OnPropertyChanged("BaseHeight");
			}
		}
		private float _baseHeight;

		/// <inheritdoc />
		public string BaseColor
		{
			get
			{
				return _baseColor;
			}
			set
			{
				if (value == _baseColor)
				{
					return;
				}
				_baseColor = value;
				OnPropertyChanged("BaseColor");
			}
		}
		private string _baseColor;

		/// <inheritdoc />
		public float BaseDim1
		{
			get
			{
				return _baseDim1;
			}
			set
			{
				if (value == _baseDim1)
				{
					return;
				}
				_baseDim1 = value;
				OnPropertyChanged("BaseDim1");
			}
		}
		private float _baseDim1;

		/// <inheritdoc />
		public float BaseDim2
		{
			get
			{
				return _baseDim2;
			}
			set
			{
				if (value == _baseDim2)
				{
					return;
				}
				_baseDim2 = value;
				OnPropertyChanged("BaseDim2");
			}
		}
		private float _baseDim2;

		/// <inheritdoc />
		public string TopShape
		{
			get
			{
				return _topShape;
			}
			set
			{
				if (value == _topShape)
				{
					return;
				}
				_topShape = value;
				OnPropertyChanged("TopShape");
			}
		}
		private string _topShape;

		/// <inheritdoc />
		public float TopHeight
		{
			get
			{
				return _topHeight;
			}
			set
			{
				if (value == _topHeight)
				{
					return;
				}
				_topHeight = value;
				OnPropertyChanged("TopHeight");
			}
		}
		private float _topHeight;

		/// <inheritdoc />
		public string TopColor
		{
			get
			{
				return _topColor;
			}
			set
			{
				if (value == _topColor)
				{
					return;
				}
				_topColor = value;
				OnPropertyChanged("TopColor");
			}
		}
		private string _topColor;

		/// <inheritdoc />
		public float TopDim1
		{
			get
			{
				return _topDim1;
			}
			set
			{
				if (value == _topDim1)
				{
					return;
				}
				_topDim1 = value;
				OnPropertyChanged("TopDim1");
			}
		}
		private float _topDim1;

		/// <inheritdoc />
		public float TopDim2
		{
			get
			{
				return _topDim2;
			}
			set
			{
				if (value == _topDim2)
				{
					return;
				}
				_topDim2 = value;
				OnPropertyChanged("TopDim2");
			}
		}
		private float _topDim2;

		/// <inheritdoc />
		public float TopDim3
		{
			get
			{
				return _topDim3;
			}
			set
			{
				if (value == _topDim3)
				{
					return;
				}
				_topDim3 = value;
				OnPropertyChanged("TopDim3");
			}
		}
		private float _topDim3;

		internal CapAndPostHandle(Model.ITypedMaterialProvider<CapAndPost> materialProvider) : base(materialProvider)
		{
			// Each following line copies one model value straight into its field. The order does
			// not matter, because no field is derived from another.
			CapAndPost theMaterial = materialProvider.TypedMaterial;
			_manufacturerId = theMaterial.ManufacturerId;
			// A null string in the model is copied as null, and the getter returns it unchanged.
			_series = theMaterial.Series;
			_weight = theMaterial.Weight;
			_columnType = theMaterial.ColumnType;
			_lsdColumnFactoredResistance = theMaterial.LSDColumnFactoredResistance;
			_assemblyMinHeight = theMaterial.AssemblyMinHeight;
			_assemblyMaxHeight = theMaterial.AssemblyMaxHeight;
			_tubeShape = theMaterial.TubeShape;
			_tubeHeight = theMaterial.TubeHeight;
			_tubeColor = theMaterial.TubeColor;
			_tubeDim1 = theMaterial.TubeDim1;
			_tubeDim2 = theMaterial.TubeDim2;
			_tubeDim3 = theMaterial.TubeDim3;
			_collarShape = theMaterial.CollarShape;
			_collarHeight = theMaterial.CollarHeight;
			_collarColor = theMaterial.CollarColor;
			_collarDim1 = theMaterial.CollarDim1;
			_shaftDim1 = theMaterial.ShaftDim1;
			_shaftShape = theMaterial.ShaftShape;
			_shaftColor = theMaterial.ShaftColor;
			_baseShape = theMaterial.BaseShape;
			_baseHeight = theMaterial.BaseHeight;
			_baseColor = theMaterial.BaseColor;
			_baseDim1 = theMaterial.BaseDim1;
			_baseDim2 = theMaterial.BaseDim2;
			_topShape = theMaterial.TopShape;
			_topHeight = theMaterial.TopHeight;
			_topColor = theMaterial.TopColor;
			_topDim1 = theMaterial.TopDim1;
			_topDim2 = theMaterial.TopDim2;
			_topDim3 = theMaterial.TopDim3;
		}
		/// <summary>
		/// Passes this handle itself, with considerListId, to a new ConsiderMaterialHandle typed on
		/// CapAndPostHandle.
		/// </summary>
		public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
		{
			return new ConsiderMaterialHandle<CapAndPostHandle>(considerListId, this);
		}
	}
}
