using System;
using System.Collections.Generic;
using LormeNix.Foundation.Core.Exceptions;

namespace LormeNix.Infrastructure.InfrastructureAPI
{
    /// <summary>
    /// Base type to be used by Initializer instances.
    /// </summary>
    public abstract class InitializerBase
    {
        /// <summary>
        /// The set ignores duplicates; AddInitializer returns false when a dependency is already
        /// listed.
        /// </summary>
        private readonly HashSet<Type> _initializerDependencies = new HashSet<Type>();

        /// <summary>
        /// This is the method that will be called after all compononents have been built
        /// and by components that depend on this component.
        /// </summary>
        protected abstract void DoComponentInitialization();

        /// <summary>
        /// The Initializers that this initializer requires to initialize.  This collection may not be modified.
        /// </summary>
        public IEnumerable<Type> InitializerDependencies
        {
            get { return _initializerDependencies; }
        }

        /// <summary>
        /// adds a needed dependency to initialze for this Initializer
        /// </summary>
        /// <typeparam name="T">Dependency type</typeparam>
        protected bool AddInitializer<T>()where T : InitializerBase, new()
        {
            return _initializerDependencies.Add(typeof(T));
        }

        /// <summary>
        /// call this method to initialize the components that this
        /// initializer supports
        /// </summary>
        protected internal void InitializeComponent()
        {
            DoComponentInitialization();
        }
    }
}
