using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.UI.Services
{
	/// <summary>
	/// Shared create, read, update and delete service. Overloads that take history records pass
	/// audit records along with the change.
	/// </summary>
	public interface ICommonService
	{
		/// <summary>
		/// Adds the addedItems to the target.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="addedItems"></param>
		/// <param name="target"></param>
		void AddList<T>(IList<T> addedItems, IList<T> target);

		/// <summary>
		/// Accepts any model object, alongside the BaseEntity overload.
		/// </summary>
		ResultInfo Delete(object model);

		/// <summary>
		/// Deletes the specified entity.
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		ResultInfo Delete(BaseEntity entity);

		/// <summary>
		/// Deletes the specified entity.
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="historyRecords"></param>
		/// <returns></returns>
		ResultInfo Delete(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords);

		/// <summary>
		/// Gets the entity with the specified identifier.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="id">The id.</param>
		/// <returns>The entity instance; <c>null</c> if an entity corresponding to the specified
		/// identifier and of the specified type does not exist.</returns>
		T Get<T>(Guid id) where T : BaseEntity;

		/// <summary>
		/// Inserts the specified model. 
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		ResultInfo Insert(object model);

		/// <summary>
		/// Inserts the specified entity. 
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		ResultInfo Insert(BaseEntity entity);

		/// <summary>
		/// Inserts the specified entity.
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="historyRecords"></param>
		/// <returns></returns>
		ResultInfo Insert(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords);

		/// <summary>
		/// Removes the removed items from the target.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="removedItems"></param>
		/// <param name="target"></param>
		void RemoveList<T>(IList<T> removedItems, IList<T> target);

		/// <summary>
		/// Updates the specified model.
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		ResultInfo Update(object model);

		/// <summary>
		/// Updates the entity and returns the outcome as a ResultInfo.
		/// </summary>
		ResultInfo Update(BaseEntity entity);

		/// <summary>
		/// Same update, with audit history records supplied along with it.
		/// </summary>
		ResultInfo Update(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords);

		/// <summary>
		/// Same update, with history records already prepared by the caller (an import's audit);
		/// saveAuditInformation says whether audit information is to be gathered besides them.
		/// </summary>
		ResultInfo Update(BaseEntity entity, bool saveAuditInformation, IEnumerable<HistoryRecord> preProcessedHistoryRecords);
	}
}
