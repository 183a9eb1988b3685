using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace LormeNix.Foundation.Utilities.Serialization
{
    /// <summary>
    /// A SerializationBinder that re-maps serialized type names and assembly names from old types and assemblies to new ones.
    /// 
    /// This serializer is meant to be used as part of a <see cref="CompositeSerializationBinder" />.
    /// </summary>
    internal sealed class MigratedTypesSerializationBinder : SerializationBinder
    {
        private class NewTypeDefinition
        {
            private readonly string _assemblyFullName;
            private readonly string _typeBaseName;

            public NewTypeDefinition(string assemblyFullName, string typeBaseName)
            {
                if (string.IsNullOrEmpty(assemblyFullName))
                {
                    throw new System.ArgumentNullException("assemblyFullName");
                }
                if (string.IsNullOrEmpty(typeBaseName))
                {
                    throw new System.ArgumentNullException("typeBaseName");
                }
                _assemblyFullName = assemblyFullName;
                _typeBaseName = typeBaseName;
            }

            public string AssemblyFullName
            {
                get { return _assemblyFullName; }
            }

            public string TypeBaseName
            {
                get { return _typeBaseName; }
            }
        }

        /// <summary>
        /// Keyed by old simple assembly name, then by old type full name, which gives the new
        /// assembly full name and the new base type name.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, NewTypeDefinition>> _migratedTypeMappings =
            new Dictionary<string, Dictionary<string, NewTypeDefinition>>();

        /// <summary>
        /// Registers the specified assembly and any <see cref="System.Type" />s decorated with <see cref="MigratedFromAttribute" />
        /// to serialize the old type name with the new assembly/type name combination.
        /// </summary>
        /// <param name="assembly"></param>
        /// <exception cref="System.ArgumentNullException" />
        public void RegisterAssembly(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new System.ArgumentNullException("assembly");
            }
            var assemblyName = assembly.FullName;
            //search for any types that have migrated types
            foreach (var type in GetLoadableTypes(assembly))
            {
                // Generic arguments after '[' are removed so that a mapping covers the open type
                // name, for example "Ns.List`1[[X, A]]" becomes "Ns.List`1".
                var strippedTypeName = type.FullName;
                var indexOfOpenBracket = strippedTypeName.IndexOf('[');
                if (indexOfOpenBracket > 0)
                {
                    strippedTypeName = strippedTypeName.Substring(0, indexOfOpenBracket);
                }
                var attributes = type.GetCustomAttributes(typeof(MigratedFromAttribute), false)
                    .Cast<MigratedFromAttribute>();
                foreach (var attribute in attributes)
                {
                    Dictionary<string, NewTypeDefinition> typesToMap;
                    if (!_migratedTypeMappings.TryGetValue(attribute.OldAssemblyName, out typesToMap))
                    {
                        typesToMap = new Dictionary<string, NewTypeDefinition>();
                        _migratedTypeMappings.Add(attribute.OldAssemblyName, typesToMap);
                    }
                    NewTypeDefinition resultDefinition;
                    // Registering the same mapping twice, such as scanning one assembly again, is
                    // allowed; a different target for the same old name throws.
                    if (typesToMap.TryGetValue(attribute.OldFullName, out resultDefinition))
                    {
                        if (resultDefinition.AssemblyFullName != assemblyName || resultDefinition.TypeBaseName != strippedTypeName)
                        {
                            //this is an edge case
                            throw new System.NotSupportedException("Duplicate mapping to different types. '[" + attribute.OldFullName + ", " + attribute.OldAssemblyName + "]' is being mapped to '[" + strippedTypeName + ", " + assemblyName + "]' " +
                                                      "and '[" + resultDefinition.TypeBaseName + ", " + resultDefinition.AssemblyFullName + "]'.");
                        }
                    }
                    else
                    {
                        typesToMap.Add(attribute.OldFullName, new NewTypeDefinition(assemblyName, strippedTypeName));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the types of the assembly. Mono has no WPF, so there GetTypes fails on an assembly that
        /// holds WPF types, which the framework loads; the types that do load are the ones scanned.
        /// </summary>
        private static IEnumerable<System.Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(type => type != null);
            }
        }

        /// <summary>
        /// Binds the specified assembly name and type name (from a serialized json object) to the <see cref="System.Type"/> as defined by the
        /// <see cref="MigratedFromAttribute"/>s registered by <see cref="RegisterAssembly" />.  If a mapped type cannot be found, null is returned.
        /// This allows this binder to be used in conjunction with any number of other binders.
        /// </summary>
        /// <param name="assemblyName">the fully-qualified assembly name</param>
        /// <param name="typeName">the type name</param>
        /// <returns>the mapped <see cref="System.Type" /> or null if no mapping exists</returns>
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            //strip the optional assembly information from the fullname before matching.
            var trimmedAssemblyName = assemblyName;
            var indexOfAssemblyFullName = trimmedAssemblyName.IndexOf(',');
            if (indexOfAssemblyFullName > 0)
            {
                trimmedAssemblyName = trimmedAssemblyName.Substring(0, indexOfAssemblyFullName);
            }

            //we have a chance of remapping a type name.
            using (var r = new StringReader(typeName))
            {
                var s = new StringBuilder();
                if (ConstructTypeString(assemblyName, r, s))
                {
                    // Without throwOnError, GetType returns null when the rewritten name fails to
                    // load, which passes the decision to the next binder.
                    return System.Type.GetType(s.ToString());
                }
            }

            //return null to allow for evaluation by other binders or in the case where the original assembly name and type
            //name can be found (by default binder behavior)
            return null;
        }
        
        /// <summary>
        /// Attempts to construct a fully-qualified, split into parts collection, type name string by using migrated assembly/type mappings.
        /// A type name can be composed of the following elements:
        /// AssemblyName{ [InnerType, AssemblyName], [InnerType2, AssemblyName2]}[,]; rank specifiers shift AssemblyName by one character for each comma
        /// 
        /// Any generic inner type can be blank ('[]')
        /// i.e. System.Windows.Point
        /// System.Windows.Collections.List`1[[System.Windows.Point, Core]]
        /// System.Windows.Collections.List`1[System.Windows.Point, Core]
        /// 
        /// The elements are not validated unless one of their parts is resolvable from a MigratedTypesProvider configuration
        /// 
        /// Generics and rank specifiers can be nested. For example here is what a 2 dimensional rank specifier will look like when a type is patterned with List(of Type)
        /// 
        /// List`1[[System.Windows.Point, System.Windows, Version=4.0.0.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e]],[[System.Windows.Point, System.Windows, Version=4.0.0.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e]
        /// </summary>
        /// <param name="assemblyName">the assembly name from the fully-qualified serialized type name</param>
        /// <param name="typeName">the current <see cref="StringReader" /> and position for the serialized type name</param>
        /// <param name="sb">the string builder that contains the current constructed type name</param>
        /// <returns>true if this binder resolved a type to a new type (i.e. the old assembly name is mapped to a new one)</returns>
        private bool ConstructTypeString(string assemblyName, StringReader typeName, StringBuilder sb)
        {
            var modified = false;
            char? delieldeViacountered;
            //read until a [ encountered
            var assemblyNameToInspect = ReadUntil(typeName, out delieldeViacountered, '[');
            var trimmedAssemblyName = assemblyName;
            var indexOfAssemblyFullName = trimmedAssemblyName.IndexOf(',');
            if (indexOfAssemblyFullName > 0)
            {
                trimmedAssemblyName = trimmedAssemblyName.Substring(0, indexOfAssemblyFullName);
            }
            NewTypeDefinition newTypeDef;
            // The outer type is looked up with the trimmed form of the assembly name from
            // BindToType, not a name from the type string.
            if (TryGetNewTypeName(trimmedAssemblyName, assemblyNameToInspect, out newTypeDef))
            {
                sb.Append(newTypeDef.TypeBaseName);
                modified = true;
            }
            else
            {
                sb.Append(assemblyNameToInspect);
            }
            if (delieldeViacountered.HasValue)
            {
                modified |= ProcessGenerics(typeName, sb);
            }
            // A remapped outer type gets its new assembly appended; otherwise the caller's
            // original assembly is appended.
            if (newTypeDef != null)
            {
                sb.Append(", ");
                sb.Append(newTypeDef.AssemblyFullName);
            }
            else
            {
                sb.Append(", ");
                sb.Append(assemblyName);
            }
            return modified;
        }

        /// <summary>
        /// The opening '[' was consumed by the caller. Each argument must be bracketed; the list
        /// must end with ']' or a FormatException is thrown.
        /// </summary>
        private bool ProcessGenerics(StringReader reader, StringBuilder sb)
        {
            bool modified = false;
            sb.Append('[');

            //empty generic param?
            if (reader.Peek() == ']')
            {
                reader.Read();
            }
            else
            {
                char result;
                while (true)
                {
                    //next generic
                    if (reader.Peek() == '[')
                    {
                        modified |= ProcessGenericType(reader, sb);
                    }
                    //continue?
                    if (!ReadIgnoreWhitespace(reader, out result))
                    {
                        break;
                    }
                    
                    //break out?
                    if (result != ',')
                    {
                        break;
                    }
                    sb.Append(',');
                }
                if (result != ']')
                {
                    throw new FormatException("Improperly formatted Type string.");
                }
            }
            sb.Append(']');
            //handle rank specifiers
            while (reader.Peek() == '[')
            {
                var stringToWrite = ReadUntil(reader, out var delieldeViacountered, ']');
                if (!delieldeViacountered.HasValue)
                {
                    throw new FormatException("Improperly formatted Type string.");
                }
                sb.Append(stringToWrite);
                sb.Append("]");
            }
            return modified;
        }
        private bool ProcessGenericType(StringReader reader, StringBuilder sb)
        {
            //EVERY process generic type is effectively a full assembly qualified name
            bool modified = false;
            //first will be the open [
            if (reader.Read() != '[')
            {
                throw new FormatException("Improperly formatted Type string.");
            }
            sb.Append('[');
            // Stops at '[' for a nested generic type name, or at ',' where the assembly part
            // begins; if neither appears, the name is malformed.
            var typeName = ReadUntil(reader, out var delieldeViacountered, '[', ',');
            if (!delieldeViacountered.HasValue)
            {
                throw new FormatException("Improperly formatted Type string.");
            }
            var sbInner = new StringBuilder();
            if (delieldeViacountered.Value == '[')
            {
                modified |= ProcessGenerics(reader, sbInner);
                //next should be the comma
                if (reader.Read() != ',')
                {
                    //im not sure, but I don't think there is a case where you have a generic in a generic WITHOUT wrapping the generic definition with
                    //the AssemblyQualifiedName
                    throw new FormatException("Improperly formatted Type string.");
                }
            }
            //everything up to the next comma is the assembly name
            var assemblyName = ReadUntil(reader, out delieldeViacountered, ',', ']').Trim();
            //everything up to the next ] is the full assembly name
            var fullAssemblyName = delieldeViacountered == ',' ? ReadUntil(reader, out delieldeViacountered, ']') : null;
            NewTypeDefinition ntd;
            // When the argument is mapped, its old version, culture and key are replaced by the
            // new assembly full name; when it isn't, they are kept.
            if (TryGetNewTypeName(assemblyName, typeName, out ntd))
            {
                sb.Append(ntd.TypeBaseName);
                sb.Append(sbInner.ToString());
                sb.Append(", ");
                sb.Append(ntd.AssemblyFullName);
                modified = true;
            }
            else
            {
                sb.Append(typeName);
                sb.Append(sbInner.ToString());
                sb.Append(", ");
                sb.Append(assemblyName);
                if (fullAssemblyName != null)
                {
                    sb.Append(", ");
                    sb.Append(fullAssemblyName);
                }
            }
            //last char is a ']'
            sb.Append(']');
            return modified;
        }

        /// <summary>
        /// Reads until a non-whitespace character is encountered or the reader yields no further data.
        /// </summary>
        /// <param name="reader">the <see cref="StringReader" /></param>
        /// <param name="result">the value of the non-whitespace character or null if the reader is exhausted</param>
        /// <returns>true if a non-whitespace character was located or false if the reader was exhausted</returns>
        private bool ReadIgnoreWhitespace(StringReader reader, out char result)
        {
            while (reader.Peek() > -1)
            {
                result = (char)reader.Read();
                if (!char.IsWhiteSpace(result))
                {
                    return true;
                }
            }
            // Set only because an out parameter needs a value; callers check the return value
            // first.
            result = '\0';
            return false;
        }
            
        /// <summary>
        /// Reads characters from the specified reader until the index of the specified delimiter character.
        /// The read result will not include the delimiter character.
        /// </summary>
        /// <param name="reader">the <see cref="StringReader" /></param>
        /// <param name="c">variable list of characters to read until</param>
        /// <returns></returns>
        private string ReadUntil(StringReader reader, out char? delieldeViacountered, params char[] c)
        {
            var sb = new StringBuilder();
            delieldeViacountered = null;
            while (reader.Peek() > -1)
            {
                var result = (char)reader.Read();
                // The delimiter is consumed but not appended, so callers must write it back out
                // themselves where it's needed.
                if (c.Contains(result))
                {
                    delieldeViacountered = result;
                    break;
                }
                sb.Append(result);
            }
            return sb.ToString();
        }
        
        /// <summary>
        /// Given a trimmed (removed version, culture, and public key) assembly name and type name, gets the new <see cref="System.Type" />
        /// if one is registered from a <see cref="MigratedFromAttribute" />.
        /// </summary>
        /// <param name="trimmedAssemblyName"></param>
        /// <param name="trimmedTypeName"></param>
        /// <param name="definition"></param>
        /// <returns></returns>
        private bool TryGetNewTypeName(string trimmedAssemblyName, string trimmedTypeName, out NewTypeDefinition definition)
        {
            Dictionary<string, NewTypeDefinition> typeMappings;
            if (_migratedTypeMappings.TryGetValue(trimmedAssemblyName, out typeMappings))
            {
                return typeMappings.TryGetValue(trimmedTypeName, out definition);
            }
            definition = null;
            return false;
        }
    }
}
