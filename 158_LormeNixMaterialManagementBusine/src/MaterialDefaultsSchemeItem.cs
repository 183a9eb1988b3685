using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// Represents a material defaults scheme item
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public sealed class MaterialDefaultsSchemeItem : MaterialDataSets.IBlockItem, MaterialDataSets.IHasID, MaterialDataSets.IHasName
	{
		private readonly MaterialDefaultsScheme _entity;

		/// <summary>
		/// Initializes a new instance of <see cref="MaterialDefaultsSchemeItem"/> class.
		/// </summary>
		/// <param name="entity">The material defaults scheme entity.</param>
		/// <exception cref="ArgumentNullException">Throws when <paramref name="entity"/> is <value>null</value>.</exception>
		public MaterialDefaultsSchemeItem(MaterialDefaultsScheme entity)
		{
			// A defaults item is a thin view over the entity; every property reads and writes the
			// entity directly, so it can never be null.
			_entity = entity ?? throw new ArgumentNullException(nameof(entity));
		}

		/// <summary>
		/// Gets the material defaults scheme entity.
		/// </summary>
		public MaterialDefaultsScheme Entity => _entity;

		/// <summary>
		/// Gets or sets the identifier of the material defaults scheme.
		/// </summary>
		public Guid ID
		{
			get => _entity.Id;
			set => _entity.Id = value;
		}

		/// <summary>
		/// Gets or sets the name of the material defaults scheme.
		/// </summary>
		public string Name
		{
			get => _entity.Name;
			set => _entity.Name = value;
		}

		/// <summary>
		/// Gets or sets the identifier of the configuration block to which the scheme belongs.
		/// </summary>
		public Guid BlocksID
		{
			get => _entity.ConfigurationBlockID;
			set => _entity.ConfigurationBlockID = value;
		}

		/// <summary>
		/// Gets the unique identifiers of the material lists referenced by this material defaults scheme.
		/// </summary>
		/// <returns>A <see cref="HashSet{T}"/> object that contains the unique identifiers of the material lists.</returns>
		public HashSet<Guid> GetReferencedMaterialListIds()
		{
			// Flattens every member lumber setting across all truss lumber defaults into one set
			// of list IDs. Duplicates collapse, and Guid.Empty is not removed. Two defaults that
			// both reference list A give the set {A}.
			return _entity.TrussLumberDefaults.SelectMany(tld => tld.MemberLumberSettings.Select(mls => mls.ConsiderListsId)).ToHashSet();
		}
	}
}
