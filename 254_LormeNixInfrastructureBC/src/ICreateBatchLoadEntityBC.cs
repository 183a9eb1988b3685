using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// Implemented by entity BCs that support creating a BatchLoadEntity.
	/// </summary>
	public interface ICreateBatchLoadEntityBC
	{
		/// <summary>
		/// Instantiates a batch load entity for the entity being created.
		/// </summary>
		/// <param name="dataReader">Database reader.</param>
		/// <returns></returns>
		BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader);
	}
}
