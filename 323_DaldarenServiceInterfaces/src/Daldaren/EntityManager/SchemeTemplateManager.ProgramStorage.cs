using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager
{
    public static partial class SchemeTemplateManager
    {
        /// <summary>
        /// Keeps the settings the display properties show as the program's setting of their type,
        /// to be written to the program's storage (with the other settings marked to save when the
        /// program closes); part 020's drawing view saves a new fast pan and zoom detail so.
        /// </summary>
        public static void SaveProgramStorage(DisplayPropertiesBase displayProperties)
        {
            if (displayProperties == null)
                return;
            PropertiesBase properties = displayProperties.GetBaseProperties();
            if (properties == null)
                return;
            ProgramSettings.AddProgramSetting(displayProperties.GetType(), properties, true);
        }
    }
}
