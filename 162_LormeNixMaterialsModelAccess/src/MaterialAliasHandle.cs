/*
 * Wraps one material's alias for editing, keyed by material id. A handle comes either from a
 * stored alias provider or, for a new entry, from an id and alias with no provider. GetCommitData
 * either returns the existing provider unchanged or builds a MaterialAlias from the current
 * values. In that case it hands the alias out through the out parameter, obtains a provider for
 * it, and registers a callback that adopts that provider and clears Altered.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class MaterialAliasHandle : HandleBase
	{
		private LormeNix.Materials.Model.IMaterialAliasProvider _provider;

		private readonly Guid _materialId;
		public Guid MaterialId { get { return _materialId; } }

		private string _alias;
		public string Alias
		{
			get { return _alias; }
			set
			{
				// Equal values return early, so no change notification is raised.
				if (value == _alias) return;

				_alias = value;
				OnPropertyChanged("Alias");
			}
		}

		internal MaterialAliasHandle(LormeNix.Materials.Model.IMaterialAliasProvider provider)
		{
			_provider = provider;
			var mAlias = _provider.Alias;

			_materialId = mAlias.MaterialId;
			_alias = mAlias.Alias;
		}

		/// <summary>
		/// A handle built this way has no provider, so GetCommitData builds alias data for it and
		/// Rollback clears its alias.
		/// </summary>
		internal MaterialAliasHandle(Guid materialId, string alias)
		{
			_provider = null;

			_materialId = materialId;
			_alias = alias;
		}

		private void Initialize()
		{
			Alias = string.Empty;
		}

		public void Set(LormeNix.Materials.Model.MaterialAlias alias)
		{
			Alias = alias.Alias;
		}

		internal void Rollback()
		{
			if (_provider != null)
			{
				Set(_provider.Alias);
			}
			else
			{
				Initialize();
			}
		}

		internal LormeNix.Materials.Model.IMaterialAliasProvider GetCommitData(Transaction transaction, LormeNix.Materials.Model.IDataProvider parentProvider, out LormeNix.Materials.Model.MaterialAlias alias)
		{
			// The alias stays null for an unaltered stored handle, so callers can tell which
			// handles produced data to write.
			alias = null;
			LormeNix.Materials.Model.IMaterialAliasProvider newProvider;

			if ((Altered == false) && (_provider != null))
			{
				newProvider = _provider;
			}
			else
			{
				alias = new LormeNix.Materials.Model.MaterialAlias(_materialId, _alias);
				newProvider = parentProvider.GetMaterialAlias(transaction.Provider, alias);

				transaction.AddCallback<LormeNix.Materials.Model.IMaterialAliasProvider>(new Action<LormeNix.Materials.Model.IMaterialAliasProvider>(this.OnCommitComplete), newProvider);
			}

			return newProvider;
		}

		private void OnCommitComplete(object arg)
		{
			_provider = arg as LormeNix.Materials.Model.IMaterialAliasProvider;
			Altered = false;
		}


		/// <summary>
		/// Equality ignores the alias text, so two handles for the same material are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as MaterialAliasHandle;

			if (other == null)
				return false;

			return _materialId.Equals(other._materialId);
		}

		public override int GetHashCode()
		{
			return _materialId.GetHashCode();
		}

		public override string ToString()
		{
			return _alias;
		}
	}
}
