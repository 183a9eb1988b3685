/*
 * Represents a user as an IIdentity whose values are fixed at construction, except for the
 * observable HomeFacility property. Identities come either from the public constructor, which
 * always marks them authenticated, or from the shared UnauthenticatedUser instance.
 */
using System;
using System.Security.Principal;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Infrastructure.BaseClasses.Security
{
  [Serializable]
  public class UserIdentity : ObservableObject, IIdentity
  {
    #region -- Public properties --

    /// <summary>
    /// Returns the enum member's name; for example, LormeNixAuthentication becomes the string
    /// "LormeNixAuthentication".
    /// </summary>
    public string AuthenticationType { get { return _authenticationType.ToString(); } }
    public bool IsAuthenticated { get { return _isAuthenticated; } }
    public string Name { get { return _name; } }

    #endregion

    #region -- Constructors --

    /// <summary>
    /// Every identity built here reports IsAuthenticated as true, and userName is stored exactly as
    /// given.
    /// </summary>
    public UserIdentity(AuthenticationType authenticationType, string userName, Guid userId)
    {
      _authenticationType = authenticationType;
      _name = userName;
      _id = userId;
      _isAuthenticated = true;
    }

    /// <summary>
    /// Used only for the static unauthenticated instance, so Name stays empty and Id is Guid.Empty.
    /// </summary>
    private UserIdentity()
    {
      _id = Guid.Empty;
      _isAuthenticated = false;
    }

    #endregion

    #region -- Public static properties --

    public static UserIdentity UnauthenticatedUser { get { return _unauthenticatedUser; } }

    #endregion

    #region -- Fields --

    private string _name = string.Empty;
    private readonly Guid _id;
    private object _homeFacility;
    private readonly AuthenticationType _authenticationType;
    private readonly bool _isAuthenticated;
    /// <summary>
    /// This single instance is shared, so a HomeFacility set on it is seen by every caller of
    /// UnauthenticatedUser.
    /// </summary>
    private static readonly UserIdentity _unauthenticatedUser = new UserIdentity();

    #endregion

    #region -- Public properties --

    public Guid Id { get { return _id; } }
    public object HomeFacility
    {
      get { return _homeFacility; }
      // Routed through the base SetProperty with the property name so that observers can be
      // notified.
      set { SetProperty(ref _homeFacility, value, "HomeFacility"); }
    }

    #endregion
  }
}
