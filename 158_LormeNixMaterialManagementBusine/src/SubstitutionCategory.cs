using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// Table of search scheme 'category' in the reverse engineered database tables.
	/// </summary>
	[Serializable]
	public class SubstitutionCategory : CacheableEntity
	{
		private string _name;

		private SubstitutionSchemeCategory _substitutionSchemeCategory;

		/// <summary>
		/// Maps the GUID reverse engineered database id (which is what gets stored in the truss) to 
		/// the <see cref="SubstitutionSchemeCategory"/> enum.
		/// </summary>
		private static Dictionary<Guid, SubstitutionSchemeCategory> _categoryIdMapper = new Dictionary<Guid, SubstitutionSchemeCategory>
		{
			{ new Guid("45849f0c-1ad4-4c3b-9fa4-00765d9e2421"), SubstitutionSchemeCategory.Sheathing },
			{ new Guid("068a004a-277b-4b6f-b084-53a256c4d21f"), SubstitutionSchemeCategory.JoistSystems },
			{ new Guid("87744f49-2905-48c4-bbd6-5cb60c51f997"), SubstitutionSchemeCategory.BeamPost },
			{ new Guid("5663b9e7-21fb-417c-80e8-bf5a21bcac8a"), SubstitutionSchemeCategory.TrussSystems },
			{ new Guid("1aafd3e2-ca39-4ca5-854b-db87336ba208"), SubstitutionSchemeCategory.WallSystems }
		};

		/// <summary>
		/// Gets <see cref="SubstitutionSchemeCategory"/> corresponding to the GUID reverse engineered database id.
		/// </summary>
		/// <param name="categoryId">ID from the truss.</param>
		/// <returns>A search scheme category enum if found; otherwise <see cref="SubstitutionSchemeCategory.None"/>.</returns>
		public static SubstitutionSchemeCategory GetSchemeCategory(Guid categoryId)
		{
			SubstitutionSchemeCategory schemeCategory;

			// if not found, return None.
			if (!_categoryIdMapper.TryGetValue(categoryId, out schemeCategory))
				schemeCategory = SubstitutionSchemeCategory.None;

			return schemeCategory;
		}

		public static Guid GetSchemeCategoryId(SubstitutionSchemeCategory category)
		{
			// An enum value absent from the map, None included, gives default(Guid), which is
			// Guid.Empty.
			return _categoryIdMapper.FirstOrDefault(item => item.Value == category).Key;
		} 

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SubstitutionCategory()
		{
			_name = string.Empty;
		}

		/// <summary>
		/// Parameterized constructor.
		/// </summary>
		/// <param name="id">The unique id.</param>
		/// <param name="name">The name of the scheme.</param>
		/// <param name="timestamp">Timestamp at which the scheme was inserted.</param>
		public SubstitutionCategory(Guid id, string name, SqlBinary timestamp)
			: base(id)
		{
			_name = name;
			TimeStamp = timestamp;

			// The category is derived from the id alone, so a row whose id is not in the map gets
			// None whatever its name is.
			_substitutionSchemeCategory = GetSchemeCategory(id);
		}
		#endregion

		#region Members

		/// <summary>
		/// Gets the name of the search scheme.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the <see cref="SubstitutionSchemeCategory"/>.
		/// </summary>
		public SubstitutionSchemeCategory SubstitutionSchemeCategory
		{
			get { return _substitutionSchemeCategory; }
		}
		#endregion
	}
}
