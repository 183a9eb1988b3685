using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared
{
    /// <summary>
    /// Where the program's settings are kept (the service manager's services, part 323's IServices,
    /// are one): the program's runtime drawing data and shortcuts are saved there.
    /// </summary>
    public interface IProgramSettingsStore
    {
        /// <summary>Makes the setting the program's own, kept when the program closes.</summary>
        void SetProgramSetting<T>(T setting) where T : PropertiesBase;
    }

    public static partial class RuntimeDrawingDataManager
    {
        private static List<Daldaren.Shared.DisplayProperties.CommandShortcut> commandsAndShortcuts =
            new List<Daldaren.Shared.DisplayProperties.CommandShortcut>();

        /// <summary>
        /// The program's commands with the keyboard shortcuts the user gave them (the program
        /// settings grid edits them).
        /// </summary>
        public static List<Daldaren.Shared.DisplayProperties.CommandShortcut> CommandsAndShortcuts
        {
            get { return commandsAndShortcuts; }
            set { commandsAndShortcuts = value ?? new List<Daldaren.Shared.DisplayProperties.CommandShortcut>(); }
        }

        /// <summary>
        /// Keeps the commands' shortcuts among the program's settings.
        /// </summary>
        public static void SaveShortcutData(IProgramSettingsStore settings)
        {
            settings.SetProgramSetting(new Daldaren.Shared.DisplayProperties.ShortcutProperties { Shortcuts = CommandsAndShortcuts });
        }

        /// <summary>
        /// Keeps the screen's colours (the runtime drawing data the settings grid changed) among the
        /// program's settings.
        /// </summary>
        public static void SaveDrawingData(IProgramSettingsStore settings)
        {
            settings.SetProgramSetting(new Daldaren.Shared.DisplayProperties.RuntimeDrawingDataProperties
            {
                ScreenDrawingData = GetRuntimeDrawingDataOfType(DrawingColorType.Screen)
            });
        }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A command and the keyboard shortcut the user gave it.
    /// </summary>
    [Serializable]
    public partial class CommandShortcut
    {
        public Guid CommandID { get; set; }

        [ReadOnly(true)]
        public string CommandName { get; set; }

        public ShortcutPicker.ValidShortcuts Shortcut { get; set; }

        public override string ToString()
        {
            return CommandName;
        }
    }

    /// <summary>
    /// The commands' keyboard shortcuts as the program keeps them.
    /// </summary>
    [Serializable]
    public class ShortcutProperties : PropertiesBase
    {
        public ShortcutProperties()
        {
            InitializeDefaultValues();
        }

        public List<CommandShortcut> Shortcuts { get; set; }

        /// <summary>
        /// No command has a shortcut of the user's.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            Shortcuts = new List<CommandShortcut>();
        }
    }

    /// <summary>
    /// The commands' keyboard shortcuts in the program settings grid.
    /// </summary>
    [Serializable]
    public class DisplayShortcutProperties : DisplayPropertiesBase
    {
        private readonly ShortcutProperties _properties;

        public DisplayShortcutProperties() : this(new ShortcutProperties())
        {
        }

        public DisplayShortcutProperties(ShortcutProperties properties)
        {
            _properties = properties ?? throw new ArgumentNullException("properties");
        }

        [Browsable(false)]
        public ShortcutProperties ContainedProperties
        {
            get { return _properties; }
        }

        [Category("Shortcuts")]
        [DisplayName("Command Shortcuts")]
        public List<CommandShortcut> Shortcuts
        {
            get { return _properties.Shortcuts; }
            set { _properties.Shortcuts = value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }

    /// <summary>
    /// The screen's colours (the runtime drawing data of each colour mask) as the program keeps
    /// them once the user changed them.
    /// </summary>
    [Serializable]
    public class RuntimeDrawingDataProperties : PropertiesBase
    {
        public RuntimeDrawingDataProperties()
        {
            InitializeDefaultValues();
        }

        public RuntimeDrawingData[] ScreenDrawingData { get; set; }

        public override void InitializeDefaultValues()
        {
            ScreenDrawingData = new RuntimeDrawingData[0];
        }
    }
}
