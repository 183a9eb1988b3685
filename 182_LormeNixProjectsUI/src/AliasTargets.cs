// Types that files of this part name by a using alias only, in namespaces that no built part holds;
// no file uses their members yet.
namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.CommonMessages
{
    public class Message
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ITSEntities.Enums
{
    public enum UnitOfMeasure
    {
    }
}

namespace LormeNix.Projects.UI.Shell
{
    public class Shell
    {
    }

    public enum ShellViewMode
    {
    }
}

namespace LormeNix.Projects.UI.Shell.ViewModel.EditorProperties
{
    public class EditorWorkspacePagePropertiesViewModel
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.Quoting
{
    public class SelectTemplateDialogViewModel
    {
    }
}
