using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.Truss.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Truss
{
  /// <summary>
  /// The settings for a dropped top chord
  /// </summary>
  [Serializable]
  public class DropTopSettings : ISerializable, IRakingTopChordData
  {
    /// <summary>
    /// The version is stored with the object and drives the upgrade of older saved data. Add a new
    /// member and point Current at it whenever a field's meaning or name changes.
    /// </summary>
    private enum SerializedVersion : byte
    {
      BaseVersion = 0,
      IntroducedAdvancedDropTop = 1,
      Current = IntroducedAdvancedDropTop
    }

    #region Fields

		private DropTopOptions _dropTopState;
    private float _dropTopDistance;
		private float _leftHeelOffset;
		private MemberSpacingOrientation _leftHeelOffsetOrientation;
		private RakingTopChordTypes _leftRakingTopChordType;
		private float _rightHeelOffset;
		private MemberSpacingOrientation _rightHeelOffsetOrientation;
		private RakingTopChordTypes _rightRakingTopChordType;
		private float _outlookerMemberDepth;
    private bool _adjustTCPoints;

    /// <summary>
    /// The version number of the serialization
    /// </summary>
    private byte _currentVersion;

    /// <summary>
    /// This holds on to the raw serialization data after the object is loaded.
    /// </summary>
    [NonSerialized]
    private SerializationInfo serializationFixupInfo;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructs an instance of the <see cref="DropTopSettings"/> based on the values in the <paramref name="dropTopData"/>.
    /// </summary>
    /// <param name="dropTopData">The dropped top chord data to copy.</param>
    public DropTopSettings(IRakingTopChordData dropTopData)
    {
      // Defaults are applied first, so any value the source leaves alone keeps its default.
      this.initialize();

    	_dropTopState = dropTopData.DropTopState;
      // A near-zero drop distance from the source is ignored, and the 3.5 default from initialize
      // stays in place. When the distance is non-zero, the outlooker depth is set to match it.
      if (Tolerance.IsNearZero(dropTopData.DropTopDistance) == false)
      {
        _dropTopDistance = dropTopData.DropTopDistance;
      	_outlookerMemberDepth = dropTopData.DropTopDistance;
      }

    	_leftHeelOffset = dropTopData.LeftHeelOffset;
    	_leftHeelOffsetOrientation = dropTopData.LeftHeelOffsetOrientation;
    	_leftRakingTopChordType = dropTopData.LeftRakingTopChordType;

    	_rightHeelOffset = dropTopData.RightHeelOffset;
    	_rightHeelOffsetOrientation = dropTopData.RightHeelOffsetOrientation;
    	_rightRakingTopChordType = dropTopData.RightRakingTopChordType;

			// A general drop with no raking chord on either side switches on top chord point
			// adjustment. Every other combination leaves it false.
			if (DropTopState == DropTopOptions.Yes
				&& _leftRakingTopChordType == RakingTopChordTypes.None
				&& _rightRakingTopChordType == RakingTopChordTypes.None)
			{
				_adjustTCPoints = true;
			}

		}

		/// <summary>
    /// Constructs an instance of the <see cref="DropTopSettings"/> object.
    /// </summary>
    public DropTopSettings()
    {
		  this.initialize();
    }

    /// <summary>
    /// Deserializes an instance of the class.
    /// </summary>
    /// <param name="info">The serialization metadata.</param>
    /// <param name="context">The stream context information.</param>
    public DropTopSettings(SerializationInfo info, StreamingContext context)
    {
      // Nothing has been assigned to _currentVersion at this point, so it is still 0. This means
      // the legacy "_isDropTop" value is read whenever it is present.
      if (_currentVersion < (byte)SerializedVersion.IntroducedAdvancedDropTop)
      {
				if (info != null &&
					SerializationHelper.ContainsName(info, "_isDropTop"))
				{
					bool dropTop = (bool)info.GetValue("_isDropTop", typeof(bool));
					// The older boolean form is mapped onto the enum: true becomes
					// DropTopAllGeneral and false becomes NotDropTop.
					_dropTopState = dropTop
						? DropTopOptions.Yes
						: DropTopOptions.No;
				}
      }

      // The version is set to Current before SetFields runs. A version that was saved with the
      // object can then overwrite it.
      _currentVersion = (byte)SerializedVersion.Current;

      SerializationHelper.SetFields(this, info, context);
      this.serializationFixupInfo = info;
    }

    #endregion

    #region ISerializable
    /// <summary>
    /// Completes the serialization of the object and saves all necessary data.
    /// </summary>
    /// <param name="info">Serialization metadata.</param>
    /// <param name="context">Stream context information.</param>
    [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.GetFieldData(this, info, context);
    }
    #endregion

    #region IDropTopData
    /// <summary>
    /// Gets or sets whether or not this member is a dropped top chord or not.
    /// </summary>
    public DropTopOptions DropTopState
    {
      get { return _dropTopState; }
      set { _dropTopState = value; }
    }

    /// <summary>
    /// Gets or sets the distance that the dropped top chord is recessed from the overall chord.
    /// </summary>
    public float DropTopDistance
    {
      get { return _dropTopDistance; }
      set { _dropTopDistance = value; }
    }
		/// <summary>
		/// Gets or sets the heel offset for left the rake.
		/// </summary>
		public float LeftHeelOffset
		{
			get { return _leftHeelOffset; }
			set { _leftHeelOffset = value; }
		}

		/// <summary>
		/// Gets or sets the orientation reference point for the left heel offset.
		/// </summary>
		public MemberSpacingOrientation LeftHeelOffsetOrientation
		{
			get { return _leftHeelOffsetOrientation; }
			set { _leftHeelOffsetOrientation = value; }
		}

		/// <summary>
		/// Gets or the type of notching application that is used to check Raking Top for notching on left side of plate.
		/// </summary>
		public RakingTopChordNotchingApplicationTypes LeftRakingTopChordNotchingApplicationType
		{
			// Notching is not applied here. The property always reports None with a zero
			// tolerance.
			get { return RakingTopChordNotchingApplicationTypes.None; }
		}

		/// <summary>
		/// Gets or sets the tolerance to use when checking Raking Top for notching on the left side.
		/// </summary>
		public float LeftRakingTopChordNotchingTolerance
		{
			get { return 0.0f; }
		}

		/// <summary>
		/// Gets the locations where outriggers might be added to long unbraced left Raking Top
		/// without a drop cut to help brace the raking chord.
		/// </summary>
		public List<IOutriggerLocation> LeftRakingTopChordOutriggersLocations
		{
			// This always returns null, not an empty list, so callers must check for null before
			// looping.
			get { return null; }
		}

		/// <summary>
		/// Gets or sets the type of raking top chord for Left.
		/// </summary>
		/// <value>The type of raking top chord.</value>
		public RakingTopChordTypes LeftRakingTopChordType
		{
			get { return _leftRakingTopChordType; }
			set { _leftRakingTopChordType = value; }
		}

		/// <summary>
    /// If outlooker is located at the start node of the member, the depth of the dropped portion.  
    /// This will also modify the drop top distance to allow for a consistent depth of the material, even
    /// if it's cut at an angle (like Structure's ZHangers).
    /// Physically, the distance the link is offset from the truss = distance - depth.
    /// </summary>
    public float OutlookerMaterialDepth
    {
      get { return _outlookerMemberDepth; }
			set { _outlookerMemberDepth = value; }
    }

    /// <summary>
    /// Gets or sets the heel offset for right the rake.
    /// </summary>
    public float RightHeelOffset
	  {
      get { return _rightHeelOffset; }
      set { _rightHeelOffset = value; }
    }

    /// <summary>
    /// Gets or sets the orientation reference point for the right heel offset.
    /// </summary>
    public MemberSpacingOrientation RightHeelOffsetOrientation
	  {
      get { return _rightHeelOffsetOrientation; }
      set { _rightHeelOffsetOrientation = value; }
    }

		/// <summary>
		/// Gets or the type of notching application that is used to check Raking Top for notching on right side of plate.
		/// </summary>
		public RakingTopChordNotchingApplicationTypes RightRakingTopChordNotchingApplicationType
		{
			get { return RakingTopChordNotchingApplicationTypes.None; }
		}

		/// <summary>
		/// Gets or sets the tolerance to use when checking Raking Top for notching on the right side.
		/// </summary>
		public float RightRakingTopChordNotchingTolerance
		{
			get { return 0.0f; }
    }

		/// <summary>
		/// Gets the locations where outriggers might be added to long unbraced right Raking Top
		/// without a drop cut to help brace the raking chord.
		/// </summary>
		public List<IOutriggerLocation> RightRakingTopChordOutriggersLocations
		{
			get { return null; }
		}

		/// <summary>
		/// Gets or sets the type of raking top chord for right.
		/// </summary>
		/// <value>The type of raking top chord.</value>
		public RakingTopChordTypes RightRakingTopChordType
		{
			get { return _rightRakingTopChordType; }
			set { _rightRakingTopChordType = value; }
		}

		/// <summary>
		/// Gets or sets whether the Top Chord Design Points of the Raking Top panel should be
		/// Updated to be as described by the drop and parameters set forth in this object.
		/// </summary>
		public bool AdjustTCPoints
		{
			get { return _adjustTCPoints; }
			set { _adjustTCPoints = value; }
		}

		#endregion

		/// <summary>
		/// Compares two instances of <see cref="DropTopSettings"/> to see if they have the same values.
		/// </summary>
		/// <param name="checkDropTopSettings">The settings to compare to this instance.</param>
		/// <returns>True if the settings are equal.</returns>
		public bool AreSame(DropTopSettings checkDropTopSettings)
    {
      if (this.DropTopState != checkDropTopSettings.DropTopState)
      {
        return false;
      }

      // When neither object is a dropped chord, all the remaining values are ignored, and two
      // non-drop settings count as the same. AdjustTCPoints is never compared.
      if (this.DropTopState != DropTopOptions.No)
			{
				// Float values are compared by testing whether their difference is near zero, so
				// small rounding differences are tolerated.
				if (Tolerance.IsNearZero(this.DropTopDistance - checkDropTopSettings.DropTopDistance) == false)
					{ return false; }
				if (Tolerance.IsNearZero(this.OutlookerMaterialDepth - checkDropTopSettings.OutlookerMaterialDepth) == false)
					{ return false; }
				if (Tolerance.IsNearZero(this.LeftHeelOffset - checkDropTopSettings.LeftHeelOffset) == false)
					{ return false; }
				if (this.LeftHeelOffsetOrientation != checkDropTopSettings.LeftHeelOffsetOrientation)
					{ return false; }
				if (this.LeftRakingTopChordType != checkDropTopSettings.LeftRakingTopChordType)
					{ return false; }
				if (Tolerance.IsNearZero(this.RightHeelOffset - checkDropTopSettings.RightHeelOffset) == false)
					{ return false; }
				if (this.RightHeelOffsetOrientation != checkDropTopSettings.RightHeelOffsetOrientation)
					{ return false; }
				if (this.RightRakingTopChordType != checkDropTopSettings.RightRakingTopChordType)
					{ return false; }
      }

      return true;
    }

    /// <summary>
    /// Copies the data from the <paramref name="from"/> object into this object.
    /// </summary>
    /// <param name="from">The <see cref="DropTopSettings"/> to copy.</param>
    public void Copy(DropTopSettings from)
    {
      if (from == null || (this == from))
      {
        return;
      }

      // The version is copied along with the data, so the copy is serialized under the same
      // version as its source.
      this._currentVersion = from._currentVersion;
      this._dropTopState = from._dropTopState;
      this._dropTopDistance = from.DropTopDistance;
			this._outlookerMemberDepth = from.OutlookerMaterialDepth;
			this._leftHeelOffset = from.LeftHeelOffset;
			this._leftHeelOffsetOrientation = from.LeftHeelOffsetOrientation;
			this._leftRakingTopChordType = from.LeftRakingTopChordType;
			this._rightHeelOffset = from.RightHeelOffset;
			this._rightHeelOffsetOrientation = from.RightHeelOffsetOrientation;
			this._rightRakingTopChordType = from.RightRakingTopChordType;
			this._adjustTCPoints = from._adjustTCPoints;
		}

		private void initialize()
    {
      this._currentVersion = (byte)SerializedVersion.Current;

      this._dropTopState = DropTopOptions.No;
			// These are the defaults. Drop distance and outlooker depth are both 3.5, and each
			// heel offset is 24 measured from the outside.
			this._dropTopDistance = 3.5f;
			this._outlookerMemberDepth = 3.5f;
			this._leftHeelOffset = 24.0f;
			this._leftHeelOffsetOrientation = MemberSpacingOrientation.Outside;
			this._leftRakingTopChordType = RakingTopChordTypes.None;
			this._rightHeelOffset = 24.0f;
			this._rightHeelOffsetOrientation = MemberSpacingOrientation.Outside;
			this._rightRakingTopChordType = RakingTopChordTypes.None;
			this._adjustTCPoints = false;
		}
	}
}
