/*
 * Holds one maximum moment and a flag for whether the top is in tension, readable only through
 * getters. Values come from the public constructor or from a primitive stream, read as a boolean
 * then a single, the order PrimitivesOut writes. Undo snapshots carry no data.
 */
using System;

using LormeNix.Analogs;
using LormeNix.Foundation.Units;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
  [Serializable]
	public sealed class MaxMoment : ICloneable, IMMDLFormatterPersist, ISpecializedUndoRedoMemento
	{
		private bool _topInTension;
		private float _maxMoment;
		private static MaxMoment defaultInstance = null;
    public bool bTopTen { get { return _topInTension; } }
    public float fMaxMoment { get { return _maxMoment; } }

    public object Clone()
		{
			// Returns this same instance rather than a copy, since the class exposes no setters.
			return this;
		}

		/// <summary>
		/// Built on first access with false and zero, then that one object is returned each time;
		/// MaxMomentCollection.Initialize fills its slots with it.
		/// </summary>
		public static MaxMoment DefaultInstance
		{
			get
			{
				if (defaultInstance == null)
				{
					defaultInstance = new MaxMoment();
				}
				return defaultInstance;
			}
		}

		private MaxMoment()
		{
			_topInTension = false;
			_maxMoment = 0.0f;
		}

    public MaxMoment(bool bTopTen, float fMaxMoment)
    {
      _topInTension = bTopTen;
      _maxMoment = fMaxMoment;
    }
    /// <summary>
    /// Reads in the same order as PrimitivesIn, so a collection can build each element straight
    /// from the stream.
    /// </summary>
    internal MaxMoment(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
    {
      this._topInTension = primitiveTypeReader.ReadBoolean();
      this._maxMoment = primitiveTypeReader.ReadSingle();
    }

    void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
    {
      this._topInTension = primitiveTypeReader.ReadBoolean();
      this._maxMoment = primitiveTypeReader.ReadSingle();
    }
    
    void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
    {
      primitiveTypeWriter.Write(_topInTension);
      primitiveTypeWriter.Write(_maxMoment);
    }

    void IMMDLFormatterPersist.FieldsIn(System.Collections.IList savedObjectData, byte fileVersion, string[] savedFieldNames)
    {
    }
    
    System.Collections.IList IMMDLFormatterPersist.FieldsOut()
    {
      return null;
    }
    
    byte IMMDLFormatterPersist.CurrentClassVersion
    {
      get { return 0; }
    }

    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
      // The snapshot holds no state, so SetData below has nothing to restore.
      return UndoRedoMemento.Empty;
    }

    void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
    {
    }
  }
}
