using System.Windows;

// The report windows take the resources their ResourceKeys and DesignerKeys name from
// Themes/Generic.xaml in this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
