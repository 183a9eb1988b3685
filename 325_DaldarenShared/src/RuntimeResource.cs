using System.Collections.Generic;

namespace Daldaren.Shared
{
    /// <summary>
    /// A resource (an image, a text) registered at run time under its name (part 020's
    /// RuntimeResourceManager keeps the managers' resources and the images it made from them).
    /// </summary>
    public class RuntimeResource
    {
        public RuntimeResource(string name, object resource)
        {
            Name = name;
            Resource = resource;
        }

        public string Name { get; }

        public object Resource { get; }
    }

    public partial class RuntimeResourceBuffer
    {
        /// <summary>
        /// Registers the resource under its name (a later one of the same name takes its place).
        /// </summary>
        public void Add(RuntimeResource resource)
        {
            if (resource?.Name != null)
                this[resource.Name] = resource.Resource;
        }

        /// <summary>
        /// Registers the resources of the buffers given (the job's managers' resources).
        /// </summary>
        public void AddRange(IEnumerable<KeyValuePair<string, object>> resources)
        {
            if (resources == null)
                return;
            foreach (KeyValuePair<string, object> resource in resources)
            {
                if (resource.Key != null)
                    this[resource.Key] = resource.Value;
            }
        }

        /// <summary>
        /// The resource registered under the name; false when there is none.
        /// </summary>
        public bool TryGetResource(string name, out RuntimeResource resource)
        {
            object value;
            if (name != null && TryGetValue(name, out value))
            {
                resource = new RuntimeResource(name, value);
                return true;
            }
            resource = null;
            return false;
        }
    }
}
