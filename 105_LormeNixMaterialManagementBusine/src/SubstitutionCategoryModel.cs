/*
 * Wraps a SubstitutionCategoryHandle. The constructor copies the handle's id and name, and the
 * Entity property builds a SubstitutionCategory lazily on first read. A model made with the
 * parameterless constructor has no handle, so it is invalid, its id is Guid.Empty, its name is
 * empty and its Entity is null. Clear drops the cached entity, so the next read rebuilds it from
 * the handle.
 */
using LormeNix.Common.Infrastructure.Exceptions;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.ModelAccess;
using System;

namespace LormeNix.MaterialManagement.BusinessModel
{
  public class SubstitutionCategoryModel
  {
    #region Private members

    private readonly Guid _id = Guid.Empty;
    private string _name = string.Empty;

    private SubstitutionCategory _entity = null;
    private SubstitutionCategoryHandle _handle = null;

    #endregion Private members

    #region Constructors

    public SubstitutionCategoryModel()
    {
    }

    public SubstitutionCategoryModel(SubstitutionCategoryHandle handle)
    {
      // The handle is dereferenced immediately, so passing null throws here.
      _id = handle.Id;

      _entity = null;
      _handle = handle;

      _name = _handle.Name;
    }

    #endregion Constructors

    #region Properties

    public Guid Id
    {
      get { return _id; }
    }

    /// <summary>
    /// If Handle doesn't exist for this model, the model is invalid.
    /// </summary>
    public bool IsValid
    {
      get { return _handle != null; }
    }

    public string Name
    {
      get { return _name; }
    }

    public SubstitutionCategory Entity
    {
      get
      {
        if (_entity == null)
        {
          if (IsValid == false)
          {
            return null;
          }

          // Built with an empty timestamp and cached until Clear is called.
          _entity = new SubstitutionCategory(Handle.Id, Handle.Name, LormeNix.Materials.Model.Timestamp.Empty);
        }

        return _entity;
      }
    }

    public SubstitutionCategoryHandle Handle { get { return _handle; } }

    #endregion Properties

    public void Clear()
    {
      _entity = null;
    }
  }
}
