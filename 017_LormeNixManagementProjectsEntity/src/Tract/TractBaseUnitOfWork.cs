/*
 * Bundles a TractDataContext, handed to the base unit of work, with an injected tract repository
 * exposed through TractRepository.
 */
using System.Transactions;
using IsolationLevel = System.Data.IsolationLevel;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tract
{
  public sealed class TractBaseUnitOfWork : BaseUnitOfWork<TractDataContext>, IBaseTractUnitOfWork
  {
    public TractBaseUnitOfWork(ITractRepository tractRepository, TractDataContext context) : base(context)
    {
      TractRepository = tractRepository;
    }
    public ITractRepository TractRepository { get; }
  }
}
