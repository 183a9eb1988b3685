/*
 * Base for categories of system materials of one type T, each wrapped as handle type U. It keeps a
 * typed view of the base provider and builds its material collection on first read. Every such
 * category reports itself as predefined. Derived classes supply CreateHandle. By default there are
 * no property accessors, and on-demand property commit and rollback do nothing unless overridden.
 */
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class TypedMaterialCategoryHandle<T, U> : MaterialCategoryHandle
		where T : SystemMaterial
		where U : TypedMaterialHandle<T>
	{
		private SystemMaterialCollection<T, U> _materialCollection = null;

		#region Private Properties

		private ITypedMaterialCategoryProvider<T> _provider
		{
			get { return (ITypedMaterialCategoryProvider<T>)__provider; }
		}

		#endregion Private Properties

		protected TypedMaterialCategoryHandle(ITypedMaterialCategoryProvider<T> materialCategoryProvider)
			: base(materialCategoryProvider)
		{
		}

		#region Public Properties

		public override Boolean IsPredefined
		{
			get { return true; }
		}

		protected override bool IsMaterialCollectionInstantiated
		{
			get { return _materialCollection != null; }
		}

		public override MaterialCollection MaterialCollection
		{
			get
			{
				// The collection is built once, and later reads return the same instance.
				// IsMaterialCollectionInstantiated reports whether it exists without building it.
				if (_materialCollection == null)
				{
					_materialCollection = GetMaterialCollection();
				}
				return _materialCollection;
			}
		}

		public new IEnumerable<U> LicensedMaterials
		{
			get
			{
				// Cast is lazy, so an element that is not a U throws InvalidCastException only
				// when the sequence is enumerated, not when this property is read.
				return base.LicensedMaterials.Cast<U>();
			}
		}

		#endregion Public Properties

		#region Private Methods

		private SystemMaterialCollection<T, U> GetMaterialCollection()
		{
			return new SystemMaterialCollection<T, U>(_provider, this);
		}

		#endregion Private Methods

		#region Public Methods

		public abstract U CreateHandle(ITypedMaterialProvider<T> materialProvider);

		/// <summary>
		/// Returns an empty sequence unless a derived class overrides this method.
		/// </summary>
		public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
		{
			//use typed methods instead.
			return Enumerable.Empty<PropertyAccessor>();
		}

		#endregion Public Methods

		#region Protected Methods

		protected override void RollbackOnDemandProperties()
		{
			//do nothing by default. Derived types can override if they have on demand properties.
		}

		protected override void CommitOnDemandProperties(Transaction transaction, IDataProvider parentProvider, IMaterialCategoryProvider activeProvider, DataSyncInfo syncInfo)
		{
			//do nothing by default. Derived types can override if they have on demand properties.
		}

		#endregion Protected Methods
	}
}
