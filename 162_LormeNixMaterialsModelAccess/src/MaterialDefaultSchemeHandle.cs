/*
 * Wraps one material default scheme as an editable handle. The provider constructor copies id,
 * name and default flag from the stored scheme, while a new or copied handle gets a fresh id and
 * no provider. Setters raise change notifications only when the value really changes. Rollback
 * restores values from the provider or resets them. Commit inserts or updates the scheme and then
 * commits its truss lumber defaults under the resulting provider, inside a syncInfo change scope.
 * Equality and hashing use only the id, which the collections rely on.
 */
using System;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Units;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Common.Truss;
using LormeNix.Materials.Model;
using LormeNix.Materials.Model.Enums;
using LormeNix.Materials.Model.Extensions;
using LormeNix.Materials.Model.Pricing;
using LormeNix.Materials.Model.ProductAlternativesProject;
using LormeNix.Materials.Model.Results;
using LormeNix.Materials.Model.Truss.LinearMember;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class MaterialDefaultSchemeHandle : HandleBase
	{
		private IMaterialDefaultSchemeProvider _provider;

		private readonly Guid _id;

		// Scalar
		private string _name;

		private bool _isDefault;

		private TrussLumberDefaultCollection _trussLumberDefaultCollection;


		public Guid Id => _id;

		public string Name
		{
			get => _name;
			set
			{
				// Null becomes empty and whitespace is trimmed, so "  A " is stored as "A" and
				// setting it again raises no event.
				value = value?.Trim() ?? string.Empty;
				if (value == _name) return;
				_name = value;
				OnPropertyChanged(nameof(Name));
			}
		}

		public bool IsDefault
		{
			get => _isDefault;
			set
			{
				if (value == _isDefault) return;
				_isDefault = value;
				OnPropertyChanged(nameof(IsDefault));
			}
		}

		public TrussLumberDefaultCollection TrussLumberDefaultCollection
		{
			get
			{
				// Created on first access from the provider; a handle without a provider passes
				// null.
				if (_trussLumberDefaultCollection == null)
				{
					_trussLumberDefaultCollection = new TrussLumberDefaultCollection(_provider);
				}
				return _trussLumberDefaultCollection;
			}
		}

		public MaterialDefaultSchemeHandle()
		{
			this._id = Guid.NewGuid();
			this._name = string.Empty;
			this._isDefault = false;
		}

		public MaterialDefaultSchemeHandle(MaterialDefaultSchemeHandle src)
		{
			// A copy is a new scheme: it gets a fresh id and is never the default.
			this._id = Guid.NewGuid();
			this._name = src._name;
			this._isDefault = false;

			if (src._trussLumberDefaultCollection != null || src._provider != null)
			{
				// Reading src.TrussLumberDefaultCollection loads the source's defaults when they
				// are not loaded yet, so a copy from a stored scheme carries them.
				_trussLumberDefaultCollection = new TrussLumberDefaultCollection(src.TrussLumberDefaultCollection);
			}
		}

		internal MaterialDefaultSchemeHandle(IMaterialDefaultSchemeProvider provider)
		{
			_provider = provider;
			var mds = _provider.MaterialDefaultScheme;
			_id = mds.Id;
			_name = mds.Name;
			_isDefault = mds.IsDefault;
		}

		private void Initialize()
		{
			Name = string.Empty;
			IsDefault = false;
		}

		public void Set(MaterialDefaultScheme item)
		{
			this.Name = item.Name;
			this.IsDefault = item.IsDefault;
		}

		internal void Rollback()
		{
			if (_provider != null)
			{
				Set(_provider.MaterialDefaultScheme);
			}
			else
			{
				Initialize();
			}

			_trussLumberDefaultCollection?.Rollback();
		}

		internal IMaterialDefaultSchemeProvider Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
		{
			syncInfo.BeginChanges(DataTransfer.MaterialDefaultsProviderId, Id.ToString());
			try
			{
				IMaterialDefaultSchemeProvider p;
				// Writes only when the handle is marked altered or has never been stored;
				// otherwise the existing provider is reused.
				if (Altered || _provider == null)
				{
					var mds = new MaterialDefaultScheme(_id, _name, _isDefault);
					p = _provider != null
					    	? _provider.Update(transaction.Provider, mds)
					    	: parentProvider.InsertMaterialDefaultScheme(transaction.Provider, mds);
					syncInfo.SetHasChanges();

					transaction.AddCallback<IMaterialDefaultSchemeProvider>(OnCommitComplete, p);
				}
				else
				{
					p = _provider;
				}

				// Child defaults are committed only if they were loaded, under the possibly new
				// provider p.
				_trussLumberDefaultCollection?.Commit(transaction, p, syncInfo);
				return p;
			}
			finally
			{
				// Runs even when a commit step throws, so every BeginChanges is matched.
				syncInfo.EndChanges();
			}
		}

		private void OnCommitComplete(IMaterialDefaultSchemeProvider arg)
		{
			_provider = arg;
			Altered = false;
		}

		public override bool Equals(object obj)
		{
			var other = obj as MaterialDefaultSchemeHandle;
			return other != null && this.Id.Equals(other.Id);
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}

		public override string ToString()
		{
			return _name;
		}
	}
}
