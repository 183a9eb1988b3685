using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
  /// <summary>
  /// A class to maintain or point to data in proportianal locations on a truss member.
  /// </summary>
  /// <remarks>Really is any list of floating point numbers.</remarks>
  [Serializable]
  public sealed class Locations : ICloneable, IMMDLFormatterPersist, ISerializable
  {
    private List<float> _locations = null;

    public List<float> loc
    {
      get
      {
        // The getter creates the list lazily, so loc is never null when read, although a null can
        // still be assigned through the setter.
        if (_locations == null)
        {
          _locations = new List<float>();
        }
        return _locations;
      }
      set { _locations = value; }
    }
    
    /// <summary>Constructor.</summary>
    public Locations()
    {
      Initialize();
    }

    /// <summary>
    /// Initializes the class to default values.
    /// </summary>
    public void Initialize()
    {
      // loc never returns null, so this always ends up clearing the existing list rather than
      // allocating a new one.
      if (loc == null)
      {
        loc = new List<float>();
      }
      else
      {
        loc.Clear();
      }
    }

    /// <summary>
    /// Copy one instance to another.
    /// </summary>
    /// <param name="from">The copy from instance.</param>
    public void Copy(Locations from)
    {
      // trap for reference and null copies--nothing to copy in those cases
      if (from == null || this == from)
      {
        return;
      }

      // Values are copied, not the list itself, so later edits to the source list do not reach
      // this one.
      loc.Clear();
      loc.AddRange(from.loc);
    }
    #region ICloneable module

    /// <summary>
    /// System default cloning.
    /// </summary>
    /// <returns>Returns a shallow clone of the calling object.</returns>
    public object Clone()
    {
      Locations locations = (Locations)this.MemberwiseClone();
      // The clone gets its own list so that changes to one instance's locations do not show up in
      // the other.
      locations.loc = CloneHelper.ShallowClone(this.loc);
      return locations;
    }
    #endregion

    #region IMMDLFormatterPersist Implementation

    void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
    {
      // A count prefix precedes the singles; the list is rebuilt from scratch and sized to that
      // count.
      int count = primitiveTypeReader.ReadInt32();
      _locations = new List<float>(count);
      for (int ix = 0; ix < count; ix++)
      {
        _locations.Add(primitiveTypeReader.ReadSingle());
      }
    }

    void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
    {
      // This reads the field directly, so an instance whose list was set to null fails here
      // instead of writing an empty list.
      primitiveTypeWriter.Write(_locations.Count);
      foreach (float m in _locations)
      {
        primitiveTypeWriter.Write(m);
      }
    }

    void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
    {
    }

    IList IMMDLFormatterPersist.FieldsOut()
    {
      return null;
    }

    byte IMMDLFormatterPersist.CurrentClassVersion
    {
      get { return 0; }
    }
    #endregion

		#region Constructor for Serialization

		private Locations(SerializationInfo info, StreamingContext context)
		{
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
		}

		#endregion

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			LormeNix.Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
		}

		#endregion
  }
}
