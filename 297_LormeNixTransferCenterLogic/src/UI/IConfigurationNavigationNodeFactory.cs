/*
 * Supplies a display name and builds the root configuration navigation node.
 */
namespace LormeNix.TransferCenter.Logic.UI
{
  internal interface IConfigurationNavigationNodeFactory
  {

    #region Public Fields

    string DisplayName { get; }
    #endregion


    #region Public Methods

    NavigationNode CreateRootNode();
    #endregion
  }
}
