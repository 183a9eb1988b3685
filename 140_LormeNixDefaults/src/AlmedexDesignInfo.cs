/*
 * Gathers the per-design options for a truss. Some are stored directly; others are forwarded to a
 * shared general-preferences object of type TGeneralPreferences. Copy and Clone differ in what
 * they share: Copy reuses the target's existing list and copies references to the preferences'
 * values, while Clone duplicates the preferences and the part-number list. Serialization goes
 * through SerializationHelper. The SerializationInfo is kept until OnDeserialization rebuilds the
 * fixity brace token. The nailing fastener itself is not serialized; only its Id is stored.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	public abstract class AlmedexDesignInfo<TGeneralPreferences> : IAlmedexDesignInfo, IDesignInfo, ICloneable, ISerializable, IDeserializationCallback
		where TGeneralPreferences : AlmedexGeneralPreferences
	{
		/// <summary>
		/// Initialize never assigns this, so each forwarding property below needs
		/// GeneralPreferences set first.
		/// </summary>
		private TGeneralPreferences _generalPreferences;

		private Int32            _size;
		private Boolean          _memberFixity;
		private Boolean          _designStrength;
		private Boolean          _recutAtSizeChange;
		private Boolean			 _recompStiffAtGradeChange;
		private Boolean          _designShear;
		private FixityToken      _fixityBraceToken;
		private Single           _maxCsi;
		private Single           _maxSsi;
		private Single           _maxBearingStressIndex;
		private Single			 _eiChange;
		private Boolean			 _addVerticalWebRefLinesOnly;
		private Int32			 _failCategory;
		private Int32			 _failType;
		/// <summary>
		/// This mirrors NailingChoice.Id. It stays Guid.Empty when no fastener is chosen, and it is
		/// the part of the nailing choice with no NonSerialized mark.
		/// </summary>
		private Guid			 _nailingChoiceID = Guid.Empty;

		private List<Int32> _partNumbersInTruss;
		private Boolean _tryAllTimberSizesForDeflection;
	
		[NonSerialized]
		private IFastener	_nailingChoice;
		/// <summary>
		/// This is set only by the deserialization constructor. OnDeserialization clears it after
		/// use, so that work runs at most once.
		/// </summary>
		[NonSerialized]
		private SerializationInfo _serializationInfo;

		#region Constructors
		public AlmedexDesignInfo()
		{
			this.Initialize();
		}
		/// <summary>
		/// Initialize runs before SetFields, so any field the helper does not assign keeps its
		/// reset value. The info is kept for OnDeserialization, which still has to rebuild the
		/// fixity token.
		/// </summary>
		protected AlmedexDesignInfo(SerializationInfo info, StreamingContext context)
		{
			this.Initialize();

			SerializationHelper.SetFields(this, info, context);

			this._serializationInfo = info;
		}
		#endregion
		#region Methods
		#region Virtual Methods
		/// <summary>
		/// InitArrays runs first and gives PartNumbersInTruss a fresh empty list. The nailing
		/// fields and the preferences are left as they are.
		/// </summary>
		public virtual void Initialize()
		{
			this.InitArrays();

			this._size                     = 0;
			this._memberFixity             = false;
			this._designStrength           = false;
			this._recutAtSizeChange        = false;
			this._recompStiffAtGradeChange = false;
			this._designShear              = false;
			this._maxCsi                   = 0;
			this._maxSsi                   = 0;
			this._maxBearingStressIndex    = 0;
			this._eiChange                 = 0;
			this._addVerticalWebRefLinesOnly = false;
			this._failCategory             = 0;
			this._failType                 = 0;
			this._tryAllTimberSizesForDeflection = false;
			this._fixityBraceToken         = null;
		}
		public virtual void InitArrays()
		{
			this.PartNumbersInTruss = new List<Int32>();
		}
		#endregion
		#endregion
		#region Properties
		/// <summary>
		/// Provides access to the child generalPreferences container.
		/// </summary>
		public TGeneralPreferences GeneralPreferences
		{
			get { return this._generalPreferences; }
			set { this._generalPreferences = value; }
		}

		public Int32             Size
		{
			get { return _size; }
			set { _size = value; }
		}

		public Boolean           MemberFixity
		{
			get { return _memberFixity; }
			set { _memberFixity = value; }
		}
		
		public Boolean           DesignStrength
		{
			get { return _designStrength; }
			set { _designStrength = value; }
		}
		
		public Boolean           RecutAtSizeChange
		{
			get { return _recutAtSizeChange; }
			set { _recutAtSizeChange = value; }
		}
		
		public Boolean			 RecompStiffAtGradeChange
		{
			get { return _recompStiffAtGradeChange; }
			set { _recompStiffAtGradeChange = value; }
		}
		
		public Boolean           DesignShear
		{
			get { return _designShear; }
			set { _designShear = value; }
		}
		
		public Fixity            FixityBrace
		{
			// A null token is not stored. The getter builds a default token on each read and
			// returns that token's Fixity.
			get { return (_fixityBraceToken == null) ? FixityToken.NewInstance().Fixity : _fixityBraceToken.Fixity; }
			// Each assignment replaces the token with a new instance built from the value.
			set { _fixityBraceToken = FixityToken.NewInstance(value); }
		}
		
		public Single            MaxCsi
		{
			get { return _maxCsi; }
			set { _maxCsi = value; }
		}
		
		public Single            MaxSsi
		{
			get { return _maxSsi; }
			set { _maxSsi = value; }
		}

		public Single            MaxBearingStressIndex 
		{
			get { return _maxBearingStressIndex; }
			set { _maxBearingStressIndex = value; }
		}

		public Single EiChange
		{
			get { return _eiChange; }
			set { _eiChange = value; }
		}

		public Boolean AddVerticalWebRefLinesOnly
		{
			get { return _addVerticalWebRefLinesOnly; }
			set { _addVerticalWebRefLinesOnly = value; }
		}

		public Int32 FailCategory
		{
			get { return _failCategory; }
			set { _failCategory = value; }
		}

		public Int32 FailType
		{
			get { return _failType; }
			set { _failType = value; }
		}

		public Boolean UseShearForceForLumberCycling 
		{
			// This is stored in the preferences object rather than in this class, so it reads and
			// writes GeneralPreferences directly.
			get { return _generalPreferences.UseShearForceForLumberCycling; }
			set { _generalPreferences.UseShearForceForLumberCycling = value; }
		}
		
		public List<Int32> PartNumbersInTruss
		{
			// The list is created lazily, so reading this property never yields null, even after
			// null was assigned.
			get 
			{
				if(_partNumbersInTruss == null)
				{
					_partNumbersInTruss = new List<Int32>();
				}
				return _partNumbersInTruss;
			}
			set { _partNumbersInTruss = value; }
		}

		public Boolean TryAllTimberSizesForDeflection
		{
			get { return _tryAllTimberSizesForDeflection; }
			set { _tryAllTimberSizesForDeflection = value; }
		}

		#region Nailing 
		public IFastener NailingChoice 
		{
			get { return _nailingChoice; }
			set 
			{
				// The fastener and its Id are always updated together, so NailingChoiceID matches
				// NailingChoice.Id or is Guid.Empty.
				if (value != null)
				{
					_nailingChoice = value;
					_nailingChoiceID = _nailingChoice.Id;
				}
				else
				{
					_nailingChoice = null;
					_nailingChoiceID = Guid.Empty;
				}
			}

		}

		public Guid NailingChoiceID
		{
			get { return this._nailingChoiceID; }
			// The setter is protected so that derived types can restore the Id, for example after
			// deserialization when no fastener object exists.
			protected set { this._nailingChoiceID = value; }
		}
		#endregion
		#endregion
		#region Methods
		#region IClone Members
		#region Virtual Methods
		/// <summary>
		/// Copy overwrites this object from another instance and returns early for null or self.
		/// The preferences are copied into the existing preferences object rather than replaced.
		/// </summary>
		public virtual void Copy(AlmedexDesignInfo<TGeneralPreferences> from)
		{
			if (from == null)
			{
				return;
			}

			if (object.ReferenceEquals(this, from))
			{
				return;
			}

			this.GeneralPreferences.Copy(from.GeneralPreferences);
			// The target keeps its own list instance. It is cleared and refilled with the source's
			// elements, so the two objects never end up sharing one list.
			this.PartNumbersInTruss        = (from.PartNumbersInTruss == null) ? null : (this.PartNumbersInTruss == null) ? new List<Int32>() : this.PartNumbersInTruss;
			if (this.PartNumbersInTruss != null && !object.ReferenceEquals(this.PartNumbersInTruss, from.PartNumbersInTruss))
			{
				this.PartNumbersInTruss.Clear();
				this.PartNumbersInTruss.AddRange(from.PartNumbersInTruss);
			}
			this._size                     = from.Size;
			this._memberFixity             = from.MemberFixity;
			this._designStrength           = from.DesignStrength;
			this._recutAtSizeChange        = from.RecutAtSizeChange;
			this._recompStiffAtGradeChange = from.RecompStiffAtGradeChange;
			this._designShear              = from.DesignShear;
			this._maxCsi                   = from.MaxCsi;
			this._maxSsi                   = from.MaxSsi;
			this._maxBearingStressIndex    = from.MaxBearingStressIndex;
			this._eiChange                 = from.EiChange;
			this._addVerticalWebRefLinesOnly = from.AddVerticalWebRefLinesOnly;
			this._failCategory             = from.FailCategory;
			this._failType                 = from.FailType;
			this._tryAllTimberSizesForDeflection = from.TryAllTimberSizesForDeflection;
			// The fastener and the fixity token are copied as references, so after Copy both
			// objects point to the same instances.
			this._nailingChoice            = from.NailingChoice;
			this._nailingChoiceID          = from.NailingChoiceID;
			this._fixityBraceToken         = from._fixityBraceToken;
		}
		#endregion
		#region Implementation of ICloneable
		public virtual object Clone()
		{
			// MemberwiseClone shares every reference field, so the steps below replace the
			// preferences, the token and the list with copies of their own.
			AlmedexDesignInfo<TGeneralPreferences> designInfoCopy = (AlmedexDesignInfo<TGeneralPreferences>)MemberwiseClone();

			designInfoCopy.GeneralPreferences = (TGeneralPreferences)this.GeneralPreferences.Clone();
			// When the source has no token, it is given a default one first. This changes the
			// source object itself.
			if (this._fixityBraceToken == null)
			{
				this._fixityBraceToken = FixityToken.NewInstance();
			}
			// Going through the FixityBrace setter gives the copy a new token built from the same
			// Fixity.
			designInfoCopy.FixityBrace = this._fixityBraceToken.Fixity;
			// The copy receives a new list with the same elements. The nailing fastener stays
			// shared with the source.
			designInfoCopy.PartNumbersInTruss = (this.PartNumbersInTruss == null) ? null : CloneHelper.ShallowClone(this.PartNumbersInTruss);
			return designInfoCopy;
		}
		#endregion
		#endregion
		#endregion
		#region IDesignInfo Properties
		#region IAlmedexDesignInfo members
		/// <summary>
		/// These explicit members forward straight to _generalPreferences. Reading them through the
		/// interface therefore reflects and changes the shared preferences object.
		/// </summary>
		Boolean IAlmedexDesignInfo.CheckStockLength
		{
			get { return this._generalPreferences.CheckStockLength; }
			set { this._generalPreferences.CheckStockLength = value; }
		}

		Boolean IAlmedexDesignInfo.PinnedFieldSplices
		{
			get { return this._generalPreferences.PinnedFieldSplices; }
			set { this._generalPreferences.PinnedFieldSplices = value; }
		}

		Boolean IAlmedexDesignInfo.PinnedSplices
		{
			get { return this._generalPreferences.PinnedSplices; }
			set { this._generalPreferences.PinnedSplices = value; }
		}

		Boolean IAlmedexDesignInfo.SpliceLocationsNeedChecking
		{
			get { return this._generalPreferences.SpliceLocationsNeedChecking; }
			set { this._generalPreferences.SpliceLocationsNeedChecking = value; }
		}

		Boolean IAlmedexDesignInfo.RevertPinnedSplices
		{
			get { return this._generalPreferences.RevertPinnedSplices; }
			set { this._generalPreferences.RevertPinnedSplices = value; }
		}
		
		Boolean IAlmedexDesignInfo.WetService
		{
			get { return this._generalPreferences.WetService; }
			set { this._generalPreferences.WetService = value; }
		}

		Boolean IAlmedexDesignInfo.LongSpanDesign
		{
			get { return this._generalPreferences.LongSpanDesign; }
			set { this._generalPreferences.LongSpanDesign = value; }
		}
		#endregion
		#region IDesignInfo members
		/// <summary>
		/// This read-only view exposes the same stored flags as the read-write interface members
		/// above.
		/// </summary>
		Boolean IDesignInfo.CheckStockLength          {get { return this._generalPreferences.CheckStockLength;}}
		Boolean IDesignInfo.PinnedFieldSplices        {get { return this._generalPreferences.PinnedFieldSplices;}}
		Boolean IDesignInfo.PinnedSplices             {get { return this._generalPreferences.PinnedSplices;}}
		Boolean IDesignInfo.WetService                {get { return this._generalPreferences.WetService;}}
		Boolean IDesignInfo.LongSpanDesign            {get { return this._generalPreferences.LongSpanDesign;}}
		#endregion
		#endregion

		#region ISerializable Members
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			this.GetObjectData(info, context);
		}
		/// <summary>
		/// Derived types can override this hook. The explicit ISerializable member always routes
		/// here.
		/// </summary>
		protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}
		#endregion
		#region IDeserializationCallback Members
		public virtual void OnDeserialization(Object sender)
		{
			// When the stream holds a "_fixityBrace" entry, the token is built from that Fixity.
			// Otherwise the token restored by SetFields is passed through FixityToken.Intern, and
			// the result is kept.
			if (this._serializationInfo != null)
			{
				if (SerializationHelper.ContainsName(this._serializationInfo, "_fixityBrace"))
				{
					this._fixityBraceToken = FixityToken.NewInstance((Fixity)this._serializationInfo.GetValue("_fixityBrace", typeof(Fixity)));
				}
				else
				{
					this._fixityBraceToken = FixityToken.Intern(this._fixityBraceToken);
				}
				this._serializationInfo = null;
			}
		}
		#endregion
	}
}
