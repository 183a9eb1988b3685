/*
 * Supplies the IRootEntityBC members for root-entity BCs by forwarding reads to the RootEntityDAC
 * held by BaseBC, while the parentless Insert delegates to the inherited parent-aware Insert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BC
{
	public abstract class RootEntityBC<TEntity> : BaseBC<TEntity>, IRootEntityBC
		where TEntity : BaseEntity, ICacheable
	{
		/// <summary>
		/// Hides the base DAC with a typed view; the cast throws if the base holds another DAC
		/// type.
		/// </summary>
		protected new RootEntityDAC<TEntity> DAC { get {return (RootEntityDAC<TEntity>)base.DAC;} }

		#region IRootEntityBC

		public virtual List<BrokenRule> Insert(BaseEntity entity)
		{
			// A null parent type with Guid.Empty stands for no parent, and parentDatabaseId stays
			// null.
			return Insert(entity, null, Guid.Empty);
		}

		public virtual BaseEntity Get(Guid id, long? databaseId = null)
		{
			return DAC.Get(id, databaseId);
		}
		
		public IList GetAllItems(Type parentType, Guid parentId, long? parentDatabaseId = null)
		{
			return DAC.GetAllItems(parentType, parentId, parentDatabaseId);
		}

		public Guid[] GetIdsByParent(Type parentType, Guid parentId, long? parentDatabaseId = null)
		{
			return DAC.GetIdsByParent(parentType, parentId, parentDatabaseId);
		}

		/// <summary>
		/// Returns null unless a derived BC overrides it.
		/// </summary>
		public virtual BaseEntity CreateEntityByParent(BaseEntity parent)
		{
			return null;
		}

		/// <summary>
		/// Null by default; a derived BC overrides this to name the entities to update on a move.
		/// </summary>
		public virtual List<object> GetReferencedEntitiesForMoving(BaseEntity entityBeingMoved, BaseEntity newLocation)
		{
			return null;
		}

		#endregion

 
	}


}
