using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorreDex.DesktopAPI.Utils
{
    public static class JsonResponseHelper
    {
        public static string CreateResponse(object value, IList<JsonConverter> converters = null)
        {
            return JsonConvert.SerializeObject(value, Formatting.None, new JsonSerializerSettings {
                ContractResolver = new OrderedPropertiesContractResolver(),
                NullValueHandling = NullValueHandling.Ignore,
                Converters = converters ?? new List<JsonConverter>()
            });
        }

        /// <summary>
        /// Converts a JSON string to an object of the specified type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of object to deserialize to.</typeparam>
        /// <param name="jsonString">The JSON string to deserialize.</param>
        /// <param name="converters">Optional list of JsonConverters to use during deserialization.</param>
        /// <returns>An object of type <typeparamref name="T"/>.</returns>
        /// <exception cref="ArgumentException">Thrown when jsonString is null or empty.</exception>
        public static T ConvertToObject<T>(string jsonString, IList<JsonConverter> converters = null)
        {
            if (string.IsNullOrEmpty(jsonString))
            {
                throw new ArgumentException("Input JSON string cannot be null or empty.", nameof(jsonString));
            }

            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                Converters = converters ?? new List<JsonConverter>()
            };

            return JsonConvert.DeserializeObject<T>(jsonString, settings);
        }

    }
}
