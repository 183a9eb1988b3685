using System;
using System.ComponentModel;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

using Newtonsoft.Json;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  /// <summary>
  /// Base class for engineering property design classes.
  /// </summary>
  /// <typeparam name="TDesignValues">The specific IEngineeringPropertiesRecord derived class
  /// type.</typeparam>
  [Serializable]
  [PersistentlySerializable]
  public abstract class DesignValuesBase<TDesignValues> : DesignValuesBase, INotifyPropertyChanged
      where TDesignValues : class, INullable
  {
    #region Public Properties

    /// <summary>
    /// Subclasses list the members that take part in equality and hashing; ignored by JSON and XML
    /// so it is never persisted.
    /// </summary>
    [JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    protected abstract EqualityBuilder<TDesignValues> EqualityBuilder { get; }

    #endregion Public Properties

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DesignValuesBase&lt;TDesignValues&gt;"/> class.
    /// </summary>
    /// <param name="isNull"><c>true</c> if values are null; otherwise <c>false</c>.</param>
    protected DesignValuesBase(bool isNull)
    {
      this._isNull = isNull;
    }

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="DesignValuesBase&lt;TDesignValues&gt;"/> class.
    /// </summary>
    /// <param name="copy">The copy.</param>
    protected DesignValuesBase(DesignValuesBase copy)
      : base(copy)
    { }

    #endregion Constructors

    #region Public Methods

    #region IDesignValues Members

    #region Object Members

    /// <summary>
    /// Type and null checks run first, so the equality builder only ever sees two non-null values
    /// of the same derived type.
    /// </summary>
    public override bool Equals(object obj)
    {
      bool isEqual;
      if (IsDifferentTypeOrNull(obj, out isEqual))
      {
        return isEqual;
      }

      return EqualityBuilder.Equals(this as TDesignValues, obj as TDesignValues);
    }

    public override int GetHashCode()
    {
      // All null instances share one hash, matching Equals, where any two null instances of the
      // same type compare equal.
      if (IsNull)
      {
        return IsNull.GetHashCode();
      }

      // The seed 0 must stay the same for every call, or equal objects would hash differently.
      int hash = EqualityBuilder.GetHashCode(this as TDesignValues, 0);
      return hash;
    }

    /// <summary>
    /// Determines if object is different type or is null.
    /// </summary>
    /// <param name="obj">The object to compare.</param>
    /// <param name="isObjectEqual">if set to <c>true</c> the objects are equal.</param>
    /// <returns><c>True</c> if derived class is different or null, <c>false</c> otherwise.</returns>
    protected bool IsDifferentTypeOrNull(object obj, out bool isObjectEqual)
    {
      // Exact type match is required, so a subclass instance never equals its base; a null obj
      // fails here before the cast runs.
      if (obj?.GetType() != typeof(TDesignValues) ||
          this.IsNull != ((INullable)obj).IsNull)
      {
        isObjectEqual = false;
        return true;
      }

      // Both sides have the same null state here: if both are null they are equal and the check is
      // finished; if both are non-null, false tells Equals to compare members.
      isObjectEqual = this.IsNull;

      return isObjectEqual;
    }

    /// <summary>
    /// Called when property is changed.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected override void OnPropertyChanged(string propertyName)
    {
      _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion Object Members

    #endregion IDesignValues Members

    #region INotifyPropertyChanged Members

    /// <summary>
    /// The handler list is not serialized, so subscribers are never persisted and are not attached
    /// after deserialization.
    /// </summary>
    [field: NonSerialized]
    private PropertyChangedEventHandler _propertyChanged;
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
      add => _propertyChanged += value;
      remove => _propertyChanged -= value;
    }

    #endregion INotifyPropertyChanged Members

    #endregion Public Methods
  }
}
