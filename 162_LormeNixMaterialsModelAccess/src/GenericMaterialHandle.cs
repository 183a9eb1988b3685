/*
 * Handles one generic user-defined material on top of an optional IGenericMaterialProvider; while
 * no provider is set, the material exists only in memory. Rollback either reloads the provider's
 * stored GenericMaterial or reinitializes the handle. Commit writes a new GenericMaterial model by
 * updating the provider or inserting through the parent category provider, then registers a
 * transaction callback. GetModel returns the stored model when a provider exists, otherwise one
 * built from the current fields. The shape hooks carry no shape data.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class GenericMaterialHandle : UserDefinedMaterialHandle<IGenericMaterialProvider>
	{
		public override MaterialType MaterialType
		{
			get
			{
				return MaterialType.UserDefinedMaterial;
			}
		}

		internal GenericMaterialHandle(IGenericMaterialProvider userDefinedMaterialProvider)
			: base(userDefinedMaterialProvider)
		{
			var genericMaterial = userDefinedMaterialProvider.GenericMaterial;
		}

		public GenericMaterialHandle(MaterialKey key)
			: base(key, MaterialType.UserDefinedMaterial)
		{ }

		public GenericMaterialHandle(GenericMaterialHandle material)
			: base(material)
		{ }

		public GenericMaterialHandle(string name, GenericMaterialHandle material)
			: base(name, material)
		{ }

		public GenericMaterialHandle(MaterialKey key, string name, string description, ApplicationGroup appCatGroup, bool isObsolete, IEnumerable<PropertyValueHandle> properties)
			: base(key, name, description, appCatGroup, isObsolete, properties)
		{ }

		private void Initialize()
		{
			InitializeMaterial();
		}

		public void Set(GenericMaterial material)
		{
			SetMaterial(material);
		}

		/// <summary>
		/// No shape fields exist to copy; the cast only enforces that the argument is a
		/// GenericMaterialHandle, throwing InvalidCastException otherwise.
		/// </summary>
		protected override void SetShape(UserDefinedMaterialHandle userMaterial)
		{
			var materialHandle = (GenericMaterialHandle)userMaterial;
		}

		/// <summary>
		/// A saved handle reloads the provider's stored material, dropping unsaved edits; an
		/// unsaved one falls back to InitializeMaterial.
		/// </summary>
		protected override void RollbackShape()
		{
			if (Provider != null)
			{
				Set(Provider.GenericMaterial);
			}
			else
			{
				Initialize();
			}
		}

		/// <summary>
		/// Writes only when the handle is Altered or has never been saved. It updates the existing
		/// provider or inserts through the parent category, marks syncInfo as changed and registers
		/// OnCommitComplete with the resulting provider. An unchanged saved handle returns its
		/// provider and leaves syncInfo untouched.
		/// </summary>
		protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction, IUserDefinedMaterialCategoryProvider parentProviderBase, DataSyncInfo syncInfo)
		{
			IGenericMaterialProvider materialProv;

			if (this.Altered || Provider == null)
			{
				var parentProvider = (IGenericMaterialCategoryProvider)parentProviderBase;

				// The stored model takes OriginalName, the same field GetModel uses when no
				// provider exists.
				var material = new GenericMaterial(Key, OriginalName, Description, ApplicationGroup, IsObsolete);

				materialProv = (Provider != null)
					? Provider.Update(transaction.Provider, material)
					: parentProvider.InsertGeneric(transaction.Provider, material);
				syncInfo.SetHasChanges();

				transaction.AddCallback<IGenericMaterialProvider>(OnCommitComplete, materialProv);
			}
			else
			{
				materialProv = this.Provider;
			}

			return materialProv;
		}

		/// <summary>
		/// With a provider this returns the stored model cast to GenericMaterial, so edits not yet
		/// committed are not reflected; without one it builds a new model from the current fields.
		/// </summary>
		public GenericMaterial GetModel()
		{
			if (Provider != null)
			{
				return (GenericMaterial)((IMaterialProvider)Provider).Material;
			}
			else
			{
				return new GenericMaterial(Key, OriginalName, Description, ApplicationGroup, IsObsolete);
			}
		}

		public override UserDefinedMaterialHandle Copy()
		{
			return new GenericMaterialHandle(this);
		}

		public override UserDefinedMaterialHandle Copy(string name)
		{
			return new GenericMaterialHandle(name, this);
		}
	}
}
