/*
 * Exposes the hybrid material category: it reads the category's hybrids through SqlHybrid and
 * inserts new ones. Every read goes through one private method that opens a handle, inside the
 * caller's transaction when one is given, builds the category context from the category id and
 * runs the select. GetMaterials passes the caller's transaction, while the two parameterless
 * getters pass null. Inserts need a live transaction, and the returned provider reuses that
 * transaction's connection.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;
using ITransactionProvider = LormeNix.Materials.Model.ITransactionProvider;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class HybridCategoryProvider : PredefinedUserMaterialCategoryProvider<Hybrid>, IHybridCategoryProvider
	{
		public HybridCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		private List<HybridProvider> ExecuteSql(ITransactionProvider transaction)
		{
			// The cast requires a TransactionProvider or null. Any other ITransactionProvider
			// implementation throws InvalidCastException.
			using (var handle = Connection.CreateHandle((TransactionProvider)transaction))
			{
				var appGroupMatCat = ApplicationGroupMatCat.Create(handle, MaterialCategory.Id);
				return SqlHybrid.SelectAll(handle, appGroupMatCat);
			}
		}

		/// <summary>
		/// Gets the materials in this category.
		/// </summary> 
		/// <param name="transaction">The transaction.</param>
		/// <returns>List&lt;ITypedMaterialProvider&gt;</returns>
		public override IEnumerable<IMaterialProvider> GetMaterials(ITransactionProvider transaction)
		{
			return ExecuteSql(transaction);
		}

		/// <summary> Gets the typed materials in this category. </summary>
		/// <returns> List&lt;ITypedMaterialProvider&lt;T&gt;&gt;</returns>
		public override IEnumerable<IPredefinedUserMaterialProvider<Hybrid>> GetPredefinedUserMaterials()
		{
			return ExecuteSql(null);
		}

		#region IHybridCategoryProvider Members

		public IEnumerable<IHybridProvider> GetHybridMaterials()
		{
			return ExecuteSql(null);
		}

		/// <summary>
		/// itransaction must be a non-null TransactionProvider, because the cast rejects other
		/// types and tp.Connection dereferences it.
		/// </summary>
		public IHybridProvider InsertHybrid(Model.ITransactionProvider itransaction, Hybrid item)
		{
			TransactionProvider tp = (TransactionProvider)itransaction;
			SqlHybrid.Insert(tp, item);
			return new HybridProvider(tp.Connection, item);
		}

		#endregion
	}
}
