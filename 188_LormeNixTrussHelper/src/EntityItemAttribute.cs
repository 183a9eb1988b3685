using System;

namespace LormeNix.TrussHelper;

/// <summary>
/// Represents an entity list item
/// </summary>
/// <typeparam name="T"></typeparam>
public class EntityItemAttribute<T> : IEntityItemAttribute where T : IComparable {

    private string _name;
    private T _value;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public EntityItemAttribute(string name, T value)
    {
        // The name is not checked, so null or duplicate names pass through unchanged.
        _name = name;
        _value = value;
    }

    public string Name
    {
        get { return _name; }
    }

    public object Value
    {
        // A value type T is boxed on every read, so repeated reads give separate boxed objects.
        get { return _value; }
    }
}
