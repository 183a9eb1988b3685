/*
 * Builds one shared BinaryFormatter whose surrogates handle consider lists and material entities,
 * and can add the same surrogates to other formatters. Two tables drive both paths: one maps a key
 * type to the concrete types it covers, the other maps that key to its surrogate. The private
 * constructor flattens these tables into a per-type surrogate map and chains it onto a formatter
 * from the factory, and the static instance keeps the result.
 */
using LormeNix.MaterialManagement.MaterialsAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Reflection;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    public class SerializationHelpersAPI
    {
        private readonly MaterialApi _materialApi;
        private readonly BinaryFormatter _engineeringSerializationFormatter;
        /// <summary>
        /// Maps a key type to the concrete types its surrogate takes over; Material expands to
        /// every type in the business entities assembly that implements the IMaterial interface.
        /// </summary>
        private readonly Dictionary<Type, Type[]> _specificSerializationTypeMappings = new Dictionary<Type, Type[]>
        {
            { typeof(BusinessEntities.ConsiderList), new Type[] { typeof(BusinessEntities.ConsiderList)} },
            { typeof(BusinessEntities.Material), GetMaterialEntityTypes() }
        };
        private readonly Dictionary<Type, ISerializationSurrogate> _specificTypeSurrogateMappings = new Dictionary<Type, ISerializationSurrogate>
        {
            { typeof(BusinessEntities.ConsiderList), new SerializationSurrogates.ConsiderListSerializationSurrogate() },
            { typeof(BusinessEntities.Material), new SerializationSurrogates.MaterialSerializationSurrogate() }
        };

        private SerializationHelpersAPI()
        {
            _materialApi = MaterialApi.Instance;
            // Field initializers run before this body, so both mapping tables are already filled
            // when the surrogate map is built here.
            _engineeringSerializationFormatter = GetBinaryFormatter(GetEngineeringSurrogates());
        }

        private static readonly SerializationHelpersAPI _instance = new SerializationHelpersAPI();
        internal static SerializationHelpersAPI Instance
        {
            get { return _instance; }
        }
        private BinaryFormatter GetBinaryFormatter(Dictionary<Type, ISerializationSurrogate> surrogates)
        {
            var surrogateSelector = new SurrogateSelector();
            foreach (var surrogateType in surrogates.Keys)
            {
                // Registering under StreamingContextStates.All lets the surrogate match whatever
                // streaming context the formatter is given.
                surrogateSelector.AddSurrogate(surrogateType, new StreamingContext(StreamingContextStates.All), surrogates[surrogateType]);
            }
            var toReturn = Foundation.Utilities.Serialization.BinaryFormatterFactory.Instance.CreateFormatter();
            // Chaining leaves the factory's selector in place and lets it fall back to these
            // surrogates for types it has none for.
            toReturn.SurrogateSelector.ChainSelector(surrogateSelector);
            return toReturn;
        }

        public static BinaryFormatter EngineeringSerializationFormmatter()
        {
            return Instance._engineeringSerializationFormatter;
        }

        private Dictionary<Type, ISerializationSurrogate> GetEngineeringSurrogates()
        {
            var specificTypes = new Dictionary<Type, ISerializationSurrogate>();
            foreach (var specificType in _specificSerializationTypeMappings.Keys)
            {
                foreach (var specificMapping in _specificSerializationTypeMappings[specificType])
                {
                    // A type listed under two keys keeps the surrogate of the first key
                    // enumerated; without this check Add would throw on the duplicate.
                    if (!specificTypes.ContainsKey(specificMapping))
                    {
                        specificTypes.Add(specificMapping, _specificTypeSurrogateMappings[specificType]);
                    }
                }
            }
            return specificTypes;
        }
        /// <summary>
        /// Does nothing unless T is a key of the table. Otherwise it registers T's surrogate for
        /// each mapped type on the given selector, or on a new one when it is null, and sets that
        /// selector on the formatter, replacing any it had.
        /// </summary>
        public void AddSurrogate<T>(IFormatter formatter, StreamingContext context, SurrogateSelector selector)
        {
            if (_specificSerializationTypeMappings.ContainsKey(typeof(T)))
            {
                if (selector == null)
                {
                    selector = new SurrogateSelector();
                }
                foreach (var specificType in _specificSerializationTypeMappings[typeof(T)])
                {
                    selector.AddSurrogate(specificType, context, _specificTypeSurrogateMappings[typeof(T)]);
                }
                if (formatter != null)
                {
                    formatter.SurrogateSelector = selector;
                }
            }
        }
        private static Type[] GetMaterialEntityTypes()
        {
            var materialManagementBusinessEntities = Assembly.Load("LormeNix.MaterialManagement.BusinessEntities");
            if (materialManagementBusinessEntities != null)
            {
                // Interfaces are compared by full name string, so a type qualifies when any
                // interface it implements has exactly that name.
                var materialTypes = materialManagementBusinessEntities.GetTypes()
                    .Where(type => type.FindInterfaces((i, obj) => i.FullName.CompareTo(obj.ToString()) == 0, "LormeNix.MaterialManagement.BusinessInterfaces.IMaterial").Length > 0);
                return materialTypes.ToArray();
            }
            return null;
        }

        public void Invalidate()
        {
        }
    }
}
