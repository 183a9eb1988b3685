/*
 * Wraps a ConcreteAndMasonry material in a handle with editable values: manufacturer id, connector
 * group and group name, container quantity, and the depth, diameter, embedment length, gauge,
 * height, length, seat length, thickness, width, series and weight. The constructor copies each
 * value once from the provider's TypedMaterial straight into its field, so construction raises no
 * notifications. Each setter returns early when the new value equals the field. Otherwise it
 * stores the value and calls OnPropertyChanged with the property's name. CreateConsiderMaterial
 * passes this handle to a ConsiderMaterialHandle for a consider list.
 */
namespace LormeNix.Materials.ModelAccess
{
	using System;

	using Common;

	using Model;

	/// <summary>
	/// Encapsulates a ConcreteAndMasonry.
	/// </summary>
	public sealed class ConcreteAndMasonryHandle : TypedMaterialHandle<ConcreteAndMasonry>, ModelAccess.Interface.IConcreteAndMasonry
	{
		/// <inheritdoc />
		public override MaterialType MaterialType
		{
			get
			{
				// Fixed by the class: every ConcreteAndMasonryHandle reports ConcreteAndMasonry
				// whatever its data holds.
				return MaterialType.ConcreteAndMasonry;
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
		public ConcreteAndMasonryGroupType ConnectorGroup
		{
			get
			{
				return _connectorGroup;
			}
			set
			{
				// Enum values compare by their underlying number. A cast number outside the
				// defined ConcreteAndMasonryGroupType members is still stored and notified when it
				// differs.
				if (value == _connectorGroup)
				{
					return;
				}
				_connectorGroup = value;
				OnPropertyChanged("ConnectorGroup");
			}
		}
		private ConcreteAndMasonryGroupType _connectorGroup;

		/// <inheritdoc />
		public string ConnectorGroupName
		{
			get
			{
				return _connectorGroupName;
			}
			set
			{
				// Group name and group enum are stored separately, and neither setter updates the
				// other.
				if (value == _connectorGroupName)
				{
					return;
				}
				_connectorGroupName = value;
				OnPropertyChanged("ConnectorGroupName");
			}
		}
		private string _connectorGroupName;

		/// <inheritdoc />
		public int ContainerQuantity
		{
			get
			{
				return _containerQuantity;
			}
			set
			{
				// Any int that differs is accepted, including zero and negatives.
				if (value == _containerQuantity)
				{
					return;
				}
				_containerQuantity = value;
				OnPropertyChanged("ContainerQuantity");
			}
		}
		private int _containerQuantity;

		/// <inheritdoc />
		public float Depth
		{
			get
			{
				return _depth;
			}
			set
			{
				if (value == _depth)
				{
					return;
				}
				_depth = value;
				OnPropertyChanged("Depth");
			}
		}
		private float _depth;

		/// <inheritdoc />
		public float Diameter
		{
			get
			{
				return _diameter;
			}
			set
			{
				if (value == _diameter)
				{
					return;
				}
				_diameter = value;
				OnPropertyChanged("Diameter");
			}
		}
		private float _diameter;

		/// <inheritdoc />
		public float EmbedmentLength
		{
			get
			{
				return _embedmentLength;
			}
			set
			{
				// EmbedmentLength, Length and SeatLength are three independent fields. Setting one
				// leaves the others untouched, and no ordering between them is enforced.
				if (value == _embedmentLength)
				{
					return;
				}
				_embedmentLength = value;
				OnPropertyChanged("EmbedmentLength");
			}
		}
		private float _embedmentLength;

		/// <inheritdoc />
		public float Gauge
		{
			get
			{
				return _gauge;
			}
			set
			{
				if (value == _gauge)
				{
					return;
				}
				_gauge = value;
				OnPropertyChanged("Gauge");
			}
		}
		private float _gauge;

		/// <inheritdoc />
		public float Height
		{
			get
			{
				return _height;
			}
			set
			{
				// Exact float comparison: Height at 8 with 8 assigned returns here, while 8.25
				// stores the value and notifies "Height".
				if (value == _height)
				{
					return;
				}
				_height = value;
				OnPropertyChanged("Height");
			}
		}
		private float _height;

		/// <inheritdoc />
		public float Length
		{
			get
			{
				return _length;
			}
			set
			{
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
		public float SeatLength
		{
			get
			{
				return _seatLength;
			}
			set
			{
				if (value == _seatLength)
				{
					return;
				}
				_seatLength = value;
				OnPropertyChanged("SeatLength");
			}
		}
		private float _seatLength;

		/// <inheritdoc />
		public string Series
		{
			get
			{
				return _series;
			}
			set
			{
				// String == compares contents, so an equal but separate string or null-to-null
				// returns early. A difference in case alone notifies.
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
		public float Weight
		{
			get
			{
				return _weight;
			}
			set
			{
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
		/// The base constructor runs before TypedMaterial is read. The fields then take the model's
		/// values as a snapshot, set directly rather than through the setters.
		/// </summary>
		internal ConcreteAndMasonryHandle(Model.ITypedMaterialProvider<ConcreteAndMasonry> materialProvider) : base(materialProvider)
		{
			ConcreteAndMasonry theMaterial = materialProvider.TypedMaterial;
			_manufacturerId = theMaterial.ManufacturerId;
			_connectorGroup = theMaterial.ConnectorGroup;
			_connectorGroupName = theMaterial.ConnectorGroupName;
			_containerQuantity = theMaterial.ContainerQuantity;
			_depth = theMaterial.Depth;
			_diameter = theMaterial.Diameter;
			_embedmentLength = theMaterial.EmbedmentLength;
			_gauge = theMaterial.Gauge;
			_height = theMaterial.Height;
			_length = theMaterial.Length;
			_seatLength = theMaterial.SeatLength;
			_series = theMaterial.Series;
			_thickness = theMaterial.Thickness;
			_weight = theMaterial.Weight;
			_width = theMaterial.Width;
		}
		/// <summary>
		/// Passes this handle and considerListId to a new ConsiderMaterialHandle typed on
		/// ConcreteAndMasonryHandle.
		/// </summary>
		public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
		{
			return new ConsiderMaterialHandle<ConcreteAndMasonryHandle>(considerListId, this);
		}
	}
}
