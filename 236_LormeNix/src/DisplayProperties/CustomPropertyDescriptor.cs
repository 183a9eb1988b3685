/*
 * Presents a whole DisplayPropertiesBase object as one property with a given label and category.
 * The property's value is the held object itself, and assigning a value replaces that object. It
 * is never serialized or resettable and has an empty description.
 */
using System;
using System.ComponentModel;

namespace LormeNix.DisplayProperties
{
  public class CustomPropertyDescriptor : PropertyDescriptor
  {
    private DisplayPropertiesBase baseProperty;
    private string categoryLabel;

    public override string Category
    {
      get
      {
        return this.categoryLabel;
      }
    }

    public CustomPropertyDescriptor(DisplayPropertiesBase propertyBase, string label, string category)
      : base(label, new Attribute[0])
    {
      this.baseProperty = propertyBase;
      this.categoryLabel = category;
    }

    public override Type ComponentType
    {
      get
      {
        // Both ComponentType and PropertyType report the held object's runtime type.
        return this.baseProperty.GetType();
      }
    }

    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public override Type PropertyType
    {
      get
      {
        return this.baseProperty.GetType();
      }
    }

    /// <summary>
    /// The component argument is ignored, and the same held object is returned for every caller.
    /// </summary>
    public override object GetValue(object component)
    {
      return this.baseProperty;
    }

    public override void SetValue(object component, object value)
    {
      // A value that is not a DisplayPropertiesBase throws InvalidCastException; null is accepted
      // and stored.
      this.baseProperty = (DisplayPropertiesBase) value;
    }

    /// <summary>
    /// Reset drops the held object to null, so CanResetValue keeps the grid from offering it.
    /// </summary>
    public override void ResetValue(object component)
    {
      if (this.baseProperty == null)
        return;
      this.baseProperty = null;
    }

    public override bool ShouldSerializeValue(object component)
    {
      return false;
    }

    public override string Description
    {
      get
      {
        return "";
      }
    }

    public override bool CanResetValue(object component)
    {
      return false;
    }
  }
}
