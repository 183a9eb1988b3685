/*
 * Category handles for predefined user materials. The non-generic class only passes its provider
 * on to UserMaterialCategoryHandle. The generic subclass adds a material collection that is built
 * the first time MaterialCollection is read. Derived classes must create each typed material
 * handle through CreateHandle.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class PredefinedUserMaterialCategoryHandle : UserMaterialCategoryHandle
	{
		public PredefinedUserMaterialCategoryHandle(IPredefinedUserMaterialCategoryProvider materialCategoryProvider)
			: base(materialCategoryProvider)
		{
		}
	}
	public abstract class PredefinedUserMaterialCategoryHandle<T, U> : PredefinedUserMaterialCategoryHandle
		where T : PredefinedUserMaterial
		where U : PredefinedUserMaterialHandle<T>
	{
		private PredefinedUserMaterialCollection<T, U> _materialCollection = null;

		#region Private Properties

		/// <summary>
		/// Casts the base's stored provider back to the typed interface. The cast relies on the
		/// generic constructor having been given that typed provider.
		/// </summary>
		private IPredefinedUserMaterialCategoryProvider<T> _provider
		{
			get { return (IPredefinedUserMaterialCategoryProvider<T>)__provider; }
		}

		#endregion Private Properties

		#region Public Properties

		protected override bool IsMaterialCollectionInstantiated
		{
			get { return _materialCollection != null; }
		}

		public override MaterialCollection MaterialCollection
		{
			get
			{
				// The collection is built on first access and reused afterwards.
				// IsMaterialCollectionInstantiated reports whether this has happened yet.
				if (_materialCollection == null)
				{
					_materialCollection = GetMaterialCollection();
				}
				return _materialCollection;
			}
		}

		#endregion Public Properties

		#region Constructors

		public PredefinedUserMaterialCategoryHandle(IPredefinedUserMaterialCategoryProvider<T> materialCategoryProvider)
			: base(materialCategoryProvider)
		{
		}

		#endregion Constructors

		#region Private Methods

		private PredefinedUserMaterialCollection<T, U> GetMaterialCollection()
		{
			return new PredefinedUserMaterialCollection<T, U>(_provider, this);
		}

		#endregion Private Methods

		#region Public Methods

		public abstract U CreateHandle(IPredefinedUserMaterialProvider<T> materialProvider);

		#endregion Public Methods
	}
}
