using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// A set of settings saved under a name (a scheme) for one kind of properties: the truss drop
    /// top's schemes (part 318), the plane's step details (313), the concrete schemes (210).
    /// </summary>
    public class Scheme : IDisplaySettingActivation
    {
        public Scheme(string name, PropertiesBase properties)
        {
            Name = name;
            Properties = properties;
        }

        /// <summary>
        /// A scheme of the display settings' own properties, for their type (part 324's scheme
        /// comparison cache puts the job's current settings first so).
        /// </summary>
        public Scheme(string name, DisplayPropertiesBase displayProperties)
            : this(name, displayProperties?.GetBaseProperties())
        {
            SchemeType = displayProperties?.GetType();
        }

        public string Name { get; }

        /// <summary>The scheme's name, as part 062 reads it.</summary>
        public string SettingName => Name;

        public PropertiesBase Properties { get; }

        /// <summary>
        /// The display settings type the scheme's properties are for (part 185 registers a loaded
        /// program setting under it); null where the maker did not give it.
        /// </summary>
        public System.Type SchemeType { get; set; }
    }

    /// <summary>
    /// A stored display setting that can be made the active one: its name and its properties
    /// (part 185 reads the management program's stored settings as these).
    /// </summary>
    public interface IDisplaySettingActivation
    {
        string Name { get; }

        PropertiesBase Properties { get; }
    }
}
