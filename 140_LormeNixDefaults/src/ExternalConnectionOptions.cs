/*
 * Stores the settings for one external connection type: design flags, nail force and
 * multi-connection load limits, assumed joint groups, an assumed wall top plate depth, and an
 * optional consider list tracked together with its Guid. Defaults come either from the field
 * initializers or from Initialize, and these differ, so the starting state depends on which
 * constructor ran. Copy and the copy constructor set every field, Equals compares all of them
 * except the consider list ID, and serialization goes through SerializationHelper in both
 * directions. Clone and Copy share the consider list object rather than duplicating it.
 */
using System;
using LormeNix.Foundation.Utilities.Serialization;
using System.Runtime.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Summary description for ExternalConnectionOptions.
	/// </summary>
	[Serializable]
	public class ExternalConnectionOptions : IExternalConnectionOptions, ICloneable, ISerializable
	{
		private ExternalConnectionType		_connectionType		= ExternalConnectionType.None;
		private bool						_autoDesign			= false;
		private bool						_useNonStockHangers = false;
		private bool						_calculateConnectorZeroUplift = false;
		private bool						_designOverStressed = false;
		private bool						_blockReducedHeel   = false;
		private bool						_allowNail			= false;
		private bool						_allowAntiSplitPlateUsage = false;
		private bool                        _designForGeometricalFitOnly = false;
		private float						_maxNailForce		= 0.0F;
        private float                       _maxNailForceLimit  = 0.0F;
		private bool						_createMultiConnection = false;
		private float						_minMultiConnectionLoad = 0.0F;
		private bool						_useHeldDownTrussActualJointGroup = true;
		private int							_heldDownTrussAssumedJointGroup = 1;
		/// <summary>
		/// The value 35 survives only when Initialize is not run, as with the
		/// ExternalConnectionType constructor, because Initialize sets 90.
		/// </summary>
		private float						_wallAssumedTopPlateDepth = 35.0F;
		private int							_wallAssumedJointGroup = 1;
		/// <summary>
		/// The consider list object is marked [NonSerialized]; _considerListID beside it holds the
		/// list's Id, and the ConsiderList setter sets both together.
		/// </summary>
		[NonSerialized]
		private IConsiderList				_considerList = null;
		private Guid						_considerListID = Guid.Empty;
		private bool						_minimiseStrapLength = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public ExternalConnectionOptions() 
		{
			// After this call WallAssumedTopPlateDepth is 90, not the 35 of its field initializer.
			Initialize();
		}

		public ExternalConnectionOptions(ExternalConnectionType connectionType)
		{
			// This constructor skips Initialize, so every other field keeps its initializer value;
			// for example WallAssumedTopPlateDepth is 35 here, while the parameterless constructor
			// gives 90.
			_connectionType = connectionType;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="options"> the options to copy</param>
		public ExternalConnectionOptions(ExternalConnectionOptions options)
		{
			// A null argument gives the same state as the parameterless constructor; otherwise
			// Copy sets every field from the argument, so none of the field initializer values
			// remain.
			if (options != null)
			{
				this.Copy(options);
			}
			else
			{
				Initialize();
			}
		}

		/// <summary>
		/// Serialization Constructor
		/// </summary>
		protected ExternalConnectionOptions(SerializationInfo info, StreamingContext context)
		{
			// Initialize runs first, so any field that SetFields leaves unassigned keeps its
			// Initialize value, such as a wall top plate depth of 90.
			Initialize();
			SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// Initializes objects member variables.
		/// </summary>
		public virtual void Initialize()
		{
			_connectionType	= ExternalConnectionType.None;
			_autoDesign		= false;
			_useNonStockHangers = false;
			_calculateConnectorZeroUplift = false;
			_designOverStressed	= false;
			_blockReducedHeel	= false;
			_allowNail			= false;
			_allowAntiSplitPlateUsage = false;
			_designForGeometricalFitOnly = false;
			_maxNailForce		= 0.0F;
            _createMultiConnection = false;
            _minMultiConnectionLoad = 0.0F;
            _useHeldDownTrussActualJointGroup = true;
            _heldDownTrussAssumedJointGroup = 1;
            _wallAssumedTopPlateDepth = 90;
            _wallAssumedJointGroup = 1;
            _considerList = null;
            _considerListID = Guid.Empty;
            _minimiseStrapLength = false;
            _maxNailForceLimit = 0.0F;
		}

        #region ISerializable Members

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The explicit interface method only forwards to the protected virtual overload, so a
			// derived class can override how fields are written.
			GetObjectData(info, context);
		}

		protected virtual void GetObjectData(SerializationInfo info,  StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

        #endregion


		public ExternalConnectionType ExternalConnectionType
		{
			get
			{
				return _connectionType;
			}
			set
			{
				_connectionType= value;
			}
		}

		public bool AutoDesign
		{
			get
			{
				return _autoDesign;
			}
			set
			{
				_autoDesign = value;
			}
		}

		public bool UseNonStockHangers
		{
			get
			{
				return _useNonStockHangers;
			}
			set
			{
				_useNonStockHangers = value;
			}
		}

		public bool CalculateConnectorZeroUplift
		{
			get
			{
				return _calculateConnectorZeroUplift;
			}
			set
			{
				_calculateConnectorZeroUplift = value;
			}
		}

		public bool DesignOverStressed
		{
			get
			{
				return _designOverStressed;
			}
			set
			{
				_designOverStressed = value;
			}
		}

		public bool BlockReducedHeel
		{
			get
			{
				return _blockReducedHeel;
			}
			set
			{
				_blockReducedHeel = value;
			}
		}

		public bool AllowNail
		{
			get
			{
				return _allowNail;
			}
			set
			{
				_allowNail = value;
			}
		}

		public bool AllowAntiSplitPlateUsage
		{
			get
			{
				return _allowAntiSplitPlateUsage;
			}
			set
			{
				_allowAntiSplitPlateUsage = value;
			}
		}

		public bool DesignForGeometricalFitOnly
		{
			get
			{
				return _designForGeometricalFitOnly;
			}
			set
			{
				_designForGeometricalFitOnly = value;
			}
		}

		public float MaxNailForce
		{
			get
			{
				return _maxNailForce;
			}
			set
			{
				_maxNailForce = value;
			}
		}

        public float MaxNailForceLimit
        {
            get
            {
                return _maxNailForceLimit;
            }
            set
            {
                _maxNailForceLimit = value;
            }
        }

        public bool CreateMultiConnection
        {
            get
            {
                return _createMultiConnection;
            }
            set
            {
                _createMultiConnection = value;
            }
        }

        public float MinMultiConnectionLoad
        {
            get
            {
                return _minMultiConnectionLoad;
            }
            set
            {
                _minMultiConnectionLoad = value;
            }
        }

		public bool UseHeldDownTrussActualJointGroup
		{
			get 
			{ 
				return _useHeldDownTrussActualJointGroup; 
			}
			set 
			{ 
				_useHeldDownTrussActualJointGroup = value; 
			}
		}

		public int HeldDownTrussAssumedJointGroup
		{
			get 
			{ 
				return _heldDownTrussAssumedJointGroup; 
			}
			set 
			{ 
				_heldDownTrussAssumedJointGroup = value; 
			}
		}

		public float WallAssumedTopPlateDepth
		{
			get 
			{ 
				return _wallAssumedTopPlateDepth; 
			}
			set 
			{ 
				_wallAssumedTopPlateDepth = value; 
			}
		}

		public int WallAssumedJointGroup
		{
			get 
			{ 
				return _wallAssumedJointGroup; 
			}
			set 
			{ 
				_wallAssumedJointGroup = value; 
			}
		}

		public IConsiderList ConsiderList
		{
			get 
			{ 
				return _considerList; 
			}
			set 
			{ 
				// The setter keeps _considerListID equal to the list's Id; assigning null sets the
				// reference to null and the ID to Guid.Empty.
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

		/// <summary>
		/// The ID has no setter; it is written only by the ConsiderList setter, Initialize and
		/// Copy.
		/// </summary>
		public Guid ConsiderListID
		{
			get 
			{ 
				return _considerListID; 
			}
		}

		public bool MinimiseStrapLength
		{
			get
			{
				return _minimiseStrapLength;
			}
			set
			{
				_minimiseStrapLength = value;
			}
		}

		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		/// <remarks> Over-ridden to compare object properties.</remarks>
		public override bool Equals(object obj) 
		{
			// Because the runtime types must match exactly, an instance of a derived class never
			// equals a base instance, even when all values are equal.
			if (obj == null || GetType() != obj.GetType()) 
			{
				return false;
			}

			// object must be good, cast it and do the compare.
			ExternalConnectionOptions that = (ExternalConnectionOptions)obj;
			// The consider list is compared by reference and its ID is not compared; floats are
			// compared exactly, so depths of 35.0 and 35.00001 make two objects unequal.
			if ((this._connectionType == that.ExternalConnectionType) &&
				(this._considerList == that.ConsiderList) &&
				(this._autoDesign == that.AutoDesign) && 
				(this._useNonStockHangers == that.UseNonStockHangers) && 
				(this._calculateConnectorZeroUplift == that.CalculateConnectorZeroUplift) && 
				(this._designOverStressed == that.DesignOverStressed) && 
				(this._blockReducedHeel == that.BlockReducedHeel) && 
				(this._allowNail == that.AllowNail) && 
				(this._allowAntiSplitPlateUsage == that.AllowAntiSplitPlateUsage) && 
				(this._designForGeometricalFitOnly == that.DesignForGeometricalFitOnly) && 
				(this._maxNailForce == that.MaxNailForce) && 
                (this._createMultiConnection == that.CreateMultiConnection) && 
                (this._minMultiConnectionLoad == that.MinMultiConnectionLoad) && 
				(this._useHeldDownTrussActualJointGroup == that.UseHeldDownTrussActualJointGroup) && 
				(this._heldDownTrussAssumedJointGroup == that.HeldDownTrussAssumedJointGroup) && 
				(this._wallAssumedTopPlateDepth == that.WallAssumedTopPlateDepth) && 
				(this._wallAssumedJointGroup == that.WallAssumedJointGroup) &&
				(this._minimiseStrapLength == that.MinimiseStrapLength) &&
                (this._maxNailForceLimit == that.MaxNailForceLimit)) 
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the hashcode for the object.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Copy's the argument's member variables
		/// </summary>
		public virtual void Copy(ExternalConnectionOptions from)
		{
			// Null and self are ignored; the consider list reference is shared with the source,
			// and the ID is taken from its field rather than re-read from the list.
			if (from != null && this != from)
			{
				_connectionType = from.ExternalConnectionType;
				_autoDesign = from.AutoDesign;
				_useNonStockHangers = from.UseNonStockHangers;
				_calculateConnectorZeroUplift = from.CalculateConnectorZeroUplift;
				_designOverStressed = from.DesignOverStressed;
				_blockReducedHeel = from.BlockReducedHeel;
				_allowNail = from.AllowNail;
				_allowAntiSplitPlateUsage = from.AllowAntiSplitPlateUsage;
				_designForGeometricalFitOnly = from._designForGeometricalFitOnly;
				_maxNailForce = from.MaxNailForce;
                _createMultiConnection = from.CreateMultiConnection;
                _minMultiConnectionLoad = from.MinMultiConnectionLoad;
				_useHeldDownTrussActualJointGroup = from.UseHeldDownTrussActualJointGroup;
				_heldDownTrussAssumedJointGroup = from.HeldDownTrussAssumedJointGroup;
				_wallAssumedTopPlateDepth = from.WallAssumedTopPlateDepth;
				_wallAssumedJointGroup = from.WallAssumedJointGroup;
				_considerList = from.ConsiderList;
				_considerListID = from._considerListID;
				_minimiseStrapLength = from.MinimiseStrapLength;
                _maxNailForceLimit = from.MaxNailForceLimit;
			}
		}

		public virtual object Clone()
		{
			// The clone is shallow: value fields are copied, and the clone shares the consider
			// list object with this instance.
			return this.MemberwiseClone();
		}
	}
}
