using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace LormeNix.Reporting.View.FrameImage
{
    // The frame image settings dialogs that the view models (part 081) open and that have no XAML of
    // their own in the first commit: each is a dialog window that shows its view model (DataContext).

    /// <summary>The dialog that edits a diagram style.</summary>
    public class DiagramStyleWindow : BaseWindow
    {
    }

    /// <summary>The dialog that lists the diagram styles.</summary>
    public class DiagramStylesWindow : BaseWindow
    {
    }

    /// <summary>The dialog that edits a colour scheme.</summary>
    public class ColourSchemeWindow : BaseWindow
    {
    }

    /// <summary>The dialog that lists the colour schemes.</summary>
    public class ColourSchemesWindow : BaseWindow
    {
    }

    /// <summary>The dialog that edits a dimension definition.</summary>
    public class DimensionDefinitionWindow : BaseWindow
    {
    }

    /// <summary>The dialog that lists the dimension definitions.</summary>
    public class DimensionDefinitionsWindow : BaseWindow
    {
    }

    /// <summary>The dialog that edits a dimension.</summary>
    public class DimensionInstanceWindow : BaseWindow
    {
    }

    /// <summary>The dialog that edits a dimension point.</summary>
    public class DimensionPointWindow : BaseWindow
    {
    }

    /// <summary>The dialog that edits a dimension set of a diagram style.</summary>
    public class DimensionSetWindow : BaseWindow
    {
    }

    /// <summary>The dialog that picks the frame selector a preview frame comes from.</summary>
    public class ChooseFrameSelectorWindow : BaseWindow
    {
    }

    /// <summary>The ribbon tab shown with an interactive diagram, holding its commands and the reporting controls added to it.</summary>
    public class DiagramTab : Tab
    {
    }
}
