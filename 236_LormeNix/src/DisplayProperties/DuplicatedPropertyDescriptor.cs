/*
 * Shows a property a second time under a different category. Reads and writes always go to the
 * DisplayPropertiesBase instance fixed at construction, whatever component the caller passes.
 * Category and the sort category come from the DuplicatedPropertyAttribute instead of the
 * property's own attributes.
 */
using System;
using System.ComponentModel;

namespace LormeNix.DisplayProperties
{
  public class DuplicatedPropertyDescriptor : LocPropertyDescriptor
  {
    private DisplayPropertiesBase baseProps;
    private DuplicatedPropertyAttribute duplicatedPropertyAttribute;

    public DuplicatedPropertyDescriptor(
      PropertyDescriptor basePropertyDescriptor,
      DuplicatedPropertyAttribute duplicatedPropertyAttribute,
      DisplayPropertiesBase baseProps)
      : base(basePropertyDescriptor)
    {
      this.baseProps = baseProps;
      this.duplicatedPropertyAttribute = duplicatedPropertyAttribute;
    }

    /// <summary>
    /// The copy targets the same object and attribute, so added attributes do not change where
    /// values go.
    /// </summary>
    public DuplicatedPropertyDescriptor(DuplicatedPropertyDescriptor toCopy, params Attribute[] attributes)
      : base(toCopy, attributes)
    {
      this.baseProps = toCopy.baseProps;
      this.duplicatedPropertyAttribute = toCopy.duplicatedPropertyAttribute;
    }

    public override string Category
    {
      get
      {
        return this.duplicatedPropertyAttribute.Category;
      }
    }

    public override string DisplayCategory
    {
      get
      {
        // Uses the attribute's CategorySortHint directly, so it does not fall back to Category as
        // the base class does.
        return this.duplicatedPropertyAttribute.CategorySortHint;
      }
    }

    public override object GetValue(object component)
    {
      return this._basePropertyDescriptor.GetValue(this.baseProps);
    }

    public override void SetValue(object component, object val)
    {
      this._basePropertyDescriptor.SetValue(this.baseProps, val);
    }

    public override System.Type ComponentType
    {
      get
      {
        return this.baseProps.GetType();
      }
    }
  }
}
