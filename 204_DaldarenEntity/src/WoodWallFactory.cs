using System;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
  /// <summary>
  /// Provides methods to create new wood wall instances
  /// </summary>
  [Serializable]
  public class WoodWallFactory : IWallEntityFactory
  {
    /// <summary>
    /// Creates a new default instance of the WoodWall class.
    /// </summary>
    /// <returns>Default instance of WoodWall</returns>
    public IWall NewInstance()
    {
      return new WoodWall();
    }

    /// <summary>
    /// Gets the type of wall
    /// </summary>
    /// <returns>String that represents the type name of wall stored in the .MDL file.</returns>
    public string WallTypeString
    {
      // Builds a throwaway wall on every read just to get its type name.
      get { return NewInstance().EntityTypeName; }
    }

    /// <summary>
    /// Gets the prefix to use for the wall labels
    /// </summary>
    public string LabelTemplate
    {
      // Prefix for wall labels, fixed for every wood wall.
      get { return "WW"; }
    }
  }
}
