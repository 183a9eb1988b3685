using LormeNix.ModeledTruss;
using LormeNix.Truss.Common;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Truss
{
  /// <summary>
  /// The Single-Ply Joint Data for an engineering element in an analysis
  /// </summary>
  [Serializable]
  public class HingePlatedData : ISerializable, IHingePlatedData
  {
    #region declarations and constructors
    /// <summary>
    /// Each member marks a stored change that DeserializationCallback upgrades. Current must always
    /// name the newest member.
    /// </summary>
    private enum SerializedVersion : byte
    {
      BaseVersion = 0,
      UpdatingFoldedHeightProperty = 1,
			IncludeOverallHeightDifference = 2,
      Current = IncludeOverallHeightDifference
    }

    [NonSerialized]
    SerializationInfo fixup_only_info;
    private byte currentVersion;

    private HingePlatedType _hingePlatedType;
    private float _providedHeight;
		private bool _heightRepresentsTopStub;
		private bool _includeOverallHeightDifference;
    private float _foldedHorizontalGap;
    private HingeSplicePlateType _splicePlatetype;
    private float _minimum45DegreeButtCut;
    private bool _isFieldBreakJoint;
    private float _fieldBreakJointGap;
    private bool _useUpperTCMaterial;
    private float _upperTCMaterialSize;
    private StructureTrussMemberMaterial _upperTCMaterial;
		/// <summary>
		/// constructor
		/// </summary>
	  public HingePlatedData()
	  {
      // The version is set before initialize runs. initialize itself does not touch the version.
      currentVersion = (byte)SerializedVersion.Current;
		  this.initialize();
	  }
		/// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="hingePlatedData"> the hinge item being copied </param>
	  public HingePlatedData(IHingePlatedData hingePlatedData)
	  {
      // This constructor does not call initialize. Any field the source does not supply stays at
      // its language default, such as the material size when UseUpperTCMaterial is false.
      currentVersion = (byte)SerializedVersion.Current;

			this._hingePlatedType = hingePlatedData.HingePlatedType;
      this._providedHeight = hingePlatedData.ProvidedHeight;
			this._heightRepresentsTopStub = hingePlatedData.HeightRepresentsTopStub;
			this._includeOverallHeightDifference = hingePlatedData.IncludeOverallHeightDifference;
		  _foldedHorizontalGap = hingePlatedData.FoldedHorizontalGap;
	    this._splicePlatetype = hingePlatedData.HingeSplicePlateType;
	    this._minimum45DegreeButtCut = hingePlatedData.Minimum45DegreeButtCut;
	    this._isFieldBreakJoint = hingePlatedData.IsFieldBreakJoint;
	    this._fieldBreakJointGap = hingePlatedData.FieldBreakJointGap;
	    this._useUpperTCMaterial = hingePlatedData.UseUpperTCMaterial;
			// Upper chord material is only copied while it is in use. If the flag is set but the
			// source has no material, all three material fields are cleared, so the flag never
			// points at a null material.
			if (this._useUpperTCMaterial)
			{
				if (hingePlatedData.UpperTCMaterial != null)
				{
					this._upperTCMaterialSize = hingePlatedData.UpperTCMaterialSize;
					// A new material object is built from the source's parts, so this instance
					// does not share the source's material.
					this._upperTCMaterial = new StructureTrussMemberMaterial(hingePlatedData.UpperTCMaterial.DefaultEntityTypeMember,
																 hingePlatedData.UpperTCMaterial.DefaultMaterial,
																 hingePlatedData.UpperTCMaterial.MaterialFixity,
																  hingePlatedData.UpperTCMaterial.ConsiderList,
																  hingePlatedData.UpperTCMaterial.IsOnFlat);
				}
				else
				{
					_useUpperTCMaterial = false;
					_upperTCMaterialSize = 0.0f;
					_upperTCMaterial = null;
				}
			}
	  }

    /// <summary>
    /// Sets the fields for serialization
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    private HingePlatedData(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.SetFields(this, info, context);
      this.fixup_only_info = info;
    }

		/// <summary>
		/// The upgrade runs after the whole object graph has been restored. By then the fields and
		/// the stored version from SetFields are in place.
		/// </summary>
		[OnDeserialized]
		void DeserializationCallback(StreamingContext cx)
		{
			if (this.fixup_only_info != null)
			{
				// Data older than version 1 stored the height under the name "_foldedHeight". It
				// is carried into _providedHeight before the overall height flag is worked out
				// from it.
				if (this.currentVersion < (byte)SerializedVersion.UpdatingFoldedHeightProperty)
				{
					if (SerializationHelper.ContainsName(this.fixup_only_info, "_foldedHeight"))
					{
						this._providedHeight = (float)fixup_only_info.GetValue("_foldedHeight", typeof(float));
					}
					// In older data the overall height difference is included only when no height
					// was provided. For example, a height of 0 gives true and a height of 6.0
					// gives false.
					this._includeOverallHeightDifference = Tolerance.IsNearZero(_providedHeight);

					// This resolves to IncludeOverallHeightDifference, which is 2. Both upgrade
					// paths finish on that version, so the upgrade does not run again.
					this.currentVersion = (byte)Enum.Parse(typeof(SerializedVersion), SerializedVersion.IncludeOverallHeightDifference.ToString());
				}
				else if (this.currentVersion < (byte)SerializedVersion.IncludeOverallHeightDifference)
				{
					this._includeOverallHeightDifference = Tolerance.IsNearZero(_providedHeight);

					this.currentVersion = (byte)Enum.Parse(typeof(SerializedVersion), SerializedVersion.IncludeOverallHeightDifference.ToString());
				}
			}
		}

    #endregion declarations and constructors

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
    
    #region IHingePlatedData
    /// <summary>
    /// Gets or sets the type of the hinge
    /// </summary>
	  public HingePlatedType HingePlatedType
	  {
      get{return _hingePlatedType;}
      set{_hingePlatedType = value;}
    }

    /// <summary>
    /// Gets or sets the height of the folded segment.
    /// Will be 0.0f unless Folding is required and set.
    /// The overall height of the legs of the ZHanger (which should be the SameLeverArmLength value) will be FoldPosition+FoldHeight.
    /// </summary>
    public float ProvidedHeight
    {
      get{return _providedHeight;}
      set{_providedHeight = value;}
    }

		/// <summary>
		/// States that the height  to fold off of represents only the direct offset to the outlooker intersection rather
		/// than the normal plumb cut to the outlooker center plane.  If false the height represents the overall height off of the outlooker,
		/// but at the top chord line rather than in the plane of the outlooker.  This height may be negative if the outlooker terminates above
		/// the top chord line.  This constrains the hanger to fold off of members that are at different heights, i.e. high outlooker and a raking top chord.
		/// </summary>
    public bool HeightRepresentsTopStub
    {
    	get { return _heightRepresentsTopStub; }
			set { _heightRepresentsTopStub = value; }
    }

    /// <summary>
    /// Whether or not to include the difference between the top seat and this node in the overallHeight.
    /// </summary>
    public bool IncludeOverallHeightDifference
    {
      get { return _includeOverallHeightDifference; }
      set { _includeOverallHeightDifference = value; }
    }

    /// <summary>
    /// Gets or sets the desired horizontal distance between the two plies of a folded hinge.
    /// </summary>
    public float FoldedHorizontalGap
    {
      get { return _foldedHorizontalGap; }
      set { _foldedHorizontalGap = value; }
    }

    /// <summary>
    /// Gets or sets the type of the splice plate
    /// </summary>
	  public HingeSplicePlateType HingeSplicePlateType
	  {
      get{return _splicePlatetype;}
      set{_splicePlatetype = value;}
    }

    /// <summary>
    /// Gets or sets the 45 degrees butt cut for the member
    /// </summary>
	  public float Minimum45DegreeButtCut
	  {
      get{return _minimum45DegreeButtCut;}
      set{_minimum45DegreeButtCut = value;}
    }

    /// <summary>
    /// Gets or sets whether or not this is a Field Break joint that will be cut off before installation.
    /// </summary>
	  public bool IsFieldBreakJoint
	  {
      get{return _isFieldBreakJoint;}
      set{_isFieldBreakJoint = value;}
    }

    /// <summary>
    /// Gets or sets the length added inside the plates so Truss Snap-Fit or the EngApp 
    /// will just use this joint.
    /// Can be 0.0f and the code still knows the split is a Field Break Joint.
    /// </summary>
	  public float FieldBreakJointGap
	  {
      get{return _fieldBreakJointGap;}
      set{_fieldBreakJointGap = value;}
    }

    /// <summary>
    /// Gets or sets whether or not there is an upper TC Material defined for the Double Ply
    /// </summary>
	  public bool UseUpperTCMaterial
	  {
      get{return _useUpperTCMaterial;}
      set{_useUpperTCMaterial = value;}
    }

    /// <summary>
    /// Gets or sets the size of the upper TC Material for the Double Ply
    /// </summary>
	  public float UpperTCMaterialSize
	  {
      get{return _upperTCMaterialSize;}
      set{_upperTCMaterialSize = value;}
    }

    /// <summary>
    /// Gets or sets the upper TC Material for the Double Ply
    /// </summary>
	  public ITrussMemberMaterial UpperTCMaterial
	  {
      get{return _upperTCMaterial;}
      // The setter casts to the concrete material type. Any other ITrussMemberMaterial
      // implementation throws InvalidCastException, while null is accepted.
      set{_upperTCMaterial = (StructureTrussMemberMaterial)value;}
    }
    #endregion IStructureShearPlyData
    
    #region methods
	  /// <summary>
	  /// Determine if a compared hinge plate data is the same as the current
	  /// </summary>
	  /// <param name="compare">the object being compared</param>
	  /// <returns>true/false, default false</returns>
	  public bool AreSame(HingePlatedData compare)
	  {
      // When both provided heights are near zero, every other setting is skipped and the result is
      // true. Passing null for compare throws.
      if (Tolerance.IsNearZero(this._providedHeight) == false || Tolerance.IsNearZero(compare._providedHeight) == false)
      {
        if (this._hingePlatedType != compare._hingePlatedType)
        	return false;
        if (!Tolerance.IsNearEqual(this._providedHeight, compare._providedHeight))
        	return false;
      	if (_heightRepresentsTopStub != compare._heightRepresentsTopStub)
      		return false;
				if (_includeOverallHeightDifference != compare._includeOverallHeightDifference)
					return false;
        if (this._splicePlatetype != compare._splicePlatetype)
        	return false;
        if (!Tolerance.IsNearEqual(this._minimum45DegreeButtCut, compare._minimum45DegreeButtCut))
        	return false;
        if (this._isFieldBreakJoint != compare._isFieldBreakJoint)
        	return false;
        if (this._useUpperTCMaterial != compare._useUpperTCMaterial)
        	return false;

        // Each gap or material value is only compared when the matching type or flag is set.
        // Values left over from an inactive option do not count as a difference.
        if (this._hingePlatedType == HingePlatedType.Folded)
        {
          if (!Tolerance.IsNearEqual(this._foldedHorizontalGap, compare._foldedHorizontalGap))
          	return false;
        }

        if (this._isFieldBreakJoint)
        {
          if (!Tolerance.IsNearEqual(this._fieldBreakJointGap, compare._fieldBreakJointGap))
          	return false;
        }

        if (this._useUpperTCMaterial)
        {
          if (!Tolerance.IsNearEqual(this._upperTCMaterialSize, compare._upperTCMaterialSize))
          	return false;
          // This is only reached when both objects have _useUpperTCMaterial set, because the flags
          // were already compared above.
          if (!this._upperTCMaterial.AreSame(compare._upperTCMaterial))
          	return false;
        }
      }

	  	return true;
	  }

    /// <summary>
    /// Copies the data from the <paramref name="from"/> object into this object.
    /// </summary>
    /// <param name="from">The <see cref="HingePlatedData"/> to copy.</param>
    public void Copy(HingePlatedData from)
    {
      if (from == null || (this == from)) { return; }

			this._hingePlatedType = from._hingePlatedType;
			this._providedHeight = from._providedHeight;
			this._heightRepresentsTopStub = from._heightRepresentsTopStub;
			this._includeOverallHeightDifference = from._includeOverallHeightDifference;
			this._foldedHorizontalGap = from._foldedHorizontalGap;
			this._splicePlatetype = from._splicePlatetype;
			this._minimum45DegreeButtCut = from._minimum45DegreeButtCut;
			this._isFieldBreakJoint = from._isFieldBreakJoint;
			this._fieldBreakJointGap = from._fieldBreakJointGap;
			this._useUpperTCMaterial = from._useUpperTCMaterial;
			this._upperTCMaterialSize = from._upperTCMaterialSize;
			// The material reference is shared, not duplicated, so a later change to it shows
			// through both objects.
			this._upperTCMaterial = from._upperTCMaterial;
		}

		/// <summary>
		/// initialize the object
		/// </summary>
		private void initialize()
		{
			_hingePlatedType = HingePlatedType.Symmetric;
			_providedHeight = 0.0f;
			_heightRepresentsTopStub = false;
		  // A new hinge includes the overall height difference by default, which agrees with the
		  // upgrade rule for a zero provided height.
		  _includeOverallHeightDifference = true;
			_foldedHorizontalGap = 0.0f;
			_splicePlatetype = HingeSplicePlateType.SameTiming;
			_minimum45DegreeButtCut = 0.0f;
			_isFieldBreakJoint = false;
			_fieldBreakJointGap = 0.0f;
			_useUpperTCMaterial = false;
			_upperTCMaterialSize = 0.0f;
			_upperTCMaterial = null;
		}
    #endregion methods
	}
}
