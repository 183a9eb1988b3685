using System;

namespace LormeNix.Materials.ModelAccess
{
  public abstract class MaterialWrapperHandle : MaterialPropertyWrapperHandle
  {
    #region Fields

    private readonly MaterialHandle _material;

    #endregion

    #region Constructor

    /// <summary>
    /// The material wrapper handle constructor.
    /// </summary>
    /// <param name="material">The material handle.</param>
    public MaterialWrapperHandle(MaterialHandle material)
    {
      // The material is required because MaterialId and MaterialKey read it without checking for
      // null.
      if (material == null)
      {
        throw new ArgumentNullException("material");
      }

      _material = material;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// The material handle.
    /// </summary>
    public MaterialHandle Material
    {
      get { return _material; }
    }

    /// <summary>
    /// A unique identifier used for map lookups.
    /// </summary>
    public sealed override Guid MaterialId
    {
      // Sealed so every wrapper's lookup id is the wrapped material's Id, keeping map keys
      // consistent.
      get
      {
        return _material.Id;
      }
    }

    /// <summary>
    /// The material key:manufacturer/type/size combination.
    /// </summary>
    public Common.MaterialKey MaterialKey
    {
      get { return _material.Key; }
    }

    #endregion
  }
}
