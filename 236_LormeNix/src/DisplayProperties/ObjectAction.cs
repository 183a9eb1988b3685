using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Utilities.Configuration;

namespace LormeNix.DisplayProperties
{
  /// <summary>
  ///   Represents the default action defined for a specific type in the property grid
  /// </summary>
  [Serializable]
  public class DefaultAction
  {
    private Type _type;
    private ObjectActionCollection _actions;

    /// <summary>
    ///   The type of the object that this default action is defined for
    /// </summary>
    public Type ObjectType
    {
      get { return _type; }
    }

    /// <summary>
    ///   The actions defined for this type based on what is stored in the configuration file
    /// </summary>
    public ObjectActionCollection Actions
    {
      get { return _actions; }
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="DefaultAction" /> class.
    /// </summary>
    /// <param name="t">Type.</param>
    public DefaultAction(Type t)
    {
      // Every type starts with an empty action collection. Actions are added to it afterwards.
      _type = t;
      _actions = new ObjectActionCollection();
    }
  }

  /// <summary>
  ///   Maintains a collection of Default Actions that are defined for types in the property grid. There should be only 1
  ///   collection at any instance for your application (i.e. Singleton)
  /// </summary>
  [Serializable]
  public class DefaultActionCollection : CollectionBase
  {
    /// <summary>
    ///   Adds a default action (object type) to the collection
    /// </summary>
    /// <param name="da">The action (and type) to add</param>
    /// <returns>The index location of the new default action</returns>
    public int Add(DefaultAction da)
    {
      // This returns the index at which the action was stored.
      return List.Add(da);
    }

    /// <summary>
    ///   Returns a default action based on the index given
    /// </summary>
    /// <param name="index">The index of the Default action to retrieve</param>
    /// <returns>The default action (Type) for the index</returns>
    public DefaultAction GetItem(int index)
    {
      return (DefaultAction)List[index];
    }

    /// <summary>
    ///   [] is easier than calling Get
    /// </summary>
    /// <param name="index">Index of the element you want to work with</param>
    /// <returns>DefaultAction</returns>
    public DefaultAction this[int index]
    {
      get { return GetItem(index); }
    }
  }
}
