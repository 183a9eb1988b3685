using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Utilities.Serialization
{
    /// <summary>
    /// A <see cref="SerializationBinder" /> (specifically a <see cref="System.Runtime.Serialization.Formatters.Binary.BinaryFormatter" />) which will delegate
    /// to its list of <see cref="SerializationBinder" /> until it locates a valid <see cref="System.Type" />.  Furthermore, this binder will cache the results
    /// for any types resolved from the <see cref="SerializationBinder" />s.
    /// </summary>
    public sealed class CompositeSerializationBinder : SerializationBinder
    {
        /// <summary>
        /// This list is not locked; AddBinder should run before the binder is used from several
        /// threads.
        /// </summary>
        private readonly List<SerializationBinder> _binders;
        private readonly ConcurrentDictionary<string, System.Type> _discoveredTypes = new ConcurrentDictionary<string, System.Type>();

        internal CompositeSerializationBinder(IEnumerable<SerializationBinder> binders = null)
        {
            // Copies the sequence, so later changes to the source list don't reach this binder.
            _binders = binders != null ? new List<SerializationBinder>(binders) : new List<SerializationBinder>();
        }

        /// <summary>
        /// Gets the list of <see cref="SerializationBinder" /> objects that this <see cref="CompositeSerializationBinder" /> will delegate to.
        /// </summary>
        public IReadOnlyList<SerializationBinder> Binders
        {
            get { return _binders; }
        }

        /// <summary>
        /// Adds <see cref="SerializationBinder" /> instance to the list of <see cref="Binders"/>.
        /// </summary>
        /// <param name="binder"></param>
        public void AddBinder(SerializationBinder binder)
        {
            if (!_binders.Contains(binder))
            {
                _binders.Add(binder);
            }
        }

        /// <summary>
        /// Called from <see cref="P:System.Runtime.Serialization.Formatters.Binary.BinaryFormatter.Binder" /> during deserialization . This method delegates to its
        /// list of <see cref="SerializationBinder" />s to locate a concrete <see cref="System.Type" />.  Results from all delegate <see cref="SerializationBinder" />s are
        /// cached and re-used.
        /// </summary>
        /// <param name="assemblyName">Specifies the <see cref="System.Reflection.Assembly" /> name of the serialized object.</param>
        /// <param name="typeName">Specifies the <see cref="System.Type" /> name of the serialized object.</param>
        /// <returns>
        /// The type of the object the formatter creates a new instance of.
        /// </returns>
        /// <exception cref="System.Exception">Unable to bind type '{typeName}' to an actual type. See inner exception for details</exception>
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            //map the assembly name and type name to a unique key for caching
            string uniqueLookupKey = typeName + ", " + assemblyName;
            //see if we have cached this type
            System.Type result;
            // The cache keeps positive results only; failures throw each time.
            if (!_discoveredTypes.TryGetValue(uniqueLookupKey, out result))
            {
                //we haven't cached the resolved type, let's run through our binders
                try
                {
                    foreach (var binder in Binders)
                    {
                        // Binders run in list order and the first non-null result wins; a later
                        // binder that maps the same name is never asked.
                        result = binder.BindToType(assemblyName, typeName);
                        if (result != null)
                        {
                            break;
                        }
                    }

                    if (result == null)
                    {
                        // Falls back to normal type loading using the original names. The true
                        // argument makes a missing type throw, which is then wrapped below.
                        result = System.Type.GetType(uniqueLookupKey, true);
                    }
                }
                catch (Exception ex)
                {
                    throw new System.Exception(string.Format("Unable to bind type '{0}' to an actual type. See inner exception for details", uniqueLookupKey), ex);
                }
                //since AddOrUpdate allows for a function when adding a new item, we'll just use TryAdd :) (note - if this type of a type was resolved from a different
                //thread while we were searching the serialization binders, the TryAdd will fail)
                _discoveredTypes.TryAdd(uniqueLookupKey, result);
            }
            return result;
        }

        /// <summary>
        /// Evaluates which <see cref="System.Type"/>s the registered binders resolve for one type name to assembly name in <see cref="BindToType" />.
        /// </summary>
        /// <param name="assemblyName">the assembly name passed to <see cref="BindToType" />.</param>
        /// <param name="typeName">the type name passed to <see cref="BindToType" />.</param>
        /// <param name="assemblyQualifiedTypeName">the cache key from the originating assembly and type name information</param>
        [Conditional("DEBUG")]
        private void AssertTypeIsBoundToAtMostOneType(string assemblyName, string typeName, string assemblyQualifiedTypeName)
        {
            // Results are computed but not checked, and the method only exists in DEBUG builds.
            var uniqueBinderTypeResults = Binders
                .Select(binder => binder.BindToType(assemblyName, typeName))
                .Where(type => type != null)
                .Distinct();
        }
    }
}
