using System;
using System.Collections.Generic;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.TrussBase;

namespace LormeNix.Infrastructure.ManagerBC
{
	/// <summary>
	/// Provides business logic controls for the <see cref="TrussLibraryValue"/> entities.
	/// </summary>
	public static class TrussLibraryValueManagerBC
	{
		/// <summary>
		/// Gets all the <see cref="TrussLibraryValue"/> instances in the database for the given block.
		/// </summary>
		/// <returns>A collection of all the <see cref="TrussLibraryValue"/> instances in the database for the given block.</returns>
		public static IEnumerable<TrussLibraryValue> GetAll(Guid sourceBlockId)
		{
			return GetAll(TransactionManager.DefaultInstance, sourceBlockId);
		}

		private static IEnumerable<TrussLibraryValue> GetAll(TransactionManager tm, Guid sourceBlockId)
		{
			return tm.ExecuteMethodInNonEntityBC<IEnumerable<TrussLibraryValue>, TrussLibraryValueBC>((Enum)TrussLibraryValueBC.CustomFunction.GetAllTrussLibraryValues, sourceBlockId);
		}

		/// <summary>
		/// Gets all the <see cref="TrussLibraryValue"/> instances in the database for a single truss which is specified by the <paramref name="sourceComponentFileID"/> and <paramref name="sourceBlockId"/>.
		/// </summary>
		/// <param name="sourceComponentFileID">The id of the thumbnail in the componentFile table.</param>
		/// <param name="sourceBlockId">The id of the block saved value with the id given by <paramref name="sourceComponentFileID"/>.</param>
		/// <returns>A collection of the <see cref="TrussLibraryValue"/> instances in the database for a single truss which is specified by the <paramref name="sourceComponentFileID"/> and <paramref name="sourceBlockId"/>.</returns>
		public static IEnumerable<TrussLibraryValue> GetTrussLibraryValuesForSingleTruss(Guid sourceComponentFileID, Guid sourceBlockId)
		{
			return GetTrussLibraryValuesForSingleTruss(TransactionManager.DefaultInstance, sourceComponentFileID, sourceBlockId);
		}

		private static IEnumerable<TrussLibraryValue> GetTrussLibraryValuesForSingleTruss(TransactionManager tm, Guid sourceComponentFileID, Guid sourceBlockId)
		{
			return tm.ExecuteMethodInNonEntityBC<IEnumerable<TrussLibraryValue>, TrussLibraryValueBC>((Enum)TrussLibraryValueBC.CustomFunction.GetTrussLibraryValuesForSingleTruss, sourceComponentFileID, sourceBlockId);
		}

		/// <summary>
		/// Gets all the unique values for the library name.
		/// </summary>
		/// <param name="trussLibraryFieldID">The value associated with the field name to get.</param>
		/// <returns>A collection of all the unique values.</returns>
		public static IEnumerable<string> GetAllUniqueTrussLibraryNames(Guid trussLibraryFieldID)
		{
			var tm = TransactionManager.DefaultInstance;
			return tm.ExecuteMethodInNonEntityBC<IEnumerable<string>, TrussLibraryValueBC>((Enum)TrussLibraryValueBC.CustomFunction.GetAllUniqueTrussLibraryNames, trussLibraryFieldID);
		}

		/// <summary>
		/// Gets all the unique values for the library name.
		/// </summary>
		/// <param name="trussLibraryFieldID">The value associated with the field name to get.</param>
		/// <param name="blockIdFilter">The blockId to filter for in TrussLibraryValue.</param>
		/// <returns>A collection of all the unique values.</returns>
		public static IEnumerable<string> GetFilteredUniqueTrussLibraryNames(Guid trussLibraryFieldID, Guid blockIdFilter)
		{
			var tm = TransactionManager.DefaultInstance;
			return tm.ExecuteMethodInNonEntityBC<IEnumerable<string>, TrussLibraryValueBC>((Enum)TrussLibraryValueBC.CustomFunction.GetFilteredUniqueTrussLibraryNames, trussLibraryFieldID, blockIdFilter);
		}

		/// <summary>
		/// Gets all the blockid values for the library name.
		/// </summary>
		/// <param name="libraryName">The library name to get blockid for.</param>
		/// <returns>The blockid for the library name.</returns>
		public static Guid GetBlocksIdForLibrary(string libraryName)
		{
			var tm = TransactionManager.DefaultInstance;
			return tm.ExecuteMethodInNonEntityBC<Guid, TrussLibraryValueBC>((Enum)TrussLibraryValueBC.CustomFunction.GetBlocksIdForLibrary, PropertyNameType.GuidID.GetGuid(), libraryName);
		}

		/// <summary>
		/// Gets a truss library value with the given field ID.
		/// </summary>
		/// <param name="trussLibraryFieldID">The id of the library field whose value is returned.</param>
		/// <param name="sourceComponentFileID">The id of the thumbnail in the componentFile table.</param>
		/// <param name="blocksID">The id of the channels in the BlocksSavedValue table.</param>
		/// <returns>The library settings that match the above requirements.</returns>
		public static TrussLibraryValue GetValue(Guid trussLibraryFieldID, Guid sourceComponentFileID, Guid blocksID)
		{
			var tm = TransactionManager.DefaultInstance;
			return tm.ExecuteMethodInNonEntityBC<TrussLibraryValue, TrussLibraryValueBC>((Enum)TrussLibraryValueBC.CustomFunction.GetTrussLibraryValue, trussLibraryFieldID, sourceComponentFileID, blocksID);
		}

