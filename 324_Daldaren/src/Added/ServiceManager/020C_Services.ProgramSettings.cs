using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        /// <summary>
        /// The name of the program settings list (the caption of its grid).
        /// </summary>
        public const string ProgramSettingsListName = "Program Settings";

        public void ProgramSettingsPropertyGrid(CommandStep step, bool applyResults)
        {
            if (!applyResults)
            {
                PropertyGridListContainer settings = new PropertyGridListContainer(ProgramSettingsListName);
                foreach (DisplayPropertiesBase setting in ProgramSettings.CreateDisplaySettings())
                    settings.Add(setting);
                PropertyGridComplexListStyle style = new PropertyGridComplexListStyle(ProgramSettingsListName, settings, ProgramSettingsListName);
                // Each setting of the list offers to go back to its defaults.
                DefaultAction defaults = new DefaultAction(typeof(DisplayPropertiesBase));
                defaults.Actions.Add(new ObjectAction("Restore Defaults", ActionType.Button, RestoreDefaults));
                style.DefaultActions.Add(defaults);
                step.ModalGridStyle = style;
                step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.ShowOKCancel;
                return;
            }
            if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.Cancel || step.ModalGridStyle?.Properties == null)
                return;
            foreach (IDisplayProperties item in step.ModalGridStyle.Properties)
            {
                DisplayPropertiesBase setting = item as DisplayPropertiesBase;
                PropertiesBase properties = setting?.GetBaseProperties();
                if (properties != null)
                    ProgramSettings.AddProgramSetting(setting.GetType(), properties, true);
            }
        }

        private static void RestoreDefaults(IDisplayProperties context, IDisplayPropertiesTree container)
        {
            (context as DisplayPropertiesBase)?.GetBaseProperties()?.InitializeDefaultValues();
        }
    }
}
