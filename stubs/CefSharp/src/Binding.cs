// Stand-in for CefSharp's model binding: turns a value that came from the page (an ExpandoObject or
// dictionary for an object, a list, a number, a string) into an object of a .NET type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CefSharp.JavascriptBinding
{
    /// <summary>Maps .NET member names to the page's names; without one, names match ignoring case.</summary>
    public interface IJavascriptNameConverter
    {
    }
}

namespace CefSharp.ModelBinding
{
    using CefSharp.JavascriptBinding;

    public class DefaultBinder
    {
        public DefaultBinder(IJavascriptNameConverter javascriptNameConverter)
        {
            JavascriptNameConverter = javascriptNameConverter;
        }

        public IJavascriptNameConverter JavascriptNameConverter { get; }

        /// <summary>
        /// A value that already is of the type is kept; an object's entries fill the writable
        /// properties of the same name; a number or string is converted (an enum by name or value).
        /// </summary>
        public virtual object Bind(object source, Type destinationType)
        {
            if (source == null || destinationType.IsInstanceOfType(source))
                return source;

            if (source is IDictionary<string, object> entries)
            {
                var target = Activator.CreateInstance(destinationType);
                foreach (var property in destinationType.GetProperties().Where(p => p.CanWrite))
                {
                    var key = entries.Keys.FirstOrDefault(k => string.Equals(k, property.Name, StringComparison.OrdinalIgnoreCase));
                    if (key != null)
                        property.SetValue(target, Bind(entries[key], property.PropertyType));
                }
                return target;
            }

            var type = Nullable.GetUnderlyingType(destinationType) ?? destinationType;
            if (type.IsEnum)
                return source is string name ? Enum.Parse(type, name, true) : Enum.ToObject(type, source);
            return Convert.ChangeType(source, type, CultureInfo.InvariantCulture);
        }
    }
}
