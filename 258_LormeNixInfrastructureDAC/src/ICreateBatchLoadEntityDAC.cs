/*
 * Contract that turns a TypedDataReader into a single BaseEntity.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.DAC
{
    public interface ICreateBatchLoadEntityDAC
    {
        BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader);
    }
}
