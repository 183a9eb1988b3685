using LormeNix.DisplayProperties;

namespace LormeNix.UI.Grids
{
    /// <summary>
    /// What raised a property grid's action (a grid's action button or item): the action invoked,
    /// the objects the grid had selected and the display properties that hold them. The main
    /// window keeps the trigger while the grid's dialog is suspended for the action's command.
    /// </summary>
    public interface IActionTrigger
    {
        ObjectAction Action { get; }

        object[] SelectedObjects { get; }

        object ParentDisplayProperties { get; }
    }
}