		/// <summary>
		/// Gets all the OpenBim truss library values with the given field ID and value.
		/// </summary>
		/// <param name="trussLibraryFieldID">The id of the library field that defines the property that must match <paramref name="value"/>.</param>
		/// <param name="value">The value to match the property that is defined by <paramref name="trussLibraryFieldID"/>.</param>
		/// <param name="blocksID">The id of the channels in the BlocksSavedValue table.</param>
		/// <returns>The library settings that match the above requirements.</returns>
		public static IEnumerable<TrussLibraryValue> FindAll(Guid trussLibraryFieldID, object value, Guid blocksID)
		{
			return FindAll(TransactionManager.DefaultInstance, trussLibraryFieldID, value, blocksID);
		}

		/// <summary>
		/// Gets all the OpenBim truss library values with the given field ID and value.
		/// </summary>
		/// <param name="context">The <see cref="IDataContext"/> instance to use to find values in.</param>
		/// <param name="trussLibraryFieldID">The id of the library field that defines the property that must match <paramref name="value"/>.</param>
		/// <param name="value">The value to match the property that is defined by <paramref name="trussLibraryFieldID"/>.</param>
		/// <param name="blocksID">The id of the channels in the BlocksSavedValue table.</param>
		/// <returns>The library settings that match the above requirements.</returns>
		public static IEnumerable<TrussLibraryValue> FindAll(IDataContext context, Guid trussLibraryFieldID, object value, Guid blocksID)
		{
			var transactionManager = new TransactionManager(context);
			return FindAll(transactionManager, trussLibraryFieldID, value, blocksID);
		}

		/// <summary>
		/// Gets all the OpenBim truss library values with the given field ID and value.
		/// </summary>
		/// <param name="tm">The <see cref="TransactionManager"/> to use.</param>
		/// <param name="trussLibraryFieldID">The id of the library field that defines the property that must match <paramref name="value"/>.</param>
		/// <param name="value">The value to match the property that is defined by <paramref name="trussLibraryFieldID"/>.</param>
		/// <param name="blocksID">The id of the channels in the BlocksSavedValue table.</param>
		/// <returns>The library settings that match the above requirements.</returns>
		public static IEnumerable<TrussLibraryValue> FindAll(TransactionManager tm, Guid trussLibraryFieldID, object value, Guid blocksID)
		{
			return tm.ExecuteMethodInNonEntityBC<IEnumerable<TrussLibraryValue>, TrussLibraryValueBC>((Enum)TrussLibraryValueBC.CustomFunction.FindAllTrussLibraryValues, trussLibraryFieldID, value, blocksID);
		}

		private static void Delete(TransactionManager tm, TrussLibraryValue trussLibraryValue)
		{
			tm.ExecuteMethodInNonEntityBC<object, TrussLibraryValueBC>((Enum)TrussLibraryValueBC.CustomFunction.DeleteTrussLibraryValue, trussLibraryValue);
		}

		/// <summary>
		/// Deletes all <see cref="TrussLibraryValue"/>s that share the component file Id.
		/// </summary>
		/// <param name="componentFileID">The component file Id to look for.</param>
		/// <param name="blocksID">The Id to look for in blocksID.</param>
		public static void DeleteByComponentFile(Guid componentFileID, Guid blocksID)
		{
			DeleteByComponentFile(TransactionManager.DefaultInstance, componentFileID, blocksID);
		}

		private static void DeleteByComponentFile(TransactionManager tm, Guid componentFileID, Guid blocksID)
		{
			tm.ExecuteMethodInNonEntityBC<object, TrussLibraryValueBC>((Enum)TrussLibraryValueBC.CustomFunction.DeleteTrussLibraryValuesForComponentFile, componentFileID, blocksID);
		}

		/// <summary>
		/// Puts multiple <see cref="TrussLibraryValue"/> instances into the data context.
		/// </summary>
		/// <param name="truss">The <see cref="ITruss"/> to which the <paramref name="trussLibraryValues"/> are associated.</param>
		/// <param name="trussStream">The binary image representing a truss.</param>
		/// <param name="trussLibraryValues">The collection of <see cref="TrussLibraryValue"/> instances to put into the data context.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="trussLibraryValues"/> is null or <paramref name="truss"/> is null.
		/// </exception>
		public static void PutAll(ITruss truss, byte[] trussStream, IEnumerable<TrussLibraryValue> trussLibraryValues)
		{
			PutAll(TransactionManager.DefaultInstance, truss, trussStream, trussLibraryValues);
		}

		private static void PutAll(TransactionManager tm, ITruss truss, byte[] trussStream, IEnumerable<TrussLibraryValue> trussLibraryValues)
		{
			if (trussLibraryValues == null)
			{
				throw new ArgumentNullException("trussLibraryValues");
			}

			if (truss == null)
			{
				throw new ArgumentNullException("truss");
			}

			tm.ExecuteMethodInNonEntityBC<object, TrussLibraryValueBC>((Enum)TrussLibraryValueBC.CustomFunction.PutAllTrussLibraryValues, truss, trussStream, trussLibraryValues);
		}

		/// <summary>
		/// Updates a given Value from the database.
		/// </summary>
		/// <param name="newValue">The new value to update with.</param>
		public static void UpdateValue(TrussLibraryValue newValue)
		{
			UpdateValue(TransactionManager.DefaultInstance, newValue);
		}

		private static void UpdateValue(TransactionManager tm, TrussLibraryValue newValue)
		{
			Delete(tm, newValue);
			tm.ExecuteMethodInNonEntityBC<object, TrussLibraryValueBC>((Enum)TrussLibraryValueBC.CustomFunction.PutTrussLibraryValue, newValue);
		}
	}
}
