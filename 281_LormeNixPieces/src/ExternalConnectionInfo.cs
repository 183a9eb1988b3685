/*
 * Holds the data for one external connector piece, used as a hanger or a hold-down against framing
 * trusses: flags, quantity, positions, the selected hanger name, fixing text, material and
 * consider-list links, and the trusses it supports. The public constructor runs Initialize to set
 * every field to its default, while the serialization constructor and GetObjectData move fields
 * through SerializationHelper instead. Material and ConsiderList each keep a Guid in step with the
 * object they hold. Copy overwrites this instance from another one, and Clone produces a
 * member-wise copy with its own deep-cloned truss collection. GetHangerPosition and
 * GetMinimumSideNailing derive their results from the framing trusses.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Pieces
{
	[Serializable]
	public class ExternalConnectionInfo : Piece, IAlmedexExternalConnectionInfo, ISerializable
	{
		/// <summary>
		/// Explicit interface member that passes straight through to the inherited ID, so both
		/// names read and write the same value.
		/// </summary>
		Guid IAlmedexExternalConnectionInfo.ID
		{
			get { return ID; }
			set { ID = value; }
		}

		#region Constructor(s)
		public ExternalConnectionInfo()
			: base()
		{
			Initialize();
		}

		/// <summary>
		/// Used when deserializing. Initialize is not called here, so the fields get their values
		/// only from SerializationHelper.SetFields, and any exception it throws is caught and
		/// discarded.
		/// </summary>
		protected ExternalConnectionInfo(SerializationInfo info, StreamingContext context) : base()
		{
			try
			{
				SerializationHelper.SetFields(this, info, context);

			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region Public Methods
		public override void Initialize()
		{
			base.Initialize();
			_isStandard = false;
			_isFactoryFitted = false;
			_isFastenerOnly = false;
			_isUseActualJointGroup = false;
			_isWall = false;
			_isBlockHeel = false;
			_isBearingEnhancer = false;
			_quantity = 1;
			_wallJointGroup = 0;
			_wallDepth = 0.0f;
			_location = new Point2D();
			_locationMin = new Point2D();
			_locationMax = new Point2D();
			_designFlag = DesignFlag.Auto;
			_used = ExternalConnectorUsage.Hanger;
			// An existing truss collection is cleared rather than replaced, so any caller already
			// holding that collection sees it emptied instead of keeping a detached copy.
			if (_framingTrusses == null)
				_framingTrusses = new FramingTrussCollection();
			else
				_framingTrusses.Clear();
			_framingTrussDepth = 0.0f;
			_inventoryID = String.Empty;
			// Each object reference and its Guid are reset together, matching the rule the
			// Material and ConsiderList setters keep.
			_considerList = null;
			_considerListID = Guid.Empty;
			_selectedHanger = String.Empty;
			_name = String.Empty;
			_fixDesc = String.Empty;
			_fixTitle = String.Empty;
			_fixingMount = FixingMount.None;
			_isNail = false;
			_isGeometricalFitOnly = false;
			_material = null;
			_materialID = Guid.Empty;
			_memberLabel = String.Empty;
			_chordType = ChordType.CT_TOP_CHORD;
			_timberGroup = 0;
			_connectionFace = ConnectionFace.Undefined;
			_supportedIDs = new List<Guid>();
			_fixingMessage = String.Empty;
			_isInjected = false;
			_placement = LormeNix.Geometry.Utilities.Location.Top;
			_parentSupporterId = Guid.Empty;
			_parentLocation = new LormeNix.Geometry.Point2D();
			_isUserSelected = false;
		}


		/// <summary>
		/// The explicit ISerializable entry point forwards to the protected virtual method, so a
		/// subclass can override what gets written.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			this.GetObjectData(info, context);
		}

		/// <summary>
		/// Serialize the data in this object 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// An exception while capturing fields is swallowed, so serialization goes on with
			// whatever was already added to info.
			try
			{
				SerializationHelper.GetFieldData(this, info, context);
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region Public Properties
		public override LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Material
		{
			get { return _material; }
			set
			{
				// Keeps _materialID in step with the object: a non-null value copies its Id, and
				// null clears both fields to null and Guid.Empty. The object field is marked
				// NonSerialized while _materialID is not.
				if (value != null)
				{
					_material = value;
					_materialID = _material.Id;
				}
				else
				{
					_material = null;
					_materialID = Guid.Empty;
				}
			}
		}

		public Guid MaterialID
		{
			get { return _materialID; }
		}

		/// <summary>
		/// The label reported for this piece is the selected hanger name, not Name.
		/// </summary>
		public override string Label
		{
			get
			{
				return _selectedHanger;
			}
		}

		public bool IsStandard
		{
			get { return _isStandard; }
			set { _isStandard = value; }
		}

		public bool IsFactoryFitted
		{
			get { return _isFactoryFitted; }
			set { _isFactoryFitted = value; }
		}
		public bool IsFastenerOnly
		{
			get { return _isFastenerOnly; }
			set { _isFastenerOnly = value; }
		}

		public bool IsUseActualJointGroup
		{
			get { return _isUseActualJointGroup; }
			set { _isUseActualJointGroup = value; }
		}

		public bool IsWall
		{
			get { return _isWall; }
			set { _isWall = value; }
		}

		public bool IsBlockHeel
		{
			get { return _isBlockHeel; }
			set { _isBlockHeel = value; }
		}

		/// <summary>
		/// True for every chord type other than the bottom chord, including the default
		/// CT_TOP_CHORD that Initialize sets.
		/// </summary>
		public virtual bool IsOnTopChord { get { return ChordType != ChordType.CT_BOT_CHORD; } }

		public bool IsBearingEnhancer
		{
			get { return _isBearingEnhancer; }
			set { _isBearingEnhancer = value; }
		}

		public int Quantity
		{
			get { return _quantity; }
			set { _quantity = value; }
		}

		public long WallJointGroup
		{
			get { return _wallJointGroup; }
			set { _wallJointGroup = value; }
		}

		public float WallDepth
		{
			get { return _wallDepth; }
			set { _wallDepth = value; }
		}

		public Point2D Location
		{
			get { return _location; }
			set { _location = value; }
		}

		public Point2D LocationMin
		{
			get { return _locationMin; }
			set { _locationMin = value; }
		}

		public Point2D LocationMax
		{
			get { return _locationMax; }
			set { _locationMax = value; }
		}

		public LormeNix.Pieces.DesignFlag DesignFlag
		{
			get { return _designFlag; }
			set { _designFlag = value; }
		}

		public Pieces.ExternalConnectorUsage Used
		{
			get { return _used; }
			set { _used = value; }
		}

		public FramingTrussCollection FramingTrusses
		{
			get { return _framingTrusses; }
			set { _framingTrusses = value; }
		}

		public string InventoryID
		{
			get { return _inventoryID; }
			set { _inventoryID = value; }
		}

		public IConsiderList ConsiderList
		{
			get { return _considerList; }
			set
			{
				// Same rule as Material: the Guid follows the assigned list, and null clears both
				// fields.
				if (value != null)
				{
					_considerList = value;
					_considerListID = _considerList.Id;
				}
				else
				{
					_considerList = null;
					_considerListID = Guid.Empty;
				}
			}
		}

		public Guid ConsiderListID
		{
			get { return _considerListID; }
		}

		public string SelectedHanger
		{
			get { return _selectedHanger; }
			set { _selectedHanger = value; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string FixDesc
		{
			get { return _fixDesc; }
			set { _fixDesc = value; }
		}

		public string FixTitle
		{
			get { return _fixTitle; }
			set { _fixTitle = value; }
		}

		public FixingMount FixingMount
		{
			get { return _fixingMount; }
			set { _fixingMount = value; }
		}

		public bool IsNail
		{
			get { return _isNail; }
			set { _isNail = value; }
		}

		public bool IsGeometricalFitOnly
		{
			get { return _isGeometricalFitOnly; }
			set { _isGeometricalFitOnly = value; }
		}

		public string MemberLabel
		{
			get { return _memberLabel; }
			set { _memberLabel = value; }
		}

		public ChordType ChordType
		{
			get { return _chordType; }
			set { _chordType = value; }
		}

		public int TimberGroup
		{
			get { return _timberGroup; }
			set { _timberGroup = value; }
		}

		public virtual ConnectionFace ConnectionFace
		{
			get { return _connectionFace; }
			set { _connectionFace = value; }
		}

		public virtual List<Guid> SupportedIDs
		{
			get
			{
				return this._supportedIDs;
			}
			set
			{
				this._supportedIDs = value;
			}
		}

		public string FixingMessage
		{
			get { return _fixingMessage; }
			set { _fixingMessage = value; }
		}

		public bool IsInjected
		{
			get { return _isInjected; }
			set { _isInjected = value; }
		}

		public Location Placement
		{
			get { return _placement; }
			set { _placement = value; }
		}

		public Guid ParentSupporterId
		{
			get { return _parentSupporterId; }
			set { _parentSupporterId = value; }
		}

		public Point2D ParentLocation
		{
			get { return _parentLocation; }
			set { _parentLocation = value; }
		}

		public int SupportedCount
		{
			get
			{
				// Counts the framing trusses, and gives 0 when the collection is null.
				int numberConnected = 0;
				if (this._framingTrusses != null)
					numberConnected = this._framingTrusses.Count;
				return numberConnected;
			}
		}

		public List<SkewInformation> SupportedSkewInformationCollection
		{
			get
			{
				// A new list is built on every call, with one entry per truss in collection order;
				// the first argument is true only when that truss's skew is Left.
				List<SkewInformation> result = new List<SkewInformation>();
				if (_framingTrusses != null)
				{
					foreach (FramingTruss framingTruss in _framingTrusses)
					{
						result.Add(new SkewInformation((framingTruss.Skew == TrussSkew.Left), framingTruss.SkewAngle));
					}
				}
				return result;
			}
		}

		public float FramingTrussDepth
		{
			get { return _framingTrussDepth; }
			set { _framingTrussDepth = value; }
		}

		public bool IsUserSelected
		{
			get { return _isUserSelected; }
			set { _isUserSelected = value; }
		}
		#endregion

		#region Public Methods
		public bool IsHoldDown()
		{
			return _used == ExternalConnectorUsage.Holddown;
		}

		public float GetMinimumSideNailing(float seatLength)
		{
			// Starts at 0 and keeps the largest value any truss reports for the given seat length,
			// so with no trusses the result is 0; trusses giving 2.5 and 4.0 yield 4.0.
			float minimumSideNailing = 0.0f;
			foreach (FramingTruss framingTruss in FramingTrusses)
			{
				minimumSideNailing = (float)System.Math.Max(framingTruss.GetMinimumSideNailing(seatLength), minimumSideNailing);
			}
			return minimumSideNailing;
		}

		/// <summary>
		/// Only the first framing truss decides the position. Returns None when no hanger is
		/// selected, there are no trusses, or the usage is neither Hanger nor Holddown.
		/// </summary>
		public HangerPosition GetHangerPosition()
		{
			HangerPosition hangerPosition = HangerPosition.None;
			if (!string.IsNullOrEmpty(_selectedHanger) && FramingTrusses.Count > 0 && FramingTrusses[0] != null)
			{
				if (_used == ExternalConnectorUsage.Hanger)
				{
					// A hanger whose first truss has a horizontal direction other than Front or
					// Back keeps the None result.
					if (FramingTrusses[0].HorzDir == TrussHorzDir.Front)
						hangerPosition = HangerPosition.FrontFace;
					else if (FramingTrusses[0].HorzDir == TrussHorzDir.Back)
						hangerPosition = HangerPosition.BackFace;
				}
				else if (_used == ExternalConnectorUsage.Holddown)
				{
					// Compares only y coordinates: a bearing at y = 0 under a truss at y = 100
					// gives TopEdge, and equal y values give BottomEdge.
					if (FramingTrusses[0].BearingLoc.y < FramingTrusses[0].TrussLoc.y)
						hangerPosition = HangerPosition.TopEdge;
					else
						hangerPosition = HangerPosition.BottomEdge;
				}
			}
			return hangerPosition;
		}

		/// <summary>
		/// Returns without change for null or self. The existing truss collection is kept and
		/// refilled with the same truss objects as the source, so _framingTrusses must be non-null,
		/// which Initialize ensures.
		/// </summary>
		public virtual void Copy(ExternalConnectionInfo from)
		{
			if (from == null || this == from)
				return;
			_isStandard = from.IsStandard;
			_isFactoryFitted = from.IsFactoryFitted;
			_isFastenerOnly = from.IsFastenerOnly;
			_isUseActualJointGroup = from.IsUseActualJointGroup;
			_isWall = from.IsWall;
			_isBlockHeel = from.IsBlockHeel;
			_isBearingEnhancer = from.IsBearingEnhancer;
			_quantity = from.Quantity;
			_wallJointGroup = from.WallJointGroup;
			_wallDepth = from.WallDepth;
			_designFlag = from.DesignFlag;
			_used = from.Used;
			_location = from.Location;
			_locationMin = from.LocationMin;
			_locationMax = from.LocationMax;
			_framingTrussDepth = from.FramingTrussDepth;
			_framingTrusses.Clear();
			_framingTrusses.AddRange(from.FramingTrusses);
			_inventoryID = from.InventoryID;
			_considerList = from.ConsiderList; // shallow copy
			_considerListID = from._considerListID;
			_selectedHanger = from.SelectedHanger;
			_material = from.Material;
			_materialID = from._materialID;
			_name = from.Name;
			_fixDesc = from.FixDesc;
			_fixTitle = from.FixTitle;
			_fixingMount = from.FixingMount;
			_isNail = from.IsNail;
			_isGeometricalFitOnly = from.IsGeometricalFitOnly;
			_memberLabel = from.MemberLabel;
			_chordType = from.ChordType;
			_timberGroup = from.TimberGroup;
			_connectionFace = from.ConnectionFace; 
			// The SupportedIDs list is shared by reference, so adding or removing IDs through
			// either object changes both.
			this._supportedIDs = from.SupportedIDs;
			_fixingMessage = from.FixingMessage;
			_isInjected = from.IsInjected;
			_placement = from.Placement;
			_parentSupporterId = from.ParentSupporterId;
			_parentLocation = from.ParentLocation;
			_isUserSelected = from._isUserSelected;
		}

		public virtual object Clone()
		{
			// MemberwiseClone shares every reference field with the source, including SupportedIDs
			// and ConsiderList; only the truss collection is replaced with a deep clone.
			ExternalConnectionInfo result = (ExternalConnectionInfo)MemberwiseClone();
			result.FramingTrusses = FramingTrusses == null ? null : (FramingTrussCollection)CloneHelper.DeepClone(FramingTrusses);
			return result;
		}
		#endregion

		#region Private Fields

		bool _isStandard;
		bool _isFactoryFitted;
		bool _isFastenerOnly;
		bool _isUseActualJointGroup;
		bool _isWall;
		bool _isBlockHeel;
		bool _isBearingEnhancer;
		int _quantity;
		long _wallJointGroup;
		float _wallDepth;
		Point2D _location;
		Point2D _locationMin;
		Point2D _locationMax;
		DesignFlag _designFlag;
		ExternalConnectorUsage _used;
		FramingTrussCollection _framingTrusses;
		float _framingTrussDepth;
		string _inventoryID;
		/// <summary>
		/// The consider list object is marked NonSerialized while its Guid below is not.
		/// </summary>
		[NonSerialized]
		IConsiderList _considerList;
		Guid _considerListID;
		[NonSerialized]
		IMaterial _material;
		Guid _materialID;
		string _selectedHanger;
		string _name;
		string _fixDesc;
		string _fixTitle;
		FixingMount _fixingMount;
		bool _isNail;
		bool _isGeometricalFitOnly;
		ConnectionFace _connectionFace; 
		List<Guid> _supportedIDs;
		string _fixingMessage;
		bool _isInjected;
		Location _placement;
		Guid _parentSupporterId;
		Point2D _parentLocation;
		bool _isUserSelected;
		#endregion
		//	We decided to add this information after the old legacy code.  So place here rather than in the 
		//	public declaration.
		string _memberLabel;
		ChordType _chordType;
		int _timberGroup; 
	}
}
