/*
 * A serializable wrapper around the array of per-entity update results; the array is stored as
 * given, null included, and only this class or a derived one can replace it.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
  [Serializable]
  public class GetUpdateInformationResponse
  {
    private UpdatedEntityInfo[] _updatedEntityInfo;

    #region Constructors

    public GetUpdateInformationResponse( UpdatedEntityInfo[] updatedEntityInfo )
    {
      UpdatedEntityInfo = updatedEntityInfo;
    }

    #endregion

    #region Public Properties

    public UpdatedEntityInfo[] UpdatedEntityInfo
    {
      get { return _updatedEntityInfo; }
      protected set { _updatedEntityInfo = value; }
    }

    #endregion
  }
}
