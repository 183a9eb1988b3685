using System;

namespace LormeNix.Information
{
  /// <summary>
  /// An object to hold the TreUserFields in the ALMEDEX
  /// </summary>
  [Serializable]
  public class TreUserFields : ICloneable
  {
    /// <summary>
    /// The setter stores the caller's array itself, with no copy and no length check, so the
    /// 10-slot default may be replaced by any length or by null.
    /// </summary>
    public string[] TreUserFieldsArray
    {
        get { return treUserFieldsArray; }
        set { treUserFieldsArray = value; }
    }

    // As default this will have 10 fields
    private string[] treUserFieldsArray = new string[10];

    /// <summary>
    /// The clone method
    /// </summary>
    public object Clone()
    {
      // The array is cloned so that the copy and the original do not share slots. The strings
      // inside are immutable.
      TreUserFields field = MemberwiseClone() as TreUserFields;
      field.treUserFieldsArray = (treUserFieldsArray == null) ? null : (String[])treUserFieldsArray.Clone();

      return field;
    }

    /// <summary>
    /// Make a deep copy of this.
    /// </summary>
    /// <param name="from">Copy from</param>
    public virtual void Copy(TreUserFields from)
    {
      if (null == from || ReferenceEquals(this, from))
      {
        return;
      }
      // Copies the array so later edits to the source leave this object alone. A null source array
      // stays null.
      this.TreUserFieldsArray = (from.TreUserFieldsArray == null) ? null : (String[])from.TreUserFieldsArray.Clone();

    }

  }

}
