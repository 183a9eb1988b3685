using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// Table of 'search scheme' in the reverse engineered database tables. Other inherited classes like <see cref="MemberLumberSetting"/>, 
	/// <see cref="FramingMemberSetting"/>, <see cref="WebcutSetting"/> etc. references to "Scheme" enumeration which is this class
	/// correcsponding ID.
	/// </summary>
	[Serializable]
	public class SubstitutionRule : CacheableEntity
	{
		private string _name;

		private string _description;

		private SubstitutionScheme _substitutionScheme;

		/// <summary>
		/// Maps the GUID ids from the reverse engineered database ("Id" column) to the <see cref="SubstitutionScheme"/> enum.
		/// </summary>
		private static Dictionary<Guid, SubstitutionScheme> _schemeIdMapper = new Dictionary<Guid, SubstitutionScheme>
		{
			{ new Guid("cdf759d7-9110-408d-b4fb-4889f2d32a36"), SubstitutionScheme.ManualPromptForSubstitutionsAsNeeded },
			{ new Guid("3a45c7b7-dff7-4416-b456-08ef99d752e6"), SubstitutionScheme.PermanentlyAddMaterialToSameConsiderList },
			{ new Guid("809b858b-92d9-43fe-aa72-22dd7fd90ac6"), SubstitutionScheme.SameGradeSizeAndConsiderList },
			{ new Guid("8a47f4d1-401e-47fe-b4e5-0abb8e8b5d5c"), SubstitutionScheme.SameGradeSizeAnyConsiderList },
			{ new Guid("a06030cb-254c-464b-9698-14449c4789c8"), SubstitutionScheme.SameMaterialAnyConsiderList },
			{ new Guid("bfae4e1a-56df-4298-b3c9-0fb76b871f07"), SubstitutionScheme.SameSizeAndConsiderList },
			{ new Guid("381c6826-ea57-4849-b4f2-a487d57eaa87"), SubstitutionScheme.SameSizeAnyConsiderList },
			{ new Guid("9dead728-4df9-46c0-8cb3-28534341184f"), SubstitutionScheme.SameSpeciesSizeAndAnyConsiderList },
			{ new Guid("1a24cd7a-ee15-4e55-a98b-0cba9487dd26"), SubstitutionScheme.SameSpeciesSizeAndConsiderList },
			{ new Guid("3e55f11a-e11a-4a84-80d0-4b93d7cd3d1e"), SubstitutionScheme.TemporarilyAddMaterialToSameConsiderList },
			{ new Guid("7dacb6ad-f2e9-471e-9270-02392b031171"), SubstitutionScheme.TopOfStackAnyConsiderList },
			{ new Guid("d3c8ff8d-b2e7-4b78-9ae0-09bfa9252ea5"), SubstitutionScheme.TopOfStackSameConsiderList }
		};

		/// <summary>
		/// Gets <see cref="SubstitutionScheme"/> corresponding to the GUID id saved in truss.
		/// </summary>
		/// <param name="schemeId"> Id of the scheme that gets written to the truss.</param>
		/// <returns>Searchscheme enum if found, otherwise <see cref="SubstitutionScheme.None"/></returns>
		public static SubstitutionScheme GetSubstitutionScheme(Guid schemeId)
		{
			SubstitutionScheme substitutionScheme;

			// if not found, return None.
			if (!_schemeIdMapper.TryGetValue(schemeId, out substitutionScheme))
				substitutionScheme = SubstitutionScheme.None;

			return substitutionScheme;
		}

		public static Guid GetSubstitutionSchemeId(SubstitutionScheme scheme)
		{
			// An unmapped scheme returns Guid.Empty, because FirstOrDefault yields a default pair.
			return _schemeIdMapper.FirstOrDefault(item => item.Value == scheme).Key;
		}  

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SubstitutionRule()
		{
			_name = string.Empty;
			_description = string.Empty;
			// A default-constructed rule falls back to manual prompting even though its Id maps to
			// nothing.
			_substitutionScheme = SubstitutionScheme.ManualPromptForSubstitutionsAsNeeded;
		}

		/// <summary>
		/// Parameterized constructor.
		/// </summary>
		/// <param name="id">The unique id.</param>
		/// <param name="name">The name of the scheme.</param>
		/// <param name="desc">The short description of the scheme.</param>
		/// <param name="timestamp">Timestamp at which the scheme was inserted.</param>
		public SubstitutionRule(Guid id, string name, string desc, SqlBinary timestamp)
			: base(id)
		{
			_name = name;
			_description = desc;
			// The scheme comes from the id; the name and description play no part in it.
			_substitutionScheme = GetSubstitutionScheme(id);
			TimeStamp = timestamp;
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
		/// Gets the description of the search scheme.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

		/// <summary>
		/// Gets the <see cref="SubstitutionScheme"/>.
		/// </summary>
		public SubstitutionScheme SubstitutionScheme
		{
			get { return _substitutionScheme; }
		}
		#endregion
    }
}
