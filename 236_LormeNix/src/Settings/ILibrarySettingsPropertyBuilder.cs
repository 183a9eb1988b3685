using LormeNix.DisplayProperties;
using System;

namespace LormeNix.Settings
{
  /// <summary>
  /// Interface for building library settings containers.  We don't know how the properties will be stored in the DisplayProperties area yet.
  /// Used to be it was built off the words Setting and Type we passed in, but that was so closely tied to the containers that two of the property grids stuck out.  This interface allow us to pair the container with the
  /// objects we want to store and not live in two different spots slightly different from each other.  This interface is implemented by our simple library storage container.  If we have something that works with more than
  /// simple settings we write open ended versions of what is stored in this interface. 
  /// </summary>
  public interface ILibrarySettingsPropertyBuilder {
    /// <summary>
    /// Called once for each setting, pairing each one with its container descriptor.
    /// </summary>
    void AddSetting(ISaveLibrarySettings setting, LibraryContainerDescriptor containerDescriptor);
    /// <summary>
    /// Gives the combined top-level properties built from the settings added so far.
    /// </summary>
    PropertiesBase GetTopLevelProperties();
    string Name { get; }
    /// <summary>
    /// The display properties type that GetTopLevelProperties is expected to produce.
    /// </summary>
    Type DisplayPropertyType { get; }
  }
}
