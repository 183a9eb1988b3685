using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
  // The framing set commands made from the roofscape library's favourites lists: the sub-commands of
  // a list's command (written here; the files call it from CreateDynamicInputCommand).
  public partial class AutoFrameManager
  {
    /// <summary>
    /// Lists under the command of a favourites list one command per component of the list, in the
    /// list's order (a nested list's command with its own sub-commands, an item's schemed
    /// command); an item, or no list, adds none.
    /// </summary>
    private void AddSubCommands(Shared.Command parentCommand, LormeNix.DisplayProperties.PropertiesBase props)
    {
      LibraryFavoritesList list = props as LibraryFavoritesList;
      if (parentCommand == null || list == null || list.Components == null)
      {
        return;
      }

      foreach (ILibraryFavoritesComponent component in list.Components)
      {
        Shared.Command subCommand = CreateCommand(component);
        if (subCommand == null)
        {
          continue;
        }

        parentCommand.SubCommands.Add(subCommand);
        AddSubCommands(subCommand, component as LormeNix.DisplayProperties.PropertiesBase);
      }
    }
  }
}
