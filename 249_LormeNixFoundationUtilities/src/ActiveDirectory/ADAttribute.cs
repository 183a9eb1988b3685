/*
 * Marks a property with the directory attribute name it maps to, and raises PropertyChanged when
 * its fields change. The constructor stores the name. ActiveDirectoryHelper then reads the
 * attribute off each decorated ADEntry property and fills in PropertyInfo, PropertyType and
 * ADPropertyName. Each setter raises a notification only on a real change. Subscribers are split
 * between two delegate fields, so only one group is left out when the attribute is serialized.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace LormeNix.Foundation.Utilities.ActiveDirectory
{
  internal sealed class ADAttribute : Attribute, INotifyPropertyChanged
  {
    #region Memeber variables

    private string _adPropertyName;
    private string _name;
    private Type _propertyType;
    private PropertyInfo _propertyInfo;

    /// <summary>
    /// A handler lands here if its method is non-public, or if it is neither static nor declared on
    /// a serializable type.
    /// </summary>
    [NonSerialized]
    private PropertyChangedEventHandler _nonSerializableHandlers;
    private PropertyChangedEventHandler _serializableHandlers;

    #endregion

    #region Properties
    public string ADPropertyName
    {
      get { return _adPropertyName; }

      set { SetProperty(ref _adPropertyName, value, "ADPropertyName"); }
    }

    public string Name
    {
      get { return _name; }

      set { SetProperty(ref _name, value, "Name"); }
    }

    /// <summary>
    /// Assigns the field directly, so construction raises no notification.
    /// </summary>
    public ADAttribute(string name)
    {
      _name = name;
    }

    public Type PropertyType
    {
      get { return _propertyType; }

      set { SetProperty(ref _propertyType, value, "PropertyType"); }
    }

    public PropertyInfo PropertyInfo
    {
      get { return _propertyInfo; }

      set { SetProperty(ref _propertyInfo, value, "PropertyInfo"); }
    }

    #endregion

    #region Events

    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        if (value != null)
        {
          if (value.Method.IsPublic && (value.Method.DeclaringType.IsSerializable || value.Method.IsStatic))
            _serializableHandlers += value;
          else
            _nonSerializableHandlers += value;
        }
      }

      remove
      {
        if (value != null)
        {
          // Uses the same test as add, so a handler is removed from the list it was put in;
          // removing one never added changes nothing.
          if (value.Method.IsPublic && (value.Method.DeclaringType.IsSerializable || value.Method.IsStatic))
            _serializableHandlers -= value;
          else
            _nonSerializableHandlers -= value;
        }
      }
    }

    public void OnPropertyChanged(string propertyName)
    {

      // Non-serializable handlers run first, then serializable ones, each with its own event args
      // instance.
      if (_nonSerializableHandlers != null)
        _nonSerializableHandlers(this, new PropertyChangedEventArgs(propertyName));

      if (_serializableHandlers != null)
        _serializableHandlers(this, new PropertyChangedEventArgs(propertyName));
    }

    private void SetProperty(ref PropertyInfo original, PropertyInfo newValue, string propertyName)
    {
      // Reassigning the same value is silent; only a differing value is stored and announced.
      if (original != newValue)
      {
        original = newValue;
        OnPropertyChanged(propertyName);
      }
    }

    private void SetProperty(ref Type original, Type newValue, string propertyName)
    {
      if (original != newValue)
			{
        original = newValue;
        OnPropertyChanged(propertyName);
      }
    }

    private void SetProperty(ref string original, string newValue, string propertyName)
    {
      // Strings compare by value, so assigning an equal string raises nothing.
      if (original != newValue)
			{
        original = newValue;
        OnPropertyChanged(propertyName);
      }
    }

    #endregion
  }
}
