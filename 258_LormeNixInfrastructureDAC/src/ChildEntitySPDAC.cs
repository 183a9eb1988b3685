/*
 * Makes every derived child DAC run its statements as stored procedures through the inherited
 * flag.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.DAC
{
    public abstract class ChildEntitySPDAC<TEntity> : ChildEntityDAC<TEntity> where TEntity : BaseEntity
    {
        protected ChildEntitySPDAC()
        {
            StatementsAreStoredProcs = true;
        }
    }
}
