/*
 * Generic base that keeps the typed provider for a system material of type T, alongside the
 * untyped one given to SystemMaterialHandle. GetModel reads TypedMaterial through Provider on each
 * call, so reassigning Provider changes what it returns.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class TypedMaterialHandle<T> : SystemMaterialHandle
		where T : SystemMaterial
	{
		#region Private Fields

		private ITypedMaterialProvider<T> _provider;

		#endregion Private Fields

		#region Protected Properties

		protected ITypedMaterialProvider<T> Provider
		{
			get { return _provider; }
			set { _provider = value; }
		}

		#endregion Protected Properties

		#region Constructors

		public TypedMaterialHandle(ITypedMaterialProvider<T> typedMaterialProvider)
			: base(typedMaterialProvider)
		{
			_provider = typedMaterialProvider;
		}

		#endregion Constructors

		#region Public Methods

		public T GetModel()
		{
			return Provider.TypedMaterial;
		}

		#endregion Public Methods

	}
}
