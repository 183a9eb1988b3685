/*
 * Decorator that forwards value access, reset, type and name queries to a wrapped
 * PropertyDescriptor while changing how the property is presented. The display name can be
 * replaced by FriendlyDisplayName. Category, Description and a separate sort category come from
 * localized attributes when present. Serialization can be switched off by a flag captured from
 * DisplayPropertiesBase.ShouldStampValues. PropertyName and ComponentName walk down nested
 * wrappers to the innermost descriptor. Subclasses redirect reads and writes through the protected
 * wrapped descriptor.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace LormeNix.DisplayProperties
{
  [DebuggerDisplay("{DisplayName}")]
  public class LocPropertyDescriptor : PropertyDescriptor
  {
    /// <summary>
    /// Every forwarded call goes here; subclasses call it with their own target object in place of
    /// the passed component.
    /// </summary>
    protected PropertyDescriptor _basePropertyDescriptor;
    private string friendlyDisplayName;
    /// <summary>
    /// Captured once per instance, so later changes to the static setting do not affect existing
    /// descriptors; copies take the source's flag instead of rereading it.
    /// </summary>
    protected bool shouldStampValues = true;

    public LocPropertyDescriptor(PropertyDescriptor basePropertyDescriptor)
      : base(basePropertyDescriptor)
    {
      this._basePropertyDescriptor = basePropertyDescriptor;
      this.shouldStampValues = DisplayPropertiesBase.ShouldStampValues;
    }

    /// <summary>
    /// The PropertyDescriptor base constructor merges these attributes with the wrapped
    /// descriptor's own, and the merged set is what the attribute lookups below see.
    /// </summary>
    public LocPropertyDescriptor(PropertyDescriptor basePropertyDescriptor, params Attribute[] attributes)
      : base(basePropertyDescriptor, attributes)
    {
      this._basePropertyDescriptor = basePropertyDescriptor;
      this.shouldStampValues = DisplayPropertiesBase.ShouldStampValues;
    }

    public LocPropertyDescriptor(LocPropertyDescriptor toCopy, params Attribute[] attributes)
      : base(toCopy, attributes)
    {
      this._basePropertyDescriptor = toCopy._basePropertyDescriptor;
      this.friendlyDisplayName = toCopy.friendlyDisplayName;
      this.shouldStampValues = toCopy.shouldStampValues;
    }

    public override bool CanResetValue(object component)
    {
      return this._basePropertyDescriptor.CanResetValue(component);
    }

    public override Type ComponentType
    {
      get
      {
        return this._basePropertyDescriptor.ComponentType;
      }
    }

    /// <summary>
    /// A non-null friendly name wins, even an empty string.
    /// </summary>
    public override string DisplayName
    {
      get
      {
        if (this.FriendlyDisplayName != null)
          return this.FriendlyDisplayName;
        return this._basePropertyDescriptor.DisplayName;
      }
    }

    public string FriendlyDisplayName
    {
      // The getter is internal, so outside the assembly the friendly name can only be set and is
      // seen through DisplayName.
      internal get
      {
        return this.friendlyDisplayName;
      }
      set
      {
        this.friendlyDisplayName = value;
      }
    }

    public override object GetValue(object component)
    {
      return this._basePropertyDescriptor.GetValue(component);
    }

    public override bool IsReadOnly
    {
      get
      {
        return this._basePropertyDescriptor.IsReadOnly;
      }
    }

    public override string Name
    {
      get
      {
        return this._basePropertyDescriptor.Name;
      }
    }

    public override Type PropertyType
    {
      get
      {
        return this._basePropertyDescriptor.PropertyType;
      }
    }

    public override void ResetValue(object component)
    {
      this._basePropertyDescriptor.ResetValue(component);
    }

    public override bool ShouldSerializeValue(object component)
    {
      // When stamping is off, no property reports a value to serialize, whatever the wrapped
      // descriptor says.
      if (!this.shouldStampValues)
        return false;
      return this._basePropertyDescriptor.ShouldSerializeValue(component);
    }

    public override void SetValue(object component, object val)
    {
      this._basePropertyDescriptor.SetValue(component, val);
    }

    public override string Category
    {
      get
      {
        // The lookup uses this.Attributes, which includes the wrapped descriptor's attributes plus
        // any added at construction.
        if (this.Attributes[typeof (LocCategoryAttribute)] is LocCategoryAttribute attribute)
          return attribute.Category;
        return base.Category;
      }
    }

    public virtual string DisplayCategory
    {
      get
      {
        // Without a sort hint, the sort category equals Category, whether localized or inherited.
        if (this.Attributes[typeof (CategorySortHintAttribute)] is CategorySortHintAttribute attribute)
          return attribute.Category;
        return this.Category;
      }
    }

    public override string Description
    {
      get
      {
        // The localized description is taken from the attribute's Name property.
        if (this.Attributes[typeof (LocDescriptionAttribute)] is LocDescriptionAttribute attribute)
          return attribute.Name;
        return base.Description;
      }
    }

    internal PropertyDescriptor PropertyDescriptor
    {
      get
      {
        return this._basePropertyDescriptor;
      }
    }

    /// <summary>
    /// Recurses through nested LocPropertyDescriptors; for example, Loc wrapping Loc wrapping a
    /// plain descriptor yields the plain descriptor's Name.
    /// </summary>
    public virtual string PropertyName
    {
      get
      {
        if (this.PropertyDescriptor is LocPropertyDescriptor)
          return (this.PropertyDescriptor as LocPropertyDescriptor).PropertyName;
        return this.Name;
      }
    }

    public virtual string ComponentName
    {
      get
      {
        if (this.PropertyDescriptor is LocPropertyDescriptor)
          return (this.PropertyDescriptor as LocPropertyDescriptor).ComponentName;
        // Uses the wrapped descriptor's ComponentType, so subclasses that override ComponentType
        // do not change this name.
        return this._basePropertyDescriptor.ComponentType.Name;
      }
    }
  }
}
