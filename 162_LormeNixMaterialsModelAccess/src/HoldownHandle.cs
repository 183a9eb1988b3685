/*
 * Keeps an editable copy of one holdown material's values, read once from the typed provider when
 * the handle is built. After that, the getters return only the handle's own fields and never go
 * back to the provider. Each setter changes its field and raises a property-change notification
 * only when the new value differs from the stored one. Repeated assignments of the same value
 * therefore stay silent. CreateConsiderMaterial wraps the handle in a generic consider-material
 * entry.
 */
using System;

using LormeNix.Materials.Common;

using Model=LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class HoldownHandle : TypedMaterialHandle<Model.Holdown>,Interface.IHoldown
	{
		/// <summary>
		/// Each field is seeded by the constructor from the provider's Holdown and afterwards
		/// changed only through its matching property setter.
		/// </summary>
		Guid _manufacturerId;
		float _anchorBoltDiameter;
		float _boltHeight;
		float _boltSpacing;
		float _centerLength;
		float _concreteSpace;
		HoldownGroupType _connectorGroup;
		string _connectorGroupName;
		int _containerQuantity;
		float _depth;
		float _embedmentLength;
		float _faceHoleDiameter;
		int _faceHoleQuantity;
		float _gauge;
		float _gaugeBase;
		float _height;
		float _height2;
		float _length;
		float _length1;
		string _series;
		float _weight;
		float _width;

		public override MaterialType MaterialType
		{
			get { return MaterialType.Holdown; }
		}

		public Guid ManufacturerId
		{
			get { return _manufacturerId; }
			set
			{
				// Float comparison is exact, so 1.5f replacing 1.5f raises nothing. NaN never
				// equals itself, so assigning NaN raises a notification on every call.
				if (value != _manufacturerId)
				{
					_manufacturerId = value;
					OnPropertyChanged("ManufacturerId");
				}
			}
		}

		public float AnchorBoltDiameter
		{
			get { return _anchorBoltDiameter; }
			set
			{
				if (value != _anchorBoltDiameter)
				{
					_anchorBoltDiameter = value;
					OnPropertyChanged("AnchorBoltDiameter");
				}
			}
		}

		public float BoltHeight
		{
			get { return _boltHeight; }
			set
			{
				if (value != _boltHeight)
				{
					_boltHeight = value;
					OnPropertyChanged("BoltHeight");
				}
			}
		}

		public float BoltSpacing
		{
			get { return _boltSpacing; }
			set
			{
				if (value != _boltSpacing)
				{
					_boltSpacing = value;
					OnPropertyChanged("BoltSpacing");
				}
			}
		}

		public float CenterLength
		{
			get { return _centerLength; }
			set
			{
				if (value != _centerLength)
				{
					_centerLength = value;
					OnPropertyChanged("CenterLength");
				}
			}
		}

		public float ConcreteSpace
		{
			get { return _concreteSpace; }
			set
			{
				if (value != _concreteSpace)
				{
					_concreteSpace = value;
					OnPropertyChanged("ConcreteSpace");
				}
			}
		}

		/// <summary>
		/// The group is an enum value; ConnectorGroupName below is a separate string that the
		/// setters do not keep in step with it.
		/// </summary>
		public HoldownGroupType ConnectorGroup
		{
			get { return _connectorGroup; }
			set
			{
				if (value != _connectorGroup)
				{
					_connectorGroup = value;
					OnPropertyChanged("ConnectorGroup");
				}
			}
		}

		public string ConnectorGroupName
		{
			get { return _connectorGroupName; }
			set
			{
				// String == compares text, so an equal string from another instance raises
				// nothing. Null replacing null also raises nothing, while null replacing text does
				// raise.
				if (value != _connectorGroupName)
				{
					_connectorGroupName = value;
					OnPropertyChanged("ConnectorGroupName");
				}
			}
		}

		/// <summary>
		/// The integer setters follow the same rule: only a different number stores and notifies.
		/// </summary>
		public int ContainerQuantity
		{
			get { return _containerQuantity; }
			set
			{
				if (value != _containerQuantity)
				{
					_containerQuantity = value;
					OnPropertyChanged("ContainerQuantity");
				}
			}
		}

		public float Depth
		{
			get { return _depth; }
			set
			{
				if (value != _depth)
				{
					_depth = value;
					OnPropertyChanged("Depth");
				}
			}
		}

		public float EmbedmentLength
		{
			get { return _embedmentLength; }
			set
			{
				if (value != _embedmentLength)
				{
					_embedmentLength = value;
					OnPropertyChanged("EmbedmentLength");
				}
			}
		}

		public float FaceHoleDiameter
		{
			get { return _faceHoleDiameter; }
			set
			{
				if (value != _faceHoleDiameter)
				{
					_faceHoleDiameter = value;
					OnPropertyChanged("FaceHoleDiameter");
				}
			}
		}

		public int FaceHoleQuantity
		{
			get { return _faceHoleQuantity; }
			set
			{
				if (value != _faceHoleQuantity)
				{
					_faceHoleQuantity = value;
					OnPropertyChanged("FaceHoleQuantity");
				}
			}
		}

		public float Gauge
		{
			get { return _gauge; }
			set
			{
				if (value != _gauge)
				{
					_gauge = value;
					OnPropertyChanged("Gauge");
				}
			}
		}

		public float GaugeBase
		{
			get { return _gaugeBase; }
			set
			{
				if (value != _gaugeBase)
				{
					_gaugeBase = value;
					OnPropertyChanged("GaugeBase");
				}
			}
		}

		public float Height
		{
			get { return _height; }
			set
			{
				if (value != _height)
				{
					_height = value;
					OnPropertyChanged("Height");
				}
			}
		}

		public float Height2
		{
			get { return _height2; }
			set
			{
				if (value != _height2)
				{
					_height2 = value;
					OnPropertyChanged("Height2");
				}
			}
		}

		public float Length
		{
			get { return _length; }
			set
			{
				if (value != _length)
				{
					_length = value;
					OnPropertyChanged("Length");
				}
			}
		}

		public float Length1
		{
			get { return _length1; }
			set
			{
				if (value != _length1)
				{
					_length1 = value;
					OnPropertyChanged("Length1");
				}
			}
		}

		public string Series
		{
			get { return _series; }
			set
			{
				if (value != _series)
				{
					_series = value;
					OnPropertyChanged("Series");
				}
			}
		}

		public float Weight
		{
			get { return _weight; }
			set
			{
				if (value != _weight)
				{
					_weight = value;
					OnPropertyChanged("Weight");
				}
			}
		}

		public float Width
		{
			get { return _width; }
			set
			{
				if (value != _width)
				{
					_width = value;
					OnPropertyChanged("Width");
				}
			}
		}

		/// <summary>
		/// The base constructor receives the provider first; the fields are then filled from its
		/// TypedMaterial in one pass, without raising any notifications.
		/// </summary>
		internal HoldownHandle( Model.ITypedMaterialProvider<Model.Holdown> materialProvider )
			: base( materialProvider )
		{
			// The material is read once here. Later changes inside the provider do not reach this
			// handle.
			Model.Holdown holdown = materialProvider.TypedMaterial;

			_manufacturerId = holdown.ManufacturerId;
			_anchorBoltDiameter = holdown.AnchorBoltDiameter;
			_boltHeight = holdown.BoltHeight;
			_boltSpacing = holdown.BoltSpacing;
			_centerLength = holdown.CenterLength;
			_concreteSpace = holdown.ConcreteSpace;
			_connectorGroup = holdown.ConnectorGroup;
			_connectorGroupName = holdown.ConnectorGroupName;
			_containerQuantity = holdown.ContainerQuantity;
			_depth = holdown.Depth;
			_embedmentLength = holdown.EmbedmentLength;
			_faceHoleDiameter = holdown.FaceHoleDiameter;
			_faceHoleQuantity = holdown.FaceHoleQuantity;
			_gauge = holdown.Gauge;
			_gaugeBase = holdown.GaugeBase;
			_height = holdown.Height;
			_height2 = holdown.Height2;
			_length = holdown.Length;
			_length1 = holdown.Length1;
			_series = holdown.Series;
			_weight = holdown.Weight;
			_width = holdown.Width;
		}

		/// <summary>
		/// The entry holds only the list id and this handle; dataHandle is not consulted for
		/// holdowns.
		/// </summary>
		public override ConsiderMaterialHandle CreateConsiderMaterial( Guid considerListId, DataHandle dataHandle )
		{
			return( new ConsiderMaterialHandle<HoldownHandle>( considerListId, this ) );
		}
	}
}
