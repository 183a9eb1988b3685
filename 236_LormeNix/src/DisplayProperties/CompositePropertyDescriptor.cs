/*
 * Wraps a base property descriptor so that values are read from and written to a stored
 * display-properties component instead of the object the caller passes in. When the descriptor is
 * instance-abstracted, it searches the passed object, and the children of any composite, for a
 * component that matches the stored one. Writes then invoke the owning DisplayPropertiesBase's
 * PropertyValueChanged callback. Serialization compares the current value with a matching
 * DefaultValue entry when one exists.
 */
using System;
using System.ComponentModel;

namespace LormeNix.DisplayProperties
{
  public class CompositePropertyDescriptor : LocPropertyDescriptor
  {
    /// <summary>
    /// Target of reads and writes when not instance-abstracted, and the template that
    /// FindComponentSource matches candidates against.
    /// </summary>
    private IDisplayProperties _component;
    private bool instanceAbstracted;

    public IDisplayProperties Component
    {
      get
      {
        return this._component;
      }
    }

    public override System.Type ComponentType
    {
      get
      {
        return this._component.GetType();
      }
    }

    public bool IsInstanceAbstracted
    {
      get
      {
        return this.instanceAbstracted;
      }
      set
      {
        this.instanceAbstracted = value;
        // The flag is pushed down a chain of nested composite descriptors, so every level resolves
        // against the passed instance.
        if (!(this._basePropertyDescriptor is CompositePropertyDescriptor))
          return;
        ((CompositePropertyDescriptor) this._basePropertyDescriptor).IsInstanceAbstracted = value;
      }
    }

    public CompositePropertyDescriptor(
      IDisplayProperties component,
      PropertyDescriptor basePropertyDescriptor)
      : base(basePropertyDescriptor)
    {
      this._component = component;
    }

    /// <summary>
    /// The copy keeps the same component and abstraction flag, so a copy with extra attributes
    /// reads and writes the same way.
    /// </summary>
    public CompositePropertyDescriptor(CompositePropertyDescriptor toCopy, params Attribute[] attributes)
      : base(toCopy, attributes)
    {
      this._component = toCopy._component;
      this.instanceAbstracted = toCopy.instanceAbstracted;
    }

    public override bool ShouldSerializeValue(object component)
    {
      if (!this.shouldStampValues)
        return false;
      if (component is DisplayPropertiesBase displayPropertiesBase && displayPropertiesBase.DefaultValues != null)
      {
        foreach (object defaultValue in displayPropertiesBase.DefaultValues)
        {
          // An entry matches on DisplayName, not Name, and on Category, either exactly or after
          // trimming; for example " Layout" matches "Layout". Entries with a null PropertyValue
          // are skipped. The first match decides, and the value is serialized only when it differs
          // from that default.
          if (defaultValue is CompositeDisplayProperties.DefaultValue defaultValue1 && defaultValue1.PropertyValue != null && defaultValue1.PropertyName.Equals(this.DisplayName) && (defaultValue1.CategoryName.Equals(this.Category) || defaultValue1.CategoryName.Trim().Equals(this.Category.Trim())))
            return !defaultValue1.PropertyValue.Equals(this.GetValue(component));
        }
      }
      // With no matching default, the base rule applies: the stamp flag first, then the wrapped
      // descriptor.
      return base.ShouldSerializeValue(component);
    }

    public override object GetValue(object component)
    {
      object obj = null;
      // When not abstracted, the passed component is ignored entirely.
      if (!this.instanceAbstracted)
        obj = this._basePropertyDescriptor.GetValue(this._component);
      else if (this.FindComponentSource(component) is IDisplayProperties source)
        obj = this._basePropertyDescriptor.GetValue(source);
      // Stays null when abstracted and no matching source is found.
      return obj;
    }

    private IDisplayProperties FindComponentSource(object component)
    {
      IDisplayProperties displayProperties1 = null;
      if (component is IDisplayProperties displayProperties2 && this._component is IDisplayProperties component1)
      {
        // A candidate qualifies only if it has exactly the same runtime type and the same
        // DisplayPropertyTypeName as the stored component.
        int num = displayProperties2.GetType() == component1.GetType() ? 1 : 0;
        bool flag = displayProperties2.DisplayPropertyTypeName == component1.DisplayPropertyTypeName;
        if (num != 0 & flag)
          displayProperties1 = displayProperties2;
        // A composite that does not match itself is searched depth-first through its
        // CompositeProperties, and the first match wins.
        if (displayProperties1 == null && displayProperties2 is CompositeDisplayProperties)
        {
          foreach (IDisplayProperties compositeProperty in (displayProperties2 as CompositeDisplayProperties).CompositeProperties)
          {
            displayProperties1 = this.FindComponentSource(compositeProperty);
            if (displayProperties1 != null)
              break;
          }
        }
      }
      return displayProperties1;
    }

    public override void SetValue(object component, object val)
    {
      DisplayPropertiesBase displayPropertiesBase = null;
      if (!this.instanceAbstracted)
      {
        this._basePropertyDescriptor.SetValue(this._component, val);
        displayPropertiesBase = this._component as DisplayPropertiesBase;
      }
      else if (this.FindComponentSource(component) is IDisplayProperties obj)
      {
        this._basePropertyDescriptor.SetValue(obj, val);
        displayPropertiesBase = obj as DisplayPropertiesBase;
      }
      // If no source was resolved, or nobody subscribed, no change notification is raised.
      if (displayPropertiesBase == null || displayPropertiesBase.PropertyValueChanged == null)
        return;
      displayPropertiesBase.PropertyValueChanged(displayPropertiesBase);
    }
  }
}
