/*
 * A serializable entity that adds only a settable name to BaseEntity; the two-argument constructor
 * passes the id and a null 64-bit value to the base constructor.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
  [Serializable]
  public class BaseMetadata : BaseEntity
  {
    #region Fields

    private string _name;

    #endregion

    #region Public Properties

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    #endregion

    #region Constructors

    public BaseMetadata()
    {
    }

    public BaseMetadata(Guid id, string name)
        : base(id, default(Int64?))
    {
      _name = name;
    }

    #endregion
  }
}
