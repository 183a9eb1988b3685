/*
 * Message type deriving from MaterialEntryMessage, adding no members of its own.
 */
namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
   public class QuickInputUCFocusMessage : MaterialEntryMessage
   {
   }
}
