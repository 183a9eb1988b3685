/*
 * Holds three collections: standard connections, loading conditions and connection constructs.
 * Each is null until it is assigned. The typed properties and the interface-typed read-only
 * properties return the same stored references. Copy mirrors another instance's collections into
 * this one and reuses any collection objects already held here, while Clone returns a memberwise
 * copy that shares its collections with the original.
 */
using System;
using System.Linq;
using LormeNix.ConnectionDesign.Interfaces;

namespace LormeNix.ConnectionDesign.Objects
{
  /// <summary>
  /// Class for the standard connection options that are loaded that contain the standard connection
  /// collection, the loading condition collection and connection construct collection.
  /// </summary>
  [Serializable]
  public class StandardConnectionOptions : IStandardConnectionOptions, ICloneable
  {
    private StandardConnectionCollection _standardConnectionCollection;
    private LoadingConditionCollection _loadingConditionCollection;
    private ConnectionConstructCollection _connectionConstructCollection;

    //
    // Constructor
    //
    public StandardConnectionOptions()
    {
      // All three collections start null, so callers must check for null before using them; Copy
      // creates them only when the source has them.
      _standardConnectionCollection = null;
      _loadingConditionCollection = null;
      _connectionConstructCollection = null;
    }

    //
    // Properties
    //
    public StandardConnectionCollection StandardConnectionCollection
    {
      get { return _standardConnectionCollection; }
      set { _standardConnectionCollection = value; }
    }

    public LoadingConditionCollection LoadingConditionCollection
    {
      get { return _loadingConditionCollection; }
      set { _loadingConditionCollection = value; }
    }

    public ConnectionConstructCollection ConnectionConstructCollection
    {
      get { return _connectionConstructCollection; }
      set { _connectionConstructCollection = value; }
    }

    /// <summary>
    /// Read-only view of the same object as StandardConnectionCollection, so it is null whenever
    /// that property is null.
    /// </summary>
    public IStandardConnectionCollection IStandardConnectionCollection
    {
      get { return _standardConnectionCollection; }
    }

    public ILoadingConditionCollection ILoadingConditionCollection
    {
      get { return _loadingConditionCollection; }
    }

    public IConnectionConstructCollection IConnectionConstructCollection
    {
      get { return _connectionConstructCollection; }
    }

    //
    // Methods
    //
    public void Copy(StandardConnectionOptions from)
    {
      // A null source, or the same instance as the source, leaves this one unchanged.
      if (from != null && (object)this != (object)from)
      {
        if (from.StandardConnectionCollection != null)
        {
          // An existing collection is kept and passed its own Copy, so any other holder of that
          // reference is affected too; a new one is created only when this side has none.
          if (_standardConnectionCollection == null)
            _standardConnectionCollection = new StandardConnectionCollection();

          _standardConnectionCollection.Copy(from.StandardConnectionCollection);
        }
        else
        {
          // A null source collection makes this one null as well, so after Copy both sides hold
          // the same set of non-null collections.
          _standardConnectionCollection = null;
        }

        if (from.LoadingConditionCollection != null)
        {
          if (_loadingConditionCollection == null)
            _loadingConditionCollection = new LoadingConditionCollection();

          _loadingConditionCollection.Copy(from.LoadingConditionCollection);
        }
        else
        {
          _loadingConditionCollection = null;
        }

        if (from.ConnectionConstructCollection != null)
        {
          if (_connectionConstructCollection == null)
            _connectionConstructCollection = new ConnectionConstructCollection();

          _connectionConstructCollection.Copy(from.ConnectionConstructCollection);
        }
        else
        {
          _connectionConstructCollection = null;
        }
      }
    } // Copy().

    /// <summary>
    /// Create a copy of this.
    /// </summary>
    /// <returns>A copy of this.</returns>
    public object Clone()
    {
      // Return a shallow copy - enough for now.
      return this.MemberwiseClone();
    } // Clone()
  } // StandardConnectionOptions.
}
