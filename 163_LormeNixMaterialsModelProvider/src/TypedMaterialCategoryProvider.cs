using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;
using ITransactionProvider = LormeNix.Materials.Model.ITransactionProvider;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// Base for categories that only read materials: subclasses supply the query and this class
	/// manages the handle and group lookup.
	/// </summary>
	internal abstract class TypedMaterialCategoryProvider<T> : MaterialCategoryProvider, ITypedMaterialCategoryProvider<T> where T : SystemMaterial
	{
		/// <summary> Constructor. </summary>
		/// <param name="connection">	The connection. </param>
		/// <param name="materialCategory"> category of material.</param>
		public TypedMaterialCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory) { }

		/// <summary> Executes the SQL operation. </summary>
		/// <param name="handle">		 	The handle. </param>
		/// <param name="appGroupMatCat">	Identifier for the user material category. </param>
		/// <returns>	A list&lt;TypedMaterialProvider&lt;T&gt;&gt; </returns>
		protected abstract List<TypedMaterialProvider<T>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat);

		/// <summary> Executes the SQL operation. </summary>
		/// <param name="transaction"> The transaction. </param>
		/// <returns>	A List&lt;ITypedMaterialProvider&lt;T&gt;&gt; </returns>
		private List<TypedMaterialProvider<T>> ExecuteSql(ITransactionProvider transaction)
		{
			// A null transaction is passed through to CreateHandle, which is how GetTypedMaterials
			// reads outside any transaction.
			using (var handle = Connection.CreateHandle((TransactionProvider)transaction))
			{
				// Group data is loaded first on the same handle so each row can be assigned its
				// group while reading.
				var appGroupMatCat = ApplicationGroupMatCat.Create(handle, MaterialCategory.Id);
				// The list is fully built before the handle is disposed, so returned providers do
				// not depend on it.
				return DoSql(handle, appGroupMatCat);
			}
		}

		/// <summary>
		/// Gets the materials in this category.
		/// </summary> 
		/// <param name="transaction">The transaction.</param>
		/// <returns>List&lt;ITypedMaterialProvider&gt;</returns>
		public override IEnumerable<IMaterialProvider> GetMaterials(ITransactionProvider transaction)
		{
			// The list is returned as the non-generic material interface.
			return ExecuteSql(transaction);
		}

		/// <summary> Gets the typed materials in this category. </summary>
		/// <returns> List&lt;ITypedMaterialProvider&lt;T&gt;&gt;</returns>
		public IEnumerable<ITypedMaterialProvider<T>> GetTypedMaterials()
		{
			// Reads without a caller transaction.
			return ExecuteSql(null);
		}
	}
}
