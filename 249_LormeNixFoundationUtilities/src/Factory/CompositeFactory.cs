namespace LormeNix.Foundation.Utilities.Factory
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// Represents a class that can create a variety of objects of type T given an alias.
    /// </summary>
    /// <typeparam name="T">The base type for all objects that can be created by this class.</typeparam>
    public class CompositeFactory<T> : ICompositeFactory<T>
    {
        /// <summary>
        /// The list of factories contained within this CompositeFactory.
        /// </summary>
        private readonly List<IFactory<T>> _factories = new List<IFactory<T>>();

        /// <summary>
        /// This method is called every time object creation is completed.
        /// </summary>
        /// <param name="factory">The factory that returned the created object.</param>
        /// <param name="name">The name that was requested for object creation.</param>
        /// <param name="createResult">The created object, or null if no object was created.</param>
        protected virtual void OnCreateComplete(IFactory<T> factory, string name, object createResult)
        {
        }

        /// <summary>
        /// Adds the factories given one by one, as <see cref="AddFactories(IEnumerable{IFactory{T}})"/> does.
        /// </summary>
        public void AddFactories(params IFactory<T>[] factories)
        {
            AddFactories((IEnumerable<IFactory<T>>)factories);
        }

        /// <summary>
        /// Adds more factories to this composite factory.  The added factories will be queried in the
        /// order in which they are added when Create is called.
        /// </summary>
        /// <param name="factories">An enumeration of the factories to be added.</param>
        public void AddFactories(IEnumerable<IFactory<T>> factories)
        {
            // The lock makes the duplicate check and the add one step, so two threads cannot both
            // add a factory of the same type.
            lock (_factories)
            {
                foreach (IFactory<T> factory in factories)
                {
                    // Duplicates are judged by runtime type, not by reference, so a second
                    // instance of an already added factory class is skipped even if it is
                    // configured differently.
                    if (_factories.Find(f => IsSameFactoryType(f, factory)) == null)
                    {
                        _factories.Add(factory);
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("Factory {0} has already been added before; skipped", factory.GetType().Name));
                    }
                }
            }
        }

        /// <summary>
        /// Returns if two factories are the same by comparing their <see cref="System.Type"/>.
        /// If the two factories are the same, we ignore adding the new one
        /// </summary>
        /// <param name="factory1"></param>
        /// <param name="factory2"></param>
        /// <returns></returns>
        private bool IsSameFactoryType(IFactory<T> factory1, IFactory<T> factory2)
        {
            // Exact type equality: a subclass of an added factory counts as a different type and
            // is added.
            return factory1.GetType().Equals(factory2.GetType());
        }

        /// <summary>
        /// Returns a new T with the given name. The CompositeFactory will query each factory
        /// added to it, in order, until one returns a T, and that T will be returned.
        /// </summary>
        /// <param name="name">The name of the object to create.</param>
        /// <returns>A new T with the given name.</returns>
        public T Create(string name)
        {
            IFactory<T> factory = null;
            T result = default(T);
            // The list is only read under the lock, so adding factories cannot change it while
            // Create walks it.
            lock (_factories)
            {
                foreach (IFactory<T> factoryObj in _factories)
                {
                    if (factoryObj.Supports(name))
                    {
                        // The first factory whose Supports returns true wins, even if its Create
                        // returns default(T); later factories are not tried.
                        result = factoryObj.Create(name);
                        factory = factoryObj;
                        break;
                    }
                }
            }
            // Called outside the lock, so an override can do slow work without blocking other
            // callers; factory is null when no factory supported the name.
            OnCreateComplete(factory, name, result);
            return result;
        }

        /// <summary>
        /// Calls <see cref="IFactory{T}.Supports"/> on all factories added to this composite factory until one
        /// returns true.
        /// </summary>
        /// <param name="name">The name to query.</param>
        /// <returns>True if any of the factories that have been added to this composite factory return True for Supports(name),
        /// False otherwise</returns>
        public bool Supports(string name)
        {
            // This read takes the same lock as Create and AddFactories.
            lock (_factories)
            {
                return _factories.Any(f => f.Supports(name));
            }
        }
    }
}
