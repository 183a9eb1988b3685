using System;

using LormeNix.FabricatedItems;

namespace LormeNix.Parts
{
    /// <summary>
    /// This class contains all the necessary properties for a member long bevel.
    /// </summary>
  [Serializable]
  public class LongBevel : System.ICloneable
  {
    #region Private Fields

    /// <summary>
    /// Every field is a value type, so MemberwiseClone produces a fully independent copy.
    /// </summary>
    bool _exist;
    float _angle;
    float _offset;
    BevelAngleDisplayMethod _bevelAngleDisplayMethod;

    #endregion // Private Fields

    #region Properties

    public bool Exist
    {
      get {return _exist;}
      set {_exist = value;}
    }

    public float Angle
    {
      get {return _angle;}
      set {_angle = value;}
    }

    public float Offset
    {
      get {return _offset;}
      set {_offset = value;}
    }

    public BevelAngleDisplayMethod BevelAngleDisplayMethod
    {
      get {return _bevelAngleDisplayMethod;}
      set {_bevelAngleDisplayMethod = value;}
    }
    #endregion

    public LongBevel()
    {
      Initialize();
    }

    #region Public Methods

    /// <summary>
    /// Initializes the class by setting the fields that correspond to its properties to default values.
    /// </summary>
    public virtual void Initialize()
    {
      Exist = false;
      Angle = 0.0f;
      Offset = 0.0f;
      // Default state: no bevel, with zero angle and zero offset.
      BevelAngleDisplayMethod = BevelAngleDisplayMethod.NotDependtOnAngle;
    }

    /// <summary>
    /// Clones an instance of this class.
    /// </summary>
    /// <returns>The cloned instance.</returns>
    public virtual object Clone()
    {
      // A shallow copy is enough here, because there are no reference fields to share.
      return MemberwiseClone();
    }

    /// <summary>
    /// Copies an instance of this class.
    /// </summary>
    /// <param name="from">The instance being copied from.</param>
    public virtual void Copy(LongBevel from)
    {
      // Null input and copying onto itself change nothing.
      if (from == null || (this == from)) return;

      Exist = from.Exist;
      Angle = from.Angle;
      Offset = from.Offset;
      BevelAngleDisplayMethod = from.BevelAngleDisplayMethod;
    }

    #endregion
  }
}
