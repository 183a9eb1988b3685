/*
 * Lets a configuration navigation view expose and receive its view model.
 */
namespace LormeNix.TransferCenter.Logic.UI
{
  internal interface IConfigurationNavigationView
  {

    #region Public Fields

    ConfigurationNavigationViewModel ViewModel { get; set; }

    #endregion
  }
}
