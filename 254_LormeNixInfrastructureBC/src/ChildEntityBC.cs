/*
 * Base for controllers of child entities: it reads the inherited DAC as a ChildEntityDAC<TEntity>
 * and offers a parent-scoped lookup through it.
 */
using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities.DateTimeExtensions;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Foundation.Utilities.Runtime;
using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.Infrastructure.BC
{
	public abstract class ChildEntityBC<TEntity> : BaseBC<TEntity>, IChildEntityBC where TEntity : BaseEntity
	{
		protected new ChildEntityDAC<TEntity> DAC
		{
			// The cast assumes the base DAC for TEntity is a ChildEntityDAC<TEntity>; with any
			// other DAC type this getter throws InvalidCastException.
			get { return (ChildEntityDAC<TEntity>)base.DAC; }
		}

		public BaseEntity[] GetByParent(Type parentType, Guid parentId, long? parentDatabaseId = null)
		{
			return this.DAC.GetByParent(parentType, parentId, parentDatabaseId);
		}
	}
}
