/*
 * Answers whether use is licensed, with or without application scope.
 */
namespace LormeNix.TransferCenter.Logic
{
  internal interface ILicenseService
  {
    #region Public

    #region Methods

    bool IsLicensed(bool asApplication);

    #endregion Methods

    #endregion Public
  }
}
