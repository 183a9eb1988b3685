using System;
using System.ComponentModel;

namespace LormeNix.Foundation.Utilities
{
  /// <summary>
  /// Helpers for type converters that display a property's value.
  /// </summary>
  public static class DisplayTypeHelper
  {
    /// <summary>
    /// Gets the descriptor of the property that a type converter is working on.
    /// </summary>
    /// <param name="context">The converter's context.</param>
    /// <returns>The property descriptor, or null when the context names no property.</returns>
    public static PropertyDescriptor GetPropertyDescriptor(ITypeDescriptorContext context)
    {
      if (context == null)
      {
        throw new ArgumentNullException(nameof(context));
      }

      return context.PropertyDescriptor;
    }
  }
}
