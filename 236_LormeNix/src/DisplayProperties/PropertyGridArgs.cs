using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.DisplayProperties
{
  /// <summary>
  ///   Class that holds the output parameters of the property grid
  /// </summary>
  public class PropertyGridArgs
  {
    private List<PropertyDescriptor> _propertyDescriptors;

    /// <summary>
    ///   Gets or sets the property descriptors for this selection
    /// </summary>
    public List<PropertyDescriptor> PropertyDescriptors
    {
      get { return _propertyDescriptors; }
      set { _propertyDescriptors = value; }
    }

    /// <summary>
    ///   Instantiates the class
    /// </summary>
    public PropertyGridArgs()
    {
      // The descriptor list is never null when this constructor is used.
      _propertyDescriptors = new List<PropertyDescriptor>();
    }

    /// <summary>
    ///   Instantiates the class
    /// </summary>
    /// <param name="properties">The properties that are to be assigned</param>
    public PropertyGridArgs(List<PropertyDescriptor> properties)
    {
      // The caller's list is stored as is, by reference and without a null check.
      _propertyDescriptors = properties;
    }
  }
}
