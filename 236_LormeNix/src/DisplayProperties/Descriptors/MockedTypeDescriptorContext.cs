/*
 * Supplies a minimal ITypeDescriptorContext that carries only a display-properties instance and a
 * property descriptor, so type converters can be called outside a designer. It has no container
 * and offers no services. It accepts every component change and does nothing when one happens.
 */
using LormeNix.DisplayProperties;
using System;
using System.ComponentModel;

namespace LormeNix.DisplayProperties.Descriptors {
  public class MockedTypeDescriptorContext : ITypeDescriptorContext, IServiceProvider {
    private readonly DisplayPropertiesBase dispProps;

    private readonly PropertyDescriptor propertyDescriptor;

    public MockedTypeDescriptorContext(DisplayPropertiesBase dispProps, PropertyDescriptor propDescriptor) {
      this.dispProps = dispProps;
      this.propertyDescriptor = propDescriptor;
    }

    public IContainer Container => null;
    public object Instance => dispProps;
    public PropertyDescriptor PropertyDescriptor => propertyDescriptor;

    public object GetService(Type serviceType) {
      // Every service request returns null, so converters that need a service must cope without
      // one.
      return null;
    }

    public void OnComponentChanged() {
    }

    public bool OnComponentChanging() {
      // Returning true lets a caller go ahead with any change.
      return true;
    }
  }
}
