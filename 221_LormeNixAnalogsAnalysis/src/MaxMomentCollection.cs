/*
 * Keeps a list of MaxMoment values and streams it as a count followed by each element's boolean
 * and single. Reading re-runs the parameterless constructor on the list before filling it.
 */
using System;
using System.Collections;
using System.Reflection;

using LormeNix.Analogs;
using LormeNix.Defaults;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
  /// <summary>
  /// A collection of <see cref="T:MaxMoment"/> objects.
  /// </summary>
  [Serializable]
  public class MaxMomentCollection : ExtendedList<MaxMoment>, ICloneable, IMMDLFormatterPersist
	{
    /// <summary>
    /// Re-initializes a collection.
    /// </summary>
    public override void Initialize()
		{
			// Count is read once; a list of 4 stays 4 long, with every slot pointing at the one
			// shared default.
			for (int i = base.Count, j = 0; j < i; j++)
			{
				this[j] = MaxMoment.DefaultInstance;
			}
		}

    void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
    {
      // Runs the cached parameterless constructor on this existing instance before reading.
      construct.Invoke(this, null);
      // The stored count sets the capacity and bounds the loop, so a count of 3 reads three
      // boolean/single pairs.
      this.Capacity = primitiveTypeReader.ReadInt32();
      for (int i = 0; i < this.Capacity; i++)
      {
        this.Add(new MaxMoment(primitiveTypeReader, fileVersion));
      }
    }

    void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
    {
      primitiveTypeWriter.Write(this.Count);
      foreach (MaxMoment val in this)
      {
        (val as IMMDLFormatterPersist).PrimitivesOut(primitiveTypeWriter);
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
    #region PRIVATE STATIC MEMBERS
    /// <summary>
    /// Looked up once for the type and used only by PrimitivesIn.
    /// </summary>
    private static ConstructorInfo construct = typeof(MaxMomentCollection).GetConstructor(Type.EmptyTypes);
    #endregion
  }
}
