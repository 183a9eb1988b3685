/*
 * Minimal ITypeDescriptorContext that hands a type editor the property descriptor and the object
 * instance given to its constructor. It offers no container and no services, since GetService
 * returns null for every type. Change notifications do nothing, and OnComponentChanging always
 * allows the change.
 */
using System;
using System.ComponentModel;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// An implementation of ITypeDescriptorContext to provide run time context to the ColorEditor
    /// </summary>
    internal class DesignTypeDescriptorContext : ITypeDescriptorContext
    {
        private PropertyDescriptor _descriptor;
        private Object _instance;

        public DesignTypeDescriptorContext(PropertyDescriptor property, Object instance)
        {
            // Both values are stored as given, with no null check, and are exposed unchanged
            // through PropertyDescriptor and Instance.
            this._descriptor = property;
            this._instance = instance;
        }

        #region ITypeDescriptorContext Members

        public void OnComponentChanged()
        {}

        public Boolean OnComponentChanging()
        {
            // Returning true reports that the component may be changed through this context.
            return true;
        }

        public IContainer Container
        {
            get 
            {
                return null;
            }
        }

        public Object Instance
        {
            get 
            {
                return this._instance;
            }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get 
            {
                return this._descriptor;
            }
        }

        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// Every service request returns null, so an editor depending on a service from this
        /// context gets none.
        /// </summary>
        public Object GetService(Type serviceType)
        {
            return null;
        }

        #endregion
    }
}
