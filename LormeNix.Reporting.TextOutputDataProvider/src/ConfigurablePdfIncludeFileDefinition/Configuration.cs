using System;
using System.Globalization;
using System.Xml.Linq;

namespace LormeNix.Reporting.TextOutputDataProvider.ConfigurablePdfIncludeFileDefinition
{
    /// <summary>What happens at run time when the configured PDF file is missing.</summary>
    public enum MissingFileAction
    {
        /// <summary>The report stops.</summary>
        Abort,

        /// <summary>The report runs without the file.</summary>
        NoInclude,

        /// <summary>The user is asked for another file.</summary>
        Prompt,
    }

    /// <summary>
    /// The configuration of a PDF include file: a fixed path (and what to do when it is missing) or
    /// a file the user picks at run time, starting in a default folder, under a dialog title. It is
    /// kept in the setting as XML.
    /// </summary>
    public class Configuration
    {
        private const string RootTag = "Configuration";
        private const string UseConfiguredPathTag = "UseConfiguredPath";
        private const string ConfiguredPathTag = "ConfiguredPath";
        private const string MissingFileActionTag = "MissingFileAction";
        private const string DefaultInteractivePathTag = "DefaultInteractivePath";
        private const string OpenFileTitleTag = "OpenFileTitle";
        private const string AbortOnCancelTag = "AbortOnCancel";

        /// <summary>Reads the configuration from the setting's text; an empty text gives the defaults.</summary>
        public Configuration(string configurationString)
        {
            if (string.IsNullOrWhiteSpace(configurationString)) return;
            XElement root = XElement.Parse(configurationString);
            UseConfiguredPath = ReadBool(root, UseConfiguredPathTag, UseConfiguredPath);
            ConfiguredPath = (string)root.Element(ConfiguredPathTag) ?? ConfiguredPath;
            if (Enum.TryParse((string)root.Element(MissingFileActionTag), true, out MissingFileAction action))
                MissingFileAction = action;
            DefaultInteractivePath = (string)root.Element(DefaultInteractivePathTag) ?? DefaultInteractivePath;
            OpenFileTitle = (string)root.Element(OpenFileTitleTag) ?? OpenFileTitle;
            AbortOnCancel = ReadBool(root, AbortOnCancelTag, AbortOnCancel);
        }

        public bool UseConfiguredPath { get; set; } = true;

        public string ConfiguredPath { get; set; } = string.Empty;

        public MissingFileAction MissingFileAction { get; set; } = MissingFileAction.Abort;

        public string DefaultInteractivePath { get; set; } = string.Empty;

        public string OpenFileTitle { get; set; } = string.Empty;

        public bool AbortOnCancel { get; set; } = true;

        /// <summary>The configuration as the setting keeps it.</summary>
        public string GetConfigurationString()
        {
            return new XElement(RootTag,
                new XElement(UseConfiguredPathTag, UseConfiguredPath.ToString(CultureInfo.InvariantCulture)),
                new XElement(ConfiguredPathTag, ConfiguredPath ?? string.Empty),
                new XElement(MissingFileActionTag, MissingFileAction.ToString()),
                new XElement(DefaultInteractivePathTag, DefaultInteractivePath ?? string.Empty),
                new XElement(OpenFileTitleTag, OpenFileTitle ?? string.Empty),
                new XElement(AbortOnCancelTag, AbortOnCancel.ToString(CultureInfo.InvariantCulture))).ToString(SaveOptions.DisableFormatting);
        }

        private static bool ReadBool(XElement root, string tag, bool defaultValue)
        {
            return bool.TryParse((string)root.Element(tag), out bool value) ? value : defaultValue;
        }
    }
}
