/*
 * Event arguments that pass a shell id to the base class and carry a read-only flag saying whether
 * user credentials are valid.
 */
using System;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.TransferCenter.Logic.UI
{
  internal sealed class UserCredentialsChangedArgs : ShellAwareEventArgs
  {
    #region Fields
    private readonly bool _areValid;
    #endregion

    #region Constructor

    public UserCredentialsChangedArgs(Guid shellId, bool areValid) : base(shellId)
    {
      _areValid = areValid;
    }
    #endregion

    #region Properties

    public bool AreValid => _areValid;

    #endregion
  }
}
