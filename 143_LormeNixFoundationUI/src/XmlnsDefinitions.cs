using System.Windows.Markup;

// The XAML namespace of the Foundation controls, behaviors and converters, which the templates the
// common UI (part 233) writes at run time name.
[assembly: XmlnsDefinition("http://schemas.almedex.com/xaml/LormeNixFoundation", "LormeNix.Foundation.UI")]
[assembly: XmlnsDefinition("http://schemas.almedex.com/xaml/LormeNixFoundation", "LormeNix.Foundation.UI.Controls")]
[assembly: XmlnsDefinition("http://schemas.almedex.com/xaml/LormeNixFoundation", "LormeNix.Foundation.UI.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.almedex.com/xaml/LormeNixFoundation", "LormeNix.Foundation.UI.Converters")]
