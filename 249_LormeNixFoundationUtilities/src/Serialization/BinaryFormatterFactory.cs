using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace LormeNix.Foundation.Utilities.Serialization
{
    /// <summary>
    /// Builds <see cref="BinaryFormatter" /> instances for serializing <see cref="PersistentlySerializableAttribute" />
    /// decorated types.  Serialization behavior can be extended with <see cref="ISerializationSurrogate" /> types and <see cref="SerializationBinder" /> types.
    /// </summary>
    public sealed class BinaryFormatterFactory : IBinaryFormatterFactory
    {
        /// <summary>
        /// Identifies a surrogate registration by surrogate type and context states; equality needs
        /// both to match exactly.
        /// </summary>
        private sealed class SerializationSurrogateKey
        {
            private readonly System.Type _surrogateType;
            private readonly StreamingContextStates _contextStates;

            public SerializationSurrogateKey(System.Type surrogateType, StreamingContextStates contextStates)
            {
                _surrogateType = surrogateType;
                _contextStates = contextStates;
            }

            public System.Type SurrogateType
            {
                get { return _surrogateType; }
            }

            public StreamingContextStates ContextStates
            {
                get { return _contextStates; }
            }

            public override bool Equals(object other)
            {
                if (other == null)
                {
                    return false;
                }
                if (!other.GetType().Equals(GetType()))
                {
                    return false;
                }

                var otherKey = (SerializationSurrogateKey) other;
                if (!otherKey.SurrogateType.Equals(SurrogateType))
                {
                    return false;
                }
                if (!otherKey.ContextStates.Equals(ContextStates))
                {
                    return false;
                }
                return true;
            }

            public override int GetHashCode()
            {
                // OR-ing the hashes is consistent with Equals, because equal keys give equal
                // parts.
                return SurrogateType.GetHashCode() | ContextStates.GetHashCode();
            }

            /// <summary>
            /// Two keys overlap when they share a type and at least one context flag. For example,
            /// File and Persistence do not overlap, but All overlaps with anything.
            /// </summary>
            public bool HasOverlappingContextStates(SerializationSurrogateKey otherKey)
            {
                if (!otherKey.SurrogateType.Equals(SurrogateType))
                {
                    return false;
                }
                if ((otherKey.ContextStates & ContextStates) == 0)
                {
                    return false;
                }
                return true;
            }
        }

        private static BinaryFormatterFactory _instance = new BinaryFormatterFactory();
        //open for extension, closed for modification
        private readonly List<SerializationBinder> _serializationBinders = new List<SerializationBinder>();
        private readonly MigratedTypesSerializationBinder _migratedTypesBinder = new MigratedTypesSerializationBinder();
        private readonly Dictionary<SerializationSurrogateKey, ISerializationSurrogate> _surrogateDictionary = new Dictionary<SerializationSurrogateKey, ISerializationSurrogate>();
        private readonly object _synchObject = new object();

        /// <summary>
        /// The migrated-types binder is always the first entry, so migrated mappings are tried
        /// before any binder added later.
        /// </summary>
        private BinaryFormatterFactory()
        {
            //by default, assume we want to resolve migrated types
            RegisterMigratedTypes(Assembly.GetExecutingAssembly());
            _serializationBinders.Add(_migratedTypesBinder);
        }

        /// <summary>
        /// Gets the singleton instance of this <see cref="BinaryFormatterFactory"/>
        /// </summary>
        public static BinaryFormatterFactory Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Resolves any old serialized type names to new type names so we can migrate assemblies.
        /// </summary>
        /// <param name="assembly">the <see cref="Assembly" /> to search for migrated types</param>
        /// <exception cref="ArgumentNullException" />
        public void RegisterMigratedTypes(Assembly assembly)
        {
            if (assembly == null) { throw new System.ArgumentNullException("assembly"); }
            lock (_synchObject)
            {
                _migratedTypesBinder.RegisterAssembly(assembly);
            }
        }

        /// <summary>
        /// Adds a surrogate for the specified type and contexts states.  This type can only be serialized and deserialized within the specified context states.
        /// Otherwise, exceptions will likely be thrown.
        /// </summary>
        /// <param name="type">The <see cref="System.Type" /> of the valid surrogate</param>
        /// <param name="contextStates">The <see cref="StreamingContextStates" /> in which the surrogate is valid.  <see cref="StreamingContextStates.All" /> should be used if the surrogate is valid in all contexts.</param>
        /// <param name="surrogate">an instance of the <see cref="ISerializationSurrogate" /></param>
        /// <exception cref="System.ArgumentException" />
        /// <exception cref="System.ArgumentNullException" />
        public void AddSerializationSurrogate(System.Type type, StreamingContextStates contextStates, ISerializationSurrogate surrogate)
        {
            if (type == null) { throw new System.ArgumentNullException("type"); }
            if (surrogate == null) { throw new System.ArgumentNullException("surrogate"); }
            var key = new SerializationSurrogateKey(type, contextStates);
            lock (_synchObject)
            {
                // A type may have several surrogates only if their context-state flags never
                // intersect; each surrogate is then added once per disjoint set.
                foreach (var otherKey in _surrogateDictionary.Keys)
                {
                    if (key.HasOverlappingContextStates(otherKey))
                    {
                        throw new System.ArgumentException(string.Format("A surrogate has already been registered for type '{0}' and one or more of the specified context states.", type.AssemblyQualifiedName));
                    }
                }
                _surrogateDictionary.Add(key, surrogate);
            }
        }

        /// <summary>
        /// Adds a surrogate for the specified type and contexts states.  This type can only be serialized and deserialized within the specified context states.
        /// Otherwise, exceptions will likely be thrown.
        /// </summary>
        /// <param name="type">The <see cref="System.Type" /> of the valid surrogate</param>
        /// <param name="surrogate">an instance of the <see cref="ISerializationSurrogate" /> to be used for all context states</param>
        /// <exception cref="System.ArgumentException" />
        /// <exception cref="System.ArgumentNullException" />
        public void AddSerializationSurrogate(System.Type type, ISerializationSurrogate surrogate)
        {
            AddSerializationSurrogate(type, StreamingContextStates.All, surrogate);
        }

        /// <summary>
        /// Adds a <see cref="SerializationBinder" /> that will resolve the assembly string and assembly qualified type from a serialized json object to an actual type.
        /// </summary>
        /// <param name="binder">the <see cref="SerializationBinder" /></param>
        /// <exception cref="System.ArgumentNullException" />
        public void AddSerializationBinder(SerializationBinder binder)
        {
            if (binder == null) { throw new System.ArgumentNullException("binder"); }
            lock (_synchObject)
            {
                _serializationBinders.Add(binder);
            }
        }

        /// <summary>
        /// Creates a <see cref="BinaryFormatter"/> with a modifiable <see cref="BinaryFormatter.Binder"/> and a <see cref="BinaryFormatter.SurrogateSelector"/>.
        /// </summary>
        /// <param name="binders">Additional <see cref="SerializationBinder" /> instances to resolve assembly and assembly qualified type names from migrated assemblies.
        /// This is intended to resolve any migrated serialized objects that may switch assemblies and namespaces. 
        /// NOTE: these binders will be added to all other registered binders
        /// 
        /// If null or empty, the <see cref="BinaryFormatter.Binder" /> will use only the registered binders
        /// </param>
        /// <returns>An instance of a <see cref="BinaryFormatter"/></returns>
        public BinaryFormatter CreateFormatter(params SerializationBinder[] binders)
        {
            var formatter = new BinaryFormatter();
            // Both the binder list and the surrogate dictionary are snapshotted under the lock, so
            // a formatter never sees a half-registered state.
            lock (_synchObject)
            {
                formatter.Binder = CreateCompositeBinder(binders);
                formatter.SurrogateSelector = CreateSurrogateSelector();
            }
            return formatter;
        }

        /// <summary>
        /// Creates a <see cref="CompositeSerializationBinder" /> that contains any registered binders, migrated type bindings, and the specified <paramref name="binders" />
        /// </summary>
        /// <param name="binders">variable list of additional <see cref="SerializationBinder" />, if any</param>
        /// <returns>The resulting <see cref="CompositeSerializationBinder" /></returns>
        public CompositeSerializationBinder CreateCompositeBinder(params SerializationBinder[] binders)
        {
            IEnumerable<SerializationBinder> sharedBinders;
            // The composite copies the enumerable, so later registrations don't affect binders
            // that were already created.
            if (binders == null || binders.Length == 0)
            {
                sharedBinders = _serializationBinders;
            }
            else
            {
                // Registered binders come first and the extra ones follow, so a registered binder
                // wins when both resolve a name.
                sharedBinders = _serializationBinders.Concat(binders);
            }
            return new CompositeSerializationBinder(sharedBinders);
        }

        /// <summary>
        /// Resets this singleton factory to empty and un-initialized, primarily used to setup for unit test cases
        /// </summary>
        internal static void Reset()
        {
            // Replaces the instance, which drops every registration except the default migration
            // scan of this assembly.
            _instance = new BinaryFormatterFactory();
        }

        private SurrogateSelector CreateSurrogateSelector()
        {
            var selector = new SurrogateSelector();
            foreach (var entry in _surrogateDictionary)
            {
                // Each entry is registered with a StreamingContext built from its flags, so the
                // selector applies it only in matching contexts.
                selector.AddSurrogate(entry.Key.SurrogateType, new StreamingContext(entry.Key.ContextStates), entry.Value);
            }
            return selector;
        }
    }
}
