using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Costing.Labor
{
    /// <summary>
    /// Works out a component detail (<see cref="ComponentDetailMapping"/>) of the objects given
    /// by name (the management sort provider's items, part 153, give the item as "ComponentItem"
    /// and its component as "Component").
    /// </summary>
    public interface IComponentDetailMappingEvaluator
    {
        object Evaluate(ComponentDetailMapping mapping, IDictionary<string, object> sources, IEnumerable<object> parameters);
    }

    /// <summary>
    /// Reads a component detail as its mapping describes it: the container is the object of that
    /// name among the sources (an entity), a type of that name (an assembly's static member), or
    /// XML text; the container field, where there is one, is read from the container first (a
    /// dotted path); the source is then a property (a dotted path) or a function called with the
    /// parameters given. The value is given as the mapping's output data type where it converts.
    /// A container or member that is not there gives null. The value is in the source's unit:
    /// its only caller clears the output unit type before it evaluates.
    /// </summary>
    public class ComponentDetailMappingEvaluator : IComponentDetailMappingEvaluator
    {
        public object Evaluate(ComponentDetailMapping mapping, IDictionary<string, object> sources, IEnumerable<object> parameters)
        {
            if (mapping == null)
            {
                throw new ArgumentNullException(nameof(mapping));
            }

            object[] arguments = (parameters ?? Enumerable.Empty<object>()).ToArray();
            object value;
            switch (mapping.ContainerType)
            {
                case ComponentDetailMappingContainerType.Assembly:
                    Type staticType = string.IsNullOrEmpty(mapping.Container) ? null : Type.GetType(mapping.Container);
                    value = staticType == null ? null : ReadSource(mapping, null, staticType, arguments);
                    break;
                case ComponentDetailMappingContainerType.XML:
                    object xmlContainer = ReadPath(GetContainer(mapping, sources), mapping.ContainerField);
                    value = ReadXml(xmlContainer as string, mapping.SourceName);
                    break;
                default:
                    object container = ReadPath(GetContainer(mapping, sources), mapping.ContainerField);
                    value = container == null ? null : ReadSource(mapping, container, container.GetType(), arguments);
                    break;
            }

            return ToOutputType(value, mapping.OutputDataType);
        }

        private static object GetContainer(ComponentDetailMapping mapping, IDictionary<string, object> sources)
        {
            object container = null;
            if (sources != null && !string.IsNullOrEmpty(mapping.Container))
            {
                sources.TryGetValue(mapping.Container, out container);
            }

            return container;
        }

        private static object ReadSource(ComponentDetailMapping mapping, object target, Type type, object[] arguments)
        {
            if (string.IsNullOrEmpty(mapping.SourceName))
            {
                return target;
            }

            BindingFlags flags = BindingFlags.Public | BindingFlags.FlattenHierarchy | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            if (mapping.SourceType == ComponentDetailMappingSourceType.Function)
            {
                MethodInfo method = type.GetMethods(flags).FirstOrDefault(m => m.Name == mapping.SourceName && m.GetParameters().Length == arguments.Length);
                return method == null ? null : method.Invoke(target, arguments);
            }

            if (target == null)
            {
                PropertyInfo staticProperty = type.GetProperty(mapping.SourceName, flags);
                return staticProperty == null ? null : staticProperty.GetValue(null, null);
            }

            return ReadPath(target, mapping.SourceName);
        }

        /// <summary>
        /// Follows a dotted path of public properties (or fields) from the object; null where a
        /// step is missing or null.
        /// </summary>
        private static object ReadPath(object target, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return target;
            }

            object current = target;
            foreach (string step in path.Split('.'))
            {
                if (current == null)
                {
                    return null;
                }

                Type type = current.GetType();
                PropertyInfo property = type.GetProperty(step, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    current = property.GetValue(current, null);
                    continue;
                }

                FieldInfo field = type.GetField(step, BindingFlags.Public | BindingFlags.Instance);
                current = field == null ? null : field.GetValue(current);
            }

            return current;
        }

        /// <summary>
        /// The value of the first element (else attribute) of that name in the XML text.
        /// </summary>
        private static object ReadXml(string xml, string name)
        {
            if (string.IsNullOrWhiteSpace(xml) || string.IsNullOrEmpty(name))
            {
                return null;
            }

            XElement root = XElement.Parse(xml);
            XElement element = root.Name.LocalName == name ? root : root.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
            if (element != null)
            {
                return element.Value;
            }

            XAttribute attribute = root.DescendantsAndSelf().Attributes().FirstOrDefault(a => a.Name.LocalName == name);
            return attribute == null ? null : attribute.Value;
        }

        private static object ToOutputType(object value, string outputDataType)
        {
            Type outputType = string.IsNullOrEmpty(outputDataType) ? null : Type.GetType(outputDataType);
            if (value == null || outputType == null || outputType.IsInstanceOfType(value))
            {
                return value;
            }

            if (outputType.IsEnum)
            {
                return value is string text ? Enum.Parse(outputType, text, true) : Enum.ToObject(outputType, value);
            }

            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(outputType))
            {
                return Convert.ChangeType(value, outputType, CultureInfo.InvariantCulture);
            }

            return value;
        }
    }
}
