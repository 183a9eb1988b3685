using System;
using System.Linq;
using LormeNix.DisplayProperties;

namespace LormeNix.ConnectionDesign.Objects
{
  /// <summary>
  /// Scheme wrapper for connection options wth settings plugin and persisted properties support.
  /// </summary>
  [Serializable]
  public class SchemedConnectionOptions : LormeNix.DisplayProperties.ISettingsPluginProperties, LormeNix.DisplayProperties.IPersistedProperties, System.ICloneable, LormeNix.ConnectionDesign.Interfaces.ISchemedConnectionOptions
  {
    private ConnectionOptions _buttConnectionOptions;
    private ConnectionOptions _crossConnectionOptions;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public SchemedConnectionOptions()
    {
      // Both schemes start as empty options with their type fixed; SetConnectionOptions and Copy
      // may later set them to null.
      _buttConnectionOptions = new ConnectionOptions(ConnectionType.Butt);
      _crossConnectionOptions = new ConnectionOptions(ConnectionType.Cross);
    }

    /// <summary>
    /// Properly set connection options and reset both to the default (none) if not present.
    /// </summary>
    /// <param name="butt">Butt connection options to copy.</param>
    /// <param name="cross">Cross connection options to copy.</param>
    public void SetConnectionOptions(ConnectionOptions butt, ConnectionOptions cross)
    {
      // Options of the wrong type are treated like null and clear the scheme, instead of being
      // copied into the wrong slot.
      if (butt != null && butt.ConnectionType == ConnectionType.Butt)
      {
        // Reuses the existing instance, so references handed out earlier see the copied values.
        if (_buttConnectionOptions == null)
          _buttConnectionOptions = new ConnectionOptions(ConnectionType.Butt);

        _buttConnectionOptions.Copy(butt);
      }
      else
      {
        // Null here means the butt scheme is off; callers of IButtConnectionOptions must allow for
        // null.
        _buttConnectionOptions = null;
      }

      if (cross != null && cross.ConnectionType == ConnectionType.Cross)
      {
        if (_crossConnectionOptions == null)
          _crossConnectionOptions = new ConnectionOptions(ConnectionType.Cross);

        _crossConnectionOptions.Copy(cross);
      }
      else
      {
        _crossConnectionOptions = null;
      }
    }

    /// <summary>
    /// Connection options for butt connections as interface.
    /// </summary>
    public LormeNix.ConnectionDesign.Interfaces.IConnectionOptions IButtConnectionOptions
    {
      get { return _buttConnectionOptions; }
    }

    /// <summary>
    /// Connection options for cross connections as interface.
    /// </summary>
    public LormeNix.ConnectionDesign.Interfaces.IConnectionOptions ICrossConnectionOptions
    {
      get { return _crossConnectionOptions; }
    }

    /// <summary>
    /// Connection options for butt connections.
    /// Custom connection options defaults to null.
    /// </summary>
    /// <value>CustomConnectionOptions for the butt connection.</value>
    public ConnectionOptions ButtConnectionOptions
    {
      get { return _buttConnectionOptions; }
      // Stores the reference without checking its ConnectionType, unlike SetConnectionOptions.
      set { _buttConnectionOptions = value; }
    }

    /// <summary>
    /// Connection options for cross connections.
    /// Custom connection options defaults to null.
    /// </summary>
    /// <value>CustomConnectionOptions for the cross connection.</value>
    public ConnectionOptions CrossConnectionOptions
    {
      get { return _crossConnectionOptions; }
      set { _crossConnectionOptions = value; }
    }

    #region IPersistedProperties Members
    public string SettingName { get; set; }

    public PersistedPropertiesFlags SettingFlags { get; set; }
    #endregion

    #region Methods
    public void Copy(SchemedConnectionOptions from)
    {
      // Copying from itself is skipped, as the null branches would otherwise clear its own
      // options.
      if (from != null && (object)this != (object)from)
      {
        // Unlike SetConnectionOptions, the source's ConnectionType is not checked here.
        if (from.ButtConnectionOptions != null)
        {
          if (_buttConnectionOptions == null)
            _buttConnectionOptions = new ConnectionOptions(ConnectionType.Butt);

          _buttConnectionOptions.Copy(from.ButtConnectionOptions);
        }
        else
        {
          _buttConnectionOptions = null;
        }

        if (from.CrossConnectionOptions != null)
        {
          if (_crossConnectionOptions == null)
            _crossConnectionOptions = new ConnectionOptions(ConnectionType.Cross);

          _crossConnectionOptions.Copy(from.CrossConnectionOptions);
        }
        else
        {
          _crossConnectionOptions = null;
        }
      }
    } // Copy().

    public object Clone()
    {
      // Shallow: the copy shares both ConnectionOptions instances with the original, so changing
      // one changes both; use Copy for separate instances.
      return this.MemberwiseClone();
    } // Clone()

    #endregion
  } // SchemedConnectionOptions


}
