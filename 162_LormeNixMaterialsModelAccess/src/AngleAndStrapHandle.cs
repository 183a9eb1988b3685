/*
 * Wraps one angle or strap connector record as an editable handle. The constructor copies every
 * value from the provider's typed AngleAndStrap model into private fields, and from then on reads
 * and writes use those fields. Each setter compares the new value with the stored one and calls
 * OnPropertyChanged with the property's name only when they differ, so assigning the same value
 * twice reaches it once. IsStrap and IsAngle classify the stored connector group on each read.
 * CreateConsiderMaterial wraps this handle for a consider list.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class AngleAndStrapHandle : TypedMaterialHandle<AngleAndStrap>, 
		IAngleAndStrap
	{
		#region Private Fields
		
		/// <summary>
		/// Backing fields hold the values copied from the model at construction, and the setters
		/// below assign only these fields.
		/// </summary>
		private Guid _manufacturerId;
		private ConnectorApplicationTypes _application;
		private AngleAndStrapGroupType _connectorGroup;
		private String _connectorGroupName;
		private Int32 _containerQuantity;
		private Single _depth;
		private Single _depth2;
		private Single _depth3;
		private Single _depth4;
		private Single _gauge;
		private Single _height;
		private Single _length;
		private Single _length1;
		private Single _length2;
		private Single _overStrapLength;
		private String _series;
		private Single _weight;
		private Single _width;
		private Single _width2;

		#endregion Private Fields

		#region Public Properties
		
		/// <summary>
		/// This value stays the same whatever connector group is stored, so strap and angle groups
		/// share one material type.
		/// </summary>
		public override MaterialType MaterialType
		{
			get { return MaterialType.AngleAndStrap; }
		}

		public Guid ManufacturerId
		{
			get { return _manufacturerId; }
			set
			{
				// The early return stops redundant notifications, so OnPropertyChanged is reached
				// only when the value really changes. Every setter in this class uses the same
				// compare, assign and notify steps.
				if (value == _manufacturerId) { return; }
				_manufacturerId = value;
				OnPropertyChanged("ManufacturerId");
			}
		}

		public ConnectorApplicationTypes Application
		{
			get { return _application; }
			set
			{
				if (value == _application) { return; }
				_application = value;
				OnPropertyChanged("Application");
			}
		}

		public AngleAndStrapGroupType ConnectorGroup
		{
			get { return _connectorGroup; }
			set
			{
				if (value == _connectorGroup) { return; }
				_connectorGroup = value;
				OnPropertyChanged("ConnectorGroup");
			}
		}

		/// <summary>
		/// Computed from _connectorGroup on every read, so it follows changes made through
		/// ConnectorGroup. No notification is raised under the name IsStrap, so listeners see only
		/// the ConnectorGroup change.
		/// </summary>
		public bool IsStrap
		{
			get
			{
				switch(_connectorGroup)
				{
					case AngleAndStrapGroupType.Strap:
					case AngleAndStrapGroupType.Strap1:
					case AngleAndStrapGroupType.Strap2:
					case AngleAndStrapGroupType.SLRip:
					case AngleAndStrapGroupType.StrapFoolProof:
					case AngleAndStrapGroupType.StrapLine16:
					case AngleAndStrapGroupType.StrapLine18:
					case AngleAndStrapGroupType.StrapLine20:
					case AngleAndStrapGroupType.StrapLine26:
					case AngleAndStrapGroupType.StrapLine30:
						return true;
				}
				// Any group not listed above falls through to false, including every angle group.
				return false;
			}
		}

		/// <summary>
		/// Uses the same switch technique as IsStrap over a separate list of groups. A group named
		/// in neither switch makes both IsStrap and IsAngle false.
		/// </summary>
		public bool IsAngle
		{
			get
			{
				switch (_connectorGroup)
				{
					case AngleAndStrapGroupType.Angle:
					case AngleAndStrapGroupType.Angle4:
					case AngleAndStrapGroupType.ThreeSidedAngle:
					case AngleAndStrapGroupType.AngleLine16:
					case AngleAndStrapGroupType.AngleLine20:
					case AngleAndStrapGroupType.AngleLine30:
						return true;
				}
				return false;
			}
		}

		public String ConnectorGroupName
		{
			get { return _connectorGroupName; }
			set
			{
				// Strings compare by value here, so assigning an equal string held in a different
				// instance returns early. Assigning null over a null field also returns early.
				if (value == _connectorGroupName) { return; }
				_connectorGroupName = value;
				OnPropertyChanged("ConnectorGroupName");
			}
		}

		public Int32 ContainerQuantity
		{
			get { return _containerQuantity; }
			set
			{
				if (value == _containerQuantity) { return; }
				_containerQuantity = value;
				OnPropertyChanged("ContainerQuantity");
			}
		}

		public Single Depth
		{
			get { return _depth; }
			set
			{
				// Single equality is exact, so 1.0f and 1.0000001f count as different and notify.
				// NaN never equals itself, so assigning NaN notifies on every set.
				if (value == _depth) { return; }
				_depth = value;
				OnPropertyChanged("Depth");
			}
		}

		public Single Depth2
		{
			get { return _depth2; }
			set
			{
				if (value == _depth2) { return; }
				_depth2 = value;
				OnPropertyChanged("Depth2");
			}
		}

		public Single Depth3
		{
			get { return _depth3; }
			set
			{
				if (value == _depth3) { return; }
				_depth3 = value;
				OnPropertyChanged("Depth3");
			}
		}

		public Single Depth4
		{
			get { return _depth4; }
			set
			{
				if (value == _depth4) { return; }
				_depth4 = value;
				OnPropertyChanged("Depth4");
			}
		}

		public Single Gauge
		{
			get { return _gauge; }
			set
			{
				if (value == _gauge) { return; }
				_gauge = value;
				OnPropertyChanged("Gauge");
			}
		}

		public Single Height
		{
			get { return _height; }
			set
			{
				if (value == _height) { return; }
				_height = value;
				OnPropertyChanged("Height");
			}
		}

		public Single Length
		{
			get { return _length; }
			set
			{
				if (value == _length) { return; }
				_length = value;
				OnPropertyChanged("Length");
			}
		}

		public Single Length1
		{
			get { return _length1; }
			set
			{
				if (value == _length1) { return; }
				_length1 = value;
				OnPropertyChanged("Length1");
			}
		}

		public Single Length2
		{
			get { return _length2; }
			set
			{
				if (value == _length2) { return; }
				_length2 = value;
				OnPropertyChanged("Length2");
			}
		}

		public Single OverStrapLength
		{
			get { return _overStrapLength; }
			set
			{
				if (value == _overStrapLength) { return; }
				_overStrapLength = value;
				OnPropertyChanged("OverStrapLength");
			}
		}

		public String Series
		{
			get { return _series; }
			set
			{
				if (value == _series) { return; }
				_series = value;
				OnPropertyChanged("Series");
			}
		}

		public Single Weight
		{
			get { return _weight; }
			set
			{
				if (value == _weight) { return; }
				_weight = value;
				OnPropertyChanged("Weight");
			}
		}

		public Single Width
		{
			get { return _width; }
			set
			{
				if (value == _width) { return; }
				_width = value;
				OnPropertyChanged("Width");
			}
		}

		public Single Width2
		{
			get { return _width2; }
			set
			{
				if (value == _width2) { return; }
				_width2 = value;
				OnPropertyChanged("Width2");
			}
		}
		#endregion Public Properties
		
		#region Constructors

		/// <summary>
		/// Reads TypedMaterial once and copies all nineteen values straight into the fields.
		/// Because the setters are bypassed, construction makes no OnPropertyChanged calls.
		/// </summary>
		internal AngleAndStrapHandle(ITypedMaterialProvider<AngleAndStrap> materialProvider)
			: base(materialProvider)
		{
			AngleAndStrap model = materialProvider.TypedMaterial;

			_manufacturerId = model.ManufacturerId;
			_application = model.Application;
			_connectorGroup = model.ConnectorGroup;
			_connectorGroupName = model.ConnectorGroupName;
			_containerQuantity = model.ContainerQuantity;
			_depth = model.Depth;
			_depth2 = model.Depth2;
			_depth3 = model.Depth3;
			_depth4 = model.Depth4;
			_gauge = model.Gauge;
			_height = model.Height;
			_length = model.Length;
			_length1 = model.Length1;
			_length2 = model.Length2;
			_overStrapLength = model.OverStrapLength;
			_series = model.Series;
			_weight = model.Weight;
			_width = model.Width;
			_width2 = model.Width2;
		}

		#endregion Constructors

		#region Public Methods
		/// <summary>
		/// dataHandle is not used. The consider-list entry gets only the list id and this handle,
		/// typed as AngleAndStrapHandle.
		/// </summary>
		public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
		{
			return new ConsiderMaterialHandle<AngleAndStrapHandle>(considerListId, this);
		}

		#endregion Public Methods

	}
}
