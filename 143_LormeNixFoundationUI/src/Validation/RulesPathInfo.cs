using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.UI.Validation.Configuration;

namespace LormeNix.Foundation.UI.Validation
{
  /// <summary>
  /// Provides information of a certain property to be validated. 
  /// </summary>
  public class RulesPathInfo
  {
    #region Fields (3)

    /// <summary>
    /// Gets the path delimiter.
    /// </summary>
    public const char PathDelimiter = '.';

    private string _validationObjectName;
    private string _propertyName;
    private string _groupName;

    #endregion Fields

    #region Constructors (2)

    /// <summary>
    /// Initializes a new instance of the RulesPathInfo class.
    /// </summary>
    /// <param name="validationObjectName">Object name for validation.</param>
    /// <param name="propertyName">Property name for validation.</param>
    public RulesPathInfo(string validationObjectName, string propertyName)
      : this(validationObjectName, propertyName, String.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance of the RulesPathInfo class.
    /// </summary>
    /// <param name="validationObjectName">Object name for validation.</param>
    /// <param name="propertyName">Property name for validation.</param>
    /// <param name="groupName">Group name for validation.</param>
    public RulesPathInfo(string validationObjectName, string propertyName, string groupName)
    {
      _validationObjectName = validationObjectName;
      _propertyName = propertyName;
      _groupName = groupName;
    }

    #endregion Constructors

    #region Properties (3)

    /// <summary>
    /// Gets or sets the object name.
    /// </summary>
    public string ValidationObjectName
    {
      get { return _validationObjectName; }
      set { _validationObjectName = value; }
    }

    /// <summary>
    /// Gets or sets the property name.
    /// </summary>
    public string PropertyName
    {
      get { return _propertyName; }
      set { _propertyName = value; }
    }

    /// <summary>
    /// Gets or sets the group name.
    /// </summary>
    public string GroupName
    {
      get { return _groupName; }
      set { _groupName = value; }
    }

    #endregion Properties 

    #region Methods (3)

    /// <summary>
    /// Returns a string that represents the current object. 
    /// </summary>
    /// <returns>Formatted path to identify the property to validate.</returns>
    public override string ToString()
    {
      // The group is appended only when set, so ToString gives "Object.Property" or
      // "Object.Property.Group", the form Parse reads back.
      return String.IsNullOrEmpty(GroupName) ?
        String.Format("{0}{1}{2}", ValidationObjectName, PathDelimiter, PropertyName) :
        String.Format("{0}{1}{2}{3}{4}", ValidationObjectName, PathDelimiter, PropertyName, PathDelimiter, GroupName);
    }

    /// <summary>
    /// Creates a new instance of the RulesPathInfo class based on data context and binding path.
    /// </summary>
    /// <param name="dataSource">Data source in data context, mostly VM instance.</param>
    /// <param name="bindingPath">Binding path.</param>
    /// <returns>A new instance of the RulesPathInfo class.</returns>
    public static RulesPathInfo Parse(object dataSource, string bindingPath)
    {
      // Parsing through the path object to get to the validation info.
      var bindingParts = bindingPath.Split(new[] { PathDelimiter }, StringSplitOptions.RemoveEmptyEntries);
      // Intermediate parts are followed by reflection; the last part is the property name. For
      // "Order.Customer.Name" the lookup becomes Customer type name and "Name".
      if (bindingParts.Length > 0)
      {
        for (int i = 0; i < bindingParts.Length - 1; i++)
        {
          var bindingInfoName = bindingParts[i];
          // A part that is not a property of the current object is skipped, leaving the object
          // unchanged for the next part.
          if (dataSource != null && dataSource.GetType().GetProperty(bindingInfoName) != null)
          {
            var property = dataSource.GetType().GetProperty(bindingInfoName);
            if (property != null)
            {
              dataSource = property.GetValue(dataSource, null);
            }
          }
        }
        // Exit the loop by capturing the last part of the path.
        bindingPath = bindingParts[bindingParts.Length - 1];
      }
      if (dataSource == null)
      {
        // Reached when the data context or an intermediate property value is null, so the type
        // name needed for the rules lookup cannot be taken.
        throw new NullReferenceException(@"DataSource may not be intialized yet. 
                  Please initialize it or use Validator.
                  RulesPath attached property to manually declare rules path in ValidationRules.xml.");
      }
      // Only the simple type name is used, so types with the same name in different namespaces
      // share one rule entry.
      return new RulesPathInfo(dataSource.GetType().Name, bindingPath);
    }

    /// <summary>
    /// Creates a new instance of the RulesPathInfo class.
    /// </summary>
    /// <param name="rulesPath">A rules path string.</param>
    /// <returns>A new instance of the RulesPathInfo class.</returns>
    public static RulesPathInfo Parse(string rulesPath)
    {
      // Empty entries are dropped, so "Order..Name" parses the same as "Order.Name".
      var parts = rulesPath.Split(new[] { PathDelimiter }, StringSplitOptions.RemoveEmptyEntries);

      if (parts.Length < 2)
      {
        // In the designer a short path yields empty names instead of throwing, so the design
        // surface still loads.
        if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
        {
          return new RulesPathInfo(String.Empty, String.Empty);
        }
        throw new ArgumentException();
      }
      // Parts after the third are ignored; "A.B.C.D" gives object A, property B and group C.
      return parts.Length == 2 ?
        new RulesPathInfo(parts[0], parts[1]) :
        new RulesPathInfo(parts[0], parts[1], parts[2]);
    }

    #endregion Methods
  }
}
