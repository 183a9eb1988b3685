/*
 * Fixed ITypeDescriptorContext that returns the descriptor, instance and optional container given
 * at construction. It offers no services and raises no change notifications.
 */
using System;
using System.ComponentModel;

namespace LormeNix.DisplayProperties
{
    class PropertySearchTypeDescriptorContext : ITypeDescriptorContext
    {
        private PropertyDescriptor descriptor;
        private object instance;
        private IContainer container;

        public PropertySearchTypeDescriptorContext(PropertyDescriptor sourceDesciptor, object sourceInstance, IContainer sourceContainer = null)
        {
            descriptor = sourceDesciptor;
            instance = sourceInstance;
            container = sourceContainer;
        }

        #region ITypeDescriptorContext Members

        public IContainer Container
        {
            get { return container; }
        }

        public object Instance
        {
            get { return instance; }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return descriptor; }
        }

        public void OnComponentChanged()
        {
        }

        /// <summary>
        /// Returning false tells callers that the component may not be changed.
        /// </summary>
        public bool OnComponentChanging()
        {
            return false;
        }

        #endregion

        #region IServiceProvider Members

        public object GetService(Type serviceType)
        {
            // No services are provided; every request returns null.
            return null;
        }

        #endregion
    }
}
