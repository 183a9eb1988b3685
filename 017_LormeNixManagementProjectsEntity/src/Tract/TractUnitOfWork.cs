/*
 * Holds a replaceable TractBaseUnitOfWork built by a factory, and every member forwards to the
 * current instance. Reload builds a fresh instance, which drops the old one's pending changes and
 * tracked entities.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tract
{
  public sealed class TractUnitOfWork : ITractUnitOfWork, IBaseTractUnitOfWork
  {
    readonly Func<TractBaseUnitOfWork> _unitOfWorkBuilder;
    private IBaseTractUnitOfWork _tractUnitOfWork;

    public TractUnitOfWork(Func<TractBaseUnitOfWork> unitOfWorkBuilder)
    {
      _unitOfWorkBuilder = unitOfWorkBuilder;
      _tractUnitOfWork = _unitOfWorkBuilder.Invoke();
    }

    public ITractRepository TractRepository => _tractUnitOfWork.TractRepository;

    public IEnumerable<DbEntityValidationResult> GetValidationErrors()
    {
      return _tractUnitOfWork.GetValidationErrors();
    }

    public bool HasChanges()
    {
      return _tractUnitOfWork.HasChanges();
    }
    public void Reload()
    {
      // Repository references taken before this call still point to the old instance.
      _tractUnitOfWork = _unitOfWorkBuilder.Invoke();
    }

    public void SaveChanges()
    {
      _tractUnitOfWork.SaveChanges();
    }
  }
}
