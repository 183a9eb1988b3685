/*
 * Wraps a ColumnCapAndBase material in a handle with editable values: manufacturer id, a connector
 * group enum and its name, container quantity, gauges, two heights, two lengths, series, weight
 * and two widths. The constructor seeds each private field once from the provider's TypedMaterial
 * without notifying. Each setter returns when the value equals the field. Otherwise it stores the
 * value and calls OnPropertyChanged with the property's name.
 */
namespace LormeNix.Materials.ModelAccess
{
	using System;

	using Common;

	using Model;

	/// <summary>
	/// Encapsulates a ColumnCapAndBase.
	/// </summary>
	public sealed class ColumnCapAndBaseHandle : TypedMaterialHandle<ColumnCapAndBase>, ModelAccess.Interface.IColumnCapAndBase
	{
		/// <inheritdoc />
		public override MaterialType MaterialType
		{
			get
			{
				// Fixed by the class, not read from the data.
				return MaterialType.ColumnCapAndBase;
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
		public ColumnCapAndBaseGroupType ConnectorGroup
		{
			get
			{
				return _connectorGroup;
			}
			set
			{
				// Enum equality compares underlying numbers. A value not defined in
				// ColumnCapAndBaseGroupType is still stored and notified if it differs from the
				// field.
				if (value == _connectorGroup)
				{
					return;
				}
				_connectorGroup = value;
				OnPropertyChanged("ConnectorGroup");
			}
		}
		private ColumnCapAndBaseGroupType _connectorGroup;

		/// <inheritdoc />
		public string ConnectorGroupName
		{
			get
			{
				return _connectorGroupName;
			}
			set
			{
				// ConnectorGroupName is held apart from ConnectorGroup. Setting one does not
				// update the other, so the two can disagree.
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
				// No bounds check: zero or negative quantities are stored like any other int.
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
		public float GaugeBase
		{
			get
			{
				return _gaugeBase;
			}
			set
			{
				// Gauge and GaugeBase are separate fields, and each setter changes and notifies
				// only its own.
				if (value == _gaugeBase)
				{
					return;
				}
				_gaugeBase = value;
				OnPropertyChanged("GaugeBase");
			}
		}
		private float _gaugeBase;

		/// <inheritdoc />
		public float Height
		{
			get
			{
				return _height;
			}
			set
			{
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
		public float Height2
		{
			get
			{
				return _height2;
			}
			set
			{
				// Height2, Length1 and Width2 are independent of Height, Length and Width. Nothing
				// here relates a value to its partner.
				if (value == _height2)
				{
					return;
				}
				_height2 = value;
				OnPropertyChanged("Height2");
			}
		}
		private float _height2;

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
		public float Length1
		{
			get
			{
				return _length1;
			}
			set
			{
				if (value == _length1)
				{
					return;
				}
				_length1 = value;
				OnPropertyChanged("Length1");
			}
		}
		private float _length1;

		/// <inheritdoc />
		public string Series
		{
			get
			{
				return _series;
			}
			set
			{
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
				// Exact float comparison: with Weight at 3.0, assigning 3.0 returns early and 3.1
				// stores and notifies "Weight".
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

		/// <inheritdoc />
		public float Width2
		{
			get
			{
				return _width2;
			}
			set
			{
				if (value == _width2)
				{
					return;
				}
				_width2 = value;
				OnPropertyChanged("Width2");
			}
		}
		private float _width2;

		/// <summary>
		/// The base constructor runs first. TypedMaterial is then read once and every field is
		/// assigned directly, so no change notifications are raised during construction.
		/// </summary>
		internal ColumnCapAndBaseHandle(Model.ITypedMaterialProvider<ColumnCapAndBase> materialProvider) : base(materialProvider)
		{
			ColumnCapAndBase theMaterial = materialProvider.TypedMaterial;
			_manufacturerId = theMaterial.ManufacturerId;
			_connectorGroup = theMaterial.ConnectorGroup;
			_connectorGroupName = theMaterial.ConnectorGroupName;
			_containerQuantity = theMaterial.ContainerQuantity;
			_gauge = theMaterial.Gauge;
			_gaugeBase = theMaterial.GaugeBase;
			_height = theMaterial.Height;
			_height2 = theMaterial.Height2;
			_length = theMaterial.Length;
			_length1 = theMaterial.Length1;
			_series = theMaterial.Series;
			_weight = theMaterial.Weight;
			_width = theMaterial.Width;
			_width2 = theMaterial.Width2;
		}
		/// <summary>
		/// Passes this handle and considerListId to a new ConsiderMaterialHandle typed on
		/// ColumnCapAndBaseHandle.
		/// </summary>
		public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
		{
			return new ConsiderMaterialHandle<ColumnCapAndBaseHandle>(considerListId, this);
		}
	}
}
