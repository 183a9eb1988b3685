namespace LormeNix.Foundation.Utilities.Factory
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Reflection;
    
    using LormeNix.Foundation.Utilities.Exceptions;

    /// <summary>
    ///  A base class for implementing the factory <see cref="IFactory{T}"/> pattern that simply maps names to types.
    /// </summary>
    public abstract class FactoryBase<T> : IFactory<T>
    {
        /// <summary>
        /// Map of the object type names to the types.
        /// </summary>
        private readonly ConcurrentDictionary<string, Type> _mapping = new ConcurrentDictionary<string, Type>();

        /// <summary>
        /// This method delegates to the Activator.CreateInstance method, but can be overridden for more sophisticated object creation
        /// semantics.  Calls the parameterless CreateObjectOfType(Type) overload.
        /// </summary>
        /// <param name="type">The type to create.</param>
        /// <returns>The new instance of T if requested type derives from T, otherwise null is returned.</returns>
        protected virtual T CreateObjectOfType(Type type)
        {
            // Passing null as args makes Activator.CreateInstance use the parameterless
            // constructor.
            return CreateObjectOfType(type, null);
        }

        /// <summary>
        /// This method delegates to the Activator.CreateInstance method, but can be overridden for more sophisticated object creation
        /// semantics.
        /// </summary>
        /// <param name="type">The type to create.</param>
        /// <param name="args">The arguments to the constructor.</param>
        /// <returns>The new instance of T if requested type derives from T, otherwise null is returned.</returns>
        protected virtual T CreateObjectOfType(Type type, params object[] args)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Make sure the new type derives from T.  If not, return null.
            if (typeof(T).IsAssignableFrom(type) == false)
            {
                // A type that does not derive from T gives default(T) instead of an exception, so
                // callers must check for null.
                return default(T);
            }

            // Throws if no constructor matches args, and wraps exceptions thrown by the
            // constructor.
            return (T)Activator.CreateInstance(type, args);
        }

        /// <summary>
        /// Returns the key for the specified type. These keys are used to identify the requested
        /// type when Create is called.
        /// </summary>
        /// <param name="type">The type to returen the <see cref="GetKey"/> for.</param>
        /// <returns>The key for the specified type.  Unless this method is overridden, this method
        /// simply returns the name of the type as the key.</returns>
        protected virtual string GetKey(Type type)
        {
            // The short type name is used, so two types with the same name in different namespaces
            // map to one key and only the first one is kept.
            return type.Name;
        }

        /// <summary>
        /// Adds types to the mapping.
        /// </summary>
        /// <param name="assembly">The assembly that contains the types to add.</param>
        public void AddTypesInAssemblyToMapping(Assembly assembly)
        {
            AddTypesInAssemblyToMapping(assembly, null);
        }

        /// <summary>
        /// Adds types to the mapping.
        /// </summary>
        /// <param name="assembly">The assembly that contains the types to add.</param>
        /// <param name="filter">Only the types that meet the filter criteria (predicate) will be mapped.</param>
        public void AddTypesInAssemblyToMapping(Assembly assembly, Func<Type, bool> filter)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }

            // Interfaces and abstract types are excluded because Activator cannot construct them.
            // Types that cannot load (under Mono, which has no WPF, a XAML window's) are left out;
            // the framework loads them all.
            Type[] loadableTypes;
            try
            {
                loadableTypes = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                loadableTypes = e.Types.Where(t => t != null).ToArray();
            }
            var typesInAssembly = loadableTypes.Where(t => t.IsInterface == false && t.IsAbstract == false);
            // Where never returns null, so this check is always true.
            if (typesInAssembly != null)
            {
                foreach (var t in typesInAssembly)
                {
                    if (typeof(T).IsAssignableFrom(t))
                    {
                        if (filter == null || filter(t))
                        {
                            // TryAdd keeps the first type registered under a key; later types with
                            // the same key are dropped without any message.
                            _mapping.TryAdd(GetKey(t), t);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the type <typeparamref name="U"/> to this factory's mapping.  When Create is called with
        /// the name defined by typeof(U).Name, an instance of type U will be returned by this factory.
        /// </summary>
        /// <typeparam name="U">The type to map.</typeparam>
        public void AddTypeToMap<U>() where U : T
        {
            AddTypeToMap<U>(typeof(U).Name);
        }

        /// <summary>
        /// Adds the type <typeparamref name="U"/> to this factory's mapping.  When Create is called with
        /// the specified name, an instance of type U will be returned by this factory.
        /// </summary>
        /// <typeparam name="U">The type to map.</typeparam>
        /// <param name="name">The name to map the type to.</param>
        public void AddTypeToMap<U>(string name) where U : T
        {
            // First registration wins: a second call with the same name leaves the earlier type in
            // place and reports nothing.
            _mapping.TryAdd(name, typeof(U));
        }

        /// <summary>
        /// Adds the type <typeparamref name="TValue"/> to this factory using the specified name.  When Create is called with
        /// the name defined by typeof(<typeparamref name="TKey"/>).Name, an instance of type <typeparamref name="TValue"/> will be returned by this factory.
        /// </summary>
        /// <typeparam name="TKey">The name defined by the type of this will be used to map to <typeparamref name="TValue"/>.</typeparam>
        /// <typeparam name="TValue">The type that will be created by this factory when a mapping exists for the type name defined by TKey</typeparam>
        public void AddTypeToMap<TKey, TValue>() where TValue : T
        {
            // Only the key comes from TKey; TKey need not derive from T or be constructible.
            AddTypeToMap<TValue>(typeof(TKey).Name);
        }

        /// <summary>
        /// Returns a new T of the given type name. Calls <see cref="Create(string, object[])"/> using a null or empty value for args.
        /// </summary>
        /// <param name="name">The name of the type to create.</param>
        /// <returns>A new T. If no Type can be found with the given name, default(T) (null) is returned.</returns>
        public virtual T Create(string name)
        {
            return Create(name, null);
        }

        /// <summary>
        /// Returns a new T of the given type name.
        /// </summary>
        /// <param name="name">The name of the type to create.</param>
        /// <param name="args">The arguments to the constructor.</param>
        /// <returns>A new T. If no Type can be found with the given name, default(T) (null) is returned.</returns>
        public virtual T Create(string name, params object[] args)
        {
            if(string.IsNullOrEmpty(name))
            {
                // Null or empty names throw here, although Supports accepts them and returns false
                // for an empty name.
                throw new ArgumentNullOrEmptyException("name");
            }

            Type type;
            // Lookup is case-sensitive because the dictionary uses the default string comparer.
            if(_mapping.TryGetValue(name, out type) == false)
            {
                return default(T);
            }

            return CreateObjectOfType(type, args);
        }

        /// <summary>
        /// Returns whether or not this factory supports creating an object given the specified name.
        /// </summary>
        /// <param name="name">The name to query.</param>
        /// <returns>True if this factory supports returning an object for the specified name, false
        /// otherwise.</returns>
        public bool Supports(string name)
        {
            return _mapping.ContainsKey(name);
        }
    }
}
