/*
 * Rejects binary serialization of any object whose graph holds a type deriving from the BaseEntity
 * type loaded from the entity assembly, unless that type is named in an allow list or marked
 * PersistentlySerializable. In debug builds the constructor loads the type and the list. Validate
 * then runs a BinaryFormatter into Stream.Null with a detector selector that records the first
 * offending type, and throws if one was found. In other builds the list stays null and Validate
 * does nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.InfrastructureAPI.Properties;

namespace LormeNix.Infrastructure.InfrastructureAPI
{
    /// <summary>
    /// This class defines rules for determining if a BaseEntity is found in an object being serialized that should not be allowed.
    /// </summary>
    class BaseEntitySerializationChecker : ISerializationValidator
    {
        /// <summary>
        /// This class builds a surrogate selector to detect BaseEntity instances.
        /// </summary>
        private class BaseEntityTypeDetector : ISurrogateSelector
        {
            /// <summary>
            /// Set when an exempt BaseEntity type is met; like _firstBaseEntityFound, it stops any
            /// further checking for the rest of the walk.
            /// </summary>
            private bool _foundRuleException;
            /// <summary>
            /// The first non-exempt BaseEntity-derived type the formatter asks about; null means
            /// none has been seen.
            /// </summary>
            private Type _firstBaseEntityFound;
            private readonly Type _baseEntityType;
            /// <summary>
            /// Full type names that are exempt from the rule, shared with the outer checker and
            /// only read here.
            /// </summary>
            private readonly HashSet<string> _serializableBaseEntities;
            /// <summary>
            /// One stateless surrogate, reused for every type once checking has stopped.
            /// </summary>
            private DiscardingSurrogate _discardSurrogate = new DiscardingSurrogate();

            /// <summary>
            /// A new detector is made for every Validate call, because its flags only go from unset
            /// to set and are never reset.
            /// </summary>
            public BaseEntityTypeDetector(Type baseEntityType, HashSet<string> serializableBaseEntities)
            {
                _baseEntityType = baseEntityType;
                _serializableBaseEntities = serializableBaseEntities;
            }

            public Type FirstBaseEntityFound
            {
                get { return _firstBaseEntityFound; }
            }

            /// <summary>
            /// Chaining is ignored and GetNextSelector returns null, so no other selector is
            /// consulted during the check.
            /// </summary>
            public void ChainSelector(ISurrogateSelector selector)
            {
            }

            public ISurrogateSelector GetNextSelector()
            {
                return null;
            }

            /// <summary>
            /// BinaryFormatter calls this for each type it writes. Example: Order (not derived)
            /// holds Customer (derived, not exempt). Order gets null and is serialized normally;
            /// Customer is then recorded and gets the discarding surrogate. Once either flag is
            /// set, every later type, derived or not, gets the discarding surrogate, so its members
            /// are not walked.
            /// </summary>
            public ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
            {
                if ((_firstBaseEntityFound == null) &&
                    (!_foundRuleException) &&
                    _baseEntityType.IsAssignableFrom(type))
                {
                    // The name test uses FullName, so list entries must be namespace-qualified.
                    // IsDefined passes false for inherit, so the attribute on a base class does
                    // not exempt a derived type.
                    if (_serializableBaseEntities.Contains(type.FullName) || type.IsDefined(typeof(PersistentlySerializableAttribute), false))
                    {
                        _foundRuleException = true;
                    }
                    else
                    {
                        _firstBaseEntityFound = type;
                    }
                }

                // Reports itself as the selector that supplied the surrogate.
                selector = this;
                // A null surrogate makes the formatter serialize the type the ordinary way,
                // walking into its fields.
                return (_firstBaseEntityFound == null) && (!_foundRuleException) ? null : _discardSurrogate;

            }
        }

        /// <summary>
        /// Writes no members and rebuilds nothing, so any type handed to it adds nothing to the
        /// discarded stream.
        /// </summary>
        private class DiscardingSurrogate : ISerializationSurrogate
        {
            public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
            {
            }

            public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
            {
                return null;
            }
        }

        /// <summary>
        /// Set only in debug builds; otherwise it stays null, matching the null list that disables
        /// Validate.
        /// </summary>
        private Type _baseEntityType;

        private const string _serializableBaseEntitiesFileName = "SerializableBaseEntities.txt";
        private readonly HashSet<string> _serializableBaseEntities;

        public BaseEntitySerializationChecker()
        {
            // Outside debug builds nothing is loaded and the list stays null, which turns Validate
            // into a no-op.
            if (DeveloperUtils.IsDebugBuild)
            {
                try
                {
                    var runtimeDirectory = ConfigurationAPI.Instance.RuntimeFolder;
                    var entityDll = Path.Combine(runtimeDirectory, "LormeNix.Infrastructure.Entity.dll");

                    if (!File.Exists(entityDll))
                    {
                        throw new DllNotFoundException(string.Format("Could not load the Entity dll '{0}'. Correct the path or dll in SerializationHelper.cs", entityDll));
                    }

                    // Assembly.Load is faster, but we need to be able to use it before LormeNix.Infrastructure.Entity is loaded,
                    // so use LoadFrom instead.
                    var assembly = Assembly.LoadFrom(entityDll);
                    // GetType returns null for a missing type name rather than throwing, hence the
                    // explicit check.
                    _baseEntityType = assembly.GetType("LormeNix.Infrastructure.Entity.BaseEntity");
                    if (_baseEntityType == null)
                    {
                        throw new InvalidOperationException("The BaseEntity type has been moved or renamed. Please correct the reference in SerializationHelper.cs.");
                    }

                    var serializableBaseEntitiesFile = Path.Combine(runtimeDirectory, _serializableBaseEntitiesFileName);
                    // A file in the runtime folder takes precedence over the embedded resource.
                    // The resource is split on '\n' only; the Trim below removes any trailing
                    // '\r'.
                    var lines = File.Exists(serializableBaseEntitiesFile) ? File.ReadAllLines(serializableBaseEntitiesFile) : Properties.Resources.SerializableBaseEntities.Split(new []{'\n'});

                    _serializableBaseEntities = new HashSet<string>();
                    // Example: the line "  // note\r" trims to "// note" and is skipped, and a
                    // blank line is skipped too. Every other line is added, with duplicates
                    // collapsing in the set.
                    foreach (var line in lines.Select(l => l.Trim()))
                    {
                        if (!string.IsNullOrEmpty(line) && !line.StartsWith("//"))
                        {
                            _serializableBaseEntities.Add(line);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, including the two exceptions thrown above, is reported
                    // through ExceptionHelper and then rethrown, so constructing the checker
                    // fails.
                    ExceptionHelper.Instance.ProcessException(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs a full BinaryFormatter serialization of value into Stream.Null only to visit the
        /// types in its graph; any exception from the formatter reaches the caller.
        /// </summary>
        public void Validate(object value)
        {
            if (_serializableBaseEntities != null)
            {
                var binaryFormatter = new BinaryFormatter();
                var baseEntityDetector = new BaseEntityTypeDetector(_baseEntityType, _serializableBaseEntities);
                binaryFormatter.SurrogateSelector = baseEntityDetector;
                binaryFormatter.Serialize(Stream.Null, value);

                var detectedType = baseEntityDetector.FirstBaseEntityFound;
                if (detectedType != null)
                {
                    // The message names both the type of value and the offending type; the
                    // exception is reported through ExceptionHelper and then thrown.
                    var ex = new InvalidOperationException(String.Format("A '{0}' was attempted to be binary serialized. This object is or contains a '{1}' which derives from BaseEntity. Do not serialize objects that derive from BaseEntity. Either do not derive this class from BaseEntity, or create a BC/DAC to save the entity in a table.", value.GetType(), detectedType));
                    ExceptionHelper.Instance.ProcessException(ex);
                    throw ex;
                }
            }
        }
    }
}
