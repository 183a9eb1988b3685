using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Objects
{
	/// <summary>
	/// Serializable hanger record. Clone deep-copies fixings and construct display info lists but
	/// shares material and standard display info references; Copy shares the display info items
	/// themselves.
	/// </summary>
	[Serializable]
	[XmlRepresentable]
	public class HangerDesignRecord : IHangerDesignRecord, ICloneable
	{
		#region Private Members

		/// <summary>
		/// To store the Connection Location.
		/// </summary>
		Point2D _connectionLocation;

		/// <summary>
		/// to store the Connection Face.
		/// </summary>
		ConnectionFace _connectionFace;

		/// <summary>
		/// To store the Connection Id.
		/// </summary>
		string _connectionId;

		/// <summary>
		/// To store the Manufacturer Name.
		/// </summary>
		string _manufacturerName;

		/// <summary>
		/// To store the Hanger Name.
		/// </summary>
		string _hangerName = string.Empty;

		/// <summary>
		/// To store the Hanger Description.
		/// </summary>
		string _hangerDescription = string.Empty;

		/// <summary>
		/// To store the Hanger Id.
		/// </summary>
		Guid _hangerId = Guid.Empty;

		/// <summary>
		/// To store the Mapped material.
		/// </summary>
		IMaterial _mappedMaterial;

		/// <summary>
		/// To store the Image File Name.
		/// </summary>
		string _imageFileName = string.Empty;

		/// <summary>
		/// To store the Usage Group.
		/// </summary>
		string _usageGroup = string.Empty;

		/// <summary>
		/// To store the Stocked state.
		/// </summary>
		bool stocked = true;

		/// <summary>
		/// To store the selected material.
		/// </summary>
		IMaterial _selectedMaterial;

		/// <summary>
		/// Fixing List.
		/// </summary>
		FixingRecordCollection _fixingList = new FixingRecordCollection();

		/// <summary>
		/// To store the IsGeometryOnly state.
		/// </summary>
		bool _isGeometryOnly;

		/// <summary>
		/// To store the Solution Note.
		/// </summary>
		string _solutionNotes;

		/// <summary>
		/// To store the IsPreferred State.
		/// </summary>
		bool _isPreferredStandard;

		/// <summary>
		/// To store the IsFactoryFitted state
		/// </summary>
		bool _isFactoryFitted;

		/// <summary>
		/// To store the IsFastenerOnly state.
		/// </summary>
		bool _isFastenerOnly;

		/// <summary>
		/// To store the IsSpecifiedByOthers state.
		/// </summary>
		bool _isSpecifiedByOthers;

		/// <summary>
		/// To store selected fixing group.
		/// </summary>
		string _selectedFixingTitle = string.Empty;

		/// <summary>
		/// To store selected fixing mount.
		/// </summary>
		Mount _selectedFixingMount;

		/// <summary>
		/// Series
		/// </summary>
		string _series = string.Empty;

		/// <summary>
		/// To store the PreferenceType.
		/// </summary>
		ConnectorProductFilterType _productType;

		/// <summary>
		/// Seat Width
		/// </summary>
		float _seatWidth;

		/// <summary>
		/// Overall Width
		/// </summary>
		float _overallWidth;

		/// <summary>
		/// Overall Height
		/// </summary>
		float _overallHeight;

		/// <summary>
		/// Overall Depth
		/// </summary>
		float _overallDepth;

		/// <summary>
		/// Supported Quantity
		/// </summary>
		int _supportedQuantity;

		/// <summary>
		/// To store the StandardConnectionDisplayInfo.
		/// </summary>
		IHangerDesignDisplayInfo _standardConnectionDisplayInfo;

		/// <summary>
		/// To store the Supporting Construct Display Info.
		/// </summary>
		List<IHangerDesignDisplayInfo> _supportingConstructDisplayInfo;

		/// <summary>
		/// To store the Supported Construct Display Info.
		/// </summary>
		List<IHangerDesignDisplayInfo> _supportedConstructDisplayInfo;

		#endregion

		#region Public Properties

		/// <summary>
		/// Property For Connection Location.
		/// </summary>
		[XmlElement]
		public Point2D ConnectionLocation
		{
			get
			{
				return _connectionLocation;
			}
			set
			{
				_connectionLocation = value;
			}
		}

		/// <summary>
		/// Property For Connection Face.
		/// </summary>
		[XmlElement]
		public ConnectionFace ConnectionFace
		{
			get
			{
				return _connectionFace;
			}
			set
			{
				_connectionFace = value;
			}
		}

		/// <summary>
		/// Property For Connection Id.
		/// </summary>
		[XmlElement]
		public string ConnectionId
		{
			get
			{
				return _connectionId;
			}
			set
			{
				_connectionId = value;
			}
		}

		/// <summary>
		/// Property For Manufacturer Name.
		/// </summary>
		[XmlElement]
		public string ManufacturerName
		{
			get
			{
				return _manufacturerName;
			}
			set
			{
				_manufacturerName = value;
			}
		}

		/// <summary>
		/// Property For Hanger Name.
		/// </summary>
		[XmlElement]
		public string HangerName
		{
			get
			{
				return _hangerName;
			}
			set
			{
				_hangerName = value;
			}
		}

		/// <summary>
		/// Property For Hanger Description.
		/// </summary>
		[XmlElement]
		public string HangerDescription
		{
			get
			{
				return _hangerDescription;
			}
			set
			{
				_hangerDescription = value;
			}
		}

		/// <summary>
		/// Property For Hanger Id.
		/// </summary>
		[XmlElement]
		public Guid HangerId
		{
			get
			{
				return _hangerId;
			}
			set
			{
				_hangerId = value;
			}
		}

		/// <summary>
		/// Property For Mapped Material.
		/// </summary>
		[XmlElement]
		public IMaterial MappedMaterial
		{
			get
			{
				return _mappedMaterial;
			}
			set
			{
				_mappedMaterial = value;
			}
		}

		/// <summary>
		/// Property For Image File Name.
		/// </summary>
		[XmlElement]
		public string ImageFileName
		{
			get
			{
				return _imageFileName;
			}
			set
			{
				_imageFileName = value;
			}
		}

		/// <summary>
		/// Property For Usage Group.
		/// </summary>
		[XmlElement]
		public string UsageGroup
		{
			get
			{
				return _usageGroup;
			}
			set
			{
				_usageGroup = value;
			}
		}

		/// <summary>
		/// Property For IsStocked.
		/// </summary>
		[XmlElement]
		public bool Stocked
		{
			get
			{
				return stocked;
			}
			set
			{
				stocked = value;
			}
		}

		/// <summary>
		/// Property For Selected Material.
		/// </summary>
		[XmlElement]
		public IMaterial SelectedMaterial
		{
			get
			{
				return _selectedMaterial;
			}
			set
			{
				_selectedMaterial = value;
			}
		}

		/// <summary>
		/// Property For the IsConnector.
		/// </summary>
		[XmlElement]
		public bool IsConnector
		{
			get
			{
				// A record counts as a connector only when it carries exactly one fixing; zero or
				// several fixings make it a plain hanger.
				return _fixingList.Count == 1;
			}
		}

		/// <summary>
		/// Property For ConnectorName.
		/// </summary>
		[XmlElement]
		public string ConnectorName
		{
			get
			{
				if (false == IsConnector) return string.Empty;

				// Trim drops the joining space when either part is empty, so "H1" with an empty
				// fixing title gives "H1" rather than "H1 ".
				return string.Format("{0} {1}", _hangerName, _fixingList[0].FixingTitle).Trim();
			}
		}

		/// <summary>
		/// Property For ConnectorDescription.
		/// </summary>
		[XmlElement]
		public string ConnectorDescription
		{
			get
			{
				if (false == IsConnector) return string.Empty;

				// Same joining rule as ConnectorName: hanger description then the single fixing's
				// description, trimmed.
				return string.Format("{0} {1}", _hangerDescription, _fixingList[0].FixingDescription).Trim();
			}
		}

		/// <summary>
		/// Property For SelectedMaterialName.
		/// </summary>
		[XmlElement]
		public string SelectedMaterialName
		{
			get
			{
				// Non-connectors report the hanger name alone, since there is no single fixing to
				// append.
				if (false == IsConnector) return HangerName;

				return ConnectorName;
			}
		}

		/// <summary>
		/// Property For the AllFixingsPassedDesign.
		/// </summary>
		[XmlElement]
		public bool AllFixingsPassedDesign
		{
			get
			{
				// An empty fixing list yields false, not true, so a hanger without fixings never
				// counts as fully passed.
				bool result = false;
				if (0 < _fixingList.Count)
				{
					result = true;
					// Stops at the first failing fixing; one failure is enough for false.
					foreach (FixingDesignRecord item in _fixingList)
					{
						if (false == item.PassedDesign)
						{
							result = false;
							break;
						}
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Property For the AnyFixingPassedDesign.
		/// </summary>
		[XmlElement]
		public bool AnyFixingPassedDesign
		{
			get
			{
				// Also false for an empty fixing list; true as soon as one fixing has passed.
				bool result = false;
				if (0 < _fixingList.Count)
				{
					foreach (FixingDesignRecord item in _fixingList)
					{
						if (item.PassedDesign)
						{
							result = true;
							break;
						}
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Property for the IsGeometryOnly.
		/// </summary>
		[XmlElement]
		public bool IsGeometryOnly
		{
			get
			{
				return _isGeometryOnly;
			}
			set
			{
				_isGeometryOnly = value;
			}
		}

		/// <summary>
		/// Property For the SolutionNotes.
		/// </summary>
		[XmlElement]
		public string SolutionNotes
		{
			get
			{
				return _solutionNotes;
			}
			set
			{
				_solutionNotes = value;
			}
		}

		/// <summary>
		/// Property For the IsPreferredStandard.
		/// </summary>
		[XmlElement]
		public bool IsPreferredStandard
		{
			get
			{
				return _isPreferredStandard;
			}
			set
			{
				_isPreferredStandard = value;
			}
		}

		/// <summary>
		/// Is Factory Fitted.
		/// </summary>
		[XmlElement]
		public bool IsFactoryFitted
		{
			get { return _isFactoryFitted; }
			set { _isFactoryFitted = value; }
		}

		/// <summary>
		/// Property For the IsFastenerOnly.
		/// </summary>
		[XmlElement]
		public bool IsFastenerOnly
		{
			get
			{
				return _isFastenerOnly;
			}
			set
			{
				_isFastenerOnly = value;
			}
		}

		/// <summary>
		/// Property For the IsSpecifiedByOthers.
		/// </summary>
		[XmlElement]
		public bool IsSpecifiedByOthers
		{
			get
			{
				return _isSpecifiedByOthers;
			}
			set
			{
				_isSpecifiedByOthers = value;
			}
		}

		/// <summary>
		/// Property For FixingList.
		/// </summary>
		[XmlEnumerableElement]
		public FixingRecordCollection FixingList
		{
			get
			{
				return _fixingList;
			}
			set
			{
				_fixingList = value;
			}
		}

		/// <summary>
		/// Explicit interface view hands out the same collection instance, so callers through the
		/// interface see later changes to the list.
		/// </summary>
		IFixingRecordCollection IHangerDesignRecord.FixingList
		{
			get
			{
				return FixingList;
			}
		}

		/// <summary>
		/// Title of the fixing.
		/// </summary>
		public string SelectedFixingTitle
		{
			get { return _selectedFixingTitle; }
			set { _selectedFixingTitle = value; }
		}

		/// <summary>
		/// Mount of the selected fixing.
		/// </summary>
		public Mount SelectedFixingMount
		{
			get { return _selectedFixingMount; }
			set { _selectedFixingMount = value; }
		}

		/// <summary>
		/// Series
		/// </summary>
		[XmlElement]
		public string Series
		{
			get { return _series; }
			set { _series = value; }
		}

		/// <summary>
		/// Product Type dictates the preference for chosen hangers based on their filter.
		/// </summary>
		[XmlElement]
		public ConnectorProductFilterType ProductType
		{
			get { return _productType; }
			set { _productType = value; }
		}

		/// <summary>
		/// Seat Width.
		/// </summary>
		[XmlElement]
		public float SeatWidth
		{
			get { return _seatWidth; }
			set { _seatWidth = value; }
		}

		/// <summary>
		/// Overall Width.
		/// </summary>
		[XmlElement]
		public float OverallWidth
		{
			get { return _overallWidth; }
			set { _overallWidth = value; }
		}

		/// <summary>
		/// Overall Height.
		/// </summary>
		[XmlElement]
		public float OverallHeight
		{
			get { return _overallHeight; }
			set { _overallHeight = value; }
		}

		/// <summary>
		/// Overall Depth.
		/// </summary>
		[XmlElement]
		public float OverallDepth
		{
			get { return _overallDepth; }
			set { _overallDepth = value; }
		}

		/// <summary>
		/// Supported Quantity.
		/// </summary>
		[XmlElement]
		public int SupportedQuantity
		{
			get { return _supportedQuantity; }
			set { _supportedQuantity = value; }
		}

		/// <summary>
		/// Property For StandardConnectionDisplayInfo.
		/// </summary>
		[XmlElement]
		public IHangerDesignDisplayInfo StandardConnectionDisplayInfo
		{
			get
			{
				return _standardConnectionDisplayInfo;
			}
			set
			{
				_standardConnectionDisplayInfo = value;
			}
		}

		/// <summary>
		/// Property For Supporting Construct Display Info.
		/// </summary>
		[XmlElement]
		public List<IHangerDesignDisplayInfo> SupportingConstructDisplayInfo
		{
			get
			{
				return _supportingConstructDisplayInfo;
			}
			set
			{
				_supportingConstructDisplayInfo = value;
			}
		}

		/// <summary>
		/// Property For Supported Construct Display Info.
		/// </summary>
		[XmlElement]
		public List<IHangerDesignDisplayInfo> SupportedConstructDisplayInfo
		{
			get
			{
				return _supportedConstructDisplayInfo;
			}
			set
			{
				_supportedConstructDisplayInfo = value;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for HangerDesignRecord
		/// </summary>
		public HangerDesignRecord()
		{

		}
		#endregion

		#region ICloneable Implementation

		/// <summary>
		/// New record starts with an empty fixing list, so cloned fixings are appended rather than
		/// merged with existing ones.
		/// </summary>
		public object Clone()
		{
			HangerDesignRecord hdr = new HangerDesignRecord();

			hdr.ConnectionFace = ConnectionFace;
			// Point2D is assigned directly; whether it is shared or copied depends on its own
			// type.
			hdr.ConnectionLocation = ConnectionLocation;
			hdr.ConnectionId = ConnectionId;

			hdr.ManufacturerName = ManufacturerName;
			hdr.HangerName = HangerName;
			hdr.HangerDescription = HangerDescription;
			hdr.HangerId = HangerId;
			// Materials are assigned by reference; the clone and the source share the same
			// material objects.
			hdr.MappedMaterial = MappedMaterial;
			hdr.ImageFileName = ImageFileName;
			hdr.UsageGroup = UsageGroup;
			hdr.Stocked = Stocked;
			hdr.SelectedMaterial = SelectedMaterial;
			hdr.IsGeometryOnly = IsGeometryOnly;
			hdr.SolutionNotes = SolutionNotes;
			hdr.IsPreferredStandard = IsPreferredStandard;
			hdr.IsFactoryFitted = IsFactoryFitted;
			hdr.IsFastenerOnly = IsFastenerOnly;
			hdr.IsSpecifiedByOthers = IsSpecifiedByOthers;
			hdr.SelectedFixingTitle = SelectedFixingTitle;
			hdr.SelectedFixingMount = SelectedFixingMount;
			hdr.Series = Series;
			hdr.ProductType = ProductType;
			hdr.SeatWidth = SeatWidth;
			hdr.OverallWidth = OverallWidth;
			hdr.OverallHeight = OverallHeight;
			hdr.OverallDepth = OverallDepth;
			hdr.SupportedQuantity = SupportedQuantity;

			// Shared by reference, unlike the two display info lists below, whose items are
			// cloned.
			hdr.StandardConnectionDisplayInfo = StandardConnectionDisplayInfo;

			foreach (FixingDesignRecord f in FixingList)
			{
				// Each fixing is cloned so edits to the copy's fixings do not reach the source.
				hdr.FixingList.Add((FixingDesignRecord)f.Clone());
			}

			// A null list stays null on the clone rather than becoming empty.
			if (null != SupportingConstructDisplayInfo)
			{
				hdr.SupportingConstructDisplayInfo = new List<IHangerDesignDisplayInfo>();
				foreach (IHangerDesignDisplayInfo item in SupportingConstructDisplayInfo)
				{
					// Each item must also implement ICloneable; the cast throws
					// InvalidCastException otherwise.
					hdr.SupportingConstructDisplayInfo.Add((IHangerDesignDisplayInfo)((ICloneable)item).Clone());
				}
			}

			if (null != SupportedConstructDisplayInfo)
			{
				hdr.SupportedConstructDisplayInfo = new List<IHangerDesignDisplayInfo>();
				foreach (IHangerDesignDisplayInfo item in SupportedConstructDisplayInfo)
				{
					hdr.SupportedConstructDisplayInfo.Add((IHangerDesignDisplayInfo)((ICloneable)item).Clone());
				}
			}

			return hdr;
		}

		/// <summary>
		/// Copy a HangerDesignRecord  
		/// </summary>
		/// <param name="from">Record from which to copy.</param>
		public void Copy(HangerDesignRecord from)
		{
			// A null source or copying onto itself leaves the record unchanged.
			if (from == null || this == from)
			{
				return;
			}

			this.ConnectionFace = from.ConnectionFace;
			this.ConnectionLocation = from.ConnectionLocation;
			this.ConnectionId = from.ConnectionId;

			this.ManufacturerName = from.ManufacturerName;
			this.HangerName = from.HangerName;
			this.HangerDescription = from.HangerDescription;
			this.HangerId = from.HangerId;
			this.MappedMaterial = from.MappedMaterial;
			this.ImageFileName = from.ImageFileName;
			this.UsageGroup = from.UsageGroup;
			this.Stocked = from.Stocked;
			this.SelectedMaterial = from.SelectedMaterial;
			this.IsGeometryOnly = from.IsGeometryOnly;
			this.SolutionNotes = from.SolutionNotes;
			this.IsPreferredStandard = from.IsPreferredStandard;
			this.IsFactoryFitted = from.IsFactoryFitted;
			this.IsFastenerOnly = from.IsFastenerOnly;
			this.IsSpecifiedByOthers = from.IsSpecifiedByOthers;
			this.SelectedFixingTitle = from.SelectedFixingTitle;
			this.SelectedFixingMount = from.SelectedFixingMount;
			this.Series = from.Series;
			this.ProductType = from.ProductType;
			this.SeatWidth = from.SeatWidth;
			this.OverallWidth = from.OverallWidth;
			this.OverallHeight = from.OverallHeight;
			this.OverallDepth = from.OverallDepth;
			this.SupportedQuantity = from.SupportedQuantity;

			// Fixings are copied through the collection's own Copy, which decides how deep the
			// copy goes.
			this.FixingList.Copy(from.FixingList);

			this.StandardConnectionDisplayInfo = from.StandardConnectionDisplayInfo;

			// Reset first so a null list on the source also clears this record's list.
			SupportingConstructDisplayInfo = null;
			if (null != from.SupportingConstructDisplayInfo)
			{
				// A new list is built, but its items are the same display info objects as in the
				// source.
				SupportingConstructDisplayInfo = new List<IHangerDesignDisplayInfo>(from.SupportingConstructDisplayInfo);
			}

			SupportedConstructDisplayInfo = null;
			if (null != from.SupportedConstructDisplayInfo)
			{
				SupportedConstructDisplayInfo = new List<IHangerDesignDisplayInfo>(from.SupportedConstructDisplayInfo);
			}
		}

		#endregion

		#region Object Overrides

		/// <summary>
		/// Override for object::ToString(). Returns the hanger name.
		/// </summary>
		public override string ToString()
		{
			return HangerName;
		}

		#endregion
	}
}
