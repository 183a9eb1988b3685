/*
 * Lists the levels at which a selection list is defined: system or user.
 */
namespace LormeNix.Common.UI.UserControls.SelectionLists
{
  public enum SelectionListDefinitionLevel
  {
    System,
    User
  }
}
