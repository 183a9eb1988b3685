using System;
using System.Runtime.Serialization;

using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Parts
{
    /// <summary>
    /// This class contains all necessary properties for storage, copying, and cloning for mitre long bevels.
    /// </summary>
  [Serializable]
  public class MitreLong : IMitreLong, ICloneable, ISerializable
  {
    #region Private Fields

    /// <summary>
    /// One bevel for each combination of top or bottom with front or back. Any of them may be null
    /// after deserialization, because GetObjectData drops the ones that do not exist.
    /// </summary>
    LongBevel _lbBottomFront;
    LongBevel _lbBottomBack;
    LongBevel _lbTopFront;
    LongBevel _lbTopBack;

    #endregion // Private Fields

    #region Properties

    /// <summary>
    /// The Long Bevel associated with the bottom of the member (if applicable) and the front of the member 
    /// (front and back appearance incosequential for storing bevel settings). If assigned null, a long bevel 
    /// with default values will be created.
    /// </summary>
    public LongBevel lbBottomFront
    {
      // This getter creates a default bevel when the field is null, so it never returns null. The
      // Has* properties, Copy and the reset methods depend on that.
      get
      {
        if (_lbBottomFront == null)
          _lbBottomFront = new LongBevel();
        return _lbBottomFront;
      }
      set { _lbBottomFront = value; }
    }

    /// <summary>
    /// The Long Bevel associated with the front of the member (if applicable) and the back of the member
    /// (front and back appearance incosequential for storing bevel settings). If assigned null, a long bevel 
    /// with default values will be created.
    /// </summary>
    public LongBevel lbBottomBack
    {
      get
      {
        if (_lbBottomBack == null)
          _lbBottomBack = new LongBevel();
        return _lbBottomBack;
      }
      set { _lbBottomBack = value; }
    }

    /// <summary>
    /// The Long Bevel associated with the top of the member (if applicable) and the front of the member
    /// (front and back appearance incosequential for storing bevel settings). If assigned null, a long bevel 
    /// with default values will be created.
    /// </summary>
    public LongBevel lbTopFront
    {
      get
      {
        if (_lbTopFront == null)
          _lbTopFront = new LongBevel();
        return _lbTopFront;
      }
      set { _lbTopFront = value; }
    }

    /// <summary>
    /// The Long Bevel associated with the back of the member (if applicable) and the top of the member
    /// (front and back appearance incosequential for storing bevel settings). If assigned null, a long bevel 
    /// with default values will be created.
    /// </summary>
    public LongBevel lbTopBack
    {
      get 
      {
        if (_lbTopBack == null)
          _lbTopBack = new LongBevel();
        return _lbTopBack; 
      }
      set { _lbTopBack = value; }
    }

    /// <summary>
    /// A side counts as beveled when its front or its back bevel exists.
    /// </summary>
    public bool HasBottomBevel { get { return lbBottomBack.Exist || lbBottomFront.Exist; } }
    public bool HasTopBevel { get { return lbTopBack.Exist || lbTopFront.Exist; } }
    public bool HasBevel { get { return HasBottomBevel || HasTopBevel; } }

    #endregion

    /// <summary>
    /// Picks one of the four bevels. When that bevel does not exist, it reports zero angle and
    /// offset, the default display method, and returns false, so the out values are always set.
    /// </summary>
    bool IMitreLong.HasSpecifiedBevel(Boolean isBeveledAtBottom, Boolean isBeveledInFront, out float angle, out float offset, out BevelAngleDisplayMethod bevelAngleDisplayMethod)
    {
      LongBevel bevel;
      if (isBeveledAtBottom)
        bevel = isBeveledInFront ? lbBottomFront : lbBottomBack;
      else
        bevel = isBeveledInFront ? lbTopFront : lbTopBack;

      if (bevel.Exist)
      {
        offset = bevel.Offset;
        angle = bevel.Angle;
        bevelAngleDisplayMethod = bevel.BevelAngleDisplayMethod;
        return true;
      }
      else
      {
        offset = 0.0f;
        angle = 0.0f;
        bevelAngleDisplayMethod = BevelAngleDisplayMethod.NotDependtOnAngle;

        return false;
      }
    }

    /// <summary>
    /// Initializes a new instance of this class with default values.
    /// </summary>
    public MitreLong()
    {
      Initialize();
    }

    #region Public Methods

    /// <summary>
    /// Initializes an instance of this class with default values.
    /// </summary>
    public void Initialize()
    {
      lbBottomFront = new LongBevel();
      lbBottomBack = new LongBevel();
      lbTopFront = new LongBevel();
      lbTopBack = new LongBevel();
    }

    /// <summary>
    /// Initializes a new instance of this class from serialized data.
    /// </summary>
    /// <param name="info">The serialized info.</param>
    /// <param name="context">The streaming context.</param>
    public MitreLong(SerializationInfo info, StreamingContext context)
    {
      // Fields left out of the stream stay null here; the lazy getters replace them with default
      // bevels on first use.
      SerializationHelper.SetFields(this, info, context);
    }

    /// <summary>
    /// Initializes the front and back bottom long bevels with default values.
    /// </summary>
    public void resetBottom()
    {
      lbBottomFront.Initialize();
      lbBottomBack.Initialize();
    }

    /// <summary>
    /// Initializes the front and back top long bevels with default values.
    /// </summary>
    public void resetTop()
    {
      lbTopFront.Initialize();
      lbTopBack.Initialize();
    }

    /// <summary>
    /// Initializes the front and back bottom and top long bevels with default values.
    /// </summary>
    public void reset()
    {
      resetBottom();
      resetTop();
    }

    /// <summary>
    /// Creates a clone of an instance of this class.
    /// </summary>
    /// <returns>A clone of this instance.</returns>
    public virtual object Clone()
    {
      // MemberwiseClone would share the four bevel objects, so each one is cloned separately
      // below.
      MitreLong clonedMitreLong = (MitreLong)MemberwiseClone();

      clonedMitreLong.lbBottomFront = (lbBottomFront == null) ? null : (LongBevel)lbBottomFront.Clone();
      clonedMitreLong.lbBottomBack = (lbBottomBack == null) ? null : (LongBevel)lbBottomBack.Clone();
      clonedMitreLong.lbTopFront = (lbTopFront == null) ? null : (LongBevel)lbTopFront.Clone();
      clonedMitreLong.lbTopBack = (lbTopBack == null) ? null : (LongBevel)lbTopBack.Clone();

      return clonedMitreLong;
    }

    /// <summary>
    /// Copies from an instance of this class.
    /// </summary>
    /// <param name="from">The instance to copy from.</param>
    public virtual void Copy(MitreLong from)
    {
      if (from == null || (this == from)) return;

      // Copies values into this object's own bevels instead of sharing them. Reading through the
      // getters also creates any missing bevel on either object.
      lbBottomFront.Copy(from.lbBottomFront);
      lbBottomBack.Copy(from.lbBottomBack);
      lbTopFront.Copy(from.lbTopFront);
      lbTopBack.Copy(from.lbTopBack);
    }

    #endregion

    #region Serialization overrides

    /// <summary>
    /// Gets serialization data.
    /// </summary>
    /// <param name="info">The serialization info.</param>
    /// <param name="context">The streaming context.</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Bevels that do not exist are nulled to keep them out of the stream. The live fields are
      // restored afterwards, so their angle and offset are kept.
      LongBevel bottomFront = _lbBottomFront, bottomBack = _lbBottomBack, topBack = _lbTopBack, topFront = _lbTopFront;
      if (this._lbBottomFront != null)
        if (this._lbBottomFront.Exist == false)
          this._lbBottomFront = null;
      if (this._lbBottomBack != null)
        if (this._lbBottomBack.Exist == false)
          this._lbBottomBack = null;
      if (this._lbTopBack != null)
        if (this._lbTopBack.Exist == false)
          this._lbTopBack = null;
      if (this._lbTopFront != null)
        if (this._lbTopFront.Exist == false)
          this._lbTopFront = null;

      try
      {
        SerializationHelper.GetFieldData(this, info, context);
      }
      finally
      {
        _lbBottomFront = bottomFront;
        _lbBottomBack = bottomBack;
        _lbTopBack = topBack;
        _lbTopFront = topFront;
      }
    }
    #endregion
  }
}
