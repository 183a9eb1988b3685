/*
 * Wraps one reflected property of T in compiled getter and setter delegates, and exposes it for a
 * given component as a value that can be read and written, with change notification.
 * DesignValuesPropertyInfo<T> is built once from a PropertyInfo. It takes the display name and
 * external unit from attributes when present, and compiles expression-tree delegates so later
 * reads and writes avoid reflection invocation. DesignValuesProperty<T> pairs that shared info
 * with one component instance and forwards its metadata. It raises PropertyChanged only when
 * SetValue reports that a write took place, and StringValue converts text to the property's type
 * before passing it through Value.
 */
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace LormeNix.EngineeringProperties
{
  public class DesignValuesPropertyInfo<T> : IDesignValuesPropertyInfo
  {
    private readonly string _name;
    private readonly string _displayName;
    private readonly IExternalUnit _externalUnit;
    private readonly bool _isSimpleType;
    private readonly Type _type;
    private readonly Func<T, object> _getMethod;
    private readonly Action<T, object> _setMethod;

    internal DesignValuesPropertyInfo(PropertyInfo pInfo)
    {
      // This single parameter expression is shared by both compiled lambdas and stands for the
      // component each delegate is called with.
      ParameterExpression component = Expression.Parameter(typeof(T));
      _type = pInfo.PropertyType;
      _name = pInfo.Name;
      DisplayNameAttribute client = ReflectionHelper.GetCustomAttribute<DisplayNameAttribute>(pInfo);
      if(client != null)
      {
        _displayName = client.DisplayName;
      }
      else
      {
        _displayName = _name;
      }

      ExternalUnitAttribute unitAttribute = ReflectionHelper.GetCustomAttribute<ExternalUnitAttribute>(pInfo);
      if(unitAttribute != null)
      {
        _externalUnit = unitAttribute.ExternalUnit;
      }
      // Nullable<T> counts as simple because it is a value type, and string is the only reference
      // type counted; StringValue conversion only happens for these types.
      _isSimpleType = _type.IsValueType || _type.IsEnum || typeof(string).IsAssignableFrom(_type);

      // Passing true includes non-public setters, so a property with a private setter is still
      // writable here; IsReadOnly is true only when no setter exists at all.
      MethodInfo setMethod = pInfo.GetSetMethod(true);
      if (setMethod != null)
      {
        ParameterExpression valueParam = Expression.Parameter(typeof(object));
        // Value types need Convert so the boxed object is unboxed; for reference types TypeAs
        // yields null instead of throwing when the object is of another type.
        UnaryExpression typedValue = pInfo.PropertyType.IsValueType ? Expression.Convert(valueParam, pInfo.PropertyType) : Expression.TypeAs(valueParam, pInfo.PropertyType);
        MethodCallExpression setterCall = Expression.Call(component, setMethod, typedValue);
        _setMethod = Expression.Lambda<Action<T, object>>(setterCall, component, valueParam).Compile();
      }

      MethodInfo getMethod = pInfo.GetGetMethod(true);
      if (getMethod != null)
      {
        // TypeAs to object boxes value-type results, so one Func<T, object> serves every property
        // type.
        _getMethod = Expression.Lambda<Func<T, object>>(Expression.TypeAs(Expression.Call(component, getMethod), typeof(object)), component).Compile();
      }
    }

    public string Name { get { return _name; } }
    public string DisplayName { get { return _displayName; } }
    public IExternalUnit ExternalUnit { get { return _externalUnit; } }
    public bool IsSimpleType { get { return _isSimpleType; } }
    public bool IsReadOnly { get { return _setMethod == null; } }
    public Type PropertyType { get { return _type; } }
    public object GetValue(T component)
    {
      if (component == null)
      {
        throw new ArgumentNullException("component");
      }
      if (_getMethod != null)
      {
        return _getMethod(component);
      }
      return null;
    }

    public bool SetValue(T component, object value)
    {
      if (component == null)
      {
        throw new ArgumentNullException("component");
      }
      if (_setMethod != null)
      {
        // The current value is compared first so that writing an equal value is skipped. For
        // example, assigning boxed 5 to a property already holding 5 never calls the setter and
        // returns false. With no getter, every write goes through.
        if (_getMethod == null || !Equals(value, _getMethod(component)))
        {
          _setMethod(component, value);
          return true;
        }
      }
      return false;
    }
  }

  public class DesignValuesProperty<T> : IDesignValuesProperty
  {
    private readonly DesignValuesPropertyInfo<T> _pInfo;
    private readonly T _component;

    public DesignValuesProperty(DesignValuesPropertyInfo<T> pInfo, T component)
    {
      if (pInfo == null)
      {
        throw new ArgumentNullException("pInfo");
      }
      if (component == null)
      {
        throw new ArgumentNullException("component");
      }
      _pInfo = pInfo;
      _component = component;
    }

    public string Name { get { return _pInfo.Name; } }
    public string DisplayName { get { return _pInfo.DisplayName; } }
    public IExternalUnit ExternalUnit { get { return _pInfo.ExternalUnit; } }
    public bool IsSimpleType { get { return _pInfo.IsSimpleType; } }
    public bool IsReadOnly { get { return _pInfo.IsReadOnly; } }
    public Type PropertyType { get { return _pInfo.PropertyType; } }
    public object Value
    {
      get
      {
        return _pInfo.GetValue(_component);
      }
      set
      {
        // PropertyChanged is raised, keyed by Name, only when SetValue reports a real write, so
        // equal or read-only assignments stay silent.
        if (_pInfo.SetValue(_component, value))
        {
          OnPropertyChanged(new PropertyChangedEventArgs(Name));
        }
      }
    }
    public string StringValue
    {
      get
      {
        object current = Value;
        return current != null ? current.ToString() : null;
      }
      set
      {
        // For non-simple types the assignment is ignored without error.
        if (IsSimpleType)
        {
          // For a Nullable<int> property targetType is int, so "12" is converted to int 12 before
          // being assigned.
          Type targetType = Nullable.GetUnderlyingType(PropertyType) ?? PropertyType;
          // A null string clears a nullable property. Enums go through Enum.Parse, and every other
          // type goes through Convert.ChangeType.
          object representation = value == null && targetType != PropertyType ? null
            : targetType.IsEnum ? Enum.Parse(targetType, value) : Convert.ChangeType(value, targetType);
          Value = representation;
        }
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(PropertyChangedEventArgs args)
    {
      var handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, args);
      }
    }
  }
}
