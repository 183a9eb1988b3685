using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// Contains a list of <see cref="MemberLumberSetting"/>s and associates it with a particular truss type.
	/// TrussLumberDefaults is contained with the <see cref="WebcutSettingBase"/>, <see cref="FramingMemberSettingBase"/> and
	/// <see cref="MaterialSettingBase"/>.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class TrussLumberDefaults : BaseEntity
	{
		private Guid _trussTypeId;
		private IList<MemberLumberSetting> _memberLumberSettings;

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TrussLumberDefaults()
		{
			_memberLumberSettings = new List<MemberLumberSetting>();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="entityTypesId">Id in the Entity Type table. Prebuilts are similar to "Truss" but have different members</param>
		/// <param name="memberLumberSettings">A list of new settings</param>
		public TrussLumberDefaults(Guid entityTypesId, IList<MemberLumberSetting> memberLumberSettings)
		{
			_trussTypeId = entityTypesId;
			// The list passed in is kept by reference, not copied, so later changes to it by the
			// caller show here.
			_memberLumberSettings = memberLumberSettings;
		}

		/// <summary>
		/// Constructor that specifies a particular id.
		/// </summary>
		/// <param name="id">The Entity ID of this TrussLumberDefaults if it's an Entity in the database</param>
		/// <param name="entityTypesId">Id in the Entity Type table. Prebuilts are similar to "Truss" but have different members</param>
		/// <param name="memberLumberSettings">A list of new settings</param>
		public TrussLumberDefaults(Guid id, Guid entityTypesId, IList<MemberLumberSetting> memberLumberSettings)
			: base(id)
		{
			_trussTypeId = entityTypesId;
			_memberLumberSettings = memberLumberSettings;
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		protected TrussLumberDefaults(SerializationInfo info, StreamingContext context)
		{
		}
		#endregion

		#region Members

		/// <summary>
		/// Gets or sets the id, in the Entity Type table, of the type of truss
		/// that this TrussLumberSetting will affect.
		/// </summary>
		public Guid TrussTypeId
		{
			get
			{
				return _trussTypeId;
			}
			set
			{
				Set(ref _trussTypeId, value, "TrussTypeId");
			}
		}

		/// <summary>
		/// Gets or sets the list of new members settings that come with this TrussLumberDefaults object.
		/// These settings dictate the default lumber used by the new truss.
		/// </summary>
		public IList<MemberLumberSetting> MemberLumberSettings
		{
			get { return _memberLumberSettings; }
			set { Set(ref _memberLumberSettings, value, "MemberLumberSettings"); }
		}
		#endregion

		/// <summary>
		/// Overwrites this TrussLumberDefaults with the specified TrussLumberDefaults.
		/// </summary>
		/// <param name="defaults">The TrussLumberDefaults that will overwrite this one.</param>
		public void Copy(TrussLumberDefaults defaults)
		{
			// Only settings that already exist here are updated, matched by application category
			// id and entity type member; source entries with no match are skipped and none are
			// added or removed. The settings list object itself is kept.
			_trussTypeId = defaults.TrussTypeId;
			// The snapshot keeps iteration safe if the source list changes while the copy runs.
			IList<MemberLumberSetting> settings = defaults.MemberLumberSettings.ToList();
			for (int j = 0; j < settings.Count; j++)
			{
				MemberLumberSetting lumberSetting = settings[j];
				// Both sides must have a non-null ApplicationCategory here, or this throws;
				// SimilarMaterials guards this case but Copy does not.
				MemberLumberSetting oldSetting = _memberLumberSettings.FirstOrDefault(setting => (setting.ApplicationCategory.Id == lumberSetting.ApplicationCategory.Id) &&
					(setting.EntityTypeMember == lumberSetting.EntityTypeMember));
				if (oldSetting != null)
				{
					oldSetting.Copy(lumberSetting);
				}
			}
		}

		/// <summary>
		/// Compares the materials themselves to check if they are the same or different.
		/// </summary>
		/// <param name="compareTo">TrussLumberDefaults that is being compared to this one. The materials are retrieved from
		/// this TrussLumberDefaults and compared.</param>
		/// <returns>True if the materials stored are the same.</returns>
		public bool SimilarMaterials(TrussLumberDefaults compareTo)
		{
			// Equal counts plus one match per entry is needed; duplicates keyed the same can still
			// compare as similar when their multiplicities differ.
			if (compareTo == null || _memberLumberSettings.Count != compareTo.MemberLumberSettings.Count)
			{
				return false;
			}
			foreach (MemberLumberSetting lumberSetting in compareTo.MemberLumberSettings)
			{
				// Entries with a null category never match, so any such entry makes the sets
				// dissimilar.
				MemberLumberSetting setting = _memberLumberSettings.FirstOrDefault(s => lumberSetting.ApplicationCategory != null && s.ApplicationCategory != null && (s.ApplicationCategory.Id == lumberSetting.ApplicationCategory.Id) &&
					(s.EntityTypeMember == lumberSetting.EntityTypeMember));
				if (setting == null || !lumberSetting.Equals(setting))
				{
					return false;
				}
			}
			return true;
		}

		public override bool Equals(object obj)
		{
			if (obj == null || obj.GetType() != GetType())
				return false;

			TrussLumberDefaults setting = obj as TrussLumberDefaults;

			if (_trussTypeId != setting.TrussTypeId || !SimilarMaterials(setting)) // Checking truss type ID and all members
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int hashCode = _trussTypeId.GetHashCode();
			// Order-independent XOR, matching SimilarMaterials, which ignores order; two identical
			// settings cancel each other out.
			foreach (MemberLumberSetting memberLumberSetting in MemberLumberSettings)
			{
				hashCode ^= memberLumberSetting.GetHashCode();
			}
			return hashCode;
		}

		public override object Clone()
		{
			TrussLumberDefaults copy = (TrussLumberDefaults)MemberwiseClone();

			// Builds a fresh list of the same runtime type, which requires a public parameterless
			// constructor; a fixed-size list such as an array would fail on Add.
			copy._memberLumberSettings = (IList<MemberLumberSetting>)_memberLumberSettings.GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
			for (int i = 0; i < _memberLumberSettings.Count; i++)
			{
				// Calling shallow clone but don't clone fixity.
				copy._memberLumberSettings.Add((MemberLumberSetting)(_memberLumberSettings[i].ShallowCloneButFixity()));
			}
			return copy;
		}
	}
}
