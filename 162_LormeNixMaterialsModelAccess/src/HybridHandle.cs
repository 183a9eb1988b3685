/*
 * Presents a predefined hybrid as an ordered list of component material keys. It is loaded from an
 * IHybridProvider or built from a bare key or explicit values. Edits replace the key array and
 * raise change notifications. Commit turns the current state into a new Model.Hybrid, then either
 * updates the existing provider or inserts through the parent category provider. A transaction
 * callback later adopts the returned provider and clears Altered. Rollback reloads from the
 * provider when one exists, otherwise it resets to an empty hybrid.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;

using Model=LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Facade of a predefined hybrid.
	/// </summary>
	public sealed class HybridHandle : PredefinedUserMaterialHandle<Model.Hybrid>,Interface.IHybrid
	{
		#region Private Class Members

		/// <summary>
		/// Null for handles made by the public constructors until a commit completes and
		/// OnCommitComplete stores the provider that the commit returned.
		/// </summary>
		Model.IHybridProvider _provider;
		/// <summary>
		/// Always a private array produced by ToArray, so later changes to the caller's sequence do
		/// not alter the stored keys.
		/// </summary>
		MaterialKey[] _materialKeys;

		#endregion

		#region Overridden Properties

		protected override Model.IPredefinedUserMaterialProvider<Model.Hybrid> Provider
		{
			get { return _provider; }
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a value indicating the type of material.
		/// </summary>
		public static new MaterialType Type
		{
			get { return MaterialType.HybridLumber; }
		}

		/// <summary>
		/// Gets a value indicating the type of material.
		/// </summary>
		public override MaterialType MaterialType
		{
			get { return Type; }
		}

		/// <summary>
		/// Gets a value indicating whether the material has design data.
		/// </summary>
		public override bool HasDesignValues
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the material may have design usages.
		/// </summary>
		public override bool HasDesignUsage
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the material keys of the timber and plate that define the Hybrid.
		/// </summary>
		public IEnumerable<MaterialKey> MaterialKeys
		{
			get { return _materialKeys; }
			set
			{
				// This is a reference check only. A different sequence with the same keys is still
				// copied and still raises a notification. A null value passes this check and makes
				// ToArray throw ArgumentNullException.
				if ( value == _materialKeys )
				{
					return;
				}

				_materialKeys = value.ToArray();
				OnPropertyChanged( "MaterialKeys" );
			}
		}

		/// <summary>
		/// Gets a value indicating the number of materials that comprise a hybrid.
		/// </summary>
		public int MaterialCount
		{
			// A hybrid made with the key-only constructor reports 0 until keys are assigned.
			get { return _materialKeys.Length; }
		}

		#endregion

		#region Constructors

		internal HybridHandle( Model.IHybridProvider materialProvider )
			: base( materialProvider )
		{
			_provider = materialProvider;
			Model.Hybrid material = materialProvider.PredefinedUserMaterial;
			_materialKeys = material.MaterialKeys.ToArray();
		}

		public HybridHandle( MaterialKey key )
			: base( key, MaterialType.HybridLumber )
		{
			// It starts with no component keys. CreateConsiderMaterial indexes the first key, so
			// at least one key must be set before calling it.
			_materialKeys = new MaterialKey[0];
		}

		public HybridHandle( MaterialKey key, string name, string description, string alias, Model.ApplicationGroup appCatGroup, bool isObsolete, IEnumerable<MaterialKey> materialKeys )
			: base( key, name, description, alias, appCatGroup, isObsolete )
		{
			_materialKeys = materialKeys.ToArray();
		}

		/// <summary>
		/// The keys are reset through the property, not the field, so listeners receive a
		/// MaterialKeys notification along with the base reset.
		/// </summary>
		void Initialize()
		{
			InitializeMaterial();
			MaterialKeys = new MaterialKey[0];
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The base values are applied first, then the keys are replaced through the property, so a
		/// MaterialKeys notification follows.
		/// </summary>
		public void Set( Model.Hybrid material )
		{
			SetMaterial( material );

			MaterialKeys = material.MaterialKeys.ToArray();
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// A persisted hybrid is restored from the provider's current Hybrid. A hybrid that was
		/// never committed falls back to the empty state.
		/// </summary>
		internal override void Rollback()
		{
			if ( _provider != null )
			{
				Set( _provider.Hybrid );
			}
			else
			{
				Initialize();
			}
		}

		internal override Model.IUserMaterialProvider Commit( Transaction transaction, Model.IPredefinedUserMaterialCategoryProvider<Model.Hybrid> parentProviderBase, DataSyncInfo syncInfo )
		{
			Model.IHybridProvider provider;

			// It writes when something changed, or when the hybrid has never been stored. An
			// untouched stored hybrid returns its existing provider and marks no sync changes.
			if ( Altered || ( _provider == null ) )
			{
				// The cast requires the parent to be an IHybridCategoryProvider; any other
				// provider throws InvalidCastException on this path.
				Model.IHybridCategoryProvider parentProvider = (Model.IHybridCategoryProvider) parentProviderBase;

				// The material is rebuilt from OriginalName and the current key array.
				Model.Hybrid material = new Model.Hybrid( Key, OriginalName, Description, Alias, ApplicationGroup, IsObsolete, _materialKeys );

				provider = _provider != null ? _provider.Update( transaction.Provider, material ) : parentProvider.InsertHybrid( transaction.Provider, material );

				syncInfo.SetHasChanges();
				// The provider swap and the clearing of Altered are deferred to this callback, so
				// they take effect only when the transaction runs its callbacks.
				transaction.AddCallback( OnCommitComplete, provider );
			}
			else
			{
				provider = _provider;
			}

			return( provider );
		}

		void OnCommitComplete( Model.IHybridProvider arg )
		{
			_provider = arg;
			Altered = false;
		}

		#endregion

		#region Overridden Methods

		public override ConsiderMaterialHandle CreateConsiderMaterial( Guid considerListId, DataHandle dataHandle )
		{
			// Only the first component key supplies dimensions. If that key resolves to something
			// other than a TimberHandle, the as-cast yields null and every dimension becomes null.
			var firstKey = _materialKeys[0];
			var timber = dataHandle.MaterialCategoryCollection[firstKey] as TimberHandle;

			return new ConsiderMaterialItem( considerListId, this, timber );
		}

		#endregion

		#region Inner Classes

		/// <summary>
		/// It copies the timber's dimensions once at construction, so later edits to that timber
		/// are not reflected in the item.
		/// </summary>
		private class ConsiderMaterialItem : ConsiderMaterialHandle<HybridHandle>
		{
			private readonly float? _actualWidth;
			private readonly float? _actualDepth;
			private readonly float? _comparisonWidth;
			private readonly float? _comparisonDepth;

			public override float? ActualWidth
			{
				get { return _actualWidth; }
			}

			public override float? ActualDepth
			{
				get { return _actualDepth; }
			}

			public override float? ComparisonWidth
			{
				get { return _comparisonWidth; }
			}

			public override float? ComparisonDepth
			{
				get { return _comparisonDepth; }
			}

			public ConsiderMaterialItem( Guid considerListId, HybridHandle materialHandle, TimberHandle timberMaterial )
				: base( considerListId, materialHandle )
			{
				if ( timberMaterial == null )
				{
					_actualWidth = null;
					_actualDepth = null;
					_comparisonWidth = null;
					_comparisonDepth = null;
				}
				else
				{
					_actualWidth = timberMaterial.ActualWidth;
					_actualDepth = timberMaterial.ActualDepth;
					// The comparison values come from the timber's design dimensions, while the
					// actual values come from its actual dimensions.
					_comparisonWidth = timberMaterial.DesignWidth;
					_comparisonDepth = timberMaterial.DesignDepth;
				}
			}
		}
	
		#endregion
	}
}
