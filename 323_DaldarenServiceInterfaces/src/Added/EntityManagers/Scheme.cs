using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// A set of settings saved under a name (a scheme) for one kind of properties: the truss drop
    /// top's schemes (part 318), the plane's step details (313), the concrete schemes (210).
    /// </summary>
    public class Scheme
    {
        public Scheme(string name, PropertiesBase properties)
        {
            Name = name;
            Properties = properties;
        }

        public string Name { get; }

        /// <summary>The scheme's name, as part 062 reads it.</summary>
        public string SettingName => Name;

        public PropertiesBase Properties { get; }
    }
}
